/*
 * Every 900000 ticks, checks each map for a player-faction pawn whose kind defName contains
 * "ExC_". On the first such map it generates the cat crystal stash quest with 1 point and sends
 * the quest-available letter.
 */
using RimWorld;
using RimWorld.Planet;
using System.Linq;
using Verse;

namespace ExtendTheCat
{
    public class ExC_WorldEvent : WorldComponent
    {
        private const int HOUR_TICK_COUNT = 2500;
        private const int DAY_TICK_COUNT = 60000;
        private const int SEASON_TICK_COUNT = 900000;
        public ExC_WorldEvent(World world) : base(world)
        {
        }

        public override void WorldComponentTick()
        {
            base.WorldComponentTick();
            // 900000 ticks is 15 days at the 60000 ticks per day defined above.
            if (Find.TickManager.TicksGame % SEASON_TICK_COUNT == 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("CheckPets");
                foreach (Map map in Find.Maps)
                {
                    if (map.mapPawns.AllPawns.Where(pawn => pawn.Faction == Faction.OfPlayer && pawn.kindDef.defName.Contains("ExC_")).Count() > 0)
                    {
                        CommonFunction.CommonFunc.OutputDebugMessage("ExecuteQuestScript");
                        QuestUtility.SendLetterQuestAvailable(QuestUtility.GenerateQuestAndMakeAvailable(ExC_DefOf.ExC_OpportunitySite_ItemStash_CatCrystal, 1f));
                        CommonFunction.CommonFunc.OutputDebugMessage("EndFlag");
                        // Stopping at the first qualifying map keeps each check to at most one
                        // quest.
                        break;
                    }
                }
            }
        }
    }
}
