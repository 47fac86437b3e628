using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Chapter5
{
    public class Direct3DTest3 : System.Windows.Forms.Form
    {
        public const int SCREENWIDTH = 600;	// screen width
        public const int SCREENLENGTH = 400; // screen length

        /// <summary>
        /// These values index spriteTexture directly, so the array needs at least nine entries, and
        /// index 0 is drawn before any arrow key is pressed.
        /// </summary>
        public const int NORTH = 6;
        public const int SOUTH = 2;
        public const int EAST = 8;
        public const int WEST = 4;

        Device device = null;
        Microsoft.DirectX.Direct3D.Texture[] spriteTexture = null;
        Microsoft.DirectX.Direct3D.Sprite sprite = null;
        Rectangle textureSize;
        Vector2 scaling = new Vector2(1.0f, 1.0f);
        Vector2 rotation = new Vector2(1, 1);
        Vector2 translation = new Vector2(1, 1);
        public int direction = 0;

        public Direct3DTest3()
        {
            InitializeComponent();
            PresentParameters presentParams = new PresentParameters();
            presentParams.Windowed = true;
            presentParams.SwapEffect = SwapEffect.Discard;
            device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
            // One picture for each index OnPaint reads: 0 before any key, then each way.
            spriteTexture = new Microsoft.DirectX.Direct3D.Texture[9];
            foreach (int i in new int[] { 0, NORTH, SOUTH, EAST, WEST })
                spriteTexture[i] = TextureLoader.FromFile(device, @".\media\Sprite" + i + ".bmp");
            textureSize = new Rectangle(0, 0, 50, 50);
            sprite = new Microsoft.DirectX.Direct3D.Sprite(device);
        }
        
        /// <summary>
        /// Initialize the screen.
        /// </summary>
        private void InitializeComponent()
        {
            //adjust the screen size
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(SCREENWIDTH, SCREENLENGTH);
            this.Name = "Direct3DTest1";
            this.Text = "Direct3D";
        }
        
        /// <summary>
        /// Paint function
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // clear the backbuffer to black
            device.Clear(ClearFlags.Target, Color.Black, 0, 0);
            // OnPaint draws with device, sprite and spriteTexture, so all three must be set before
            // the first paint or the call throws.
            device.BeginScene(); //start rendering

            // Each arrow press moves translation by 3 pixels, so the sprite's position changes
            // only in steps of 3.
            sprite.Draw(spriteTexture[direction], textureSize, scaling, rotation, 0.0f, translation, Color.White);

            device.EndScene();	//stop rendering
            // Present comes after EndScene so the finished frame is the one shown.
            device.Present();
        }

        //overrides the OnKeyDown method of form which handles key presses
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys outside this switch change nothing, but they still trigger the repaint below.
            switch(e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:   //If UP key  is pressed
                   direction = NORTH;
                   translation.Y -=3.0f;
                break;
                    
                case System.Windows.Forms.Keys.Left: //If LEFT key is pressed
                   direction = EAST;
                   translation.X -=3.0f;
                break;
                    
                case System.Windows.Forms.Keys.Right: //If RIGHT key is pressed
                   direction = WEST;
                   translation.X +=3.0f;
                break;
                    
                case System.Windows.Forms.Keys.Down:  //If DOWN key is pressed
                   direction = SOUTH;
                   translation.Y +=3.0f;
                break;
                    
                case System.Windows.Forms.Keys.Escape: //If ESC key is pressed
                   Application.Exit(); //close application
                break;   
            }
            
            // Drawing happens only in OnPaint, so without this the new direction and position
            // would not show until the window repaints for another reason.
            Invalidate();
            base.OnKeyDown(e);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            Application.Run(new Direct3DTest3());
        }
    } //Direct3DTest3
}
