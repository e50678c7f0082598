// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System.Collections.Generic;
using RimWorld;
using RimWorld.Planet;
using Verse.Sound;

namespace Verse;

public static class Current
{
    public static Game Game;
}

public class Game
{
    public GameInitData InitData = new GameInitData();
    public List<Map> Maps = new List<Map>();
    public World World = new World();
    public TickManager tickManager = new TickManager();
    public MusicManagerPlay musicManagerPlay = new MusicManagerPlay();
    public WindowStack windowStack = new WindowStack();
    public Archive archive = new Archive();
    public QuestManager questManager = new QuestManager();
    public LetterStack letterStack = new LetterStack();

    public Game()
    {
        Messages.liveMessages.Clear();
        SoundStarter.played.Clear();
        Widgets.drawnTextures.Clear();
        Widgets.drawnLabels.Clear();
        TutorSystem.events.Clear();
    }
}

public class GameInitData
{
    public bool startedFromEntry;
}

public static class Find
{
    public static GameInitData GameInitData => Current.Game.InitData;
    public static List<Map> Maps => Current.Game.Maps;
    public static World World => Current.Game.World;
    public static TickManager TickManager => Current.Game.tickManager;
    public static MusicManagerPlay MusicManagerPlay => Current.Game.musicManagerPlay;
    public static WindowStack WindowStack => Current.Game.windowStack;
    public static Archive Archive => Current.Game.archive;
    public static QuestManager QuestManager => Current.Game.questManager;
    public static LetterStack LetterStack => Current.Game.letterStack;
}

public class TickManager
{
    public int TicksGame;
    public TimeSpeed CurTimeSpeed;

    /// <summary>Host: advances one tick, then ticks the world's components and each map's.</summary>
    public void DoSingleTick()
    {
        // Only the count and the components move here; a RimWorld tick also ticks things, the
        // storyteller and much else.
        this.TicksGame++;
        Find.World.components.ForEach(c => c.WorldComponentTick());
        foreach (Map map in Find.Maps)
        {
            map.components.ForEach(c => c.MapComponentTick());
        }
    }
}

public enum TimeSpeed
{
    Paused,
    Normal
}

public class Archive : List<ArchivedDialog>
{
}

public class ArchivedDialog
{
    public string text;

    /// <summary>
    /// Title and faction are dropped here; RimWorld's ArchivedDialog keeps both.
    /// </summary>
    public ArchivedDialog(string text, string title = null, Faction relatedFaction = null) => this.text = text;
}

public static class Messages
{
    public static readonly List<string> liveMessages = new List<string>();

    /// <summary>
    /// Only the text is kept; RimWorld also shows the message on screen by its type.
    /// </summary>
    public static void Message(string text, MessageTypeDef def, bool historical = true) => liveMessages.Add(text);
}

public static class Log
{
    public static readonly List<string> Errors = new List<string>();

    public static void Error(string text) => Errors.Add(text);
}

public class LetterStack
{
    public List<string> LettersListForReading = new List<string>();
}

public static class LanguageDatabase
{
    public static LoadedLanguage activeLanguage = new LoadedLanguage();
}

public class LoadedLanguage
{
    public Dictionary<string, string> keyedReplacements = new Dictionary<string, string>();
}

public static class GenText
{
    public static bool NullOrEmpty(this string str) => string.IsNullOrEmpty(str);

    /// <summary>
    /// With no format this stub always uses two decimals, so 250 gives $250.00; RimWorld drops them
    /// from 10 up.
    /// </summary>
    public static string ToStringMoney(this float f, string format = null) => "$" + f.ToString(format ?? "F2", System.Globalization.CultureInfo.InvariantCulture);

    public static string TranslateSimple(this string key) => LanguageDatabase.activeLanguage.keyedReplacements.TryGetValue(key, out string text) ? text : key;
}
