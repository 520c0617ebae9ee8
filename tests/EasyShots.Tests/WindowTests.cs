/*
 * Checks window behaviour that lasts through the config or the tray. It covers settings kept on OK
 * but not on Cancel, always-on-top and alignment restored on a second run, dragging the title
 * panels, hiding to the tray, and three ways to exit. Values are read with Form1.GetAppSetting
 * between or after runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace EasyShots.Tests
{
	public class WindowTests : ProgramTest
	{
		[Fact]
		public void SettingsAreWrittenOnOkOnly()
		{
			// Both dialogs get the same edits, so only the button pressed decides whether they are
			// written.
			Action<Form> edit = dialog =>
			{
				Field<CheckBox>(dialog, "cbAskBeforeClear").Checked = false;
				Field<CheckBox>(dialog, "cbClearOnExit").Checked = true;
				Field<TextBox>(dialog, "tbSaveAllPrefix").Text = "pic";
				Field<TextBox>(dialog, "tbDefaultSavePath").Text = "/tmp";
			};
			RunMain(main =>
			{
				Field<Button>(main, "btSetup").PerformClick();
				// After Cancel the shipped values, "1" and "shot", must still be in place.
				Assert.Equal("1", Form1.GetAppSetting("AskBeforeClear"));
				Assert.Equal("shot", Form1.GetAppSetting("SaveAllPrefix"));
				Field<Button>(main, "btSetup").PerformClick();
			}, dialog => { edit(dialog); Click(dialog, "Cancel"); }, dialog => { edit(dialog); Click(dialog, "OK"); });
			Assert.Equal("0", Form1.GetAppSetting("AskBeforeClear"));
			Assert.Equal("1", Form1.GetAppSetting("ClearOnExit"));
			Assert.Equal("pic", Form1.GetAppSetting("SaveAllPrefix"));
			Assert.Equal("/tmp", Form1.GetAppSetting("DefaultSavePath"));
		}

		[Fact]
		public void AlwaysOnTopIsSavedAndRestored()
		{
			RunMain(main =>
			{
				Field<MenuItem>(main, "cmAlwaysOnTop").PerformClick();
				Assert.True(main.TopMost);
			});
			// Written by the time the first run has ended, and the second run must read it back.
			Assert.Equal("1", Form1.GetAppSetting("AlwaysOnTop"));
			RunMain(main =>
			{
				Assert.True(main.TopMost);
				Assert.True(Field<MenuItem>(main, "cmAlwaysOnTop").Checked);
			});
		}

		[Theory]
		[InlineData("mnAlignNone", "0")]
		[InlineData("mnAlignTop", "1")]
		[InlineData("mnAlignLeft", "2")]
		[InlineData("mnAlignBottom", "3")]
		[InlineData("mnAlignRight", "4")]
		public void AlignIsSavedAndRestored(string menu, string align)
		{
			// The start places the window where the system puts new windows; the layout and
			// the height are restored, and replaying the menu writes the same value back.
			int height = 0;
			DockStyle dock = DockStyle.None;
			// The marker 9 is set first, so the check after the run passes only if the menu item
			// wrote its own value.
			Form1.UpdateAppConfig("Align", "9");
			RunMain(main =>
			{
				Field<MenuItem>(main, menu).PerformClick();
				height = main.Height;
				dock = Field<Panel>(main, "panel1").Dock;
			});
			Assert.Equal(align, Form1.GetAppSetting("Align"));
			RunMain(main =>
			{
				Assert.Equal(height, main.Height);
				Assert.Equal(dock, Field<Panel>(main, "panel1").Dock);
			});
			Assert.Equal(align, Form1.GetAppSetting("Align"));
		}

		[Fact]
		public void DraggingTheTitlePanelsMovesTheWindow()
		{
			RunMain(main =>
			{
				foreach (string panel in new[] { "panel2", "panel3" })
				{
					Application.DoEvents();
					Point start = main.Location;
					// A press at (10,5) and a move to (30,20) must shift the window by the
					// difference, 20 right and 15 down.
					Call(Field<Panel>(main, panel), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
					Call(Field<Panel>(main, panel), "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 20, 0));
					Assert.Equal(new Point(start.X + 20, start.Y + 15), main.Location);
				}
			});
		}

		[Fact]
		public void MinimizeHidesToTheTrayAndItsDoubleClickRestores()
		{
			RunMain(main =>
			{
				Field<Button>(main, "btMinimize").PerformClick();
				Assert.False(main.Visible);
				Call(Field<NotifyIcon>(main, "notifyIcon1"), "OnDoubleClick", EventArgs.Empty);
				Assert.True(main.Visible);
				// Restoring must also return WindowState to Normal, not just show the window
				// again.
				Assert.Equal(FormWindowState.Normal, main.WindowState);
			});
		}

		[Theory]
		[InlineData("btExit")]
		[InlineData("mnExit")]
		[InlineData("SessionEnded")]
		public void ExitClosesTheProgram(string way)
		{
			RunMain(main =>
			{
				if (way == "btExit")
					Field<Button>(main, way).PerformClick();
				else if (way == "mnExit")
					Field<MenuItem>(main, way).PerformClick();
				else
					Call(main, "SystemEvents_SessionEnded", null, null);
				// Each way out must dispose the main window within the step itself. RunMain closes
				// Form1 afterwards only when it is not disposed yet, so that close cannot make
				// this pass.
				Assert.True(main.IsDisposed);
			});
		}
	}
}
