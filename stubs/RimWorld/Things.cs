// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RimWorld;

namespace Verse;

public struct IntVec3
{
    public int x;
    public int y;
    public int z;

    public IntVec3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public override string ToString() => "(" + this.x + ", " + this.y + ", " + this.z + ")";
}

public class Thing
{
    private static int nextID;
    public ThingDef def;
    public int thingIDNumber = nextID++;
    public int stackCount = 1;
    public IntVec3 Position;
    public Map Map;
    public Faction Faction;

    public bool Spawned => this.Map != null;

    public virtual string Label => this.def.label;

    public float MarketValue => this.def.BaseMarketValue;

    public virtual void PostMake()
    {
    }

    public void Destroy()
    {
        this.Map?.spawnedThings.Remove(this);
        this.Map = null;
    }

    public override string ToString() => this.def.defName + this.thingIDNumber;
}

public class ThingWithComps : Thing
{
    public List<ThingComp> comps = new List<ThingComp>();

    public override void PostMake()
    {
        foreach (CompProperties props in this.def.comps)
        {
            ThingComp comp = (ThingComp)Activator.CreateInstance(props.compClass);
            comp.parent = this;
            comp.props = props;
            this.comps.Add(comp);
        }
    }

    public IEnumerable<T> GetComps<T>() where T : ThingComp => this.comps.OfType<T>();
}

public class ThingComp
{
    public ThingWithComps parent;
    public CompProperties props;
}

public abstract class Name
{
    public abstract string ToStringShort { get; }
}

public class NameSingle : Name
{
    private readonly string nameInt;

    public NameSingle(string name) => this.nameInt = name;

    public override string ToStringShort => this.nameInt;
}

public class Pawn : ThingWithComps
{
    public PawnKindDef kindDef;
    public Name Name;
    public Pawn_HealthTracker health;
    public Pawn_TrainingTracker training;
}

public class Pawn_HealthTracker
{
    public HediffSet hediffSet;

    public Pawn_HealthTracker(Pawn pawn) => this.hediffSet = new HediffSet { pawn = pawn };

    public void RemoveAllHediffs() => this.hediffSet.hediffs.Clear();

    public void AddHediff(Hediff hediff, BodyPartRecord part = null)
    {
        // hediff.pawn stays unset here, while RimWorld links the hediff to its pawn on adding.
        hediff.Part = part;
        this.hediffSet.hediffs.Add(hediff);
    }
}

public class HediffSet
{
    public Pawn pawn;
    public List<Hediff> hediffs = new List<Hediff>();
}

public class Hediff
{
    public Pawn pawn;
    public BodyPartRecord Part;
}

public class BodyPartRecord
{
}

public static class ThingMaker
{
    public static Thing MakeThing(ThingDef def, ThingDef stuff = null)
    {
        Thing thing = (Thing)Activator.CreateInstance(def.thingClass ?? typeof(ThingWithComps));
        thing.def = def;
        thing.PostMake();
        return thing;
    }
}

public enum WipeMode
{
    Vanish,
    FullRefund
}

public static class GenSpawn
{
    public static Thing Spawn(Thing newThing, IntVec3 loc, Map map, WipeMode wipeMode = WipeMode.Vanish)
    {
        // wipeMode is ignored and nothing at loc is cleared or set up; RimWorld's spawn wipes
        // blocking things and runs SpawnSetup.
        newThing.Position = loc;
        newThing.Map = map;
        map.spawnedThings.Add(newThing);
        return newThing;
    }
}

/// <summary>A map: its size, what lies on it and its components, one of each kind loaded.</summary>
public class Map
{
    public IntVec3 Size;
    public List<Thing> spawnedThings = new List<Thing>();
    public MapPawns mapPawns;
    public List<MapComponent> components;

    public Map(IntVec3 size)
    {
        this.Size = size;
        this.mapPawns = new MapPawns { map = this };
        this.components = LoadedModManager.MakeAll<MapComponent>(this);
        Find.Maps.Add(this);
    }

    public IntVec3 Center => new IntVec3(this.Size.x / 2, 0, this.Size.z / 2);
}

public class MapPawns
{
    public Map map;

    public List<Pawn> AllPawns => this.map.spawnedThings.OfType<Pawn>().ToList();
}

public abstract class MapComponent
{
    public Map map;

    public MapComponent(Map map) => this.map = map;

    public virtual void MapComponentTick()
    {
    }
}

public interface IThingHolder
{
    ThingOwner GetDirectlyHeldThings();
}

public class ThingOwner : IEnumerable<Thing>
{
    public IThingHolder Owner;
    private readonly List<Thing> innerList = new List<Thing>();

    public ThingOwner(IThingHolder owner) => this.Owner = owner;

    public int TryAddRangeOrTransfer(IEnumerable<Thing> things, bool canMergeWithExistingStacks = true, bool destroyLeftover = false)
    {
        // The merge and leftover flags are ignored: each thing is appended as is, not merged with
        // stacks or taken from its former holder as in RimWorld.
        this.innerList.AddRange(things);
        return things.Count();
    }

    public IEnumerator<Thing> GetEnumerator() => this.innerList.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
}

public class ThingOwner<T> : ThingOwner where T : Thing
{
    public ThingOwner(IThingHolder owner) : base(owner)
    {
    }
}

public static class GenLabel
{
    public static string ThingsLabel(IEnumerable<Thing> things, string prefix = "  - ") => string.Join("\n", things.Select(t => prefix + t.Label + (t.stackCount > 1 ? " x" + t.stackCount : "")));
}

public static class GenThing
{
    public static float GetMarketValue(IList<Thing> things) => things.Sum(t => t.MarketValue * t.stackCount);
}
