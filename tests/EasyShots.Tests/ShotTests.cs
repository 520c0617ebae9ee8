/*
 * Exercises the shot list of the main window from end to end. Each test seeds the data folder with
 * small 40x30 JPEGs through AddShot, runs the program with RunMain, and drives menus, buttons and
 * handlers by reflection. It then checks both the list view and the files on disk. The later steps
 * of each RunMain answer, in order, the dialogs and previews that the first step opens.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EasyShots.Tests
{
	public class ShotTests : ProgramTest
	{
		[Fact]
		public void PrintScreenAddsAShotToTheListAndTheDataFolder()
		{
			RunMain(main =>
			{
				Message keyUp = Message.Create(main.Handle, 0x0101, (IntPtr) Keys.PrintScreen, IntPtr.Zero);
				Field<IMessageFilter>(main, "actHook").PreFilterMessage(ref keyUp);
				Assert.Single(List(main).Items);
				Assert.NotNull(Field<ImageList>(main, "imageList1").Images[0]);
				Assert.Matches("^img\\d{8}_\\d{6}_\\d+\\.jpg$", Path.GetFileName(Assert.Single(Directory.GetFiles(DataPath))));
				Assert.Equal("EasyShots (1 shots)", Field<NotifyIcon>(main, "notifyIcon1").Text);
			});
		}

		[Fact]
		public void ShotsAreLoadedAtStartOrClearedWhenClearOnExitIsSet()
		{
			AddShot("img1.jpg");
			RunMain(main =>
			{
				Assert.Single(List(main).Items);
				Assert.Equal("img1.jpg", List(main).Items[0].Tag);
			});
			// Set between the two runs, so the second run is expected to show no shots and to
			// leave the data folder empty.
			Form1.UpdateAppConfig("ClearOnExit", "1");
			RunMain(main => Assert.Empty(List(main).Items));
			Assert.Empty(Directory.GetFiles(DataPath));
		}

		[Fact]
		public void PreviewShowsTheSelectedShot()
		{
			AddShot("img1.jpg");
			// One step serves both previews, the one opened by the double-click and the one opened
			// by the menu item. Each checks the 40x30 size that AddShot creates and then closes
			// the window.
			Action<Form> preview = window =>
			{
				Assert.Equal(new System.Drawing.Size(40, 30), Field<PictureBox>(window, "pictureBox1").Image.Size);
				window.Close();
			};
			RunMain(main =>
			{
				List(main).Items[0].Selected = true;
				Call(List(main), "OnDoubleClick", EventArgs.Empty);
				Field<MenuItem>(main, "mnImagePreview").PerformClick();
			}, preview, preview);
		}

		[Fact]
		public void SaveAsCopiesTheSelectedShot()
		{
			AddShot("img1.jpg");
			// A fixed temp path is deleted first, so a file left over from an earlier run cannot
			// pass the byte comparison.
			string target = Path.Combine(Path.GetTempPath(), "easyshots-saveas.jpg");
			File.Delete(target);
			RunMain(main =>
			{
				List(main).Items[0].Selected = true;
				Field<MenuItem>(main, "mnImageSaveas").PerformClick();
				Assert.Equal(File.ReadAllBytes(Path.Combine(DataPath, "img1.jpg")), File.ReadAllBytes(target));
			}, dialog =>
			{
				// The editable drop-down combo box is taken as the file-name field of the save
				// dialog.
				foreach (Control control in dialog.Controls)
					if (control is ComboBox && ((ComboBox) control).DropDownStyle == ComboBoxStyle.DropDown)
						control.Text = target;
				Click(dialog, "Save");
			});
		}

		[Fact]
		public void RemoveAndTheDeleteKeyDeleteTheSelectedShots()
		{
			AddShot("img1.jpg");
			AddShot("img2.jpg");
			AddShot("img3.jpg");
			RunMain(main =>
			{
				List(main).Items[0].Selected = true;
				Field<MenuItem>(main, "mnImageRemove").PerformClick();
				// Item 0 is selected again because the list shifted after the first removal. Three
				// shots minus two leaves one, and its Tag must name the only file left.
				List(main).Items[0].Selected = true;
				Call(List(main), "OnKeyUp", new KeyEventArgs(Keys.Delete));
				Assert.Single(List(main).Items);
				Assert.Equal(List(main).Items[0].Tag, Path.GetFileName(Assert.Single(Directory.GetFiles(DataPath))));
			});
		}

		[Fact]
		public void ClearAllAsksFirstOnlyWhenAskBeforeClearIsSet()
		{
			AddShot("img1.jpg");
			RunMain(main =>
			{
				Field<Button>(main, "tbClearAll").PerformClick();
				Assert.Single(List(main).Items);
				Field<Button>(main, "tbClearAll").PerformClick();
				Assert.Empty(List(main).Items);
			}, no => Click(no, "No"), yes => Click(yes, "Yes"));
			Assert.Empty(Directory.GetFiles(DataPath));

			AddShot("img1.jpg");
			// With AskBeforeClear off no confirmation opens, so this run has only the main step.
			Form1.UpdateAppConfig("AskBeforeClear", "0");
			RunMain(main =>
			{
				Field<Button>(main, "tbClearAll").PerformClick();
				Assert.Empty(List(main).Items);
			});
		}

		[Fact]
		public void SaveAllNumbersPastExistingFilesOrAsksForAFolder()
		{
			AddShot("img1.jpg");
			AddShot("img2.jpg");
			string dir = Path.Combine(Path.GetTempPath(), "easyshots-saveall");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			Directory.CreateDirectory(dir);
			RunMain(main =>
			{
				// The next step answers the folder dialog with OK, leaving this preset path
				// selected.
				Field<FolderBrowserDialog>(main, "folderBrowserDialog1").SelectedPath = dir;
				Field<Button>(main, "btSaveAll").PerformClick();
			}, dialog => Click(dialog, "OK"));
			// The shipped prefix "shot" and numbering from 000 give shot000.jpg and shot001.jpg
			// for the two shots.
			Assert.Equal(new[] { "shot000.jpg", "shot001.jpg" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));

			File.Delete(Path.Combine(dir, "shot000.jpg"));
			Form1.UpdateAppConfig("DefaultSavePath", dir);
			Form1.UpdateAppConfig("SaveAllPrefix", "x");
			// Now x000.jpg exists and shot000.jpg is gone. With prefix x the two shots must
			// therefore take x001 and x002, numbering past the existing file. Because
			// DefaultSavePath is set, no folder dialog opens.
			File.Move(Path.Combine(dir, "shot001.jpg"), Path.Combine(dir, "x000.jpg"));
			RunMain(main => Field<Button>(main, "btSaveAll").PerformClick());
			Assert.Equal(new[] { "x000.jpg", "x001.jpg", "x002.jpg" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
		}

		[Fact]
		public void ShotsAreDraggedOutAsFiles()
		{
			AddShot("img1.jpg");
			string[] dropped = null;
			Form target = new Form();
			target.AllowDrop = true;
			target.StartPosition = FormStartPosition.Manual;
			// The target sits at (700,500) and is 200x200, so the final pointer position (800,600)
			// falls in its middle.
			target.SetBounds(700, 500, 200, 200);
			target.DragEnter += (sender, e) => e.Effect = DragDropEffects.Copy;
			target.DragDrop += (sender, e) => dropped = (string[]) e.Data.GetData(DataFormats.FileDrop);
			target.Show();
			try
			{
				RunMain(main =>
				{
					// The pointer is driven through the X server, as a user's drag would be.
					Rectangle item = List(main).RectangleToScreen(List(main).Items[0].Bounds);
					Point from = new Point(item.X + item.Width / 2, item.Y + item.Height / 2);
					// The press is followed by a 20-pixel move to start the drag. The later moves
					// bring the pointer over the target before the button is released.
					Process.Start("xdotool", string.Format("mousemove {0} {1} mousedown 1 sleep 0.3 mousemove {2} {3} sleep 0.3 mousemove 790 590 sleep 0.3 mousemove 800 600 sleep 0.3 mouseup 1",
						from.X, from.Y, from.X + 20, from.Y + 20));
					// Pumps messages for at most 300 rounds of 20 ms, about six seconds, so the
					// drop handlers can run on this thread.
					for (int wait = 0; dropped == null && wait < 300; wait++)
					{
						Application.DoEvents();
						Thread.Sleep(20);
					}
					Assert.NotNull(dropped);
					Assert.True(File.Exists(Assert.Single(dropped)));
				});
			}
			finally
			{
				target.Dispose();
			}
		}
	}
}
