using System;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectDraw;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX;
using GameClasses;

namespace Games
{
  /// <summary>
  /// This project can be used to learn some basic graphics,
  /// animation, and game programming concepts. 
  /// </summary>
  public class SpaceFighter : System.Windows.Forms.Form
  {

    private const int SCALE = 25;
    private const string MEDIA_ROOT = @".\media\";
    /// <summary>
    /// Lower values make the game run faster.
    /// </summary>
    private const int TIMER_BASE = 40; //This is the "SPEED" of the game, lower numbers are faster and vice versa
    private const int MAX_ASTEROIDS = 4; //Turn Asteroids on/off and control how many
    private const int MAX_MISSILES = 2;
    private const int MISSILE_LIFE = 40;
    private const int THRUSTER_LIFE = 10;
    private const int ASTEROID_SPEED = 10;
    private const int GRAVITY_SPEED = 75;
    private const int GRAVITY_EFFECT = 5;
    private const int DEFAULT_SPEED = 5; //Number of times an animated image will animate per tick
    private const int TOP_SCORE = 5;
    private const int MISSILE_SIZE = 5;
    private const int SUN_SIZE = 50;

    #region DirectX objects
    private Microsoft.DirectX.DirectDraw.Device draw;
    private Surface primary, buffer;
    private Surface[] PlayerLDraw = new Surface[9];
    private Surface[] PlayerRDraw = new Surface[9];
    private Surface[] ExhaustDraw = new Surface[9];
    private Surface TheSunDraw;
    /// <summary>
    /// Matches the 600 by 400 client size set in InitializeComponent.
    /// </summary>
    private System.Drawing.Rectangle destination = new System.Drawing.Rectangle(0, 0, 600, 400);
    #endregion


    #region Sound objects
    private Microsoft.DirectX.DirectSound.Device sound;
    private SecondaryBuffer SoundBuffer;
    #endregion

    #region Input objects
    Microsoft.DirectX.DirectInput.Device keyboard, joystick;
    public JoystickState State;
    #endregion

    #region Other variables
    System.Windows.Forms.Timer Joystick, Keyboard;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuItem2;
    private System.Windows.Forms.MenuItem menuItem3;
    private System.Windows.Forms.MenuItem menuItem4;
    private System.Windows.Forms.MenuItem menuItem5;
    System.ComponentModel.Container components;
    private GameState gameState = new GameState();
    private PlayerImageArray player1, player2;
    private AnimatedImage[] exhaustImages;
    private Surface[] PlayerLMissilesDraw = new Surface[MAX_MISSILES];
    private Surface[] PlayerRMissilesDraw = new Surface[MAX_MISSILES];
    private AnimatedImage[] player1Missiles;
    private AnimatedImage[] player2Missiles;
    private Surface[] AsteroidDraw = new Surface[MAX_ASTEROIDS];
    private AnimatedImage[] asteroids;
    private AnimatedImage theSun;
    bool useAsteroids = false;
    /// <summary>
    /// PlayerThrust moves a ship along the heading it had when thrust began, not its current
    /// facing. These must therefore be set before every EngageThrusters call.
    /// </summary>
    int p1LastDirection, p2LastDirection; //Used to store where a ship was when it started "thrusting"
    GameTimer timer;
    TimedEvent p1Event, p2Event;
    #endregion

    public SpaceFighter()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      //DirectDraw, through this form
      draw = new Microsoft.DirectX.DirectDraw.Device();
      draw.SetCooperativeLevel(this, Microsoft.DirectX.DirectDraw.CooperativeLevelFlags.Normal);
      CreateSurfaces();

      //DirectSound
      sound = new Microsoft.DirectX.DirectSound.Device();
      sound.SetCooperativeLevel(this, CooperativeLevel.Normal);

      //The two ships
      player1 = new PlayerImageArray(9);
      player1.RescaleImage(SCALE, SCALE);
      player1.constraintBox = this.ClientRectangle;
      player2 = new PlayerImageArray(9);
      player2.RescaleImage(SCALE, SCALE);
      player2.constraintBox = this.ClientRectangle;

      //Their missiles
      player1Missiles = new AnimatedImage[MAX_MISSILES];
      player2Missiles = new AnimatedImage[MAX_MISSILES];
      for (int i = 0; i < MAX_MISSILES; i++)
      {
        player1Missiles[i] = new AnimatedImage();
        player1Missiles[i].RescaleImage(MISSILE_SIZE, MISSILE_SIZE);
        player1Missiles[i].constraintBox = this.ClientRectangle;
        player1Missiles[i].owner = player1;
        player2Missiles[i] = new AnimatedImage();
        player2Missiles[i].RescaleImage(MISSILE_SIZE, MISSILE_SIZE);
        player2Missiles[i].constraintBox = this.ClientRectangle;
        player2Missiles[i].owner = player2;
      }

      //The asteroids, one in each corner, off until "Use Asteroids"
      asteroids = new AnimatedImage[MAX_ASTEROIDS];
      for (int i = 0; i < MAX_ASTEROIDS; i++)
      {
        asteroids[i] = new AnimatedImage();
        asteroids[i].RescaleImage(50, 50);
        asteroids[i].constraintBox = this.ClientRectangle;
        asteroids[i].imagePosX = (i % 2 == 0) ? 0 : this.ClientSize.Width - 50;
        asteroids[i].imagePosY = (i < 2) ? 0 : this.ClientSize.Height - 50;
      }

      //The sun, in the centre
      theSun = new AnimatedImage();
      theSun.RescaleImage(SUN_SIZE, SUN_SIZE);
      theSun.constraintBox = this.ClientRectangle;
      theSun.imagePosX = (this.ClientSize.Width - SUN_SIZE) / 2;
      theSun.imagePosY = (this.ClientSize.Height - SUN_SIZE) / 2;
      theSun.isActive = true;

      //Timed events
      timer = new GameTimer(TIMER_BASE);
      p1Event = new TimedEvent(THRUSTER_LIFE, new TickHandler(PlayerThrust));
      p1Event.payload = player1;
      timer.addEvent(p1Event, 0, "p1Event");
      p2Event = new TimedEvent(THRUSTER_LIFE, new TickHandler(PlayerThrust));
      p2Event.payload = player2;
      timer.addEvent(p2Event, 0, "p2Event");
      for (int i = 0; i < MAX_MISSILES; i++)
      {
        TimedEvent missile1 = new TimedEvent(MISSILE_LIFE, new TickHandler(MoveMissile));
        missile1.payload = player1Missiles[i];
        timer.addEvent(missile1, 0, "player1Missile" + i);
        TimedEvent missile2 = new TimedEvent(MISSILE_LIFE, new TickHandler(MoveMissile));
        missile2.payload = player2Missiles[i];
        timer.addEvent(missile2, 0, "player2Missile" + i);
      }
      for (int i = 0; i < MAX_ASTEROIDS; i++)
      {
        TimedEvent asteroid = new TimedEvent(new TickHandler(MoveAsteroids));
        asteroid.payload = asteroids[i];
        timer.addEvent(asteroid, 0, "asteroid" + i);
      }
      TimedEvent gravity = new TimedEvent(new TickHandler(Gravity));
      gravity.isActive = true;
      timer.addEvent(gravity, GRAVITY_SPEED, "gravity");
      TimedEvent refresh = new TimedEvent(new TickHandler(ScreenRefresh));
      refresh.isActive = true;
      timer.addEvent(refresh, 0, "refresh");
    }

    [STAThread]
    static void Main()
    {
      System.Windows.Forms.Application.Run(new SpaceFighter());
    }

    /// <summary>
    /// Requests one back buffer attached to a flippable primary, so each frame can be drawn off
    /// screen and then flipped onto the display.
    /// </summary>
    private void CreateSurfaces()
    {
      //Set the display mode for full screen ecxlusive mode
      SurfaceDescription desc = new SurfaceDescription();
      desc.SurfaceCaps.PrimarySurface = true;
      desc.SurfaceCaps.Flip = true;
      desc.SurfaceCaps.Complex = true;
      desc.BackBufferCount = 1;

      //Create the primary surface
      primary = new Surface(desc, draw);
      // The description is cleared so that the bitmap surfaces below are made as plain off-screen
      // surfaces, not with the primary and flip caps set above.
      desc.Clear();

      //Get the back buffer.
      SurfaceCaps caps = new SurfaceCaps();
      caps.BackBuffer = true;
      // The back buffer belongs to the primary surface's flip chain, so it is reached through the
      // primary rather than created on its own.
      buffer = primary.GetAttachedSurface(caps); //buffer is now just a pointer

      try
      {
        TheSunDraw = new Surface(MEDIA_ROOT + "FireBall.bmp", desc, draw);
        for (int i = 0; i < MAX_MISSILES; i++)
        {
          PlayerLMissilesDraw[i] = new Surface(MEDIA_ROOT + "Weapon1.bmp", desc, draw);
          PlayerRMissilesDraw[i] = new Surface(MEDIA_ROOT + "Weapon2.bmp", desc, draw);
        }
        // Slot 0 of each ship array holds the fireball image. The ship frames fill slots 1 to 8 in
        // the second loop, which is why these arrays have nine elements.
        PlayerLDraw[0] = new Surface(MEDIA_ROOT + "FireBall.bmp", desc, draw);
        PlayerRDraw[0] = new Surface(MEDIA_ROOT + "FireBall.bmp", desc, draw);

        for (int i = 0; i < MAX_ASTEROIDS; i++)
          AsteroidDraw[i] = new Surface(MEDIA_ROOT + "Asteroid" + i + ".bmp", desc, draw);

      }
      catch (System.IO.FileNotFoundException e)
      {
        System.Windows.Forms.MessageBox.Show("Please check that the following file exists:\n\n" + e.Message + "\n\nCorrect the file referenced in the config file.", "File Not Found!");
        // Exit only asks the message loop to end, so this method keeps running after it returns
        // and the second block still tries its loads.
        System.Windows.Forms.Application.Exit();
      }
      catch
      {
        System.Windows.Forms.Application.Exit();
      }

      try
      {
        //Set up the surfaces for the animations
        for (int i = 1; i < 9; i++)
        {
          // File names run from Ship1-1.bmp to Ship1-8.bmp, so one file per slot from 1 to 8 must
          // exist.
          PlayerLDraw[i] = new Surface(MEDIA_ROOT + "Ship1-" + i + ".bmp", desc, draw);
          PlayerRDraw[i] = new Surface(MEDIA_ROOT + "Ship2-" + i + ".bmp", desc, draw);
          ExhaustDraw[i] = new Surface(MEDIA_ROOT + "Exhaust" + i + ".bmp", desc, draw);
        }
      }
      catch (System.IO.FileNotFoundException e)
      {
        System.Windows.Forms.MessageBox.Show("Please check that the following file exists:\n\n" + e.Message + "\n\nCorrect the file referenced in the config file.", "File Not Found!");
        System.Windows.Forms.Application.Exit();
      }
      catch
      {
        System.Windows.Forms.Application.Exit();
      }
    }

    /// <summary>
    /// Sets the game board with all of the appropriate values.
    /// This must be done before any sprites are onscreen.
    /// </summary>
    public void Setup()
    {
      //Set the initial game state and default speed
      gameState.currentState = GameState.State.run;
      gameState.currentSpeed = DEFAULT_SPEED;

      // Ships start facing each other on the middle row, player 1 at x 25 heading east and player
      // 2 at x 550 heading west.
      player1.imagePosX = SCALE;
      player1.imagePosY = 200;
      player1.score = 0;
      player1.isActive = true;
      player1.direction = (int)Direction.EAST;

      player2.imagePosX = 550;
      player2.imagePosY = 200;
      player2.score = 0;
      player2.isActive = true;
      player2.direction = (int)Direction.WEST;

      // All missiles are cleared so that nothing left over from the last game is still in flight.
      for (int i = 0; i < MAX_MISSILES; i++)
      {
        player1Missiles[i].isActive = false;
        player2Missiles[i].isActive = false;
      }

      // Asteroids go back to their full 50 by 50 size, which AsteroidCollided also uses as its
      // reset size.
      for (int i = 0; i < MAX_ASTEROIDS; i++)
        asteroids[i].RescaleImage(50, 50);

      ///start gaming
      timer.Start();

    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.menuItem5 = new System.Windows.Forms.MenuItem();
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
                                                                               this.menuItem4,
                                                                               this.menuItem5});
      this.menuItem1.Text = "Space Fighter";
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 0;
      this.menuItem2.Text = "Start Two-Player Game";
      this.menuItem2.Click += new System.EventHandler(this.TwoPlayer_Click);
      // 
      // menuItem3
      // 
      this.menuItem3.Index = 1;
      this.menuItem3.Text = "Start Single-Player Game";
      this.menuItem3.Click += new System.EventHandler(this.SinglePlayer_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Index = 2;
      this.menuItem4.Text = "";
      // 
      // menuItem5
      // 
      this.menuItem5.Index = 3;
      this.menuItem5.Text = "Use Asteroids";
      this.menuItem5.Click += new System.EventHandler(this.UseAsteroids_Click);
      // 
      // SpaceFighter
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.Color.Black;
      this.ClientSize = new System.Drawing.Size(600, 400);
      this.Menu = this.mainMenu1;
      this.Name = "SpaceFighter";
      this.Text = "Space Fighter";
      this.Load += new System.EventHandler(this.SpaceFighter_Load);
      System.Windows.Forms.Timer t1 = new System.Windows.Forms.Timer();
      t1.Interval = 100;
      t1.Start();
      t1.Tick += new System.EventHandler(this.AlienAI_Timer_Click);
      this.Joystick = new System.Windows.Forms.Timer(this.components);
      this.Joystick.Tick += new System.EventHandler(this.Joystick_Tick);
      this.Keyboard = new System.Windows.Forms.Timer(this.components);
      this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
    }
    #endregion

    /// <summary>
    /// Makes the specified player's "ship" act as though it's
    /// using a thruster right now. Also plays a sound.
    /// </summary>
    /// <param name="player">The player to cause to act like it's using its thruster</param>
    public void EngageThrusters(Player player)
    {
      if (player.isActive)
      {
        if (player == player1)
          p1Event.Reset();
        else
          p2Event.Reset();

        try
        {
          // If a DirectSound buffer cannot be made or played, the same sound is played through
          // Utils instead.
          SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Thrust.wav", sound);
          SoundBuffer.Play(0, BufferPlayFlags.Default);
        }
        catch
        {
          Utils.PlaySound(MEDIA_ROOT + "Thrust.WAV");
        }
      }
    }

    /// <summary>
    /// Find the first available missile AnimatedImage and use it as
    /// a missile. Also plays a sound.
    /// </summary>
    /// <param name="player">The owner of the "missile"</param>
    /// <param name="missiles">The AnimatedImage array to look in for an available "missile"</param>
    public void FireMissile(Player player, AnimatedImage[] missiles)
    {
      // A disabled ship cannot fire. If all MAX_MISSILES (2) are in flight, nothing happens and no
      // sound is played.
      if (!player.isActive) return;

      for (int i = 0; i < MAX_MISSILES; i++)
      {
        if (!missiles[i].isActive)
        {
          missiles[i].isActive = true;
          missiles[i].direction = player.direction;
          missiles[i].imagePosX = player.imagePosX;
          missiles[i].imagePosY = player.imagePosY;
          // Missile events are named by owner and slot, such as "player1Missile0", and must match
          // the names used when the timer was set up.
          TimedEvent e = timer.getEvent((player == player1 ? "player1" : "player2") + "Missile" + i);
          e.Reset();

          try
          {
            SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Fire.wav", sound);
            SoundBuffer.Play(0, BufferPlayFlags.Default);
          }
          catch
          {
            Utils.PlaySound(MEDIA_ROOT + "Fire.WAV");
          }

          // Only one missile is launched per call.
          break;
        }
      }
    }

    /// <summary>
    /// Make the target player's ship appear to be drawn toward the "center of gravity" 
    /// (the center of the game board) using the DrawSpecialEffect method
    /// </summary>
    /// <param name="player">The player whose ship should be drawn</param>
    public void ExertGravitationalPull(Player player)
    {
      // Each gravity tick moves a ship 5 pixels toward the middle of the client area on each axis
      // on its own. In a 600 by 400 client area that point is 300,200, so a ship at 25,200 moves
      // to 30,200.
      if (player.imagePosX != ClientSize.Width / 2)
        player.imagePosX += (player.imagePosX > ClientSize.Width / 2 ? -1 * GRAVITY_EFFECT : GRAVITY_EFFECT);

      if (player.imagePosY != ClientSize.Height / 2)
        player.imagePosY += (player.imagePosY > ClientSize.Height / 2 ? -1 * GRAVITY_EFFECT : GRAVITY_EFFECT);
    }

    /// <summary>
    /// This method checks for collisions between ships with eachother and ships with asteroids.
    /// It does not check for collisions with missiles
    /// </summary>
    /// <param name="player">Ship count as "ALIVE-ish", we're only checking to see if we need to repair that ship</param>
    /// <returns>Whether or not a collision occurred</returns>
    public bool CheckShipCollision(Player player)
    {
      // When two ships touch, the other ship is treated as the victim and this one scores. Which
      // ship gains the point therefore depends on which one was being checked.
      Player target = (player == player1 ? player2 : player1);

      if (player.Intersects(target))
      {//The player and the enemy player have collided
        ShipCollided(target, player);
        return true;
      }
      else if (player.Intersects(theSun))
      {//The player has been hurled into the sun
        ShipCollided(player, null);
        return true;
      }
      else
      {
        if (useAsteroids)
        {
          for (int i = 0; i < MAX_ASTEROIDS; i++)
          {//See if the player and an asteroid have collided
            if (asteroids[i].isActive && asteroids[i].Intersects(player))
            {
              ShipCollided(player, null);
              return true;
            }
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Checks for collisions between each player ship and each asteroid
    /// </summary>
    /// <returns>Whether or not a collision occurred</returns>
    public bool CheckAsteroidCollision()
    {
      for (int i = 0; i < MAX_ASTEROIDS; i++)
      {
        if (asteroids[i].isActive)
        {
          if (asteroids[i].Intersects(player1))
          {
            ShipCollided(player1, null);
            return true;
          }
          else if (asteroids[i].Intersects(player2))
          {
            ShipCollided(player2, null);
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Checks a given missile for collisions with either ship
    /// </summary>
    /// <param name="missile">The missile to check</param>
    /// <returns>Whether or not a collision occurred</returns>
    public bool CheckMissileCollision(AnimatedImage missile)
    {
      // A missile may hit only the ship that does not own it, so a player's own missile never hits
      // its owner.
      Player target = (missile.owner == player1 ? player2 : player1);

      if (missile.isActive)
      {
        if (missile.Intersects(target))
        {//The missile has come in contact with a ship	
          ShipCollided(target, (Player)missile.owner);
          missile.isActive = false;
          return true;
        }
        else if (missile.Intersects(theSun))
        {
          // A missile that reaches the sun is simply removed, and no one scores.
          missile.isActive = false;
          return true;
        }
        else
        {
          if (useAsteroids)
          {
            for (int i = 0; i < MAX_ASTEROIDS; i++)
            {
              if (missile.Intersects(asteroids[i]))
              {//The missile has come in contact with an asteroid
                AsteroidCollided(asteroids[i]);
                missile.isActive = false;

                try
                {
                  SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
                  SoundBuffer.Play(0, BufferPlayFlags.Default);
                }
                catch
                {
                  Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
                }
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Actions taken when a ship collides with something else
    /// </summary>
    /// <param name="victim">The ship that lost</param>
    /// <param name="source">The ship/asteroid/whatever that caused the collision</param>
    public void ShipCollided(Player victim, Player source)
    {
      // The same crash can be found by more than one timer, such as gravity, thrust and asteroids.
      // This guard makes sure it scores and plays its sound only once.
      if (!victim.isActive) return; //We've already done much of the action
      victim.isActive = false; //A crash means a temporary "shutdown"
      // Direction 0 is used as the heading for a disabled ship.
      victim.direction = 0;

      try
      {
        SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Hit.wav", sound);
        SoundBuffer.Play(0, BufferPlayFlags.Default);
      }
      catch
      {
        Utils.PlaySound(MEDIA_ROOT + "Hit.WAV");
      }

      //If the collision was caused by a player then the source player gets a point
      if (source == null) //No source, so it's a -1 to the victim
        victim.score--;
      else
      {
        source.score++;
        // Reaching TOP_SCORE (5) stops the timer, draws one last frame and asks the application to
        // exit.
        if (source.score >= TOP_SCORE)
        {
          gameState.currentState = GameState.State.gameOver;
          timer.Stop();
          Invalidate();
          System.Windows.Forms.Application.Exit();
        }
      }
    }

    /// <summary>
    /// Action taken when a missile collides with an asteroid. Shrinks the asteroid
    /// or restores it to full size if it's already really small
    /// </summary>
    /// <param name="victim">The asteroid in question</param>
    public void AsteroidCollided(AnimatedImage victim)
    {
      // Each hit halves the asteroid's width, and anything 12 or smaller goes back to 50. For
      // example, 50 becomes 25, then 12, then 50 again.
      int newSize = (victim.imageWidth <= 12 ? 50 : victim.imageWidth / 2);
      victim.RescaleImage(newSize, newSize);
    }

    /// <summary>
    /// Simply checks to see whether we should have the computer move a ship, and if so, it calls
    /// SpaceFighterAI
    /// </summary>
    public void AlienAI_Timer_Click(object sender, System.EventArgs e)
    {
      if (gameState.currentMode == GameState.Mode.singlePlayer)
        SpaceFighterAI();
    }

    /// <summary>
    /// This method makes the computer seem intelligent. :)
    /// </summary>
    public void SpaceFighterAI()
    {
      // In single play the computer ship is revived at once at a random spot instead of waiting
      // for a repair key.
      if (!player1.isActive)
      {
        player1.isActive = true;
        player1.RandomizePosition();
      }
      // A new Random is made on every call, so it is seeded from the clock each time.
      Random r = new Random(); //My one decision-making component

      int choice = r.Next(10);

      // A roll of 0 to 4 means the computer does nothing this tick, which happens half the time.
      if (choice < 5) return;

      // Rolls 5 to 7 teleport player 1 away when it is within 70 pixels of the sun on both axes.
      if (choice < 8
        && player1.imagePosX < theSun.imagePosX + 70
        && player1.imagePosX > theSun.imagePosX - 70
        && player1.imagePosY > theSun.imagePosY - 70
        && player1.imagePosY < theSun.imagePosY + 70)
        player1.RandomizePosition(); //too close to the sun--pop!

      // Also on rolls 5 to 7, any live enemy missile makes the computer turn away and thrust,
      // ending its turn.
      if (choice < 8)
      {
        for (int j = 0; j < MAX_MISSILES; j++)
        {
          if (player2Missiles[j].isActive)
          {
            //well, now we gotta run!
            Evade(player2Missiles[j]);
            p1LastDirection = player1.direction;
            EngageThrusters(player1);
            return;
          }
        }
      }
      // With the enemy disabled there is nothing to aim at, so only the steps above can happen.
      if (!player2.isActive) return; //No enemy to track or shoot

      //Track directions and fire 
      Track();

      p1LastDirection = player1.direction;

      // A roll of 9 always thrusts. A roll of 8 fires when none of the lined-up cases below apply.
      if (choice >= 9) //Pretty often he'll use thrusters regardless of whether or not he Tracks
        EngageThrusters(player1);
      else if (player1.imagePosX > player2.imagePosX
        && player1.imagePosY < player2.imagePosY
        && player2.imagePosX - player1.imagePosX == -1 * (player2.imagePosY - player1.imagePosY))
        FireMissile(player1, player1Missiles);//P1 is NE of P2, P2 is facing SW
      else if (player1.imagePosX < player2.imagePosX
        && player1.imagePosY >= player2.imagePosY - 10
        && player1.imagePosY <= player2.imagePosY + 10)
        FireMissile(player1, player1Missiles);//P1 is W of P2

      else if (player1.imagePosX < player2.imagePosX
        && player1.imagePosY < player2.imagePosY
        && player2.imagePosX - player1.imagePosX == player2.imagePosY - player1.imagePosY)
        FireMissile(player1, player1Missiles);//p1 is NW of p2, p2 is facing SE
      else if (player1.imagePosX >= player2.imagePosX - 10
        && player1.imagePosX <= player2.imagePosX + 10
        && player1.imagePosY > player2.imagePosY)
        FireMissile(player1, player1Missiles);//p1 is N of p2
      else if (player1.imagePosX >= player2.imagePosX - 10
        && player1.imagePosX <= player2.imagePosX + 10
        && player1.imagePosY < player2.imagePosY)
        FireMissile(player1, player1Missiles);//P1 is S of P2
      else if (player1.imagePosX > player2.imagePosX
        && player1.imagePosY > player2.imagePosY
        && player2.imagePosX - player1.imagePosX == player2.imagePosY - player1.imagePosY)
        FireMissile(player1, player1Missiles);//p1 is SE of p2, p2 is facing NW
      else if (player1.imagePosX > player2.imagePosX
        && player1.imagePosY >= player2.imagePosY - 10
        && player1.imagePosY <= player2.imagePosY + 10)
        FireMissile(player1, player1Missiles);//P1 is E of P2
      else if (player1.imagePosX > player2.imagePosX
        && player1.imagePosY < player2.imagePosY
        && player2.imagePosX - player1.imagePosX == -1 * (player2.imagePosY - player1.imagePosY))
        FireMissile(player1, player1Missiles);//P1 is SW of P2, P2 is facing NE
      else if (choice >= 8) //Lots of opportunity to miss in this one
        FireMissile(player1, player1Missiles);

    }

    /// <summary>
    /// This method helps the Alien ship to aim its missiles and rotation
    /// to attempt to dail in on the player.
    /// </summary>
    public void Track()
    {
      // If both ships share the same point, no case matches and the direction set is 0.
      int newDirection = 0;

      if (player1.imagePosX > player2.imagePosX && player1.imagePosY > player2.imagePosY) //player 1 is SE
        newDirection = (int)Direction.NORTH_WEST;
      else if (player1.imagePosX > player2.imagePosX && player1.imagePosY < player2.imagePosY) //player 1 is NE
        newDirection = (int)Direction.SOUTH_WEST;
      else if (player1.imagePosX < player2.imagePosX && player1.imagePosY > player2.imagePosY) //player 1 is SW
        newDirection = (int)Direction.NORTH_EAST;
      else if (player1.imagePosX < player2.imagePosX && player1.imagePosY < player2.imagePosY) //player 1 is NW
        newDirection = (int)Direction.SOUTH_EAST;
      else if (player1.imagePosX > player2.imagePosX) //player 1 is E
        newDirection = (int)Direction.WEST;
      else if (player1.imagePosX < player2.imagePosX) //player 1 is W
        newDirection = (int)Direction.EAST;
      else if (player1.imagePosY > player2.imagePosY) //player 1 is S
        newDirection = (int)Direction.NORTH;
      else if (player1.imagePosY < player2.imagePosY) //player 1 is N
        newDirection = (int)Direction.SOUTH;

      Random r = new Random();
      // Next(10) > 5 is true for 6 to 9, so the turn is taken 4 times in 10. This keeps the
      // computer's aim from being perfect.
      if (r.Next(10) > 5)
      {
        player1.direction = newDirection;
        player1.Animate();
      }
    }

    /// <summary>
    /// This method helps the Alien ship to Evade missile flak
    /// to attempt to avoid the player's missiles.
    /// </summary>
    public void Evade(AnimatedImage inbound)
    {
      int newDirection = 0;

      switch (inbound.direction) //Are you heading directly toward ME??
      {
        case (int)Direction.SOUTH:
          if (player1.imagePosY > inbound.imagePosY)//Player below missile
            if (player1.imagePosX > inbound.imagePosX) //Right of missile
              newDirection = (int)Direction.EAST;
            else //Must be left
              newDirection = (int)Direction.WEST;
          break;
        case (int)Direction.WEST:
          if (player1.imagePosX < inbound.imagePosX)
            if (player1.imagePosY <= inbound.imagePosY)
              newDirection = (int)Direction.NORTH;
            else
              newDirection = (int)Direction.SOUTH;
          break;
        case (int)Direction.EAST:
          if (player1.imagePosX > inbound.imagePosX)
            if (player1.imagePosY <= inbound.imagePosY)
              newDirection = (int)Direction.NORTH;
            else
              newDirection = (int)Direction.SOUTH;
          break;
        case (int)Direction.NORTH:
          if (player1.imagePosY < inbound.imagePosY)
            if (player1.imagePosX > inbound.imagePosX)
              newDirection = (int)Direction.EAST;
            else
              newDirection = (int)Direction.WEST;
          break;
      }

      // Zero means the missile is not heading toward the ship along its axis, or is heading in a
      // direction not listed, so the ship keeps its course.
      if (newDirection > 0)
      {
        Random r = new Random();
        if (r.Next(10) > 5)
        {
          player1.direction = newDirection;
          player1.Animate();
        }
      }
    }

    /// <summary>
    /// This method checks to see whether the keys that are associated with actions
    /// are currently pressed. It updates the game state accordingly, and takes any
    /// action that needs to be taken because of what keys were pressed.
    /// </summary>
    private void Keyboard_Tick(object sender, System.EventArgs e)
    {
      DirectXException.IgnoreExceptions();

      if (gameState.currentState != GameState.State.run) return;

      // The keyboard device is created once and acquired on every tick before its state is read.
      if (keyboard == null)
        keyboard = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
      keyboard.Properties.BufferSize = 8;
      keyboard.Acquire();

      KeyboardState state = keyboard.GetCurrentKeyboardState();

      // Every key in the range is looked at, so several held keys act in the same tick. For
      // example, thrust, turn and fire can all happen together.
      for (Key i = Key.Escape; i <= Key.MediaSelect; i++)
      {//Yeah this is nasty, and yeah i could've used a switch statement, no I didn't
        if (state[i] && i == Key.W) //Player 1 USE THRUSTERS
        {
          p1LastDirection = player1.direction;
          EngageThrusters(player1);
        }
        else if (state[i] && i == Key.A) //Player 1 CCW
        {
          // Turning is ignored while the ship is disabled. A positive step turns counter-clockwise
          // and a negative step turns clockwise.
          if (player1.isActive) player1.RotateDirection(1);
        }
        else if (state[i] && i == Key.D) //Player 1 CW
        {
          if (player1.isActive) player1.RotateDirection(-1);
        }
        else if (state[i] && i == Key.S) //Player 1 REPAIR (plz NOTHING in range)
        {
          // Repair always moves the ship to a random place, even when it is still active.
          if (!player1.isActive) player1.isActive = true;
          player1.RandomizePosition();
        }
        else if (state[i] && i == Key.Space) //Player 1 FIRE (or more correctly, create a new missile owned by player 1)
          FireMissile(player1, player1Missiles);
        else if (state[i] && i == Key.UpArrow) //Player 2 USE THRUSTERS
        {
          p2LastDirection = player2.direction;
          EngageThrusters(player2);
        }
        else if (state[i] && i == Key.LeftArrow) //Player 2 CCW
        {
          if (player2.isActive) player2.RotateDirection(1);
        }
        else if (state[i] && i == Key.RightArrow) //Player 2 CW
        {
          if (player2.isActive) player2.RotateDirection(-1);
        }
        else if (state[i] && i == Key.DownArrow) //Player 2 REPAIR (plz NOTHING in range)
        {
          if (!player2.isActive) player2.isActive = true;
          player2.RandomizePosition();
        }
        else if (state[i] && i == Key.NumPad0) //Player 2 FIRE (or more correctly, create a new missile owned by player 2)
          FireMissile(player2, player2Missiles);
        else if (state[i] && i == Key.Escape)
        {//Quit the game
          System.Windows.Forms.Application.Exit();
        }
      }
    }

    /// <summary>
    /// This method checks to see whether the buttons on the attached joystick are pressed.
    /// It takes anything necessary when they're actually pressed.
    /// </summary>
    private void Joystick_Tick(object sender, System.EventArgs e)
    {
      DirectXException.IgnoreExceptions();

      // Only the first attached game controller is used, and it always steers player 2. Its
      // device is kept for later ticks.
      if (joystick == null)
      foreach (DeviceInstance instance in Microsoft.DirectX.DirectInput.Manager.GetDevices(Microsoft.DirectX.DirectInput.DeviceClass.GameControl, Microsoft.DirectX.DirectInput.EnumDevicesFlags.AttachedOnly))
      {
        joystick = new Microsoft.DirectX.DirectInput.Device(instance.InstanceGuid);
        break;
      }

      if (joystick == null) return; //No joystick

      //Set the data format to the c_dfDIJoystick pre-defined format.
      joystick.SetDataFormat(DeviceDataFormat.Joystick);

      // Set the coorperative level to let DInput know how this device should
      // interact with the system and with other DInput applications. We will
      // not exclusively acquire the device. Also note that using DISCL_BACKGROUND
      // while using DISCL_EXCLUSIVE will fail under NT unless you and follow
      // OpenInputDevice with an UnacquireInputDevice.
      foreach (DeviceObjectInstance doi in joystick.Objects)
        if ((doi.ObjectId & (int)DeviceObjectTypeFlags.Axis) != 0)
          joystick.Properties.SetRange(ParameterHow.ById, doi.ObjectId, new InputRange(-1000, 1000));

      joystick.SetCooperativeLevel(this, Microsoft.DirectX.DirectInput.CooperativeLevelFlags.Background | Microsoft.DirectX.DirectInput.CooperativeLevelFlags.NonExclusive);
      joystick.Properties.AxisModeAbsolute = true;

      joystick.Acquire();
      joystick.Poll();
      State = joystick.CurrentJoystickState;

      // Pulling the stick back past 600 on Y repairs and moves player 2. The SOUTH WEST and SOUTH
      // EAST cases below use the same Y range, so they turn the ship in the same tick.
      if (State.Y > 600)
      {//Pilot back on the joystick "repairs" (player2 is always the joystick controlled ship)
        if (!player2.isActive) player2.isActive = true;
        player2.RandomizePosition();
      }

      if (player2.isActive) //it's ok to make movements as long as we're live
      {
        if (State.X < -400 && State.Y > 600) //SOUTH WEST
          player2.RotateDirection(1);
        else if (State.X > 500 && State.Y > 600) //SOUTH EAST
          player2.RotateDirection(-1);
        else if (State.X < -400 && State.Y < -500)//NORTH WEST
          player2.RotateDirection(1);
        else if (State.X > 500 && State.Y < -500) //NORTH EAST
          player2.RotateDirection(-1);
        else if (State.X < -400)//WEST
          player2.RotateDirection(1);
        else if (State.X > 500) //EAST
          player2.RotateDirection(-1);
        else if (State.Y < -500) //NORTH
        {
          p2LastDirection = player2.direction;
          EngageThrusters(player2);
        }

        byte[] buttonsPressed = State.GetButtons();
        foreach (byte button in buttonsPressed)
        {
          // In DirectInput button bytes, the high bit 0x80 means the button is down.
          if ((button & 0x80) != 0)
            for (int i = 0; i < MAX_MISSILES; i++)
            {
              // Fires only when a missile slot is free. FireMissile itself then picks the first
              // free slot.
              if (!player2Missiles[i].isActive)
              {
                FireMissile(player2, player2Missiles);
                break;
              }
            }
        }
      }
    }

    /// <summary>
    /// For TimedEvents associated with an AnimatedImage. Controls what should happen on a
    /// certain timer tick.
    /// </summary>
    /// <remarks>
    /// This one just makes the ship seem in motion, it doesn't actually thrust. A subtle but
    /// key difference!
    /// </remarks>
    public void PlayerThrust(TimedEvent e, object obj)
    {
      if (gameState.currentState == GameState.State.gameOver)
      {
        e.isActive = false;
        return;
      }
      Player play = (Player)obj;

      int currentDirection = play.direction;
      // The ship's facing is swapped for the stored thrust heading for the two moves and then put
      // back at 839, so turning while thrusting changes how it looks but not where it drifts.
      play.direction = (play == player1 ? p1LastDirection : p2LastDirection);

      //Two moves, but then we'll check for interactions
      //We can cascade this function if needed for smoother action!
      play.Animate();

      play.Animate();

      play.direction = currentDirection;

      play.WrapInBox();
      // Each thrust step is followed by a crash check, since a step can carry a ship into the sun,
      // the other ship or an asteroid.
      CheckShipCollision(play);
    }

    /// <summary>
    /// For TimedEvents associated with an AnimatedImage. Controls what should happen on a
    /// certain timer tick.
    /// </summary>
    public void MoveMissile(TimedEvent e, object obj)
    {
      if (gameState.currentState == GameState.State.gameOver)
      {
        e.isActive = false;
        return;
      }
      AnimatedImage missile = (AnimatedImage)obj;
      // If the missile was already spent, its event is switched off here. The loop below still
      // moves it, but the collision check skips inactive missiles.
      if (!missile.isActive) e.isActive = false;

      // The missile takes currentSpeed steps per tick, which is 5 by default, and is checked after
      // each step so it cannot skip past a target.
      for (int i = 0; i < gameState.currentSpeed; i++)
      {
        missile.Animate();
        missile.WrapInBox();
        CheckMissileCollision(missile);
      }

      // A missile's life is its event's tick count. Once the counter reaches 1 or less, the
      // missile is retired even if it has hit nothing.
      if (e.tickCounter <= 1) missile.isActive = false; //A little animation is all he's good for
    }

    public void MoveAsteroids(TimedEvent e, object obj)
    {
      // Turning asteroids off also switches off their timed events the next time they fire.
      if (gameState.currentState == GameState.State.gameOver || !useAsteroids)
      {
        e.isActive = false;
        return;
      }

      Random r = new Random();
      for (int i = 0; i < MAX_ASTEROIDS; i++)
      {
        // Each asteroid changes course 2 times in 10 (rolls 8 or 9), picking a direction from 1 to
        // 7.
        if (r.Next(10) > 7)
          asteroids[i].direction = r.Next(1, 8);
        asteroids[i].Animate();
        asteroids[i].WrapInBox();
        // Collisions are checked after every single asteroid moves, so a crash is found as soon as
        // it happens.
        CheckAsteroidCollision();
      }
    }

    /// <summary>
    /// Check to see if we need to pull someone in and if so, do it and play the sound
    /// </summary>
    public void Gravity(TimedEvent e, object obj)
    {
      // Only active ships are pulled, but the gravity sound plays on every tick either way.
      if (player1.isActive)
      {
        ExertGravitationalPull(player1);
        CheckShipCollision(player1);
      }
      if (player2.isActive)
      {
        ExertGravitationalPull(player2);
        CheckShipCollision(player2);
      }

      try
      {
        SoundBuffer = new SecondaryBuffer(MEDIA_ROOT + "Gravity.wav", sound);
        SoundBuffer.Play(0, BufferPlayFlags.Default);
      }
      catch
      {
        Utils.PlaySound(MEDIA_ROOT + "Gravity.WAV");
      }
    }

    /// <summary>
    /// Called whenever a paint event occurs, just causes a refresh
    /// </summary>
    public void ScreenRefresh(TimedEvent e, object obj)
    {
      Invalidate();
    }

    #region Event handlers
    private void TwoPlayer_Click(object sender, System.EventArgs e)
    {
      gameState.currentMode = GameState.Mode.twoPlayer;
      Setup();
    }

    private void SinglePlayer_Click(object sender, System.EventArgs e)
    {
      gameState.currentMode = GameState.Mode.singlePlayer;
      Setup();
    }

    private void UseAsteroids_Click(object sender, System.EventArgs e)
    {
      menuItem5.Checked = !menuItem5.Checked;
      useAsteroids = menuItem5.Checked;

      for (int i = 0; i < MAX_ASTEROIDS; i++)
      {
        asteroids[i].isActive = useAsteroids;
        // Asteroid events are named "asteroid0" to "asteroid3" and are switched with the asteroids
        // themselves.
        timer.getEvent("asteroid" + i).isActive = useAsteroids;
      }
    }


    #endregion

    public void ExitApplication()
    {
      if (System.Windows.Forms.MessageBox.Show("Are you sure you want to quit?", "End Game", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        System.Windows.Forms.Application.Exit();
    }

    /// <summary>
    /// This is the key method for the timer, as it invokes paint calls.
    /// </summary>
    public void Invalidate()
    {
      if (IsDisposed)
        return;
      // This hides Form.Invalidate and calls OnPaint at once with a new Graphics for the whole
      // window, so the painting happens right away rather than being queued.
      using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(this.Handle))
        OnPaint(new System.Windows.Forms.PaintEventArgs(g, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size)));
    }

    /// <summary>
    /// Draws the sun, both ships with their exhaust while thrusting, the missiles, the asteroids
    /// and both scores into the back buffer, then flips it to the screen.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
      buffer.ColorFill(System.Drawing.Color.Black);

      destination = new System.Drawing.Rectangle(theSun.imagePosX, theSun.imagePosY, theSun.imageWidth, theSun.imageHeight);
      buffer.Draw(destination, TheSunDraw, DrawFlags.Wait);

      for (int i = 0; i < MAX_ASTEROIDS; i++)
        if (asteroids[i].isActive)
        {
          destination = new System.Drawing.Rectangle(asteroids[i].imagePosX, asteroids[i].imagePosY, asteroids[i].imageWidth, asteroids[i].imageHeight);
          buffer.Draw(destination, AsteroidDraw[i], DrawFlags.Wait);
        }

      for (int i = 0; i < MAX_MISSILES; i++)
      {
        if (player1Missiles[i].isActive)
        {
          destination = new System.Drawing.Rectangle(player1Missiles[i].imagePosX, player1Missiles[i].imagePosY, player1Missiles[i].imageWidth, player1Missiles[i].imageHeight);
          buffer.Draw(destination, PlayerLMissilesDraw[i], DrawFlags.Wait);
        }
        if (player2Missiles[i].isActive)
        {
          destination = new System.Drawing.Rectangle(player2Missiles[i].imagePosX, player2Missiles[i].imagePosY, player2Missiles[i].imageWidth, player2Missiles[i].imageHeight);
          buffer.Draw(destination, PlayerRMissilesDraw[i], DrawFlags.Wait);
        }
      }

      DrawShip(player1, PlayerLDraw, p1Event);
      DrawShip(player2, PlayerRDraw, p2Event);

      buffer.ForeColor = System.Drawing.Color.Yellow;
      buffer.DrawText(100, SCALE, "Player 1: " + player1.score, false);
      buffer.DrawText(400, SCALE, "Player 2: " + player2.score, false);

      primary.Flip(buffer, FlipFlags.Wait);
    }

    /// <summary>
    /// Draws a ship facing its direction (0, after a crash, is the fireball), with the exhaust
    /// behind it while its thrust event is active.
    /// </summary>
    private void DrawShip(Player ship, Surface[] shipDraw, TimedEvent thrust)
    {
      // Offsets that put the exhaust behind a ship heading in each direction
      int[] behindX = {0, 1, 0, -1, -1, -1, 0, 1, 1};
      int[] behindY = {0, -1, -1, -1, 0, 1, 1, 1, 0};
      int direction = ship.direction;

      if (thrust.isActive && direction > 0)
      {
        destination = new System.Drawing.Rectangle(ship.imagePosX + behindX[direction] * SCALE / 2, ship.imagePosY + behindY[direction] * SCALE / 2, SCALE, SCALE);
        buffer.Draw(destination, ExhaustDraw[direction], DrawFlags.Wait);
      }
      destination = new System.Drawing.Rectangle(ship.imagePosX, ship.imagePosY, ship.imageWidth, ship.imageHeight);
      buffer.Draw(destination, shipDraw[direction], DrawFlags.Wait);
    }

    private void SpaceFighter_Load(object sender, System.EventArgs e)
    {
      // Input polling starts when the form loads, but key handling does nothing until Setup sets
      // the state to run.
      Joystick.Start();
      Keyboard.Start();
    }
  }
}
