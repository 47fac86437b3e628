using System;
using System.Drawing;
using System.Windows.Forms;

namespace Chapter3
{
	/// <summary>
	/// Ball moves left across the form until it is out of view.
	/// </summary>
	public partial class PaddleTennis : Form
	{
		// Constructor
		public PaddleTennis()
		{
			// Throws if the file is missing, before the form exists.
			theBall = Image.FromFile(FILE_NAME);
			posX = 650;
			posY = 225;
			InitializeComponent();
		}

		// Methods
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graph = e.Graphics;
			// Base paint runs first so the ball is drawn on top.
			base.OnPaint(e);
			graph.DrawImage(theBall,posX,posY);
		} // end OnPaint

		public void TimerEventProcessor(Object sender, EventArgs e)
		{
			posX -= 3;
			Invalidate();
			// Stops once the right edge passes x=0; with 3px steps from 650 and a 50px-wide image,
			// posX reaches -52 after 234 ticks.
			if (posX <= -theBall.Width) timer.Stop();
		} // end timer

		static void Main() 
		{
			Application.Run(new PaddleTennis());
		} // end Main

		private void PaddleTennis_Load(object sender, System.EventArgs e)
		{
		}
	} // end class

} // end namespace
