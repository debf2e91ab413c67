/*
 * Reads smart tag terms from an XML file into a SmartTagTerms list and acts on the ones a user
 * picks. The actions are running reports and documents, or connecting to or disconnecting from
 * their projects. Each action first rejects an empty term list with a warning, then shows an
 * AliasList and, unless it is cancelled, resolves each selected term to a Project through
 * FindProject. LoadSmartTagTerms must fill the list before the actions have anything to offer. It
 * keeps the caller's timestamp so that an unchanged file is not parsed again. A static resource
 * manager and a shared MOIOffice instance back the string lookups and the options and connect
 * dialogs.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using EVRELORWebServices = MozartAddIn.EVRELORWebServices;
using EVRELOROfficeInterface;
using System.Resources;

namespace LandeFen
{
	/// <summary>
	/// Numbering starts at 1, so a new SmartTagTerm holds the unnamed value 0 here.
	/// ExecuteReportOrDocument creates nothing for that value, just as it creates nothing for
	/// REPORT_SMART_TAG_NONE.
	/// </summary>
	enum EnumReportSmartTagType
	{
		REPORT_SMART_TAG_REPORT = 1,
		REPORT_SMART_TAG_DOCUMENT,
		REPORT_SMART_TAG_HTML_DOCUMENT,
		REPORT_SMART_TAG_NONE
	};

	enum EnumSmartTagType
	{
		SMART_TAG_REPORT = 1,
		SMART_TAG_PROJECT
	};

	/// <summary>
	/// One parsed entry of the smart tag XML file. For project terms, LoadSmartTagTerms copies
	/// objectName into projectName, and projectID stays null unless a report-type entry carries the
	/// optional prjID attribute.
	/// </summary>
	struct SmartTagTerm
	{
		public int version;
		public EnumSmartTagType			type;
		public EnumReportSmartTagType	reportType;
		public string					aliasName;
		public string					objectID;
		public string					objectName;
		public string					projectSourceName;
		public string					serverName;
		public string					projectName;
		public string					projectID;
		public string					loginID;
		public EVRELORWebServices.EnumMWSAuthMode authMode;
	};

	class SmartTagHelper
	{
		internal SmartTagHelper()
		{
		}

		#region members

		/// <summary>
		/// Looks up names in the MozartSmartTag.MozartSmartTag resource set embedded in this
		/// assembly, for every call to GetEVRELOROfficeString.
		/// </summary>
		private static ResourceManager _resourceManager = 
			new ResourceManager("MozartSmartTag.MozartSmartTag", typeof(SmartTagHelper).Module.Assembly);

		private static MOIOffice _MOIOffice = new MOIOffice();
		/// <summary>
		/// Assigning a new instance changes what every later DisplayOptions and OpenConnectDialog
		/// call works with, since both go through this property.
		/// </summary>
		internal static MOIOffice MOIOffice
		{
			set 
			{
				_MOIOffice = value;
			}
			get
			{
				return _MOIOffice;
			}
		}


		#endregion



		/// <summary>
		/// If the name is missing, GetString returns null and string.Format throws; a format such
		/// as "{1}" given only one argument throws as well. Either way an error is shown and the
		/// name itself is returned in place of the text.
		/// </summary>
		internal static string GetEVRELOROfficeString(string stringName, params object[] args)
		{
			string result;

			try
			{
				result = string.Format(_resourceManager.GetString(stringName), args);
			}
			catch
			{
				Utils.DisplayEVRELOROfficeError("Internal error:  LandeFen.SmartTagHelper.GetEVRELOROfficeString() - error formatting " + stringName);
				result = stringName;
			}

			return result;
		}

		/// <summary>
		/// Each selected term yields at most one object, chosen by its reportType. Terms whose
		/// project is not found, project terms and objects whose creation fails add nothing. All
		/// gathered objects run together in one call, and nothing runs when none were gathered.
		/// </summary>
		internal static void ExecuteReportOrDocument(SmartTagTerms smartTagTerms, string aliasName, 
													 EnumPresentAs presentAs, bool toHistory = false)
		{
			Project				pj;
			ObjectInfos			objects;
			AliasList			aliasList;

			if (smartTagTerms.Count < 1)
			{
				Utils.DisplayEVRELOROfficeError(Utils.GetEVRELOROfficeString("MOZ_WARNING_SMART_TAG_TERM_UNRECOGNIZED", 
																	   aliasName, Utils.ProductName),
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Warning);
				return;
			}

			pj			= null;
			objects		= new ObjectInfos();

			aliasList = new AliasList(smartTagTerms);
			aliasList.Display();
			if (aliasList.IsCancelled)
				return;

			for (int i = 0; i < aliasList.SelectedItems.Count; i++)
			{
				pj = FindProject(aliasList.SelectedItems.Item(i).serverName, 
								 aliasList.SelectedItems.Item(i).projectSourceName, 
								 aliasList.SelectedItems.Item(i).projectName, 
								 aliasList.SelectedItems.Item(i).projectID, 
								 aliasList.SelectedItems.Item(i).loginID,
								 aliasList.SelectedItems.Item(i).authMode);
				if (pj != null)
				{
					string objectID		= aliasList.SelectedItems.Item(i).objectID;
					string objectName	= aliasList.SelectedItems.Item(i).objectName;

					if (aliasList.SelectedItems.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_REPORT)
					{
						Report rpt = CreateReport(objectID, objectName, pj);
						if (rpt != null)
							objects.Add(rpt);
					}
					else if (aliasList.SelectedItems.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_HTML_DOCUMENT)
					{
						Document doc = CreateHTMLDocument(objectID, objectName, pj);
						if (doc != null)
							objects.Add(doc);
					}
					else if (aliasList.SelectedItems.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_DOCUMENT)
					{
						RSDocument objectToExecute = CreateRSDocument(objectID, objectName, pj);
						if (objectToExecute != null)
							objects.Add(objectToExecute);
					}
				}
			}

			if (objects.Count > 0)
				objects.ExecuteAndDisplayObjects(null, presentAs, toHistory, false, false);
		}

		/// <summary>
		/// Options are loaded from file before the dialog opens and saved after it returns, so
		/// whatever the dialog leaves in this ConfigOptions object is written back.
		/// </summary>
		internal static void DisplayOptions()
		{
			ConfigOptions cf = null;

			// Created and MOIOffice is the most generic (and common) place to have a ConfigOption
			MOIOffice.GetConfigOptions(out cf);

			cf.LoadFromFile();

			MOIOffice.OpenOptionsDialog();
			cf.SaveToFile();
		}

		/// <summary>
		/// The Project that FindProject returns is discarded; calling FindProject for each selected
		/// term is all this method does after the dialog.
		/// </summary>
		internal static void ConnectToProject(SmartTagTerms smartTagTerms, string aliasName)
		{
			AliasList	aliasList;

			if (smartTagTerms.Count < 1)
			{
				Utils.DisplayEVRELOROfficeError(Utils.GetEVRELOROfficeString("MOZ_WARNING_SMART_TAG_TERM_UNRECOGNIZED", 
																	   aliasName, Utils.ProductName),
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Warning);
				return;
			}

			aliasList = new AliasList(smartTagTerms);
			aliasList.Display();
			if (aliasList.IsCancelled)
				return;

			for (int i = 0; i < aliasList.SelectedItems.Count; i++)
			{
				FindProject(aliasList.SelectedItems.Item(i).serverName, 
							aliasList.SelectedItems.Item(i).projectSourceName, 
							aliasList.SelectedItems.Item(i).projectName, 
							aliasList.SelectedItems.Item(i).projectID, 
							aliasList.SelectedItems.Item(i).loginID,
							aliasList.SelectedItems.Item(i).authMode);
			}
		}

		/// <summary>
		/// Only projects that FindProject returns are disconnected; a term whose project is not
		/// found is passed over without a message.
		/// </summary>
		internal static void DisconnectFromProject(SmartTagTerms smartTagTerms, string aliasName)
		{
			Project		pj;
			AliasList	aliasList;

			if (smartTagTerms.Count < 1)
			{
				Utils.DisplayEVRELOROfficeError(Utils.GetEVRELOROfficeString("MOZ_WARNING_SMART_TAG_TERM_UNRECOGNIZED", 
																	   aliasName, Utils.ProductName),
											 MessageBoxButtons.OK,
											 MessageBoxIcon.Warning);
				return;
			}

			pj       = null;
			aliasList = new AliasList(smartTagTerms);

			aliasList.Display();
			if (aliasList.IsCancelled)
				return;

			for (int i = 0; i < aliasList.SelectedItems.Count; i++)
			{
				pj = FindProject(aliasList.SelectedItems.Item(i).serverName, 
								 aliasList.SelectedItems.Item(i).projectSourceName, 
								 aliasList.SelectedItems.Item(i).projectName, 
								 aliasList.SelectedItems.Item(i).projectID, 
								 aliasList.SelectedItems.Item(i).loginID,
								 aliasList.SelectedItems.Item(i).authMode);

				if (pj != null)
					pj.Disconnect();
			}
		}

		internal static void OpenConnectDialog()
		{
			MOIOffice.OpenConnectDialog();
		}

		/// <summary>
		/// If MOZ_ID_PREFIX is missing from the resources, the fallback in GetEVRELOROfficeString
		/// makes the key text itself the prefix.
		/// </summary>
		internal static string EncodeAttributeName(string attributeName)
		{
			return GetEVRELOROfficeString("MOZ_ID_PREFIX") + attributeName;
		}

		/// <summary>
		/// The file is reread only when it was written after lastUpdate, and a missing file empties
		/// the list. Malformed XML throws to the caller, because doc.Load sits outside the try.
		/// </summary>
		internal static void LoadSmartTagTerms(ref SmartTagTerms smartTagTerms, 
			ref DateTime lastUpdate)
		{
			if (File.Exists(Utils.GetSmartTagXMLFilePath()))
			{
				// If the current sm file hasn't been modified, use the cached version
				if (lastUpdate >= File.GetLastWriteTime(Utils.GetSmartTagXMLFilePath()))
					return;
			}
			else
			{
				smartTagTerms.Clear();
				return;
			}

			XmlDocument doc = new XmlDocument();
			doc.Load(Utils.GetSmartTagXMLFilePath());

			// The absolute path selects the children of a root element named mi. A root with
			// another name yields no nodes, so the list ends up cleared and empty.
			XmlNodeList terms = doc.DocumentElement.SelectNodes("/mi/*");

			try
			{
				smartTagTerms.Clear();
				for (int i = 0; i < terms.Count; i++)
				{
					SmartTagTerm term = new SmartTagTerm();

					// Elements other than ri, pi, di and hi are skipped without error.
					if (terms[i].Name == "ri")
					{
						term.type			= EnumSmartTagType.SMART_TAG_REPORT;
						term.reportType		= EnumReportSmartTagType.REPORT_SMART_TAG_REPORT;
					}
					else if (terms[i].Name == "pi")
					{
						term.type			= EnumSmartTagType.SMART_TAG_PROJECT;
						term.reportType		= EnumReportSmartTagType.REPORT_SMART_TAG_NONE;
					}
					else if (terms[i].Name == "di")
					{
						term.type			= EnumSmartTagType.SMART_TAG_REPORT;
						term.reportType		= EnumReportSmartTagType.REPORT_SMART_TAG_DOCUMENT;
					}
					else if (terms[i].Name == "hi")
					{
						term.type			= EnumSmartTagType.SMART_TAG_REPORT;
						term.reportType		= EnumReportSmartTagType.REPORT_SMART_TAG_HTML_DOCUMENT;
					}
					else
						continue;

					// Each attribute read here except prjID is required. A missing one makes
					// GetNamedItem return null and InnerText throw, and the catch below then ends
					// loading with only the terms added so far. A non-numeric ver fails the same
					// way through int.Parse.
					term.version			= int.Parse(terms[i].Attributes.GetNamedItem("ver").InnerText);
					term.objectName			= terms[i].Attributes.GetNamedItem("name").InnerText;
					term.objectID			= terms[i].Attributes.GetNamedItem("id").InnerText;
					term.projectSourceName	= terms[i].Attributes.GetNamedItem("ps").InnerText;
					term.serverName			= terms[i].Attributes.GetNamedItem("srv").InnerText;

					if (term.type == EnumSmartTagType.SMART_TAG_REPORT)
					{
						term.projectName		= terms[i].Attributes.GetNamedItem("prj").InnerText;
						XmlNode node = terms[i].Attributes.GetNamedItem("prjID");
						if (node != null)
							term.projectID		= node.InnerText;
					}
					else
						term.projectName		= term.objectName;

					term.loginID			= terms[i].Attributes.GetNamedItem("li").InnerText;
					term.authMode			= WebServicesHelper.FromXMLCode(terms[i].Attributes.GetNamedItem("am").InnerText);
					term.aliasName			= terms[i].Attributes.GetNamedItem("alias").InnerText;

					smartTagTerms.Add(term);
				}

				// The stamp is set only after every node is read, so after a failure it stays old
				// and the next call parses the file again.
				lastUpdate = DateTime.Now;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only the zero value of EnumFindProjectStatus counts as success; any other status returns
		/// null even when pj was set. The empty string fills the parameter between loginID and
		/// authMode.
		/// </summary>
		private static Project FindProject(string projectSourceServerName, 
										   string projectSourceName, 
										   string projectName, 
										   string projectID, 
										   string loginID, 
										   EVRELORWebServices.EnumMWSAuthMode authMode)
		{
			Project pj;

			EnumFindProjectStatus status = Project.FindProject(projectSourceServerName, 
															   projectSourceName, 
															   projectName, 
															   projectID, 
															   loginID, 
															   "",
															   authMode, 
															   out pj);

			if (status == default(EnumFindProjectStatus))
				return pj;

			return null;
		}

		/// <summary>
		/// Any exception from the constructor or the setters becomes null, which
		/// ExecuteReportOrDocument leaves out of the batch.
		/// </summary>
		private static Report CreateReport(string reportID, string reportName, Project project)
		{
			try
			{
				Report report = new Report();
				report.ReportID		= reportID;
				report.ReportName	= reportName;
				report.Project		= project;

				return report;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Same pattern as CreateReport: a failure while building returns null and the document is
		/// left out.
		/// </summary>
		private static Document CreateHTMLDocument(string documentID, string documentName, Project project)
		{
			try
			{
				Document document	= new Document();
				document.DocumentID		= documentID;
				document.DocumentName	= documentName;
				document.Project		= project;

				return document;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Same pattern again; a null result is skipped by ExecuteReportOrDocument.
		/// </summary>
		private static RSDocument CreateRSDocument(string documentID, string documentName, Project project)
		{
			try
			{
				RSDocument rsDocument = new RSDocument();
				rsDocument.DocumentID		= documentID;
				rsDocument.DocumentName		= documentName;
				rsDocument.Project			= project;

				return rsDocument;
			}
			catch
			{
				return null;
			}
		}
	}
}
