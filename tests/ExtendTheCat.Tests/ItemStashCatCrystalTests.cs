/*
 * Checks the item-stash quest, its site part and the map generated for it. The quest test spawns
 * one pawn and ticks the game up to one tick before SeasonTicks, asserting nothing is offered yet.
 * It then runs the last tick and counts the quests and letters that appeared. FilledSitePart
 * builds a site part holding a Shiro thing and runs its worker's quest-gen notification. The other
 * two tests show this leaves exactly one crystal in the part, adds its grammar rules, and places
 * that crystal on the generated map.
 */
using System.Collections.Generic;
using System.Linq;
using RimWorld;
using RimWorld.Planet;
using RimWorld.QuestGen;
using Verse;
using Verse.Grammar;
using Xunit;

namespace ExtendTheCat.Tests;

/// <summary>
/// The seasonal quest, the stash site part and the stash map, as the game joins them.
/// </summary>
public class ItemStashCatCrystalTests
{
    /// <summary>
    /// The tick at which the test expects the quest to be offered.
    /// </summary>
    private const int SeasonTicks = 900000;

    [Theory]
    [InlineData("ExC_NEKO_Shiro", true, 1)]
    [InlineData("ExC_NEKO_Shiro", false, 0)]
    [InlineData("Colonist", true, 0)]
    public void Quest_OfferedAtTheSeasonsTickOnlyWithAPlayerExCPawn(string kind, bool player, int offered)
    {
        Map map = TestGame.Start();
        GenSpawn.Spawn(PawnGenerator.GeneratePawn(PawnKindDef.Named(kind), player ? Faction.OfPlayer : new Faction()), map.Center, map);
        // Stopping at SeasonTicks - 1 makes the next DoSingleTick land exactly on the season's
        // tick.
        while (Find.TickManager.TicksGame < SeasonTicks - 1)
        {
            Find.TickManager.DoSingleTick();
        }
        Assert.Empty(Find.QuestManager.QuestsListForReading);
        Assert.Empty(Find.LetterStack.LettersListForReading);
        Find.TickManager.DoSingleTick();
        // Only a player-faction ExC pawn yields one quest; a colonist, or a Shiro of another
        // faction, yields none.
        Assert.Equal(offered, Find.QuestManager.QuestsListForReading.Count(q => q.root == ExC_DefOf.ExC_OpportunitySite_ItemStash_CatCrystal));
        Assert.Equal(offered, Find.LetterStack.LettersListForReading.Count);
    }

    private static SitePart FilledSitePart(List<Rule> rules)
    {
        SitePart part = new SitePart(ExC_DefOf.ExC_ItemStash_CatCrystal);
        // A Shiro is put in first; the site test then finds only a crystal, so the worker's
        // notification replaced it.
        part.things.TryAddRangeOrTransfer(new List<Thing> { ThingMaker.MakeThing(ThingDef.Named("ExC_NEKO_Shiro")) });
        part.def.Worker.Notify_GeneratedByQuestGen(part, new Slate(), rules, new Dictionary<string, string>());
        return part;
    }

    [Fact]
    public void Site_HoldsExactlyOneCrystalAndDescribesIt()
    {
        TestGame.Start();
        List<Rule> rules = new List<Rule>();
        Thing crystal = Assert.Single(FilledSitePart(rules).things);
        Assert.Equal("ExC_CatCrystal", crystal.def.defName);
        // Exactly these two rules are expected, in this order, with the listed label and its
        // value.
        Assert.Equal(new[] { "itemStashContents:  - ねこの秘宝", "itemStashContentsValue:$1000.00" }, rules.Select(r => r.keyword + ":" + ((Rule_String)r).output));
    }

    [Fact]
    public void Map_GeneratedForTheSiteHoldsItsCrystalInside()
    {
        TestGame.Start();
        SitePart part = FilledSitePart(new List<Rule>());
        // The map is 40 by 40 cells, so the range checks below (0 to 39, inclusive) place the
        // crystal inside it.
        Map map = MapGenerator.GenerateMap(new IntVec3(40, 1, 40), part);
        Thing crystal = Assert.Single(map.spawnedThings);
        // The spawned thing must be the part's own crystal instance, not a new one.
        Assert.Same(part.things.Single(), crystal);
        Assert.InRange(crystal.Position.x, 0, 39);
        Assert.InRange(crystal.Position.z, 0, 39);
        Assert.Empty(Log.Errors);
    }
}
