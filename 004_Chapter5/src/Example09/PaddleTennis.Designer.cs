namespace Example09
{
	public partial class PaddleTennis
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Keyboard = new System.Windows.Forms.Timer(this.components);
			// 
			// Keyboard
			// 
			this.Keyboard.Interval = 50;
			this.Keyboard.Tick += new System.EventHandler(this.Keyboard_Tick);
			// 
			// PaddleTennis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 400);
			this.Name = "PaddleTennis";
			this.Text = "Paddle Tennis";
			this.Load += new System.EventHandler(this.PaddleTennis_Load);
		}
		#endregion
	}
}
