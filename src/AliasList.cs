/*
 * Shows a checkable list of the given smart tag terms (reports, documents and projects) and
 * records which ones the user picks. Callers construct the dialog with the terms, call Display,
 * then read IsCancelled and SelectedItems. Display fills the list from the terms and keeps each
 * term in its row's Tag. When exactly one row results, that row is chosen without showing the
 * dialog. Otherwise the OK handler gathers the terms from the checked rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MozartAddIn.EVRELORWebServices;

namespace LandeFen
{
	/// <summary>
	/// Displays a List of Documents for the user to click
	/// </summary>
	internal class AliasList : System.Windows.Forms.Form
	{
		#region Data

		
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.ImageList _imageListSmall;
		private System.Windows.Forms.ColumnHeader _objectListColName;
		private System.Windows.Forms.ColumnHeader _objectListColProjectSource;
		private System.Windows.Forms.ColumnHeader _objectListColType;
		private IContainer components = null;
		private string _aliasName;
		private System.Windows.Forms.ColumnHeader _objectListColProject;
		private System.Windows.Forms.ColumnHeader _objectListColLoginID;
		private System.Windows.Forms.HelpProvider _mozartHelp;
		private bool _isCancelled;
		private System.Windows.Forms.ColumnHeader _objectListColServer;
		private System.Windows.Forms.ColumnHeader _objectListColAuthMode;
		private System.Windows.Forms.ListView _objectList;
		private SmartTagTerms _smartTagTerms;
		private SmartTagTerms _selectedItems;
		#endregion // Data

		#region Enumerations

		private enum EnumSmallIcons
		{
			ICO_REPORT = 0,
			ICO_PROJECT = 1,
			ICO_HTML_DOCUMENT = 2,
			ICO_DOCUMENT = 3
		}

		#endregion

		#region Construction

		/// <summary>
		/// Construct an instance of this class
		/// </summary>
		/// <param name="smartTagTerms">Smart tag terms used to populate the list of objects</param>
		internal AliasList(SmartTagTerms smartTagTerms)
		{
			InitializeComponent();
			
			// Starting as cancelled means closing the window by any route other than OK, including
			// the title-bar close box, reports a cancel.
			_isCancelled = true;
			if (smartTagTerms.Count < 1)
			{
				// With an empty collection, the term and selection fields stay null; Display
				// checks for this before doing anything else.
				return;
			}
			_smartTagTerms = smartTagTerms;
			// Initialize the SelectedItems
			_selectedItems = new SmartTagTerms();
			// The caption is chosen from the first term's type alone; if that type is neither
			// report nor project, the caption from the resources stays.
			_aliasName = _smartTagTerms.Item(0).aliasName;
			if (_smartTagTerms.Item(0).type == EnumSmartTagType.SMART_TAG_REPORT)
			{
				Text = SmartTagHelper.GetEVRELOROfficeString("MOZ_ALIAS_DIALOG_REPORTS_CAPTION", _aliasName);
			}
			else if (_smartTagTerms.Item(0).type == EnumSmartTagType.SMART_TAG_PROJECT)
			{
				Text = SmartTagHelper.GetEVRELOROfficeString("MOZ_ALIAS_DIALOG_PROJECTS_CAPTION", _aliasName);
			}
		}

		#endregion // Construction
		
		#region Properties

		internal SmartTagTerms SelectedItems
		{
			get {	return _selectedItems; 	}
		}
		internal bool IsCancelled
		{
			get { return _isCancelled; }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Displays the list only if necessary
		/// </summary>
		internal void Display()
		{
			// Covers the early return in the constructor, where _smartTagTerms was never assigned.
			if (_smartTagTerms == null || _smartTagTerms.Count < 1)
			{
				_isCancelled = true;
				return;
			}
		
			try
			{
				// Make dialog AlwaysOnTop if required
				TopMost = EVRELOROfficeInterface.ConfigOptions.AlwaysOnTop;

				// Populate the list
				if (!PopulateObjectsList())
				{
					_isCancelled = true;
					return;
				}

				// With a single row there is nothing to choose, so the row is checked in code and
				// collected exactly as OK would collect it.
				if (_objectList.Items.Count == 1)
				{
					// If only one item, skip this dialog
					_objectList.Items[0].Checked = true;
					PopulateSelectedItems();
					_isCancelled = false;
				}
				else
				{
					AcceptButton = _okButton;
					ShowDialog();
				}
			}
			catch
			{
				// Any failure while filling or showing the dialog is reported to the caller as a
				// cancel rather than thrown.
				_isCancelled = true;
			}
		}

		/// <summary>
		/// Populate the Objects List
		/// </summary>
		internal bool PopulateObjectsList()
		{
			try
			{
				for (int i = 0; i < _smartTagTerms.Count; i++)
				{
					// Each row's subitems are added in the same order as the columns after Name:
					// Type, Project Source, Project, Server, Login ID, Auth Mode.
					ListViewItem listViewItem;
					if(_smartTagTerms.Item(i).type == EnumSmartTagType.SMART_TAG_REPORT)
					{
						if(_smartTagTerms.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_REPORT)
						{
							listViewItem = _objectList.Items.Add(_smartTagTerms.Item(i).objectName, (int)EnumSmallIcons.ICO_REPORT);
							listViewItem.SubItems.Add(EVRELOROfficeInterface.WebServicesHelper.ToString(EnumMWSObjectType.ReportDefinition));
						}
						else if(_smartTagTerms.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_DOCUMENT)
						{
							listViewItem = _objectList.Items.Add(_smartTagTerms.Item(i).objectName, (int)EnumSmallIcons.ICO_DOCUMENT);
							listViewItem.SubItems.Add(EVRELOROfficeInterface.WebServicesHelper.ToString(EnumMWSObjectType.DocumentDefinition, EnumMWSObjSubType.ReportWritingDocument));
						}
						else if(_smartTagTerms.Item(i).reportType == EnumReportSmartTagType.REPORT_SMART_TAG_HTML_DOCUMENT)
						{
							listViewItem = _objectList.Items.Add(_smartTagTerms.Item(i).objectName, (int)EnumSmallIcons.ICO_HTML_DOCUMENT);
							listViewItem.SubItems.Add(EVRELOROfficeInterface.WebServicesHelper.ToString(EnumMWSObjectType.DocumentDefinition, EnumMWSObjSubType.DocumentDefinition));
						}
						else
						{
							// A report term whose reportType matches none of the three kinds gets
							// no row. For example, three terms with one such report yield two
							// rows.
							continue;
						}

					}
					else
					{
						listViewItem = _objectList.Items.Add(_smartTagTerms.Item(i).objectName, (int)EnumSmallIcons.ICO_PROJECT);
						listViewItem.SubItems.Add(EVRELOROfficeInterface.WebServicesHelper.ToString(EnumMWSObjectType.Project));
					}
				
					listViewItem.SubItems.Add(_smartTagTerms.Item(i).projectSourceName);
					listViewItem.SubItems.Add(_smartTagTerms.Item(i).projectName);
					listViewItem.SubItems.Add(_smartTagTerms.Item(i).serverName);
					listViewItem.SubItems.Add(_smartTagTerms.Item(i).loginID);
					listViewItem.SubItems.Add(EVRELOROfficeInterface.WebServicesHelper.ToString(_smartTagTerms.Item(i).authMode));                    
					// The term is kept in Tag so PopulateSelectedItems can return it from a
					// checked row without a separate index map. The list sorts ascending by name,
					// so row order can differ from term order.
					listViewItem.Tag = _smartTagTerms.Item(i);
				}
				// Returns true only if at least one row was added; an exception while building
				// rows also returns false.
				return _objectList.Items.Count > 0;
			}
			catch
			{
				return false;
			}
		}

        /// <summary>
        /// Populate the list of selected project and report
        /// </summary>
        private void PopulateSelectedItems()
        {
            for (int i = 0; i < _objectList.Items.Count; i++)
            {
                if (_objectList.Items[i].Checked)
                {
                    // Terms are appended to _selectedItems in displayed (sorted) order.
                    _selectedItems.Add((SmartTagTerm)_objectList.Items[i].Tag);
                }
            }
        }

        #endregion // Methods

		private void _okButton_Click(object sender, System.EventArgs e)
		{
			PopulateSelectedItems();
			// The selection is gathered before the form closes.
			_isCancelled = false;
			Close();
		}

		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			_isCancelled = true;
			Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AliasList));
			_objectList = new System.Windows.Forms.ListView();
			_objectListColName = new System.Windows.Forms.ColumnHeader();
			_objectListColType = new System.Windows.Forms.ColumnHeader();
			_objectListColProjectSource = new System.Windows.Forms.ColumnHeader();
			_objectListColProject = new System.Windows.Forms.ColumnHeader();
			_objectListColLoginID = new System.Windows.Forms.ColumnHeader();
			_imageListSmall = new System.Windows.Forms.ImageList(components);
			_okButton = new System.Windows.Forms.Button();
			_cancelButton = new System.Windows.Forms.Button();
			_mozartHelp = new System.Windows.Forms.HelpProvider();
			_objectListColServer = new System.Windows.Forms.ColumnHeader();
			_objectListColAuthMode = new System.Windows.Forms.ColumnHeader();
			SuspendLayout();
			// 
			// _objectList
			// 
			_objectList.AccessibleDescription = resources.GetString("_objectList.AccessibleDescription");
			_objectList.AccessibleName = resources.GetString("_objectList.AccessibleName");
			_objectList.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("_objectList.Alignment")));
			_objectList.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_objectList.Anchor")));
			_objectList.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_objectList.BackgroundImage")));
			_objectList.CheckBoxes = true;
			_objectList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																								_objectListColName,
																																								_objectListColType,
																																								_objectListColProjectSource,
																																								_objectListColProject,
																																								_objectListColServer,
																																								_objectListColLoginID,
																																								this._objectListColAuthMode});
			_objectList.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_objectList.Dock")));
			_objectList.Enabled = ((bool)(resources.GetObject("_objectList.Enabled")));
			_objectList.Font = ((System.Drawing.Font)(resources.GetObject("_objectList.Font")));
			_objectList.FullRowSelect = true;
			_mozartHelp.SetHelpKeyword(_objectList, resources.GetString("_objectList.HelpKeyword"));
			_mozartHelp.SetHelpNavigator(_objectList, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("_objectList.HelpNavigator"))));
			_mozartHelp.SetHelpString(_objectList, resources.GetString("_objectList.HelpString"));
			_objectList.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_objectList.ImeMode")));
			_objectList.LabelWrap = ((bool)(resources.GetObject("_objectList.LabelWrap")));
			_objectList.Location = ((System.Drawing.Point)(resources.GetObject("_objectList.Location")));
			_objectList.MultiSelect = false;
			_objectList.Name = "_objectList";
			_objectList.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_objectList.RightToLeft")));
			_mozartHelp.SetShowHelp(_objectList, ((bool)(resources.GetObject("_objectList.ShowHelp"))));
			_objectList.Size = ((System.Drawing.Size)(resources.GetObject("_objectList.Size")));
			_objectList.SmallImageList = _imageListSmall;
			_objectList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			_objectList.TabIndex = ((int)(resources.GetObject("_objectList.TabIndex")));
			_objectList.Text = resources.GetString("_objectList.Text");
			_objectList.View = System.Windows.Forms.View.Details;
			_objectList.Visible = ((bool)(resources.GetObject("_objectList.Visible")));
			// 
			// _objectListColName
			// 
			_objectListColName.Text = resources.GetString("_objectListColName.Text");
			_objectListColName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColName.TextAlign")));
			_objectListColName.Width = ((int)(resources.GetObject("_objectListColName.Width")));
			// 
			// _objectListColType
			// 
			_objectListColType.Text = resources.GetString("_objectListColType.Text");
			_objectListColType.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColType.TextAlign")));
			_objectListColType.Width = ((int)(resources.GetObject("_objectListColType.Width")));
			// 
			// _objectListColProjectSource
			// 
			_objectListColProjectSource.Text = resources.GetString("_objectListColProjectSource.Text");
			_objectListColProjectSource.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColProjectSource.TextAlign")));
			_objectListColProjectSource.Width = ((int)(resources.GetObject("_objectListColProjectSource.Width")));
			// 
			// _objectListColProject
			// 
			_objectListColProject.Text = resources.GetString("_objectListColProject.Text");
			_objectListColProject.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColProject.TextAlign")));
			_objectListColProject.Width = ((int)(resources.GetObject("_objectListColProject.Width")));
			// 
			// _objectListColLoginID
			// 
			_objectListColLoginID.Text = resources.GetString("_objectListColLoginID.Text");
			_objectListColLoginID.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColLoginID.TextAlign")));
			_objectListColLoginID.Width = ((int)(resources.GetObject("_objectListColLoginID.Width")));
			// 
			// _imageListSmall
			// 
			_imageListSmall.ImageSize = ((System.Drawing.Size)(resources.GetObject("_imageListSmall.ImageSize")));
			_imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageListSmall.ImageStream")));
			_imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// _okButton
			// 
			_okButton.AccessibleDescription = resources.GetString("_okButton.AccessibleDescription");
			_okButton.AccessibleName = resources.GetString("_okButton.AccessibleName");
			_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_okButton.Anchor")));
			_okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_okButton.BackgroundImage")));
			_okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_okButton.Dock")));
			_okButton.Enabled = ((bool)(resources.GetObject("_okButton.Enabled")));
			_okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_okButton.FlatStyle")));
			_okButton.Font = ((System.Drawing.Font)(resources.GetObject("_okButton.Font")));
			_mozartHelp.SetHelpKeyword(_okButton, resources.GetString("_okButton.HelpKeyword"));
			_mozartHelp.SetHelpNavigator(_okButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("_okButton.HelpNavigator"))));
			_mozartHelp.SetHelpString(_okButton, resources.GetString("_okButton.HelpString"));
			_okButton.Image = ((System.Drawing.Image)(resources.GetObject("_okButton.Image")));
			_okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_okButton.ImageAlign")));
			_okButton.ImageIndex = ((int)(resources.GetObject("_okButton.ImageIndex")));
			_okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_okButton.ImeMode")));
			_okButton.Location = ((System.Drawing.Point)(resources.GetObject("_okButton.Location")));
			_okButton.Name = "_okButton";
			_okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_okButton.RightToLeft")));
			_mozartHelp.SetShowHelp(_okButton, ((bool)(resources.GetObject("_okButton.ShowHelp"))));
			_okButton.Size = ((System.Drawing.Size)(resources.GetObject("_okButton.Size")));
			_okButton.TabIndex = ((int)(resources.GetObject("_okButton.TabIndex")));
			_okButton.Text = resources.GetString("_okButton.Text");
			_okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_okButton.TextAlign")));
			_okButton.Visible = ((bool)(resources.GetObject("_okButton.Visible")));
			_okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.AccessibleDescription = resources.GetString("_cancelButton.AccessibleDescription");
			_cancelButton.AccessibleName = resources.GetString("_cancelButton.AccessibleName");
			_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_cancelButton.Anchor")));
			_cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_cancelButton.BackgroundImage")));
			_cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_cancelButton.Dock")));
			_cancelButton.Enabled = ((bool)(resources.GetObject("_cancelButton.Enabled")));
			_cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("_cancelButton.FlatStyle")));
			_cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("_cancelButton.Font")));
			_mozartHelp.SetHelpKeyword(_cancelButton, resources.GetString("_cancelButton.HelpKeyword"));
			_mozartHelp.SetHelpNavigator(_cancelButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("_cancelButton.HelpNavigator"))));
			_mozartHelp.SetHelpString(_cancelButton, resources.GetString("_cancelButton.HelpString"));
			_cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("_cancelButton.Image")));
			_cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.ImageAlign")));
			_cancelButton.ImageIndex = ((int)(resources.GetObject("_cancelButton.ImageIndex")));
			_cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_cancelButton.ImeMode")));
			_cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("_cancelButton.Location")));
			_cancelButton.Name = "_cancelButton";
			_cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_cancelButton.RightToLeft")));
			_mozartHelp.SetShowHelp(_cancelButton, ((bool)(resources.GetObject("_cancelButton.ShowHelp"))));
			_cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("_cancelButton.Size")));
			_cancelButton.TabIndex = ((int)(resources.GetObject("_cancelButton.TabIndex")));
			_cancelButton.Text = resources.GetString("_cancelButton.Text");
			_cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("_cancelButton.TextAlign")));
			_cancelButton.Visible = ((bool)(resources.GetObject("_cancelButton.Visible")));
			_cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _mozartHelp
			// 
			_mozartHelp.HelpNamespace = resources.GetString("_mozartHelp.HelpNamespace");
			// 
			// _objectListColServer
			// 
			_objectListColServer.Text = resources.GetString("_objectListColServer.Text");
			_objectListColServer.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColServer.TextAlign")));
			_objectListColServer.Width = ((int)(resources.GetObject("_objectListColServer.Width")));
			// 
			// _objectListColAuthMode
			// 
			_objectListColAuthMode.Text = resources.GetString("_objectListColAuthMode.Text");
			_objectListColAuthMode.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("_objectListColAuthMode.TextAlign")));
			_objectListColAuthMode.Width = ((int)(resources.GetObject("_objectListColAuthMode.Width")));
			// 
			// AliasList
			// 
			AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			AccessibleName = resources.GetString("$this.AccessibleName");
			AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			Controls.Add(_cancelButton);
			Controls.Add(_okButton);
			Controls.Add(_objectList);
			Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			_mozartHelp.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			_mozartHelp.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			_mozartHelp.SetHelpString(this, resources.GetString("$this.HelpString"));
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			MinimizeBox = false;
			MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			Name = "AliasList";
			RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			_mozartHelp.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			Text = resources.GetString("$this.Text");
			ResumeLayout(false);

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the small image list, so disposing it releases those images along
			// with the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

	}
}
