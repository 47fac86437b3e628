using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.DirectDraw;

namespace Chapter3
{
	/// <summary>
	/// Summary description for Text.
	/// </summary>
	public class Text : Form
	{
		private Device draw;
		private Surface primary;
		private Surface buffer;
		private Rectangle destination;

		public Text()
		{
			draw = null;
			primary = null;
			buffer = null;
			destination = new Rectangle();
			draw = new Device();
			// Exclusive full-screen mode must be granted before SetDisplayMode; without it
			// DirectDraw will not change the display mode for this window.
			draw.SetCooperativeLevel( this,  CooperativeLevelFlags.FullscreenExclusive | CooperativeLevelFlags.AllowModeX );
			// Switches to 640x480 at 32 bits per pixel; the 0 refresh rate leaves the driver's
			// default.
			draw.SetDisplayMode( 640, 480, 32, 0, false );
			CreateSurfaces();
		}

		private void CreateSurfaces()
		{
			SurfaceDescription desc = new SurfaceDescription();

			// primary, flipping surface
			desc.SurfaceCaps.PrimarySurface = true;
			desc.SurfaceCaps.Flip = true;
			desc.SurfaceCaps.Complex = true;
			desc.BackBufferCount = 1;
			// Complex with BackBufferCount 1 creates a flipping chain: this primary plus one
			// attached back buffer, fetched below.
			primary = new Surface( desc, draw );
			desc.Clear();

			// back surface to render to
			SurfaceCaps caps = new SurfaceCaps();
			caps.BackBuffer = true;
			buffer = primary.GetAttachedSurface( caps );
		}
		
		protected override void OnPaint( PaintEventArgs e )
		{
			// clear the back buffer
			buffer.ColorFill( Color.Black );

			// write the text
			buffer.ForeColor = Color.Green;
			buffer.DrawText( 100, 50, "DirectDraw", false );

			// Flip the back buffer to the primary surface
			primary.Flip( buffer, FlipFlags.DoNotWait );
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			// Escape is the only way out, since the full-screen window shows no close control.
			if ( e.KeyCode == Keys.Escape )
			{
				Application.Exit();
			}
		}
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main() 
		{
			Application.Run( new Text() );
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

		private void Text_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
