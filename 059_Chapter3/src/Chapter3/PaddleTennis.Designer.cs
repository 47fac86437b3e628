using System.Drawing;

namespace Chapter3
{
	public partial class PaddleTennis
	{
		/// <summary>
		/// Relative to the working directory, not the program file.
		/// </summary>
		private const string FILE_NAME = @"../../TennisBall.JPG";
		private Image theBall;
		private int posX;
		private int posY;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer = new System.Windows.Forms.Timer(this.components);
			// 
			// timer
			// 
			this.timer.Enabled = true;
			this.timer.Interval = 20;
			this.timer.Tick += new System.EventHandler(this.TimerEventProcessor);
			// 
			// PaddleTennis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Blue;
			this.ClientSize = new System.Drawing.Size(780, 550);
			this.Name = "PaddleTennis";
			this.Text = "Paddle Tennis";
			this.Load += new System.EventHandler(this.PaddleTennis_Load);
		}
		#endregion
	}
}
