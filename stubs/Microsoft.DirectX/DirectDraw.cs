// Stand-in for Managed DirectX 1.1's DirectDraw, drawn with System.Drawing: the primary surface
// shows on the window given to Device.SetCooperativeLevel (or to a Clipper), in its client
// coordinates; other surfaces are bitmaps.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectDraw
{
    [Flags]
    public enum CooperativeLevelFlags { Normal = 8, FullscreenExclusive = 0x11, AllowModeX = 0x40 }

    public enum FlipFlags { Wait = 1, DoNotWait = 0x20 }

    public enum DrawFlags { Wait = 0x1000000 }

    public enum ColorKeyFlags { SourceBlt = 8 }

    public class Device
    {
        internal Control Window;

        public void SetCooperativeLevel(Control window, CooperativeLevelFlags flags) => Window = window;

        /// <summary>Only sizes the window's client area: the desktop keeps its mode.</summary>
        public void SetDisplayMode(int width, int height, int bitsPerPixel, int refreshRate, bool standardVgaMode)
        {
            if (Window != null)
                Window.ClientSize = new Size(width, height);
        }
    }

    public class SurfaceCaps
    {
        public bool PrimarySurface, Flip, Complex, BackBuffer;
    }

    public class SurfaceDescription
    {
        public SurfaceCaps SurfaceCaps = new SurfaceCaps();
        public int BackBufferCount;

        public void Clear()
        {
            SurfaceCaps = new SurfaceCaps();
            BackBufferCount = 0;
        }
    }

    public struct ColorKey
    {
        public int ColorSpaceLowValue, ColorSpaceHighValue;
    }

    public class Clipper
    {
        readonly Device device;

        public Clipper(Device device) => this.device = device;

        public Control Window
        {
            get => device.Window;
            set => device.Window = value;
        }
    }

    public class Surface
    {
        Bitmap bitmap;
        readonly Device device;
        readonly bool primary;
        ColorKey? sourceKey;

        public Color ForeColor = Color.White;
        public Clipper Clipper;

        /// <summary>The primary surface: what shows on the window.</summary>
        public Surface(SurfaceDescription description, Device device)
        {
            this.device = device;
            primary = description.SurfaceCaps.PrimarySurface;
            bitmap = Host.ClientBitmap(device.Window);
            // What the window invalidates, its next WM_PAINT covers with its background before
            // OnPaint draws again, so the primary shows the background there from now on.
            if (primary && device.Window != null)
                device.Window.Invalidated += (sender, e) => Erase(e.InvalidRect, device.Window.BackColor);
        }

        /// <summary>A surface holding the picture in the file; a missing file throws FileNotFoundException.</summary>
        public Surface(string fileName, SurfaceDescription description, Device device)
        {
            this.device = device;
            bitmap = Host.LoadBitmap(fileName);
        }

        Surface(Device device, Bitmap bitmap)
        {
            this.device = device;
            this.bitmap = bitmap;
        }

        /// <summary>The picture the surface holds now (what the window shows, for the primary).</summary>
        internal Bitmap Picture => bitmap;

        /// <summary>The back buffer: a surface the size of the window's client area.</summary>
        public Surface GetAttachedSurface(SurfaceCaps caps) => new Surface(device, Host.ClientBitmap(device.Window));

        public void SetColorKey(ColorKeyFlags flags, ColorKey key)
        {
            if (flags == ColorKeyFlags.SourceBlt)
                sourceKey = key;
        }

        public void ColorFill(Color color) => Paint(g => g.Clear(color));

        public void ColorFill(Rectangle destination, Color color) => Paint(g =>
        {
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, destination);
        });

        public void DrawLine(int x1, int y1, int x2, int y2) => Paint(g =>
        {
            using (var pen = new Pen(ForeColor))
                g.DrawLine(pen, x1, y1, x2, y2);
        });

        public void DrawText(int x, int y, string text, bool updateCursor) => Paint(g =>
        {
            using (var brush = new SolidBrush(ForeColor))
                g.DrawString(text, SystemFonts.DefaultFont, brush, x, y);
        });

        /// <summary>Draws the whole source into the destination rectangle, leaving out its colour key.</summary>
        public void Draw(Rectangle destination, Surface source, DrawFlags flags) => Paint(g =>
        {
            using (var attributes = new ImageAttributes())
            {
                if (source.sourceKey.HasValue)
                    attributes.SetColorKey(ToColor(source.sourceKey.Value.ColorSpaceLowValue), ToColor(source.sourceKey.Value.ColorSpaceHighValue));
                g.DrawImage(source.bitmap, destination, 0, 0, source.bitmap.Width, source.bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
        });

        /// <summary>Shows the back buffer: its picture becomes the primary's and goes to the window.</summary>
        public void Flip(Surface backBuffer, FlipFlags flags)
        {
            if (bitmap.Size != backBuffer.bitmap.Size)
                bitmap = new Bitmap(backBuffer.bitmap.Width, backBuffer.bitmap.Height);
            Paint(g => g.DrawImageUnscaled(backBuffer.bitmap, 0, 0));
        }

        void Erase(Rectangle area, Color background)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(background))
                g.FillRectangle(brush, area);
        }

        static Color ToColor(int rgb) => Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);

        void Paint(Action<Graphics> action)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                action(g);
            if (primary)
                Host.Show(device.Window, bitmap);
        }
    }
}
