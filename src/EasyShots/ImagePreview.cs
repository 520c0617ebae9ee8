/*
 * Previews one saved image file in its own form. The constructor only stores the path, and the
 * Load handler reads the file into an auto-sized picture box. The form scrolls automatically, so a
 * picture larger than 640x480 gets scroll bars. Dispose releases the bitmap held by the picture
 * box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyShots
{
	/// <summary>
	/// Shows one shot at its own size, scrolling where it is larger than the window.
	/// </summary>
	public class ImagePreview : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;

		private string path;

		public ImagePreview(string path)
		{
			InitializeComponent();

			this.path = path;
		}

		protected override void Dispose( bool disposing )
		{
			// The picture box has no image if the form was disposed before Load ran, so the null
			// check keeps Dispose from failing then.
			if( disposing && pictureBox1.Image != null )
			{
				pictureBox1.Image.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// ImagePreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox1});
			this.Name = "ImagePreview";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Preview";
			this.Load += new System.EventHandler(this.ImagePreview_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void ImagePreview_Load(object sender, System.EventArgs e)
		{
			// The picture is copied out of the stream, so no handle stays open on the file.
			System.IO.FileStream fs = new System.IO.FileStream(path,
				System.IO.FileMode.Open, System.IO.FileAccess.Read);
			try
			{
				Image img = Image.FromStream(fs);
				pictureBox1.Image = new Bitmap(img);
				img.Dispose();
			}
			finally
			{
				fs.Close();
			}
		}
	}
}
