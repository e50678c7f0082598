// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System.Collections.Generic;
using System.Linq;
using RimWorld.QuestGen;
using Verse;
using Verse.Grammar;

namespace RimWorld.Planet;

/// <summary>The world: its components, one of each kind loaded.</summary>
public class World
{
    public List<WorldComponent> components;

    public World() => this.components = LoadedModManager.MakeAll<WorldComponent>(this);
}

public abstract class WorldComponent
{
    public World world;

    public WorldComponent(World world) => this.world = world;

    public virtual void WorldComponentTick()
    {
    }
}

public class SitePart : IThingHolder
{
    public SitePartDef def;
    public ThingOwner things;

    public SitePart(SitePartDef def)
    {
        this.def = def;
        this.things = new ThingOwner<Thing>(this);
    }

    public ThingOwner GetDirectlyHeldThings() => this.things;
}

public class SitePartWorker
{
    public SitePartDef def;

    public virtual void Notify_GeneratedByQuestGen(SitePart part, Slate slate, List<Rule> outExtraDescriptionRules, Dictionary<string, string> outExtraDescriptionConstants)
    {
    }
}

public class SitePartWorker_ItemStash : SitePartWorker
{
    public override void Notify_GeneratedByQuestGen(SitePart part, Slate slate, List<Rule> outExtraDescriptionRules, Dictionary<string, string> outExtraDescriptionConstants)
    {
        List<Thing> list = part.things.ToList();
        outExtraDescriptionRules.Add(new Rule_String("itemStashContents", GenLabel.ThingsLabel(list, "  - ")));
        outExtraDescriptionRules.Add(new Rule_String("itemStashContentsValue", GenThing.GetMarketValue(list).ToStringMoney()));
    }
}
