/*
 * Runs a two-paddle tennis game in a Windows form, drawing with DirectDraw, playing sounds with
 * DirectSound and reading the keyboard, a game controller and the mouse through DirectInput. A
 * menu picks the mode and calls Setup, which puts both paddles and the idle ball in their starting
 * places. A 40 ms timer moves the ball a few steps per tick, tests paddle hits and wall bounces,
 * lets the computer steer paddles in single-player and demo modes, and redraws. Three other timers
 * poll the input devices and move paddles or serve. Each redraw paints everything into a back
 * buffer and flips it to the screen, and the game exits once a score reaches the limit.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;



using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using DirectXDraw = Microsoft.DirectX.DirectDraw;	// Avoid DirectDraw's Point and Rectangle
using Microsoft.DirectX.DirectSound;

using GameClasses;

namespace Games{
	/// <summary>
	/// The form is both the window and the game engine: the paddles, ball, score state and all
	/// devices live in its fields, and every timer handler runs on the UI thread.
	/// </summary>
	public class PaddleTennis : System.Windows.Forms.Form{
		// Force standard size for graphics
		private const int SCALE = 25;	// 25x25 pixels are part of the standard size
		/// <summary>
		/// The game ends when either score becomes exactly this value; TimerEventProcessor tests
		/// for equality after each wall bounce.
		/// </summary>
		private const int MAX_POINTS = 5;
		private const int PADDLE_WIDTH = 20;	// Size of PlayerL.bmp and PlayerR.bmp
		private const int PADDLE_HEIGHT = 60;
		/// <summary>
		/// Relative path, so bitmaps and sounds are looked up under the process working directory.
		/// </summary>
		private const string MEDIA_ROOT = @".\media\";	// Media is stored in subdirectory

		private DirectXDraw.Device draw;		// Driver object
		private DirectXDraw.Surface primary;	// The primary surface
		/// <summary>
		/// Back buffer attached to the primary surface; OnPaint draws only here and then flips it
		/// forward.
		/// </summary>
		private DirectXDraw.Surface buffer;

		private DirectXDraw.Surface PlayerLDraw;	// Image of player on the left
		private DirectXDraw.Surface PlayerRDraw;	// Image of player on the right
		private DirectXDraw.Surface BallDraw;			// Image of tennis ball

		/// <summary>
		/// Rebuilt in OnPaint for each sprite as the target rectangle of the next Draw call.
		/// </summary>
		private System.Drawing.Rectangle destination;	// form's drawing surface

		private Microsoft.DirectX.DirectSound.Device sound;	// Driver object
		/// <summary>
		/// Replaced by a new buffer on every racket hit in HitTheBall.
		/// </summary>
		private Microsoft.DirectX.DirectSound.SecondaryBuffer SoundBuffer;

		private Microsoft.DirectX.DirectInput.Device keyboard;	// Input device
		private Microsoft.DirectX.DirectInput.Device joystick;	// Input device
		private Microsoft.DirectX.DirectInput.Device mouse;			// Input device
		/// <summary>
		/// Written on each joystick tick with the latest axes and buttons.
		/// </summary>
		public Microsoft.DirectX.DirectInput.JoystickState JState;
		public Microsoft.DirectX.DirectInput.MouseState MState;
		/// <summary>
		/// These three timers keep the default WinForms interval and are started in
		/// PaddleTennis_Load.
		/// </summary>
		private System.Windows.Forms.Timer Joystick;
		private System.Windows.Forms.Timer Keyboard;
		private System.Windows.Forms.Timer Mouse;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;

		/// <summary>
		/// Holds the mode chosen from the menu, the PLAYING or GAME_OVER state and the ball speed
		/// in steps per tick.
		/// </summary>
		private GameClasses.GameState gameState;

		/// <summary>
		/// A ball that knows both players so that a bounce can award a point to one of them.
		/// </summary>
		private class TennisBall : GameClasses.AnimatedImage{
			private GameClasses.Player playerL;
			private GameClasses.Player playerR;

			public TennisBall(GameClasses.Player left, GameClasses.Player right) : base(0, 0){
				playerL = left;
				playerR = right;
			}

			/// <summary>
			/// Lets the base class bounce the ball inside the given box, then compares the
			/// direction before and after. A move from the 3/4/5 group, which Serve launches from
			/// the left paddle, to the 1/7/8 group gives the left player a point. The opposite move
			/// gives the right player one. Either way, the ball is parked at the scorer's X and
			/// made inactive, so it waits for the next serve. Any other bounce only plays the wall
			/// sound. The return value is the base result.
			/// </summary>
			public override bool Deflect(int x, int y, int width, int height)	{
				int oldDirection = this.direction;

				if (base.Deflect(x,y,width,height)){
					// The ball was heading into the 3/4/5 directions and now heads into 1/7/8.
					if (oldDirection == 3 || oldDirection == 4 || oldDirection ==5)	{
						if (direction == 1 || direction == 8 || direction == 7){
							GameClasses.Utils.PlaySound(MEDIA_ROOT + @"Cheer.WAV");
							this.playerL.score ++;
							this.imagePosX = this.playerL.imagePosX;
							this.isActive = false;
							return true;
						}
					}
					// The mirror case: from 1/7/8 to 3/4/5 scores for the right player.
					if (oldDirection == 1 || oldDirection == 8 || oldDirection ==7)	{
						if (direction == 3 || direction == 4 || direction == 5){
							GameClasses.Utils.PlaySound(MEDIA_ROOT + @"Cheer.WAV");
							this.playerR.score ++;
							this.imagePosX = this.playerR.imagePosX;
							this.isActive = false;
							return true;
						}
					}
					// A bounce that did not switch groups, such as off the top or bottom, scores
					// nothing.
					GameClasses.Utils.PlaySound(MEDIA_ROOT + @"Wall.WAV");
					return true;
				}
				else
					return false;
			}
		}

		private GameClasses.Player playerL;
		private GameClasses.Player playerR;
		/// <summary>
		/// Declared as the base type but holds a TennisBall, so the Deflect calls in
		/// TimerEventProcessor use the scoring override.
		/// </summary>
		private GameClasses.AnimatedImage theBall;

		/// <summary>
		/// Drives the ball; it is enabled in InitializeComponent, so it ticks from the start,
		/// before any mode is chosen.
		/// </summary>
		private System.Windows.Forms.Timer ballRedrawTimer;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeComponent runs first so that ClientRectangle is already 600 by 400 when it
		/// becomes each sprite's constraint box. The DirectDraw cooperative level must be set
		/// before CreateSurfaces asks for a primary surface.
		/// </summary>
		public PaddleTennis(){
			InitializeComponent();

			this.gameState = new GameClasses.GameState();

			// DirectDraw, through this form
			draw = new DirectXDraw.Device();
			// Normal level shares the display with other windows instead of taking it over
			// exclusively.
			draw.SetCooperativeLevel(this, DirectXDraw.CooperativeLevelFlags.Normal);
			CreateSurfaces();

			// DirectSound
			sound = new Microsoft.DirectX.DirectSound.Device();
			sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

			// Paddles and ball, sized like their pictures, kept inside the court
			this.playerL = new GameClasses.Player();
			this.playerL.RescaleImage(PADDLE_WIDTH, PADDLE_HEIGHT);
			// The paddles are kept inside the client area whenever ConstrainToBox is called after
			// a move.
			this.playerL.constraintBox = this.ClientRectangle;
			this.playerL.isActive = true;

			this.playerR = new GameClasses.Player();
			this.playerR.RescaleImage(PADDLE_WIDTH, PADDLE_HEIGHT);
			this.playerR.constraintBox = this.ClientRectangle;
			this.playerR.isActive = true;

			// The ball gets both players so that its Deflect override can add to their scores.
			this.theBall = new TennisBall(this.playerL, this.playerR);
			this.theBall.RescaleImage(SCALE, SCALE);
			this.theBall.constraintBox = this.ClientRectangle;
		}

		/// <summary>
		/// DirectX and WinForms both need the UI thread to be a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(){
			Application.Run(new PaddleTennis());
		}

		/// <summary>
		/// Builds a primary surface with one back buffer for page flipping, then loads the three
		/// sprites from bitmaps into plain offscreen surfaces.
		/// </summary>
		private void CreateSurfaces(){
			DirectXDraw.SurfaceDescription desc = new DirectXDraw.SurfaceDescription();	// Create front buffer
			desc.SurfaceCaps.PrimarySurface = true;	// Specific what to create
			desc.SurfaceCaps.Flip = true;						// Specific what to create
			desc.SurfaceCaps.Complex = true;				// Specific what to create
			// Together with Flip and Complex this asks for a flipping chain, which OnPaint relies
			// on when it calls Flip.
			desc.BackBufferCount = 1;				// Need minimum 1

			//Create primary surface with 1 back buffer
			primary = new DirectXDraw.Surface(desc, draw);	// Use the object

			// Need to point buffer at something 
			DirectXDraw.SurfaceCaps caps = new DirectXDraw.SurfaceCaps();
			caps.BackBuffer = true;
			// The back buffer is created together with the primary, so it is fetched from it
			// rather than built separately.
			this.buffer = this.primary.GetAttachedSurface(caps);

			// Must set after buffer created
			buffer.ForeColor = Color.Yellow;				// set the color of the object to be drawn

			// The same description is reused for the sprite surfaces, and clearing it drops the
			// primary and flip flags so that they become ordinary surfaces sized by their bitmaps.
			desc.Clear();

			// load the bitmap into the right and left players
			try{
				PlayerLDraw = new DirectXDraw.Surface(MEDIA_ROOT + "PlayerL.bmp", desc, draw);
				PlayerRDraw = new DirectXDraw.Surface(MEDIA_ROOT + "PlayerR.bmp", desc, draw);
				BallDraw = new DirectXDraw.Surface(MEDIA_ROOT + "TennisBall.bmp", desc, draw);
			}
			catch (FileNotFoundException e){
				MessageBox.Show("Please check that the following file exists:\n\n"
					+ e.Message + "\n\nCorrect the file referenced in the config file.",
					"File Not Found!");
				Application.Exit();
			}
			catch{
				Application.Exit();
			}
		}

		/// <summary>
		/// Starts a match in whatever mode the menu item just stored: scores reset to zero, speed 3
		/// steps per tick, paddles at their start, and the ball idle at the right paddle.
		/// </summary>
		public void Setup(){
			this.gameState.currentState = GameState.State.PLAYING;
			this.gameState.currentSpeed = 3;

			// 570 plus the 20-pixel paddle ends at 590, ten pixels short of the 600-pixel client
			// width.
			this.playerR.imagePosX = 570;				// Ten pixels from the right edge
			this.playerR.imagePosY = 200;
			this.playerR.score = 0;

			this.playerL.imagePosX =  5;				// Five pixels from the left edge
			this.playerL.imagePosY = 200;
			this.playerL.score = 0;

			// The ball starts idle at the right paddle. Since 570 is past half of 600, the first
			// HitTheBall sends it left and Serve places it just left of that paddle.
			this.theBall.isActive = false;
			this.theBall.imagePosX = this.playerR.imagePosX;
			this.theBall.imagePosY = this.playerR.imagePosY;

			// The cursor stays hidden during play and is shown again when the game ends.
			Cursor.Hide();
        
			this.Invalidate();				// Get a Paint event 
		}

		/// <summary>
		/// Builds the menu (Two-Player, Single-Player, Demo Version, each leading to Setup), the 40
		/// ms ball timer, the 600 by 400 blue client area and the three input timers.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.ballRedrawTimer = new System.Windows.Forms.Timer(this.components);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																							this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																																							this.menuItem2,
																																							this.menuItem3,
																																							this.menuItem4});
			this.menuItem1.Text = "Paddle Tennis";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "Two-Player";
			this.menuItem2.Click += new System.EventHandler(this.TwoPlayer_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "Single-Player";
			this.menuItem3.Click += new System.EventHandler(this.SinglePlayer_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "Demo Version";
			this.menuItem4.Click += new System.EventHandler(this.DemoVersion_Click);
			// 
			// ballRedrawTimer
			// 
			this.ballRedrawTimer.Enabled = true;
			this.ballRedrawTimer.Interval = 40;
			this.ballRedrawTimer.Tick += new System.EventHandler(this.TimerEventProcessor);
			// 
			// PaddleTennis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Blue;
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Menu = this.mainMenu1;
			this.Name = "PaddleTennis";
			this.Text = "Paddle Tennis";
			this.Load += new System.EventHandler(this.PaddleTennis_Load);
            this.Joystick = new System.Windows.Forms.Timer(this.components);
            this.Joystick.Tick += new System.EventHandler(this.Joystick_Tick);
            this.Keyboard = new System.Windows.Forms.Timer(this.components);
            this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
            this.Mouse = new System.Windows.Forms.Timer(this.components);
            this.Mouse.Tick += new System.EventHandler(this.Mouse_Tick);

		}
        #region Input Device Methods
        /// <summary>
        /// Runs on the Keyboard timer and reads a fresh keyboard state each tick. Every held key
        /// acts, so both players move in the same tick.
        /// </summary>
        private void Keyboard_Tick(object sender, System.EventArgs e){
            Microsoft.DirectX.DirectXException.IgnoreExceptions();
            // The device is created on the first tick and acquired on every tick.
            if (keyboard == null)
                keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
            keyboard.Properties.BufferSize = 8;

            // The device is acquired again on every tick, so input resumes after the form loses
            // and regains focus.
            keyboard.Acquire();
            KeyboardState keys = keyboard.GetCurrentKeyboardState();
            // Keys are scanned in Key enum order and each pressed key that matches acts.
            for (Key key = Key.Escape; key <= Key.MediaSelect; key++)
                if (keys[key] && key == Key.DownArrow){
                    playerR.direction = Player.Direction.DOWN;
                    playerR.Animate();
                    playerR.ConstrainToBox();
                }
                else if (keys[key] && key == Key.LeftArrow){
                        playerR.direction = Player.Direction.LEFT;
                        playerR.Animate();
                        playerR.ConstrainToBox();
                    }
                    else if (keys[key] && key == Key.RightArrow){
                            playerR.direction = Player.Direction.RIGHT;
                            playerR.Animate();
                            playerR.ConstrainToBox();
                        }
                        else if (keys[key] && key == Key.UpArrow){
                                playerR.direction = Player.Direction.UP;
                                playerR.Animate();
                                playerR.ConstrainToBox();
                            }
                            else if (keys[key] && key == Key.NumPad1){
                                    playerR.direction = Player.Direction.DOWN_LEFT;
                                    playerR.Animate();
                                    playerR.ConstrainToBox();
                                }
                                else if (keys[key] && key == Key.NumPad2){
                                        playerR.direction = Player.Direction.DOWN;
                                        playerR.Animate();
                                        playerR.ConstrainToBox();
                                    }
                                    else if (keys[key] && key == Key.NumPad3){
                                            playerR.direction = Player.Direction.DOWN_RIGHT;
                                            playerR.Animate();
                                            playerR.ConstrainToBox();
                                        }
                                        else if (keys[key] && key == Key.NumPad4){
                                                playerR.direction = Player.Direction.LEFT;
                                                playerR.Animate();
                                                playerR.ConstrainToBox();
                                            }
                                            else if (keys[key] && key == Key.NumPad6){
                                                    playerR.direction = Player.Direction.RIGHT;
                                                    playerR.Animate();
                                                    playerR.ConstrainToBox();
                                                }
                                                else if (keys[key] && key == Key.NumPad7){
                                                        playerR.direction = Player.Direction.UP_LEFT;
                                                        playerR.Animate();
                                                        playerR.ConstrainToBox();
                                                    }
                                                    else if (keys[key] && key == Key.NumPad8){
                                                            playerR.direction = Player.Direction.UP;
                                                            playerR.Animate();
                                                            playerR.ConstrainToBox();
                                                        }
                                                        else if (keys[key] && key == Key.NumPad9){
                                                                playerR.direction = Player.Direction.UP_RIGHT;
                                                                playerR.Animate();
                                                                playerR.ConstrainToBox();
                                                            }
                                                            else if (keys[key] && key == Key.Q){
                                                                    playerL.direction = Player.Direction.UP_LEFT;
                                                                    playerL.Animate();
                                                                    playerL.ConstrainToBox();
                                                                }
                                                                else if (keys[key] && key == Key.A){
                                                                        playerL.direction = Player.Direction.LEFT;
                                                                        playerL.Animate();
                                                                        playerL.ConstrainToBox();
                                                                    }
                                                                    else if (keys[key] && key == Key.Z){
                                                                            playerL.direction = Player.Direction.DOWN_LEFT;
                                                                            playerL.Animate();
                                                                            playerL.ConstrainToBox();
                                                                        }
                                                                        else if (keys[key] && key == Key.X){
                                                                                playerL.direction = Player.Direction.DOWN;
                                                                                playerL.Animate();
                                                                                playerL.ConstrainToBox();
                                                                            }
                                                                            else if (keys[key] && key == Key.W){
                                                                                    playerL.direction = Player.Direction.UP;
                                                                                    playerL.Animate();
                                                                                    playerL.ConstrainToBox();
                                                                                }
                                                                                else if (keys[key] && key == Key.E){
                                                                                        playerL.direction = Player.Direction.UP_RIGHT;
                                                                                        playerL.Animate();
                                                                                        playerL.ConstrainToBox();
                                                                                    }
                                                                                    else if (keys[key] && key == Key.D){
                                                                                            playerL.direction = Player.Direction.RIGHT;
                                                                                            playerL.Animate();
                                                                                            playerL.ConstrainToBox();
                                                                                        }
                                                                                        else if (keys[key] && key == Key.C){
                                                                                                playerL.direction = Player.Direction.DOWN_RIGHT;
                                                                                                playerL.Animate();
                                                                                                playerL.ConstrainToBox();
                                                                                            }
                                                                                            else if (keys[key] && key == Key.Space){
                                                                                                    // Serve ignores the key while a ball is already in
                                                                                                    // play, so holding Space does nothing more.
                                                                                                    Serve();
                                                                                                }
                                                                                                else if (keys[key] && key == Key.Escape){
                                                                                                        // Escape quits the program at once without going
                                                                                                        // through GameOver.
                                                                                                        Application.Exit();
                                                                                                    }
            // While the ball is idle the ball timer does not repaint, so this redraw is what shows
            // paddle moves made between points.
            if (!theBall.isActive && this.gameState.currentState != GameState.State.GAME_OVER)
                Invalidate();
        }

        /// <summary>
        /// Polls the first attached game controller and steers the right paddle with it; any button
        /// serves an idle ball. Format, axis ranges and cooperative level are set again on each
        /// tick. The axes are read in a range of -1000 to 1000.
        /// </summary>
        private void Joystick_Tick(object sender, System.EventArgs e){
            Microsoft.DirectX.DirectXException.IgnoreExceptions();

            // Check game pad

            // Find a Joystick Guid
            // Get the Default Joystick
            if (joystick == null)
            foreach(DeviceInstance instance in Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly))
            {
                // Only the first controller found is taken; the loop stops at once.
                joystick = new Microsoft.DirectX.DirectInput.Device(instance.InstanceGuid);
                break;
            }
    
            // The first controller found is kept for later ticks. The field is null only if none
            // was ever found.
            if (joystick == null)
                return;

            // Set the data format to the c_dfDIJoystick predefined format
            // You can also used the new DirectX 7.0 2 array format
            // by using the SetDataFormat(DeviceDataFormat.Joystick2) method
            joystick.SetDataFormat(DeviceDataFormat.Joystick);

            // Enumerate all axes and adjust the joystick data for them
            foreach(DeviceObjectInstance instance in joystick.Objects)
                // This axis is an axis
                if ((instance.ObjectId & (int)DeviceObjectTypeFlags.Axis) != 0)
                    joystick.Properties.SetRange(
                        ParameterHow.ById, instance.ObjectId, new InputRange(-1000,1000));

            // Non-exclusive background access keeps the controller readable while another window
            // has focus.
            joystick.SetCooperativeLevel(this,(CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background));
            joystick.Properties.AxisModeAbsolute = true;
            joystick.Acquire();
            joystick.Poll();
            // Get joystick state
            JState = joystick.CurrentJoystickState;

            // The direction is cleared first, then set from the X axis and overwritten by the Y
            // axis when that axis also passes its threshold. For example, X = -800 and Y = 700
            // gives LEFT, then DOWN, so the paddle moves straight down. The dead zones are uneven:
            // X must pass -400 or 500, and Y must pass -500 or 600.
            playerR.direction = Player.Direction.NONE;
            bool move = false;

            // Axis[0] has negative values towards ther LEFT, positive to the RIGHT
            if (-400 > JState.X){
                playerR.direction = Player.Direction.LEFT;
                move = true;
            }
            else if (500 < JState.X){
                playerR.direction = Player.Direction.RIGHT;
                move = true;
            }

            // Axis[1] has negative values towards the TOP, positive to the BOTTOM
            if (600 < JState.Y){
                playerR.direction = Player.Direction.DOWN;
                move = true;
            }
            else if (-500 > JState.Y){
                playerR.direction = Player.Direction.UP;
                move = true;
            }

            if (move){
                // A controller push moves the paddle three steps per tick, each step clamped to
                // the court.
                for(int i=0; i<3; i++){
                    playerR.Animate();
                    playerR.ConstrainToBox();
                }
                if (this.gameState.currentState != GameState.State.GAME_OVER)
                    Invalidate();
            }

            // Get the buttons with values on the high bit, which are pressed
            if (!theBall.isActive && this.gameState.currentState != GameState.State.GAME_OVER){
                // A button counts as pressed when the high bit of its byte is set.
                byte[] buttons = JState.GetButtons();

                // Any button pressed - serve the ball
                foreach(byte button in buttons)
                    if ((button & 0x80) != 0)
                    {
                        // Only the first pressed button can serve, because Serve makes the ball
                        // active and later calls do nothing.
                        Serve();
                    }
            }
        }

        /// <summary>
        /// Polls the system mouse on every tick. When the player has accepted mouse control, it
        /// puts the right paddle under the cursor, and a press of the first button serves an idle
        /// ball.
        /// </summary>
        private void Mouse_Tick(object sender, System.EventArgs e){
            Microsoft.DirectX.DirectXException.IgnoreExceptions();

            if (mouse == null)
                mouse = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
            MouseState MState=new MouseState();

            // The data format must be set before Acquire and Poll for CurrentMouseState to return
            // mouse data.
            mouse.SetDataFormat(DeviceDataFormat.Mouse);
        
            mouse.Acquire();
            mouse.Poll();

            // Capture mouse state
            MState=mouse.CurrentMouseState;

            // Set only by the Yes answer to the question in OnPaint; until then the mouse is read
            // but ignored.
            if (MouseOverride){
                // Cursor.Position is in screen coordinates, so it is turned into client coordinates.
                Point cursor = PointToClient(Cursor.Position);
                // The paddle's top-left corner follows the cursor, and ConstrainToBox then pulls
                // it back inside the court.
                playerR.imagePosX = cursor.X;
                playerR.imagePosY = cursor.Y;
                playerR.ConstrainToBox();
                // Retrieve where buttons are pressed
                byte[] buttons=MState.GetMouseButtons();
                // Only the first button is checked, and only an idle ball is served.
                if (buttons[0] != 0 && !theBall.isActive)
                    // 	Any button pressed - serve the ball
                    Serve();
            }
        }
        /// <summary>
        /// True once the player answered Yes to the mouse question.
        /// </summary>
        private bool MouseOverride;
        /// <summary>
        /// True once the mouse question has been asked, so it appears only on the first paint.
        /// </summary>
        private bool MouseInquire;
        #endregion
        #region Tennis Supper Methods
        /// <summary>
        /// Puts an idle ball back in play beside the paddle it leaves from, with a direction from
        /// HitTheBall. A ball that is already active is left alone.
        /// </summary>
        public void Serve(){
            if(!theBall.isActive){
                // Must be set before HitTheBall, which returns at once for an inactive ball.
                theBall.isActive = true;
                HitTheBall();
                // For the 3/4/5 directions the ball starts one pixel right of the left paddle;
                // with the paddle at X 5 and 20 pixels wide that is X 26.
                if (theBall.direction == 4 || theBall.direction == 5 ||theBall.direction == 3){
                    theBall.imagePosX = playerL.imagePosX + playerL.imageWidth + 1;
                    theBall.imagePosY = playerL.imagePosY;
                }
                else{
                    // Otherwise it starts touching the right paddle's left side: 570 minus the
                    // 25-pixel ball gives X 545. Both placements use the paddle's top Y.
                    theBall.imagePosX = playerR.imagePosX - theBall.imageWidth;
                    theBall.imagePosY = playerR.imagePosY;
                }
            }
        }
        // HitTheBall method changes ball.direction towards the 
        // other player's half of the court
        public void HitTheBall(){
            // Picks one of three directions toward the far half of the court, straight or diagonal
            // at random, and plays the racket sound. A ball already heading that way is left
            // unchanged and makes no sound. With a 600-pixel client width the split is at 300: a
            // ball at X 320 with direction RIGHT gets LEFT, UP_LEFT or DOWN_LEFT.
            if (!theBall.isActive)
                return;
            Random myRand = new Random();
            // Next(3) returns 0, 1 or 2, one for each case below.
            int randomHit = myRand.Next(3);
            if (theBall.imagePosX > this.ClientSize.Width >> 1){               //	... if >half way go left 
                // catch it if already left
                if ((theBall.direction==Player.Direction.LEFT) || 
                    (theBall.direction==Player.Direction.DOWN_LEFT) ||
                    (theBall.direction==Player.Direction.UP_LEFT))
                    return;
                switch (randomHit){
                    case 0: 
                        theBall.direction = Player.Direction.LEFT;
                        break;
                    case 1: 
                        theBall.direction = Player.Direction.UP_LEFT;
                        break;
                    case 2: 
                        theBall.direction = Player.Direction.DOWN_LEFT;
                        break;
                }
            }
            else{																											// 	Go right if in 1st half
                // catch it already right
                if ((theBall.direction==Player.Direction.RIGHT) || 
                    (theBall.direction==Player.Direction.DOWN_RIGHT) || 
                    (theBall.direction==Player.Direction.UP_RIGHT))
                    return;
                switch (randomHit){
                    case 0: 
                        theBall.direction = Player.Direction.RIGHT;
                        break;
                    case 1: 
                        theBall.direction = Player.Direction.UP_RIGHT;
                        break;
                    case 2: 
                        theBall.direction = Player.Direction.DOWN_RIGHT;
                        break;
                }
            }
            // One step is taken right away so the ball starts moving off the paddle.
            theBall.Animate();
            // If the DirectSound buffer cannot be built or played, the same sound is played
            // through Utils.PlaySound instead.
            try{
                SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Racket.wav",sound);
                SoundBuffer.Play(0,BufferPlayFlags.Default);
            }
            catch {
                Utils.PlaySound(MEDIA_ROOT + @"Racket.WAV");
            }
        }

        /// TennisAIplayerL changes playeL.direction according to the ball
        public void TennisAIplayerL(){
            // Steers the left paddle toward the ball's height while the ball is in play.
            // Directions with no case keep the paddle's last direction, so it still moves one step
            // that way. It runs once per ball step in single-player and demo modes.
            if(theBall.isActive){
                // The player should follow the ball's height
                switch(theBall.direction){
                    // move down if the ball is below the left player
                    case (int) Player.Direction.DOWN_LEFT : 
                        if (theBall.imagePosY>playerL.imagePosY)
                            playerL.direction = Player.Direction.DOWN;
                        break;
                        // if the ball is going sideways,
                        // the player should try to match the height
                        // unless it's already matched
                    case (int)Player.Direction.RIGHT :
                    case (int)Player.Direction.LEFT :
                        if (theBall.imagePosY < playerL.imagePosY)
                            playerL.direction = Player.Direction.UP;
                        else if (theBall.imagePosY > playerL.imagePosY)
                            playerL.direction = Player.Direction.DOWN;
                        break;
                        // move up if the ball is above the left player
                        
                    case (int)Player.Direction.UP_LEFT : 
                        if (theBall.imagePosY < playerL.imagePosY)
                            playerL.direction = Player.Direction.UP;
                        break;
                    case (int)Player.Direction.UP_RIGHT :
                    case (int)Player.Direction.UP :
                    default :
                        break;
                }
            
                // The step happens even when no case changed the direction.
                playerL.Animate();
                playerL.ConstrainToBox();
            }
        }

        // TennisAIplayerR changes playerR.direction according to the ball
        public void TennisAIplayerR(){
            // Don't move once the ball has passed the right player
            if (theBall.imagePosX > playerR.imagePosX + SCALE)
                return;
            // Chooses the right paddle's direction from the ball's direction and from their
            // relative heights and the paddle's X. The thresholds use the form's outer Width, for
            // example 300 and 400 for a width of 600. Directions with no case keep the paddle's
            // last direction before it steps. Nothing happens once the ball is more than 25 pixels
            // past the paddle's X.
            switch(theBall.direction){
                case (int) Player.Direction.DOWN_RIGHT :
                    // Ball below the paddle: move down, slanting left while the ball is still in
                    // the upper half. Otherwise move right.
                    if (theBall.imagePosY>playerR.imagePosY)
                        if (theBall.imagePosY < this.Width / 2)
                            playerR.direction = Player.Direction.DOWN_LEFT;
                        else
                            playerR.direction = Player.Direction.DOWN;
                    else
                        playerR.direction = Player.Direction.RIGHT;
                    break;
                case (int)Player.Direction.RIGHT :
                case (int)Player.Direction.UP :
                    // Ball above or below: move toward it, slanting left when the paddle is past
                    // two thirds of the width. At equal height, move right.
                    if (theBall.imagePosY<playerR.imagePosY)
                        if (playerR.imagePosX > 2 * this.Width / 3)
                            playerR.direction = Player.Direction.UP_LEFT;
                        else
                            playerR.direction = Player.Direction.UP;
                    else
                        if (theBall.imagePosY>playerR.imagePosY)
                            if (playerR.imagePosX > 2 * this.Width / 3)
                                playerR.direction = Player.Direction.DOWN_LEFT;
                            else
                                playerR.direction = Player.Direction.DOWN;
                        else
                            playerR.direction = Player.Direction.RIGHT;
                    break;
                case (int)Player.Direction.UP_RIGHT :
                // Code 9 shares this branch with UP_RIGHT.
                case 9 :
                    if (theBall.imagePosY<playerR.imagePosY)
                        if (playerR.imagePosX < this.Width / 2)
                            playerR.direction = Player.Direction.UP_LEFT;
                        else
                            playerR.direction = Player.Direction.UP;
                    else 
                        playerR.direction = Player.Direction.RIGHT;
                    break;
            }
            playerR.Animate();
            playerR.ConstrainToBox();
        }

        /// <summary>
        /// Moves an active ball currentSpeed steps per 40 ms tick, which is three steps after
        /// Setup. Each step first checks whether the ball's top-left point is inside either paddle;
        /// if so, it calls HitTheBall. Next, a wall contact causes a bounce and possible scoring.
        /// Then the ball moves, and the computer paddles step for the current mode. One redraw
        /// follows all the steps. In demo mode an idle ball is served again at once, so the demo
        /// plays itself.
        /// </summary>
        public void TimerEventProcessor(Object sender, EventArgs e){
            if(theBall.isActive){
                for (int i = 0; i < this.gameState.currentSpeed; i++){
                    // Check if ball is hitting either player
                    if (playerL.ContainsPoint(theBall.imagePosX,theBall.imagePosY) || playerR.ContainsPoint(theBall.imagePosX,theBall.imagePosY))
                        HitTheBall();

                    // Check if ball is going by the walls
                    if(theBall.ConstrainToBox()){
                        // When ConstrainToBox reports true, the ball bounces off the client area's
                        // walls; TennisBall.Deflect may score the point and stop the ball.
                        theBall.Deflect(0,0, this.ClientSize.Width, this.ClientSize.Height);
                        // And also view if we scored 5 points (game over)
                        if (this.gameState.currentState == GameState.State.PLAYING)
                            if (playerR.score == MAX_POINTS || playerL.score == MAX_POINTS){
                                // Checked only while PLAYING, so the end of the game is handled
                                // once.
                                this.gameState.currentState = GameState.State.GAME_OVER;
                                Cursor.Show();
                                GameOver();
                            }
                    }
					
                    theBall.Animate();
                    // In single-player mode the computer plays the left paddle; in demo mode it
                    // plays both.
                    if (this.gameState.currentMode == GameState.Mode.SINGLE_PLAYER)	// And the "AI"
                        TennisAIplayerL();
                    if (this.gameState.currentMode == GameState.Mode.DEMO)	// AI for both players
                    {
                        TennisAIplayerL();
                        TennisAIplayerR();
                    }
                }
                // Redraw to show changes
                Invalidate();
            }
            else if (this.gameState.currentMode == GameState.Mode.DEMO)
                Serve();
        }

        /// <summary>
        /// Each menu item stores its mode and restarts the match through Setup.
        /// </summary>
        private void SinglePlayer_Click(object sender, System.EventArgs e){
            this.gameState.currentMode = GameState.Mode.SINGLE_PLAYER;
            Setup();
        }

        private void TwoPlayer_Click(object sender, System.EventArgs e){
            this.gameState.currentMode = GameState.Mode.TWO_PLAYER;
            Setup();
        }
        private void DemoVersion_Click(object sender, System.EventArgs e){
            this.gameState.currentMode = GameState.Mode.DEMO;
            Setup();
        }

        /// <summary>
        /// Ends the match by stopping the ball and quitting the program. The mode is set to
        /// single-player before the exit.
        /// </summary>
        public void GameOver(){
            this.gameState.currentState = GameState.State.GAME_OVER;
            this.gameState.currentMode = GameState.Mode.SINGLE_PLAYER;
            theBall.isActive = false;
            Application.Exit();
        }

        /// <summary>
        /// Draws the court, both paddles, the ball and both scores into the back buffer and flips
        /// it to the screen; the first paint also asks whether the mouse should move the right
        /// paddle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e){
            // Draw order matters: the background is filled first, then the paddles, then the ball
            // on top, so the ball stays visible over a paddle.
            buffer.ColorFill(this.BackColor);

            destination = new System.Drawing.Rectangle(playerL.imagePosX, playerL.imagePosY, playerL.imageWidth, playerL.imageHeight);
            buffer.Draw(destination, PlayerLDraw, DirectXDraw.DrawFlags.Wait);
            destination = new System.Drawing.Rectangle(playerR.imagePosX, playerR.imagePosY, playerR.imageWidth, playerR.imageHeight);
            buffer.Draw(destination, PlayerRDraw, DirectXDraw.DrawFlags.Wait);
            destination = new System.Drawing.Rectangle(theBall.imagePosX, theBall.imagePosY, theBall.imageWidth, theBall.imageHeight);
            buffer.Draw(destination, BallDraw, DirectXDraw.DrawFlags.Wait);

            // Scores are drawn in the buffer's yellow fore color, at a quarter and three quarters
            // of the 600-pixel width.
            buffer.DrawText(150, 10, playerL.score.ToString(), false);
            buffer.DrawText(450, 10, playerR.score.ToString(), false);

            // Flipping shows the finished frame at once, so the screen never shows a half-drawn
            // court.
            primary.Flip(buffer, DirectXDraw.FlipFlags.Wait);

            // Asked once; set first so a paint while the dialog is open does not ask again.
            if (!MouseInquire){
                // The flag is set before the modal dialog, so paints triggered while the dialog is
                // open do not ask again.
                MouseInquire = true;
                if (MessageBox.Show(this, "Do you want to enable the mouse?", "Mouse Detected", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    MouseOverride = true;
            }
        }

        /// <summary>
        /// Hides the Control method of the same name: instead of queuing a Windows paint message,
        /// it runs OnPaint at once. Any call after the form is disposed does nothing.
        /// </summary>
        public void Invalidate(){
            if (IsDisposed)
                return;
			
            // The Graphics object is disposed after the call, and OnPaint draws through DirectDraw
            // without using it.
            using (Graphics g = Graphics.FromHwnd(Handle))
                OnPaint( new PaintEventArgs( g,
                    new Rectangle(new Point(0,0),this.Size) ) );
        }
        #endregion
        /// <summary>
        /// The input timers start only after the form has loaded.
        /// </summary>
        private void PaddleTennis_Load(object sender, System.EventArgs e){
            this.Joystick.Start();
            this.Keyboard.Start();
            this.Mouse.Start();
        }
	}
}
