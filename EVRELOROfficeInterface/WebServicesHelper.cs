using System;
using System.Globalization;
using MozartAddIn.EVRELORWebServices;

namespace EVRELOROfficeInterface
{
	/// <summary>
	/// Conversions between the server's web service types and the add-in's files and display.
	/// </summary>
	public class WebServicesHelper
	{
		/// <summary>
		/// Maps the terms file's am code, the number of the authentication mode (1 standard,
		/// 2 trusted), to the mode.
		/// </summary>
		public static EnumMWSAuthMode FromXMLCode(string code)
		{
			EnumMWSAuthMode authMode = (EnumMWSAuthMode)int.Parse(code, CultureInfo.InvariantCulture);
			if (!Enum.IsDefined(typeof(EnumMWSAuthMode), authMode))
				throw new FormatException("Unknown authentication mode code " + code);
			return authMode;
		}

		public static string ToString(EnumMWSObjectType objectType)
		{
			return DisplayName("TYPE", objectType);
		}

		public static string ToString(EnumMWSObjectType objectType, EnumMWSObjSubType subType)
		{
			return objectType == EnumMWSObjectType.DocumentDefinition ? DisplayName("SUBTYPE", subType) : ToString(objectType);
		}

		public static string ToString(EnumMWSAuthMode authMode)
		{
			return DisplayName("AUTH", authMode);
		}

		private static string DisplayName(string kind, Enum value)
		{
			return Utils.GetEVRELOROfficeString("MOZ_" + kind + "_" + value.ToString().ToUpperInvariant());
		}
	}
}
