using System;
using System.IO;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExtendTheCat.Tests;

/// <summary>
/// Plays the game's part for the tests: loads the mod from the repo root and starts games.
/// </summary>
internal static class TestGame
{
    private static readonly string Root = FindRoot(AppContext.BaseDirectory);

    private static string FindRoot(string dir) => Directory.Exists(Path.Combine(dir, "About")) ? dir : FindRoot(Path.GetDirectoryName(dir));

    /// <summary>
    /// Loads the mod, with the base game's Human race and Colonist kind as the game holds them,
    /// and starts a new game with one map.
    /// </summary>
    public static Map Start(bool startedFromEntry = true)
    {
        LoadedModManager.LoadMod(Root);
        ThingDef human = new ThingDef { defName = "Human", label = "human" };
        DefDatabase<ThingDef>.Add(human);
        DefDatabase<PawnKindDef>.Add(new PawnKindDef { defName = "Colonist", race = human });
        return NewGame(startedFromEntry);
    }

    /// <summary>Starts a new game with one map, the mod as it is loaded.</summary>
    public static Map NewGame(bool startedFromEntry = true)
    {
        Current.Game = new Game();
        Find.GameInitData.startedFromEntry = startedFromEntry;
        return new Map(new IntVec3(50, 1, 50));
    }

    /// <summary>Makes the game-start part as the scenario editor does, and types the text into it.</summary>
    public static ScenPart MakePart(string text)
    {
        ScenPart part = ScenarioMaker.MakeScenPart(DefDatabase<ScenPartDef>.GetNamed("ExC_GameStartDialog"));
        foreach (char c in text)
        {
            Event.current = new Event { type = EventType.KeyDown, character = c };
            part.DoEditInterface(new Listing_ScenEdit());
        }
        Event.current = new Event { type = EventType.Layout };
        return part;
    }
}
