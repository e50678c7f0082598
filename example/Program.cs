// The start: plays the game's part once for every job of the mod, over the stand-in in stubs/RimWorld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExtendTheCat;
using RimWorld;
using RimWorld.Planet;
using RimWorld.QuestGen;
using UnityEngine;
using Verse;
using Verse.Grammar;
using Verse.Sound;

// 1. The game loads the mod and starts from the entry screen with one map.
LoadedModManager.LoadMod(".");
Current.Game = new Game();
Find.GameInitData.startedFromEntry = true;
Map map = new Map(new IntVec3(100, 1, 100));
Console.WriteLine($"1. components: map {string.Join(", ", map.components.Select(c => c.GetType().Name))}, world {string.Join(", ", Find.World.components.Select(c => c.GetType().Name))}");

// 2. The scenario editor: the text is typed into the part, which is saved and loaded into a new part.
ScenPart part = ScenarioMaker.MakeScenPart(DefDatabase<ScenPartDef>.GetNamed("ExC_GameStartDialog"));
foreach (char c in "ようこそ、ねこの世界へ！")
{
    Event.current = new Event { type = EventType.KeyDown, character = c };
    part.DoEditInterface(new Listing_ScenEdit());
}
string path = Path.Combine(Path.GetTempPath(), "ExC_GameStartDialog.xml");
Scribe.saver.InitSaving(path, "scenPart");
part.ExposeData();
Scribe.saver.FinalizeSaving();
ScenPart loaded = new ExC_ScenPart_GameStartDialog();
Scribe.loader.InitLoading(path);
loaded.ExposeData();
Scribe.loader.FinalizeLoading();
Console.WriteLine("2. loaded: " + File.ReadAllText(path));

// 3. The game starts: the dialog is drawn until its option shows, then the option is clicked.
Find.TickManager.CurTimeSpeed = TimeSpeed.Paused;
loaded.PostGameStart();
Console.WriteLine("3. dialog: " + Find.Archive.Single().text);
for (int call = 1; call <= 401; call++)
{
    Widgets.drawnTextures.Clear();
    Event.current = new Event { type = EventType.Layout };
    Find.WindowStack.WindowStackOnGUI();
    if (call % 100 == 30)
    {
        Console.WriteLine($"   call {call}: " + string.Join(", ", Widgets.drawnTextures.Select(d => d.texture.name + " at x " + d.rect.x)));
    }
}
Event.current = new Event { type = EventType.MouseDown, mousePosition = new Vector2(100f, 470f) };
Find.WindowStack.WindowStackOnGUI();
Console.WriteLine($"   clicked: windows {Find.WindowStack.Windows.Count}, music disabled {Find.MusicManagerPlay.disabled}, speed {Find.TickManager.CurTimeSpeed}, sound {SoundStarter.played.Last()}");

// 4. A colonist uses a cat crystal on a player cat of each race, then on a cat of another faction.
ThingDef human = new ThingDef { defName = "Human", label = "human" };
DefDatabase<ThingDef>.Add(human);
DefDatabase<PawnKindDef>.Add(new PawnKindDef { defName = "Colonist", race = human });
Pawn colonist = (Pawn)GenSpawn.Spawn(PawnGenerator.GeneratePawn(PawnKindDef.Named("Colonist"), Faction.OfPlayer), new IntVec3(10, 0, 10), map);
string[] races = { "ExC_NEKO_Shiro", "ExC_NEKO_Kuro", "ExC_NEKO_Mike" };
for (int i = 0; i <= races.Length; i++)
{
    Pawn cat = PawnGenerator.GeneratePawn(PawnKindDef.Named(races[i % races.Length]), i < races.Length ? Faction.OfPlayer : new Faction());
    cat.Name = new NameSingle("Tama" + i);
    GenSpawn.Spawn(cat, new IntVec3(20 + i, 0, 10), map);
    Console.Write($"4. {cat.Name.ToStringShort}: {cat.kindDef}{(i < races.Length ? "" : " of another faction")} -> ");
    foreach (CompTargetEffect comp in ((ThingWithComps)ThingMaker.MakeThing(ThingDef.Named("ExC_CatCrystal"))).GetComps<CompTargetEffect>())
    {
        comp.DoEffectOn(colonist, cat);
    }
    Console.WriteLine(string.Join(", ", map.mapPawns.AllPawns.Where(p => p.Position.x == 20 + i).Select(p => p.Name.ToStringShort + ": " + p.kindDef)));
}
Console.WriteLine($"   messages: {string.Join(" / ", Messages.liveMessages)}; crystals at {string.Join(", ", map.spawnedThings.Where(t => t.def.defName == "ExC_CatCrystal").Select(t => t.Position))}");

// 5. The game is ticked to the season's tick.
while (Find.TickManager.TicksGame < 900000)
{
    Find.TickManager.DoSingleTick();
}
Console.WriteLine($"5. tick {Find.TickManager.TicksGame}: quests {string.Join(", ", Find.QuestManager.QuestsListForReading.Select(q => q.root))}; letters {string.Join(", ", Find.LetterStack.LettersListForReading)}");

// 6. The quest's site part is filled by its worker, then its map is generated.
SitePart site = new SitePart(ExC_DefOf.ExC_ItemStash_CatCrystal);
List<Rule> rules = new List<Rule>();
site.def.Worker.Notify_GeneratedByQuestGen(site, new Slate(), rules, new Dictionary<string, string>());
Console.WriteLine($"6. stash: {string.Join(", ", site.things)}; rules: {string.Join("; ", rules.Select(r => r.keyword + " = " + ((Rule_String)r).output.Trim()))}");
Console.WriteLine("   stash map: " + string.Join(", ", MapGenerator.GenerateMap(new IntVec3(100, 1, 100), site).spawnedThings.Select(t => t + " at " + t.Position)));

// 7. Every error the stand-in logged.
Console.WriteLine("7. errors: " + (Log.Errors.Count == 0 ? "none" : string.Join("\n", Log.Errors)));
return Log.Errors.Count == 0 ? 0 : 1;
