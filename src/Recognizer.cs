namespace LandeFen
{
	/// <summary>
	/// The smart tag types that terms are recognised as.
	/// </summary>
	class Recognizer
	{
		/// <summary>
		/// The schema name of a smart tag type, as get_VerbCount and get_VerbID compare it; an
		/// unknown type has none.
		/// </summary>
		internal static string SmartTagSchema(EnumSmartTagType type)
		{
			switch (type)
			{
				case EnumSmartTagType.SMART_TAG_REPORT:
					return SmartTagHelper.GetEVRELOROfficeString("MOZ_REPORT_SCHEMA_NAME");
				case EnumSmartTagType.SMART_TAG_PROJECT:
					return SmartTagHelper.GetEVRELOROfficeString("MOZ_PROJECT_SCHEMA_NAME");
				default:
					return "";
			}
		}
	}
}
