using System;
using System.Windows.Forms;
using EasyShots2;

namespace AreaCapture
{
    /// <summary>
    /// Shows the area selection over the screen and prints what the user dragged.
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            using ( AreaCaptureForm form = new AreaCaptureForm() )
            {
                DialogResult result = form.ShowDialog();
                Console.WriteLine( "{0} {1}", result, form.SelectionRect );
            }
        }
    }
}
