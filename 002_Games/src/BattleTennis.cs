/*
 * A single-player brick-breaking game on a Windows Form: a paddle at the bottom returns a ball
 * that clears a grid of 28 targets. When the form loads, three Forms timers start polling
 * DirectInput keyboard, joystick and mouse devices, which move the paddle and call FireBall. A
 * GameTimer runs two events: MoveBall, which drives ball physics, scoring, lives and level
 * changes, and ScreenRefresh, which repaints through a bitmap back buffer. The menu item calls
 * Setup, which starts a game in the ACTIVE state. After NUM_LIVES misses the state becomes PAUSED
 * and DoPaint shows the title screen. The best score is kept in HighScore.txt by SaveHighScore and
 * LoadHighScore.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Media;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using GameClasses;

namespace Games
{
  /// <summary>
  /// Summary description for BattleTennis.
  /// </summary>
  public class BattleTennis : System.Windows.Forms.Form
  {
    /// <summary>
    /// Pixel unit for target size and spacing; the ball is SCALE / 2 = 12 pixels square, because
    /// integer division drops the half.
    /// </summary>
    private const int SCALE = 25;
    private const string MEDIA_ROOT = ".\\media\\";
    /// <summary>
    /// Only copied into gameState.currentSpeed by Setup.
    /// </summary>
    private const int DEFAULT_SPEED = 5;
    /// <summary>
    /// Four rows of seven; it sizes the three parallel arrays targets, bTargets and pTargets.
    /// </summary>
    private const int NUM_TARGETS = 28;
    private const int TIMER_BASE = 10;
    /// <summary>
    /// Points added for each target the ball hits.
    /// </summary>
    private const int SCORE_TARGET = 10;
    /// <summary>
    /// Misses allowed before MoveBall pauses the game.
    /// </summary>
    private const int NUM_LIVES = 5;

    private Microsoft.DirectX.DirectDraw.Device draw;
    /// <summary>
    /// Created by CreateSurfaces from the DirectDraw device at normal cooperative level.
    /// </summary>
    private Microsoft.DirectX.DirectDraw.Surface primary;
    private System.Drawing.Rectangle destination;
    private Microsoft.DirectX.DirectSound.Device sound;
    /// <summary>
    /// Replaced by a new buffer each time a sound is played; only the latest one is held.
    /// </summary>
    private Microsoft.DirectX.DirectSound.SecondaryBuffer SoundBuffer;
    private Microsoft.DirectX.DirectInput.Device keyboard;
    /// <summary>
    /// Created on the first joystick tick that finds an attached game controller, then reused.
    /// </summary>
    private Microsoft.DirectX.DirectInput.Device joystick;
    private Microsoft.DirectX.DirectInput.Device mouse;
    /// <summary>
    /// Last polled joystick state, read for the X axis and the buttons.
    /// </summary>
    public JoystickState State;
    public MouseState MState;
    private System.Windows.Forms.Timer Joystick;
    private System.Windows.Forms.Timer Keyboard;
    private System.Windows.Forms.Timer Mouse;
    /// <summary>
    /// Set when the user answers Yes to the mouse question; only then does Mouse_Tick move the
    /// paddle.
    /// </summary>
    private bool MouseOverride;
    /// <summary>
    /// Becomes true once the mouse question has been asked.
    /// </summary>
    private bool MouseInquire;
    /// <summary>
    /// Back buffer matching the client area; OnPaint rebuilds it when the size changes.
    /// </summary>
    private Bitmap offScreenBuffer;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.ComponentModel.Container components;
    private GameState gameState;
    private Player player;
    private AnimatedImage theBall;
    /// <summary>
    /// Index i in targets, bTargets and pTargets refers to the same target.
    /// </summary>
    private Patterns[] targets;
    private System.Drawing.Brush[] bTargets;
    private System.Drawing.Pen[] pTargets;
    /// <summary>
    /// Stays idle until FireBall activates it, so MoveBall does not run before the first serve.
    /// </summary>
    private TimedEvent ballEvent;
    private GameTimer timer;
    /// <summary>
    /// Best score known so far; DoPaint shows it while the current score is lower.
    /// </summary>
    private int HighScore;

    public BattleTennis()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      gameState = new GameState();

      // DirectDraw, through this form
      draw = new Microsoft.DirectX.DirectDraw.Device();
      draw.SetCooperativeLevel(this, Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
      CreateSurfaces();

      // DirectSound
      sound = new Microsoft.DirectX.DirectSound.Device();
      sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

      // The paddle: its picture gives its size
      player = new Player(MEDIA_ROOT + "Paddle.bmp", 6);
      player.imagePosX = ClientSize.Width / 2;
      player.imagePosY = ClientSize.Height - 50;
      player.constraintBox = ClientRectangle;

      // The ball
      theBall = new AnimatedImage();
      theBall.RescaleImage(SCALE / 2, SCALE / 2);
      theBall.constraintBox = ClientRectangle;

      // The targets: four rows of seven across the upper part of the court
      Color[] colors = { Color.Red, Color.Orange, Color.Lime, Color.Cyan, Color.Magenta, Color.White, Color.Gold };
      targets = new Patterns[NUM_TARGETS];
      bTargets = new System.Drawing.Brush[NUM_TARGETS];
      pTargets = new System.Drawing.Pen[NUM_TARGETS];
      for (int i = 0; i < NUM_TARGETS; i++)
      {
        // Column i % 7 and row i / 7; for i = 9, x = 50 + 2*75 = 200 and y = 50 + (1*3*25)/2 = 50
        // + 37 = 87, with the integer division applied last.
        targets[i] = new Patterns(50 + (i % 7) * 3 * SCALE, 2 * SCALE + (i / 7) * 3 * SCALE / 2);
        targets[i].RescaleImage(SCALE, SCALE);
        targets[i].constraintBox = ClientRectangle;
        // The fill uses colour i % 7 and the outline colour (i + 3) % 7, so the two always differ;
        // for i = 0 the fill is red and the outline cyan.
        bTargets[i] = new SolidBrush(colors[i % colors.Length]);
        pTargets[i] = new Pen(colors[(i + 3) % colors.Length]);
      }

      // Timed events: the ball moves on every tick once fired, and the screen is redrawn
      timer = new GameTimer(TIMER_BASE);
      // refreshEvent is activated here, but ballEvent is not.
      ballEvent = new TimedEvent(new TickHandler(MoveBall));
      timer.addEvent(ballEvent, 0, "ball");
      TimedEvent refreshEvent = new TimedEvent(new TickHandler(ScreenRefresh));
      refreshEvent.isActive = true;
      timer.addEvent(refreshEvent, 0, "refresh");
    }

    [STAThread]
    static void Main()
    {
      // Starts the message loop; play begins only when the menu item calls Setup.
      Application.Run(new BattleTennis());
    }

    private void CreateSurfaces() 
    {
        SurfaceDescription desc = new SurfaceDescription();

        desc.SurfaceCaps.PrimarySurface = true;

        primary = new Surface(desc, draw);
        // The description is cleared once the primary surface exists.
        desc.Clear();
    }

    /// <summary>
    /// Resets the paddle, score and lives, saves and reloads the high score, starts the game timer
    /// and fills the grid through NextLevel.
    /// </summary>
    public void Setup()
    {
        // Set up game state
        gameState.currentState = GameState.State.ACTIVE;
        gameState.currentSpeed = DEFAULT_SPEED;

        // Set up player
        player.imagePosX = ClientSize.Width / 2;
        player.imagePosY = ClientSize.Height - 50;
           
        // This check uses the HighScore from before the reload, so the previous game's score is
        // written before the file is read. For example, a last game of 340 against 200 saves 340
        // and then loads 340.
        if (player.score > HighScore)
            SaveHighScore(player.score);

        HighScore = LoadHighScore();

        // If the save or load failed and LoadHighScore returned 0, the in-memory score still wins.
        if (HighScore < player.score) 			
            HighScore = player.score;

        // The score is reset only after the high-score bookkeeping, which needs the old value.
        player.score = 0;
        player.deaths = 0;
        player.isActive = true;
        player.direction = 6;

        timer.Start();
        Cursor.Hide();
        NextLevel();
    }

    /// <summary>
    /// The three input timers are added to components and started in BattleTennis_Load.
    /// </summary>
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
      this.menuItem1.Text = "Battle Tennis";
      this.menuItem1.Click += new System.EventHandler(this.SinglePlayer_Click);
      // 
      // BattleTennis
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(600, 400);
      this.Menu = this.mainMenu1;
      this.Name = "BattleTennis";
      this.Text = "Battle Tennis";
      this.Load += new System.EventHandler(this.BattleTennis_Load);

      // 
      // Joystick
      // 
      this.Joystick = new System.Windows.Forms.Timer(this.components);
      this.Joystick.Tick += new System.EventHandler(this.Joystick_Tick);
      // 
      // Keyboard
      // 
      this.Keyboard = new System.Windows.Forms.Timer(this.components);
      this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
      this.Mouse = new System.Windows.Forms.Timer(this.components);
      this.Mouse.Tick += new System.EventHandler(this.Mouse_Tick);
    }

    /// <summary>
    /// Starts next level of the game
    /// </summary>
    private void NextLevel()
    {
        // If building the DirectSound buffer throws, for example because the file or the sound
        // device is missing, the catch plays the file through Utils.PlaySound.
        try
        {
            SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "NextLevel.wav", sound);
            SoundBuffer.Play(0, BufferPlayFlags.Default);
        }
        catch
        {
            GameClasses.Utils.PlaySound(MEDIA_ROOT + "NextLevel.WAV");
        }

        // Reset the targets (from level to level)
        for (int i = 0; i < NUM_TARGETS; i++)
            targets[i].isActive = true;
    }

    // Fire the ball
    public void FireBall()
    {
        // Only fire the ball when the game is active
        if (gameState.currentState != GameState.State.ACTIVE)
            return;

        if (!theBall.isActive) 
        {
            // HitTheBall runs before isActive is set, so a fresh ball leaves as 5 or 7 at random.
            HitTheBall();
            theBall.isActive = true;
            // After this, the GameTimer calls MoveBall on each tick. After a miss, MoveBall skips
            // work because theBall.isActive is false, and ballEvent stays active.
            ballEvent.isActive = true;
        }
    }

    // Player strikes the ball (for shoot', or when it strikes the player)
    public void HitTheBall()
    {
        // A new Random seeded from the clock is made on each call.
        Random rand = new Random();
        
        // Location always starts near player
        theBall.imagePosX = player.imagePosX + theBall.imageWidth / 2;
        theBall.imagePosY = player.imagePosY - theBall.imageHeight;

        // On a paddle return, direction 3 becomes 5 and any other value becomes 7. A ball that
        // Bounce turned from 5 to 3 leaves as 5, and one turned from 7 to 1 leaves as 7.
        if (theBall.isActive)
            theBall.direction = (theBall.direction == 3) ? 5 : 7;
        else
            theBall.direction = (rand.Next(2) > 0) ? 7 : 5;

        try
        {
            SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Racket.wav", sound);
            SoundBuffer.Play(0, BufferPlayFlags.Default);
        }
        catch
        {
            GameClasses.Utils.PlaySound(MEDIA_ROOT + "Racket.WAV");
        }
    }

    // Reflect the ball when it strikes an object (vertically)
    public void Bounce(AnimatedImage item)
    {
        // Maps the direction in pairs: 1 and 5 become 3, 3 and 7 become 1, and 2 and 6 become 2.
        // Any other value is left unchanged, and the item passed in is not read.
        switch (theBall.direction) 
        {        
        case 1:
        case 5:
            theBall.direction = 3;
            break;
        case 3:
        case 7:
            theBall.direction = 1;
            break;
        case 2:
        case 6:
            theBall.direction = 2;
            break;
        }
    }
        
    protected override void OnPaint(PaintEventArgs e) 
    {
        // Implement double buffering to prevent flickering.
        Graphics g = e.Graphics;

        if ( (offScreenBuffer == null) 
            || (offScreenBuffer.Width != this.ClientSize.Width) 
            || (offScreenBuffer.Height != this.ClientSize.Height) )
        {
            // If the user hasn't resized the window or it's minimized
            // after we already created off screen bits, don't recreate them
            if (this.ClientSize.Width == 0 || this.ClientSize.Height == 0)
                return;

            offScreenBuffer = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
        }

        // A Graphics object over the bitmap is created and disposed for each frame; the bitmap
        // itself is kept.
        Graphics offScreen = Graphics.FromImage(offScreenBuffer);

        DoPaint(offScreen);

        offScreen.Dispose();

        // Allways render
        g.DrawImage(offScreenBuffer, 0, 0);
    }

    public void DoPaint(Graphics g)
    {
        // Clear the background to black
        g.FillRectangle(System.Drawing.Brushes.Black, 0, 0, Size.Width, Size.Height);

        // In the PAUSED state the title screen is drawn, and the mouse question may be asked once.
        // In every other state the scores, paddle, ball and targets are drawn.
        if (gameState.currentState == GameState.State.PAUSED)
        {
            System.Drawing.Brush brush = System.Drawing.Brushes.Yellow;
            // Fonts are created and disposed on every paint of the title screen.
            Font titleFont = new Font("Algerian", 24);
            Font subTitleFont = new Font("Algerian", 18);
            
            g.DrawString("C# and Game Programming", titleFont, brush, 50, 25); 
            g.DrawString("DirectX Edition", titleFont, brush, 225, 125); 
            g.DrawString("By Marco T. Rinaldi", subTitleFont, brush, 50, 350);
            titleFont.Dispose();
            subTitleFont.Dispose();

            if (!MouseInquire)
            {
                // Set before asking, so a paint while the dialog is open does not ask again, and
                // a "No" is never asked again.
                MouseInquire = true;        // In either case we let the user know they want

                // Display the dialog box
                DialogResult retVal = MessageBox.Show(this, "Do you want to enable the mouse?", "Mouse Detected", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

                // Only Yes changes anything; a No leaves the mouse unused for the rest of the run.
                if (retVal == DialogResult.Yes)
                {
                    MouseOverride = true;
                }
            }

        }
        else
        {
            // The left figure is the larger of HighScore and the current score. With HighScore 200
            // and a score of 230 it shows 230. The right figure is always the current score.
            Font scoreFont = new Font("Time New Roman", 14, FontStyle.Bold);
				System.Drawing.Rectangle FontAlig;
	
            // Draw hi-score & score on the screen
            if (player.score < HighScore)
                g.DrawString(HighScore.ToString(), scoreFont, Brushes.Blue, 100, 25);
            else
                g.DrawString(player.score.ToString(), scoreFont, Brushes.Blue, 100, 25);

						// The score is laid out in a rectangle starting at (400, SCALE).
						FontAlig = new System.Drawing.Rectangle(new System.Drawing.Point(400,SCALE),new System.Drawing.Size(600,300));
				    g.DrawString(player.score.ToString(), scoreFont, Brushes.Blue, FontAlig);
				    scoreFont.Dispose();

						
            // Draw the player
            player.Display(g);

            // Draw the ball
            if (theBall.isActive)
                g.FillEllipse(Brushes.Yellow, theBall.imagePosX, theBall.imagePosY, theBall.imageWidth, theBall.imageHeight);

            // Draw the targets
            for (int i = 0; i < NUM_TARGETS; i++)
               if (targets[i].isActive)
                    targets[i].ItemPattern28(g, bTargets[i], pTargets[i], i);
        }
    }

    // Get the keyboard values each time for key press
    private void Keyboard_Tick(object sender, System.EventArgs e)
    {
        DirectXException.IgnoreExceptions();

        if (gameState.currentState != GameState.State.ACTIVE)
            return;

        // The keyboard device is created once. Its buffer size is set and it is acquired again on
        // every tick.
        if (keyboard == null)
            keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
        keyboard.Properties.BufferSize = 8;
        keyboard.Acquire();

        KeyboardState state = keyboard.GetCurrentKeyboardState();

        // Every key code from Escape through MediaSelect is tested in turn. If both arrows are
        // held, both moves apply in the same tick.
        for (Key i = Key.Escape; i <= Key.MediaSelect; i++)
        {
						if (state[i] && i == Key.LeftArrow) {		// LeftArrow
							player.direction = 8;
							player.Animate();
							player.ConstrainToBox();
        		}
						else if (state[i] && i == Key.RightArrow) {	// RightArrow
  						player.direction = 4;
            player.Animate();
            player.ConstrainToBox();
        		} 
						else {
            	if (state[i]) 
             		if (i == Key.NumPad0 || i == Key.Space)
             		{
                		// FireBall does nothing while a ball is already in play, so holding fire
                		// has no effect mid-rally.
                		player.isActive = true;
                		FireBall();
                		continue;
             		}

            	if (state[i] && i == Key.Escape)
            	{
               		// The cursor is shown for the dialog and hidden again if the user chooses to
               		// keep playing.
               		Cursor.Show();
                	if (MessageBox.Show("Are you sure you want to quit?", "Program Termination!", 
                    	MessageBoxButtons.YesNo) == DialogResult.Yes)
                    		Application.Exit(); 
                else
                		Cursor.Hide();
             	}
							}
						}
    }

    // Get the Joystick values for Left/Right and Fire
    private void Joystick_Tick(object sender, EventArgs e)
    {
        DirectXException.IgnoreExceptions();

        // Only the first attached game controller is used, and its device is kept for later
        // ticks.
        if (joystick == null)
        foreach (DeviceInstance joystickDesc in Microsoft.DirectX.DirectInput.Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly))
        {
            // Only the first attached game controller is used.
            joystick = new Microsoft.DirectX.DirectInput.Device(joystickDesc.InstanceGuid);
            break;
        }

        if (joystick == null)
            return;

        // The data format, axis ranges, cooperative level and absolute mode are set again on every
        // tick before the device is acquired and polled.
        joystick.SetDataFormat(DeviceDataFormat.Joystick);

        foreach (DeviceObjectInstance deviceObject in joystick.Objects)
        {
            if (0 != (deviceObject.ObjectId & (int)DeviceObjectTypeFlags.Axis))
                joystick.Properties.SetRange(ParameterHow.ById, deviceObject.ObjectId, new InputRange(-1000, +1000));
        }

        joystick.SetCooperativeLevel(this, Microsoft.DirectX.DirectInput.CooperativeLevelFlags.NonExclusive | Microsoft.DirectX.DirectInput.CooperativeLevelFlags.Background);
        joystick.Properties.AxisModeAbsolute = true;

        joystick.Acquire();
        joystick.Poll();

        State = joystick.CurrentJoystickState;

        // Checks for joystick position (left or right)
        if (-400 > State.X) 
        {
            player.direction = 8;
            player.Animate();
            player.ConstrainToBox();
        }
        else if (400 < State.X) 
        {
            player.direction = 4;
            player.Animate();
            player.ConstrainToBox();
        }
                	 
        byte[] buttons = State.GetButtons();

        foreach (byte button in buttons)
        {
            // A button counts as pressed when its high bit is set. Each pressed button calls
            // FireBall, which ignores the call while a ball is active.
            if ((button & 0x80) != 0)
                FireBall();
        }
    }

    // Get the Mouse values for Mouse Position and possibly Fire
    private void Mouse_Tick(object sender, EventArgs e)
    {
        DirectXException.IgnoreExceptions();

        if (mouse == null)
            mouse = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
        // The mouse device is polled every tick, even when MouseOverride is false. The new
        // MouseState is replaced by the polled one.
        MouseState mouseState = new MouseState();
            
        mouse.SetDataFormat(DeviceDataFormat.Mouse);
        mouse.Acquire();
        mouse.Poll();

        mouseState = mouse.CurrentMouseState;

        if (MouseOverride)
        {
            // With the mouse enabled, the paddle follows the cursor's X in the window and is then
            // clamped to the play area.
            player.imagePosX = PointToClient(System.Windows.Forms.Cursor.Position).X;
            player.ConstrainToBox();

            byte[] mouseButtons = mouseState.GetMouseButtons();

            // Mouse Clicked
            if (mouseButtons[0] != 0)   
            {
                if (!theBall.isActive)
                    FireBall();
            }
        }
    }

    // Make the ball do something
    public void MoveBall(TimedEvent e, Object obj)
    {
        // Only bounce the ball (physics) when the game is active
        if (gameState.currentState != GameState.State.ACTIVE)
            return;

        /**** Check if the ball hit anything ****/

        if (theBall.isActive) 
        {
            // The ball moves first and is then tested. A paddle hit takes priority over walls and
            // targets in the same tick.
            theBall.Animate();

            // Check for collision with the player
            if (theBall.Intersects(player))
            {
                HitTheBall();
            }
            else
            {
                // ConstrainToBox returning true is treated as the ball reaching an edge of the
                // court. Only the bottom edge costs a life.
                if (theBall.ConstrainToBox()) 
                {
                    // Check if the ball hits the bottom
                    if ((theBall.imagePosY + theBall.imageHeight) >= ClientSize.Height) 
                    {
                        player.deaths++;
                        theBall.isActive = false;
                        
                        if (player.deaths >= NUM_LIVES)               
                        {
                            // In the PAUSED state, keyboard input, firing and ball movement stop,
                            // and DoPaint switches to the title screen.
                            gameState.currentState = GameState.State.PAUSED;
                            
                            if (player.score > HighScore)
                                SaveHighScore(player.score);

							Cursor.Show();
                        }
                    }

                    // Deflect runs for every edge, including after a miss.
                    theBall.Deflect();
                }
                else 
                {
                    // see if the ball intersects with a target
                    bool targetActive = false;

                    // targetActive records whether any target was active before this tick's hit.
                    // The break allows at most one target per tick.
                    for (int i = 0; i < NUM_TARGETS; i++)
                    {
                        // Get the shape that is active
                        if (!targets[i].isActive)
                            continue;

                        targetActive = true;
       
                        if (theBall.Intersects(targets[i])) 
                        {
                            Bounce(targets[i]);
                            player.score += SCORE_TARGET;

                            // Remove the target
                            targets[i].isActive = false;
                            try
                            {
                                SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Glass.wav", sound);
                                SoundBuffer.Play(0, BufferPlayFlags.Default);
                            }
                            catch
                            {
                                GameClasses.Utils.PlaySound(MEDIA_ROOT + "Glass.WAV");
                            }

                            break;
                        }                            
                    }

                    // The level advances only on a later tick that finds no active target. When
                    // the last target is hit on tick N, tick N+1 calls NextLevel, provided that
                    // tick does not hit the paddle or an edge.
                    if (!targetActive)
                        NextLevel();
                }
            }
        }
    }

    // Forces a paint
    public void ScreenRefresh(TimedEvent e, Object obj)
    {
        // This calls the class's own Invalidate, which paints at once instead of queuing a paint
        // message.
        Invalidate();
    }

    // Start new game
    private void SinglePlayer_Click(object sender, System.EventArgs e)
    {
        gameState.currentMode = GameState.Mode.SINGLE;
        Setup();
    }

    public int LoadHighScore()
    {
        StreamReader highScores = null;
        string inputLine = "", score;
        int hiScore = 0;

        try 
        {
            // Load this high scores file
            highScores = new StreamReader( @".\HighScore.txt" );
  
            // The fourth line is the score line that SaveHighScore writes after a title, a dash
            // line and a blank line.
            for (int i = 0; i < 4; i++)
                inputLine = highScores.ReadLine();

            // The text before the tab is parsed; "340\t..." gives 340. A missing file, fewer than
            // four lines, or no tab makes this throw, and the method returns 0.
            score = inputLine.Substring(0, inputLine.IndexOf("\t"));
            
            hiScore = int.Parse(score);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        } 
        finally 
        {   
            if (highScores != null) 
                highScores.Close();
        }

        return (hiScore);
    }

    public void SaveHighScore(int score)
    {   
        StreamWriter highScores = null;

        try 
        {
            // The file is overwritten, so it holds only the latest saved score.
            highScores = new StreamWriter( @".\HighScore.txt" );

            highScores.WriteLine("Battle Tennis High Scores");
            highScores.WriteLine("-------------------------");
            highScores.WriteLine();

            // The score is followed by a tab and the current time, the format LoadHighScore splits
            // on.
            highScores.WriteLine(score + "\t" + System.DateTime.Now);

            highScores.Flush();
        }
        catch (Exception e) 
        {
            Console.WriteLine(e);
        } 
        finally 
        {
            if (highScores != null) 
                highScores.Close();
        }
    }

    // Exit the application
    public void ExitApplication()
    {
        // Exits only after the user confirms.
        if (MessageBox.Show("Are you sure you want to quit?", "End Game", MessageBoxButtons.YesNo) == DialogResult.Yes)
            Application.Exit();
    }

    public void Invalidate()
    {
        // The paint goes through OnPaint on a Graphics taken from the window handle, with a clip
        // covering the whole form Size.
        using (Graphics g = Graphics.FromHwnd(this.Handle))
            this.OnPaint(new PaintEventArgs( g, 
                                             new Rectangle(new Point(0, 0), 
                                             new Size(Size.Width,Size.Height))));           
    }

    /// <summary>
    /// Left empty so no background erase happens between frames; DoPaint fills the form black
    /// itself.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
        //Trap game playing messages...OnPaint will render
    }

    private void BattleTennis_Load(object sender, System.EventArgs e)
    {
        // The input timers start polling at load, before any game. Movement and firing wait until
        // Setup makes the state ACTIVE, but the joystick moves the paddle even outside play.
        this.Joystick.Start() ;
        this.Keyboard.Start() ;
        this.Mouse.Start() ;
    }
  }
}
