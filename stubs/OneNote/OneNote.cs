// Stand-in for the OneNote interop assembly, which only wraps COM and the OneNote program that
// these machines lack. It works on a notebook file instead: the XML file named by the
// ONENOTE_NOTEBOOKS environment variable, else Notebooks.xml beside this assembly. Each call
// reads the file and each change writes it back.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.OneNote
{
    public enum HierarchyScope { hsSections, hsPages }

    public enum SpecialLocation { slUnfiledNotesSection }

    public enum CreateFileType { cftNone }

    public interface Application
    {
        Windows Windows { get; }
        void GetHierarchy(string bstrStartNodeID, HierarchyScope hsScope, out string pbstrHierarchyXmlOut);
        void CreateNewPage(string bstrSectionID, out string pbstrPageID);
        void UpdatePageContent(string bstrPageChangesXmlIn, DateTime dateExpectedLastModified);
        void NavigateTo(string bstrHierarchyObjectID);
        void GetSpecialLocation(SpecialLocation slToGet, out string pbstrSpecialLocationPath);
        void OpenHierarchy(string bstrPath, string bstrRelativeToObjectID, out string pbstrObjectID,
            CreateFileType cftIfNotExist);
    }

    public class ApplicationClass : Application
    {
        private static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("ONENOTE_NOTEBOOKS") ?? Path.Combine(
                    Path.GetDirectoryName(typeof(ApplicationClass).Assembly.Location), "Notebooks.xml");
            }
        }

        public Windows Windows
        {
            get { return new Windows(); }
        }

        public void GetHierarchy(string bstrStartNodeID, HierarchyScope hsScope, out string pbstrHierarchyXmlOut)
        {
            var doc = XDocument.Load(FilePath);
            var node = new XElement(bstrStartNodeID == string.Empty ? doc.Root : Find(doc, bstrStartNodeID));
            var pages = node.DescendantsAndSelf(doc.Root.Name.Namespace + "Page").ToList();

            // The hierarchy names pages but holds none of their content.
            if (hsScope == HierarchyScope.hsSections) pages.Remove();
            else pages.Elements().Remove();
            pbstrHierarchyXmlOut = node.ToString();
        }

        public void CreateNewPage(string bstrSectionID, out string pbstrPageID)
        {
            var doc = XDocument.Load(FilePath);
            var section = Find(doc, bstrSectionID);
            if (section.Name.LocalName != "Section")
                throw new ArgumentException("Not a section: " + bstrSectionID);

            pbstrPageID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";
            section.Add(new XElement(doc.Root.Name.Namespace + "Page",
                new XAttribute("ID", pbstrPageID), new XAttribute("name", string.Empty)));
            doc.Save(FilePath);
        }

        /// <summary>
        /// dateExpectedLastModified is ignored here. OneNote itself refuses the update when a
        /// non-zero date does not match the page's last change.
        /// </summary>
        public void UpdatePageContent(string bstrPageChangesXmlIn, DateTime dateExpectedLastModified)
        {
            var doc = XDocument.Load(FilePath);
            var changes = XElement.Parse(bstrPageChangesXmlIn);
            var page = Find(doc, (string)changes.Attribute("ID"));

            foreach (var part in changes.Elements().Where(e => e.Name.LocalName == "Title" || e.Name.LocalName == "Outline"))
            {
                page.Elements(part.Name).Remove();
                page.Add(part);
                if (part.Name.LocalName == "Title") page.SetAttributeValue("name", part.Value);
            }
            doc.Save(FilePath);
        }

        /// <summary>
        /// OneNote shows the object in its window. This stub only moves the isCurrentlyViewed mark
        /// in the file, and that mark is what tests read.
        /// </summary>
        public void NavigateTo(string bstrHierarchyObjectID)
        {
            var doc = XDocument.Load(FilePath);
            var target = Find(doc, bstrHierarchyObjectID);
            doc.Descendants().Attributes("isCurrentlyViewed").Remove();
            target.SetAttributeValue("isCurrentlyViewed", "true");
            doc.Save(FilePath);
        }

        public void GetSpecialLocation(SpecialLocation slToGet, out string pbstrSpecialLocationPath)
        {
            var doc = XDocument.Load(FilePath);
            pbstrSpecialLocationPath = (string)doc.Root.Element(doc.Root.Name.Namespace + "UnfiledNotes")
                .Element(doc.Root.Name.Namespace + "Section").Attribute("path");
        }

        /// <summary>
        /// The relative ID and the create option are ignored here. Only an existing section with
        /// exactly this path is found. OneNote can instead create the file when the option asks for
        /// it.
        /// </summary>
        public void OpenHierarchy(string bstrPath, string bstrRelativeToObjectID, out string pbstrObjectID,
            CreateFileType cftIfNotExist)
        {
            var doc = XDocument.Load(FilePath);
            var section = doc.Descendants(doc.Root.Name.Namespace + "Section")
                .FirstOrDefault(s => (string)s.Attribute("path") == bstrPath);
            if (section == null) throw new ArgumentException("No section at " + bstrPath);
            pbstrObjectID = (string)section.Attribute("ID");
        }

        private static XElement Find(XDocument doc, string id)
        {
            var node = doc.Descendants().FirstOrDefault(e => (string)e.Attribute("ID") == id);
            if (node == null) throw new ArgumentException("No notebook, section or page with ID " + id);
            return node;
        }
    }

    public class Windows
    {
        public Window CurrentWindow
        {
            get { return new Window(); }
        }
    }

    /// <summary>There is no OneNote window, so its handle is zero.</summary>
    public class Window
    {
        public int WindowHandle { get; private set; }
    }
}
