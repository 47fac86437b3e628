/*
 * Draws one textured sprite in a Direct3D window on each paint; arrow keys shift its translation
 * sideways and request a repaint.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
namespace Chapter5
{
	public partial class Direct3DTest2 : Form
	{
		private void InitializeComponent()
		{
			base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			base.ClientSize = new System.Drawing.Size(600, 400);
			base.Name = "Direct3DTest2";
			this.Text = "Direct3D";
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Clearing first erases the sprite's previous position before the redraw.
			device.Clear(ClearFlags.Target, Color.Black, 0f, 0);
			device.BeginScene();
			sprite.Draw(spriteTexture, textureSize, scaling, rotation, 0f, translation, Color.White);
			device.EndScene();
			device.Present();
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
			case Keys.Left:
				// Each press moves the sprite 3 units, so an X of 10 becomes 7.
				translation.X -= 3f;
				break;
			case Keys.Right:
				translation.X += 3f;
				break;
			case Keys.Escape:
				Application.Exit();
				break;
			}
			// Forces OnPaint so the new position appears.
			base.Invalidate();
			base.OnKeyDown(e);
		}
		private static void Main()
		{
			Application.Run(new Direct3DTest2());
		}
	}
}
