/*
 * Plays a paddle-and-targets form through its menu, keyboard, mouse, joystick and MoveBall
 * handlers, with Answers in place to record and answer the form's message boxes. The outer class
 * answers No to the mouse question and the nested class builds a second game that answers Yes.
 * Ball tests place the ball next to a target, the paddle or a wall, set a direction and run one
 * MoveBall step, then check what that step changed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GameClasses;
using Microsoft.DirectX.DirectInput;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>002 Battle Tennis: a paddle at the bottom fires a ball at 28 targets.</summary>
    public class BattleTennisGame : IDisposable
    {
        /// <summary>
        /// Answers is built before the form so the mouse question asked on the title screen is
        /// already covered.
        /// </summary>
        readonly Answers answers;
        readonly Games.BattleTennis form;

        public BattleTennisGame() : this(DialogResult.No) { }

        BattleTennisGame(DialogResult mouseAnswer)
        {
            answers = new Answers(mouseAnswer);
            form = Open("002_Games", () => new Games.BattleTennis());
            File.Delete(@".\HighScore.txt");
        }

        public void Dispose()
        {
            Close(form);
            answers.Dispose();
            File.Delete(@".\HighScore.txt");
        }

        Player Paddle => (Player)Field(form, "player");
        AnimatedImage Ball => (AnimatedImage)Field(form, "theBall");
        Patterns[] Targets => (Patterns[])Field(form, "targets");
        GameState.State State => ((GameState)Field(form, "gameState")).currentState;

        void Start() => Call(form, "SinglePlayer_Click", null, EventArgs.Empty);

        void Tick(Keys key) => Press(form, key, "Keyboard_Tick");

        void Move() => Call(form, "MoveBall", null, null);

        [Fact]
        public void TitleAsksOnceAboutTheMouseAndTheMenuStartsAGame()
        {
            // After pumping messages the title must have asked about the mouse exactly once, and
            // with No as the answer MouseOverride stays off.
            Pump(300);
            form.Refresh();
            Assert.Equal(new[] { "Mouse Detected" }, answers.Asked);
            Assert.Equal(GameState.State.PAUSED, State);
            Assert.False((bool)Field(form, "MouseOverride"));

            Start();
            Assert.Equal(GameState.State.ACTIVE, State);
            Assert.Equal(new[] { 300, 350 }, new[] { Paddle.imagePosX, Paddle.imagePosY });
            Assert.Equal(0, Paddle.score);
            Assert.All(Targets, t => Assert.True(t.isActive));
            Assert.Equal(28, Targets.Length);
        }

        [Fact]
        public void KeysMoveThePaddleInsideTheCourtFireAndAskBeforeQuitting()
        {
            Start();
            // One Left moves the paddle 3 pixels; 120 Rights would pass the right side many times
            // over, so the expected 600 minus the paddle width shows it stops at the edge.
            Tick(Keys.Left);
            Assert.Equal(300 - 3, Paddle.imagePosX);
            for (int i = 0; i < 120; i++)
                Tick(Keys.Right);
            Assert.Equal(600 - Paddle.imageWidth, Paddle.imagePosX);

            Tick(Keys.Space);
            Assert.True(Ball.isActive);
            Assert.Contains(Ball.direction, new[] { 5, 7 });
            // A second fire key while the ball is already in play must not re-serve it, so its
            // direction stays the same.
            int direction = Ball.direction;
            Tick(Keys.NumPad0);
            Assert.Equal(direction, Ball.direction);

            // Escape only asks "Program Termination!"; with the answer given the form stays open.
            Tick(Keys.Escape);
            Assert.Contains("Program Termination!", answers.Asked);
            Assert.False(form.IsDisposed);
        }

        [Fact]
        public void TargetsScoreAndComeBackWhenAllAreGone()
        {
            Start();
            Tick(Keys.Space);
            Patterns target = Targets[9];
            Ball.imagePosX = target.imagePosX;
            // The ball starts 2 pixels below the target heading northeast, so one step reaches it:
            // the target goes, the score becomes 10 and the ball turns southeast.
            Ball.imagePosY = target.imagePosY + target.imageHeight + 2;
            Ball.direction = AnimatedImage.NORTHEAST;
            Move();
            Assert.False(target.isActive);
            Assert.Equal(10, Paddle.score);
            Assert.Equal(AnimatedImage.SOUTHEAST, Ball.direction);

            Ball.imagePosX = Paddle.imagePosX;
            // One pixel above the paddle heading south, the ball must come back up as direction 5
            // or 7.
            Ball.imagePosY = Paddle.imagePosY - Ball.imageHeight - 1;
            Ball.direction = AnimatedImage.SOUTH;
            Move();
            Assert.Contains(Ball.direction, new[] { 5, 7 });

            Ball.imagePosX = 0;
            Ball.imagePosY = 300;
            Ball.direction = AnimatedImage.WEST;
            Move();
            Assert.Equal(AnimatedImage.EAST, Ball.direction);

            // With every target gone, one step of a ball in open court must bring all 28 back.
            foreach (Patterns t in Targets)
                t.isActive = false;
            Ball.imagePosX = 300;
            Ball.imagePosY = 250;
            Move();
            Assert.All(Targets, t => Assert.True(t.isActive));
        }

        [Fact]
        public void FifthLostBallShowsTheTitleAndKeepsTheHighScore()
        {
            Start();
            // Four deaths already and the ball one pixel above the bottom at 400 heading south:
            // losing it makes the fifth death and returns to the paused title.
            Paddle.deaths = 4;
            Paddle.score = 50;
            Tick(Keys.Space);
            Ball.imagePosX = 100;
            Ball.imagePosY = 400 - Ball.imageHeight - 1;
            Ball.direction = AnimatedImage.SOUTH;
            Move();
            Assert.Equal(5, Paddle.deaths);
            Assert.False(Ball.isActive);
            Assert.Equal(GameState.State.PAUSED, State);

            // A new game keeps the earlier 50 as HighScore and resets the player's score to 0.
            Start();
            Assert.Equal(50, Field(form, "HighScore"));
            Assert.Equal(0, Paddle.score);
        }

        public class WithTheMouse : IDisposable
        {
            readonly BattleTennisGame game = new BattleTennisGame(DialogResult.Yes);

            public void Dispose() => game.Dispose();

            [Fact]
            public void ThePaddleFollowsTheCursorAndAClickFires()
            {
                Assert.True((bool)Field(game.form, "MouseOverride"));
                game.Start();
                // With the form at (100, 50), the cursor goes to client point (123, 300) in screen
                // terms, and the paddle is expected at 123, so it follows client coordinates.
                game.form.Location = new Point(100, 50);
                Cursor.Position = game.form.PointToScreen(new Point(123, 300));
                Call(game.form, "Mouse_Tick", null, EventArgs.Empty);
                Assert.Equal(123, game.Paddle.imagePosX);

                // 0x201 and 0x202 are the Win32 left-button down and up messages;
                // Application.FilterMessage hands them to the application's message filters, with
                // one Mouse_Tick between them, and the ball must be in play afterwards.
                Message down = Message.Create(game.form.Handle, 0x201, IntPtr.Zero, IntPtr.Zero);
                Application.FilterMessage(ref down);
                Call(game.form, "Mouse_Tick", null, EventArgs.Empty);
                Message up = Message.Create(game.form.Handle, 0x202, IntPtr.Zero, IntPtr.Zero);
                Application.FilterMessage(ref up);
                Assert.True(game.Ball.isActive);
            }
        }

        [Fact]
        public void AJoystickMovesAndFires()
        {
            Start();
            // Full left on the stick moves the paddle 3 pixels without serving; centred with the
            // first button down, it serves without moving.
            var stick = new GameController { X = -1000 };
            using (Attached(stick))
            {
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(300 - 3, Paddle.imagePosX);
                Assert.False(Ball.isActive);
                stick.X = 0;
                stick.Buttons[0] = 0x80;
                Call(form, "Joystick_Tick", null, EventArgs.Empty);
                Assert.Equal(300 - 3, Paddle.imagePosX);
                Assert.True(Ball.isActive);
            }
        }
    }
}
