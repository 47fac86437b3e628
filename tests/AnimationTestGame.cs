/*
 * Drives a two-paddle form through the handlers its own input and timer use: key presses go to
 * Keyboard_Tick, ball motion to TimerEventProcessor, and paddles, ball and game state are read
 * back through Field by name. Tests that need the ball in a set spot write its position and
 * direction first and then run a single timer step, so each case starts from a known layout.
 */
using System;
using System.Windows.Forms;
using GameClasses;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>056 Animation Test: two paddles on one keyboard and a ball that scores for the left player.</summary>
    public class AnimationTestGame : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own form, and Dispose
        /// closes it again.
        /// </summary>
        readonly Games.AnimationTest form = Open("056_Chapter5/src/Games", () => new Games.AnimationTest());
        Player Left => (Player)Field(form, "playerL");
        Player Right => (Player)Field(form, "playerR");
        AnimatedImage Ball => (AnimatedImage)Field(form, "theBall");

        public void Dispose() => Close(form);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        [Fact]
        public void OpensOnAMatchWithTheBallOnTheRightPaddle()
        {
            Assert.Equal(5, Left.imagePosX);
            Assert.Equal(570, Right.imagePosX);
            Assert.False(Ball.isActive);
            Assert.Equal(Right.imagePosX, Ball.imagePosX);
            Assert.Equal(GameState.State.Started, ((GameState)Field(form, "gameState")).currentState);
            // The ball must show as at least 625 strongly yellow pixels, the area of a 25 by 25
            // square, in the image taken from the primary field.
            Assert.True(Count(Picture(Field(form, "primary")), c => c.R > 200 && c.G > 200 && c.B < 80) >= 25 * 25, "the ball is not drawn");
        }

        [Fact]
        public void EachPlayerMovesOneStepAndStaysInTheCourt()
        {
            Tick(Keys.Up);
            Tick(Keys.NumPad3);
            // One step is 3 pixels: the right paddle goes from 570 to 573 across, and its height
            // is back at 200 after the two keys.
            Assert.Equal(new[] { 573, 200 }, new[] { Right.imagePosX, Right.imagePosY });
            Tick(Keys.W);
            Tick(Keys.D);
            Assert.Equal(new[] { 8, 197 }, new[] { Left.imagePosX, Left.imagePosY });
            // From 8, five more 3-pixel steps left would reach -7, yet 0 is expected, so the left
            // paddle stops at the court edge.
            for (int i = 0; i < 5; i++)
                Tick(Keys.A);
            Assert.Equal(0, Left.imagePosX);

            // With D held while Up is pressed, both players move in the same tick: left goes from
            // 0 to 3 and right rises to 197.
            Hold(form, Keys.D, () => Tick(Keys.Up));
            Assert.Equal(new[] { 3, 197 }, new[] { Left.imagePosX, Right.imagePosY });
        }

        [Fact]
        public void SpaceServesAndTheBallBouncesOffTheWalls()
        {
            Tick(Keys.Space);
            Assert.True(Ball.isActive);
            Assert.Contains(Ball.direction, new[] { 1, 7, 8 });
            Tick(Keys.Space);
            Assert.Contains(Ball.direction, new[] { 1, 7, 8 });

            // A ball set on the top edge moving northwest must turn southwest and leave the edge
            // in one step.
            Ball.imagePosX = 300;
            Ball.imagePosY = 0;
            Ball.direction = AnimatedImage.NORTHWEST;
            Call(form, "TimerEventProcessor", null, EventArgs.Empty);
            Assert.Equal(AnimatedImage.SOUTHWEST, Ball.direction);
            Assert.True(Ball.imagePosY > 0);
        }

        [Fact]
        public void PassingTheRightSideScoresForTheLeftAndFivePointsEndTheGame()
        {
            Ball.isActive = true;
            Ball.imagePosX = 590;
            Ball.imagePosY = 100;
            Ball.direction = AnimatedImage.EAST;
            Call(form, "TimerEventProcessor", null, EventArgs.Empty);
            Assert.Equal(1, Left.score);
            Assert.False(Ball.isActive);

            // With 4 points already, one more goal makes 5 and stops the game, so this timer step
            // goes through CallUntilExit, the call used wherever a game is expected to end.
            Left.score = 4;
            Ball.isActive = true;
            Ball.imagePosX = 590;
            Ball.direction = AnimatedImage.NORTHEAST;
            CallUntilExit(form, "TimerEventProcessor", null, EventArgs.Empty);
            Assert.Equal(5, Left.score);
            Assert.Equal(GameState.State.Stopped, ((GameState)Field(form, "gameState")).currentState);
        }
    }
}
