/*
 * Runs a DirectX shooting game in a Windows Form. A formation of twenty targets sweeps sideways,
 * steps down when it reaches a side wall and drops bombs near the player, while the player moves
 * left or right and fires up to four rockets. A GameTimer drives named TimedEvents: "targets"
 * moves the formation, "refresh" repaints, and one "playerMissile"/"targetMissile" event per
 * projectile moves it. Two Forms timers poll the keyboard and joystick from Load onwards, but play
 * only starts when the menu item calls Setup. Frames are drawn into a DirectDraw back buffer and
 * flipped, and the high score persists in HighScore.txt.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectInput;
using System.IO;
using GameClasses;

namespace Games
{
    #region BattleWave class

	public class BattleWave : System.Windows.Forms.Form
	{
        /// <summary>
        /// Side length in pixels of each target; the starting grid uses twice this as its spacing,
        /// and the score text is drawn at this y.
        /// </summary>
        const int SCALE = 25;
        const string MEDIA_ROOT = ".\\media\\";
        const int DEFAULT_SPEED = 1;
        /// <summary>
        /// The "targets" event step is MAX_SPEED minus the current speed, never below 1, so a
        /// higher speed means a smaller step.
        /// </summary>
        const int MAX_SPEED = 10;
        /// <summary>
        /// Twenty targets form a grid of five columns and four rows, and each target owns the bomb
        /// slot with the same index.
        /// </summary>
        const int NUM_TARGETS = 20;
        /// <summary>
        /// At most four rockets can be in flight at once; FireMissile does nothing when all four
        /// slots are busy.
        /// </summary>
        const int NUM_MISSILES = 4;
        const int MISSILE_SPEED = 1;
        const int TIMER_BASE = 10;
        const int SCORE_TARGET = 10;
        /// <summary>
        /// The game ends on the death that brings player.deaths to this count.
        /// </summary>
        const int NUM_LIVES = 5;
        const int MISSILE_WIDTH = 5;
        const int MISSILE_HEIGHT = 10;

        /// <summary>
        /// The DirectDraw device that owns every surface below; its cooperative level is set
        /// against this form.
        /// </summary>
        private Microsoft.DirectX.DirectDraw.Device draw;
        private Surface primary;
        /// <summary>
        /// Back buffer attached to the primary surface; OnPaint draws only here and then flips it
        /// to the screen.
        /// </summary>
        private Surface buffer;
        private Surface PlayerDraw;
        /// <summary>
        /// Reused by OnPaint for each sprite's target rectangle on the back buffer.
        /// </summary>
        Rectangle destination;

        private Microsoft.DirectX.DirectSound.Device sound;
        /// <summary>
        /// Replaced with a new SecondaryBuffer for every sound played, so only the most recent
        /// sound stays referenced here.
        /// </summary>
        private SecondaryBuffer SoundBuffer;

        //Keyboard and Joystick
        private Microsoft.DirectX.DirectInput.Device keyboard;
        private Microsoft.DirectX.DirectInput.Device joystick;
        /// <summary>
        /// Holds the state read by the last joystick poll.
        /// </summary>
        public JoystickState JState;

        private System.Windows.Forms.Timer Joystick;
        private System.Windows.Forms.Timer Keyboard;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.ComponentModel.Container components = null;

        GameState gameState = new GameState();

        Player player = new Player(MEDIA_ROOT + "GUS.bmp", 6);
        AnimatedImage[] playerMissiles = new AnimatedImage[NUM_MISSILES];
        /// <summary>
        /// Entry i holds the bitmap drawn for playerMissiles[i]; the three sprite arrays and their
        /// surface arrays pair up by index.
        /// </summary>
        Surface[] PlayerMissilesDraw = new Surface[NUM_MISSILES];
        
        AnimatedImage[] targets = new AnimatedImage[NUM_TARGETS];
        Surface[] TargetDraw = new Surface[NUM_TARGETS];
        
        /// <summary>
        /// Bomb i belongs to target i: FireBomb(i) launches it from that target's position, so a
        /// target has at most one bomb falling.
        /// </summary>
        AnimatedImage[] targetMissiles = new AnimatedImage[NUM_TARGETS];
        Surface[] TargetMissilesDraw = new Surface[NUM_TARGETS];
        
        GameTimer timer = new GameTimer(TIMER_BASE);

        /// <summary>
        /// Shown on screen and compared with player.score by Setup and EndGame to decide whether to
        /// write the score file.
        /// </summary>
        int HighScore;

        public BattleWave()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // DirectDraw, through this form
            draw = new Microsoft.DirectX.DirectDraw.Device();
            // DirectDraw must be bound to the window before CreateSurfaces builds the flipping
            // primary surface.
            draw.SetCooperativeLevel(this, Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
            CreateSurfaces();

            // DirectSound
            sound = new Microsoft.DirectX.DirectSound.Device();
            sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

            // Keeps the player inside the form's client area; the constructor sets the client size
            // to 600 by 400 before this line runs.
            player.constraintBox = this.ClientRectangle;

            for (int i = 0; i < NUM_MISSILES; i++)
            {
                playerMissiles[i] = new AnimatedImage();
                playerMissiles[i].RescaleImage(MISSILE_WIDTH, MISSILE_HEIGHT);
                playerMissiles[i].constraintBox = this.ClientRectangle;
                // Each rocket gets its own MoveMissile event, registered inactive with the rocket
                // as its payload; FireMissile finds it again by the name "playerMissile" plus the
                // index and turns it on.
                TimedEvent missileEvent = new TimedEvent(new TickHandler(MoveMissile));
                missileEvent.payload = playerMissiles[i];
                timer.addEvent(missileEvent, 0, "playerMissile" + i);
            }

            for (int i = 0; i < NUM_TARGETS; i++)
            {
                // The formation starts sweeping to the right.
                targets[i] = new AnimatedImage();
                targets[i].RescaleImage(SCALE, SCALE);
                targets[i].constraintBox = this.ClientRectangle;
                // Only the starting direction is set here; MoveTargets later gives every target
                // the same direction, so targets[0] speaks for the whole formation.
                targets[i].direction = Direction.Right;

                targetMissiles[i] = new AnimatedImage();
                targetMissiles[i].RescaleImage(MISSILE_WIDTH, MISSILE_HEIGHT);
                targetMissiles[i].constraintBox = this.ClientRectangle;
                TimedEvent bombEvent = new TimedEvent(new TickHandler(MoveBomb));
                bombEvent.payload = targetMissiles[i];
                // Bomb events start inactive and are switched on by name in FireBomb.
                timer.addEvent(bombEvent, 0, "targetMissile" + i);
            }

            TimedEvent targetsEvent = new TimedEvent(new TickHandler(MoveTargets));
            targetsEvent.isActive = true;
            // Starts at step 9, but Setup calls NextLevel, which raises the speed to 2 and sets
            // the step to 8 before play begins.
            timer.addEvent(targetsEvent, MAX_SPEED - DEFAULT_SPEED, "targets");

            TimedEvent refreshEvent = new TimedEvent(new TickHandler(ScreenRefresh));
            refreshEvent.isActive = true;
            // Step 0 on the refresh event, with a repaint on each firing.
            timer.addEvent(refreshEvent, 0, "refresh");
        }

		[STAThread]
		static void Main() 
		{
			Application.Run(new BattleWave());
		}

        /// <summary>
        /// Creates a flipping primary surface with one back buffer, then loads every sprite bitmap
        /// from the media folder. Only a missing file shows a message; any other failure exits
        /// without a message.
        /// </summary>
        private void CreateSurfaces()
        {
            SurfaceDescription surfaceDescription = new SurfaceDescription();

            surfaceDescription.SurfaceCaps.PrimarySurface = true;
            surfaceDescription.SurfaceCaps.Flip = true;
            surfaceDescription.SurfaceCaps.Complex = true;
            surfaceDescription.BackBufferCount = 1;

            primary = new Surface(surfaceDescription, this.draw);
            SurfaceCaps surfaceCaps = new SurfaceCaps();

            surfaceCaps.BackBuffer = true;
            buffer = primary.GetAttachedSurface(surfaceCaps);

            // Cleared so the bitmaps below load as plain off-screen surfaces rather than with the
            // primary-surface caps set above.
            surfaceDescription.Clear();
            try
            {
                for (int i = 0; i < NUM_TARGETS; i++)
                    TargetDraw[i] = new Surface(MEDIA_ROOT + "Target" + i.ToString() + ".bmp", 
                                                surfaceDescription, 
                                                this.draw);

                // Only Bomb0 to Bomb4 exist as images; each is loaded into four slots, so bomb j
                // shows Bomb(j % 5). For example, slots 2, 7, 12 and 17 all show Bomb2.
                for (int i = 0; i < 5; i++)
                {
                    TargetMissilesDraw[i] = new Surface(MEDIA_ROOT + "Bomb" + i.ToString() + ".bmp",
                                                        surfaceDescription,
                                                        this.draw);
                    TargetMissilesDraw[i + 5] = new Surface(MEDIA_ROOT + "Bomb" + i.ToString() + ".bmp",
                                                            surfaceDescription,
                                                            this.draw);
                    TargetMissilesDraw[i + 10] = new Surface(MEDIA_ROOT + "Bomb" + i.ToString() + ".bmp",
                                                             surfaceDescription,
                                                             this.draw);
                    TargetMissilesDraw[i + 15] = new Surface(MEDIA_ROOT + "Bomb" + i.ToString() + ".bmp",
                                                             surfaceDescription,
                                                             this.draw);
                }

                for (int i = 0; i < 4; i++)
                    PlayerMissilesDraw[i] = new Surface(MEDIA_ROOT + "Rocket" + i.ToString() + ".bmp",
                                                        surfaceDescription,
                                                        this.draw);

                PlayerDraw = new Surface(MEDIA_ROOT + "GUS.bmp", surfaceDescription, this.draw);
            }
            catch (FileNotFoundException e)
            {
                MessageBox.Show("Please check that the following file exists:\n\n" +
                                e.Message +
                                "\n\nCorrect the file referenced in the config file.",
                                "File Not Found!");
                Application.Exit();
            }
            catch
            {
                Application.Exit();
            }

        }


        /// <summary>
        /// Starts or restarts a game from the menu: resets the player and state, settles the high
        /// score, starts the game timer and lays out the first level.
        /// </summary>
        public void Setup()
        {
            gameState.currentState = GameState.State.GAME_PLAY;
            gameState.currentSpeed = DEFAULT_SPEED;

            player.imagePosX = 300;
            player.imagePosY = 375;

            // The last game's score is saved before the file is read back, so a score that beat
            // the old record becomes the loaded high score; the max check below covers a failed
            // save or load.
            if (player.score > HighScore)
                SaveHighScore(player.score);

            HighScore = LoadHighScore();
            if (HighScore < player.score)
                HighScore = player.score;
            // Score and deaths are cleared only after the high-score check has used the old score.
            player.score = 0;
            player.deaths = 0;
            player.isActive = true;
            player.direction = 6;
            
            timer.Start();

            Cursor.Hide();
            NextLevel();
        }

        #region Windows Form Code

		private void InitializeComponent()
		{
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
            this.menuItem1.Text = "Battle Wave";
            this.menuItem1.Click += new System.EventHandler(this.SinglePlayer_Click);
            // 
            // BattleWave
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Menu = this.mainMenu1;
            this.Name = "BattleWave";
            this.Text = "Battle Wave";
            this.Load += new System.EventHandler(this.BattleWave_Load);

            this.Joystick = new System.Windows.Forms.Timer(this.components);
            this.Joystick.Tick += new System.EventHandler(this.Joystick_Tick);
            this.Keyboard = new System.Windows.Forms.Timer(this.components);
            this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
        }
		#endregion

        #region Movement and collision

        /// <summary>
        /// Raises the speed, shortens the "targets" step and puts all twenty targets back in their
        /// starting grid. It runs from Setup and whenever CheckMissileCollision finds the last
        /// target destroyed. It does nothing unless the game is in GAME_PLAY.
        /// </summary>
        private void NextLevel()
        {
            if (gameState.currentState != GameState.State.GAME_PLAY)
                return;

            gameState.currentSpeed++;
            // Speed 2 gives step 8 and speed 9 gives step 1; from speed 10 on, the step stays at
            // 1.
            timer.ChangeStep("targets", 
                             gameState.currentSpeed < MAX_SPEED ? MAX_SPEED - gameState.currentSpeed : 1);

            for (int i = 0; i < NUM_MISSILES; i++)
                playerMissiles[i].isActive = false;

            for (int i = 0; i < NUM_TARGETS; i++)
            {
                targets[i].isActive = true;
                targetMissiles[i].isActive = false;
                // Columns fall at x = 50 to 250 and rows at y = 60, 110, 160, 210. For example, i
                // = 7 gives x = (2+1)*50 = 150 and y = (1+1)*50+10 = 110. The formation's
                // direction is not reset here.
                targets[i].imagePosX = (i % 5 + 1) * SCALE * 2;
                targets[i].imagePosY = (i / 5 + 1) * SCALE * 2 + 10;
            }
            try
            {
                SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "NextLevel.wav", sound);
                SoundBuffer.Play(0, BufferPlayFlags.Default);
            }
            catch
            {
                // When DirectSound cannot load or play the wave file, Utils.PlaySound is tried
                // instead; every sound in this class uses the same fallback.
                Utils.PlaySound(MEDIA_ROOT + "NextLevel.WAV");
            }
        }

        /// <summary>
        /// Launches a rocket from the player's position into the first free slot, enabling that
        /// slot's timer event. It does nothing while the player is inactive after a hit or when all
        /// four rockets are flying.
        /// </summary>
        private void FireMissile()
        {
            if (!player.isActive)
                return;
            for (int i = 0; i < NUM_MISSILES; i++)
                if (!playerMissiles[i].isActive)
                {
                    playerMissiles[i].isActive = true;
                    playerMissiles[i].direction = 6;
                    playerMissiles[i].imagePosX = player.imagePosX;
                    playerMissiles[i].imagePosY = player.imagePosY;
                    TimedEvent e = timer.getEvent("playerMissile" + i);
                    e.isActive = true;
                    try
                    {
                        SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Fire.wav", sound);
                        SoundBuffer.Play(0, BufferPlayFlags.Default);
                    }
                    catch
                    {
                        Utils.PlaySound(MEDIA_ROOT + "Fire.WAV");
                    }
                    // Stops after one launch, so each call fires at most one rocket.
                    break;
                }
        }

        /// <summary>
        /// Drops target index's bomb from the target's position, but only if the target is alive,
        /// the player is active and that target has no bomb already falling.
        /// </summary>
        private void FireBomb(int index)
        {
            if (!targets[index].isActive || !player.isActive)
                return;
            if (!targetMissiles[index].isActive)
            {
                targetMissiles[index].isActive = true;
                targetMissiles[index].direction = Direction.Down;
                targetMissiles[index].imagePosX = targets[index].imagePosX;
                targetMissiles[index].imagePosY = targets[index].imagePosY;
                TimedEvent e = timer.getEvent("targetMissile" + index);
                e.isActive = true;
                try
                {
                    SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Fire.wav", sound);
                    SoundBuffer.Play(0, BufferPlayFlags.Default);
                }
                catch
                {
                    Utils.PlaySound(MEDIA_ROOT + "Fire.WAV");
                }
            }
        }
        /// <summary>
        /// Records GAME_OVER, saves a beaten high score, stops the game timer, draws one last
        /// frame, shows the cursor and closes the application.
        /// </summary>
        public void EndGame()
        {
            gameState.currentState = GameState.State.GAME_OVER;
            if (player.score > HighScore)
                SaveHighScore(player.score);
            timer.Stop();
            Invalidate();
            Cursor.Show();
            Application.Exit();
        }

        /// <summary>
        /// Tests the rocket against each live target in index order and destroys only the first one
        /// it touches. When that was the last live target, the next level starts at once. A true
        /// result tells MoveMissile to switch off the rocket's event.
        /// </summary>
        public bool CheckMissileCollision(AnimatedImage missile)
        {
            for (int i = 0; i < NUM_TARGETS; i++)
                // Requires that the target be active to collide.
                if (targets[i].isActive && missile.Intersects(targets[i]))
                    // Collision detected
                {
                    TargetCollided(targets[i]);
                    missile.isActive = false;
                    if (!TargetsExist())
                        NextLevel();
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Hits are tested even while the player is inactive; the bomb is still used up, but
        /// PlayerCollided then counts no death.
        /// </summary>
        public bool CheckBombCollision(AnimatedImage bomb)
        {
            if (bomb.Intersects(player))
            {
                PlayerCollided();
                bomb.isActive = false;
                return true;
            }
            return false;
        }

        public void TargetCollided(AnimatedImage target)
        {
            target.isActive = false;
            player.score += SCORE_TARGET;
            try
            {
                SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
                SoundBuffer.Play(0, BufferPlayFlags.Default);
            }
            catch
            {
                Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
            }
        }

        /// <summary>
        /// Counts a death only for an active player, then leaves the player inactive until a key or
        /// joystick button reactivates it. While inactive, the player cannot fire and targets do
        /// not bomb.
        /// </summary>
        public void PlayerCollided()
        {
            if (player.isActive)
            {
                try
                {
                    SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
                    SoundBuffer.Play(0, BufferPlayFlags.Default);
                }
                catch
                {
                    Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
                }

                // The fifth death ends the game before the player is marked inactive.
                if (++player.deaths >= NUM_LIVES)
                    EndGame();
                player.isActive = false;
            }
        }

        /// <summary>
        /// Stops scanning at the first live target; returns false only when all twenty are
        /// destroyed.
        /// </summary>
        public bool TargetsExist()
        {
            int count = 0;
            bool found = false;
            while (count < NUM_TARGETS && !found)
                found = targets[count++].isActive;
            return found;
        }

        /// <summary>
        /// Polls the keyboard on each Forms timer tick and applies at most one move or fire per
        /// tick. The device is created on first use and re-acquired each tick.
        /// </summary>
        private void Keyboard_Tick(object sender, EventArgs e)
        {
            // Turns off exceptions from DirectX calls for the rest of the run, so failing device
            // calls do not throw here.
            DirectXException.IgnoreExceptions();
            if (gameState.currentState == GameState.State.GAME_OVER)
                return;
            
            if (keyboard == null)
                keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
            keyboard.Properties.BufferSize = 8;
            keyboard.Acquire();

            KeyboardState state = keyboard.GetCurrentKeyboardState();
            // Keys are visited in DirectInput scan-code order: Escape, then Space, then NumPad0,
            // then LeftArrow and RightArrow. Holding Space with an arrow therefore fires and skips
            // the move, because the loop breaks at Space first.
            for (Key k = Key.Escape; (int)k <= (int)Key.MediaSelect; k++)
            {
                // Any held key in the range brings a hit player back to active before the key's
                // own action.
                if (state[k])
                    player.isActive = true;
                if (state[k])
                    if (k == Key.LeftArrow || k == Key.LeftArrow)
                    {
                        player.direction = Direction.Left;
                        player.Animate();
                        player.ConstrainToBox();
                        break;
                    }
                if (state[k])
                    if (k == Key.RightArrow || k == Key.RightArrow)
                    {
                        player.direction = Direction.Right;
                        player.Animate();
                        player.ConstrainToBox();
                        break;
                    }
                if (state[k])
                    if (k == Key.Space || k == Key.NumPad0)
                    {
                        FireMissile();
                        break;
                    }
                if (state[k] && k == Key.Escape)
                    Application.Exit();
            }
            // Repaints only when at least one of the four rocket slots is idle.
            for (int i = 0; i < NUM_MISSILES; i++)
                if (!playerMissiles[i].isActive)
                {
                    Invalidate();
                    break;
                }
        }

        /// <summary>
        /// Uses the first attached game controller, if one exists, to move the player and fire. The
        /// device is found once, then reconfigured, acquired and polled on every tick.
        /// </summary>
        private void Joystick_Tick(object sender, EventArgs e)
        {
            DirectXException.IgnoreExceptions();
            if (gameState.currentState == GameState.State.GAME_OVER)
                return;

            if (joystick == null)
            foreach (DeviceInstance device in Manager.GetDevices(DeviceClass.GameControl,
                EnumDevicesFlags.AttachedOnly))
            {
                joystick = new Microsoft.DirectX.DirectInput.Device(device.InstanceGuid);
                break;
            }

            if (joystick == null)
                return;

            joystick.SetDataFormat(DeviceDataFormat.Joystick);

            // Gives every axis a range of -1000 to +1000, which the thresholds below assume.
            foreach (DeviceObjectInstance d in joystick.Objects)
                if ((d.ObjectId & (int)DeviceObjectTypeFlags.Axis) != 0)
                    joystick.Properties.SetRange(ParameterHow.Id, d.ObjectId,
                        new InputRange(-1000, +1000));

            joystick.Acquire();
            joystick.Poll();
            JState = joystick.CurrentJoystickState;

            // The direction is cleared each tick, so the player moves only while the stick is
            // pushed.
            player.direction = Direction.Null;
            bool pressed = false;
            // The dead zone is uneven: X below -400 moves left and X above 500 moves right. For
            // example, X = 450 and X = -300 both leave the player still.
            if (-400 > JState.X)
            {
                player.direction = Direction.Left;
                pressed = true;
            }
            else if (500 < JState.X)
            {
                player.direction = Direction.Right;
                pressed = true;
            }

            if (pressed)
            {
                // Three animation steps per tick make stick movement faster than a single keyboard
                // step.
                for (int j = 0; j < 3; j++)
                {
                    player.Animate();
                    player.ConstrainToBox();
                }
                Invalidate();
            }

            byte[] buttons = JState.GetButtons();
            // A button counts as pressed when its high bit (0x80) is set, as DirectInput reports
            // it. Each pressed button can fire one rocket or revive an inactive player.
            foreach (byte b in buttons)
                if ((b & 0x80) > 0)
                    for (int i = 0; i < NUM_MISSILES; i++)
                    {
                        if (!playerMissiles[i].isActive && player.isActive)
                        {
                            FireMissile();
                            break;
                        }
                        if (!player.isActive)
                        {
                            player.isActive = true;
                            break;
                        }
                    }
        }

        /// <summary>
        /// Timer callback for one rocket, passed in obj. It moves the rocket one step and then
        /// retires it when it leaves the play area or hits a target. Once the game is over or the
        /// rocket is inactive, the event turns itself off.
        /// </summary>
        public void MoveMissile(TimedEvent e, object obj)
        {
            if (gameState.currentState == GameState.State.GAME_OVER)
            {
                e.isActive = false;
                return;
            }
            AnimatedImage gs = (AnimatedImage) obj;
            if (!gs.isActive)
            {
                e.isActive = false;
                return;
            }
            gs.Animate();
            // Deactivate the missile if it is out of the box
            if (gs.ConstrainToBox())
                {
                    gs.isActive = false;
                    e.isActive = false;
                }
            // If the missile collides with a target stop it.
            else if (CheckMissileCollision(gs))
                e.isActive = false;
        }
        /// <summary>
        /// Timer callback for one bomb; it mirrors MoveMissile but tests for a hit on the player
        /// instead of on targets.
        /// </summary>
        public void MoveBomb(TimedEvent e, object obj)
        {
            if (gameState.currentState == GameState.State.GAME_OVER)
            {
                e.isActive = false;
                return;
            }	
            AnimatedImage gs = (AnimatedImage) obj;
            if (!gs.isActive)
            {
                e.isActive = false;
                return;
            }
            gs.Animate();
            // Deactivate the bomb if it is out of the box
            if (gs.ConstrainToBox())
                {
                    gs.isActive = false;
                    e.isActive = false;
                }
            // If the bomb collides with the player stop it.
            else if (CheckBombCollision(gs))
                e.isActive = false;
        }

        /// <summary>
        /// Moves the whole formation once per "targets" event. A sideways sweep that reaches a side
        /// wall turns into one downward step, and the following tick turns the formation back
        /// toward the centre.
        /// </summary>
        public void MoveTargets(TimedEvent e, object obj)
        {
            if (gameState.currentState == GameState.State.GAME_OVER)
            {
                e.isActive = false;
                return;
            }
            int girl_dir = 0;
            Random rand = new Random();
            // After a downward step, the formation heads right if targets[0] is in the left half
            // of the box and left otherwise; on a 600-wide box, x = 320 sends it left.
            if (targets[0].direction == Direction.Down)
                girl_dir = targets[0].imagePosX < targets[0].constraintBox.Width/2 ? Direction.Right : Direction.Left;
            else
            {
                for (int i = 0; i < NUM_TARGETS; i++)
                {
                    if (!targets[i].isActive)
                        continue;
                    // Check whether an active target has reached a side wall
                    if (targets[i].imagePosX <= targets[0].constraintBox.X ||
                        targets[i].imagePosX + targets[i].imageWidth >= targets[0].constraintBox.X + targets[0].constraintBox.Width)
                    {
                        // set change direction to vertical if a horizontal wall collision takes place
                        girl_dir = Direction.Down;
                        break;
                    }
                }
            }
            // Dead targets are moved too, so the grid keeps its shape and revived targets line up
            // on the next level.
            for (int i = 0; i < NUM_TARGETS; i++)
            {
                if (girl_dir != 0)
                    targets[i].direction = girl_dir;
                // Move targets down one step
                if (girl_dir == Direction.Down)
                {
                    // A downward step is five animation steps; once any live target's bottom edge
                    // reaches the player's y, the game ends.
                    for (int j = 0; j < 5; j++)
                        targets[i].Animate();
                    if (targets[i].isActive && targets[i].imagePosY + targets[i].imageHeight >= player.imagePosY)
                        EndGame();
                    
                }
                else
                {
                    targets[i].Animate();
                    // Targets within 50 pixels ahead of the player may randomly drop a bomb

                    if (rand.Next(100) > 85)
                        if ((targets[i].direction == Direction.Right && targets[i].imagePosX < player.imagePosX + 50 && targets[i].imagePosX > player.imagePosX) ||
                            (targets[i].direction == Direction.Left && targets[i].imagePosX < player.imagePosX && targets[i].imagePosX > player.imagePosX - 50))
                            FireBomb(i);
                }
            }
        }

        /// <summary>
        /// Handler for the "refresh" event; it redraws the whole frame each time it fires.
        /// </summary>
        public void ScreenRefresh(TimedEvent e, object obj)
        {
            Invalidate();
        }

        /// <summary>
        /// The menu item's handler; clicking it during a game restarts play with a zero score.
        /// </summary>
        private void SinglePlayer_Click(object sender, System.EventArgs e)
        {
            gameState.currentMode = GameState.Mode.Solo;
            Setup();
        }
        #endregion

        #region File I/O
        /// <summary>
        /// Reads the fourth line of HighScore.txt, the layout SaveHighScore writes, and parses the
        /// number before its first tab. A missing file, fewer than four lines, no tab or a
        /// non-numeric value is logged to the console and gives 0.
        /// </summary>
        public int LoadHighScore()
        {
            StreamReader streamReader =null;
            string readString = "";
            int highScore = 0;
            try
            {
                streamReader = new StreamReader(".\\HighScore.txt");
                for (int i = 0; i < 4; i++)
                    readString = streamReader.ReadLine();
                highScore = Int32.Parse(readString.Substring(0,readString.IndexOf("\t")));
            }
            catch(Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                if(streamReader!=null)
                    streamReader.Close();
            }
            return highScore;
        }

        /// <summary>
        /// Overwrites HighScore.txt with a title line, a dash line, a blank line and
        /// "score&lt;tab&gt;time". Errors are logged to the console and not rethrown.
        /// </summary>
        public void SaveHighScore(int score)
        {
            StreamWriter streamWriter = null;
            try
            {
                streamWriter = new StreamWriter(".\\HighScore.txt");

                streamWriter.WriteLine("Battle Wave High Scores");
                streamWriter.WriteLine("-----------------------");
                streamWriter.WriteLine();
                streamWriter.WriteLine(score + "\t" + DateTime.Now);
                streamWriter.Flush();
            }
            catch(Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }
        #endregion

        #region Closing

        public void ExitApplication() => Application.Exit();

		#endregion

        #region OnPaint

        /// <summary>
        /// Paints at once instead of queuing a paint message: OnPaint is called directly with a
        /// Graphics for the window and the full form size. It is skipped once the form is disposed.
        /// </summary>
        public void Invalidate() { if (!IsDisposed) using (Graphics g = Graphics.FromHwnd(this.Handle)) this.OnPaint(new PaintEventArgs(g, new Rectangle(new Point(0, 0), Size))); }

        /// <summary>
        /// Draws the player, the live targets, the bombs and rockets in flight and the scores into
        /// the back buffer, then flips it to the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole back buffer is cleared every frame, since nothing else erases old sprite
            // positions.
            buffer.ColorFill(Color.Black);

            destination = new Rectangle(player.imagePosX, player.imagePosY, player.imageWidth, player.imageHeight);
            // The player is drawn whether or not it is active.
            buffer.Draw(destination, PlayerDraw, DrawFlags.Wait);

            for (int i = 0; i < NUM_TARGETS; i++)
            {
                if (targets[i].isActive)
                {
                    destination = new Rectangle(targets[i].imagePosX, targets[i].imagePosY, targets[i].imageWidth, targets[i].imageHeight);
                    buffer.Draw(destination, TargetDraw[i], DrawFlags.Wait);
                }
                if (targetMissiles[i].isActive)
                {
                    destination = new Rectangle(targetMissiles[i].imagePosX, targetMissiles[i].imagePosY, targetMissiles[i].imageWidth, targetMissiles[i].imageHeight);
                    buffer.Draw(destination, TargetMissilesDraw[i], DrawFlags.Wait);
                }
            }

            for (int i = 0; i < NUM_MISSILES; i++)
                if (playerMissiles[i].isActive)
                {
                    destination = new Rectangle(playerMissiles[i].imagePosX, playerMissiles[i].imagePosY, playerMissiles[i].imageWidth, playerMissiles[i].imageHeight);
                    buffer.Draw(destination, PlayerMissilesDraw[i], DrawFlags.Wait);
                }

            buffer.ForeColor = Color.Yellow;
            buffer.DrawText(100, SCALE, "High Score: " + HighScore, false);
            buffer.DrawText(400, SCALE, "Score: " + player.score, false);

            // Shows the finished frame by flipping the back buffer onto the primary surface,
            // waiting until the flip can happen.
            primary.Flip(buffer, FlipFlags.Wait);
        }

		/// <summary>
		/// Left empty so Windows Forms does not erase the window over the DirectDraw frame.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{}

		#endregion

        /// <summary>
        /// Starts both input-polling timers when the form loads; their Interval is never set, so
        /// they tick at the Forms Timer default of 100 ms, even before a game is started.
        /// </summary>
        private void BattleWave_Load(object sender, System.EventArgs e)
        {
            Joystick.Start();
            Keyboard.Start();
        }
	}
	#endregion

}
