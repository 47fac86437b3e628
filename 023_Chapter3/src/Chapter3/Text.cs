/*
 * Draws a fixed pattern of green lines in a full-screen 640x480, 32-bit DirectDraw mode, and
 * closes on Escape. The constructor takes exclusive control of the display, sets the mode, and
 * then builds a flipping primary surface with one attached back buffer. Each paint redraws the
 * whole frame on that back buffer and flips it to the screen, so the surfaces must exist before
 * painting starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectDraw;

namespace Chapter3
{
    public partial class Text : Form
    {
        public Text()
        {
            draw = null;
            primary = null;
            buffer = null;
            destination = new Rectangle();

            draw = new Microsoft.DirectX.DirectDraw.Device();

            // Exclusive full-screen access is requested first, because the display mode is changed
            // only under that cooperative level.
            draw.SetCooperativeLevel(this, CooperativeLevelFlags.FullscreenExclusive | CooperativeLevelFlags.AllowModeX);
            draw.SetDisplayMode(640, 480, 32, 0, false);

            CreateSurfaces();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // Text
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Name = "Text";
            this.Load += new System.EventHandler(this.Text_Load);
        }
        #endregion

        private void CreateSurfaces()
        {
            SurfaceDescription description = new SurfaceDescription();
            description.SurfaceCaps.PrimarySurface = true;
            description.SurfaceCaps.Flip = true;
            // Complex together with a back buffer count makes DirectDraw create the back buffer
            // along with the primary as one flip chain.
            description.SurfaceCaps.Complex = true;
            description.BackBufferCount = 1;

            primary = new Microsoft.DirectX.DirectDraw.Surface(description, draw);

            description.Clear();

            SurfaceCaps caps = new SurfaceCaps();
            caps.BackBuffer = true;
            // OnPaint draws only on this attached back buffer and never on the visible primary.
            buffer = primary.GetAttachedSurface(caps);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            buffer.ColorFill(Color.Black);
            buffer.ForeColor = Color.Green;
            buffer.DrawLine(30, 10, 300, 10);
            buffer.DrawLine(20, 40, 20, 300);
            buffer.DrawLine(50, 50, 300, 300);
            buffer.DrawLine(100, 100, 300, 110);
            buffer.ForeColor = Color.LawnGreen;
            int j = 100;
            // This runs ten steps, for i = 111 to 291, and each step draws two short segments one
            // row apart while j rises from 100 to 110; for example, i = 111 draws at row 100 and
            // then at row 101.
            for (int i = 111; i < 300; i+=20) 
            {
                buffer.DrawLine(i,j,i+1,j);
                j++;
                buffer.DrawLine(i-1,j,i,j);
            }
            // The flip shows the finished frame that was drawn on the back buffer.
            primary.Flip(buffer, FlipFlags.DoNotWait);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            //If you press Escape the program closes
            if (e.KeyCode == Keys.Escape) 
                Application.Exit();
        }

        static void Main()
        {
            Application.Run(new Text());
        }

        private void Text_Load(object sender, EventArgs e)
        {
        }
    }
}
