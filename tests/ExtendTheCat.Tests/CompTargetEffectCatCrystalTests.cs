/*
 * Runs the cat crystal's target effects the way the game does when a colonist uses it. UseCrystal
 * starts a fresh game and spawns a player colonist and a target pawn on separate cells. It then
 * makes the crystal from its def and calls DoEffectOn on each CompTargetEffect it carries. The
 * evolve theory checks that the target cat is replaced in place by the paired kind and carries its
 * state across. The wrong-target theory checks that the target stays as it was, the crystal
 * reappears at the user's cell, and the expected message, if any, is posted.
 */
using System.Linq;
using RimWorld;
using Verse;
using Xunit;

namespace ExtendTheCat.Tests;

/// <summary>
/// The cat crystal as the game makes it from its def, used by a colonist on a target pawn.
/// </summary>
public class CompTargetEffectCatCrystalTests
{
    private static readonly IntVec3 UserCell = new IntVec3(10, 0, 10);
    private static readonly IntVec3 TargetCell = new IntVec3(12, 0, 12);
    /// <summary>
    /// This one def instance is added to DefDatabase in UseCrystal, so Train here and HasLearned in
    /// the evolve test refer to the same object.
    /// </summary>
    private static readonly TrainableDef Obedience = new TrainableDef { defName = "Obedience" };

    /// <summary>
    /// Each pawn gets a name, exactly one hediff and Obedience trained, so the evolve test can
    /// check that all three reach the replacement pawn.
    /// </summary>
    private static Pawn Spawn(Map map, string kind, Faction faction, IntVec3 cell)
    {
        Pawn pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named(kind), faction);
        pawn.Name = new NameSingle("Tama");
        pawn.health.AddHediff(new Hediff());
        pawn.training.Train(Obedience, null, true);
        return (Pawn)GenSpawn.Spawn(pawn, cell, map);
    }

    private static Map UseCrystal(string targetKind, Faction targetFaction, out Pawn target)
    {
        Map map = TestGame.Start();
        DefDatabase<TrainableDef>.Add(Obedience);
        Pawn user = Spawn(map, "Colonist", Faction.OfPlayer, UserCell);
        target = Spawn(map, targetKind, targetFaction, TargetCell);
        ThingWithComps crystal = (ThingWithComps)ThingMaker.MakeThing(ThingDef.Named("ExC_CatCrystal"));
        // The crystal is never spawned here, so a crystal found on the map afterwards can only
        // come from one of these effects.
        foreach (CompTargetEffect comp in crystal.GetComps<CompTargetEffect>())
        {
            comp.DoEffectOn(user, target);
        }
        return map;
    }

    [Theory]
    [InlineData("ExC_NEKO_Shiro", "ExC_NEKO_Angel")]
    [InlineData("ExC_NEKO_Kuro", "ExC_NEKO_Magick")]
    [InlineData("ExC_NEKO_Ash", "ExC_NEKO_Clown")]
    [InlineData("ExC_NEKO_Mike", "ExC_NEKO_Harvest")]
    [InlineData("ExC_NEKO_Chatora", "ExC_NEKO_WarCat")]
    [InlineData("ExC_NEKO_Sabatora", "ExC_NEKO_Marchant")]
    [InlineData("ExC_NEKO_Kijitora", "ExC_NEKO_Adventure")]
    [InlineData("ExC_NEKO_Point", "ExC_NEKO_King")]
    [InlineData("ExC_NEKO_Tortoise", "ExC_NEKO_Maid")]
    [InlineData("ExC_NEKO_Bicolor", "ExC_NEKO_Moonlight")]
    [InlineData("ExC_NEKO_Siamese", "ExC_NEKO_Queen")]
    public void Evolve_APlayerCatBecomesItsEvolvedKindInItsPlace(string cat, string evolved)
    {
        Map map = UseCrystal(cat, Faction.OfPlayer, out Pawn old);
        // Single fails if no pawn stands on the target cell, or if the old pawn and its
        // replacement both do.
        Pawn pawn = map.mapPawns.AllPawns.Single(p => p.Position.Equals(TargetCell));
        Assert.Same(PawnKindDef.Named(evolved), pawn.kindDef);
        Assert.Same(Faction.OfPlayer, pawn.Faction);
        Assert.Same(old.Name, pawn.Name);
        // Both the hediff set and its single hediff must point at the new pawn, not the old one
        // they were copied from.
        Assert.Same(pawn, pawn.health.hediffSet.pawn);
        Assert.Same(pawn, Assert.Single(pawn.health.hediffSet.hediffs).pawn);
        // The tracker is a new object, yet the next check shows the trained skill was carried into
        // it.
        Assert.NotSame(old.training, pawn.training);
        Assert.True(pawn.training.HasLearned(Obedience));
        Assert.False(old.Spawned);
        Assert.DoesNotContain(map.spawnedThings, t => t.def.defName == "ExC_CatCrystal");
    }

    [Theory]
    [InlineData("Colonist", true, "ねこの秘宝はねこに対してのみ使用できます。")]
    [InlineData("ExC_NEKO_Shiro", false, "ねこの秘宝は味方に対してのみ使用できます。")]
    [InlineData("ExC_NEKO_Angel", true, null)]
    public void WrongTarget_StaysAsItWasAndTheCrystalIsGivenBack(string kind, bool player, string message)
    {
        // A non-player target gets a new Faction of its own, which is not the player's.
        Map map = UseCrystal(kind, player ? Faction.OfPlayer : new Faction(), out Pawn target);
        Assert.True(target.Spawned);
        Assert.Equal(TargetCell, target.Position);
        Assert.Same(PawnKindDef.Named(kind), target.kindDef);
        Assert.Equal(UserCell, Assert.Single(map.spawnedThings, t => t.def.defName == "ExC_CatCrystal").Position);
        // An empty array is expected for the evolved kind, so using the crystal on a cat with no
        // further form must post no message at all.
        Assert.Equal(message == null ? new string[0] : new[] { message }, Messages.liveMessages);
    }
}
