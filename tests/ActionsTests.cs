using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRELOROfficeInterface;
using LandeFen;
using Microsoft.Office.Interop.SmartTag;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

// The tests share static state (connected projects, options, environment) and open windows.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each verb and the rules it rests on, through Actions as the host calls it, on the Office and
/// report server stand-ins.
/// </summary>
public class ActionsTests
{
    /// <summary>
    /// A new folder per run, so the File.Copy into it cannot meet an existing file and history
    /// lines of other runs never mix in.
    /// </summary>
    private static readonly string Dir = Path.Combine(Path.GetTempPath(), "smarttag-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Matches Utils.GetSmartTagXMLFilePath once XDG_CONFIG_HOME is set: the application-data
    /// folder becomes Dir, with the product's folder under it; Options.xml lands beside this file.
    /// </summary>
    private static readonly string TermsPath = Path.Combine(Dir, "EVRELOR Office", "SmartTagTerms.xml");
    private static readonly string DataPath = Path.Combine(Dir, "EVRELORServer.xml");

    private const string Revenue = "<ri ver='1' name='Revenue by Region' id='R1' ps='Corporate' srv='localhost' prj='Sales' prjID='P1' li='manager' am='2' alias='Revenue'/>";
    private const string Overview = "<hi ver='1' name='Sales Overview' id='D1' ps='Corporate' srv='localhost' prj='Sales' li='manager' am='2' alias='Sales'/>";
    private const string Statement = "<di ver='1' name='Sales Statement' id='D2' ps='Corporate' srv='localhost' prj='Sales' li='manager' am='2' alias='Sales'/>";
    private const string Stock = "<ri ver='1' name='Stock by Warehouse' id='R3' ps='Corporate' srv='localhost' prj='Stock' li='manager' am='2' alias='Stock'/>";
    private const string StockProject = "<pi ver='1' name='Stock' id='P2' ps='Corporate' srv='localhost' li='manager' am='2' alias='Stock'/>";
    private const string SalesProject = "<pi ver='1' name='Sales' id='P1' ps='Corporate' srv='localhost' li='manager' am='2' alias='Sales'/>";
    /// <summary>
    /// {0} takes the term as the verb received it.
    /// </summary>
    private const string Warning = "EVRELOR Office: The term \"{0}\" is not linked to any report, document or project of EVRELOR Office.";

    static ActionsTests()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(TermsPath));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Dir);
        // The history file is written beside the data file, so copying the data into Dir keeps
        // history out of the build folder.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EVRELORServer.xml"), DataPath);
        Environment.SetEnvironmentVariable("EVRELOR_SERVER_DATA", DataPath);
    }

    /// <summary>
    /// Host holds standard output, where HostApplication prints each result; Server holds standard
    /// error, where MWSService logs each request; Dialogs holds each window's title, with a message
    /// box's text after a colon.
    /// </summary>
    private class Outcome
    {
        public string Host;
        public string Server;
        public List<string> Dialogs = new List<string>();
    }

    private static void WriteTerms(params string[] terms)
    {
        File.WriteAllText(TermsPath, "<mi>" + string.Concat(terms) + "</mi>");
    }

    /// <summary>
    /// Invokes a verb on an Excel range as the host does. Each window that opens meanwhile is
    /// recorded (title, and a message box's text) and handed to onDialog, or closed. onDialog
    /// runs outside the timer's tick, so that a box it opens is seen too.
    /// </summary>
    private static Outcome Invoke(ISmartTagAction action, string verbName, string text, Action<Form> onDialog = null)
    {
        // Verb IDs 0 to 17 are searched; Single throws unless exactly one ID has the name.
        int verbID = Enumerable.Range(0, 18).Single(id => action.get_VerbNameFromID(id) == verbName);
        Outcome outcome = new Outcome();
        StringWriter host = new StringWriter(), server = new StringWriter();
        TextWriter stdout = Console.Out, stderr = Console.Error;
        HashSet<Form> seen = new HashSet<Form>();
        // A WinForms timer ticks only while messages are pumped, which a modal dialog or message
        // box does, so it sees windows that the verb holds open.
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += delegate
        {
            // seen.Add passes a form only the first time, so each window is recorded once; ToList
            // copies the list before Close changes OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(seen.Add).ToList())
            {
                // A form with a private msgbox_text field is taken as a message box: its text is
                // recorded and it is always closed, never passed to onDialog.
                FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                outcome.Dialogs.Add(form.Text + (message != null ? ": " + message.GetValue(form) : ""));
                if (onDialog != null && message == null)
                    form.BeginInvoke(onDialog, form);
                else
                    form.Close();
            }
        };
        // Redirected before the timer starts and restored in finally, so a verb that throws still
        // leaves the console as it was.
        Console.SetOut(host);
        Console.SetError(server);
        timer.Start();
        try
        {
            action.InvokeVerb(verbID, "Excel", new Excel.Range(new Excel.Application()), null, text, null);
        }
        finally
        {
            timer.Dispose();
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
        outcome.Host = host.ToString();
        outcome.Server = server.ToString();
        return outcome;
    }

    private static T Find<T>(Form form, string name) where T : Control
    {
        return (T)form.Controls.Find(name, true).Single();
    }

    [Fact]
    public void Menus()
    {
        ISmartTagAction action = new Actions();
        Assert.Equal("LandeFen.Actions", action.ProgId);
        // Two smart tag types: 15 report verbs and 3 project verbs; report index 2 is verb 1 and
        // project index 2 is verb 16, while IDs 18 and -1 and an unknown schema give null, empty
        // or zero.
        Assert.Equal(2, action.SmartTagCount);
        string report = action.get_SmartTagName(1), project = action.get_SmartTagName(2);
        Assert.NotEqual(report, project);
        Assert.Equal("EVRELOR Office Reports", action.get_SmartTagCaption(1, 1033));
        Assert.Equal("EVRELOR Office Projects", action.get_SmartTagCaption(2, 1033));
        Assert.Equal("", action.get_SmartTagCaption(3, 1033));
        Assert.Equal(15, action.get_VerbCount(report));
        Assert.Equal(3, action.get_VerbCount(project));
        Assert.Equal(0, action.get_VerbCount("other"));
        Assert.Equal(1, action.get_VerbID(report, 2));
        Assert.Equal(16, action.get_VerbID(project, 2));
        Assert.Equal("RunToHistory", action.get_VerbNameFromID(1));
        Assert.Equal("Disconnect from Project", action.get_VerbCaptionFromID(16, "Excel", 1033));
        Assert.Null(action.get_VerbNameFromID(18));
        Assert.Null(action.get_VerbCaptionFromID(-1, "Excel", 1033));
    }

    [Fact]
    public void RunPutsTheComputedRowsIntoTheHostInTheVerbsPresentation()
    {
        WriteTerms(Revenue);
        Outcome outcome = Invoke(new Actions(), "RunPivotTable", "revenue");
        Assert.Empty(outcome.Dialogs);
        Assert.Contains("Revenue by Region at selection as EPA_PivotTable", outcome.Host);
        // Fact rows grouped by Region with Revenue and Units summed, in the order each region
        // first appears; "\r" is dropped so Windows line endings still match.
        Assert.Contains("Region\tRevenue\tUnits\nEast\t260\t23\nWest\t330\t29\nNorth\t150\t14\nSouth\t110\t11\n", outcome.Host.Replace("\r", ""));
    }

    [Fact]
    public void RunToHistoryAddsToTheHistoryListAndGivesTheHostNothing()
    {
        WriteTerms(Revenue);
        string history = Path.ChangeExtension(DataPath, ".history.txt");
        // Earlier tests may already have added lines, so only the growth by one is checked.
        int before = File.Exists(history) ? File.ReadAllLines(history).Length : 0;
        Outcome outcome = Invoke(new Actions(), "RunToHistory", "Revenue");
        Assert.Equal("", outcome.Host);
        string[] lines = File.ReadAllLines(history);
        Assert.Equal(before + 1, lines.Length);
        // Each history line is timestamp, login, object type, ID and name, tab-separated; EndsWith
        // skips the timestamp.
        Assert.EndsWith("\tmanager\tReportDefinition\tR1\tRevenue by Region", lines.Last());
    }

    [Fact]
    public void OptionsChoiceIsSavedAndReadBack()
    {
        WriteTerms();
        Invoke(new Actions(), "Options", "", form =>
        {
            Find<CheckBox>(form, "_alwaysOnTop").Checked = true;
            Find<Button>(form, "_acceptButton").PerformClick();
        });
        // Resetting the in-memory value means a ticked box in the second dialog must come from
        // Options.xml.
        ConfigOptions.AlwaysOnTop = false;
        bool shown = false;
        Invoke(new Actions(), "Options", "", form =>
        {
            shown = Find<CheckBox>(form, "_alwaysOnTop").Checked;
            Find<CheckBox>(form, "_alwaysOnTop").Checked = false;
            // Cancel must leave the value that was read back, true.
            Find<Button>(form, "_cancelButton").PerformClick();
        });
        Assert.True(shown);
        Assert.True(ConfigOptions.AlwaysOnTop);
        // Saves the default so later tests start with the option off.
        ConfigOptions.AlwaysOnTop = false;
        new ConfigOptions().SaveToFile();
    }

    [Fact]
    public void AConnectedProjectIsFoundAgainWithoutASecondLogin()
    {
        WriteTerms(StockProject, Stock);
        ISmartTagAction action = new Actions();
        // A trusted login opens no window; the run that follows finds the connected project and
        // logs nothing that contains "login".
        Assert.Empty(Invoke(action, "Connect", "Stock").Dialogs);
        Outcome run = Invoke(action, "RunGrid", "Stock");
        Assert.DoesNotContain("login", run.Server);
        Assert.Contains("Harbour\t55", run.Host);
    }

    [Fact]
    public void DisconnectLogsOutSoTheNextConnectLogsInAgain()
    {
        WriteTerms(SalesProject);
        ISmartTagAction action = new Actions();
        Invoke(action, "Connect", "Sales");
        // Disconnect logs out and drops the project, so the next Connect logs in anew.
        Assert.Contains("logout session", Invoke(action, "Disconnect", "Sales").Server);
        Assert.Contains("login manager on localhost/Corporate/Sales: session", Invoke(action, "Connect", "Sales").Server);
    }

    [Fact]
    public void OpenConnectConnectsByHandAndStaysOpenOnARefusal()
    {
        WriteTerms("<ri ver='1' name='Units by Product' id='R2' ps='Corporate' srv='localhost' prj='Sales' li='analyst' am='1' alias='Units'/>");
        Outcome connect = Invoke(new Actions(), "OpenConnect", "", form =>
        {
            Find<TextBox>(form, "_SERVER").Text = "localhost";
            Find<TextBox>(form, "_PROJECT_SOURCE").Text = "Corporate";
            // Lower case still matches, since project, server, source and login names are compared
            // ignoring case.
            Find<TextBox>(form, "_PROJECT").Text = "sales";
            Find<TextBox>(form, "_LOGIN").Text = "analyst";
            Find<TextBox>(form, "_PASSWORD").Text = "wrong";
            // The wrong password shows the error box and the dialog stays open; the second click
            // succeeds and closes it with OK.
            Find<Button>(form, "_acceptButton").PerformClick();
            Find<TextBox>(form, "_PASSWORD").Text = "secret";
            Find<Button>(form, "_acceptButton").PerformClick();
        });
        Assert.Equal(new[] { "Connect to Project", "EVRELOR Office: The password is wrong." }, connect.Dialogs);
        // The term has no password, so it runs only because the project connected by hand is found
        // again.
        Assert.Contains("Apples\t37", Invoke(new Actions(), "RunGrid", "Units").Host);
    }

    [Fact]
    public void ALoginTheServerRefusesDropsThatTermWithoutRunningIt()
    {
        // A standard login (am 1) without a password is refused; the term is then dropped
        // silently, with no window and no execution.
        WriteTerms("<ri ver='1' name='Stock by Warehouse' id='R3' ps='Corporate' srv='localhost' prj='Stock' li='analyst' am='1' alias='Stock'/>");
        Outcome outcome = Invoke(new Actions(), "RunGrid", "Stock");
        Assert.Contains("MWSWrongPassword", outcome.Server);
        Assert.DoesNotContain("execute", outcome.Server);
        Assert.Equal("", outcome.Host);
        Assert.Empty(outcome.Dialogs);
    }

    [Fact]
    public void TheTermsFileReadsFourKindsOfTerm()
    {
        // All four terms share the alias Sales; the project term is not listed in the dialog, yet
        // Connect on Sales still finds it.
        WriteTerms(Revenue.Replace("'Revenue'/>", "'Sales'/>"), Overview, Statement, SalesProject);
        List<string> types = new List<string>();
        Outcome outcome = Invoke(new Actions(), "RunGrid", "Sales", form =>
        {
            foreach (ListViewItem item in Find<ListView>(form, "_objectList").Items)
            {
                types.Add(item.SubItems[1].Text);
                item.Checked = true;
            }
            Find<Button>(form, "_okButton").PerformClick();
        });
        Assert.Equal(new[] { "Report", "HTML Document", "Document" }, types);
        Assert.Contains("Revenue by Region at", outcome.Host);
        // A document's results are named after the document and each of its reports, joined by " /
        // ".
        Assert.Contains("Sales Overview / Units by Product at", outcome.Host);
        Assert.Contains("Sales Statement / Units by Product at", outcome.Host);
        Assert.Empty(Invoke(new Actions(), "Connect", "Sales").Dialogs);
    }

    [Fact]
    public void ATermMissingAnAttributeLeavesTheTermsReadBeforeIt()
    {
        // The middle term lacks li; Stock after it is never read, while Revenue before it still
        // runs.
        WriteTerms(Revenue, Stock.Replace("li='manager' ", "").Replace("'Stock'/>", "'Broken'/>"), Stock);
        ISmartTagAction action = new Actions();
        Assert.Contains("East\t260", Invoke(action, "RunGrid", "Revenue").Host);
        Outcome stock = Invoke(action, "RunGrid", "Stock");
        Assert.Equal(new[] { string.Format(Warning, "Stock") }, stock.Dialogs);
        Assert.Equal("", stock.Host);
    }

    [Fact]
    public void TheTermsAreCachedUntilTheFileChangesAndClearedWhenItIsGone()
    {
        WriteTerms(Revenue);
        ISmartTagAction action = new Actions();
        Assert.Contains("East\t260", Invoke(action, "RunGrid", "Revenue").Host);
        WriteTerms(Stock);
        // An older write time keeps the cached terms, so Revenue still runs; a newer one makes
        // Stock readable.
        File.SetLastWriteTime(TermsPath, DateTime.Now.AddMinutes(-1));
        Assert.Contains("East\t260", Invoke(action, "RunGrid", "Revenue").Host);
        File.SetLastWriteTime(TermsPath, DateTime.Now.AddMinutes(1));
        Assert.Contains("Harbour\t55", Invoke(action, "RunGrid", "Stock").Host);
        File.Delete(TermsPath);
        // With the file gone the cache is cleared and Stock warns.
        Assert.Equal(new[] { string.Format(Warning, "Stock") }, Invoke(action, "RunGrid", "Stock").Dialogs);
    }

    [Fact]
    public void TheAliasListRunsOnlyTheCheckedTermAndCancelRunsNone()
    {
        WriteTerms(Overview, Statement);
        Outcome outcome = Invoke(new Actions(), "RunGrid", "Sales", form =>
        {
            foreach (ListViewItem item in Find<ListView>(form, "_objectList").Items)
                item.Checked = item.Text == "Sales Statement";
            Find<Button>(form, "_okButton").PerformClick();
        });
        Assert.Equal(new[] { "Reports and documents linked to Sales" }, outcome.Dialogs);
        Assert.Contains("Sales Statement / Units by Product", outcome.Host);
        Assert.DoesNotContain("Sales Overview", outcome.Host);
        Outcome cancelled = Invoke(new Actions(), "RunGrid", "Sales", form => Find<Button>(form, "_cancelButton").PerformClick());
        Assert.Equal("", cancelled.Host);
        // Cancel runs nothing and logs nothing, not even a login.
        Assert.Equal("", cancelled.Server);
    }

    [Fact]
    public void AnUnrecognisedTermIsWarnedOfAndRunsNothing()
    {
        WriteTerms(Revenue, StockProject);
        // Revenue is held only as a report, yet Disconnect on it gives the unknown-term warning
        // and sends no request.
        Outcome outcome = Invoke(new Actions(), "Disconnect", "Revenue");
        Assert.Equal(new[] { string.Format(Warning, "Revenue") }, outcome.Dialogs);
        Assert.Equal("", outcome.Server);
    }
}
