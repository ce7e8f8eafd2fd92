/*
 * A command-line helper that drives the OneNote COM application in one of two ways. With /go it
 * searches the hierarchy for a notebook, section or page whose name contains the given text and
 * opens it. Otherwise it joins the remaining words into a note, creates a page in a target
 * section, writes the note as both outline text and title, and then gives feedback. The static
 * fields carry parsed arguments and lookup results between methods, so ProcessCommandLineArguments
 * must run before anything else. Abort and GiveHelp end the whole process rather than returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Interop.OneNote;
using QuickNote.Properties;
using Application = Microsoft.Office.Interop.OneNote.Application;

namespace QuickNote
{
    internal class QuickNote
    {
        /// <summary>
        /// One COM application object, created when the class is first used and shared by every
        /// method that reads the hierarchy, creates pages or navigates;
        /// PrintOpenNoteBooksAndSections creates its own instead.
        /// </summary>
        private static readonly Application OneNoteApp = new ApplicationClass();
        private static int _nrCommandLineSwitches;
        private static bool _displayPage;
        /// <summary>
        /// Starts empty so the argument loop can append words with +=; after parsing it holds the
        /// trimmed, capitalized text used as both page body and title.
        /// </summary>
        private static string _noteText = string.Empty;
        private static string _notebookName;
        /// <summary>
        /// Holds the /section value from the command line until InboxId overwrites it with the name
        /// as stored in OneNote, or with the "Unfiled notes" label on fallback.
        /// </summary>
        private static string _sectionName;
        /// <summary>
        /// Filled by CreateNewPage; used afterwards to find the new page in the hierarchy and to
        /// navigate to it in GiveFeedback.
        /// </summary>
        private static string _pageId;
        private static string _sectionToNavigateTo;

        [DllImport("User32.dll")]
        public static extern int SetForegroundWindow(int hWnd);

        [DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);


        [STAThread]
        private static void Main(string[] args)
        {
            // Parsing may exit the process (help, settings, unknown switch, missing value, empty
            // note), so the code below only runs with usable input.
            ProcessCommandLineArguments(args);

            if (!string.IsNullOrEmpty(_sectionToNavigateTo))
                NavigateTo(_sectionToNavigateTo);
            else
            {
                CreateQuickNote();
                GiveFeedback();
            }
        }

        private static void NavigateTo(string partialOneNoteObjectName)
        {
            // An empty ID means nothing matched or the lookup failed; either way the user gets the
            // not-found message and the process exits.
            var oneNoteObjectId = GetObjectIdFromPartialName(partialOneNoteObjectName);
           
           if (!string.IsNullOrEmpty(oneNoteObjectId))
            {
                OneNoteApp.NavigateTo(oneNoteObjectId);
                SetForegroundWindow(OneNoteApp.Windows.CurrentWindow.WindowHandle);
            }
            else
            {
                Abort(string.Format("No notebook, section or page containing '{0}' found!",
                        partialOneNoteObjectName), "error");
            }
        }

        private static string GetObjectIdFromPartialName(string name)
        {
            var oneNoteObjectId = string.Empty;
            try
            {
                var currentHierarchy = string.Empty;
                // Page scope returns notebooks, sections and pages in one document, so a single
                // call serves all three searches.
                OneNoteApp.GetHierarchy(string.Empty, HierarchyScope.hsPages, out currentHierarchy);
                var xml = XDocument.Parse(currentHierarchy);

                if (xml.Root != null)
                {
                    // OneNote's elements live in a namespace, so names must be qualified with the
                    // root's namespace or Descendants finds nothing.
                    var ns = xml.Root.Name.Namespace;

                    var pageNodes =
                       from node in xml.Descendants(ns + "Page")
                       select node;

                    // Case-insensitive substring match; FirstOrDefault keeps the first hit in
                    // document order.
                    var page = (from n in pageNodes
                                where n.Attribute("name").Value.ToLower().Contains(name.ToLower())
                             select n).FirstOrDefault();

                    if (page != null) oneNoteObjectId = page.Attribute("ID").Value;

                    // The section and notebook searches run later and overwrite any earlier hit,
                    // so a notebook beats a section, which beats a page: with "work" matching page
                    // "Work log" and notebook "Work", the notebook ID is returned.
                    var sectionNodes =
                       from node in xml.Descendants(ns + "Section")
                       select node;

                    var section = (from n in sectionNodes
                                   where n.Attribute("name").Value.ToLower().Contains(name.ToLower())
                                   select n).FirstOrDefault();

                    if (section != null) oneNoteObjectId = section.Attribute("ID").Value;

                    var notebookNodes =
                       from node in xml.Descendants(ns + "Notebook")
                       select node;

                    var notebook = (from n in notebookNodes
                                 where n.Attribute("name").Value.ToLower().Contains(name.ToLower())
                                 select n).FirstOrDefault();

                    if (notebook != null) oneNoteObjectId = notebook.Attribute("ID").Value;

                }
            }
            catch (Exception ex)
            {
                // On failure the message is shown and the empty ID is returned, so NavigateTo then
                // also reports that nothing was found.
                MessageBox.Show(ex.Message);
            }
            return oneNoteObjectId;
        }

        private static void CreateQuickNote()
        {          
            // InboxId runs its full lookup on every read and can set _notebookName and
            // _sectionName, so it is read once.
            var inboxId = InboxId;
            OneNoteApp.CreateNewPage(inboxId, out _pageId);
          
            var xml = string.Empty;
            // Reads the target section's pages back and writes content only if the new page's ID
            // is found there.
            OneNoteApp.GetHierarchy(inboxId, HierarchyScope.hsPages, out xml);
            var xDocument = XDocument.Parse(xml);

            if (xDocument.Root != null)
            {
                var ns = xDocument.Root.Name.Namespace;

                var page =
                    (from n in xDocument.Descendants(ns + "Page")
                     where n.Attribute("ID").Value == _pageId
                     select n).FirstOrDefault();

                if (page != null)
                {
                    // Builds a minimal page with one outline holding one text element; the CDATA
                    // wrapper keeps characters such as < and & in the note as literal text.
                    var pageOutline = new XDocument(new XElement(ns + "Page",
                        new XElement(ns + "Outline", new XElement(ns + "OEChildren", 
                            new XElement(ns + "OE", new XElement(ns + "T", new XCData(_noteText)))))));

                    // The ID attribute tells UpdatePageContent which existing page to change.
                    if (pageOutline.Root != null) pageOutline.Root.SetAttributeValue("ID", _pageId);

                    // DateTime.MinValue is passed as the expected last-modified time, which makes
                    // OneNote skip its modification check.
                    OneNoteApp.UpdatePageContent(pageOutline.ToString(), DateTime.MinValue);

                    // A second update sets the title to the same text, so the note appears both as
                    // the page title and as its first line.
                    var headerAndTitle = new XDocument(new XElement(ns + "Page",
                        new XElement(ns + "Title", new XElement(ns + "OE", new XElement(ns + "T", new XCData(_noteText))))));

                    if (headerAndTitle.Root != null) headerAndTitle.Root.SetAttributeValue("ID", _pageId);

                    OneNoteApp.UpdatePageContent(headerAndTitle.ToString(), DateTime.MinValue);
                }
            }
        }

        private static void GiveFeedback()
        {
            // With notebook "Work" and section "Ideas" the dialog title reads "Note created in
            // Work / Ideas"; on an Unfiled fallback the notebook may be unset, giving "Note
            // created in Unfiled notes".
            var notebook = string.IsNullOrEmpty(_notebookName) 
                ? string.Empty : _notebookName + " / ";

            if (Settings.Default.Beeps) Console.Beep(500, 250);
            if (Settings.Default.ConfirmationOnSuccess)
                MessageBox.Show("Note created: " + _noteText,
                    string.Format("Note created in {0}{1}", notebook, _sectionName));
 
            // Only with /display does OneNote move to the new page and have its window brought to
            // the front.
            if (_displayPage)
            {
                OneNoteApp.NavigateTo(_pageId);
                SetForegroundWindow(OneNoteApp.Windows.CurrentWindow.WindowHandle);
            }
        }

         /// <summary>
         /// Resolves the section that receives the note and records its notebook and section names
         /// for feedback. A section named on the command line takes priority over the saved
         /// settings, and every failed match falls back to the Unfiled Notes section.
         /// </summary>
         private static string InboxId
        { 
            get
            {
                string destinationId=string.Empty;
                try
                {
                    string currentHierarchy;

                    // Section scope is enough here: it lists notebooks, section groups and
                    // sections without pages.
                    OneNoteApp.GetHierarchy(string.Empty, HierarchyScope.hsSections, out currentHierarchy);

                    var xml = XDocument.Parse(currentHierarchy);
                    if (xml.Root != null)
                    {
                        var ns = xml.Root.Name.Namespace;
                        if (string.IsNullOrEmpty(_sectionName))
                        {
                            if (!Settings.Default.TargetSectionIsUnfiledNotes)
                            {
                                var notebookNodes =
                                   from node in xml.Descendants(ns + "Notebook")
                                   select node;

                                foreach (var notebookNode in notebookNodes)
                                {
                                    // Names are compared exactly and case-sensitively. Descendants
                                    // also reaches sections inside section groups, and neither
                                    // loop breaks, so the last matching section in document order
                                    // wins.
                                    if (notebookNode.Attribute("name").Value == Settings.Default.Notebook)
                                    { 
                                        var sectionNodes =
                                            from node in notebookNode.Descendants(ns + "Section")
                                            select node;

                                        foreach (var sectionNode in sectionNodes)
                                        {
                                            if (sectionNode.Attribute("name").Value == Settings.Default.Section)
                                            {
                                                destinationId = sectionNode.Attribute("ID").Value;
                                                _notebookName = notebookNode.Attribute("name").Value;
                                                _sectionName = sectionNode.Attribute("name").Value;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else // try to match to section name given on command line
                        {
                            var notebookNodes =
                                   from node in xml.Descendants(ns + "Notebook")
                                   select node;

                            foreach (var notebookNode in notebookNodes)
                            {
                                var sectionNodes =
                                    from node in notebookNode.Descendants(ns + "Section")
                                    select node;

                                foreach (var sectionNode in sectionNodes)
                                {
                                    // Whole-name match, ignoring case, not a substring; the first
                                    // match breaks out of both loops.
                                    if (sectionNode.Attribute("name").Value.ToLower() == _sectionName.ToLower())
                                    {
                                        destinationId = sectionNode.Attribute("ID").Value;
                                        _notebookName = notebookNode.Attribute("name").Value;
                                        _sectionName = sectionNode.Attribute("name").Value;
                                        break;
                                    }
                                }
                                if (destinationId != string.Empty)
                                    break;
                            }
                        }
                    }                  

                    // Reached when settings target Unfiled Notes, when no configured or named
                    // section matched, or when the section name was empty.
                    if (string.IsNullOrEmpty(destinationId)) // fallback on 'Unsorted Notes'
                    {
                        string specialLocationId;
                        OneNoteApp.GetSpecialLocation(SpecialLocation.slUnfiledNotesSection, out specialLocationId);
                        // GetSpecialLocation yields a path that OpenHierarchy turns into an object
                        // ID; cftNone asks it not to create anything.
                        OneNoteApp.OpenHierarchy(specialLocationId, "",out destinationId, CreateFileType.cftNone);

                        // Used only as a display label in feedback.
                        _sectionName = "Unfiled notes";
                    }
                }
                catch (Exception ex)
                {
                    // After an error the message is shown and whatever ID was found so far,
                    // possibly empty, is returned.
                    MessageBox.Show(ex.Message);
                }
                return destinationId;
            }
        }

        private static void GiveHelp()
        {
            var helpInfo = string.Empty;

            helpInfo += @"EXAMPLES:

note Buy flowers for husband
note Buy flowers for wife /section temp
note Buy flowers /disp

COMMAND SWITCHES:

/s /sect /section [section name]
/set /setting /settings
/d /disp /display 
";
            MessageBox.Show(helpInfo, "QuickNote", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Exits with code 0, so the help case in the switch never reaches its break.
            Environment.Exit(0);
        }


        /// <summary>
        /// Walks the arguments once. Switches set flags or consume the following value, and every
        /// other word is appended to the note. Example: {"buy", "flowers", "/s", "temp"} gives
        /// section "temp" and note "Buy flowers".
        /// </summary>
        private static void ProcessCommandLineArguments(string[] args)
        {
            for (var i = 0; i != args.Length; i++)
            {
                // Matching is exact and case-sensitive: "/S" falls to default and aborts, and a
                // bare word "help" anywhere in the note shows the help.
                switch (args[i])
                {
                    case "/help":
                    case "/h":
                    case "/?":
                    case "help":
                        GiveHelp();
                        break;

                    case "/s":
                    case "/sect":
                    case "/section":
                        // GetArgument advances i past the value, so the section name is not also
                        // taken as note text.
                        _sectionName = GetArgument(args, ref i);
                        _nrCommandLineSwitches++;
                        break;

                    case "/g":
                    case "/go":
                        _sectionToNavigateTo = GetArgument(args, ref i);
                        _nrCommandLineSwitches++;
                        // Stops parsing at once: later arguments are ignored, and the empty-note
                        // check and capitalization are skipped, so a /go call needs no note text.
                        return;

                    case "/d":
                    case "/disp":
                    case "/display":
                        _displayPage = true;
                        _nrCommandLineSwitches++;
                        break;

                    case "/set":
                    case "/setting":
                    case "/settings":
                        DoSettingsDialog();
                        // Abort with no message exits silently whether the dialog was confirmed or
                        // cancelled, so /set never creates a note.
                        Abort();
                        break;

                    default:
                        // Any unrecognized token starting with a slash ends the run, so a note
                        // word cannot begin with "/".
                        if (args[i].StartsWith("/"))
                        {
                            Abort("Unrecognized command switch " + args[i]);
                        }
                        // Each word gets a trailing space; the final one is trimmed below.
                        _noteText += args[i] + " ";
                        break;
                }
            }

            _noteText = _noteText.Trim();
            if (_noteText.Length == 0)
                Abort("Note is empty!");
            else
            {
                // Only the first character is upper-cased; the rest of the text is kept as typed.
                _noteText = char.ToUpper(_noteText[0]) + _noteText.Substring(1);
            }
        }

        private static void DoSettingsDialog()
        {
            var settingsDialog = new SettingsForm();
            // Settings change only when the dialog closes with OK, and Save persists them for the
            // next run.
            if (settingsDialog.ShowDialog() ==DialogResult.OK)
            {
                Settings.Default.Beeps = settingsDialog.cbBeeps.Checked;

                Settings.Default.ConfirmationOnSuccess =
                    settingsDialog.cbConfirmationDialogs.Checked;

                Settings.Default.TargetSectionIsUnfiledNotes =
                    settingsDialog.unfiledNotesRadioButton.Checked;

                Settings.Default.Notebook = settingsDialog.notebookListbox.SelectedItem.ToString();
                Settings.Default.Section = settingsDialog.sectionListbox.SelectedItem.ToString();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns the value following a switch and moves the caller's index onto it.
        /// </summary>
        private static string GetArgument(IList<string> args, ref int argIndex)
        {
            // Abort exits the process, so the indexing below never reads past the end.
            if (argIndex + 1 >= args.Count)
                Abort("No value given for command switch: " + args[argIndex]);

            _nrCommandLineSwitches++;
            // The index is advanced in place: for "/s" at 2 it returns args[3] and leaves i at 3,
            // so the loop's i++ resumes at 4.
            return args[argIndex += 1];
        }

        /// <summary>
        /// With an empty message it exits silently; otherwise it beeps according to the level and
        /// shows the message first.
        /// </summary>
        private static void Abort(string message = "", string errorLevel = "error")
        {
            if (message != string.Empty)
            {
                // "info" beeps at 500 Hz and "warning" at 1000 Hz; "error" and any other level
                // share 4000 Hz. The dialog icon is Hand for every level.
                switch (errorLevel)
                {
                    case "info":
                        Console.Beep(500, 500);
                        break;
                    case "warning":
                        Console.Beep(1000, 500);
                        break;
                    case "error":
                        Console.Beep(4000, 500);
                        break;
                    default:
                        Console.Beep(4000, 500);
                        break;
                }
                MessageBox.Show(message, "QuickNote", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // The exit code is 0 in every case, errors included.
            Environment.Exit(0); //force ending the app
        }

        /// <summary>
        /// Writes each notebook's name and ID to the console, followed by its section names
        /// (including those in section groups), indented three spaces.
        /// </summary>
        private static void PrintOpenNoteBooksAndSections()
        {
            try
            {
                var myApp = new ApplicationClass();

                string xml;
                myApp.GetHierarchy(string.Empty, HierarchyScope.hsSections, out xml);

                var xdoc = XDocument.Parse(xml);
                if (xdoc.Root != null)
                {
                    var ns = xdoc.Root.Name.Namespace;

                    var notebookNodes =
                       from node in xdoc.Descendants(ns + "Notebook")
                       where node != null
                       select node;

                    foreach (var notebookNode in notebookNodes)
                    {              
                        Console.WriteLine("{0} {1}",
                            notebookNode.Attribute("name").Value,
                            notebookNode.Attribute("ID").Value);

                        var sectionNodes = 
                            from node in notebookNode.Descendants(ns + "Section") 
                            select node ;

                        foreach (var sectionNode in sectionNodes)
                        {
                            Console.WriteLine("   "+ sectionNode.Attribute("name").Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
