/*
 * Tests for the Paddle Tennis form. Construction first sets up the answer to the start-up mouse
 * question (No here, Yes in WithTheMouse), then opens the form and pumps messages. Each test picks
 * a mode through its menu handler and moves the paddles with Keyboard_Tick, Joystick_Tick or
 * Mouse_Tick. Play is advanced one step at a time with TimerEventProcessor, and the positions, the
 * ball's state and the scores are checked after each step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>064 Paddle Tennis: two paddles, one against the computer, or a demo.</summary>
    public class PaddleTennisGame : IDisposable
    {
        readonly Answers answers;
        readonly Games.PaddleTennis form;

        public PaddleTennisGame() : this(DialogResult.No) { }

        /// <summary>
        /// Answers is created before Open so that the question the form asks on start-up already
        /// gets this answer. The private constructor lets WithTheMouse choose Yes instead.
        /// </summary>
        PaddleTennisGame(DialogResult mouseAnswer)
        {
            answers = new Answers(mouseAnswer);
            form = Open("064_Games", () => new Games.PaddleTennis());
            Pump(300);
        }

        public void Dispose()
        {
            Close(form);
            answers.Dispose();
        }

        Player Left => (Player)Field(form, "playerL");
        Player Right => (Player)Field(form, "playerR");
        AnimatedImage Ball => (AnimatedImage)Field(form, "theBall");

        void Choose(string menuHandler) => Call(form, menuHandler, null, EventArgs.Empty);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        void Play() => Call(form, "TimerEventProcessor", null, EventArgs.Empty);

        [Fact]
        public void TwoPlayersMoveTheirPaddlesServeAndQuit()
        {
            Assert.Equal(new[] { "Mouse Detected" }, answers.Asked);
            Choose("TwoPlayer_Click");
            // In two-player mode the paddles start at 5, 200 and 570, 200.
            Assert.Equal(new[] { 5, 200, 570, 200 }, new[] { Left.imagePosX, Left.imagePosY, Right.imagePosX, Right.imagePosY });
            // NumPad7 moves the right paddle 3 left and 3 up, and Up moves it 3 more up, giving
            // 567, 194. C moves the left paddle 3 right and 3 down.
            Tick(Keys.NumPad7);
            Tick(Keys.Up);
            Assert.Equal(new[] { 567, 194 }, new[] { Right.imagePosX, Right.imagePosY });
            Tick(Keys.C);
            Assert.Equal(new[] { 8, 203 }, new[] { Left.imagePosX, Left.imagePosY });
            // With C held during an Up tick, both players move in the same tick: the left paddle
            // to x 11 and the right one to y 191.
            Hold(form, Keys.C, () => Tick(Keys.Up));
            Assert.Equal(new[] { 11, 191 }, new[] { Left.imagePosX, Right.imagePosY });
            // Five Right ticks would go past the edge, so the right paddle stops at 600 minus its
            // width.
            for (int i = 0; i < 5; i++)
                Tick(Keys.Right);
            Assert.Equal(600 - Right.imageWidth, Right.imagePosX);

            // Space serves from the right paddle. The ball becomes active, moves in direction 1, 7
            // or 8, and starts just left of that paddle.
            Tick(Keys.Space);
            Assert.True(Ball.isActive);
            Assert.Contains(Ball.direction, new[] { 1, 7, 8 });
            Assert.Equal(Right.imagePosX - Ball.imageWidth, Ball.imagePosX);

            UntilExit(form, () => Tick(Keys.Escape));
        }

        [Fact]
        public void TheComputerFollowsTheBallWithTheLeftPaddle()
        {
            // Single-player mode lets the computer move only the left paddle. One step with the
            // ball at y 300 moves it down from 200, while the right paddle stays put.
            Choose("SinglePlayer_Click");
            Ball.isActive = true;
            Ball.imagePosX = 300;
            Ball.imagePosY = 300;
            Ball.direction = AnimatedImage.WEST;
            Play();
            Assert.True(Left.imagePosY > 200);
            Assert.Equal(200, Right.imagePosY);
        }

        [Fact]
        public void TheDemoServesAndPlaysBothPaddles()
        {
            // The first step of demo play serves the ball by itself. With the ball then high on
            // the right heading east, the right paddle moves up too.
            Choose("DemoVersion_Click");
            Play();
            Assert.True(Ball.isActive);
            Ball.imagePosX = 500;
            Ball.imagePosY = 100;
            Ball.direction = AnimatedImage.EAST;
            Play();
            Assert.True(Right.imagePosY < 200);
        }

        [Fact]
        public void TheBallScoresWhenItTurnsBackFromASideWallAndFivePointsEndTheMatch()
        {
            Choose("TwoPlayer_Click");
            // The ball heading west at x 2 reaches the left wall, which gives the right player a
            // point and takes the ball out of play. A bounce off the top only turns it from
            // NORTHEAST to SOUTHEAST, with no score.
            Ball.isActive = true;
            Ball.imagePosX = 2;
            Ball.imagePosY = 100;
            Ball.direction = AnimatedImage.WEST;
            Play();
            Assert.Equal(new[] { 0, 1 }, new[] { Left.score, Right.score });
            Assert.False(Ball.isActive);

            Ball.isActive = true;
            Ball.imagePosX = 300;
            Ball.imagePosY = 2;
            Ball.direction = AnimatedImage.NORTHEAST;
            Play();
            Assert.Equal(AnimatedImage.SOUTHEAST, Ball.direction);
            Assert.Equal(new[] { 0, 1 }, new[] { Left.score, Right.score });

            // With the left player on 4, the ball reaching the right wall makes the fifth point,
            // which must end the program.
            Left.score = 4;
            Ball.imagePosX = 598 - Ball.imageWidth;
            Ball.imagePosY = 100;
            Ball.direction = AnimatedImage.EAST;
            CallUntilExit(form, "TimerEventProcessor", null, EventArgs.Empty);
            Assert.Equal(5, Left.score);
        }

        [Fact]
        public void AJoystickMovesTheRightPaddleAndServes()
        {
            Choose("TwoPlayer_Click");
            // A centred stick leaves the right paddle at 570, 200, and an X of -1000 moves it 9
            // left to 561. Y at -1000 with the first button at 0x80 moves it up to 191 and serves
            // the ball.
            var stick = new GameController();
            using (Attached(stick))
            {
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 570, 200 }, new[] { Right.imagePosX, Right.imagePosY });
                stick.X = -1000;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 561, 200 }, new[] { Right.imagePosX, Right.imagePosY });
                stick.X = 0;
                stick.Y = -1000;
                stick.Buttons[0] = 0x80;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 561, 191 }, new[] { Right.imagePosX, Right.imagePosY });
                Assert.True(Ball.isActive);
            }
        }

        /// <summary>
        /// This nested class runs its own fixture, in which the start-up mouse question is answered
        /// Yes, so MouseOverride is set.
        /// </summary>
        public class WithTheMouse : IDisposable
        {
            readonly PaddleTennisGame game = new PaddleTennisGame(DialogResult.Yes);

            public void Dispose() => game.Dispose();

            [Fact]
            public void TheRightPaddleFollowsTheCursorAndAClickServes()
            {
                Assert.True((bool)Field(game.form, "MouseOverride"));
                game.Choose("TwoPlayer_Click");
                // The cursor is placed at client point 400, 150 of the moved form, and Mouse_Tick
                // puts the right paddle at those same client coordinates.
                game.form.Location = new Point(100, 50);
                Cursor.Position = game.form.PointToScreen(new Point(400, 150));
                Call(game.form, "Mouse_Tick", null, EventArgs.Empty);
                Assert.Equal(new[] { 400, 150 }, new[] { game.Right.imagePosX, game.Right.imagePosY });

                // The two messages pass through the application's message filters with a
                // Mouse_Tick call between them, and together they must serve the ball.
                Message down = Message.Create(game.form.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
                Application.FilterMessage(ref down);
                Call(game.form, "Mouse_Tick", null, EventArgs.Empty);
                Message up = Message.Create(game.form.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
                Application.FilterMessage(ref up);
                Assert.True(game.Ball.isActive);
            }
        }
    }
}
