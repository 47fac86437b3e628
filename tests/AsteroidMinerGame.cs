/*
 * Plays a ship-and-asteroids form by calling its menu, keyboard, joystick and timer handlers
 * directly and reading its objects back through Field. Start runs the single-player menu handler
 * first, because the ship, asteroids and timer events are only checked after it. Timed handlers
 * get their own event from the game timer as sender, so a test can set a counter on that event
 * before the step runs. The high score file is deleted around every test so LoadHighScore sees
 * only what the test itself saved.
 */
using System;
using System.IO;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>001 Asteroid Miner: a ship that rotates, thrusts and fires at four shrinking asteroids.</summary>
    public class AsteroidMinerGame : IDisposable
    {
        readonly Games.AsteroidMiner form = Open("001_Games", () => new Games.AsteroidMiner());

        /// <summary>
        /// File.Delete does not throw when the file is absent, so this is safe to run before any
        /// score has been saved.
        /// </summary>
        public AsteroidMinerGame() => File.Delete(@".\HighScore.txt");

        public void Dispose()
        {
            Close(form);
            File.Delete(@".\HighScore.txt");
        }

        PlayerImageArray Ship => (PlayerImageArray)Field(form, "player");
        AnimatedImage[] Missiles => (AnimatedImage[])Field(form, "playerMissiles");
        AnimatedImage[] Asteroids => (AnimatedImage[])Field(form, "asteroids");
        GameTimer Timer => (GameTimer)Field(form, "timer");

        void Start() => Call(form, "SinglePlayer_Click", null, EventArgs.Empty);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        /// <summary>
        /// The named timed event is passed as the sender and the payload as the event argument, so
        /// one step of a timed handler can run without the timer firing.
        /// </summary>
        void Run(string handler, string timedEvent, object payload = null) =>
            Call(form, handler, Timer.getEvent(timedEvent), payload);

        [Fact]
        public void TheMenuStartsAGameWithTheShipInTheCentre()
        {
            Start();
            // The ship starts at (288, 200) facing direction 6.
            Assert.Equal(new[] { 300 - 12, 200, 6 }, new[] { Ship.imagePosX, Ship.imagePosY, Ship.direction });
            Assert.All(Asteroids, a => Assert.True(a.isActive && a.imageWidth == 50));
            Assert.True(((Timer)Field(Timer, "gameTimer")).Enabled);
            form.Refresh();
            Assert.True(Count(Picture(Field(form, "primary")), c => c.B > 200 && c.R < 50) >= 25 * 25, "the ship is not drawn");
        }

        [Fact]
        public void KeysRotateThrustFireWarpAndQuit()
        {
            Start();
            Tick(Keys.Left);
            Assert.Equal(7, Ship.direction);
            // Left turned 6 into 7; two Rights give 5, so each key turns exactly one direction
            // step.
            Tick(Keys.Right);
            Tick(Keys.Right);
            Assert.Equal(5, Ship.direction);

            Tick(Keys.Up);
            Assert.True(Timer.getEvent("p1Event").isActive);
            // This Left turns 5 back to 6, and one thrust step then moves the ship 6 pixels right
            // and 6 up, from (288, 200) to (294, 194).
            Tick(Keys.Left);
            Run("PlayerThrust", "p1Event", Ship);
            Assert.Equal(new[] { 288 + 6, 200 - 6, 6 }, new[] { Ship.imagePosX, Ship.imagePosY, Ship.direction });

            // Space and NumPad0 each fire one missile into the first free slot, filling 0 and 1
            // and leaving 2 idle; the missile takes the ship's direction 6.
            Tick(Keys.Space);
            Tick(Keys.NumPad0);
            Assert.True(Missiles[0].isActive && Missiles[1].isActive);
            Assert.False(Missiles[2].isActive);
            Assert.Equal(6, Missiles[1].direction);

            Ship.isActive = false;
            // Down must bring an inactive ship back.
            Tick(Keys.Down);
            Assert.True(Ship.isActive);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void MissilesHalveAsteroidsAndDieOfAge()
        {
            Start();
            AnimatedImage rock = Asteroids[1];
            // Each hit halves the rock's width with integer division, 50 to 25 to 12, and a third
            // hit brings it back at 50; the three hits together add 30 to the score.
            foreach (int expected in new[] { 25, 12, 50 })
            {
                Missiles[0].isActive = true;
                // The missile sits one pixel inside the rock's top-left corner, so the two
                // overlap.
                Missiles[0].imagePosX = rock.imagePosX + 1;
                Missiles[0].imagePosY = rock.imagePosY + 1;
                Assert.True((bool)Call(form, "CheckMissileCollision", Missiles[0]));
                Assert.False(Missiles[0].isActive);
                Assert.Equal(expected, rock.imageWidth);
            }
            Assert.Equal(30, Ship.score);

            Ship.imagePosX = 300;
            Ship.imagePosY = 200;
            Tick(Keys.Space);
            TimedEvent life = Timer.getEvent("playerMissile0");
            // With the missile's event counter set to 1, the next MoveMissile step must retire the
            // missile.
            life.tickCounter = 1;
            Run("MoveMissile", "playerMissile0", Missiles[0]);
            Assert.False(Missiles[0].isActive);
        }

        [Fact]
        public void GravityPullsAndAsteroidsDestroyTheShipUntilTheFifthDeathEndsTheGame()
        {
            Start();
            Ship.imagePosX = 100;
            Ship.imagePosY = 350;
            // One gravity step moves a ship at (100, 350) by 5 right and 5 up.
            Run("Gravity", "gravity");
            Assert.Equal(new[] { 105, 345 }, new[] { Ship.imagePosX, Ship.imagePosY });

            AnimatedImage rock = Asteroids[0];
            // The rock is put on the ship so the collision check must report a hit, which
            // deactivates the ship, sets its direction to 0 and counts one death.
            rock.imagePosX = Ship.imagePosX;
            rock.imagePosY = Ship.imagePosY;
            Assert.True((bool)Call(form, "CheckShipCollision", Ship));
            Assert.False(Ship.isActive);
            Assert.Equal(0, Ship.direction);
            Assert.Equal(1, Ship.deaths);

            Ship.score = 40;
            // A fifth death with 40 points must end the game, dispose the form and save 40 as the
            // high score.
            Ship.deaths = 4;
            Ship.isActive = true;
            Call(form, "CheckShipCollision", Ship);
            Assert.Equal(GameState.State.GAME_OVER, ((GameState)Field(form, "gameState")).currentState);
            Assert.True(form.IsDisposed);
            Assert.Equal(40, form.LoadHighScore());
        }

        [Fact]
        public void TheHighScoreIsReadBackAndAMissingFileReadsAsZero()
        {
            // With the file deleted, LoadHighScore must read 0; a saved 70 then shows up in
            // HighScore once a game starts.
            Assert.Equal(0, form.LoadHighScore());
            form.SaveHighScore(70);
            Start();
            Assert.Equal(70, Field(form, "HighScore"));
        }

        [Fact]
        public void AJoystickSteersAndFires()
        {
            Start();
            // A centred stick leaves the ship facing 6 without thrust; X at -1000 turns it once,
            // two ticks at 1000 turn it from 7 to 5, and Y at -1000 thrusts.
            var stick = new GameController();
            using (Attached(stick))
            {
                Call(form, "JoyStick_Tick", null, EventArgs.Empty);
                Assert.Equal(6, Ship.direction);
                Assert.False(Timer.getEvent("p1Event").isActive);
                stick.X = -1000;
                Call(form, "JoyStick_Tick", null, EventArgs.Empty);
                Assert.Equal(7, Ship.direction);
                stick.X = 1000;
                Call(form, "JoyStick_Tick", null, EventArgs.Empty);
                Call(form, "JoyStick_Tick", null, EventArgs.Empty);
                Assert.Equal(5, Ship.direction);
                stick.X = 0;
                stick.Y = -1000;
                // DirectInput reports a button as pressed when the high bit of its byte is set, so
                // 0x80 holds the first button down.
                stick.Buttons[0] = 0x80;
                Call(form, "JoyStick_Tick", null, EventArgs.Empty);
                Assert.True(Timer.getEvent("p1Event").isActive);
                Assert.True(Missiles[0].isActive);
            }
        }
    }
}
