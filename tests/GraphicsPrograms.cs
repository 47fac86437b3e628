extern alias Text057;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static Tests.Windows;

namespace Tests
{
    /// <summary>The small window programs, each opened in its own output folder and worked through the form.</summary>
    public class GraphicsPrograms
    {
        [Fact]
        public void TextShowsDirectDrawInGreenAndEscapeEndsIt()
        {
            var form = Open("057_Chapter3/src/Chapter3", () => new Text057::Chapter3.Text());
            form.Refresh();
            Bitmap shown = Picture(Field(form, "primary"));
            Assert.Equal(new Size(640, 480), form.ClientSize);
            Assert.True(Count(shown, c => c.G > 100 && c.R < 50 && c.B < 50) > 20, "no green text");
            Assert.Equal(Color.Black.ToArgb(), shown.GetPixel(400, 300).ToArgb());
            RunUntilClosed(form, () => Call(form, "OnKeyDown", new KeyEventArgs(Keys.Escape)));
        }
    }
}
