/*
 * Sets up Direct3D drawing of one sprite on this form. The constructor makes a windowed device
 * with the form as its render window, loads the sprite picture from the media folder, takes a
 * 50-by-50 source rectangle and creates the sprite that will draw it. The scaling, rotation and
 * translation vectors hold the sprite's drawing settings.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
namespace Chapter5
{
	public partial class Direct3DTest2
	{
		private Device device = null;
		private Texture spriteTexture = null;
		private Sprite sprite = null;
		private Rectangle textureSize;
		private Vector2 scaling = new Vector2(1.0f, 1.0f);
		private Vector2 rotation = new Vector2(1, 1);
		private Vector2 translation = new Vector2(1, 1);
		public Direct3DTest2()
		{
			InitializeComponent();
			PresentParameters presentParams = new PresentParameters();
			presentParams.Windowed = true;
			presentParams.SwapEffect = SwapEffect.Discard;
			device = new Device(0, DeviceType.Hardware, this, CreateFlags.SoftwareVertexProcessing, presentParams);
			spriteTexture = TextureLoader.FromFile(device, @".\media\Sprite.bmp");
			textureSize = new Rectangle(0, 0, 50, 50);
			sprite = new Sprite(device);
		}
	}
}
