// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using RimWorld.Planet;
using UnityEngine;
using Verse;

namespace RimWorld;

public class DefOfAttribute : Attribute
{
}

public class StatModifier
{
    public string stat;
    public float value;

    public void LoadDataFromXmlCustom(XmlNode xmlRoot)
    {
        // The stat is kept as its element name, not resolved to a StatDef as in RimWorld.
        this.stat = xmlRoot.Name;
        this.value = float.Parse(xmlRoot.InnerText, CultureInfo.InvariantCulture);
    }
}

public static class SoundDefOf
{
    /// <summary>
    /// Made or found on each read rather than bound once at load as a DefOf field.
    /// </summary>
    public static SoundDef GameStartSting => SoundDef.Named("GameStartSting");
    public static SoundDef CommsWindow_Open => SoundDef.Named("CommsWindow_Open");
    public static SoundDef CommsWindow_Close => SoundDef.Named("CommsWindow_Close");
    public static SoundDef RadioComms_Ambience => SoundDef.Named("RadioComms_Ambience");
}

public static class MessageTypeDefOf
{
    public static MessageTypeDef NeutralEvent = new MessageTypeDef { defName = "NeutralEvent" };
}

public class ScenPartDef : Def
{
    public Type scenPartClass;
}

public class SitePartDef : Def
{
    public Type workerClass = typeof(SitePartWorker);
    private SitePartWorker workerInt;

    public SitePartWorker Worker
    {
        get
        {
            if (this.workerInt == null)
            {
                this.workerInt = (SitePartWorker)Activator.CreateInstance(this.workerClass);
                this.workerInt.def = this;
            }
            return this.workerInt;
        }
    }
}

public class QuestScriptDef : Def
{
}

public class MusicManagerPlay
{
    public bool disabled;
    public float silenceUntil;

    public void ForceSilenceFor(float time) => this.silenceUntil = Time.realtimeSinceStartup + time;
}

public static class TutorSystem
{
    public static readonly List<string> events = new List<string>();

    public static void Notify_Event(string eventTag) => events.Add(eventTag);
}

public class Quest
{
    public QuestScriptDef root;
}

public class QuestManager
{
    public List<Quest> QuestsListForReading = new List<Quest>();
}

/// <summary>Makes quests; the game's quest-script engine is not rebuilt, so a quest only names its script.</summary>
public static class QuestUtility
{
    /// <summary>
    /// points is ignored and no quest script runs.
    /// </summary>
    public static Quest GenerateQuestAndMakeAvailable(QuestScriptDef root, float points)
    {
        Quest quest = new Quest { root = root };
        Find.QuestManager.QuestsListForReading.Add(quest);
        return quest;
    }

    public static void SendLetterQuestAvailable(Quest quest) => Find.LetterStack.LettersListForReading.Add("New quest: " + (quest.root.label ?? quest.root.defName));
}

public abstract class GenStep_Scatterer : GenStep
{
    public override void Generate(Map map, GenStepParams parms)
    {
        if (this.TryFindScatterCell(map, out IntVec3 cell))
        {
            this.ScatterAt(cell, map, parms);
        }
    }

    protected abstract bool CanScatterAt(IntVec3 c, Map map);

    protected abstract bool TryFindScatterCell(Map map, out IntVec3 result);

    protected abstract void ScatterAt(IntVec3 loc, Map map, GenStepParams parms, int count = 1);
}

/// <summary>Spawns a site part's things at the cell nearest the map's centre that it can.</summary>
public class GenStep_ItemStash : GenStep_Scatterer
{
    protected override bool CanScatterAt(IntVec3 c, Map map) => c.x >= 0 && c.z >= 0 && c.x < map.Size.x && c.z < map.Size.z;

    protected override bool TryFindScatterCell(Map map, out IntVec3 result)
    {
        IntVec3 center = map.Center;
        // Cells are tried by distance from the centre with no randomness, so a 100 by 100 map
        // gives (50, 0, 50) every time; RimWorld's scatterers choose cells at random.
        List<IntVec3> cells = Enumerable.Range(0, map.Size.x * map.Size.z).Select(i => new IntVec3(i % map.Size.x, 0, i / map.Size.x))
            .Where(c => this.CanScatterAt(c, map)).OrderBy(c => Math.Abs(c.x - center.x) + Math.Abs(c.z - center.z)).ToList();
        result = cells.FirstOrDefault();
        return cells.Count > 0;
    }

    protected override void ScatterAt(IntVec3 loc, Map map, GenStepParams parms, int count = 1)
    {
        foreach (Thing thing in parms.sitePart.things)
        {
            GenSpawn.Spawn(thing, loc, map);
        }
    }
}

public class Faction
{
    public static readonly Faction OfPlayer = new Faction();
}

public class TrainableDef : Def
{
}

public class Pawn_TrainingTracker
{
    private readonly HashSet<TrainableDef> learned = new HashSet<TrainableDef>();

    public bool HasLearned(TrainableDef td) => this.learned.Contains(td);

    /// <summary>
    /// One call marks it fully learned; trainer and complete are ignored, whereas RimWorld adds a
    /// training step unless complete is set.
    /// </summary>
    public void Train(TrainableDef td, Pawn trainer, bool complete = false) => this.learned.Add(td);
}

public abstract class CompTargetEffect : ThingComp
{
    public abstract void DoEffectOn(Pawn user, Thing target);
}

public static class PawnGenerator
{
    public static Pawn GeneratePawn(PawnKindDef kindDef, Faction faction = null)
    {
        Pawn pawn = new Pawn { def = kindDef.race, kindDef = kindDef, Faction = faction, training = new Pawn_TrainingTracker() };
        pawn.health = new Pawn_HealthTracker(pawn);
        pawn.PostMake();
        return pawn;
    }
}

public static class MoteMaker
{
    public static void ThrowSmoke(Vector3 loc, Map map, float size)
    {
    }
}

public abstract class ScenPart : IExposable
{
    public ScenPartDef def;

    public static float RowHeight => Text.LineHeight;

    public virtual void ExposeData() => Scribe_Defs.Look(ref this.def, "def");

    public virtual void DoEditInterface(Listing_ScenEdit listing)
    {
    }

    public virtual void PostGameStart()
    {
    }
}

public static class ScenarioMaker
{
    public static ScenPart MakeScenPart(ScenPartDef def)
    {
        ScenPart part = (ScenPart)Activator.CreateInstance(def.scenPartClass);
        part.def = def;
        return part;
    }
}

public class Listing_ScenEdit
{
    public float ColumnWidth = 400f;
    public float curY;

    public Rect GetScenPartRect(ScenPart part, float height)
    {
        Rect rect = new Rect(0f, this.curY, this.ColumnWidth, height);
        this.curY += height;
        return rect;
    }
}
