/*
 * Runs a two-paddle ball game in a 600x400 window, drawing with DirectDraw and reading keys
 * through DirectInput. Two WinForms timers share the paddles, the ball and the game state. The
 * keyboard timer polls held keys to move paddles, serve or quit. The 40 ms ball timer moves the
 * ball several steps per tick, turns it on paddle contact and ends the game at MAX_POINTS. Every
 * repaint goes through Invalidate, which calls OnPaint directly to fill the back buffer and flip
 * it to the screen.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectInput;
using GameClasses;

namespace Games
{
	/// <summary>
	/// Summary description for AnimationTest.
	/// </summary>
	public class AnimationTest : System.Windows.Forms.Form
	{
		/// <summary>
		/// Ball width and height in pixels; the ball is rescaled to 25x25.
		/// </summary>
		private const int SCALE			= 25;
		/// <summary>
		/// The game ends only when a score equals this exact value.
		/// </summary>
		private const int MAX_POINTS	= 5;
		private const string MEDIA_ROOT	= @".\media\";

		Microsoft.DirectX.DirectDraw.Device draw;
		Microsoft.DirectX.DirectDraw.Surface primary;
		/// <summary>
		/// Back buffer attached to the primary surface; all drawing lands here and reaches the
		/// screen only through Flip in OnPaint.
		/// </summary>
		Microsoft.DirectX.DirectDraw.Surface buffer;
		Microsoft.DirectX.DirectDraw.Surface BallDraw;
		System.Drawing.Rectangle destination;

		Microsoft.DirectX.DirectInput.Device keyboard;
		/// <summary>
		/// Polling timer for DirectInput; its Interval is never set, so it runs at the WinForms
		/// default of 100 ms, and it is started only in the Load handler.
		/// </summary>
		System.Windows.Forms.Timer Keyboard;
		GameClasses.GameState gameState;

		GameClasses.Player playerL, playerR;
		System.Windows.Forms.Timer ballRedrawTimer;
		private System.ComponentModel.IContainer components;

		class TennisBall : AnimatedImage
		{
			Player playerL, playerR;

			public TennisBall(Player left, Player right) : base(0, 0) {
				playerL = left;
				playerR = right;
			}

			/// <summary>
			/// Awards the left player a point when a deflection turns a rightward ball (3, 4 or 5)
			/// into a leftward one (1, 8 or 7), parking it at the left paddle's x and deactivating
			/// it until the next serve.
			/// </summary>
			public override bool Deflect(int x, int y, int width, int height)
			{
				// Saved before the base call changes direction, so the incoming and outgoing
				// headings can be compared.
				int oldDirection = direction;

				if (base.Deflect(x, y, width, height) == true) {
					switch (oldDirection) {
						case 3:
						case 4:
						case 5:
							if ((direction == 1) || (direction == 8) || (direction == 7)) {
								playerL.score++;
								imagePosX = playerL.imagePosX;
								isActive = false;
							}
							break;
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Declared as AnimatedImage but holds a TennisBall, so Deflect calls reach the override
		/// above.
		/// </summary>
		AnimatedImage	theBall;

		private const int PADDLE_WIDTH	= 10;
		private const int PADDLE_HEIGHT	= 50;

		public AnimationTest()
		{
			InitializeComponent();

			gameState = new GameState();

			playerL = new Player();
			playerL.RescaleImage(PADDLE_WIDTH, PADDLE_HEIGHT);
			// ClientRectangle is read after InitializeComponent sets the 600x400 client size;
			// Rectangle is a value type, so each box keeps that size even if the window is later
			// resized.
			playerL.constraintBox = ClientRectangle;
			playerL.isActive = true;

			playerR = new Player();
			playerR.RescaleImage(PADDLE_WIDTH, PADDLE_HEIGHT);
			playerR.constraintBox = ClientRectangle;
			playerR.isActive = true;

			theBall = new TennisBall(playerL, playerR);
			theBall.RescaleImage(SCALE, SCALE);
			theBall.constraintBox = ClientRectangle;

			draw = new Microsoft.DirectX.DirectDraw.Device();
			// Normal cooperative level keeps DirectDraw windowed, sharing the desktop with other
			// windows.
			draw.SetCooperativeLevel(this, Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
			CreateSurfaces();

			Setup();
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new AnimationTest());
		}

		private void CreateSurfaces()
		{
			// create a primary surface...
			Microsoft.DirectX.DirectDraw.SurfaceDescription description = new SurfaceDescription();
			description.SurfaceCaps.PrimarySurface = true;
			// A flipping complex primary with one back buffer gives the double buffering that
			// OnPaint relies on.
			description.SurfaceCaps.Flip = true;
			description.SurfaceCaps.Complex = true;
			description.BackBufferCount = 1;

			primary = new Microsoft.DirectX.DirectDraw.Surface(description, draw);

			// attach the back surface to the surface to primary...
			Microsoft.DirectX.DirectDraw.SurfaceCaps caps = new Microsoft.DirectX.DirectDraw.SurfaceCaps();
			caps.BackBuffer = true; 
			buffer = primary.GetAttachedSurface(caps);
			// Yellow becomes the text color DrawText uses for the scores.
			buffer.ForeColor = Color.Yellow; 

			// load the ball
			description.Clear();

			// The description was cleared first, so the bitmap surface is created without the
			// primary and flip caps set above.
			try
			{
				BallDraw = new Surface(
					MEDIA_ROOT + @"TennisBall.bmp",	// filename
					description,					// description
					draw							// draw
					);
			}
			catch (System.IO.FileNotFoundException e)
			{
				// A missing bitmap shows its path in the message and quits; any other load failure
				// quits with no message.
				MessageBox.Show(
					"Please check that the following file exists:\n\n" + e.Message + 
					"\n\nCorrect the file referenced in the config file.",
					"File Not Found!"
					);
				Application.Exit(); 
			}
			catch
			{
				Application.Exit();
			}
		}

		public void Setup()
		{
			gameState.currentState = GameState.State.GAME_RUNNING;
			// Speed is the number of ball steps taken per 40 ms ball tick.
			gameState.currentSpeed = 3;

			// The right paddle spans x 570 to 580, leaving 20 pixels to the window's right edge;
			// the left one starts 5 pixels in.
			playerR.imagePosX = 570;
			playerR.imagePosY = 200;
			playerR.score = 0;

			playerL.imagePosX = 5;
			playerL.imagePosY = 200;
			playerL.score = 0;

			// The ball waits, inactive, at the right paddle until Space or demo mode serves it.
			theBall.isActive = false;
			theBall.imagePosX = playerR.imagePosX;
			theBall.imagePosY = playerR.imagePosY;

			// Get rid of annoying mouse pointer
			Cursor.Hide();
			Invalidate(); 
		}

		/// <summary>
		/// The ball timer starts enabled at 40 ms, about 25 ticks a second. The keyboard timer is
		/// only created here and is started later in AnimationTest_Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ballRedrawTimer = new System.Windows.Forms.Timer(this.components);
			// 
			// ballRedrawTimer
			// 
			this.ballRedrawTimer.Enabled = true;
			this.ballRedrawTimer.Interval = 40;
			this.ballRedrawTimer.Tick += new System.EventHandler(this.TimerEventProcessor);
			// 
			// AnimationTest
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Blue;
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Name = "Animation Test";
			this.Text = "Animation Test";
			this.Load += new System.EventHandler(this.AnimationTest_Load);
			this.Keyboard = new System.Windows.Forms.Timer(this.components);
			this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
		}

		private void Keyboard_Tick(object sender, EventArgs e)
		{
			// Turns off DirectX exceptions, so a failed Acquire or state read on a tick does not
			// throw out of the handler.
			DirectXException.IgnoreExceptions();

			// The input device is created once and acquired on every tick.
			if (keyboard == null)
				keyboard = new Microsoft.DirectX.DirectInput.Device(Microsoft.DirectX.DirectInput.SystemGuid.Keyboard);
			keyboard.Properties.BufferSize = 8;
			keyboard.Acquire();

			KeyboardState state	= keyboard.GetCurrentKeyboardState();
			// Scans scan codes 1 to 237 in order; every held key acts each tick, so both players
			// move at once.
			for (Key i = (Key)1; i <= (Key)237; ++i) {
				if (state[i]) {
					switch (i)
					{
						// Arrows set 6 up, 2 down, 8 left and 4 right; odd values are diagonals.
						// Each move is Animate then ConstrainToBox, so a paddle that steps past
						// the window is pulled back inside.
						case Key.DownArrow:
							playerR.direction = 2;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;
						case Key.LeftArrow:
							playerR.direction = 8;
							playerR.Animate();
							playerR.ConstrainToBox();
							break; 
						case Key.RightArrow:
							playerR.direction = 4;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;
						case Key.UpArrow:
							playerR.direction = 6;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;
							// Player R
						case Key.NumPad1:
							playerR.direction = 1;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;

						case Key.NumPad2:
							playerR.direction = 2;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;

						case Key.NumPad3:
							playerR.direction = 3;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;

						case Key.NumPad4:
							playerR.direction = 8;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;

						case Key.NumPad6:
							playerR.direction = 4;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;

						case Key.NumPad7:
							playerR.direction = 7;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;
						case Key.NumPad8:
							playerR.direction = 6;
							playerR.Animate();
							playerR.ConstrainToBox();
							break;
						case Key.NumPad9:
							playerR.direction = 5;
							playerR.Animate();
							playerR.ConstrainToBox();
							break; 

							// Player L
						case Key.Q:
							playerL.direction = 7;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;
						case Key.A:
							playerL.direction = 8;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;
						case Key.Z:
							playerL.direction = 1;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;
						case Key.X:
							playerL.direction = 2;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;

						case Key.W:
							playerL.direction = 6;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;

						case Key.E:
							playerL.direction = 5;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;
						case Key.D:
							playerL.direction = 4;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;
						case Key.C:
							playerL.direction = 3;
							playerL.Animate();
							playerL.ConstrainToBox();
							break;

							// Serve busines
						case Key.Space:
							// Space has no effect while the ball is in play, because Serve checks
							// isActive.
							Serve();
							break;
						case Key.Escape:
							Application.Exit();
							break;
						default:
							break;
					}
				}
			}

			// While the ball is in play the ball timer repaints; otherwise this call is the only
			// way paddle moves reach the screen.
			if (theBall.isActive == false && gameState.currentState != GameState.State.GAMEOVER)
				Invalidate();
		}

		public void Serve()
		{
			if (theBall.isActive == false) {
				theBall.isActive = true;
				HitTheBall();
				// A rightward heading launches from the left paddle's right side, at x 5 + 10 + 1
				// = 16 with the starting layout. Otherwise the ball starts just left of the right
				// paddle, at 570 - 25 = 545.
				if (theBall.direction == 4 || theBall.direction == 5 || theBall.direction == 3) {
					theBall.imagePosX = playerL.imagePosX + playerL.imageWidth + 1;
					theBall.imagePosY = playerL.imagePosY;
				}
				else {
					theBall.imagePosX = playerR.imagePosX - theBall.imageWidth;
					theBall.imagePosY = playerR.imagePosY;
				}
			}
		}

		public void HitTheBall()
		{
			if (theBall.isActive == false)
				return;
 
			System.Random flipper = new Random();
			int	rVal = flipper.Next(3);

			// A ball in the right half (x above 300) is sent left, otherwise right. If it already
			// heads that way nothing changes, so repeated contact checks while it overlaps a
			// paddle do not flip it back. Example: x 560, direction 4 and rVal 1 give direction 7.
			if (theBall.imagePosX > (ClientSize.Width >> 1)) {
				if ((theBall.direction == 8) || (theBall.direction == 7) ||  (theBall.direction == 1)) 
					return;

				switch (rVal) {
					case 0:
						theBall.direction = 8;
						break;
					case 1:
						theBall.direction = 7;
						break;
					case 2:
						theBall.direction = 1;
						break; 
				}
			}
			else {
				if ((theBall.direction == 4) || (theBall.direction == 5) || (theBall.direction == 3)) 
					return;
				switch (rVal) {
					case 0:
						theBall.direction = 4;
						break;
					case 1:
						theBall.direction = 5;
						break;
					case 2:
						theBall.direction = 3;
						break; 
				}
			}
			theBall.Animate(); 
		}

		public void TimerEventProcessor(Object sender, EventArgs e)
		{
			if (theBall.isActive == true) {
				// Each tick runs currentSpeed steps (3 after Setup) of contact test, edge handling
				// and Animate, so speed changes distance per tick, not the tick rate.
				for (int i = 0; i < gameState.currentSpeed; ++i) {
					if (playerL.ContainsPoint(theBall.imagePosX, theBall.imagePosY) || playerR.ContainsPoint(theBall.imagePosX, theBall.imagePosY))
						HitTheBall();

					// A true result from ConstrainToBox leads to the edge bounce and, through
					// TennisBall, to any point scored, so the score check sits inside this branch.
					if (theBall.ConstrainToBox()) {
						theBall.Deflect(0, 0, ClientSize.Width, ClientSize.Height); 
						// Tally score
						if (gameState.currentState == GameState.State.GAME_RUNNING) {
							if ((playerR.score == MAX_POINTS) || (playerL.score == MAX_POINTS)) {
								gameState.currentState = GameState.State.GAMEOVER;
								Cursor.Show();
								GameOver();
							}
						}
					}
					theBall.Animate(); 
				}
				Invalidate();
					}
			else {
				// With no ball in play, demo mode serves automatically; otherwise the ball waits
				// for Space.
				if (gameState.currentMode == GameState.Mode.DEMO)
					Serve();
			}
		}

		public void GameOver()
		{
			// Marks the game over, switches to attract mode, stops the ball and ends the
			// application.
			gameState.currentState = GameState.State.GAMEOVER;
			gameState.currentMode = GameState.Mode.ATTRACT;
			theBall.isActive = false; 
			Application.Exit();
		}

		public void Invalidate()
		{
			// Hides Form.Invalidate: instead of queuing a paint message it paints at once with a
			// Graphics on the window handle, and it does nothing once the form is disposed.
			if (IsDisposed)
				return;
			// Handle the paint request
			using (Graphics g = Graphics.FromHwnd(Handle))
				OnPaint(new PaintEventArgs(g, new Rectangle(new Point(0, 0), Size)));
		}

		/// <summary>
		/// Draws the court, both paddles, the ball and both scores into the back buffer, then
		/// flips it to the screen.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The paint arguments are ignored; the whole frame is redrawn, background first, so
			// the previous frame's ball and paddles are erased.
			buffer.ColorFill(BackColor);

			buffer.ColorFill(new Rectangle(playerL.imagePosX, playerL.imagePosY, playerL.imageWidth, playerL.imageHeight), Color.White);
			buffer.ColorFill(new Rectangle(playerR.imagePosX, playerR.imagePosY, playerR.imageWidth, playerR.imageHeight), Color.White);

			destination = new Rectangle(theBall.imagePosX, theBall.imagePosY, theBall.imageWidth, theBall.imageHeight);
			// The Wait flag makes the blit block until the hardware can accept it.
			buffer.Draw(destination, BallDraw, DrawFlags.Wait);

			buffer.DrawText(150, 10, playerL.score.ToString(), false);
			buffer.DrawText(450, 10, playerR.score.ToString(), false);

			primary.Flip(buffer, FlipFlags.Wait);
		}

		private void AnimationTest_Load(object sender, System.EventArgs e)
		{
			// Keyboard polling begins only once the form loads, after the constructor has built
			// the players and surfaces it uses.
			Keyboard.Start();
		}
	}
}
