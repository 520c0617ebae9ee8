/*
 * Tests the licence flow at start-up through RunMain. A fresh trial shows the days left and the
 * tray icon. A trial that started 15 days ago forces the register dialog and ends the program.
 * Clicking the trial label opens the dialog without storing a key that fails.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace EasyShots.Tests
{
	public class LicenseTests : ProgramTest
	{
		private const string RegistryKey = "HKEY_CURRENT_USER\\Software\\EasyShots";

		[Fact]
		public void StartShowsTrialDaysLeftAndTrayIcon()
		{
			RunMain(main =>
			{
				Assert.Matches("^Trial\n \\d+ days left$", Field<Label>(main, "lbDaysLeft").Text);
				Assert.True(Field<Label>(main, "lbDaysLeft").Visible);
				Assert.True(Field<NotifyIcon>(main, "notifyIcon1").Visible);
			});
		}

		[Fact]
		public void ExpiredTrialForcesRegistrationAndEnds()
		{
			// Called first so that the EvalStart value exists before it is read and overwritten.
			new Register().GetEvalLicense();
			object start = Registry.GetValue(RegistryKey, "EvalStart", null);
			// Fifteen days back against the 14-day evaluation gives DaysLeft 0, so the evaluation
			// key no longer counts as a demo licence.
			Registry.SetValue(RegistryKey, "EvalStart", DateTime.Today.AddDays(-15).ToString("yyyyMMdd"));
			try
			{
				// No main window may open after the dialog.
				RunMain(dialog =>
				{
					Assert.IsType<RegisterDlg>(dialog);
					// The check part of this key has five characters, but Checksum always gives
					// four hex digits, because the sum stays below 65521, so this key can never
					// pass.
					Field<TextBox>(dialog, "tbKey").Text = "ABCDE-12345";
					Click(dialog, "OK");
				}, message => Click(message, "OK"));
			}
			finally
			{
				Registry.SetValue(RegistryKey, "EvalStart", start);
			}
		}

		[Fact]
		public void TrialLabelAsksForAKeyAndRefusesOneThatDoesNotPass()
		{
			RunMain(main =>
			{
				Call(Field<Label>(main, "lbDaysLeft"), "OnClick", EventArgs.Empty);
				Assert.True(Field<Label>(main, "lbDaysLeft").Visible);
				// Runs after the dialog opened by the click has been answered, so no failing key
				// may have been saved.
				Assert.Null(Register.FindLicense());
			}, dialog =>
			{
				Click(dialog, "OK");
				Assert.True(dialog.Visible);
				Assert.Equal("Please enter a licence key.", Field<Label>(dialog, "lbMessage").Text);
				// This key splits at its last dash into the body "EASY-SHOTS" and the check
				// "0000", and it is expected to fail that check.
				Field<TextBox>(dialog, "tbKey").Text = "EASY-SHOTS-0000";
				Click(dialog, "OK");
			}, message => Click(message, "OK"));
		}
	}
}
