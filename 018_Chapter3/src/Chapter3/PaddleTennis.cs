using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Chapter3
{
	public class PaddleTennis : System.Windows.Forms.Form
	{
		 private const int STEP_DISTANCE = 3;
		 /// <summary>
		 /// Relative to the working directory, not the program file.
		 /// </summary>
		 private const string FILE_NAME = @"../../TennisBall.JPG";
		 private Image theBall;
	  	 private int posX;
	   	 private int posY;

/// <summary>
/// Default constructor to set up member variables 
/// Initialize the member variables
/// </summary>
public PaddleTennis()
{
   // Throws if the file is missing, before the window ever shows.
   theBall = Image.FromFile(FILE_NAME);
   posX = 0;
   posY = 0;
   //
   // Required for Windows Form Designer support
   //
   InitializeComponent();
}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// also configure the display 
		/// </summary>
		private void InitializeComponent()
		{
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Blue;
            this.ClientSize = new System.Drawing.Size(780, 550);
            this.Name = "PaddleTennis";
            this.Text = "Paddle Tennis";
            this.Load += new System.EventHandler(this.PaddleTennis_Load);

		}
		#endregion
/// <summary>
/// draws the image at its current position.
/// </summary>
protected override void OnPaint(PaintEventArgs e)
{
   Graphics g = e.Graphics; 
   base.OnPaint(e); 	   
   g.DrawImage(theBall, posX, posY);
}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new PaddleTennis());
		}
/// <summary>
/// Modifies the location of the image on the screen in response to the user's
/// pressing any arrow key
/// </summary>
protected override void OnKeyDown(KeyEventArgs e)
  {
  // KeyData carries modifier keys too, so with Shift or Ctrl held the text becomes e.g. "Down,
  // Shift" and no case matches; the ball then stays put.
  switch (((Keys)e.KeyData).ToString())
     {
       case "Down":    
       // No bounds check, so the position can leave the window or go negative.
       posY += STEP_DISTANCE;
       break;
       case "Up":      
       posY -= STEP_DISTANCE;
       break;
       case "Left":    
       posX -= STEP_DISTANCE;
       break;  
       case "Right": 
       posX += STEP_DISTANCE;
       break;  
       }  	 
// Queues a repaint so OnPaint redraws the ball at the new position; it runs for every key, moved
// or not.
Invalidate();  
}

		private void PaddleTennis_Load(object sender, EventArgs e)
		{
		}


	}
}
