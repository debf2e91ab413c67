// Stand-in for Office's type libraries (smart tag, Excel, Word): no Office interop package is
// served and Office does not run here. Only the members that this project calls are declared;
// the host applications draw nothing and print to standard output what they receive.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.SmartTag
{
    /// <summary>The property bag that the host passes to InvokeVerb; nothing calls into it.</summary>
    public interface ISmartTagProperties
    {
    }

    /// <summary>What the host asks of a smart tag action handler.</summary>
    public interface ISmartTagAction
    {
        string ProgId { get; }
        int SmartTagCount { get; }
        string get_Desc(int localeID);
        string get_Name(int localeID);
        string get_SmartTagName(int smartTagID);
        string get_SmartTagCaption(int smartTagID, int localeID);
        int get_VerbCount(string smartTagSchema);
        string get_VerbCaptionFromID(int verbID, string applicationName, int localeID);
        string get_VerbNameFromID(int verbID);
        int get_VerbID(string smartTagSchema, int verbIndex);
        void InvokeVerb(int verbID, string applicationName, object target, ISmartTagProperties properties, string text, string xml);
    }
}

namespace Microsoft.Office.Interop
{
    /// <summary>Stand-in for a host application that receives a result.</summary>
    public class HostApplication
    {
        /// <summary>
        /// Puts an object's result at destination (null: the current selection) in the given
        /// presentation; here it is printed, one tab-separated line a row.
        /// </summary>
        public void InsertResult(object destination, string presentAs, string objectName, string[] headers, IList<string[]> rows)
        {
            Console.WriteLine("[{0}] {1} at {2} as {3}", GetType().FullName, objectName, destination ?? "selection", presentAs);
            Console.WriteLine(string.Join("\t", headers));
            foreach (string[] row in rows)
                Console.WriteLine(string.Join("\t", row));
        }
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public class Application : HostApplication
    {
    }

    public class Range
    {
        public Range(Application application)
        {
            Application = application;
        }

        public Application Application { get; private set; }
    }
}

namespace Microsoft.Office.Interop.Word
{
    public class Application : HostApplication
    {
    }

    public class Range
    {
        public Range(Application application)
        {
            Application = application;
        }

        public Application Application { get; private set; }
    }
}
