// Stand-in for the report server's web services: no such server can be had here. It serves the
// calls the office interface library makes, in process, from the data file EVRELORServer.xml
// (or the file that EVRELOR_SERVER_DATA names), computing each report from the project's fact
// rows and keeping the history list in a file beside the data file. One line a request goes to
// standard error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace MozartAddIn.EVRELORWebServices
{
    public enum EnumMWSAuthMode
    {
        MWSStandard = 1,
        MWSTrusted = 2
    }

    public enum EnumMWSObjectType
    {
        ReportDefinition,
        DocumentDefinition,
        Project
    }

    public enum EnumMWSObjSubType
    {
        ReportWritingDocument,
        DocumentDefinition
    }

    /// <summary>Why the server refused a login; MWSLoginOK when it did not.</summary>
    public enum EnumMWSLoginStatus
    {
        MWSLoginOK,
        MWSUnknownServer,
        MWSUnknownProjectSource,
        MWSUnknownProject,
        MWSUnknownLogin,
        MWSWrongPassword,
        MWSAuthModeNotAllowed
    }

    /// <summary>A request that the server refuses.</summary>
    public class MWSException : Exception
    {
        public MWSException(string message) : base(message)
        {
        }
    }

    /// <summary>A logged-in session on one project.</summary>
    public class MWSSession
    {
        public string SessionID;
        public string ProjectID;
        public string ProjectName;
        internal string Server;
        internal string ProjectSource;
        internal string Login;
    }

    /// <summary>One report's result: its name, column headers and rows.</summary>
    public class MWSResult
    {
        public string Name;
        public string[] Headers;
        public List<string[]> Rows;
    }

    public static class MWSService
    {
        private static readonly Dictionary<string, MWSSession> _sessions = new Dictionary<string, MWSSession>();

        public static string DataFilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("EVRELOR_SERVER_DATA")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(MWSService).Assembly.Location), "EVRELORServer.xml");
            }
        }

        public static string HistoryFilePath
        {
            get { return Path.ChangeExtension(DataFilePath, ".history.txt"); }
        }

        public static EnumMWSLoginStatus Login(string server, string projectSource, string projectName, string projectID,
            string login, string password, EnumMWSAuthMode authMode, out MWSSession session)
        {
            session = null;
            EnumMWSLoginStatus status = EnumMWSLoginStatus.MWSLoginOK;
            XElement srv = Named(XDocument.Load(DataFilePath).Root.Elements("server"), "name", server);
            XElement source = srv == null ? null : Named(srv.Elements("source"), "name", projectSource);
            XElement project = source == null ? null : string.IsNullOrEmpty(projectID)
                ? Named(source.Elements("project"), "name", projectName)
                : source.Elements("project").FirstOrDefault(e => (string)e.Attribute("id") == projectID);
            XElement user = srv == null ? null : Named(srv.Elements("user"), "login", login);

            if (srv == null)
                status = EnumMWSLoginStatus.MWSUnknownServer;
            else if (source == null)
                status = EnumMWSLoginStatus.MWSUnknownProjectSource;
            else if (project == null)
                status = EnumMWSLoginStatus.MWSUnknownProject;
            else if (user == null)
                status = EnumMWSLoginStatus.MWSUnknownLogin;
            else if (!((string)user.Attribute("modes")).Split(',').Contains(authMode.ToString()))
                status = EnumMWSLoginStatus.MWSAuthModeNotAllowed;
            else if (authMode == EnumMWSAuthMode.MWSStandard && (string)user.Attribute("password") != password)
                status = EnumMWSLoginStatus.MWSWrongPassword;
            else
            {
                session = new MWSSession
                {
                    SessionID = Guid.NewGuid().ToString("N"),
                    ProjectID = (string)project.Attribute("id"),
                    ProjectName = (string)project.Attribute("name"),
                    Server = (string)srv.Attribute("name"),
                    ProjectSource = (string)source.Attribute("name"),
                    Login = (string)user.Attribute("login")
                };
                _sessions[session.SessionID] = session;
            }
            Console.Error.WriteLine("[server] login {0} on {1}/{2}/{3}: {4}", login, server, projectSource,
                projectID ?? projectName, session != null ? "session " + session.SessionID : status.ToString());
            return status;
        }

        /// <summary>
        /// Executes a report, or a document's reports, on the session's project. Sent to history,
        /// the execution is added to the user's history list and no result comes back.
        /// </summary>
        public static List<MWSResult> Execute(string sessionID, string objectID, EnumMWSObjectType objectType,
            EnumMWSObjSubType subType, bool toHistory)
        {
            MWSSession session;
            if (sessionID == null || !_sessions.TryGetValue(sessionID, out session))
                throw new MWSException("The session " + sessionID + " has ended.");
            XElement project = Named(Named(Named(XDocument.Load(DataFilePath).Root.Elements("server"), "name", session.Server)
                .Elements("source"), "name", session.ProjectSource).Elements("project"), "id", session.ProjectID);

            XElement obj = project.Elements(objectType == EnumMWSObjectType.ReportDefinition ? "report" : "document")
                .FirstOrDefault(e => (string)e.Attribute("id") == objectID);
            if (objectType == EnumMWSObjectType.Project || obj == null
                || (objectType == EnumMWSObjectType.DocumentDefinition && (string)obj.Attribute("kind") != subType.ToString()))
                throw new MWSException("The project " + session.ProjectName + " has no " + objectType + " " + objectID + ".");

            IEnumerable<XElement> reports = objectType == EnumMWSObjectType.ReportDefinition ? new[] { obj }
                : ((string)obj.Attribute("reports")).Split(',').Select(id => Named(project.Elements("report"), "id", id));
            List<MWSResult> results = reports.Select(r => Compute(project.Element("facts"), r)).ToList();

            Console.Error.WriteLine("[server] {0} {1} {2} ({3}) for {4}, session {5}", toHistory ? "history" : "execute",
                objectType, objectID, (string)obj.Attribute("name"), session.Login, sessionID);
            if (!toHistory)
                return results;
            File.AppendAllText(HistoryFilePath, string.Join("\t", DateTime.Now.ToString("s"), session.Login,
                objectType, objectID, (string)obj.Attribute("name")) + Environment.NewLine);
            return new List<MWSResult>();
        }

        public static void Logout(string sessionID)
        {
            _sessions.Remove(sessionID);
            Console.Error.WriteLine("[server] logout session {0}", sessionID);
        }

        private static XElement Named(IEnumerable<XElement> elements, string attribute, string value)
        {
            return elements.FirstOrDefault(e => string.Equals((string)e.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Groups the fact rows by the report's attributes and sums its metrics.</summary>
        private static MWSResult Compute(XElement facts, XElement report)
        {
            string[] columns = ((string)facts.Attribute("columns")).Split(',');
            string[] attributes = ((string)report.Attribute("attributes")).Split(',');
            string[] metrics = ((string)report.Attribute("metrics")).Split(',');
            int[] a = attributes.Select(c => Array.IndexOf(columns, c)).ToArray();
            int[] m = metrics.Select(c => Array.IndexOf(columns, c)).ToArray();

            List<string[]> rows = facts.Elements("row").Select(r => r.Value.Split(','))
                .GroupBy(f => string.Join(",", a.Select(i => f[i])))
                .Select(g => a.Select(i => g.First()[i])
                    .Concat(m.Select(i => g.Sum(f => decimal.Parse(f[i], CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture)))
                    .ToArray())
                .ToList();
            return new MWSResult { Name = (string)report.Attribute("name"), Headers = attributes.Concat(metrics).ToArray(), Rows = rows };
        }
    }
}
