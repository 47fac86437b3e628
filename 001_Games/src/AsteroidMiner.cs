/*
 * A DirectX window runs a single-player asteroid game, drawing with DirectDraw, playing sounds
 * with DirectSound and reading the keyboard and a joystick with DirectInput. The constructor loads
 * bitmaps into surfaces, builds the ship, missile and asteroid sprites, and registers handlers on
 * a GameTimer. Choosing the menu item calls Setup, which resets the round and starts that timer.
 * From then on the timed handlers move the ship, missiles and asteroids, apply gravity and check
 * collisions, and ScreenRefresh repaints each frame into a back buffer that is then flipped. Two
 * Forms timers poll input and act on the shared player, missile and asteroid arrays through the
 * same methods.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; 
using GameClasses;
//DirectX Input, audio and video stuff!
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectDraw;

namespace Games
{
	/// <summary>
	/// Main game window.
	/// </summary>
	public class AsteroidMiner : System.Windows.Forms.Form
	{	
		/// <summary>
		/// Pixel size of the ship and its exhaust, and the y position of the score text.
		/// </summary>
		private const int SCALE = 25;
		private const string MEDIA_ROOT = @".\media\";
		private const int TIMER_BASE = 40;
		private const int MAX_STARS = 20;
		private const int MAX_ASTEROIDS = 4;
		private const int MAX_MISSILES = 4;
		/// <summary>
		/// Besides being passed to each missile's TimedEvent, this is the full asteroid size in
		/// pixels and the corner offset asteroids start from.
		/// </summary>
		private const int MISSILE_LIFE = 50;
		private const int THRUSTER_LIFE = 10;
		private const int ASTEROID_SPEED = 10;
		private const int GRAVITY_SPEED = 75;
		private const int GRAVITY_EFFECT = 5;
		private const int DEFAULT_SPEED = 5;
		private const int NUM_LIVES = 5;
		private const int SCORE_ASTEROID = 10;
		private const int MISSILE_SIZE = 5;
		private const int STAR_SIZE = 5;
			
		private Microsoft.DirectX.DirectDraw.Device draw;
		private Microsoft.DirectX.DirectDraw.Surface primary, buffer;
		private Microsoft.DirectX.DirectDraw.Surface[] PlayerLDraw, PlayerRDraw, ExhaustDraw;
		private System.Drawing.Rectangle destination;
		private Microsoft.DirectX.DirectSound.Device sound;
		private Microsoft.DirectX.DirectSound.SecondaryBuffer SoundBuffer;
		private Microsoft.DirectX.DirectInput.Device keyboard;
		private Microsoft.DirectX.DirectInput.Device joystick;
        /// <summary>
        /// Joystick reading from the latest poll, overwritten on every JoyStick_Tick.
        /// </summary>
        public Microsoft.DirectX.DirectInput.JoystickState State;
		private System.Windows.Forms.Timer Joystick;
		private System.Windows.Forms.Timer Keyboard;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;

		private System.ComponentModel.Container components = null;

		//Game members
		private GameState gameState;
		private PlayerImageArray player;
		private AnimatedImage[] exhaustImages;
		private Surface[] PlayerMissilesDraw;
		private AnimatedImage[] playerMissiles;
		private Surface[] AsteroidDraw;
		private AnimatedImage[] asteroids;
		private Point[] stars;
		private Surface[] StarsDraw;
		private GameTimer timer;
		private TimedEvent p1Event;
		private int HighScore;
		/// <summary>
		/// Heading captured when thrust was requested; PlayerThrust moves the ship along it, not
		/// along the ship's current facing.
		/// </summary>
		private int p1LastDirection;

		public AsteroidMiner()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Instantiate member simple variables
			HighScore = 0;
			
			//Instantiate gameState
			gameState = new GameState();

			//DirectDraw, through this form
			draw = new Microsoft.DirectX.DirectDraw.Device();
			// Normal cooperative level keeps DirectDraw attached to this window rather than taking
			// over the display.
			draw.SetCooperativeLevel(this, Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
			// Nine slots per direction-indexed array: index 0 holds the fireball shown after a
			// crash and 1 to 8 the headings, loaded in CreateSurfaces.
			PlayerLDraw = new Surface[9];
			PlayerRDraw = new Surface[9];
			ExhaustDraw = new Surface[9];
			PlayerMissilesDraw = new Surface[MAX_MISSILES];
			StarsDraw = new Surface[MAX_STARS];
			AsteroidDraw = new Surface[MAX_ASTEROIDS];
			CreateSurfaces();

			//DirectSound
			sound = new Microsoft.DirectX.DirectSound.Device();
			sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

			//The player's ship
			player = new PlayerImageArray(9);
			player.RescaleImage(SCALE, SCALE);
			player.constraintBox = this.ClientRectangle;

			//The player's missiles
			playerMissiles = new AnimatedImage[MAX_MISSILES];
			for(int i=0; i<MAX_MISSILES; i++)
			{
				playerMissiles[i] = new AnimatedImage();
				playerMissiles[i].RescaleImage(MISSILE_SIZE, MISSILE_SIZE);
				playerMissiles[i].constraintBox = this.ClientRectangle;
				playerMissiles[i].owner = player;
			}

			//The asteroids, one in each corner
			asteroids = new AnimatedImage[MAX_ASTEROIDS];
			for(int i=0; i<MAX_ASTEROIDS; i++)
			{
				asteroids[i] = new AnimatedImage();
				// Asteroids start at 50x50; AsteroidCollided later halves this size.
				asteroids[i].RescaleImage(MISSILE_LIFE, MISSILE_LIFE);
				asteroids[i].constraintBox = this.ClientRectangle;
				// Even indices sit on the left edge, odd on the right, and the first two on the
				// top. In a 600x400 client area asteroid 3 starts at (550, 350).
				asteroids[i].imagePosX = (i % 2 == 0) ? 0 : this.ClientSize.Width - MISSILE_LIFE;
				asteroids[i].imagePosY = (i < 2) ? 0 : this.ClientSize.Height - MISSILE_LIFE;
			}

			//The star background
			Random rand = new Random();
			stars = new Point[MAX_STARS];
			for(int i=0; i<MAX_STARS; i++)
				stars[i] = new Point(rand.Next(this.ClientSize.Width), rand.Next(this.ClientSize.Height));

			//Timed events
			timer = new GameTimer(TIMER_BASE);
			// p1Event drives PlayerThrust with the ship as payload; EngageThrusters resets it, and
			// OnPaint draws the exhaust while it is active.
			p1Event = new TimedEvent(THRUSTER_LIFE, new TickHandler(PlayerThrust));
			p1Event.payload = player;
			timer.addEvent(p1Event, 0, "p1Event");
			for(int i=0; i<MAX_MISSILES; i++)
			{
				// One event per missile, looked up by the name "playerMissile" plus index, so
				// FireMissile can restart the matching event for the slot it uses.
				TimedEvent missile = new TimedEvent(MISSILE_LIFE, new TickHandler(MoveMissile));
				missile.payload = playerMissiles[i];
				timer.addEvent(missile, 0, "playerMissile" + i);
			}
			TimedEvent asteroidEvent = new TimedEvent(new TickHandler(MoveAsteroids));
			asteroidEvent.isActive = true;
			timer.addEvent(asteroidEvent, 0, "asteroids");
			TimedEvent gravityEvent = new TimedEvent(new TickHandler(Gravity));
			gravityEvent.isActive = true;
			timer.addEvent(gravityEvent, GRAVITY_SPEED, "gravity");
			TimedEvent refreshEvent = new TimedEvent(new TickHandler(ScreenRefresh));
			refreshEvent.isActive = true;
			timer.addEvent(refreshEvent, 0, "refresh");
		}

		// This is the entry point for the entire application
		[STAThread]
		private static void Main() 
		{
			Application.Run(new AsteroidMiner());
		}		
		/// <summary>
		/// Builds a flipping primary surface with one attached back buffer, then loads every bitmap
		/// into offscreen surfaces.
		/// </summary>
		private void CreateSurfaces()
		{
			SurfaceDescription descr = new SurfaceDescription();
			descr.SurfaceCaps.PrimarySurface = true;
			descr.SurfaceCaps.Flip = true;
			descr.SurfaceCaps.Complex = true;
			descr.BackBufferCount = 1;
			primary = new Surface(descr, draw);
			SurfaceCaps caps = new SurfaceCaps();
			caps.BackBuffer = true;
			buffer = primary.GetAttachedSurface(caps);
			// Clearing the description lets the same object describe plain bitmap-backed surfaces
			// instead of another primary.
			descr.Clear();

			try
			{
				int i;
				//Player graphic surfaces
				for(i=1; i<9; i++)
				{
					// The loop starts at 1 because slot 0 of the ship arrays gets the fireball
					// below and ExhaustDraw[0] stays empty; OnPaint only draws exhaust for
					// directions above 0.
					PlayerLDraw[i] = new Surface(@".\media\Ship1-" + i + ".bmp", descr, draw);
					PlayerRDraw[i] = new Surface(@".\media\Ship2-" + i + ".bmp", descr, draw);
					ExhaustDraw[i] = new Surface(@".\media\Exhaust" + i + ".bmp", descr, draw);
				}

				//Player missiles graphic surfaces
				for(i=0; i<4; i++)
					PlayerMissilesDraw[i] = new Surface(@".\media\Weapon1.bmp", descr, draw);
						
				//Star background graphic surface
				for(i=0; i<MAX_STARS; i++)
					StarsDraw[i] = new Surface(@".\media\FireBall.bmp", descr, draw);

				//FireBall graphic surfaces
				PlayerLDraw[0] = new Surface(@".\media\FireBall.bmp", descr, draw);
				PlayerRDraw[0] = new Surface(@".\media\FireBall.bmp", descr, draw);

				//Asteroids graphic surfaces
				for(i=0; i<4; i++)
					AsteroidDraw[i] = new Surface(@".\media\Asteroid" + i + ".bmp", descr, draw);
				
			}
			catch(FileNotFoundException fnfe)
			{
				// The exception message carries the missing file name, which is shown to the user
				// before exiting.
				MessageBox.Show("Please check that the following file exists:\n\n" + fnfe.Message + "\n\nCorrect the file referenced in the config file.", "File Not Found!");
				Application.Exit();
			}
			catch
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Starts or restarts a round: state, speed, ship position, scores, missiles and asteroids
		/// are reset, then the game timer starts.
		/// </summary>
		public void Setup()
		{
			//Set GameState
			this.gameState.currentState = GameState.State.RUNNING;
			//Set default speed
			this.gameState.currentSpeed = DEFAULT_SPEED;
   
			//Set player's starting position
			this.player.imagePosX = (600 / 2) - (this.player.imageWidth >> 1);
			// Centres the ship horizontally on a 600-wide area (300 minus half its width) and
			// places its top at y = 200.
			this.player.imagePosY = 400 / 2;

			//Check to see if HighScore is higher
			if(this.player.score > this.HighScore)
				this.SaveHighScore(this.player.score);
			//Load HighScore
			this.HighScore = this.LoadHighScore();

			//Compare HighScore to Score
			if(this.HighScore < this.player.score)
				this.HighScore = this.player.score;
			this.player.score = 0;
			this.player.deaths = 0;

			//Activate the player to start
			this.player.isActive = true;
			//Set player's direction
			this.player.direction = 6;

			//Deactivate missile sprites to start
			for(int j=0;j<MAX_MISSILES;j++)
				playerMissiles[j].isActive = false;

			//Initialize the shrinking asteroids
			for(int i=0; i<MAX_ASTEROIDS; i++)
			{                 
				// Asteroids shrunk in the previous round go back to full size.
				asteroids[i].RescaleImage(MISSILE_LIFE, MISSILE_LIFE);

				asteroids[i].isActive = true;
			}

			//Start GameTimer
			this.timer.Start();
		}

		/// <summary>
		/// Both input timers keep the Forms default interval of 100 ms, since none is set here;
		/// AsteroidMiner_Load starts them.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mainMenu1.MenuItems.AddRange(
				new System.Windows.Forms.MenuItem[] { this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Asteroid Miner";
			this.menuItem1.Click += new System.EventHandler(this.SinglePlayer_Click);
			
			
			this.Joystick = new System.Windows.Forms.Timer(this.components);
			this.Joystick.Tick += new System.EventHandler(this.JoyStick_Tick);
			// 
			// Keyboard
			// 
			this.Keyboard = new System.Windows.Forms.Timer(this.components);
			this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
			// 
			// AsteroidMiner
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Menu = this.mainMenu1;
			this.Name = "AsteroidMiner";
			this.Text = "Asteroid Miner";
			this.Load += new System.EventHandler(this.AsteroidMiner_Load);
		}

		/// <summary>
		/// Only an active ship can thrust. Resetting p1Event lets PlayerThrust carry the ship
		/// forward again.
		/// </summary>
		public void EngageThrusters(Player player)
		{
			if(player.isActive) 
			{
				if(player == player)
					p1Event.Reset();

				try
				{
					// Each sound creates a new DirectSound buffer in the shared SoundBuffer field;
					// if that throws, Utils.PlaySound is tried with the same file.
					SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Thrust.wav", sound);
					SoundBuffer.Play(0, 0);
				}
				catch
				{
					Utils.PlaySound(MEDIA_ROOT + "Thrust.WAV");
				}
			}
		}

		/// <summary>
		/// Uses the first inactive missile slot. If all four are in flight the press does nothing.
		/// </summary>
		public void FireMissile(Player player, AnimatedImage[] missiles)
		{
			if(!player.isActive)
				return;
			
			for(int i=0;i<MAX_MISSILES;i++)
				if(!missiles[i].isActive)
				{
					missiles[i].isActive = true;
					missiles[i].direction = player.direction;
					// The missile starts at the ship's top-left corner and travels in the ship's
					// current heading.
					missiles[i].imagePosX = player.imagePosX; 
					missiles[i].imagePosY = player.imagePosY; 
					TimedEvent missile = this.timer.getEvent("playerMissile" + i);
					missile.Reset();
					try
					{
						SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Fire.wav", sound);
						SoundBuffer.Play(0, 0);
					}
					catch
					{
						Utils.PlaySound(MEDIA_ROOT + "Fire.WAV");
					}
					break;
				}
		}

		/// <summary>
		/// Moves the ship 5 px toward the client centre on each axis that is off centre. With the
		/// centre at 300, x = 302 becomes 297 and then 302 again, so a coordinate whose distance is
		/// not a multiple of 5 keeps stepping across the centre.
		/// </summary>
		public void ExertGravitationalPull(Player player)
		{
			if(player.imagePosX != this.ClientSize.Width >> 1)
				player.imagePosX += (player.imagePosX > (this.ClientSize.Width >> 1)) ? -GRAVITY_EFFECT : GRAVITY_EFFECT;
			if(player.imagePosY != this.ClientSize.Height >> 1)
				player.imagePosY += (player.imagePosY > (this.ClientSize.Height >> 1)) ? -GRAVITY_EFFECT : GRAVITY_EFFECT;
		}

		/// <summary>
		/// Stops at the first active asteroid touching the ship and hands the crash to
		/// ShipCollided.
		/// </summary>
		public bool CheckShipCollision(Player player)
		{
			for(int i=0;i<MAX_ASTEROIDS;i++)
				if(asteroids[i].isActive && asteroids[i].Intersects(player))
				{
					this.ShipCollided(player);
					return true;
				}
			return false;
		}
		/// <summary>
		/// Same test as CheckShipCollision, but always against the player field; MoveAsteroids
		/// calls it after moving each asteroid.
		/// </summary>
		public bool CheckAsteroidCollision()
		{
			for(int i=0;i<MAX_ASTEROIDS;i++)
				if(asteroids[i].isActive && asteroids[i].Intersects(player))
				{
					this.ShipCollided(player);
					return true;
				}
			return false;
		}

		/// <summary>
		/// Inactive missiles never collide. A hit shrinks the asteroid, scores, retires the missile
		/// and returns at once, so one missile hits at most one asteroid per call.
		/// </summary>
		public bool CheckMissileCollision(AnimatedImage missile)
		{
			if(missile.isActive)
				for(int i=0; i<MAX_ASTEROIDS; i++)
				{
					if(missile.Intersects(asteroids[i]))
					{
						this.AsteroidCollided(asteroids[i]);
						missile.isActive = false;
						try
						{
							SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
							SoundBuffer.Play(0, 0);
						}
						catch
						{
							Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
						}
						return true;
					}
				}
			return false;
		}
		
		/// <summary>
		/// A crash deactivates the ship and sets direction 0, so it is drawn as the fireball until
		/// a warp makes it active again. On the fifth death the game ends, the score is saved if it
		/// beats the high score, and the application exits.
		/// </summary>
		public void ShipCollided(Player victim)
		{
			if(!victim.isActive)
				return;
			victim.isActive = false;
			victim.direction = 0;
			try
			{
				SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
				SoundBuffer.Play(0, 0);
			}
			catch
			{
				Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
			}
			victim.deaths++;
			if(victim.deaths >= NUM_LIVES)
			{
				this.gameState.currentState = GameState.State.GAME_OVER;

				//Save HighScore
				if(victim.score > this.HighScore)
					this.SaveHighScore(victim.score);
				
				//End the app
				Application.Exit();
			}
		}
		/// <summary>
		/// Halves the asteroid's size on each hit, with integer division. Once it is 12 or smaller
		/// (50 / 4) it returns to full size, so sizes cycle 50, 25, 12, 50. Asteroids are never
		/// deactivated here; each hit is worth 10 points.
		/// </summary>
		public void AsteroidCollided(AnimatedImage victim)
		{
			int newSize = (victim.imageWidth <= MISSILE_LIFE/4) ? MISSILE_LIFE : victim.imageWidth / 2;
			
			victim.RescaleImage(newSize, newSize);

			//Add to the player's points
			this.player.score += SCORE_ASTEROID;
		}
		
		/// <summary>
		/// Polls the whole keyboard each tick, but only while a round is running.
		/// </summary>
		private void Keyboard_Tick(object sender, System.EventArgs e)
		{
			DirectXException.IgnoreExceptions();


			if(gameState.currentState != GameState.State.RUNNING)
				return;
			
			//Create a new device
			  if (this.keyboard == null)
				  this.keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
			  //Set how many events can be buffered at one time
			  this.keyboard.Properties.BufferSize = 8;

			  //Acquire, or begin capturing the input
			  this.keyboard.Acquire();

			  //Get the state of the keyboard
			  KeyboardState state = keyboard.GetCurrentKeyboardState();
			  // Every pressed key in the range is handled in the same tick, so rotating, thrusting
			  // and firing can happen together.
			  for (Key k = Key.Escape; k <= Key.MediaSelect; k++)
			  {
				//Check if the key is pressed
				if (state[k])
					//Missiles KEYS
					if(k == Key.Space || k == Key.NumPad0)
					{
						FireMissile(player, playerMissiles);
						// Fire keys skip the rest of the checks for this key.
						continue;
					}
				if(state[k] && k == Key.UpArrow)
				{
					//Check thrustors
					p1LastDirection = player.direction;
					// The heading is captured before thrusting, so turning afterward does not bend
					// the current burst of movement.
					EngageThrusters(this.player);
				}
				else if(state[k] && k == Key.LeftArrow)
				{
					//Rotate left
					if(this.player.isActive)
						this.player.RotateDirection(1);
				}
				else if(state[k] && k == Key.RightArrow)
				{
					//Rotate right
					if(this.player.isActive)
						this.player.RotateDirection(-1);
				}
				else if(state[k] && k == Key.DownArrow)
				{
                    //Warp
					if(!this.player.isActive)
						this.player.isActive = true;
					// Warp brings a crashed ship back to life at a random position.
					this.player.RandomizePosition();
				}
				else if(state[k]  && k == Key.Escape)
					//End the app
					Application.Exit();
			}
		}

		
		/// <summary>
		/// Uses the first attached game controller found and polls it each tick. Unlike the
		/// keyboard handler, this runs whether or not a round is running.
		/// </summary>
		private void JoyStick_Tick(object sender, System.EventArgs e)
		{
			DirectXException.IgnoreExceptions();

			if (this.joystick == null)
			foreach (DeviceInstance device in Microsoft.DirectX.DirectInput.Manager.GetDevices
				(DeviceClass.GameControl, 	EnumDevicesFlags.AttachedOnly))
			{
				this.joystick = new Microsoft.DirectX.DirectInput.Device(device.InstanceGuid);
				break;
			}

			if (this.joystick == null)
				return;
			  
			joystick.SetDataFormat(DeviceDataFormat.Joystick);
			foreach (DeviceObjectInstance d in joystick.Objects)
			{
				// Every axis is scaled to -1000..1000, which the thresholds below depend on.
				if((d.ObjectId & (int) DeviceObjectTypeFlags.Axis) != 0)
					joystick.Properties.SetRange(ParameterHow.ById,
						d.ObjectId, new InputRange(-1000, 1000));
			}
			joystick.SetCooperativeLevel(this, Microsoft.DirectX.DirectInput.CooperativeLevelFlags.NonExclusive
				| Microsoft.DirectX.DirectInput.CooperativeLevelFlags.Foreground);

			joystick.Properties.AxisModeAbsolute = true;
			  
			joystick.Acquire();
			joystick.Poll();

			State = joystick.CurrentJoystickState;

			// Pushing the stick down past 600 warps, reviving the ship if needed.
			if(600 < State.Y)
			{
                //Warp
				if(!this.player.isActive)
					this.player.isActive = true;
				this.player.RandomizePosition();
			}
			if(this.player.isActive) 
			{
				// Branches are tested in order, so any X beyond -400 or 500 turns the ship and
				// thrust is only reached with X inside that dead zone. For example, X = -450 and Y
				// = 700 warps the ship and then rotates it left.
				if(-400 > State.X && 600 < State.Y)
				{
					//Rotate left
					this.player.RotateDirection(1);
				}
				else if(500 < State.X && 600 < State.Y)
				{
					//Rotate right
					this.player.RotateDirection(-1);
				}
				else if(-400 > State.X && -500 > State.Y)
				{
					//Left-Thrust
					this.player.RotateDirection(1);
				}
				else if(500 < State.X && -500 > State.Y)
				{
					//Right-Thrust
					this.player.RotateDirection(-1);
				}
				else if(-400 > State.X)
				{
					//Rotate left
					this.player.RotateDirection(1);
				}
				else if(500 < State.X)
				{
					//Rotate right
					this.player.RotateDirection(-1);
				}
				else if(-500 > State.Y)
				{
					//Thrusters
					p1LastDirection = player.direction;
					// Thrust needs Y below -500, meaning the stick is pushed up.
					EngageThrusters(player);
				}

				//Button0 = Trigger = Fire a missile
				byte[] btn = State.GetButtons();
				// Each button with its high bit set fires one missile while a slot is free, so
				// several held buttons can fire several missiles in one tick.
				foreach(byte b in btn)
					if((b & 128) != 0)
						for(int i=0;i<MAX_MISSILES;i++)
							if(!playerMissiles[i].isActive) 
							{
								FireMissile(player, playerMissiles);
								break;
							}
			}

		}
				
		/// <summary>
		/// Moves the ship two steps along the heading captured at thrust time, then restores its
		/// facing so the sprite still shows where it points.
		/// </summary>
		public void PlayerThrust(TimedEvent e, object obj)
		{
			if(gameState.currentState == GameState.State.GAME_OVER)
			{
				e.isActive = false;
				return;
			}				

			Player thrusted = (Player)obj;

			int oldDirection = thrusted.direction;
			thrusted.direction = p1LastDirection;
			thrusted.Animate();
			thrusted.Animate();
			thrusted.direction = oldDirection;
			// Wrapping happens before the collision test, so the test uses the on-screen position.
			thrusted.WrapInBox();	//Check if ship is at edge, and wrap if so
			CheckShipCollision(thrusted);
		}	

		/// <summary>
		/// Advances the missile as many steps per tick as the current speed (5 by default), testing
		/// for hits after each step so it cannot skip over a small asteroid.
		/// </summary>
		public void MoveMissile(TimedEvent e, object obj)
		{
			if(gameState.currentState == GameState.State.GAME_OVER)
			{
				e.isActive = false;
				return;
			}				

			AnimatedImage missile = (AnimatedImage) obj;
			for(int i = 0; i < gameState.currentSpeed; i++)
			{
				missile.Animate();
				missile.WrapInBox();
				CheckMissileCollision(missile);
			}
			//Deactivate once lifespan is complete
			if(e.tickCounter <= 1)
				missile.isActive = false;
		}

		public void MoveAsteroids(TimedEvent e, object obj)
		{
			if(gameState.currentState == GameState.State.GAME_OVER)
			{
				e.isActive = false;
				return;
			}				

			// Roughly 2 ticks in 10 give each asteroid a new random heading: Next(10) returns 8 or
			// 9, and Next(1, 8) picks a direction from 1 to 7.
			Random rand = new Random();
			for(int i = 0; i < MAX_ASTEROIDS; i++)
			{
				if(rand.Next(ASTEROID_SPEED) > 7)
					asteroids[i].direction = rand.Next(1, 8);
				asteroids[i].Animate();
				asteroids[i].WrapInBox();
				CheckAsteroidCollision();
			}
		}

		/// <summary>
		/// Pulls a live ship toward the centre, checks whether that pulls it into an asteroid, and
		/// plays the gravity sound whether or not the ship is active.
		/// </summary>
		public void Gravity(TimedEvent e, object obj)
		{
			if(gameState.currentState == GameState.State.GAME_OVER)
			{
				e.isActive = false;
				return;
			}				

			if(player.isActive) 
			{
				this.ExertGravitationalPull(player);
				CheckShipCollision(player);
			}
			try
			{
				SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Gravity.wav", sound);
				SoundBuffer.Play(0, 0);
			}
			catch
			{
				Utils.PlaySound(MEDIA_ROOT + "Gravity.WAV");
			}
		}

		/// <summary>
		/// Calls this class's Invalidate, which paints the frame immediately.
		/// </summary>
		public void ScreenRefresh(TimedEvent e, object obj)
		{
			this.Invalidate();
		}

		/// <summary>
		/// The menu item is the only way to reach Setup, so nothing moves until it is clicked;
		/// clicking again restarts the round.
		/// </summary>
		private void SinglePlayer_Click(object sender, System.EventArgs e)
		{
			this.gameState.currentMode = GameState.Mode.SINGLE;
			Setup();
		}

		/// <summary>
		/// Reads the fourth line of HighScore.txt and parses the digits before its tab. For
		/// "120\t&lt;date&gt;" it returns 120. A missing file, a short file (temp ends up null) or
		/// a line without a tab throws, and the catch leaves the result at 0.
		/// </summary>
		public int LoadHighScore()
		{
			StreamReader b;
			string temp = "";
			int highscore = 0;
			try
			{
				b = new StreamReader(".\\HighScore.txt");
				for(int ctr=0; ctr<4; ctr++)
					temp = b.ReadLine();
				highscore = System.Int32.Parse(temp.Substring(0,temp.IndexOf("\t")));
				b.Close();
			}
			catch(System.Exception e)
			{
				System.Console.WriteLine(e);
			}
			return highscore;
		}

		public void SaveHighScore(int score)
		{
			try
			{
				// Overwrites the file with a two-line header, a blank line and one score line,
				// matching the four-line layout LoadHighScore expects.
				StreamWriter w = new StreamWriter(".\\HighScore.txt");
				w.WriteLine("Asteroid Miner High Scores");
				w.WriteLine("--------------------------");
				w.WriteLine();
				w.WriteLine(score + "\t" + DateTime.Now);
				w.Flush();
				w.Close();
			}
			catch(System.Exception e)
			{
				System.Console.WriteLine(e);
			}
		}

		public void ExitApplication()
		{
			Application.Exit();
		}
		
		/// <summary>
		/// Paints directly through a Graphics built from the window handle instead of queuing a
		/// paint message. Returning early on a disposed form keeps late timer ticks from touching a
		/// closed window.
		/// </summary>
		public void Invalidate()
		{
			if (IsDisposed)
				return;
			using (Graphics g = Graphics.FromHwnd(this.Handle))
				this.OnPaint(new PaintEventArgs(
					g, 
					new Rectangle(new Point(0, 0), 
					this.Size))
					);
		}

		/// <summary>
		/// Draws the stars, asteroids, missiles and the ship into the back buffer, then flips it
		/// to the screen.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Offsets that put the exhaust behind a ship heading in each direction
			int[] behindX = {0, 1, 0, -1, -1, -1, 0, 1, 1};
			int[] behindY = {0, -1, -1, -1, 0, 1, 1, 1, 0};

			// The back buffer is cleared every frame, then drawn back to front: stars, asteroids,
			// missiles, exhaust, ship, text.
			buffer.ColorFill(Color.Black);

			//Stars
			for(int i=0; i<MAX_STARS; i++)
			{
				destination = new Rectangle(stars[i].X, stars[i].Y, STAR_SIZE, STAR_SIZE);
				buffer.Draw(destination, StarsDraw[i], DrawFlags.Wait);
			}

			//Asteroids, at their current size
			for(int i=0; i<MAX_ASTEROIDS; i++)
				if(asteroids[i].isActive)
				{
					destination = new Rectangle(asteroids[i].imagePosX, asteroids[i].imagePosY, asteroids[i].imageWidth, asteroids[i].imageHeight);
					// Asteroids are stretched to their current width and height, so shrinking
					// after a hit appears here.
					buffer.Draw(destination, AsteroidDraw[i], DrawFlags.Wait);
				}

			//Missiles
			for(int i=0; i<MAX_MISSILES; i++)
				if(playerMissiles[i].isActive)
				{
					destination = new Rectangle(playerMissiles[i].imagePosX, playerMissiles[i].imagePosY, playerMissiles[i].imageWidth, playerMissiles[i].imageHeight);
					buffer.Draw(destination, PlayerMissilesDraw[i], DrawFlags.Wait);
				}

			//Exhaust behind the ship while the thrusters burn
			int direction = player.direction;
			if(p1Event.isActive && direction > 0)
			{
				destination = new Rectangle(player.imagePosX + behindX[direction] * SCALE / 2, player.imagePosY + behindY[direction] * SCALE / 2, SCALE, SCALE);
				buffer.Draw(destination, ExhaustDraw[direction], DrawFlags.Wait);
			}

			//The ship (direction 0 after a crash shows the fireball)
			destination = new Rectangle(player.imagePosX, player.imagePosY, player.imageWidth, player.imageHeight);
			// The direction indexes the sprite directly, so direction 0 selects the fireball.
			buffer.Draw(destination, PlayerLDraw[direction], DrawFlags.Wait);

			//Score and high score
			buffer.ForeColor = Color.Yellow;
			buffer.DrawText(100, SCALE, "High Score: " + HighScore, false);
			buffer.DrawText(400, SCALE, "Score: " + player.score, false);

			// Flipping shows the finished back buffer in one step instead of drawing to the screen
			// piece by piece.
			primary.Flip(buffer, FlipFlags.Wait);
		}

		/// <summary>
		/// The empty override skips the base background fill, so the form's black BackColor is not
		/// painted over the DirectDraw frame.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		private void AsteroidMiner_Load(object sender, System.EventArgs e)
		{
			// Input polling starts when the form loads, before any round, but the keyboard handler
			// ignores input until Setup sets the RUNNING state.
			Joystick.Start();
			Keyboard.Start();
		}
	}
}
