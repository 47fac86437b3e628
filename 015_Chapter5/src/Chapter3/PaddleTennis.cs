/*
 * Animates a bitmap ball moving left across a Windows Form using DirectDraw. The constructor
 * creates the device and surfaces. Each timer tick shifts the ball and invalidates the form, and
 * OnPaint then blits the ball image onto the primary surface at the new position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;


namespace Chapter3
{
	public partial class PaddleTennis : System.Windows.Forms.Form
	{
		private Device draw = null;                        
		private Microsoft.DirectX.DirectDraw.Surface primary = null; 
		private Microsoft.DirectX.DirectDraw.Surface BallDraw = null;
		private Clipper clip = null;

		private Rectangle destination;
		private int posX = 650;
		private int posY = 225;
		private const int BALL_SIZE = 25;

		public PaddleTennis()
		{
			InitializeComponent();
			// Painting is routed entirely through OnPaint, including background erasure, so the
			// DirectDraw blit is the only drawing.
			SetStyle(ControlStyles.AllPaintingInWmPaint|ControlStyles.UserPaint, true);
			draw = new Device();
			draw.SetCooperativeLevel(this, CooperativeLevelFlags.Normal);
			CreateSurfaces();						
		}

		private void CreateSurfaces()
		{
			// create primary surface
			SurfaceDescription sd = new SurfaceDescription();
			sd.SurfaceCaps.PrimarySurface = true;

			primary = new Surface(sd, draw);			

			clip = new Clipper(draw);
			clip.Window = this;
			primary.Clipper = clip;

			// The description is reset so the ball surface is not requested as a second primary
			// surface.
			sd.Clear();
			BallDraw = new Surface("..\\..\\TennisBall.bmp", sd, draw);		
		}


		/// <summary>
		/// Draws the ball on the primary surface at its current position.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			destination = new Rectangle(posX, posY, BALL_SIZE, BALL_SIZE);
			primary.Draw(destination, BallDraw, DrawFlags.Wait);
		}

		public void TimerEventProcessor(Object sender, EventArgs e)
		{
			// Starting at 650, posX reaches -1 on the 217th tick, which stops the timer.
			posX -= 3;
			Invalidate();
			if (posX <= 0)
				timer.Stop();
		}
	
		// The main entry point for the application.
		static void Main()
		{
			Application.Run(new PaddleTennis());
		}


		private void PaddleTennis_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
