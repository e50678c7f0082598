/*
 * Turns one of the mod's player-owned cats into a new pawn of a matching kind when this item
 * effect is applied to it. The target's string form is searched for fixed name fragments. A first
 * check rejects anything without the cat fragment, and a second rejects any target outside the
 * player faction. An if-else chain then picks the new kind, and the first fragment found wins.
 * Each of the three rejection paths spawns a fresh crystal at the user's cell and returns. On
 * success the new pawn takes over the old pawn's name, hediffs and learned training, and then
 * replaces the old pawn in its cell.
 */
using RimWorld;
using System;
using UnityEngine;
using Verse;

namespace ExtendTheCat
{
    public class CompTargetEffect_CatCrystal : CompTargetEffect
    {
        public override void DoEffectOn(Pawn user, Thing target)
        {
            // The test is a substring search of ToString, so any thing whose string form contains
            // this fragment passes.
            if (target.ToString().IndexOf("ExC_NEKO") < 0) {
                Messages.Message("ねこの秘宝はねこに対してのみ使用できます。", MessageTypeDefOf.NeutralEvent, false);
                GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named("ExC_CatCrystal")), user.Position, user.Map);
                return;
            }
            if (target.Faction != Faction.OfPlayer) {
                Messages.Message("ねこの秘宝は味方に対してのみ使用できます。", MessageTypeDefOf.NeutralEvent, false);
                GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named("ExC_CatCrystal")), user.Position, user.Map);
                return;
            }
            CommonFunction.CommonFunc.OutputDebugMessage("進化の処理");
            // Smoke is thrown before the kind is chosen, so it also appears when the final else
            // branch rejects the target.
            MoteMaker.ThrowSmoke(new Vector3(target.Position.x, target.Position.y, target.Position.z), target.Map, 1.5f);
            Pawn pawn;
            // Each branch maps one colour fragment to one pawn kind, and the new pawn is generated
            // directly in the player faction.
            if (target.ToString().IndexOf("ExC_NEKO_Shiro") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("白ねこ→人脈");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Angel"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Kuro") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("黒ねこ→魔法");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Magick"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Ash") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("灰ねこ→道化");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Clown"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Mike") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("三毛ねこ→豊穣");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Harvest"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Chatora") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("茶虎ねこ→軍神");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_WarCat"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Sabatora") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("鯖虎ねこ→商売");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Marchant"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Kijitora") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("雉虎ねこ→冒険");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Adventure"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Point") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("ポイントねこ→王");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_King"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Tortoise") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("サビねこ→メイド");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Maid"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Bicolor") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("ハチワレ→月影");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Moonlight"), Faction.OfPlayer);
            }
            else if (target.ToString().IndexOf("ExC_NEKO_Siamese") >= 0)
            {
                CommonFunction.CommonFunc.OutputDebugMessage("シャムねこ→女王");
                pawn = PawnGenerator.GeneratePawn(PawnKindDef.Named("ExC_NEKO_Queen"), Faction.OfPlayer);
            } else
            {
                CommonFunction.CommonFunc.OutputDebugMessage("対象なし");
                // Reached when the target has the cat fragment but none of the listed colour
                // fragments.
                GenSpawn.Spawn(ThingMaker.MakeThing(ThingDef.Named("ExC_CatCrystal")), user.Position, user.Map);
                return;
            }
            // The target is cast to Pawn here; only the name, health and training are carried over
            // to the new pawn, whose own trackers keep pointing at it.
            Pawn oldPawn = target as Pawn;
            pawn.Name = oldPawn.Name;
            // The generated pawn's own hediffs are cleared first, so only the old pawn's hediffs
            // are added afterwards.
            pawn.health.RemoveAllHediffs();
            foreach (Hediff hediff in oldPawn.health.hediffSet.hediffs)
            {
                // The same hediff objects are moved rather than recreated: each one's pawn field
                // is repointed before AddHediff, and it keeps its original body part reference.
                hediff.pawn = pawn;
                pawn.health.AddHediff(hediff, hediff.Part);
            }
            // Every trainable def in the database is checked, and each one the old pawn has
            // learned is trained on the new pawn with no trainer and the last argument set to
            // true.
            foreach (TrainableDef td in DefDatabase<TrainableDef>.AllDefs)
            {
                if (oldPawn.training.HasLearned(td))
                {
                    pawn.training.Train(td, null, true);
                }
            }
            // The cell is saved before Destroy so that the new pawn appears where the old one
            // stood.
            IntVec3 pos = oldPawn.Position;
            oldPawn.Destroy();
            // The new pawn is spawned on the user's map at the saved cell, and FullRefund sets how
            // anything already occupying that cell is handled.
            GenSpawn.Spawn(pawn, pos, user.Map, WipeMode.FullRefund);
        }
    }
}
