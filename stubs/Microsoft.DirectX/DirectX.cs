// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX): written from the calls this repository
// makes, so that its programs run under Mono. Drawing goes through System.Drawing.
using System;
using System.Drawing;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Microsoft.DirectX
{
    public class DirectXException : Exception
    {
        public DirectXException(string message) : base(message) { }

        /// <summary>Kept for the programs' calls; the stand-in raises nothing it would silence.</summary>
        public static void IgnoreExceptions() { }
    }

    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>Shared by the stand-ins: Windows paths read here, and a window shown a bitmap.</summary>
    static class Host
    {
        /// <summary>The file's path read with '/'; a missing file throws FileNotFoundException.</summary>
        public static string ExistingPath(string fileName)
        {
            string path = fileName.Replace('\\', '/');
            if (!System.IO.File.Exists(path))
                throw new System.IO.FileNotFoundException("File not found: " + fileName, fileName);
            return path;
        }

        public static Bitmap LoadBitmap(string fileName)
        {
            using (var image = Image.FromFile(ExistingPath(fileName)))
                return new Bitmap(image);
        }

        public static Bitmap ClientBitmap(Control window)
        {
            Size size = window == null ? new Size(640, 480) : window.ClientSize;
            return new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
        }

        /// <summary>Paints the bitmap on the window's client area.</summary>
        public static void Show(Control window, Bitmap bitmap)
        {
            if (window == null || window.IsDisposed || !window.IsHandleCreated)
                return;
            using (Graphics g = window.CreateGraphics())
                g.DrawImageUnscaled(bitmap, 0, 0);
        }
    }
}
