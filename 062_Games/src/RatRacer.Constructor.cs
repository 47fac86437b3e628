using System;
using System.Collections;
using System.Windows.Forms;
using GameClasses;

namespace Games
{
    public partial class RatRacer
    {
        private const int CHEESE_SIZE = SCALE / 3;   // Size of a piece of cheese

        public RatRacer()
        {   /// Creates the devices, the textures read from the working folder,
            /// the mice, cheese and cats, and the timer that refreshes the screen.
            InitializeComponent();

            gameState = new GameState();

            // Direct3D device in a window on this form, its sprite engine and score font
            Microsoft.DirectX.Direct3D.PresentParameters presentParams = new Microsoft.DirectX.Direct3D.PresentParameters();
            presentParams.Windowed = true;
            presentParams.SwapEffect = Microsoft.DirectX.Direct3D.SwapEffect.Discard;
            device = new Microsoft.DirectX.Direct3D.Device(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware, this,
                Microsoft.DirectX.Direct3D.CreateFlags.SoftwareVertexProcessing, presentParams);
            sprite = new Microsoft.DirectX.Direct3D.Sprite(device);
            Fonts3D = new Microsoft.DirectX.Direct3D.Font(device, new System.Drawing.Font("Arial", 14));

            // Eight pictures for each mouse: the index MultiImagePlayer.Display() returns
            player1Texture = new Microsoft.DirectX.Direct3D.Texture[8];
            player2Texture = new Microsoft.DirectX.Direct3D.Texture[8];
            for(int i = 0; i < 8; i++)
            {
                player1Texture[i] = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, "Mouse1-" + i + ".bmp");
                player2Texture[i] = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, "Mouse2-" + i + ".bmp");
            }
            CheeseTexture = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, "Cheese.bmp");
            CatsTexture = new Microsoft.DirectX.Direct3D.Texture[NUM_CATS];
            for(int i = 0; i < NUM_CATS; i++)
                CatsTexture[i] = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, "Cat" + i + ".bmp");
            WallTexture = Microsoft.DirectX.Direct3D.TextureLoader.FromFile(device, "Wall.bmp");
            // The cat pictures are SCALE * 5 wide; drawn at a tenth they match the cats' size
            CatScaling = new Microsoft.DirectX.Vector2(0.1f, 0.1f);

            sound = new Microsoft.DirectX.DirectSound.Device();
            sound.SetCooperativeLevel(this, Microsoft.DirectX.DirectSound.CooperativeLevel.Normal);

            // The two mice
            player1 = new MultiImagePlayer(8);
            player1.RescaleImage(SCALE, SCALE);
            player1.constraintBox = this.ClientRectangle;
            player2 = new MultiImagePlayer(8);
            player2.RescaleImage(SCALE, SCALE);
            player2.constraintBox = this.ClientRectangle;

            // The cheese and the cats (OnPaint draws only active cats)
            cheese = new AnimatedImage[NUM_CHEESE];
            for(int i = 0; i < NUM_CHEESE; i++)
            {
                cheese[i] = new AnimatedImage();
                cheese[i].RescaleImage(CHEESE_SIZE, CHEESE_SIZE);
                cheese[i].constraintBox = this.ClientRectangle;
            }
            cats = new AnimatedImage[NUM_CATS];
            for(int i = 0; i < NUM_CATS; i++)
            {
                cats[i] = new AnimatedImage();
                cats[i].RescaleImage(SCALE/2, SCALE/2);
                cats[i].constraintBox = this.ClientRectangle;
                cats[i].isActive = true;
            }

            walls = new ArrayList();

            timer = new GameTimer(TIMER_BASE);
            TimedEvent refresh = new TimedEvent(new TickHandler(ScreenRefresh));
            refresh.isActive = true;
            timer.addEvent(refresh, 0, "refresh");
        }
    }
}
