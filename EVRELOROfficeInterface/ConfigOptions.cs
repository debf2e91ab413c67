using System.IO;
using System.Xml;

namespace EVRELOROfficeInterface
{
	/// <summary>
	/// The user's options, kept in an options file beside the terms file.
	/// </summary>
	public class ConfigOptions
	{
		/// <summary>Whether the add-in's dialogs stay above other windows.</summary>
		public static bool AlwaysOnTop = false;

		internal static string FilePath
		{
			get { return Path.Combine(Path.GetDirectoryName(Utils.GetSmartTagXMLFilePath()), "Options.xml"); }
		}

		/// <summary>
		/// Reads the options file; without one the options keep their defaults.
		/// </summary>
		public void LoadFromFile()
		{
			AlwaysOnTop = false;
			if (!File.Exists(FilePath))
				return;

			XmlDocument doc = new XmlDocument();
			doc.Load(FilePath);
			AlwaysOnTop = XmlConvert.ToBoolean(doc.DocumentElement.GetAttribute("alwaysOnTop"));
		}

		public void SaveToFile()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.CreateElement("options")).Attributes.Append(doc.CreateAttribute("alwaysOnTop")).Value = XmlConvert.ToString(AlwaysOnTop);
			doc.Save(FilePath);
		}
	}
}
