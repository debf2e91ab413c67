using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace EVRELOROfficeInterface
{
	/// <summary>
	/// The product's names, its user-visible strings and error boxes, and where its files live.
	/// </summary>
	public class Utils
	{
		private static ResourceManager _resourceManager =
			new ResourceManager("EVRELOROfficeInterface.Strings", typeof(Utils).Assembly);

		public static string ProductName
		{
			get { return "EVRELOR Office"; }
		}

		public static string ProductNameLong
		{
			get { return "EVRELOR Office Add-In"; }
		}

		/// <summary>
		/// Formats a string of the library's resources with args.
		/// </summary>
		public static string GetEVRELOROfficeString(string stringName, params object[] args)
		{
			return string.Format(_resourceManager.GetString(stringName), args);
		}

		public static DialogResult DisplayEVRELOROfficeError(string message)
		{
			return DisplayEVRELOROfficeError(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static DialogResult DisplayEVRELOROfficeError(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(message, ProductName, buttons, icon);
		}

		/// <summary>
		/// The terms file that the add-in writes when a user links terms, in a folder named for
		/// the product in the user's application-data folder.
		/// </summary>
		public static string GetSmartTagXMLFilePath()
		{
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductName, "SmartTagTerms.xml");
		}
	}
}
