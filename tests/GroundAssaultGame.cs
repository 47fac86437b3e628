/*
 * Tests for the Ground Assault form. xUnit builds the class again for each test, so every test
 * gets a new form, and the high score file is deleted before and after. The properties read
 * private fields by name so that tests can place the ship, targets and missiles directly. The
 * tests then call the form's own handlers: the menu click, Keyboard_Tick through Press,
 * MoveMissile, the collision checks, Track, the targets' AI timer handler and Joystick_Tick. After
 * each step they check the game state, the walls, the score and the deaths.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>061 Ground Assault: a ship among walls against four target ships.</summary>
    public class GroundAssaultGame : IDisposable
    {
        readonly Games.GroundAssault form = Open("061_Games", () => new Games.GroundAssault());

        /// <summary>
        /// Removing HighScore.txt means no high score from an earlier test carries over.
        /// </summary>
        public GroundAssaultGame() => File.Delete(@".\HighScore.txt");

        public void Dispose()
        {
            // The targets' AI timer is not kept by the form; with the ship and its missiles gone it idles.
            Ship.isActive = false;
            foreach (AnimatedImage m in ShipMissiles)
                m.isActive = false;
            Close(form);
            File.Delete(@".\HighScore.txt");
        }

        Shapes Ship => (Shapes)Field(form, "player1");
        Shapes[] Targets => (Shapes[])Field(form, "Targets");
        PlayerImageArray[] ShipMissiles => (PlayerImageArray[])Field(form, "player1Missiles");
        AnimatedImage[] TargetMissiles(int k) => (AnimatedImage[])Field(form, "Targets" + k + "Missiles");
        ArrayList Walls => (ArrayList)Field(form, "walls");
        GameTimer Timer => (GameTimer)Field(form, "timer");
        GameState.State State => ((GameState)Field(form, "gameState")).currentState;

        void Start() => Call(form, "SinglePlayer_Click", null, EventArgs.Empty);

        /// <summary>
        /// Press holds the key for one Keyboard_Tick call, so each Tick is a single move or action.
        /// </summary>
        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        /// <summary>Puts the ship where no wall of the first layout is.</summary>
        void Park(int x, int y)
        {
            // All targets go to 0, 0 so that none of them overlaps the parked ship.
            Ship.imagePosX = x;
            Ship.imagePosY = y;
            foreach (Shapes t in Targets)
                t.imagePosX = t.imagePosY = 0;
        }

        [Fact]
        public void TheMenuStartsAGameOnTheFirstLayout()
        {
            // The first layout puts the ship at 300, 150 with score 0, between three vertical
            // walls, each 8 wide and 200 long.
            Start();
            Assert.Equal(GameState.State.Running, State);
            Assert.Equal(new[] { 300, 150, 0 }, new[] { Ship.imagePosX, Ship.imagePosY, Ship.score });
            Assert.Equal(new[] { new Rectangle(150, 0, 8, 200), new Rectangle(450, 0, 8, 200), new Rectangle(300, 200, 8, 200) },
                Array.ConvertAll(Walls.ToArray(), w => ((Wall)w).getRectangle()));
            Assert.All(Targets, t => Assert.True(t.isActive));
            form.Refresh();
        }

        [Fact]
        public void TheNumberPadMovesWrapsFiresAndRevives()
        {
            Start();
            Park(50, 300);
            // NumPad9 moves 3 right and 3 up (50, 300 to 53, 297), and NumPad2 moves 3 down. From
            // x 1, NumPad4 carries the ship past the left side, and it reappears at 600 - 25.
            Tick(Keys.NumPad9);
            Assert.Equal(new[] { 53, 297 }, new[] { Ship.imagePosX, Ship.imagePosY });
            Tick(Keys.NumPad2);
            Assert.Equal(new[] { 53, 300 }, new[] { Ship.imagePosX, Ship.imagePosY });
            Park(1, 300);
            Tick(Keys.NumPad4);
            Assert.Equal(600 - 25, Ship.imagePosX);

            // Space fires missile 0 and the second Space fires missile 1. The NumPad0 tick between
            // them is part of the sequence under test, and the timer event "player1Missile1" must
            // be active afterwards.
            Tick(Keys.Space);
            Tick(Keys.NumPad0);
            Tick(Keys.Space);
            Assert.True(ShipMissiles[0].isActive && ShipMissiles[1].isActive);
            Assert.True(Timer.getEvent("player1Missile1").isActive);

            // From 440, 100, one NumPad6 step reaches 443 and runs into the wall starting at x
            // 450, which kills the ship and counts one death. While dead, the ship does not move
            // on NumPad6, and NumPad5 brings it back.
            Park(440, 100);
            Tick(Keys.NumPad6);
            Assert.False(Ship.isActive);
            Assert.Equal(1, Ship.deaths);
            Tick(Keys.NumPad6);
            Assert.Equal(443, Ship.imagePosX);
            Tick(Keys.NumPad5);
            Assert.True(Ship.isActive);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void MissilesDestroyTargetsAndTargetsFightBack()
        {
            Start();
            Park(50, 300);
            // The missile at 500, 305 heading east meets target 2 at 520, 300 within one
            // MoveMissile call. Both are switched off and the ship scores 10.
            Shapes target = Targets[2];
            target.imagePosX = 520;
            target.imagePosY = 300;
            ShipMissiles[0].isActive = true;
            ShipMissiles[0].imagePosX = 500;
            ShipMissiles[0].imagePosY = 305;
            ShipMissiles[0].direction = AnimatedImage.EAST;
            Call(form, "MoveMissile", Timer.getEvent("player1Missile0"), ShipMissiles[0]);
            Assert.False(target.isActive);
            Assert.False(ShipMissiles[0].isActive);
            Assert.Equal(10, Ship.score);

            // Target 1's missile at 55, 305 overlaps the ship parked at 50, 300. The hit kills the
            // ship, counts one death and resets its direction to 0.
            AnimatedImage shot = TargetMissiles(1)[0];
            shot.isActive = true;
            shot.imagePosX = 55;
            shot.imagePosY = 305;
            Assert.True((bool)Call(form, "CheckMissileCollision", shot));
            Assert.False(Ship.isActive);
            Assert.Equal(new[] { 1, 0 }, new[] { Ship.deaths, Ship.direction });

            Ship.isActive = true;
            Targets[0].imagePosX = 60;
            Targets[0].imagePosY = 310;
            Assert.True((bool)Call(form, "CheckTargetsCollision", Targets[0], Ship));
            Assert.False(Ship.isActive);

            Ship.isActive = true;
            // From 50, 100, fifty Track calls must move target 3 down toward the ship at y 300.
            Targets[3].imagePosX = 50;
            Targets[3].imagePosY = 100;
            for (int i = 0; i < 50; i++)
                Call(form, "Track", Targets[3]);
            Assert.True(Targets[3].imagePosY > 100);
        }

        [Fact]
        public void ClearingTheTargetsBringsTheNextLayoutInTurn()
        {
            Start();
            var seen = new System.Collections.Generic.List<bool>();
            // Four rounds each clear every target and run the AI timer handler, which brings the
            // next layout and revives the targets. The first wall alternates between vertical and
            // horizontal, and after four rounds the first layout's wall at 150, 0 is back.
            for (int level = 0; level < 4; level++)
            {
                seen.Add(((Wall)Walls[0]).orientation == Wall.VERTICAL);
                foreach (Shapes t in Targets)
                    t.isActive = false;
                Call(form, "TargetsAI_Timer_Click", null, EventArgs.Empty);
                Assert.All(Targets, t => Assert.True(t.isActive));
            }
            Assert.Equal(new[] { true, false, true, false }, seen);
            Assert.Equal(new Rectangle(150, 0, 8, 200), ((Wall)Walls[0]).getRectangle());
        }

        [Fact]
        public void TheFifthDeathShowsTheGameOverScreenAndTheHighScoreIsKept()
        {
            Start();
            // Four deaths are already counted, so the collision is the fifth and ends the game.
            // Starting again shows the score of 60 both in the HighScore field and in the saved
            // file.
            Ship.score = 60;
            Ship.deaths = 4;
            Call(form, "PlayerCollided", Ship, Targets[0]);
            Assert.Equal(GameState.State.GameOver, State);
            Start();
            Assert.Equal(60, Field(form, "HighScore"));
            Assert.Equal(60, form.LoadHighScore());
        }

        [Fact]
        public void QuittingWithEscapeSavesABeatenHighScore()
        {
            // The saved high score is 40, so quitting with 50 must replace it.
            form.SaveHighScore(40);
            Start();
            Ship.score = 50;
            UntilExit(form, () => Tick(Keys.Escape));
            Assert.Equal(50, form.LoadHighScore());
        }

        [Fact]
        public void AJoystickMovesFiresAndRevives()
        {
            Start();
            Park(50, 300);
            // GameController stands in for the joystick that Attached hooks up for the rest of the
            // block. A centred stick leaves the ship where it is. Axes at -1000 move it 3 pixels
            // up and left. A first button of 0x80 fires, and any tick while the ship is dead
            // brings it back.
            var stick = new GameController();
            using (Attached(stick))
            {
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 50, 300 }, new[] { Ship.imagePosX, Ship.imagePosY });
                stick.X = -1000;
                stick.Y = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 47, 297 }, new[] { Ship.imagePosX, Ship.imagePosY });
                stick.X = 1000;
                stick.Y = 1000;
                stick.Buttons[0] = 0x80;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.True(ShipMissiles[0].isActive);
                Ship.isActive = false;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.True(Ship.isActive);
            }
        }
    }
}
