/*
 * Drives AreaCaptureForm with a simulated left-button drag and checks the rectangle it reports.
 * The drag is fired by a timer after ShowDialog has started its modal loop, through the form's
 * protected mouse handlers called by reflection.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EasyShots2;
using Xunit;

namespace EasyShots.Tests
{
	public class AreaCaptureTests
	{
		[Fact]
		public void DraggingARectangleReturnsItAsTheSelection()
		{
			using (AreaCaptureForm form = new AreaCaptureForm())
			{
				// ShowDialog blocks until the form sets its result, so the mouse events have to
				// arrive from inside the modal loop.
				Timer timer = new Timer();
				timer.Interval = 100;
				timer.Tick += delegate
				{
					timer.Stop();
					Mouse(form, "OnMouseDown", 100, 50);
					Mouse(form, "OnMouseMove", 300, 150);
					Mouse(form, "OnMouseUp", 300, 150);
				};
				timer.Start();
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				timer.Dispose();
				// The press at (100,50) and the release at (300,150) give a width of 300-100=200
				// and a height of 150-50=100.
				Assert.Equal(new Rectangle(100, 50, 200, 100), form.SelectionRect);
			}
		}

		private static void Mouse(Form form, string method, int x, int y)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(form, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}
	}
}
