using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using GameClasses;

namespace Games
{    
    public class MultiImagePlayer : PlayerImageArray
    {      
/// <summary>
/// This example demonstrates the following concepts:
///     1) Detecting & Avoiding walls
///     2) Array-Based Animation
///     3) Multiplayer on a single keyboard and joystick
///     4) Independant timers & events
/// </summary>
    public bool isChomping;
    public MultiImagePlayer(int nImages) : base(nImages)
    { isChomping = false;  }

    public void Display(Graphics g)
    {
        int imageNumber;
        switch(direction)
        {    
            // Direction codes follow the keyboard mapping: 6 up, 2 down, 4 right, 8 left. Each
            // direction owns an image pair: even is the resting frame, odd is the chomping frame.
            case 6 : imageNumber = (isChomping) ? 7 : 6; break;
            case 2 : imageNumber = (isChomping) ? 1 : 0; break;
            case 4 : imageNumber = (isChomping) ? 5 : 4; break;
            // The default branch covers direction 8 and any other value.
            default: imageNumber = (isChomping) ? 3 : 2; break;
        }            
        // This guard skips drawing when the array holds fewer than 8 images.
        if (imageNumber >= 0 && imageNumber < aImages.GetLength(0))
            g.DrawImage(aImages[imageNumber], imagePosX, imagePosY, 
                imageWidth, imageHeight);                
    }
    /// <summary>
    /// This returns the same index as Display(Graphics). OnPaint uses it to pick from the 8-entry
    /// player textures, so both switches must stay alike.
    /// </summary>
    public int Display()
    {
         int imageNumber;
        switch(direction)
        {    
            case 6 : imageNumber = (isChomping) ? 7 : 6; break;
            case 2 : imageNumber = (isChomping) ? 1 : 0; break;
            case 4 : imageNumber = (isChomping) ? 5 : 4; break;
            default: imageNumber = (isChomping) ? 3 : 2; break;
        }     
        return imageNumber;
    }
    }
    
    public partial class RatRacer : System.Windows.Forms.Form
    {
        /// <summary>
        /// The 600x400 window is 24 x 16 units of SCALE. All layout coordinates are multiples or
        /// fractions of it, and SCALE/3 (8) is used as the wall thickness at the borders.
        /// </summary>
        private const int SCALE = 25;             // Standard size for an image
        private const int TIMER_BASE = 40;        // Base # of MS for the timer
        private const int NUM_CATS = 4;           // # of cats
        /// <summary>
        /// With SCALE = 25 there are 24 pieces of cheese.
        /// </summary>
        private const int NUM_CHEESE = SCALE - 1; // # of pieces of cheese   
        private const int SCORE_CHEESE = 10;      // Cheese points

        private Microsoft.DirectX.Direct3D.Device device;
        private Microsoft.DirectX.Direct3D.Texture[] player1Texture;
        private Microsoft.DirectX.Direct3D.Texture[] player2Texture;
        private Microsoft.DirectX.Direct3D.Texture WallTexture;
        private Microsoft.DirectX.Direct3D.Sprite sprite;
        private Microsoft.DirectX.Direct3D.Font Fonts3D;
        private Microsoft.DirectX.DirectSound.Device sound;
        private Microsoft.DirectX.DirectSound.SecondaryBuffer SoundBuffer;
        private Microsoft.DirectX.DirectInput.Device keyboard = null; 
        private Microsoft.DirectX.DirectInput.Device joystick = null;  
        public  Microsoft.DirectX.DirectInput.JoystickState JState;
        private System.Windows.Forms.Timer Joystick;
        private System.Windows.Forms.Timer Keyboard;
        
        private float CatX;
        private float CatY;
        private Microsoft.DirectX.Vector2 CatScaling;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.ComponentModel.Container components=null;
        
        GameState gameState; // Allows for Single and Two-Player modes

        int                 level;      // Level of the game
        private bool        clear;      // Whether the Credit screen has been cleared

        MultiImagePlayer    player1;
        MultiImagePlayer    player2;
        ArrayList           walls;      // Walls in the current level
        AnimatedImage[]     cheese;     // Array of Cheese
        Microsoft.DirectX.Direct3D.Texture CheeseTexture;
        AnimatedImage[]     cats;       // Array of Cats
        Microsoft.DirectX.Direct3D.Texture[] CatsTexture;
        GameTimer           timer;      // Controls overall game speed

        
        [STAThread]
        static void Main() 
        {
            Application.Run(new RatRacer());
        }     

        /// <summary>
        /// Scores and deaths reset here. Setting level to 0 before NextLevel makes every new game
        /// start on the spiral.
        /// </summary>
        public void Setup()
        {   /// Called when the Game is set up from the menu. Used to initialize
            /// variables.

            gameState.currentSpeed = 3;   // Medium speed
            gameState.currentState = GameState.State.Running;

            for(int i = 0; i < NUM_CATS; i++)
                cats[i].RescaleImage(SCALE/2, SCALE/2);

            player1.score = 0;
            player2.score = 0;
            player1.deaths = 0;
            player2.deaths = 0;
            
            timer.Start();
            level = 0;
            NextLevel();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();

            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.menuItem1});
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Rat Racer";
            this.menuItem1.Click += new System.EventHandler(this.SinglePlayer_Click);
           
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(600, 400);  // Standard Window Size
            this.BackColor = System.Drawing.Color.Black;
            this.Menu = this.mainMenu1;
            this.Name = "RatRacer";
            this.Text = "Rat Racer";
            this.Load += new System.EventHandler(this.RatRacer_Load);

            this.Joystick = new System.Windows.Forms.Timer(this.components);
            this.Joystick.Tick += new System.EventHandler(this.Joystick_Tick);
            this.Keyboard = new System.Windows.Forms.Timer(this.components);
            this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
        }
        private void NextLevel()
        {   /// Called when the Game is set up, or when the Players eat the
            /// Cheese. The Players' X & Y start positions are reset, and 
            /// the map undergoes transformation.

            player1.isActive = true;    // Not dead, start moving again
            player2.isActive = true;

            // One Random serves both the cats and the cheese. A new instance per level is seeded
            // from the clock.
            Random rnd = new Random();
            for(int i = 0; i < NUM_CATS; i++) 
            {   if(i % 2 == 0) // Alternate cat birthing regions
                    cats[i].imagePosX = 3 * SCALE + SCALE/3;
                else 
                    cats[i].imagePosX = rnd.Next(ClientSize.Width);
                if(i < 2)
                    cats[i].imagePosY = 3 * SCALE + SCALE/3;
                else
                    cats[i].imagePosY = rnd.Next(ClientSize.Height);
            }
            /// Builds the walls of the next level. The three maps are
            /// used in turn.
        
            walls = new ArrayList();
            // level is post-incremented, so Setup's level = 0 loads the spiral (default case)
            // first, then layout 1, then layout 2, then repeats.
            switch ( (level++) % 3)
            {
                case 2 :    // Closed room with inner walls
                    walls.Add(new Wall(1, new Point (0, 0),   ClientSize.Width, Color.Blue));
                    walls.Add(new Wall(1, new Point (0, ClientSize.Height - SCALE/3),                            ClientSize.Width, Color.Blue));
                    walls.Add(new Wall(2, new Point (0, 0),   ClientSize.Height, Color.Blue));
                    walls.Add(new Wall(2, new Point (ClientSize.Width - SCALE/3, 0), ClientSize.Height, Color.Blue));
                    
                    // i takes the values 125 and 275, giving two horizontal walls from x = 150 to
                    // 450.
                    for(int i = SCALE*5; i <= SCALE*11; i+= 6*SCALE)      
                        walls.Add(new Wall(1, new Point(6*SCALE, i), 12*SCALE, Color.Blue));

                    // The step is 12*25 - 8 = 292, so i is 150 and then 442. The right-hand walls
                    // end at 450, the end of the horizontal walls. The next value, 734, stops the
                    // loop.
                    for(int i = 6*SCALE; i <= 18*SCALE; i+= 12 * SCALE - SCALE/3) {      
                        walls.Add(new Wall(2, new Point(i, 5 * SCALE), 2 * SCALE, Color.Blue));
                        walls.Add(new Wall(2, new Point(i, 9 * SCALE), 2 * SCALE, Color.Blue));
                    }    
                    player1.imagePosX = ClientSize.Width/2;
                    player2.imagePosX = ClientSize.Width/2;
                    player1.imagePosY = SCALE;
                    player2.imagePosY = ClientSize.Height - 2 * SCALE;
                    player1.direction = 8;
                    player2.direction = 4;
                    break;
                case 1 :    // Horizontal Rooms with Walls, staggered along top and bottom
                    walls.Add(new Wall(1, new Point (0, 0),    ClientSize.Width, Color.Blue));
                    walls.Add(new Wall(1, new Point (0, ClientSize.Height - SCALE/3), ClientSize.Width, Color.Blue));

                    // i runs 0, 100, ... 600. Even steps (0, 200, 400, 600) hang a 200-high wall
                    // from y = 100. Odd steps (100, 300, 500) get 130-high stubs at top and
                    // bottom, which leave a gap from y = 130 to 270 in a 400-high window.
                    for(int i = 0; i <= 24 * SCALE; i+= 4 * SCALE)      
                    {
                        if((i / (4 * SCALE)) % 2 == 0)
                            walls.Add(new Wall(2, new Point (i, 4 * SCALE), 8 * SCALE, Color.Blue));
                        else {
                            walls.Add(new Wall(2, new Point (i, 0),  130, Color.Blue));
                            walls.Add(new Wall(2, new Point (i, ClientSize.Height - 130), 130, Color.Blue));
                        }
                    }
                    player1.imagePosX = 4 * SCALE;
                    player2.imagePosX = 4 * SCALE;
                    player1.imagePosY = ClientSize.Height/2;
                    player2.imagePosY = ClientSize.Height/2;
                    player1.direction = 4;
                    player2.direction = 8;
                    break;
                default :   // Spiral of walls, open on left & right
                    // The spiral centres on (300, 200), the middle of the 600x400 client area.
                    int baseX = 12 * SCALE, baseY = 8 * SCALE;
            
                    walls.Add(new Wall(1, new Point (baseX, baseY), SCALE, Color.Blue));

                    walls.Add(new Wall(2, new Point (baseX + SCALE, baseY), 2 * SCALE, Color.Blue));   // 1st Major Wall

                    walls.Add(new Wall(1, new Point (baseX - 2 * SCALE, baseY + 2* SCALE), 3 * SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX - 2 * SCALE, baseY - 2* SCALE), 4 * SCALE, Color.Blue));   
                    walls.Add(new Wall(1, new Point (baseX - 2 * SCALE, baseY - 2* SCALE), 5 * SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX + 3 * SCALE, baseY - 2* SCALE), 6 * SCALE, Color.Blue));   

                    walls.Add(new Wall(1, new Point (baseX - 4 * SCALE, baseY + 4* SCALE), 7 * SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX - 4 * SCALE, baseY - 4* SCALE), 8 * SCALE, Color.Blue));   
                    walls.Add(new Wall(1, new Point (baseX - 4 * SCALE, baseY - 4* SCALE), 9 * SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX + 5 * SCALE, baseY - 4* SCALE), 10* SCALE, Color.Blue));   

                    walls.Add(new Wall(1, new Point (baseX - 6 * SCALE, baseY + 6* SCALE), 11* SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX - 6 * SCALE, baseY - 6* SCALE), 12* SCALE, Color.Blue));   
                    
                    // These outer-ring walls close the spiral on three sides around the inner
                    // turns.
                    walls.Add(new Wall(1, new Point (baseX - 8 * SCALE, baseY - 6* SCALE), 16* SCALE, Color.Blue));   
                    walls.Add(new Wall(2, new Point (baseX - 9 * SCALE, baseY - 4* SCALE), 10* SCALE, Color.Blue));
                    walls.Add(new Wall(2, new Point (baseX + 8 * SCALE, baseY - 4* SCALE), 10* SCALE, Color.Blue));
                    
                    // The top and bottom walls
                    walls.Add(new Wall(1, new Point (0, 0),    ClientSize.Width, Color.Blue));
                    walls.Add(new Wall(1, new Point (0, ClientSize.Height - SCALE/3),         ClientSize.Width, Color.Blue));

                    // The left and right walls leave an opening from y = 188 to 225, so movers can
                    // pass out through the sides.
                    walls.Add(new Wall(2, new Point (0, 0),    ClientSize.Height/2 - SCALE/2,   Color.Blue));
                    walls.Add(new Wall(2, new Point (0, ClientSize.Height/2 + SCALE),  ClientSize.Height/2 - SCALE,             Color.Blue));
                    
                    walls.Add(new Wall(2, new Point (ClientSize.Width - SCALE/3, 0),          ClientSize.Height/2 - SCALE/2,   Color.Blue));
                    walls.Add(new Wall(2, new Point (ClientSize.Width - SCALE/3, ClientSize.Height/2 + SCALE), ClientSize.Height/2 - SCALE,             Color.Blue));
                    player1.imagePosX = 4 * SCALE;
                    player2.imagePosX = 4 * SCALE;
                    player1.imagePosY = ClientSize.Height/2;
                    player2.imagePosY = ClientSize.Height/2;
                    player1.direction = 4;
                    player2.direction = 8;
                    break;
            }
            /// Randomly add Cheese to locations on the map. Cheese cannot
            /// exist with in a wall. This continues until NUM_CHEESE pieces
            /// of cheese are created.
            for(int i = 0; i < NUM_CHEESE; i++)
            {   
                // Positions are drawn again until the cheese touches no wall. doBounce is false
                // here, so the check only tests and never moves the cheese.
                do 
                {
                    // The range from SCALE/3 (8) to size - 8 keeps cheese off the outer strip
                    // where the border walls sit.
                    cheese[i].imagePosX = rnd.Next(SCALE/3,ClientSize.Width  - SCALE/3);
                    cheese[i].imagePosY = rnd.Next(SCALE/3,ClientSize.Height - SCALE/3);
                    cheese[i].isActive = true;
                } while (CheckWallCollision(cheese[i], false));
            }
            try 
            {
                SoundBuffer = new Microsoft.DirectX.DirectSound.SecondaryBuffer("NextLevel.wav", sound);
                SoundBuffer.Play(0,0);
            }
            catch
            {
                Utils.PlaySound("NextLevel.WAV");
            }
        }
        public void MoveMouse(MultiImagePlayer player, int dir)
        {
            // Every step flips the chomp flag, so a moving mouse alternates between its open and
            // closed frames.
            player.isChomping = !player.isChomping;
            player.direction = dir;
            player.Animate();
            // The cat test runs first, so a caught mouse neither eats cheese nor is pushed out of
            // a wall. A cheese hit returns before the wall correction and the wrap.
            if (CheckCatCollision(player)) 
                CatCollided(player);
            else
            {
                if (CheckCheeseCollision(player))   return;
                if (CheckWallCollision(player, true))     return;
                player.WrapInBox();
            }        
        }
        public bool CheeseExists()
        {
            int count = 0;

            for (int i = 0; i < NUM_CHEESE; i++)
                if(!cheese[i].isActive) count++;

            // Play continues while fewer than 21 of the 24 pieces are eaten. When the 21st is
            // eaten this returns false and the next level loads with 3 pieces still uneaten.
            if (count < 21)
                return true;
            else
                return false;
        }
        public bool CheckWallCollision(AnimatedImage item, bool doBounce)
        {   /// If the item intersects a wall, the direction must be changed to avoid
            /// moving through the wall. Sets the item's X & Y position to be 
            /// flush with a wall

            foreach(Wall wall in walls)
                if (wall.Intersects(item))
                {
                    // The item is set flush against the side it came from. Moving up (6) puts it
                    // below a horizontal wall, moving down (2) puts it above. Moving left (8) puts
                    // it right of a vertical wall, moving right (4) puts it left. Moving along the
                    // wall's length leaves it where it is.
                    if (doBounce)
                        if (wall.orientation == 1) // Horizontal wall
                        {
                            if (item.direction == 6)
                                item.imagePosY = wall.start.Y + wall.thickness;
                            else if (item.direction == 2)
                                item.imagePosY = wall.start.Y - item.imageHeight;
                        }
                        else  // Vertical Wall
                            if (item.direction == 8)
                                item.imagePosX = wall.start.X + wall.thickness;
                            else if (item.direction == 4)
                                item.imagePosX = wall.start.X - item.imageWidth;

                    // The check returns on the first wall hit, so only one wall is corrected per
                    // call.
                    return true;
                }
                return false;
        }
        public bool CheckCatCollision(AnimatedImage item)
        {   // If either cat or an item intersect -> the correct thing happens
            for(int i = 0; i < NUM_CATS; i++)
            { if (item.Intersects(cats[i])) return true; }
            return false;
        }
        public bool CheckCheeseCollision(AnimatedImage item)
        {   // If an active item meets an active piece of cheese, that cheese is eaten
            for(int i = 0; i < NUM_CHEESE; i++)
            { if (cheese[i].isActive && item.isActive && item.Intersects(cheese[i])) { CheeseCollided(cheese[i], item); return true; } }
            return false;
        }
        public void CatCollided(AnimatedImage item)
        {   /// If one player dies, the other player plays on. If
            /// they both die, the Game is over.
        
            // Make sure the item is one of the players and then cause the 
            // player to disappear; Plays the Mouse.wav. Detect death and 
            // handle ending the Game by modifying the gameState's state.
            if (item != player1 && item != player2) return;
            
            // The sound plays only when the player is first caught. The game-over test below still
            // runs on every hit.
            if (((Player)item).isActive)
            {
                ((Player)item).isActive = false;
                try 
                {
                    SoundBuffer = new Microsoft.DirectX.DirectSound.SecondaryBuffer("Mouse.wav", sound);
                    SoundBuffer.Play(0,0);
                }
                catch
                {
                    Utils.PlaySound("Mouse.WAV");
                }
            }

            // The game ends only when both mice are inactive. While one is alive, play continues.
            if (!player1.isActive && !player2.isActive)
                gameState.currentState = GameState.State.GameEnded;
        }
        public void CheeseCollided(AnimatedImage theCheese, AnimatedImage item)
        {   /// If a player hit a piece of cheese, give the player score, make
            /// the cheese disapear, and check to see if all the cheese is gone.
            /// If all the cheese is gone, the next level starts
            
            // Make sure the item is one of the players. Cast the item such
            // that the score is used and not the imageXXXX
            if (item != player1 && item != player2) return;
            
            Player p = (Player) item;
            p.score += SCORE_CHEESE;

            theCheese.isActive = false;
            if (!CheeseExists())    NextLevel();
        }
        protected override void OnPaint(PaintEventArgs e)
        {   /// Clears the device, then draws either the credits or the
        /// scores, walls, cheese, cats and players.
        
            device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target, Color.Black, 0, 0);
            
            if (gameState.currentState == GameState.State.GameEnded)
            {   /// When the game has ended, the credits are displayed.            
                Brush writing = Brushes.Yellow;
                Font drawFont = new Font("Algerian", 24);
                Font drawFont2 = new Font("Algerian", 18);
                Graphics g = e.Graphics;

                // The black fill runs only while clear is false, and the flag is then set so it is
                // not repeated.
                if (!this.clear) {
                    g.FillRectangle(Brushes.Black, 0, 0, this.Size.Width, this.Size.Height);
                    this.clear = true;
                }
                g.DrawString("C# and Game Programming", drawFont, writing, 50, 25);
                g.DrawString("DirectX Edition", drawFont, writing, 225, 125);
                g.DrawString("By Jalvibex A. Selvetra", drawFont2, writing, 50, 350);
                drawFont.Dispose();
                drawFont2.Dispose();
             }
            else    
            { 
                device.BeginScene();
                
                Fonts3D.DrawText(player1.score.ToString(), new System.Drawing.Rectangle(100,SCALE,0,0),Microsoft.DirectX.Direct3D.DrawTextFormat.NoClip,Color.Gray);        
                Fonts3D.DrawText(player2.score.ToString(), new System.Drawing.Rectangle(400,SCALE,0,0),Microsoft.DirectX.Direct3D.DrawTextFormat.NoClip,Color.Chocolate);
               
              
                // The array holds at most NUM_CHEESE (24) wall rectangles. The spiral layout adds
                // 20 walls, the most of the three layouts.
                Rectangle[] myRects = new Rectangle[NUM_CHEESE];
                int i =0;
                foreach(Wall wall in walls)
                {
                    myRects[i++] = wall.getRectangle();
                }
               
               // Walls are drawn by clearing their rectangles to blue rather than by sprites. This
               // happens before the sprites are drawn.
               device.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target, Color.Blue, 0, 0, myRects);
               
             

                for(i = 0; i < NUM_CHEESE; i++)
                    if (cheese[i].isActive)
                        sprite.Draw(this.CheeseTexture,new Rectangle(0,0,45,45),new Microsoft.DirectX.Vector2(0.1f, 0.1f),new Microsoft.DirectX.Vector2(.5f, .5f), 0.0f, new Microsoft.DirectX.Vector2(cheese[i].imagePosX, cheese[i].imagePosY), Color.White);

                for(i = 0; i < NUM_CATS; i++)
                    if (cats[i].isActive)
                        sprite.Draw(CatsTexture[i],new Rectangle(0,0,SCALE*5,SCALE*5),CatScaling ,new Microsoft.DirectX.Vector2(.5f, .5f), 0.0f, new Microsoft.DirectX.Vector2(cats[i].imagePosX, cats[i].imagePosY), Color.White);

                // Display() picks the texture index from direction and chomp state.
                if(player1.isActive)
                    sprite.Draw(player1Texture[player1.Display()],new Rectangle(0,0,SCALE*5,SCALE*5),new Microsoft.DirectX.Vector2(0.2f, 0.2f),new Microsoft.DirectX.Vector2(.5f, .5f), 0.0f, new Microsoft.DirectX.Vector2(player1.imagePosX, player1.imagePosY), Color.White);
                if(player2.isActive)
                    sprite.Draw(player2Texture[player2.Display()],new Rectangle(0,0,SCALE*5,SCALE*5),new Microsoft.DirectX.Vector2(0.2f, 0.2f),new Microsoft.DirectX.Vector2(.5f, .5f), 0.0f, new Microsoft.DirectX.Vector2(player2.imagePosX, player2.imagePosY), Color.White);
                 device.EndScene();
                        
                device.Present();
            }
        }

        private void Keyboard_Tick(object sender, System.EventArgs e)
        {
            /// Timed event to trigger when to move the mouse. The timed event
            /// calls the MoveMouse method.
        
            /// User Input. The mouse movements are not influenced by the 
            /// timer event, the event only controls the speed with which
            /// the mouse can move. You can speed up the timer if you are
            /// having trouble playing the game.
        if (gameState.currentState != GameState.State.Running) return; 
        
        if (keyboard == null)
            keyboard = new Microsoft.DirectX.DirectInput.Device(Microsoft.DirectX.DirectInput.SystemGuid.Keyboard);
        keyboard.Properties.BufferSize = 8;
        keyboard.Acquire();

        Microsoft.DirectX.DirectInput.KeyboardState keys = keyboard.GetCurrentKeyboardState();

        // The loop scans every key, so each held arrow or WASD key adds its own move. Holding two
        // keys moves that mouse twice in one tick. Arrows drive player 2, WASD player 1, and
        // Escape exits.
        for(Microsoft.DirectX.DirectInput.Key i = Microsoft.DirectX.DirectInput.Key.Escape;  i <= Microsoft.DirectX.DirectInput.Key.MediaSelect; i++)  {
            if(keys[i] && i == Microsoft.DirectX.DirectInput.Key.UpArrow)
                MoveMouse(player2, 6);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.DownArrow)
                MoveMouse(player2, 2);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.LeftArrow)
                MoveMouse(player2, 8);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.RightArrow)
                MoveMouse(player2, 4);

            if(keys[i] && i == Microsoft.DirectX.DirectInput.Key.W) 
                MoveMouse(player1, 6);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.S)
                MoveMouse(player1, 2);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.A)
                MoveMouse(player1, 8);
            else if (keys[i] && i == Microsoft.DirectX.DirectInput.Key.D)
                MoveMouse(player1, 4);
            if(keys[i] && i == Microsoft.DirectX.DirectInput.Key.Escape)
                Application.Exit();
        }
    }

        private void Joystick_Tick(object sender, System.EventArgs e)
        {
        /// Timed event to trigger when to move the mouse. The timed event
        /// calls the MoveMouse method.
        if (joystick == null)
        foreach(Microsoft.DirectX.DirectInput.DeviceInstance di in 
            Microsoft.DirectX.DirectInput.Manager.GetDevices(
            Microsoft.DirectX.DirectInput.DeviceClass.GameControl,
            Microsoft.DirectX.DirectInput.EnumDevicesFlags.AttachedOnly))
                {
                    // Only the first attached game controller is used, and kept for later ticks.
                    joystick = new Microsoft.DirectX.DirectInput.Device(di.InstanceGuid);
                    break;
                }
        if (joystick == null) return;

        joystick.SetDataFormat(Microsoft.DirectX.DirectInput.DeviceDataFormat.Joystick);  

        foreach(Microsoft.DirectX.DirectInput.DeviceObjectInstance doi in joystick.Objects)
            if ((doi.ObjectId & (int)Microsoft.DirectX.DirectInput.DeviceObjectTypeFlags.Axis) != 0)
                joystick.Properties.SetRange(Microsoft.DirectX.DirectInput.ParameterHow.ById, doi.ObjectId, new Microsoft.DirectX.DirectInput.InputRange(-1000, 1000));

        // NonExclusive | Background lets the stick be read while the window lacks focus.
        joystick.SetCooperativeLevel(this, Microsoft.DirectX.DirectInput.CooperativeLevelFlags.NonExclusive | Microsoft.DirectX.DirectInput.CooperativeLevelFlags.Background);

        joystick.Properties.AxisModeAbsolute = true; 

        joystick.Acquire(); 

        joystick.Poll(); 
        JState = joystick.CurrentJoystickState;  
        
        /// If the joystick is connected, and an input is detected, then switch, otherwise,
        /// just return      
        
        if (player2.isActive)
        {
            if (-400 > JState.X)
                MoveMouse(player2, 8);                   // Left
            else if (500 < JState.X)
                MoveMouse(player2, 4);                   // Right
            else if (-500 > JState.Y)                    // Up
                MoveMouse(player2, 6);
            else if (600 < JState.Y)
                MoveMouse(player2, 2);                   // Down
            }
        }
        public void ScreenRefresh(TimedEvent e, object obj)
        {   // Callback method for the game state timed event 
            // The game timer calls this to redraw each frame.
            Invalidate();
        }

        private void SinglePlayer_Click(object sender, System.EventArgs e)
        {   // Called when the single player menu is clicked
            gameState.currentMode = GameState.Mode.SinglePlayer;
            Setup();
        }
        public void ExitApplication()
        {
            Application.Exit();
        }
        public void Invalidate()
        {
            if (IsDisposed)
                return;
            // This hides Form.Invalidate and paints at once with a fresh Graphics for the window,
            // instead of queueing a paint message.
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(this.Handle))
                OnPaint(new System.Windows.Forms.PaintEventArgs(g, new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size))); 
        }


        /// <summary>
        /// Leaving this empty stops Windows from erasing the background before each paint.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            // Left empty so the back doesn't flicker
        }

        private void RatRacer_Load(object sender, System.EventArgs e)
        {
            // Both input timers start at load, but the keyboard tick ignores input until the state
            // is Running.
            Joystick.Start();
            Keyboard.Start();
        }
    }
}
