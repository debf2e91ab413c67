using System.Collections.Generic;
using Microsoft.Office.Interop;
using MozartAddIn.EVRELORWebServices;

namespace EVRELOROfficeInterface
{
	/// <summary>
	/// How a result is put into the host.
	/// </summary>
	public enum EnumPresentAs
	{
		EPA_BY_DEFAULT,
		EPA_Grid,
		EPA_Chart,
		EPA_GridChart,
		EPA_Outline,
		EPA_PivotTable,
		EPA_PivotChart,
		EPA_PivotTableChart,
		EPA_By_Default_Hide,
		EPA_CSV_Grid,
		EPA_CustomFlash,
		EPA_Flash
	}

	/// <summary>
	/// An object that runs on its project's server as its own object type.
	/// </summary>
	public abstract class ObjectInfo
	{
		public Project Project { get; set; }
		internal abstract string ObjectID { get; }
		internal abstract string ObjectName { get; }
		internal abstract EnumMWSObjectType ObjectType { get; }
		internal virtual EnumMWSObjSubType ObjectSubType
		{
			get { return EnumMWSObjSubType.DocumentDefinition; }
		}
	}

	public class Report : ObjectInfo
	{
		public string ReportID { get; set; }
		public string ReportName { get; set; }
		internal override string ObjectID { get { return ReportID; } }
		internal override string ObjectName { get { return ReportName; } }
		internal override EnumMWSObjectType ObjectType { get { return EnumMWSObjectType.ReportDefinition; } }
	}

	/// <summary>An HTML document.</summary>
	public class Document : ObjectInfo
	{
		public string DocumentID { get; set; }
		public string DocumentName { get; set; }
		internal override string ObjectID { get { return DocumentID; } }
		internal override string ObjectName { get { return DocumentName; } }
		internal override EnumMWSObjectType ObjectType { get { return EnumMWSObjectType.DocumentDefinition; } }
	}

	/// <summary>A report writing document.</summary>
	public class RSDocument : Document
	{
		internal override EnumMWSObjSubType ObjectSubType
		{
			get { return EnumMWSObjSubType.ReportWritingDocument; }
		}
	}

	/// <summary>
	/// The objects that one action runs.
	/// </summary>
	public class ObjectInfos
	{
		private readonly List<ObjectInfo> _objects = new List<ObjectInfo>();

		public void Add(ObjectInfo objectInfo)
		{
			_objects.Add(objectInfo);
		}

		public int Count
		{
			get { return _objects.Count; }
		}

		/// <summary>
		/// Executes each object on its project's server. With toHistory the server keeps the
		/// results in the user's history list; else they go to the host at destination (null: its
		/// selection) in the given presentation. Only false is implemented for promptForAnswers
		/// (no prompt is asked) and runAsynchronously (each object runs to its end in turn).
		/// </summary>
		public void ExecuteAndDisplayObjects(object destination, EnumPresentAs presentAs, bool toHistory,
			bool promptForAnswers, bool runAsynchronously)
		{
			foreach (ObjectInfo objectInfo in _objects)
			{
				try
				{
					foreach (MWSResult result in MWSService.Execute(objectInfo.Project.SessionID, objectInfo.ObjectID,
						objectInfo.ObjectType, objectInfo.ObjectSubType, toHistory))
					{
						string name = objectInfo is Report ? objectInfo.ObjectName : objectInfo.ObjectName + " / " + result.Name;
						((HostApplication)MOIOffice.CurrentApplication).InsertResult(destination, presentAs.ToString(), name, result.Headers, result.Rows);
					}
				}
				catch (MWSException e)
				{
					Utils.DisplayEVRELOROfficeError(Utils.GetEVRELOROfficeString("MOZ_ERROR_EXECUTE", objectInfo.ObjectName, e.Message));
				}
			}
		}
	}
}
