/*
 * Drives QuickNote end to end and judges it only by the files it leaves behind. The constructor
 * copies the sample notebook into a fresh temporary HOME before any Run. Run points the program at
 * that copy and at that HOME, answers the expected window with Enter, and waits for exit. The
 * helpers then reload the notebook XML or the user.config the settings store wrote. Dispose
 * removes the whole directory, so no settings or notes carry over between tests.
 */
using System.Diagnostics;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// Runs the built QuickNote.exe with mono as a user would, each test on its own copy of the sample
/// notebook file and its own settings (HOME), under Xvfb, and reads the notebook file afterwards.
/// </summary>
public class QuickNoteTests : IDisposable
{
    private static readonly XNamespace One = "http://schemas.microsoft.com/office/onenote/2013/onenote";
    /// <summary>
    /// The test project records the program's path as assembly metadata under the key QuickNoteExe.
    /// Single throws if that entry is missing or repeated.
    /// </summary>
    private static readonly string Exe = typeof(QuickNoteTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
        .Single(a => a.Key == "QuickNoteExe").Value!;
    private readonly string _home = Directory.CreateTempSubdirectory("quicknote").FullName;
    private readonly string _notebooks;
    /// <summary>
    /// The pristine sample is kept as text so that tests can compare the notebook file with it
    /// exactly, character for character.
    /// </summary>
    private readonly string _sample = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Exe)!, "Notebooks.xml"));

    public QuickNoteTests()
    {
        _notebooks = Path.Combine(_home, "Notebooks.xml");
        File.WriteAllText(_notebooks, _sample);
    }

    public void Dispose() => Directory.Delete(_home, true);

    // What the user had on the clipboard stays there.
    [Fact]
    public void NoteGoesToUnfiledNotes()
    {
        File.WriteAllText(Path.Combine(_home, "clipboard"), "keep me");
        // With -quiet, xclip stays in the foreground and keeps serving the clipboard until it is
        // killed at the end of the test.
        using var clipboard = Process.Start(new ProcessStartInfo("xclip", new[] { "-quiet", "-selection", "clipboard", Path.Combine(_home, "clipboard") })
            { RedirectStandardOutput = true, RedirectStandardError = true })!;
        Run("Note created in Unfiled notes", "buy", "milk");
        AssertPage(Section("Unfiled Notes"), "Buy milk");
        // Output runs a second xclip that reads the clipboard back. The note text must not have
        // replaced "keep me".
        Assert.Equal("keep me", Output("xclip", "-o", "-selection", "clipboard"));
        clipboard.Kill();
        clipboard.WaitForExit();
    }

    [Fact]
    public void SectionSwitchMatchesCaseInsensitively()
    {
        // The switch value is upper case while the section is named Garden, so only a
        // case-insensitive match passes.
        Run("Note created in Home / Garden", "call", "bob", "/section", "GARDEN");
        AssertPage(Section("Garden"), "Call bob");
    }

    [Fact]
    public void SettingsDialogSavesWhatItShows()
    {
        // Enter presses the dialog's accept button. Notebook and Section default to empty, so the
        // values checked below must come from what the dialog showed.
        Run("QuickNote settings", "/settings");
        var settings = UserConfig().Descendants("setting").ToDictionary(s => (string)s.Attribute("name")!, s => s.Value.Trim());
        Assert.Equal("True", settings["Beeps"]);
        Assert.Equal("True", settings["TargetSectionIsUnfiledNotes"]);
        Assert.Equal("Work", settings["Notebook"]);
        Assert.Equal("Inbox", settings["Section"]);
    }

    // The configured section's name also stands in an earlier notebook, which must stay as it was.
    [Fact]
    public void ConfiguredSectionReceivesNote()
    {
        // The settings dialog is run first only so that a user.config exists to edit.
        Run("QuickNote settings", "/settings");
        var config = UserConfig();
        // The values are edited in place in the saved file, and the next Run reads them back as
        // the user's settings.
        foreach (var (name, value) in new[] { ("TargetSectionIsUnfiledNotes", "False"), ("Notebook", "Home"), ("Section", "Inbox") })
            config.Descendants("setting").Single(s => (string)s.Attribute("name")! == name).Element("value")!.Value = value;
        config.Save(UserConfigPath());

        Run("Note created in Home / Inbox", "buy", "milk");
        var notebooks = XDocument.Load(_notebooks).Descendants(One + "Notebook").ToList();
        // The second notebook is Home. The note must land in its first child, while the first
        // notebook must stay equal to the sample.
        AssertPage(notebooks[1].Elements().First(), "Buy milk");
        Assert.True(XNode.DeepEquals(XDocument.Parse(_sample).Descendants(One + "Notebook").First(), notebooks[0]));
    }

    [Fact]
    public void DisplayLeavesNewPageViewed()
    {
        Run("Note created in Unfiled notes", "/display", "buy", "milk");
        Assert.Equal("Buy milk", (string)Viewed().Attribute("name")!);
    }

    [Theory]
    [InlineData("garden", "{B1-2}")] // the section wins over its page
    [InlineData("WORK", "{A1}")] // the notebook wins over a page
    public void GoMarksBroadestMatch(string text, string id)
    {
        // A null title makes Run skip the window wait and only wait for exit.
        Run(null, "/go", text);
        Assert.Equal(id, (string)Viewed().Attribute("ID")!);
    }

    [Fact]
    public void HelpShowsMessage()
    {
        Run("QuickNote", "/help");
    }

    [Theory]
    [InlineData]
    [InlineData("")]
    [InlineData("buy", "/x")]
    [InlineData("buy", "/section")]
    [InlineData("/go", "nothing")]
    public void MistakeShowsMessageAndLeavesFile(params string[] args)
    {
        Run("QuickNote", args);
        // Any write, even one with the same content in other formatting, would make this exact
        // text comparison fail.
        Assert.Equal(_sample, File.ReadAllText(_notebooks));
    }

    private XElement Section(string name) =>
        XDocument.Load(_notebooks).Descendants(One + "Section").Single(s => (string)s.Attribute("name")! == name);

    private XElement Viewed() =>
        XDocument.Load(_notebooks).Descendants().Single(e => e.Attribute("isCurrentlyViewed") != null);

    private static void AssertPage(XElement section, string text)
    {
        // CreateNewPage appends, so the newest page is the last one in its section.
        var page = section.Elements(One + "Page").Last();
        Assert.Equal(text, (string)page.Attribute("name")!);
        Assert.Equal(text, page.Element(One + "Title")!.Value);
        Assert.Equal(text, page.Element(One + "Outline")!.Value);
    }

    /// <summary>
    /// Single requires exactly one user.config anywhere under this HOME. The XDG variables are
    /// removed in Run so that the settings file lands under HOME.
    /// </summary>
    private string UserConfigPath() => Directory.GetFiles(_home, "user.config", SearchOption.AllDirectories).Single();

    private XDocument UserConfig() => XDocument.Load(UserConfigPath());

    /// <summary>
    /// Runs QuickNote, presses Enter in the window of the given title, if any, and waits for the end.
    /// </summary>
    private void Run(string? title, params string[] args)
    {
        var start = new ProcessStartInfo("mono", new[] { Exe }.Concat(args));
        start.Environment["HOME"] = _home;
        start.Environment["ONENOTE_NOTEBOOKS"] = _notebooks;
        start.Environment.Remove("XDG_DATA_HOME");
        start.Environment.Remove("XDG_CONFIG_HOME");
        using var process = Process.Start(start)!;
        if (title != null)
        {
            var window = string.Empty;
            // This polls up to 150 times at 200 ms, about 30 seconds, and gives up early if the
            // program has already ended.
            for (var i = 0; i < 150 && window == string.Empty && !process.HasExited; i++)
            {
                Thread.Sleep(200);
                // The title is anchored at both ends so that only an exact match counts, and the
                // first window id found is used.
                window = Output("xdotool", "search", "--onlyvisible", "--name", "^" + title + "$").Split('\n')[0];
            }
            // The program is killed before the assertion fails so that no process is left behind.
            if (window == string.Empty && !process.HasExited) process.Kill();
            Assert.True(window != string.Empty, "No window titled " + title);
            Output("xdotool", "key", "--window", window, "Return");
        }
        Assert.True(process.WaitForExit(30000), "QuickNote did not end");
    }

    private static string Output(string program, params string[] args)
    {
        using var process = Process.Start(new ProcessStartInfo(program, args) { RedirectStandardOutput = true, RedirectStandardError = true })!;
        // Standard output is read to the end before WaitForExit, so a full pipe cannot stall the
        // child.
        var output = process.StandardOutput.ReadToEnd().Trim();
        process.WaitForExit();
        return output;
    }
}
