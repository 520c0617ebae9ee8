// Stand-in for the Windows clipboard, which Form1 reads after Print Screen: Mono's X11
// clipboard carries no bitmaps. It holds the last picture set, and hands out a copy of it as
// a DataObject with DataFormats.Bitmap, as the Windows clipboard does.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyShots
{
	public class Clipboard
	{
		private static Image picture = null;

		public static void SetDataObject(object data)
		{
			picture = data as Image;
		}

		public static IDataObject GetDataObject()
		{
			DataObject data = new DataObject();
			if (picture != null)
				data.SetData(DataFormats.Bitmap, new Bitmap(picture));
			return data;
		}
	}
}
