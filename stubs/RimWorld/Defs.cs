// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse;

public class Def
{
    public string defName;
    public string label;

    public override string ToString() => this.defName;
}

/// <summary>Holds the defs of one type by defName.</summary>
public static class DefDatabase<T> where T : Def
{
    private static readonly Dictionary<string, T> defs = new Dictionary<string, T>();

    public static IEnumerable<T> AllDefs => defs.Values;

    public static void Add(T def) => defs[def.defName] = def;

    public static T GetNamedSilentFail(string defName) => defs.TryGetValue(defName, out T def) ? def : null;

    public static T GetNamed(string defName, bool errorOnFail = true)
    {
        T def = GetNamedSilentFail(defName);
        if (def == null && errorOnFail)
        {
            Log.Error("Failed to find " + typeof(T).Name + " named " + defName);
        }
        return def;
    }
}

public class ThingDef : Def
{
    public Type thingClass;
    public List<CompProperties> comps = new List<CompProperties>();
    public List<StatModifier> statBases = new List<StatModifier>();

    /// <summary>
    /// A def with no MarketValue entry gives 0 here; in RimWorld the value comes from the stat
    /// system, which can also work it out from the thing's cost.
    /// </summary>
    public float BaseMarketValue => this.statBases.Where(s => s.stat == "MarketValue").Sum(s => s.value);

    public static ThingDef Named(string defName) => DefDatabase<ThingDef>.GetNamed(defName);
}

public class PawnKindDef : Def
{
    public ThingDef race;

    public static PawnKindDef Named(string defName) => DefDatabase<PawnKindDef>.GetNamed(defName);
}

/// <summary>A sound; the base game's sounds are made on first use.</summary>
public class SoundDef : Def
{
    public static SoundDef Named(string defName)
    {
        SoundDef def = DefDatabase<SoundDef>.GetNamedSilentFail(defName);
        if (def == null)
        {
            def = new SoundDef { defName = defName };
            DefDatabase<SoundDef>.Add(def);
        }
        return def;
    }
}

public class MessageTypeDef : Def
{
}

public class GenStepDef : Def
{
    public GenStep genStep;
    public SitePartDef linkWithSite;
}

public class CompProperties
{
    public Type compClass = typeof(ThingComp);
}
