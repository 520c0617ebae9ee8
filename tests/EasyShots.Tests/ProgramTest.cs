using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EasyShots.Tests
{
	/// <summary>
	/// Starts EasyShots as its Main does, on the shipped config and an empty data folder. Each step
	/// answers the next window that opens (the main window first) and closes or answers it.
	/// </summary>
	public abstract class ProgramTest
	{
		protected static readonly string ConfigPath = Path.Combine(Application.StartupPath, "EasyShots.exe.config");
		protected static readonly string DataPath = Path.Combine(Application.CommonAppDataPath, "data");
		private static readonly string shippedConfig = File.ReadAllText(Path.Combine(Application.StartupPath, "shipped.config"));

		protected ProgramTest()
		{
			File.WriteAllText(ConfigPath, shippedConfig);
			Directory.CreateDirectory(DataPath);
			foreach (string file in Directory.GetFiles(DataPath))
				File.Delete(file);
		}

		protected static void RunMain(params Action<Form>[] steps)
		{
			int next = 0;
			Form last = null;
			ExceptionDispatchInfo error = null;
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form top = null;
				foreach (Form form in Application.OpenForms)
					if (form.Visible)
						top = form;
				if (top == null)
					return;
				if (error != null)
				{
					// Unwind: a dialog that repeats until OK gets OK.
					if (top.Modal) top.DialogResult = DialogResult.OK; else top.Close();
					return;
				}
				if (top == last)
					return;
				last = top;
				// Begun from the message loop, not the tick, so that the timer goes on ticking
				// while a step waits on a modal window.
				top.BeginInvoke((MethodInvoker) delegate
				{
					try
					{
						if (next >= steps.Length)
							throw new InvalidOperationException("Unexpected window: " + top.Text);
						steps[next++](top);
						if (top is Form1 && !top.IsDisposed)
							top.Close();
					}
					catch (Exception ex)
					{
						error = ExceptionDispatchInfo.Capture(ex);
					}
				});
			};
			timer.Start();
			try
			{
				typeof(Form1).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			}
			finally
			{
				timer.Dispose();
			}
			if (error != null)
				error.Throw();
			Assert.Equal(steps.Length, next);
		}

		protected static T Field<T>(object owner, string name)
		{
			return (T) owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		// Calls a handler or a protected On... method, as the control's own event would.
		protected static void Call(object owner, string method, params object[] args)
		{
			owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
		}

		protected static ListView List(Form main)
		{
			return Field<ListView>(main, "listView1");
		}

		protected static void AddShot(string name)
		{
			using (Bitmap bmp = new Bitmap(40, 30))
				bmp.Save(Path.Combine(DataPath, name), ImageFormat.Jpeg);
		}

		protected static void Click(Form form, string text)
		{
			foreach (Control control in form.Controls)
				if (control is Button && control.Text.Replace("&", "") == text)
				{
					((Button) control).PerformClick();
					return;
				}
			throw new InvalidOperationException("No button " + text + " on " + form.Text);
		}
	}
}
