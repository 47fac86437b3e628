/*
 * Tests the Rat Racer form inside this process. xUnit builds a new instance for each test, so each
 * test opens a fresh form from the 062_Games output folder. The tests read the form's private
 * fields by reflection and call its handlers directly instead of waiting on its timers. A key is
 * held only while Keyboard_Tick reads it once, so each Tick moves a mouse by one step. Dispose
 * stops the form's timers and closes it after every test.
 */
extern alias RatRacer;
using System;
using System.Collections;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>062 Rat Racer: two mice eat cheese in a maze among cats.</summary>
    public class RatRacerGame : IDisposable
    {
        readonly RatRacer::Games.RatRacer form = Open("062_Games", () => new RatRacer::Games.RatRacer());

        public void Dispose() => Close(form);

        /// <summary>
        /// These getters look the field up on every access, so they follow any object the form
        /// replaces.
        /// </summary>
        RatRacer::Games.MultiImagePlayer One => (RatRacer::Games.MultiImagePlayer)Field(form, "player1");
        RatRacer::Games.MultiImagePlayer Two => (RatRacer::Games.MultiImagePlayer)Field(form, "player2");
        AnimatedImage[] Cheese => (AnimatedImage[])Field(form, "cheese");
        AnimatedImage[] Cats => (AnimatedImage[])Field(form, "cats");
        ArrayList Walls => (ArrayList)Field(form, "walls");
        GameState.State State => ((GameState)Field(form, "gameState")).currentState;

        void Start()
        {
            Call(form, "SinglePlayer_Click", null, EventArgs.Empty);
            // Every cat is parked at (580, 580), away from the mice at (100, 200), so no tick ends
            // in a catch unless a test moves a cat back.
            foreach (AnimatedImage cat in Cats)
                cat.imagePosX = cat.imagePosY = 580;
        }

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        bool OnAWall(AnimatedImage item) => (bool)Call(form, "CheckWallCollision", item, false);

        [Fact]
        public void TheMenuStartsOnTheSpiralWithCheeseOffTheWalls()
        {
            Assert.Equal(GameState.State.GameEnded, State);
            Start();
            Assert.Equal(GameState.State.Running, State);
            Assert.Equal(new[] { 100, 200, 100, 200 }, new[] { One.imagePosX, One.imagePosY, Two.imagePosX, Two.imagePosY });
            Assert.Equal(new[] { 0, 0 }, new[] { One.score, Two.score });
            Assert.Equal(new System.Drawing.Point(300, 200), ((Wall)Walls[0]).start);
            Assert.Equal(24, Cheese.Length);
            Assert.All(Cheese, c => Assert.True(c.isActive && !OnAWall(c)));
        }

        [Fact]
        public void KeysMoveTheMiceWhichChompStopAtWallsAndWrap()
        {
            Start();
            foreach (AnimatedImage c in Cheese)
                c.isActive = false;
            Tick(Keys.W);
            // One W step moves player one 3 up, from 200 to 197, facing 6, and sets its chomp,
            // which the next step turns off.
            Assert.Equal(new[] { 100, 197, 6 }, new[] { One.imagePosX, One.imagePosY, One.direction });
            Assert.True(One.isChomping);
            Tick(Keys.W);
            Assert.False(One.isChomping);
            // The arrow keys drive player two: Right moves it 3, from 100 to 103.
            Tick(Keys.Right);
            Assert.Equal(new[] { 103, 200 }, new[] { Two.imagePosX, Two.imagePosY });

            One.imagePosX = 130;
            One.imagePosY = 300;
            for (int i = 0; i < 10; i++)
                Tick(Keys.D);
            // Ten 3-pixel steps from 130 would reach 160, but the maze stops the mouse at 125.
            Assert.Equal(150 - 25, One.imagePosX);

            // With no walls left, a step left from x 1 wraps to the far side at 575 (600 − 25).
            Walls.Clear();
            Two.imagePosX = 1;
            Tick(Keys.Left);
            Assert.Equal(600 - 25, Two.imagePosX);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void CheeseScoresAndThe21stPieceBringsTheNextMaze()
        {
            Start();
            foreach (AnimatedImage c in Cheese)
                c.imagePosX = c.imagePosY = 580;
            // Piece 5 sits 10 right and 10 up of player one, within reach of a single W step, and
            // eating it is worth 10.
            Cheese[5].imagePosX = One.imagePosX + 10;
            Cheese[5].imagePosY = One.imagePosY - 10;
            Tick(Keys.W);
            Assert.False(Cheese[5].isActive);
            Assert.Equal(10, One.score);
            // With piece 5 eaten and the rest far off, the check finds nothing.
            Assert.False((bool)Call(form, "CheckCheeseCollision", One));

            for (int maze = 1; maze <= 3; maze++)
            {
                // Each round leaves piece 20 the only active piece among the first 21 and puts it
                // on player two. Eating it returns true, re-arms all 24 pieces and loads a maze of
                // 12, then 10, then 21 walls.
                for (int i = 0; i < 20; i++)
                    Cheese[i].isActive = false;
                Cheese[20].imagePosX = Two.imagePosX;
                Cheese[20].imagePosY = Two.imagePosY;
                Cheese[20].isActive = true;
                Assert.True((bool)Call(form, "CheckCheeseCollision", Two));
                Assert.All(Cheese, c => Assert.True(c.isActive));
                int expectedWalls = maze == 3 ? 21 : maze == 1 ? 12 : 10;
                Assert.Equal(expectedWalls, Walls.Count);
            }
        }

        [Fact]
        public void CatsCatchTheMiceAndTheCreditsFollow()
        {
            Start();
            Cats[1].imagePosX = One.imagePosX + 5;
            Cats[1].imagePosY = One.imagePosY + 5;
            // Cat 1 overlaps player one, so this move catches it; with player two still free, the
            // game keeps running.
            Call(form, "MoveMouse", One, 2);
            Assert.False(One.isActive);
            Assert.Equal(GameState.State.Running, State);

            Cats[1].imagePosX = Cats[1].imagePosY = 580;
            Cheese[5].imagePosX = One.imagePosX + 10;
            Cheese[5].imagePosY = One.imagePosY - 10;
            // A caught mouse eats nothing, so the cheese stays and the score stays 0.
            Tick(Keys.W);
            Assert.True(Cheese[5].isActive);
            Assert.Equal(0, One.score);

            // Catching the second mouse as well returns the state to GameEnded.
            Call(form, "CatCollided", Two);
            Assert.Equal(GameState.State.GameEnded, State);
        }

        [Fact]
        public void AJoystickMovesPlayerTwo()
        {
            Start();
            foreach (AnimatedImage c in Cheese)
                c.isActive = false;
            var stick = new GameController();
            using (Attached(stick))
            {
                // A centred stick leaves player two at (100, 200); full left and then full up each
                // move it 3, and player one never moves.
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 100, 200 }, new[] { Two.imagePosX, Two.imagePosY });
                stick.X = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 97, 200 }, new[] { Two.imagePosX, Two.imagePosY });
                stick.X = 0;
                stick.Y = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 97, 197 }, new[] { Two.imagePosX, Two.imagePosY });
                Assert.Equal(new[] { 100, 200 }, new[] { One.imagePosX, One.imagePosY });
            }
        }
    }
}
