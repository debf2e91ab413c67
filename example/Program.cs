/*
 * Exercises a smart tag action handler outside Office. It loads the handler's type by
 * assembly-qualified name, prints each smart tag type with its verbs, and builds a table from verb
 * names to IDs. It then reads standard input to its end, one verb per line, and invokes each verb
 * on the command-line text, with an Excel or Word range as target, or none for other hosts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.SmartTag;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace SmartTagHost
{
    /// <summary>
    /// Does the host's part: creates the action handler registered under its ProgId, shows its
    /// menus, and invokes the verbs read from standard input on the recognised text.
    /// Usage: SmartTagHost.exe Excel|Word|PowerPoint TEXT
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Both arguments are required; with fewer, indexing throws before the handler is
            // created.
            string application = args[0];
            string text = args[1];
            // The true argument makes GetType throw when the type or its assembly cannot be
            // loaded, instead of returning null.
            ISmartTagAction action = (ISmartTagAction)Activator.CreateInstance(Type.GetType("LandeFen.Actions, MozartSmartTag", true));
            Console.WriteLine("{0} ({1}): {2}", action.get_Name(1033), action.ProgId, action.get_Desc(1033));

            // Names match ignoring case; a name listed under two smart tag types keeps the ID seen
            // last.
            Dictionary<string, int> verbs = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            for (int smartTagID = 1; smartTagID <= action.SmartTagCount; smartTagID++)
            {
                string schema = action.get_SmartTagName(smartTagID);
                Console.WriteLine("{0}: {1}", action.get_SmartTagCaption(smartTagID, 1033), schema);
                for (int verbIndex = 1; verbIndex <= action.get_VerbCount(schema); verbIndex++)
                {
                    int verbID = action.get_VerbID(schema, verbIndex);
                    verbs[action.get_VerbNameFromID(verbID)] = verbID;
                    Console.WriteLine("  {0,2} {1,-20} {2}", verbID, action.get_VerbNameFromID(verbID), action.get_VerbCaptionFromID(verbID, application, 1033));
                }
            }

            // PowerPoint is reached by the handler itself, through COM.
            object target = null;
            // Contains is case-sensitive, so an application given as "excel" gets no target.
            if (application.Contains("Excel"))
                target = new Excel.Range(new Excel.Application());
            else if (application.Contains("Word"))
                target = new Word.Range(new Word.Application());

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                int verbID;
                // A line that parses as an integer is used as the verb ID even when no verb has
                // it; only other lines are looked up by trimmed name, so "16" and " Disconnect "
                // both work.
                if (!int.TryParse(line, out verbID) && !verbs.TryGetValue(line.Trim(), out verbID))
                {
                    Console.WriteLine("No verb {0}", line);
                    continue;
                }
                Console.WriteLine("> {0} on {1}", action.get_VerbNameFromID(verbID), text);
                action.InvokeVerb(verbID, application, target, null, text, null);
            }
        }
    }
}
