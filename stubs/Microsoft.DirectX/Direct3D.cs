// Stand-in for Managed DirectX 1.1's Direct3D: a device draws with System.Drawing into a back
// buffer the size of its window's client area, and Present shows that buffer on the window.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1 }

    public enum CreateFlags { SoftwareVertexProcessing = 0x20 }

    public enum SwapEffect { Discard = 1 }

    [Flags]
    public enum ClearFlags { Target = 1 }

    public enum DrawTextFormat { NoClip = 0x100 }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
    }

    public class Device
    {
        readonly Control window;
        internal Bitmap BackBuffer;

        /// <summary>
        /// This stub ignores the adapter, device type, flags and present parameters, which Managed
        /// DirectX uses to create the device.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            window = renderWindow;
            BackBuffer = Host.ClientBitmap(renderWindow);
        }

        internal void Paint(Action<Graphics> action)
        {
            using (Graphics g = Graphics.FromImage(BackBuffer))
                action(g);
        }

        public void Clear(ClearFlags flags, Color color, float z, int stencil)
        {
            if ((flags & ClearFlags.Target) != 0)
                Paint(g => g.Clear(color));
        }

        public void Clear(ClearFlags flags, Color color, float z, int stencil, Rectangle[] rectangles)
        {
            if ((flags & ClearFlags.Target) != 0)
                Paint(g =>
                {
                    using (var brush = new SolidBrush(color))
                        foreach (Rectangle r in rectangles)
                            if (!r.IsEmpty)
                                g.FillRectangle(brush, r);
                });
        }

        /// <summary>
        /// Does nothing here, as does EndScene; in Managed DirectX they bracket a frame's drawing
        /// calls.
        /// </summary>
        public void BeginScene() { }

        public void EndScene() { }

        public void Present() => Host.Show(window, BackBuffer);
    }

    public class Texture
    {
        internal readonly Bitmap Picture;

        internal Texture(Bitmap picture) => Picture = picture;
    }

    public static class TextureLoader
    {
        /// <summary>A texture holding the picture in the file; a missing file throws FileNotFoundException.</summary>
        public static Texture FromFile(Device device, string fileName) => new Texture(Host.LoadBitmap(fileName));
    }

    public class Sprite
    {
        readonly Device device;

        public Sprite(Device device) => this.device = device;

        /// <summary>Draws the source rectangle of the texture, scaled, turned by rotation (radians)
        /// about rotationCenter, with its corner at position.</summary>
        public void Draw(Texture texture, Rectangle sourceRectangle, Vector2 scaling, Vector2 rotationCenter, float rotation, Vector2 position, Color color)
        {
            Rectangle source = Rectangle.Intersect(sourceRectangle, new Rectangle(Point.Empty, texture.Picture.Size));
            device.Paint(g =>
            {
                if (rotation != 0)
                    using (var turn = new Matrix())
                    {
                        turn.RotateAt(rotation * 180f / (float)Math.PI, new PointF(rotationCenter.X, rotationCenter.Y));
                        g.Transform = turn;
                    }
                // The color argument is never used, so no tint is applied, unlike Managed DirectX,
                // where it modulates the texture.
                var target = new RectangleF(position.X, position.Y, source.Width * scaling.X, source.Height * scaling.Y);
                g.DrawImage(texture.Picture, target, source, GraphicsUnit.Pixel);
            });
        }
    }

    public class Font
    {
        readonly Device device;
        readonly System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            this.device = device;
            this.font = font;
        }

        /// <summary>
        /// Ignores the format and the rectangle's size and draws from its corner; Managed DirectX
        /// lays the text out in the rectangle.
        /// </summary>
        public void DrawText(string text, Rectangle rectangle, DrawTextFormat format, Color color) => device.Paint(g =>
        {
            using (var brush = new SolidBrush(color))
                g.DrawString(text, font, brush, rectangle.X, rectangle.Y);
        });
    }
}
