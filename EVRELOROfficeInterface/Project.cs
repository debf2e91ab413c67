using System;
using System.Collections.Generic;
using System.Linq;
using MozartAddIn.EVRELORWebServices;

namespace EVRELOROfficeInterface
{
	/// <summary>
	/// Why FindProject found no project; the default value means it found one. The refusals stand
	/// in the order of the server's EnumMWSLoginStatus.
	/// </summary>
	public enum EnumFindProjectStatus
	{
		EFPS_FOUND,
		EFPS_UNKNOWN_SERVER,
		EFPS_UNKNOWN_PROJECT_SOURCE,
		EFPS_UNKNOWN_PROJECT,
		EFPS_UNKNOWN_LOGIN,
		EFPS_WRONG_PASSWORD,
		EFPS_AUTH_MODE_NOT_ALLOWED
	}

	/// <summary>
	/// A project that this process is connected to, through a session on its server.
	/// </summary>
	public class Project
	{
		private static readonly List<Project> _connectedProjects = new List<Project>();

		public string ServerName { get; private set; }
		public string ProjectSourceName { get; private set; }
		public string ProjectName { get; private set; }
		public string ProjectID { get; private set; }
		public string LoginID { get; private set; }
		internal string SessionID { get; private set; }

		/// <summary>
		/// Finds a connected project of the same server, project source and login, with the
		/// project ID where given, else the name; else logs in on the server and keeps the
		/// project as connected.
		/// </summary>
		public static EnumFindProjectStatus FindProject(string server, string projectSource, string projectName, string projectID,
			string loginID, string password, EnumMWSAuthMode authMode, out Project project)
		{
			project = _connectedProjects.FirstOrDefault(p => Same(p.ServerName, server) && Same(p.ProjectSourceName, projectSource)
				&& Same(p.LoginID, loginID) && (string.IsNullOrEmpty(projectID) ? Same(p.ProjectName, projectName) : p.ProjectID == projectID));
			if (project != null)
				return EnumFindProjectStatus.EFPS_FOUND;

			MWSSession session;
			EnumFindProjectStatus status = (EnumFindProjectStatus)MWSService.Login(server, projectSource, projectName, projectID,
				loginID, password, authMode, out session);
			if (status != EnumFindProjectStatus.EFPS_FOUND)
				return status;

			project = new Project();
			project.ServerName = server;
			project.ProjectSourceName = projectSource;
			project.ProjectName = session.ProjectName;
			project.ProjectID = session.ProjectID;
			project.LoginID = loginID;
			project.SessionID = session.SessionID;
			_connectedProjects.Add(project);
			return status;
		}

		/// <summary>
		/// Logs the session out and drops the project from the connected ones.
		/// </summary>
		public void Disconnect()
		{
			MWSService.Logout(SessionID);
			_connectedProjects.Remove(this);
		}

		private static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
