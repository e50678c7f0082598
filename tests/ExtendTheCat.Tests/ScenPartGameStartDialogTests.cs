/*
 * Tests the game-start scenario part through its ExposeData and Scribe. Save writes a part to a
 * file under a scenPart root, and Load reads a file into a freshly constructed part. The editor
 * test types text through TestGame.MakePart and reads the saved text element back from the XML.
 * The start test checks that a game started from the entry screen opens the dialog, while other
 * games open nothing. The save-load test reads hand-written XML and saves it again, then checks
 * that both the loaded part and a reload give the keyed text and the close sound.
 */
using System.IO;
using System.Xml;
using RimWorld;
using Verse;
using Xunit;

namespace ExtendTheCat.Tests;

/// <summary>
/// The game-start scenario part: edited, started and saved as the game does it.
/// </summary>
public class ScenPartGameStartDialogTests
{
    private static void Save(ScenPart part, string path)
    {
        // InitSaving must come before ExposeData and FinalizeSaving after it, or nothing is
        // written to the file.
        Scribe.saver.InitSaving(path, "scenPart");
        part.ExposeData();
        Scribe.saver.FinalizeSaving();
    }

    private static ScenPart Load(string path)
    {
        // Constructing the part directly, not through ScenarioMaker, means its def can come only
        // from the file, which the save-load test checks.
        ScenPart part = new ExC_ScenPart_GameStartDialog();
        Scribe.loader.InitLoading(path);
        part.ExposeData();
        Scribe.loader.FinalizeLoading();
        return part;
    }

    [Fact]
    public void Editor_TypedCharactersBecomeTheSavedText()
    {
        TestGame.Start();
        ScenPart part = TestGame.MakePart("ねこ");
        string path = Path.GetTempFileName();
        Save(part, path);
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        Assert.Equal("ねこ", doc.DocumentElement["text"].InnerText);
    }

    [Fact]
    public void Start_OpensTheDialogOnlyForAGameFromTheEntryScreen()
    {
        TestGame.Start();
        ScenPart part = TestGame.MakePart("ようこそ");
        part.PostGameStart();
        Assert.IsType<ExC_ScenPart_GameStartDialog.ExC_Dialog_NodeTree>(Assert.Single(Find.WindowStack.Windows));
        Find.WindowStack.WindowStackOnGUI();
        Assert.Contains("ようこそ", Widgets.drawnLabels);
        Assert.True(Find.MusicManagerPlay.disabled);
        Assert.True(Find.WindowStack.GameStartDialogOpen);
        // Besides the window, the text is also added once to the archive.
        Assert.Equal("ようこそ", Assert.Single(Find.Archive).text);

        // The following empty assertions rely on the new game starting with no windows, music
        // enabled and an empty archive, so they show this part opened nothing.
        TestGame.NewGame(startedFromEntry: false);
        part.PostGameStart();
        Assert.Empty(Find.WindowStack.Windows);
        Assert.False(Find.MusicManagerPlay.disabled);
        Assert.Empty(Find.Archive);
    }

    [Fact]
    public void SaveLoad_KeepsTheDefTheTextKeyAndTheCloseSound()
    {
        TestGame.Start();
        SoundDef sound = SoundDef.Named("Pawn_Cat_Angry");
        // This entry lets the textKey from the file resolve to the expected welcome text.
        LanguageDatabase.activeLanguage.keyedReplacements["ExC_Welcome"] = "ねこの世界へようこそ";
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "<scenPart><def>ExC_GameStartDialog</def><textKey>ExC_Welcome</textKey><closeSound>Pawn_Cat_Angry</closeSound></scenPart>");
        ScenPart loaded = Load(path);
        // Saving over the same path means the second Load in the loop reads exactly what the
        // loaded part wrote.
        Save(loaded, path);
        foreach (ScenPart part in new[] { loaded, Load(path) })
        {
            // A new game for each part gives PostGameStart an empty archive and window stack, so
            // each Single check sees only that part's output.
            TestGame.NewGame();
            Assert.Same(DefDatabase<ScenPartDef>.GetNamed("ExC_GameStartDialog"), part.def);
            part.PostGameStart();
            Assert.Equal("ねこの世界へようこそ", Assert.Single(Find.Archive).text);
            Assert.Same(sound, Assert.Single(Find.WindowStack.Windows).soundClose);
        }
        Assert.Empty(Log.Errors);
    }
}
