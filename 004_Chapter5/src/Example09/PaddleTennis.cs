using System; 
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectInput;

namespace Example09
{
	public partial class PaddleTennis : Form
	{
		#region Private Declarations
		//DirectDraw variables
		protected Microsoft.DirectX.DirectDraw.Device draw; // DirectDraw Device
		protected Surface primary;
		protected Surface BallDraw;
		protected Clipper clip;

		//destination rectangle
		protected Rectangle destination;

		//DirectInput Variables
		protected Microsoft.DirectX.DirectInput.Device keyboard; // DirectInput Device

		//other Variables
		private int posX = 0;
		private int posY = 0;
		private const int BALL_SIZE = 25;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer Keyboard;
		#endregion
		
		#region Constructor(s)

		public PaddleTennis()
		{
			InitializeComponent();

			// AllPaintingInWmPaint needs UserPaint, so the form paints everything in WM_PAINT and
			// skips background erasing.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

			//init DirectDraw
			draw=new Microsoft.DirectX.DirectDraw.Device();
			// Normal cooperative level keeps the windowed desktop mode rather than taking
			// exclusive full-screen control.
			draw.SetCooperativeLevel(this,Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
			CreateSurfaces();
		}

		#endregion

		#region Private Methods

		private void CreateSurfaces()
		{
			//Surface Description
			SurfaceDescription desc=new SurfaceDescription();

			//set primary surface
			desc.SurfaceCaps.PrimarySurface=true;
			primary=new Surface(desc,draw);

			//create clipper
			clip=new Clipper(draw);
			// The clipper follows this window, so blits to the primary surface stay inside the
			// form's client area.
			clip.Window=this;
			primary.Clipper=clip;
			
			//clear surface description
			desc.Clear();

			//load tennis ball
			BallDraw=new Surface((@"..\..\TennisBall.bmp"),desc,draw);
			ColorKey Key = new ColorKey();
			BallDraw.SetColorKey(ColorKeyFlags.SourceBlt,Key);
		}

		/// <summary>
		/// Draws the ball on the primary surface at the position the keys have moved it to.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			destination = new Rectangle(posX, posY, BALL_SIZE, BALL_SIZE);
			primary.Draw(destination, BallDraw, DrawFlags.Wait);
		}

		#endregion

		#region Public Methods

		#endregion

		#region Main()

		static void Main() 
		{
			Application.Run(new PaddleTennis());
		}

		#endregion

		/// <summary>
		/// The first tick creates the keyboard device; each tick acquires it and reads one snapshot;
		/// the loop stops at the first held arrow, so only one axis moves per tick.
		/// </summary>
		private void Keyboard_Tick(object sender, System.EventArgs e)
		{
			DirectXException.IgnoreExceptions();
			//create keyboard
			if (keyboard==null)
				keyboard=new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
			//create buffer
			keyboard.Properties.BufferSize=8;
			keyboard.Acquire();
			KeyboardState currentKeyboardState=keyboard.GetCurrentKeyboardState();
			//cycle through keys
		for (Key i=Key.Escape ; i<=Key.MediaSelect ; i++)
			{
				// Each arrow moves the position by three units per tick, with no bounds check on
				// posX or posY.
				if(currentKeyboardState[i] && i==Key.DownArrow)
				{
					posY+=3;
					break;
				}
				if(currentKeyboardState[i] && i==Key.LeftArrow)
				{
					posX-=3;
					break;
				}
				if(currentKeyboardState[i] && i==Key.RightArrow)
				{
					posX+=3;
					break;
				}
				if(currentKeyboardState[i] && i==Key.UpArrow)
				{
					posY-=3;
					break;
				}

				// Escape has no break, so the scan continues after the dialog; answering No hides
				// the cursor again.
				if(currentKeyboardState[i] && i==Key.Escape)
				{
					Cursor.Show();
					if(MessageBox.Show("Are you sure you want to quit?", "Program Termination!",MessageBoxButtons.YesNo) ==DialogResult.Yes)
					{
						Application.Exit();
					}
					else
					{
						Cursor.Hide();
					}
				}
			}
			Invalidate();
		}

		private void PaddleTennis_Load(object sender, System.EventArgs e)
		{
			
			// Polling only starts once the form is loaded and its window handle exists.
			Keyboard.Start();
		}

		
	}
}
