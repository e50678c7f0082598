/*
 * After the base item stash worker sets up a quest site part, this worker replaces the part's
 * contents with one cat crystal. It then rewrites the contents and value description rules to
 * match the new contents.
 */
using RimWorld;
using System.Collections.Generic;
using RimWorld.Planet;
using RimWorld.QuestGen;
using Verse;
using Verse.AI;
using Verse.AI.Group;
using Verse.Grammar;
using UnityEngine;

namespace ExtendTheCat
{
    public class SitePartWorker_ItemStashCatCrystal : SitePartWorker_ItemStash
    {
        public override void Notify_GeneratedByQuestGen(SitePart part, Slate slate, List<Rule> outExtraDescriptionRules, Dictionary<string, string> outExtraDescriptionConstants)
        {
            base.Notify_GeneratedByQuestGen(part, slate, outExtraDescriptionRules, outExtraDescriptionConstants);

            ThingDef catCrystal = ThingDef.Named("ExC_CatCrystal");
            List<Thing> list = new List<Thing>();
            list.Add(ThingMaker.MakeThing(catCrystal));
            // A fresh owner tied to the part replaces whatever the base call stored, and false
            // turns off stack merging.
            part.things = new ThingOwner<Thing>(part);
            part.things.TryAddRangeOrTransfer(list, false);
            CommonFunction.CommonFunc.OutputDebugMessage(GenLabel.ThingsLabel(list, "  - "));
            // The base call's rules describe what it discarded; the label and value are built from
            // the same list that was added, so the description always matches the stash.
            outExtraDescriptionRules.RemoveAll(r => r.keyword == "itemStashContents" || r.keyword == "itemStashContentsValue");
            outExtraDescriptionRules.Add(new Rule_String("itemStashContents", GenLabel.ThingsLabel(list, "  - ")));
            // The market value of the same one-item list is formatted as money for the value rule.
            outExtraDescriptionRules.Add(new Rule_String("itemStashContentsValue", GenThing.GetMarketValue(list).ToStringMoney()));
        }
    }
}
