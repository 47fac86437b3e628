using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

namespace Games
{
	/// <summary>
	/// Main game form.
	/// </summary>
	public class GroundAssault : System.Windows.Forms.Form
	{
		const int SCALE = 25;			// Used for scaling sprites to screen size.
		const int TIMER_BASE = 40;		// 40 milliseconds between each timer tic.
		const int NUM_MISSILES = 2;		// Maximum number of missiles for each player.
		const int NUM_TARGETS = 4;		// Maximum number of targets/enemies.
		const int MISSILE_LIFE = 50;	// Defines the longevity of missile, before it self-destructs.
		const int DEFAULT_SPEED = 5;	// Speed of missile/planet rotation.

		Microsoft.DirectX.Direct3D.Device device;				// Interface to Direct3D device.
		// Sprite sets for the Player ship, Missiles and Targets
		Texture[] player1Texture, player1_1MissilesTexture, player1_2MissilesTexture;
		Texture WallTexture;
		Sprite sprite;				// Direct3D sprite engine.
		Microsoft.DirectX.Direct3D.Font Fonts3D;				// Font used to write score to player.
		Microsoft.DirectX.DirectSound.Device sound;// Direct3D sound device.
		SecondaryBuffer SoundBuffer;// Buffer to store samples sound assets.

		// Define joystick input interface.
		Microsoft.DirectX.DirectInput.Device keyboard = null;						
		Microsoft.DirectX.DirectInput.Device joystick = null;
		public JoystickState JState;
		System.Windows.Forms.Timer Joystick;
		System.Windows.Forms.Timer Keyboard;
		System.Windows.Forms.MainMenu mainMenu1;
		System.Windows.Forms.MenuItem menuItem1;
		System.ComponentModel.Container components;

		GameClasses.GameState gameState;	// Current state of the game as well as active mode.
		Random random = new Random();		// One generator for the targets' AI, so each target decides on its own.
		int level;							// Current level the player(s) are playing at.
		int displaylevel;					// Which wall is presneted by the level the player(s) are playing at.
		GameClasses.Shapes	player1;		// Player ship.
		GameClasses.PlayerImageArray[] player1Missiles;// Array of player missiles.
		ArrayList walls;					// Wall around the planet.
		Texture[] TargetTexture;			// Target images as a texture (Direct3D).
		Texture[] Target0MissilesTexture,	// All the possible missile images.
			Target1MissilesTexture,			//	
			Target2MissilesTexture,			//
			Target3MissilesTexture;			//
		GameClasses.Shapes[]	Targets;	// Target ships.
		GameClasses.AnimatedImage[] Targets0Missiles,// Array of missiles.
			Targets1Missiles,	
			Targets2Missiles,	
			Targets3Missiles;
		// Define timers.
		GameClasses.GameTimer timer;
		int HighScore;
		bool clear = false;

		const int MISSILE_SIZE = 10;	// Size of a missile for collisions.

		/// <summary>
		/// Creates the devices, textures, ships, missiles and timed events. The targets' AI timer
		/// started in InitializeComponent ticks from the start, so all of it exists before the
		/// message loop runs.
		/// </summary>
		public GroundAssault()
		{
			InitializeComponent();

			gameState = new GameClasses.GameState();

			// Direct3D device in a window on this form, its sprite engine and score font.
			PresentParameters presentParams = new PresentParameters();
			presentParams.Windowed = true;
			presentParams.SwapEffect = SwapEffect.Discard;
			device = new Microsoft.DirectX.Direct3D.Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
			sprite = new Sprite(device);
			Fonts3D = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 14));

			// Textures: the player's ship and missiles for each direction (0 is a dead ship).
			// Both missile slots draw the same pictures, so each file is read once.
			player1Texture = new Texture[9];
			player1_1MissilesTexture = new Texture[9];
			for (int i = 0; i < 9; i++)
			{
				player1Texture[i] = TextureLoader.FromFile(device, @"..\..\Ship" + i + ".bmp");
				player1_1MissilesTexture[i] = TextureLoader.FromFile(device, @"..\..\Missile" + i + ".bmp");
			}
			player1_2MissilesTexture = player1_1MissilesTexture;
			TargetTexture = new Texture[NUM_TARGETS];
			for (int i = 0; i < NUM_TARGETS; i++)
				TargetTexture[i] = TextureLoader.FromFile(device, @"..\..\Target" + i + ".bmp");
			Target0MissilesTexture = new Texture[NUM_MISSILES];
			Target1MissilesTexture = new Texture[NUM_MISSILES];
			Target2MissilesTexture = new Texture[NUM_MISSILES];
			Target3MissilesTexture = new Texture[NUM_MISSILES];
			Texture targetMissile = TextureLoader.FromFile(device, @"..\..\TargetMissile.bmp");
			for (int i = 0; i < NUM_MISSILES; i++)
			{
				Target0MissilesTexture[i] = targetMissile;
				Target1MissilesTexture[i] = targetMissile;
				Target2MissilesTexture[i] = targetMissile;
				Target3MissilesTexture[i] = targetMissile;
			}
			WallTexture = TextureLoader.FromFile(device, @"..\..\Wall.bmp");

			// DirectSound device.
			sound = new Microsoft.DirectX.DirectSound.Device();
			sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

			// The player's ship and the target ships.
			player1 = new GameClasses.Shapes(0);
			player1.RescaleImage(SCALE, SCALE);
			player1.constraintBox = this.ClientRectangle;
			Targets = new GameClasses.Shapes[NUM_TARGETS];
			for (int i = 0; i < NUM_TARGETS; i++)
			{
				Targets[i] = new GameClasses.Shapes(0);
				Targets[i].RescaleImage(SCALE, SCALE);
				Targets[i].constraintBox = this.ClientRectangle;
			}

			// Missiles, each owned by the ship that fires it.
			player1Missiles = new GameClasses.PlayerImageArray[NUM_MISSILES];
			Targets0Missiles = new GameClasses.AnimatedImage[NUM_MISSILES];
			Targets1Missiles = new GameClasses.AnimatedImage[NUM_MISSILES];
			Targets2Missiles = new GameClasses.AnimatedImage[NUM_MISSILES];
			Targets3Missiles = new GameClasses.AnimatedImage[NUM_MISSILES];
			GameClasses.AnimatedImage[][] targetsMissiles = { Targets0Missiles, Targets1Missiles, Targets2Missiles, Targets3Missiles };
			timer = new GameClasses.GameTimer(TIMER_BASE);
			for (int i = 0; i < NUM_MISSILES; i++)
			{
				player1Missiles[i] = new GameClasses.PlayerImageArray(0);
				AddMissile(player1Missiles[i], player1, "player1Missile" + i);
				for (int k = 0; k < NUM_TARGETS; k++)
				{
					targetsMissiles[k][i] = new GameClasses.AnimatedImage();
					AddMissile(targetsMissiles[k][i], Targets[k], "Targets" + k + "Missile" + i);
				}
			}

			walls = new ArrayList();

			GameClasses.TimedEvent refresh = new GameClasses.TimedEvent(new GameClasses.TickHandler(ScreenRefresh));
			refresh.isActive = true;
			timer.addEvent(refresh, 0, "refresh");
		}

		/// <summary>
		/// Sizes a missile, gives it its owner and the client area, and adds the timed event that
		/// moves it for MISSILE_LIFE ticks after each FireMissile.
		/// </summary>
		private void AddMissile(GameClasses.AnimatedImage missile, GameClasses.AnimatedImage owner, string key)
		{
			missile.RescaleImage(MISSILE_SIZE, MISSILE_SIZE);
			missile.constraintBox = this.ClientRectangle;
			missile.owner = owner;
			GameClasses.TimedEvent evt = new GameClasses.TimedEvent(MISSILE_LIFE, new GameClasses.TickHandler(MoveMissile));
			evt.payload = missile;
			timer.addEvent(evt, 0, key);
		}

		/// <summary>
		/// Program entry point.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.Run(new GroundAssault());
		}

		/// <summary>
		/// Called when a single-player game ends.
		/// </summary>
		public void EndGame()
		{
			gameState.currentState = (GameClasses.GameState.State)GameClasses.GameState.State.GameOver;
			// The high score is written only when beaten, before the timer stops and the
			// application exits.
			if(player1.score > HighScore)
				SaveHighScore(player1.score);
			timer.Stop();
			Invalidate();
			Cursor.Show();
			Application.Exit();
		}
	
		/// <summary>
		/// Invoked after a game over screen to re-initialize the game.
		/// </summary>
		public void Setup()
		{
			// Setup restarts a game: it resets the state and speed, places the player, reloads the
			// high score, clears all missiles and starts the timer before building the first
			// level.
			gameState.currentState = (GameClasses.GameState.State)GameClasses.GameState.State.Running;
			gameState.currentSpeed = DEFAULT_SPEED;
    
			player1.imagePosX = this.ClientSize.Width / 2;
			// The player starts centred horizontally and MISSILE_LIFE (50) pixels above the
			// vertical centre, e.g. (300, 150) for the 600x400 client area.
			player1.imagePosY = this.ClientSize.Height / 2 - MISSILE_LIFE; 

			// Saves the last game's score first so that the LoadHighScore that follows already
			// sees it.
			if(player1.score > HighScore)
				SaveHighScore(player1.score);

			HighScore = LoadHighScore();

			// Keeps the previous score as the high score if the file could not be read and
			// LoadHighScore returned 0.
			if(HighScore < player1.score)
				HighScore = player1.score;

			player1.score = 0;
			player1.isActive = true;
			player1.deaths = 0;
			player1.direction = 4;
			level = 0;
			displaylevel = 0;

			// NUM_MISSILES slots are cleared for the player and each of the four targets, so every
			// missile array must hold at least that many.
			for(int i=0;i<NUM_MISSILES;i++)
			{
				player1Missiles[i].isActive = false;
				Targets0Missiles[i].isActive = false;
				Targets1Missiles[i].isActive = false;
				Targets2Missiles[i].isActive = false;
				Targets3Missiles[i].isActive = false;
			}
			timer.Start();

			// NextLevel comes after timer.Start and after level is set to 0, so the first layout
			// is layout 0.
			NextLevel();
		}

		/// <summary>
		/// Sets up the form, its menu and the input and target timers.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(600, 400);
			this.BackColor = System.Drawing.Color.Black;
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																 this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {});
			this.menuItem1.Text = "Ground Assault";
			// 
			// GroundAssault
			// 
			this.menuItem1.Click += new System.EventHandler(this.SinglePlayer_Click);
			this.Menu = this.mainMenu1;
			this.Name = "Ground Assault";
			this.Text = "Ground Assault";
			this.Load += new System.EventHandler(this.GroundAssault_Load);

			System.Windows.Forms.Timer targetsAI_Timer = new System.Windows.Forms.Timer();
			targetsAI_Timer.Interval = 100;
			targetsAI_Timer.Start();
			targetsAI_Timer.Tick += new EventHandler(this.TargetsAI_Timer_Click);
		
			// 
			// Joystick
			// 
			Joystick = new System.Windows.Forms.Timer(this.components);
			Joystick.Tick +=new EventHandler(Joystick_Tick);
			// 
			// Keyboard
			// 
			Keyboard = new System.Windows.Forms.Timer(this.components);
			Keyboard.Tick +=new EventHandler(Keyboard_Tick);
		}

		/// <summary>
		/// This function moves a ship in the given direction. Before moving, the player's
		/// ship is checked against every active target. If the movement takes the ship
		/// through a wall, the ship is destroyed and a death is counted; after five deaths
		/// of the player the game is over.
		/// </summary>
		public void MovePlayer(GameClasses.Player player, int dir)
		{
			// Check the player's ship against every active target.
			if (player1.isActive)
			{
				// Runs before the player's active check below, so a move request can kill the ship
				// by touching a target even in the same call that then moves nothing.
				for (int i = 0; i < NUM_TARGETS; i++)  
					if (Targets[i].isActive) 
						CheckTargetsCollision (Targets[i], player1);
			}	
	
			// A dead ship stays where it died until it is brought back by NumPad5 or a joystick
			// button.
			if (!player.isActive) 	// If the player ship is dead, don't move the ship from its final resting place.
				return;			
			// The wall check uses the position before this move; the ship is still moved
			// afterwards, so its position after a wall death is one step on.
			if (CheckWallCollision(player))	// Check for wall collision.
			{
				player.isActive = false;	// If the player's ship hits a wall kill the ship it's dead. 
				player.deaths++;			// Update the score.
				// This tests player1's deaths even when a target is the one moving, so only
				// player1's deaths can end the game.
				if(player1.deaths >= 5)		// Check for game over status.
				{
					gameState.currentState = (GameClasses.GameState.State)GameClasses.GameState.State.GameOver;
					timer.Stop();
					Invalidate();
				}
				// Play sound bite to indicate this action has taken place. A call to Utils is used
				// if DirectSound fails to produce sound. The sound is either wav file or 
				// DirectSound .wav style file.
				try
				{
					SoundBuffer = new SecondaryBuffer( @"..\..\Hit.wav", sound );
					SoundBuffer.Play( 0, BufferPlayFlags.Default );
				}
					
				catch
				{
					GameClasses.Utils.PlaySound( @"..\..\Hit.WAV" );
				}				
			}
       
			//  Move character to specified direction
			player.direction = dir;
			player.Animate();
			// WrapInBox is called after every step, so a ship leaving one edge is handled by the
			// shared rule rather than here.
			player.WrapInBox();
		} 

		/// <summary>
		/// This function enables a player or target to fire a missile. Once the player or target
		/// has fired a missile the missile is added to the array of other missiles. Now the current
		/// missile will act independently of other missiles.
		/// </summary>
		public void FireMissile(GameClasses.Player player, GameClasses.AnimatedImage[] missiles)
		{
			if (!player.isActive)
				return;

			// By placing the loop under the activity status I can stop event processing early.

			for (int i = 0; i < NUM_MISSILES; i++)
			{
				// Only the first free slot is used, so at most NUM_MISSILES (2) missiles per
				// shooter are in flight; with every slot busy the shot is silently dropped.
				if (!missiles[i].isActive)
				{
					missiles[i].isActive = true;
					missiles[i].direction = player.direction;
					missiles[i].imagePosX = player.imagePosX;
					missiles[i].imagePosY = player.imagePosY;

					// Resets the per-slot timed event that drives this missile. For player1 all
					// four names are the same, so one event is reset four times; for a target the
					// matching slot of every target's missile set is reset.
					GameClasses.TimedEvent evt1 = timer.getEvent(((player == player1) ? "player1" : "Targets0") + "Missile" + i);
					evt1.Reset(); 
					GameClasses.TimedEvent evt2 = timer.getEvent(((player == player1) ? "player1" : "Targets1") + "Missile" + i);
					evt2.Reset(); 
					GameClasses.TimedEvent evt3 = timer.getEvent(((player == player1) ? "player1" : "Targets2") + "Missile" + i);
					evt3.Reset(); 
					GameClasses.TimedEvent evt4 = timer.getEvent(((player == player1) ? "player1" : "Targets3") + "Missile" + i);
					evt4.Reset(); 
					// Play sound bite to indicate this action has taken place. A call to Utils is used
					// if DirectSound fails to produce sound. The sound is either wav file or 
					// DirectSound .wav style file.
					try
					{
						SoundBuffer = new SecondaryBuffer( @"..\..\Fire.wav", sound );
						SoundBuffer.Play( 0, BufferPlayFlags.Default );
					}
					catch
					{
						GameClasses.Utils.PlaySound( @"..\..\Fire.WAV" );
					}
					// Stops after filling one slot so one call launches exactly one missile.
					break;
				}
			}
		}

		/// <summary>
		/// This method reactivates all targets at random positions and replaces the
		/// walls with the layout of the next level. The layouts repeat every four levels.
		/// </summary>
		private void NextLevel()
		{
			// Reactivate all targets at random positions.
			Random rand = new Random();
			// Targets are placed anywhere in the client area with no wall or player check, so they
			// can start on a wall or on the player.
			for (int i = 0; i < NUM_TARGETS; i++)
			{
				Targets[i].isActive = true;
				Targets[i].imagePosX = rand.Next(ClientSize.Width);
				Targets[i].imagePosY = rand.Next(ClientSize.Height);
			}

			// Switch walls, so that a new wall replaces the current wall. Each case
			// determines what kind of wall to generate.
			walls = new ArrayList();
			// level is taken before it is incremented, so the layouts cycle 0,1,2,3,0,... Setup
			// sets level to 0, so the first NextLevel gives layout 0. The default case never runs
			// because the remainder is always 0 to 3.
			switch(level++ %4)
			{
				case 0:	// bottom half of planet.
					walls.Add(new GameClasses.Wall(2, new Point(ClientSize.Width / 4, 0), ClientSize.Height / 2, Color.Red));
					walls.Add(new GameClasses.Wall(2, new Point(3 * ClientSize.Width / 4, 0), ClientSize.Height / 2, Color.Red));
					walls.Add(new GameClasses.Wall(2, new Point(ClientSize.Width / 2, ClientSize.Height / 2), ClientSize.Height / 2, Color.Red));
					displaylevel = 0;
					break;
				case 1:		// Right half of planet.
					walls.Add(new GameClasses.Wall(1, new Point(0, ClientSize.Height / 4), ClientSize.Width / 2, Color.Red));
					walls.Add(new GameClasses.Wall(1, new Point(0, 3 * ClientSize.Height / 4), ClientSize.Width / 2, Color.Red));
					walls.Add(new GameClasses.Wall(1, new Point(ClientSize.Width / 2, ClientSize.Height / 2), ClientSize.Width / 2, Color.Red));
					displaylevel = 1;
					break;
				case 2: 	// Top half of planet.
					walls.Add(new GameClasses.Wall(2, new Point(ClientSize.Width / 4, ClientSize.Height / 2), ClientSize.Height / 2, Color.Red));
					walls.Add(new GameClasses.Wall(2, new Point(3 * ClientSize.Width / 4, ClientSize.Height / 2), ClientSize.Height / 2, Color.Red));
					walls.Add(new GameClasses.Wall(2, new Point(ClientSize.Width / 2, 0), ClientSize.Height / 2, Color.Red));
					displaylevel = 2;
					break;
				case 3: 	// Left half of planet.
					walls.Add(new GameClasses.Wall(1, new Point(ClientSize.Width / 2, ClientSize.Height / 4), ClientSize.Width / 2, Color.Red));
					walls.Add(new GameClasses.Wall(1, new Point(ClientSize.Width / 2, 3 * ClientSize.Height / 4), ClientSize.Width / 2, Color.Red));
					walls.Add(new GameClasses.Wall(1, new Point(0, ClientSize.Height / 2), ClientSize.Width / 2, Color.Red));
					displaylevel = 3;
					break;
				default: 
					displaylevel = 0;   	// if all else fails, set to Bottom.
					break;
			}
			// Play sound bite to indicate this action has taken place. A call to Utils is used
			// if DirectSound fails to produce sound. The sound is either wav file or 
			// DirectSound .wav style file.
			try
			{
				SoundBuffer = new SecondaryBuffer( @"..\..\NextLevel.wav", sound );
				SoundBuffer.Play( 0, BufferPlayFlags.Default );
			}
				
			catch
			{
				GameClasses.Utils.PlaySound( @"..\..\NextLevel.WAV" );
			}
		}

		/// <summary>
		/// Determines whether an object intersects any wall.
		/// </summary>
		public bool CheckWallCollision(GameClasses.AnimatedImage obj)
		{
			foreach (GameClasses.Wall wall in walls)
			{
				if (wall.Intersects(obj))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Check if the player collided with a target.
		/// </summary>
		public bool CheckTargetsCollision (GameClasses.Player player, GameClasses.Player Targets) 
		{
			// The victim is the second argument when player is player1 and player1 otherwise;
			// MovePlayer passes a target first, so player1 is the victim of a touch.
			GameClasses.Player victim = (player == player1) ? Targets : player1;
			if(player.Intersects(victim)) 
			{
				// Mark victim as dead, increment kill count of other player.
				PlayerCollided (victim, player);
				return true;  
			}else			
			return false;
		} 

		/// <summary>
		/// Check if a missile (or to process for Targets) has collided with a player.
		/// </summary>
		public bool  CheckMissileCollision (GameClasses.AnimatedImage missile)
		{
			for (int g = 0; g < NUM_TARGETS; g++)
			{
				// For a player missile each target is tried in turn; for a target missile the
				// victim is player1 every pass, so the loop just retries the same check up to
				// NUM_TARGETS times.
				GameClasses.Player target = (missile.owner == player1) ? Targets[g] : player1;	
				if (missile.isActive && missile.Intersects(target) && target.isActive)
				{
					// The owner is cast to Player, so a missile's owner must be a Player for a hit
					// to be scored.
					PlayerCollided (target, (GameClasses.Player)missile.owner);
					missile.isActive = false;
					return true;
				}
			}
			return false;
		}

		/// <summary> Update status of game when a player collides.
		/// </summary>
		public void  PlayerCollided (GameClasses.Player victim, GameClasses.Player source)
		{
			// Returning on an already dead victim stops one death from being counted or scored
			// twice.
			if (!victim.isActive)	return;
			victim.isActive = false;
			victim.direction = 0; // flip upside down
			// Play sound bite to indicate this action has taken place.
			GameClasses.Utils.PlaySound(@"..\..\Hit.wav");
			// A target death gives the source 10 points; a player1 death adds a death and gives no
			// points.
			if (player1 == victim)
				player1.deaths++;
			else
				source.score += 10;
			// The game ends on the fifth death of player1, the same limit used in MovePlayer.
			if (player1.deaths >= 5)
			{
				gameState.currentState = (GameClasses.GameState.State)GameClasses.GameState.State.GameOver;
				timer.Stop();
				Invalidate();									
			}
		}

		public void AsteroidCollided(GameClasses.AnimatedImage victim)
		{
			// Objects 12 pixels wide or narrower are rescaled to MISSILE_LIFE (50) pixels square;
			// wider ones are halved, e.g. 40 becomes 20.
			int size = (victim.imageWidth <= 12) ? MISSILE_LIFE : (victim.imageWidth / 2);
        
			victim.RescaleImage(size, size);
		}

		public void TargetsAI_Timer_Click(object sender, EventArgs e)
		{
			TargetsAI(Targets[0], Targets0Missiles);
			TargetsAI(Targets[1], Targets1Missiles);
			TargetsAI(Targets[2], Targets2Missiles);
			TargetsAI(Targets[3], Targets3Missiles);

			// If all targets are dead, go to next level !
			for(int i=0;i<NUM_TARGETS;i++)  
				if (Targets[i].isActive)  
					return;

			// Reached only when every target is inactive; the next layout and new targets follow
			// on the same tick.
			NextLevel();
		}

		public void TargetsAI(GameClasses.Player Targets, GameClasses.AnimatedImage[] TargetsMissiles)
		{
			Random rand = random;		// The shared random number generator.
			// t is 0 to 9: 0 to 4 (half the ticks) the target does nothing, 5 to 7 it dodges the
			// first active player missile, otherwise or with no missile it tracks the player, and
			// only at 9 may it fire.
			int t = rand.Next(10);
			if(t<5)
				return;
			if(t<8)	// Check if there's an incoming missile.
			{
				for (int i = 0; i < NUM_MISSILES; i++)
				{
					if (player1Missiles[i].isActive)
					{
						Evade(Targets, player1Missiles[i]);
						return;
					}
				}
			}
			// Targets stop chasing and firing while player1 is dead, but can still dodge in the
			// step above.
			if (!player1.isActive)		// If player1 player is dead, ...
				return;			

			// Track only moves the target on about 4 in 10 calls, so targets close in slowly.
			Track(Targets);				// Move towards the player object.
			if(t < 9) 
				return;					// Delay missile firing.

			// Get odds to start firing at player1.
			if((Targets.imagePosX > player1.imageOffsetX) && 
				(Targets.imagePosY < player1.imagePosY) &&
				((player1.imagePosX - Targets.imagePosY) == (-1 * (player1.imagePosY - Targets.imagePosY))))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX < player1.imagePosX) &&
				(Targets.imagePosY >=  player1.imagePosY - 10) && 
				(Targets.imagePosY <= player1.imagePosY  + 10))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX < player1.imagePosX) &&
				(Targets.imagePosY <  player1.imagePosY ) &&
				((player1.imagePosX - Targets.imagePosY) == (player1.imagePosY - Targets.imagePosY)))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX >= player1.imagePosX - 10) && 
				(Targets.imagePosX <= player1.imagePosX + 10) &&
				(Targets.imagePosY >  player1.imagePosY ))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX >=  player1.imagePosX - 10) && 
				(Targets.imagePosX <= player1.imagePosX + 10) &&
				(Targets.imagePosY <  player1.imagePosY ))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX >  player1.imagePosX ) &&
				(Targets.imagePosY >  player1.imagePosY ) &&
				((player1.imagePosX - Targets.imagePosY) == (player1.imagePosY - Targets.imagePosY)))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX >  player1.imagePosX ) &&
				(Targets.imagePosY >= Targets.imagePosY - 10 ) && 
				(Targets.imagePosY <= player1.imagePosY  + 10))
				FireMissile(Targets, TargetsMissiles);
			else if((Targets.imagePosX >  player1.imagePosX) &&
				(Targets.imagePosY < player1.imagePosY) &&
				((player1.imagePosX - Targets.imagePosY) == (-1 * (player1.imagePosY - Targets.imagePosY))))
				FireMissile(Targets, TargetsMissiles);
		}

		/// <sumary>
		/// This function attempts to find the player and always gets closer
		/// two the player by moving in directions that decrease the distance
		/// between the individual player and the player1 player.
		/// </sumary>
		public void Track(GameClasses.Player Targets)
		{
			// Directions run 1 to 8 round the compass, with 0 left when the target stands on the
			// player, in which case it still may move with direction 0.
			int dir = 0;
			if ((Targets.imagePosX > player1.imagePosX) &&
				(Targets.imagePosY > player1.imagePosY)) 
			{
				dir = 7;
			}
			else if((Targets.imagePosX > player1.imagePosX) &&
				(Targets.imagePosY < player1.imagePosY))
			{
				dir = 1;
			}
			else if((Targets.imagePosX < player1.imagePosX) &&
				(Targets.imagePosY > player1.imagePosY))
			{
				dir = 5;
			}
			else if((Targets.imagePosX < player1.imagePosX) &&
				(Targets.imagePosY < player1.imagePosY))
			{
				dir = 3;
			}
			else if(Targets.imagePosX > player1.imagePosX)
			{
				dir = 8;
			}
			else if(Targets.imagePosX < player1.imagePosX)
			{
				dir = 4;
			}
			else if(Targets.imagePosY > player1.imagePosY)
			{
				dir = 6;
			}
			else if(Targets.imagePosY < player1.imagePosY)
			{
				dir = 2;
			}
			Random rand = random;
			// Next(10) > 5 is true for 6 to 9, so the target moves on 4 in 10 calls.
			if(rand.Next(10) > 5)
				MovePlayer(Targets, dir);
		}

		/// <sumary>
		/// This function attempts to get out of the way of an incoming missile
		/// by moving sideways to the missile's direction of travel.
		/// </sumary>
		public void Evade(GameClasses.Player Targets, GameClasses.AnimatedImage inbound)
		{
			int dir = 0;
			// The target only dodges when the missile is heading toward it and then side-steps
			// across the missile's line; any other direction leaves dir at 0 and nothing happens.
			switch(inbound.direction)
			{
				case 2: // Incoming missile is heading north.
					if(Targets.imagePosY > inbound.imagePosY) 
					{
						if(Targets.imagePosX > inbound.imagePosX)
							dir = 4;
						else
							dir = 8;
					}
					break;
				case 8: // Incoming missile is heading east.
					if(Targets.imagePosX < inbound.imagePosX) 
					{
						if(Targets.imagePosY <= inbound.imagePosY)
							dir = 6;
						else
							dir = 2;
					}
					break;
				case 4: // Incoming missile is heading west.
					if(Targets.imagePosX > inbound.imagePosX) 
					{
						if(Targets.imagePosY <= inbound.imagePosY)
							dir = 6;
						else
							dir = 2;
					}
					break;
				case 6: // Incoming missile is heading south.
					if(Targets.imagePosY < inbound.imagePosY) 
					{
						if(Targets.imagePosX > inbound.imagePosX)
							dir = 4;
						else
							dir = 8;
					}
					break;
			}
			if(dir > 0)
			{
				Random rand = random;
				if(rand.Next(10) > 5)
				{
					Targets.direction = dir;
					// The dodge moves the target without the wall check in MovePlayer, so a
					// dodging target never dies on a wall.
					Targets.Animate();
				}
			}
		}

		/// <summary>
		/// This function is invoked every time the game tick occurs by the OnPaint 
		/// event handler override whick is tied to the timer tick event.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Designed to set the background color to balck.
			device.Clear(ClearFlags.Target, Color.Black, 0f, 0);

			if (gameState.currentState == (GameClasses.GameState.State)GameClasses.GameState.State.GameOver)
			{
				Brush b = Brushes.Yellow;
				Graphics g = e.Graphics;
				System.Drawing.Font f = new System.Drawing.Font("Algerian", 24);
				System.Drawing.Font f2 = new System.Drawing.Font("Algerian", 18);
				// The black fill happens only on the first game-over paint; the clear flag is
				// never reset, so later game-over screens draw text over what is already there.
				if(!clear)
				{
					g.FillRectangle(Brushes.Black, 0, 0, this.Size.Width, this.Size.Height);
					clear = true;
				}
				g.DrawString("C# and Game Programming", f, b, 50, 25);
				g.DrawString("DirectX Edition", f, b, 225, 125);
				g.DrawString("By Jordan Example", f2, b, 50, 350);
				f.Dispose();
				f2.Dispose();

			} else
			{
	
				device.BeginScene();

				// The left number shows the higher of the stored best and the current score; the
				// right one always shows the current score.
				if (HighScore > player1.score)
				Fonts3D.DrawText(HighScore.ToString(), new Rectangle(100, SCALE, 0, 0), DrawTextFormat.NoClip, Color.Yellow);
				else Fonts3D.DrawText(player1.score.ToString(), new Rectangle(100, SCALE, 0, 0), DrawTextFormat.NoClip, Color.Yellow);

				Fonts3D.DrawText(player1.score.ToString(), new Rectangle(400, SCALE, 0, 0), DrawTextFormat.NoClip, Color.Yellow);

				// Draw Walls one quad at a time.

				Rectangle[] walsClear = new Rectangle[24];
				int index = 0;
				foreach (GameClasses.Wall w in walls)
				{
					walsClear[index] = w.getRectangle();
					index++;
				}
				// Clearing the wall rectangles to red draws the walls directly into the back
				// buffer, without textures.
				device.Clear( ClearFlags.Target, Color.Red, 0f, 0, walsClear);

				// Ready to start drawing game objects. Draw each individually.
				// Object include the players ship and it's objects, Targets ship
				// and it's missiles.

				if (player1.isActive)	// Only attempt to draw the player1 player if the player is alive.
					sprite.Draw(player1Texture[player1.direction],						
						new Rectangle(0, 5, 60, 65),
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(player1.imagePosX, player1.imagePosY), 
						Color.White);

				// Descend through the status of each missile (player's ship only has two)
				if (player1Missiles[0].isActive)	// Only attempot to draw missiels if they are active.
					sprite.Draw(player1_1MissilesTexture[player1Missiles[0].direction],						
						new Rectangle(0, 15, 60, MISSILE_LIFE),
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(player1Missiles[0].imagePosX, player1Missiles[0].imagePosY), 
						Color.White);
				// Draw this missile if it's the active type.
				if (player1Missiles[1].isActive)	// Only attempot to draw missiels if they are active.
					sprite.Draw(player1_2MissilesTexture[player1Missiles[1].direction],						
						new Rectangle(0, 15, 60, MISSILE_LIFE),
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(player1Missiles[1].imagePosX, player1Missiles[1].imagePosY), 
						Color.White);

				// Draw the status of each target as well.
				// First target type.
				if (Targets[0].isActive)
					sprite.Draw(TargetTexture[0],						
						new Rectangle(0, 0, 80, 130),
						new Microsoft.DirectX.Vector2(0.5f, 0.3f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(Targets[0].imagePosX, Targets[0].imagePosY), 
						Color.White);
				// Second target type.
				if (Targets[1].isActive)
					sprite.Draw(TargetTexture[1],						
						new Rectangle(0, 0, 70, 90),
						new Microsoft.DirectX.Vector2(0.5f, 0.4f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(Targets[1].imagePosX, Targets[1].imagePosY), 
						Color.White);
				// Third target type.
				if (Targets[2].isActive)
					sprite.Draw(TargetTexture[2],						
						new Rectangle(0, 0, 70, 130),
						new Microsoft.DirectX.Vector2(0.5f, 0.3f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(Targets[2].imagePosX, Targets[2].imagePosY), 
						Color.White);
				// Fourth target type.
				if (Targets[3].isActive)
					sprite.Draw(TargetTexture[3],						
						new Rectangle(0, 0, 75, 70),
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
						0, 
						new Microsoft.DirectX.Vector2(Targets[3].imagePosX, Targets[3].imagePosY), 
						Color.White);
	
				// Descend through the status of each missile (Target's ship only has two)
				for(int i=0;i<NUM_MISSILES;i++)
				{
					// Target[0] Missiles.
					if (Targets0Missiles[i].isActive)
						sprite.Draw(Target0MissilesTexture[i],						
							new Rectangle(5, 0, 55, 55),
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							0, 
							new Microsoft.DirectX.Vector2(Targets0Missiles[i].imagePosX, Targets0Missiles[i].imagePosY), 
							Color.White);

					// Target[1] Missiles.
					if (Targets1Missiles[i].isActive)
						sprite.Draw(Target1MissilesTexture[i],						
							new Rectangle(5, 0, 55, 55),
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							0, 
							new Microsoft.DirectX.Vector2(Targets1Missiles[i].imagePosX, Targets1Missiles[i].imagePosY), 
							Color.White);

					// Target[2] Missiles.
					if (Targets2Missiles[i].isActive)
						sprite.Draw(Target2MissilesTexture[i],						
							new Rectangle(5, 0, 55, 55),
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							0, 
							new Microsoft.DirectX.Vector2(Targets2Missiles[i].imagePosX, Targets2Missiles[i].imagePosY), 
							Color.White);

					// Target[3] Missiles.
					if (Targets3Missiles[i].isActive)
						sprite.Draw(Target3MissilesTexture[i],						
							new Rectangle(5, 0, 55, 55),
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							new Microsoft.DirectX.Vector2(0.5f, 0.5f), 
							0, 
							new Microsoft.DirectX.Vector2(Targets3Missiles[i].imagePosX, Targets3Missiles[i].imagePosY), 
							Color.White);
				}


				device.EndScene();
				// Timing for each object has been determined and the back buffer is now ready to 
				// replace the current front buffer (the old screen). Present it now.
				device.Present();
			}
		}

		/// <summary>
		/// Poles the keyboard for player input
		/// </summary>
		private void Keyboard_Tick(object sender, EventArgs e)
		{
		    // Create the device on the first tick
			if (keyboard == null)
				keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
			// Set some properties like BufferSize of device.
			keyboard.Properties.BufferSize = 8;

			// Acquire the device
			keyboard.Acquire();

			KeyboardState kbstate;
			kbstate = keyboard.GetCurrentKeyboardState();
			// Scans every DirectInput key code, so several held keys each act in the same tick,
			// e.g. two movement keys move the ship twice.
			for (Key i = (Key)0x01; i <= (Key)0xed; i++)
			{
				if ((kbstate[i] == true) && (i == Key.NumPad8)) 
					MovePlayer( player1, 6);	// Player moves down.
				else if ((kbstate[i] == true) && (i == Key.NumPad7))
					MovePlayer( player1, 7);	// Player moves down left.
				else if ((kbstate[i] == true) && (i == Key.NumPad9))
					MovePlayer( player1, 5);	// Player moves down right.
				else if ((kbstate[i] == true) && (i == Key.NumPad4))
					MovePlayer( player1, 8);	// Player moves left.
				else if ((kbstate[i] == true) && (i == Key.NumPad6))
					MovePlayer( player1, 4);	// Player moves right.
				else if ((kbstate[i] == true) && (i == Key.NumPad2)) 
					MovePlayer( player1, 2);	// Player moves up.
				else if ((kbstate[i] == true) && (i == Key.NumPad1)) 
					MovePlayer( player1, 1);	// Player moves up right.
				else if ((kbstate[i] == true) && (i == Key.NumPad3))
					MovePlayer( player1, 3);	// Player moves up left.
				else if ((kbstate[i] == true) && (i == Key.NumPad5))
				{
					// NumPad5 only acts while the ship is dead, placing it at a random spot facing
					// direction 8 with its score and deaths kept.
					if (!player1.isActive)		// This key brings a dead player back into the game !
					{
						Random rand = new Random();
						player1.imagePosX = rand.Next(ClientSize.Width);
						player1.imagePosY = rand.Next(ClientSize.Height);
						player1.direction = 8;
						player1.isActive = true;
					}
				} 
				else if ((kbstate[i] == true) && ((i == Key.Space) || (i == Key.NumPad0)))
				{
					FireMissile( player1, player1Missiles);	// Player missile.
				}
				else if ((kbstate[i] == true) && (i == Key.Escape))	// Player quits the game had presses the escape key.
					EndGame();				
			}
		// Repaints after each keyboard poll so input shows at once.
		Invalidate();
		}
		
		/// <summary>
		/// Poles the joystick for player input
		/// </summary>
		private void Joystick_Tick(object sender, EventArgs e)
		{
			// Enumerate devices.
			DeviceList dl =	Microsoft.DirectX.DirectInput.Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly);   
			
			// Only the first attached game controller is used, and the device made for it is kept
			// for later ticks.
			if (joystick == null)
			foreach (DeviceInstance di in dl) 
			{					
				//Create the device
				joystick = new Microsoft.DirectX.DirectInput.Device(di.InstanceGuid);
				break;
			}
			
			if (joystick == null)
			{
				return;
			}

			// The device is set up, ranged to -1000..1000 and acquired on every tick.
			joystick.SetDataFormat(DeviceDataFormat.Joystick);			
			// Enumerate all the objects on the device
			foreach (DeviceObjectInstance doi in joystick.Objects) 
			{
				// For axes that are returned, set the DIPROP_RANGE property for the
				// enumerated axis in order to scale min/max values.
				if ((doi.ObjectId & (int)DeviceObjectTypeFlags.Axis) != 0) 
				{
					// Set the range for the axis
					joystick.Properties.SetRange(ParameterHow.ById, doi.ObjectId, new InputRange(-1000, 1000));
				}
			}

			//
			// Set the cooperative level to let DInput know how this device should
			// interact with the system and with other DInput applications.
			//
			joystick.SetCooperativeLevel(this, CooperativeLevelFlags.NonExclusive |
				CooperativeLevelFlags.Background);				

			// Set the Axis Mode to absolute for the joystick.
			joystick.Properties.AxisModeAbsolute = true;

			// Acquire the device.
			joystick.Acquire();			

			// Poll the device.
			joystick.Poll();
	
			JState = joystick.CurrentJoystickState;

			// Only respond to player movement if the player is alive.
			if (player1.isActive) 
			{
     
				// Depending upon the ranges of JState.X and JState.Y 
				// (which are updated above) you can determine if the current
				// position will result in player movement.

				if (JState.X < -400)
				{
					// With axes ranged -1000..1000, X below -400 means left and above 500 means
					// right; Y below -500 means up and above 600 means down; values between give
					// no move on that axis.
					if (JState.Y < -500)
						MovePlayer(player1, 7);	// Player moves left up.
					else if (JState.Y > 600)
						MovePlayer(player1, 1);	// Player moves left down.
					else
						MovePlayer(player1, 8);	// Player moves left.
				} else if (JState.X > 500)
				{
					if (JState.Y < -500)
						MovePlayer(player1, 5);	// Player moves right up.
					else if (JState.Y > 600)
						MovePlayer(player1, 3);	// Player moves right down.
					else
						MovePlayer(player1, 4);	// Player moves right.
				} else if (JState.Y < -500)
					MovePlayer(player1, 6);	// Player moves up.
				else if (JState.Y > 600)
					MovePlayer(player1, 2);	// Player moves down.
			}
			byte[] buttons = JState.GetButtons();

			foreach (byte b in buttons)
			{
				// The high bit of a DirectInput button byte marks a pressed button.
				if ((b & 0x80) != 0)			// Illustrates button pressed logic.
				{
					if (player1.isActive)	// Player must be active to launch missiles.
					{
						FireMissile(player1, player1Missiles);	// Player missle.
						break;		// Done for any button specified for missile launching.
					}
					else if(!player1.isActive)	// Player must be dead to start a new game.
					{
						Random rand = new Random();
						player1.imagePosX = rand.Next(ClientSize.Width);
						player1.imagePosY = rand.Next(ClientSize.Height);
						player1.isActive = true;
						player1.direction = 8;
					}
					// Only the first pressed button acts: it fires while alive or respawns while
					// dead.
					break;
				}
			}
		}

		/// <summary>
		/// This function is invoked by the timer event handler and updates the status 
		/// of all player missiles as long as the 'game' status if running and not
		/// game_over. On the basis of the missiles' position and movement the missile
		/// status will be updated and the missile will be removed from the playing field
		/// or from the array of missiles.
		/// </summary>
		public void MoveMissile(GameClasses.TimedEvent e, Object obj)
		{   
			// Updates the status of all missiles based on missile direction.
			if (gameState.currentState == (GameClasses.GameState.State)GameClasses.GameState.State.GameOver)	// Only move missiles as long as the game is underway.
			{
				// Switching the event off at game over stops further missile callbacks until it is
				// reset by a new shot.
				e.isActive = false;
				return;
			}

			GameClasses.AnimatedImage missile = (GameClasses.AnimatedImage) obj;
			// A wall hit deactivates the missile but returns before the event itself is switched
			// off; the event is stopped on a later call by the inactive-missile check.
			if (CheckWallCollision (missile)) 
			{
				// Destroy missiles that hit wall.
				missile.isActive = false;
				return;
			}

			// Dead missile?
			if (!missile.isActive)
				e.isActive = false;

			// The missile moves currentSpeed steps per event, checking for hits after each step so
			// it cannot pass through a ship between frames, e.g. with DEFAULT_SPEED 5 there are
			// five checks per event.
			for (int i = 0; i < gameState.currentSpeed; i++) 
			{
				missile.Animate();
				CheckMissileCollision( missile);
			}

			// The missile's life ends when the event's tick counter runs down to 1 or below, even
			// if it has hit nothing.
			if (e.tickCounter <= 1) 
			{
				// Time expired: destroy missile
				missile.isActive = false;
			}
		}

		public void ScreenRefresh(GameClasses.TimedEvent e, Object obj)
		{
			Invalidate();
		}

		private void SinglePlayer_Click(object sender, System.EventArgs e)
		{
			// Choosing the menu item starts a one-player game, and choosing it again restarts one.
			gameState.currentMode = (GameClasses.GameState.Mode)GameClasses.GameState.Mode.OnePlayer;
			Setup();
		}
		public int LoadHighScore()
		{	
			StreamReader sr = null;
			string str = "";	   
			int score = 0;
			
			try
			{
				sr = new StreamReader(@".\HighScore.txt");
                
				// Reads four lines so str ends up holding the fourth, which is the score line
				// written by SaveHighScore after the title, the dashes and a blank line.
				for(int i=0; i < 4; i++)		// Strip out Header stuff for "HighScore.txt"
					str = sr.ReadLine();

				// The score is the text before the first tab on the fourth line, e.g.
				// "1250\t<time>" gives 1250. A short file, a missing tab or a non-number throws,
				// is logged, and leaves score at 0.
				score = int.Parse(str.Substring(0, str.IndexOf("\t")));	// Get the score 	
			} 
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			finally
			{
			// Make sure that file resource is freed, even if the operation fails.
				if (sr != null)
					sr.Close(); 
			}
			return score;
		}
		public void SaveHighScore(int score)
		{     
			StreamWriter sw = null;
			try
			{
				// Overwrites the file, so only one score is ever kept; the three lines before the
				// score must stay in step with the four-line read in LoadHighScore.
				sw = new StreamWriter(@".\HighScore.txt");
				sw.WriteLine("Ground Assault High Scores");
				sw.WriteLine("-----------------------");
				sw.WriteLine();
				// The score and timestamp are separated by a tab because LoadHighScore cuts the
				// score at the first tab.
				sw.WriteLine(score + "\t" + DateTime.Now);
				sw.Flush();
			} 
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			finally
			{
				// Make sure that file resource is freed, even if the operation fails.
				if (sw != null)
					sw.Close();
			}	   
		}

		public void ExitApplication() 
		{
			if (MessageBox.Show ("Are you sure you want to quit?",
				"End Game", MessageBoxButtons.YesNo) == DialogResult.Yes) 
				Application.Exit();
		}
		/// <summary>
		/// Shadows Control.Invalidate with a synchronous repaint: OnPaint runs immediately on a
		/// Graphics made from the window handle, so every caller (input ticks, ScreenRefresh, game
		/// over) draws on the spot instead of queuing a WM_PAINT.
		/// </summary>
		public void Invalidate() 
		{
			if (IsDisposed)
				return;
			using (Graphics g = Graphics.FromHwnd(this.Handle))
				OnPaint( new System.Windows.Forms.PaintEventArgs( g,
					new Rectangle(new Point(0, 0), this.Size) )  );			
		}

		private void GroundAssault_Load(object sender, System.EventArgs e)
		{
			// The input polls start when the form loads; their intervals are not set here, so the
			// Timer default applies.
			Joystick.Start();
			Keyboard.Start();
		}
	}
}
