using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Interop.OneNote;
using QuickNote.Properties;

namespace QuickNote
{
    /// <summary>
    /// Shows the current settings and the notebooks and sections that OneNote holds; the caller
    /// reads the controls back when the dialog is closed with OK.
    /// </summary>
    internal partial class SettingsForm : Form
    {
        private readonly XDocument _hierarchy;

        public SettingsForm()
        {
            InitializeComponent();

            cbBeeps.Checked = Settings.Default.Beeps;
            cbConfirmationDialogs.Checked = Settings.Default.ConfirmationOnSuccess;
            unfiledNotesRadioButton.Checked = Settings.Default.TargetSectionIsUnfiledNotes;
            notebookAndSectionRadioButton.Checked = !Settings.Default.TargetSectionIsUnfiledNotes;

            string xml;
            new ApplicationClass().GetHierarchy(string.Empty, HierarchyScope.hsSections, out xml);
            _hierarchy = XDocument.Parse(xml);

            var notebookNames =
                from node in _hierarchy.Descendants(_hierarchy.Root.Name.Namespace + "Notebook")
                select node.Attribute("name").Value;

            notebookListbox.Items.AddRange(notebookNames.ToArray<object>());
            SelectOrFirst(notebookListbox, Settings.Default.Notebook);
        }

        private void notebookListbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ns = _hierarchy.Root.Name.Namespace;
            var sectionNames =
                from notebookNode in _hierarchy.Descendants(ns + "Notebook")
                where notebookNode.Attribute("name").Value == (string)notebookListbox.SelectedItem
                from sectionNode in notebookNode.Descendants(ns + "Section")
                select sectionNode.Attribute("name").Value;

            sectionListbox.Items.Clear();
            sectionListbox.Items.AddRange(sectionNames.ToArray<object>());
            SelectOrFirst(sectionListbox, Settings.Default.Section);
        }

        /// <summary>
        /// Selects the item of the given name, else the first one, if there is any.
        /// </summary>
        private static void SelectOrFirst(ListBox listBox, string name)
        {
            if (listBox.Items.Count > 0)
                listBox.SelectedIndex = Math.Max(listBox.Items.IndexOf(name), 0);
        }
    }
}
