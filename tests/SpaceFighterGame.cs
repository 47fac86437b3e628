/*
 * Tests the Space Fighter form inside this process. Each test opens a new form from the 063_Games
 * output folder and picks a mode through its menu handlers. It then drives keys, the computer
 * pilot, collisions, gravity and asteroids by calling private methods and reading fields by
 * reflection. Thrust, gravity, asteroids and missiles run as named events of the form's GameTimer,
 * which the tests look up by key through getEvent.
 */
using System;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>063 Space Fighter: two ships around a sun that pulls them in.</summary>
    public class SpaceFighterGame : IDisposable
    {
        readonly Games.SpaceFighter form = Open("063_Games", () => new Games.SpaceFighter());

        public void Dispose()
        {
            // The computer pilot's timer is not kept by the form; leaving single-player mode idles it.
            ((GameState)Field(form, "gameState")).currentMode = GameState.Mode.twoPlayer;
            Close(form);
        }

        PlayerImageArray One => (PlayerImageArray)Field(form, "player1");
        PlayerImageArray Two => (PlayerImageArray)Field(form, "player2");
        AnimatedImage[] OnesMissiles => (AnimatedImage[])Field(form, "player1Missiles");
        AnimatedImage[] TwosMissiles => (AnimatedImage[])Field(form, "player2Missiles");
        AnimatedImage[] Asteroids => (AnimatedImage[])Field(form, "asteroids");
        AnimatedImage Sun => (AnimatedImage)Field(form, "theSun");
        GameTimer Timer => (GameTimer)Field(form, "timer");

        void Choose(string menuHandler) => Call(form, menuHandler, null, EventArgs.Empty);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        [Fact]
        public void TwoPlayersFlyWithTheirKeysAndEscapeQuits()
        {
            Choose("TwoPlayer_Click");
            // Two-player mode places player one at (25, 200) facing east and player two at (550,
            // 200) facing west, both on 0 points.
            Assert.Equal(new[] { 25, 200, AnimatedImage.EAST }, new[] { One.imagePosX, One.imagePosY, One.direction });
            Assert.Equal(new[] { 550, 200, AnimatedImage.WEST }, new[] { Two.imagePosX, Two.imagePosY, Two.direction });
            Assert.Equal(new[] { 0, 0 }, new[] { One.score, Two.score });

            // WASD and Space work player one. A turns it to 5, W starts its thrust event, Space
            // fires missile 0 in the facing direction, and S brings back a ship that is not
            // active.
            Tick(Keys.A);
            Assert.Equal(5, One.direction);
            Tick(Keys.W);
            Assert.True(Timer.getEvent("p1Event").isActive);
            Tick(Keys.Space);
            Assert.True(OnesMissiles[0].isActive);
            Assert.Equal(5, OnesMissiles[0].direction);
            One.isActive = false;
            Tick(Keys.S);
            Assert.True(One.isActive);

            Tick(Keys.Right);
            Assert.Equal(7, Two.direction);
            Tick(Keys.Up);
            Assert.True(Timer.getEvent("p2Event").isActive);
            // One thrust run in direction 7 moves player two 6 left and 6 up, from (550, 200) to
            // (544, 194).
            Call(form, "PlayerThrust", Timer.getEvent("p2Event"), Two);
            Assert.Equal(new[] { 544, 194 }, new[] { Two.imagePosX, Two.imagePosY });
            // NumPad0 fires for player two, and Down brings its ship back.
            Tick(Keys.NumPad0);
            Assert.True(TwosMissiles[0].isActive);
            Two.isActive = false;
            Tick(Keys.Down);
            Assert.True(Two.isActive);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void InSinglePlayerTheComputerFliesPlayerOne()
        {
            Choose("SinglePlayer_Click");
            One.isActive = false;
            // The computer pilot's tick brings back player one in single-player mode but leaves it
            // inactive once two-player is chosen.
            Call(form, "AlienAI_Timer_Click", null, EventArgs.Empty);
            Assert.True(One.isActive);

            Choose("TwoPlayer_Click");
            One.isActive = false;
            Call(form, "AlienAI_Timer_Click", null, EventArgs.Empty);
            Assert.False(One.isActive);
        }

        [Fact]
        public void MissilesScoreTheSunAndGravityPullAndFivePointsEndTheGame()
        {
            Choose("TwoPlayer_Click");
            OnesMissiles[0].isActive = true;
            OnesMissiles[0].imagePosX = Two.imagePosX + 5;
            OnesMissiles[0].imagePosY = Two.imagePosY + 5;
            // A missile 5 pixels into player two is a hit: player one scores 1, player two is set
            // inactive, and its direction becomes 0.
            Assert.True((bool)Call(form, "CheckMissileCollision", OnesMissiles[0]));
            Assert.Equal(new[] { 1, 0, 0 }, new[] { One.score, Two.score, Two.direction });
            Assert.False(Two.isActive);

            One.imagePosX = Sun.imagePosX + 10;
            One.imagePosY = Sun.imagePosY + 10;
            // Flying player one into the sun costs it a point, taking its score from 1 to 0.
            Assert.True((bool)Call(form, "CheckShipCollision", One));
            Assert.Equal(0, One.score);

            One.isActive = Two.isActive = true;
            One.imagePosX = 100;
            One.imagePosY = 300;
            Two.imagePosX = 500;
            Two.imagePosY = 100;
            // One gravity run moves each active ship 5 on each axis: (100, 300) goes to (105, 295)
            // and (500, 100) goes to (495, 105).
            Call(form, "Gravity", Timer.getEvent("gravity"), null);
            Assert.Equal(new[] { 105, 295, 495, 105 }, new[] { One.imagePosX, One.imagePosY, Two.imagePosX, Two.imagePosY });

            Two.score = 4;
            TwosMissiles[1].isActive = true;
            TwosMissiles[1].imagePosX = One.imagePosX;
            TwosMissiles[1].imagePosY = One.imagePosY;
            Timer.getEvent("player2Missile1").Reset();
            // Player two's missile sits on player one, so the next timer tick scores the fifth
            // point, sets gameOver and must close the form.
            UntilExit(form, () => Timer.Tick(null, EventArgs.Empty));
            Assert.Equal(5, Two.score);
            Assert.Equal(GameState.State.gameOver, ((GameState)Field(form, "gameState")).currentState);
        }

        [Fact]
        public void AsteroidsAreAnOptionThatMissilesHalve()
        {
            Choose("TwoPlayer_Click");
            Assert.All(Asteroids, a => Assert.False(a.isActive));
            Choose("UseAsteroids_Click");
            Assert.All(Asteroids, a => Assert.True(a.isActive));
            Assert.True(Timer.getEvent("asteroid2").isActive);

            AnimatedImage rock = Asteroids[3];
            // Missile hits on rock 3 leave it 25 wide, then 12 (25 halved in integer division),
            // then 50 again.
            foreach (int expected in new[] { 25, 12, 50 })
            {
                OnesMissiles[1].isActive = true;
                OnesMissiles[1].imagePosX = rock.imagePosX + 2;
                OnesMissiles[1].imagePosY = rock.imagePosY + 2;
                Assert.True((bool)Call(form, "CheckMissileCollision", OnesMissiles[1]));
                Assert.Equal(expected, rock.imageWidth);
            }

            Two.imagePosX = rock.imagePosX;
            Two.imagePosY = rock.imagePosY;
            // Player two flown into a rock loses a point, going from 0 to −1.
            Call(form, "CheckShipCollision", Two);
            Assert.Equal(-1, Two.score);

            // A second click turns the option off again and stops the asteroid2 event.
            Choose("UseAsteroids_Click");
            Assert.All(Asteroids, a => Assert.False(a.isActive));
            Assert.False(Timer.getEvent("asteroid2").isActive);
        }

        [Fact]
        public void AJoystickFliesPlayerTwo()
        {
            Choose("TwoPlayer_Click");
            var stick = new GameController();
            using (Attached(stick))
            {
                // A centred stick sets player two to direction 8 without thrust. Full left turns
                // it to 1, and from there two full-right ticks reach 7.
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(8, Two.direction);
                Assert.False(Timer.getEvent("p2Event").isActive);
                stick.X = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(1, Two.direction);
                stick.X = 1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(7, Two.direction);
                stick.X = 0;
                stick.Y = -1000;
                // 0x80 is DirectInput's pressed bit for button 2; with the stick pushed up, one
                // tick starts thrust and fires missile 0.
                stick.Buttons[2] = 0x80;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.True(Timer.getEvent("p2Event").isActive);
                Assert.True(TwosMissiles[0].isActive);
            }
        }
    }
}
