using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MozartAddIn.EVRELORWebServices;

namespace EVRELOROfficeInterface
{
	public enum EnumMOIErrorStatus
	{
		MOI_OK,
		MOI_NO_APPLICATION
	}

	/// <summary>
	/// The add-in's link to its Office host: the host's application that results go to, the
	/// options and the add-in's dialogs.
	/// </summary>
	public class MOIOffice
	{
		private static readonly ConfigOptions _configOptions = new ConfigOptions();

		/// <summary>The host's application attached by the last Initialize.</summary>
		internal static object CurrentApplication;

		public void Initialize(object application, out EnumMOIErrorStatus status)
		{
			CurrentApplication = application;
			status = application == null ? EnumMOIErrorStatus.MOI_NO_APPLICATION : EnumMOIErrorStatus.MOI_OK;
		}

		public void GetConfigOptions(out ConfigOptions options)
		{
			options = _configOptions;
		}

		/// <summary>
		/// Shows the options; OK keeps a change, Cancel drops it.
		/// </summary>
		public void OpenOptionsDialog()
		{
			Button okButton;
			using (Form form = NewDialog(Utils.GetEVRELOROfficeString("MOZ_OPTIONS_CAPTION"), 80, out okButton))
			{
				CheckBox alwaysOnTop = new CheckBox();
				alwaysOnTop.Name = "_alwaysOnTop";
				alwaysOnTop.Text = Utils.GetEVRELOROfficeString("MOZ_OPTIONS_ALWAYS_ON_TOP");
				alwaysOnTop.Checked = ConfigOptions.AlwaysOnTop;
				alwaysOnTop.SetBounds(12, 12, 296, 24);
				form.Controls.Add(alwaysOnTop);
				okButton.Text = Utils.GetEVRELOROfficeString("MOZ_OK");
				okButton.DialogResult = DialogResult.OK;

				if (form.ShowDialog() == DialogResult.OK)
					ConfigOptions.AlwaysOnTop = alwaysOnTop.Checked;
			}
		}

		/// <summary>
		/// Connects to a project by hand. A refused connection shows the reason and leaves the
		/// dialog open.
		/// </summary>
		public void OpenConnectDialog()
		{
			Button connectButton;
			using (Form form = NewDialog(Utils.GetEVRELOROfficeString("MOZ_CONNECT_CAPTION"), 220, out connectButton))
			{
				string[] fieldNames = { "SERVER", "PROJECT_SOURCE", "PROJECT", "LOGIN", "PASSWORD" };
				TextBox[] fields = new TextBox[fieldNames.Length];
				for (int i = 0; i < fieldNames.Length; i++)
				{
					fields[i] = new TextBox();
					AddRow(form, i, fieldNames[i], fields[i]);
				}
				fields[4].PasswordChar = '*';

				EnumMWSAuthMode[] authModes = (EnumMWSAuthMode[])Enum.GetValues(typeof(EnumMWSAuthMode));
				ComboBox authMode = new ComboBox();
				authMode.DropDownStyle = ComboBoxStyle.DropDownList;
				authMode.Items.AddRange(authModes.Select(mode => (object)WebServicesHelper.ToString(mode)).ToArray());
				authMode.SelectedIndex = 0;
				AddRow(form, fieldNames.Length, "AUTH_MODE", authMode);

				connectButton.Text = Utils.GetEVRELOROfficeString("MOZ_CONNECT");
				connectButton.Click += delegate
				{
					Project project;
					EnumFindProjectStatus status = Project.FindProject(fields[0].Text, fields[1].Text, fields[2].Text, null,
						fields[3].Text, fields[4].Text, authModes[authMode.SelectedIndex], out project);
					if (status == EnumFindProjectStatus.EFPS_FOUND)
						form.DialogResult = DialogResult.OK;
					else
						Utils.DisplayEVRELOROfficeError(Utils.GetEVRELOROfficeString("MOZ_" + status));
				};
				form.ShowDialog();
			}
		}

		/// <summary>
		/// A fixed dialog with its accept button (returned) and a Cancel button at the bottom right.
		/// </summary>
		private static Form NewDialog(string caption, int height, out Button acceptButton)
		{
			Form form = new Form();
			form.Text = caption;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ClientSize = new Size(320, height);

			acceptButton = new Button();
			acceptButton.Name = "_acceptButton";
			acceptButton.SetBounds(152, height - 34, 75, 26);
			Button cancelButton = new Button();
			cancelButton.Name = "_cancelButton";
			cancelButton.Text = Utils.GetEVRELOROfficeString("MOZ_CANCEL");
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(233, height - 34, 75, 26);

			form.Controls.Add(acceptButton);
			form.Controls.Add(cancelButton);
			form.AcceptButton = acceptButton;
			form.CancelButton = cancelButton;
			return form;
		}

		/// <summary>
		/// Adds a labelled field as the dialog's row-th row; the field is named after its label.
		/// </summary>
		private static void AddRow(Form form, int row, string fieldName, Control field)
		{
			Label label = new Label();
			label.Text = Utils.GetEVRELOROfficeString("MOZ_CONNECT_" + fieldName);
			label.SetBounds(12, 15 + 28 * row, 104, 20);
			field.Name = "_" + fieldName;
			field.SetBounds(120, 12 + 28 * row, 188, 22);
			form.Controls.Add(label);
			form.Controls.Add(field);
		}
	}
}
