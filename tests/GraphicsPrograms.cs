/*
 * Tests that drive the small window programs through their forms. Several programs share namespace
 * and class names, such as Chapter3.Text and Chapter3.PaddleTennis, so extern aliases pick out the
 * assembly each one comes from. The static Windows helpers open a form for a program folder, read
 * private fields and call private handlers by name, and turn a drawing surface into a Bitmap.
 * Tests call timer and key handlers directly instead of waiting for them. They then check
 * positions in fields and colours in drawn pixels, and finish by closing the form or by requiring
 * Escape to close it.
 */
extern alias Text057;
extern alias Text023;
extern alias PaddleTennis015;
extern alias PaddleTennis018;
extern alias PaddleTennis059;
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>The small window programs, each opened in its own output folder and worked through the form.</summary>
    public class GraphicsPrograms
    {
        /// <summary>
        /// These check thresholds rather than exact colours, so any strongly yellow or strongly
        /// green pixel counts.
        /// </summary>
        static bool Yellow(Color c) => c.R > 200 && c.G > 200 && c.B < 80;
        static bool Green(Color c) => c.G > 100 && c.R < 130 && c.B < 50;

        /// <summary>
        /// Refresh forces a paint before the back buffer of the Direct3D device stored in the
        /// private "device" field is read.
        /// </summary>
        static Bitmap Rendered(Form form)
        {
            form.Refresh();
            return ((Microsoft.DirectX.Direct3D.Device)Field(form, "device")).BackBuffer;
        }

        [Fact]
        public void TextShowsDirectDrawInGreenAndEscapeEndsIt()
        {
            // The text program must use a 640 x 480 client area and draw more than 20 green
            // pixels, with 400, 300 left black. Escape is sent inside RunUntilClosed, so the form
            // has to close in response.
            var form = Open("057_Chapter3/src/Chapter3", () => new Text057::Chapter3.Text());
            form.Refresh();
            Bitmap shown = Picture(Field(form, "primary"));
            Assert.Equal(new Size(640, 480), form.ClientSize);
            Assert.True(Count(shown, Green) > 20, "no green text");
            Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(400, 300).ToArgb());
            RunUntilClosed(form, () => Call(form, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
        }

        [Fact]
        public void LinesShowInGreenOnEveryRepaintAndEscapeEndsIt()
        {
            var form = Open("023_Chapter3/src/Chapter3", () => new Text023::Chapter3.Text());
            // Painting twice checks that the three sample points on the lines are still green
            // after a later repaint.
            form.Refresh();
            form.Refresh();
            Bitmap shown = Picture(Field(form, "primary"));
            Assert.True(Green(shown.GetPixel(100, 10)) && Green(shown.GetPixel(20, 100)) && Green(shown.GetPixel(200, 200)));
            Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(500, 400).ToArgb());
            RunUntilClosed(form, () => Call(form, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
        }

        [Fact]
        public void ArrowsMoveTheDirectDrawBallAndEscapeAsks()
        {
            var form = Open("004_Chapter5/src/Example09", () => new Example09.PaddleTennis());
            ((Timer)Field(form, "Keyboard")).Stop();
            Key(form, Keys.Right, true);
            Call(form, "Keyboard_Tick", null, EventArgs.Empty);
            Call(form, "Keyboard_Tick", null, EventArgs.Empty);
            Key(form, Keys.Right, false);
            Key(form, Keys.Down, true);
            Call(form, "Keyboard_Tick", null, EventArgs.Empty);
            Key(form, Keys.Down, false);
            Assert.Equal(6, Field(form, "posX"));
            Assert.Equal(3, Field(form, "posY"));
            form.Refresh();
            Assert.True(Yellow(Picture(Field(form, "primary")).GetPixel(6 + 24, 3 + 24)));
            // Pixel 1, 1 lies where the ball was first drawn at 0, 0, so it must no longer be
            // yellow.
            Assert.False(Yellow(Picture(Field(form, "primary")).GetPixel(1, 1)), "the ball first drawn at 0, 0 still shows");

            string asked = null;
            // Escape opens a modal question, which blocks Keyboard_Tick. This separate timer fires
            // while the question is up, records the title of whichever form is not the game form,
            // and closes it.
            var answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open != form) { asked = open.Text; open.Close(); answer.Stop(); return; }
            };
            answer.Start();
            Key(form, Keys.Escape, true);
            Call(form, "Keyboard_Tick", null, EventArgs.Empty);
            Key(form, Keys.Escape, false);
            answer.Stop();
            Assert.Equal("Program Termination!", asked);
            // Once the question has been dismissed this way, the game form is still alive and has
            // to be closed here.
            Assert.False(form.IsDisposed);
            Close(form);
        }

        [Fact]
        public void DirectDrawBallSlidesLeftUntilTheTimerStops()
        {
            var form = Open("015_Chapter5/src/Chapter3", () => new PaddleTennis015::Chapter3.PaddleTennis());
            // The ball starts between x 501 and 650 and moves 3 pixels left on each
            // TimerEventProcessor call. Pixel x - 3 + 1 on row 226 falls inside the ball after one
            // step.
            var timer = (Timer)Field(form, "timer");
            int x = (int)Field(form, "posX");
            Assert.True(x <= 650 && x > 500);
            Call(form, "TimerEventProcessor", null, EventArgs.Empty);
            Assert.Equal(x - 3, Field(form, "posX"));
            form.Refresh();
            Assert.True(Yellow(Picture(Field(form, "primary")).GetPixel(x - 3 + 1, 226)));
            // The timer must stay enabled on every step while posX is above 0, and it must be
            // disabled once the ball reaches 0 or less.
            while ((int)Field(form, "posX") > 0)
            {
                Assert.True(timer.Enabled);
                Call(form, "TimerEventProcessor", null, EventArgs.Empty);
            }
            Assert.False(timer.Enabled);
            form.Refresh();
            Assert.True(Yellow(Picture(Field(form, "primary")).GetPixel(10, 226)));
            Assert.False(Yellow(Picture(Field(form, "primary")).GetPixel(x - 3 + 1, 226)), "the ball's earlier place still shows it");
            Close(form);
        }

        [Fact]
        public void ArrowsMoveTheGdiBall()
        {
            var form = Open("018_Chapter3/src/Chapter3", () => new PaddleTennis018::Chapter3.PaddleTennis());
            // One Right and two Downs give 3, 6, so each key moves 3 pixels. Down held with Shift
            // leaves posY at 6.
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Down | Keys.Shift));
            Assert.Equal(3, Field(form, "posX"));
            Assert.Equal(6, Field(form, "posY"));
            Close(form);
        }

        [Fact]
        public void GdiBallSlidesLeftUntilItHasLeftTheWindow()
        {
            // The ball starts at y 225. The timer runs until posX is at or below -50, past the
            // window's left side, and is then disabled.
            var form = Open("059_Chapter3/src/Chapter3", () => new PaddleTennis059::Chapter3.PaddleTennis());
            var timer = (Timer)Field(form, "timer");
            Assert.Equal(225, Field(form, "posY"));
            while ((int)Field(form, "posX") > -50)
            {
                Assert.True(timer.Enabled);
                Call(form, "TimerEventProcessor", null, EventArgs.Empty);
            }
            Assert.False(timer.Enabled);
            Close(form);
        }

        [Fact]
        public void SpriteMovesThreePixelsAKeyAndEscapeEnds()
        {
            var form = Open("016_Chapter5", () => new Chapter5.Direct3DTest2());
            // Two Rights and a Left leave a net single step, and translation X ends at 4. The
            // sprite's left edge follows it, so 4, 1 is drawn while 2, 1 stays black.
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Right));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Left));
            Bitmap shown = Rendered(form);
            Assert.Equal(4f, ((Microsoft.DirectX.Vector2)Field(form, "translation")).X);
            Assert.NotEqual(Color.Black.ToArgb(), shown.GetPixel(4, 1).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(2, 1).ToArgb());
            RunUntilClosed(form, () => Call(form, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
        }

        [Fact]
        public void ArrowsMoveTheSpriteAndShowThePictureForThatWay()
        {
            var form = Open("017_Chapter5", () => new Chapter5.Direct3DTest3());
            // Down then Right leaves translation 4, 4 and direction 4, and Up sets direction 6.
            // Three different colours at 10, 10 show that a different picture is drawn for each of
            // the three directions.
            Color before = Rendered(form).GetPixel(10, 10);
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Down));
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Right));
            var at = (Microsoft.DirectX.Vector2)Field(form, "translation");
            Assert.Equal(new[] { 4f, 4f }, new[] { at.X, at.Y });
            Assert.Equal(4, Field(form, "direction"));
            Color right = Rendered(form).GetPixel(10, 10);
            Call(form, "OnKeyDown", new KeyEventArgs(Keys.Up));
            Color up = Rendered(form).GetPixel(10, 10);
            Assert.Equal(6, Field(form, "direction"));
            Assert.Equal(3, new[] { before.ToArgb(), right.ToArgb(), up.ToArgb() }.Distinct().Count());
            RunUntilClosed(form, () => Call(form, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
        }
    }
}
