/*
 * Plays a wave form through its menu, keyboard, joystick and timed handlers, reading player,
 * rockets, targets, bombs and timer back through Field. Start must come first, since the grid of
 * 20 targets, the player and the timer step are only set there. Each movement case calls
 * MoveTargets, MoveMissile or MoveBomb once with the matching timed event as sender, after placing
 * objects so that single step crosses an edge, a target or the player. Game-over cases go through
 * CallUntilExit and then check the saved high score or the final state.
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
    /// <summary>003 Battle Wave: a formation of 20 targets sweeps and drops bombs on the player.</summary>
    public class BattleWaveGame : IDisposable
    {
        readonly Games.BattleWave form = Open("003_Games", () => new Games.BattleWave());

        public BattleWaveGame() => File.Delete(@".\HighScore.txt");

        public void Dispose()
        {
            Close(form);
            File.Delete(@".\HighScore.txt");
        }

        Player Gus => (Player)Field(form, "player");
        AnimatedImage[] Rockets => (AnimatedImage[])Field(form, "playerMissiles");
        AnimatedImage[] Targets => (AnimatedImage[])Field(form, "targets");
        AnimatedImage[] Bombs => (AnimatedImage[])Field(form, "targetMissiles");
        GameTimer Timer => (GameTimer)Field(form, "timer");
        GameState.State State => ((GameState)Field(form, "gameState")).currentState;

        void Start() => Call(form, "SinglePlayer_Click", null, EventArgs.Empty);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        void MoveTargets() => Call(form, "MoveTargets", Timer.getEvent("targets"), null);

        [Fact]
        public void TheMenuStartsAWaveOfTwentyInAGrid()
        {
            Start();
            // The player starts at (300, 375) as a 25 by 25 image with no score.
            Assert.Equal(new[] { 300, 375, 0 }, new[] { Gus.imagePosX, Gus.imagePosY, Gus.score });
            Assert.Equal(new[] { 25, 25 }, new[] { Gus.imageWidth, Gus.imageHeight });
            for (int i = 0; i < 20; i++)
            {
                Assert.True(Targets[i].isActive);
                // Targets form 5 columns of 50 pixels and 4 rows; for example target 7 is at ((7 %
                // 5 + 1) * 50, (7 / 5 + 1) * 50 + 10) = (150, 110).
                Assert.Equal(new[] { (i % 5 + 1) * 50, (i / 5 + 1) * 50 + 10 }, new[] { Targets[i].imagePosX, Targets[i].imagePosY });
            }
            // The targets event starts with a step value of 8.
            Assert.Equal(8, Step(Timer, "targets"));
        }

        [Fact]
        public void KeysMoveFireReviveAndQuit()
        {
            Start();
            // One Left moves 3 pixels; after 120 Rights the player stops at 575, the court width
            // less its own 25.
            Tick(Keys.Left);
            Assert.Equal(297, Gus.imagePosX);
            for (int i = 0; i < 120; i++)
                Tick(Keys.Right);
            Assert.Equal(600 - 25, Gus.imagePosX);

            // With rocket 0 already in flight, the two fire keys take slots 1 and 2, start their
            // timed events and launch from the player's X, while slot 3 stays idle.
            Rockets[0].isActive = true;
            Tick(Keys.Space);
            Tick(Keys.NumPad0);
            Assert.True(Rockets[1].isActive && Rockets[2].isActive);
            Assert.False(Rockets[3].isActive);
            Assert.True(Timer.getEvent("playerMissile1").isActive);
            Assert.Equal(Gus.imagePosX, Rockets[1].imagePosX);

            Gus.isActive = false;
            Tick(Keys.Q);
            Assert.True(Gus.isActive);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void RocketsRemoveTargetsAndAClearedWaveComesBackFaster()
        {
            Start();
            Tick(Keys.Space);
            Rockets[0].imagePosX = Targets[17].imagePosX;
            // The rocket sits 2 pixels below target 17's 25-pixel height, so one MoveMissile step
            // reaches it, removing both and scoring 10.
            Rockets[0].imagePosY = Targets[17].imagePosY + 25 + 2;
            Call(form, "MoveMissile", Timer.getEvent("playerMissile0"), Rockets[0]);
            Assert.False(Targets[17].isActive);
            Assert.False(Rockets[0].isActive);
            Assert.Equal(10, Gus.score);

            // With only target 0 left, a hit from a 5 by 10 probe on it clears the wave, which
            // must come back whole with the targets step down from 8 to 7.
            for (int i = 1; i < 20; i++)
                Targets[i].isActive = false;
            Assert.True((bool)Call(form, "CheckMissileCollision", new AnimatedImage(Targets[0].imagePosX, Targets[0].imagePosY) { imageWidth = 5, imageHeight = 10 }));
            Assert.All(Targets, t => Assert.True(t.isActive));
            Assert.Equal(7, Step(Timer, "targets"));
        }

        [Fact]
        public void TheFormationSweepsStepsDownAndBombs()
        {
            Start();
            // One move shifts the formation 3 pixels right, so target 0 goes from 50 to 53.
            MoveTargets();
            Assert.Equal(53, Targets[0].imagePosX);

            // Adding 322 puts the right column at 253 + 322 = 575, the court edge for a 25-pixel
            // target, so the next move turns the wave down 15 pixels, from 60 to 75, and the one
            // after turns it left.
            foreach (AnimatedImage t in Targets)
                t.imagePosX += 600 - 25 - 250 - 3;
            MoveTargets();
            Assert.Equal(Direction.Down, Targets[0].direction);
            Assert.Equal(60 + 15, Targets[0].imagePosY);
            MoveTargets();
            Assert.Equal(Direction.Left, Targets[0].direction);

            // The player is kept 20 pixels right of target 19 for up to 80 steps, until that
            // target drops its bomb straight down.
            for (int i = 0; i < 80 && !Bombs[19].isActive; i++)
            {
                Gus.imagePosX = Targets[19].imagePosX + 20;
                MoveTargets();
            }
            Assert.True(Bombs[19].isActive);
            Assert.Equal(Direction.Down, Bombs[19].direction);
        }

        [Fact]
        public void BombsCostLivesAndTheFifthEndsTheGame()
        {
            Start();
            Bombs[3].isActive = true;
            Bombs[3].direction = Direction.Down;
            Bombs[3].imagePosX = Gus.imagePosX;
            // The bomb starts 12 pixels above the player heading down, so one MoveBomb step hits:
            // one death, and player and bomb both go inactive.
            Bombs[3].imagePosY = Gus.imagePosY - 12;
            Call(form, "MoveBomb", Timer.getEvent("targetMissile3"), Bombs[3]);
            Assert.Equal(1, Gus.deaths);
            Assert.False(Gus.isActive);
            Assert.False(Bombs[3].isActive);

            Gus.isActive = true;
            // A fifth collision with 30 points must end the game and save 30 as the high score.
            Gus.deaths = 4;
            Gus.score = 30;
            CallUntilExit(form, "PlayerCollided");
            Assert.Equal(GameState.State.GAME_OVER, State);
            Assert.Equal(30, form.LoadHighScore());
        }

        [Fact]
        public void ATargetReachingThePlayersRowEndsTheGame()
        {
            Start();
            // Shifted by (325, 125), the last target reaches X 575 and Y 335, so the next move
            // brings the formation to the player's row and ends the game.
            foreach (AnimatedImage t in Targets)
            {
                t.imagePosX += 325;
                t.imagePosY += 125;
            }
            CallUntilExit(form, "MoveTargets", Timer.getEvent("targets"), null);
            Assert.Equal(GameState.State.GAME_OVER, State);
        }

        [Fact]
        public void AJoystickMovesAndFires()
        {
            Start();
            var stick = new GameController();
            using (Attached(stick))
            {
                // A centred stick leaves the player at 300; full left moves 9 pixels, to 291, and
                // full right with the second button down moves back to 300 and fires.
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(300, Gus.imagePosX);
                stick.X = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(291, Gus.imagePosX);
                stick.X = 1000;
                stick.Buttons[1] = 0x80;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(300, Gus.imagePosX);
                Assert.True(Rockets[0].isActive);
            }
        }
    }
}
