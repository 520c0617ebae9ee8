using System;
using System.Globalization;
using Microsoft.Win32;

namespace EasyShots
{
	/// <summary>
	/// The licence: a registered key, or the evaluation of 14 days from the first start.
	/// </summary>
	public class Register
	{
		public enum LicenseType
		{
			DemoLicense, ValidLicense, InvalidLicense
		};

		private const string RegistryPath = "Software\\EasyShots";
		private const string EvalPrefix = "EVAL-";
		private const int EvalDays = 14;

		public LicenseType Type = LicenseType.InvalidLicense;

		public static string FindLicense()
		{
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(RegistryPath);
			if (rk == null)
				return null;
			string key = (string) rk.GetValue("License");
			rk.Close();
			return key;
		}

		public void SaveLicense(string key)
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryPath);
			rk.SetValue("License", key);
			rk.Close();
		}

		public string GetEvalLicense()
		{
			return EvalPrefix + EvalStart().ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		}

		public LicenseType ValidateLicense(string key)
		{
			Type = LicenseType.InvalidLicense;
			if (key == GetEvalLicense())
			{
				if (DaysLeft() > 0)
					Type = LicenseType.DemoLicense;
			}
			else
			{
				// A key is its body, a dash and a check part computed from the body.
				int sep = key.LastIndexOf('-');
				if (sep > 0 && key.Substring(sep + 1) == Checksum(key.Substring(0, sep)))
					Type = LicenseType.ValidLicense;
			}
			return Type;
		}

		public int DaysLeft()
		{
			int left = EvalDays - (DateTime.Today - EvalStart()).Days;
			return left < 0 ? 0 : left;
		}

		// The evaluation starts at the first start; the date is kept for the starts after it.
		private DateTime EvalStart()
		{
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(RegistryPath);
			string start = (string) rk.GetValue("EvalStart");
			if (start == null)
			{
				start = DateTime.Today.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				rk.SetValue("EvalStart", start);
			}
			rk.Close();
			return DateTime.ParseExact(start, "yyyyMMdd", CultureInfo.InvariantCulture);
		}

		private static string Checksum(string body)
		{
			int sum = 0;
			foreach (char c in body)
				sum = (sum * 31 + c) % 65521;
			return sum.ToString("X4");
		}
	}
}
