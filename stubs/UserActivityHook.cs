// Stand-in for the Windows global keyboard hook (user32), which cannot run here. It sees only
// the keys that reach this program's windows, through an IMessageFilter, and raises KeyDown and
// KeyUp with the key and the modifiers held. On a Print Screen key-up it first does what Windows
// does for that key: it copies the primary screen into the clipboard stand-in.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyShots
{
	public class UserActivityHook : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;

		public event KeyEventHandler KeyDown;
		public event KeyEventHandler KeyUp;

		public UserActivityHook()
		{
			Application.AddMessageFilter(this);
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_SYSKEYUP)
				return false;

			KeyEventArgs e = new KeyEventArgs((Keys) m.WParam.ToInt32() | Control.ModifierKeys);
			if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
			{
				if (KeyDown != null)
					KeyDown(this, e);
			}
			else
			{
				if (e.KeyCode == Keys.PrintScreen)
				{
					Rectangle bounds = Screen.PrimaryScreen.Bounds;
					Bitmap bmp = new Bitmap(bounds.Width, bounds.Height);
					Graphics g = Graphics.FromImage(bmp);
					g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
					g.Dispose();
					Clipboard.SetDataObject(bmp);
				}
				if (KeyUp != null)
					KeyUp(this, e);
			}
			return false;
		}
	}
}
