/*
 * An item stash generation step that calls the empty debug-message method and then hands each
 * scatter query straight to the base step, returning its results unchanged.
 */
using RimWorld;
using Verse;

namespace ExtendTheCat
{
    public class GenStep_ItemStashCatCrystal : GenStep_ItemStash
    {
        protected override bool CanScatterAt(IntVec3 c, Map map)
        {
            CommonFunction.CommonFunc.OutputDebugMessage("Can Scatter at!");
            return base.CanScatterAt(c, map);
        }

        protected override void ScatterAt(IntVec3 loc, Map map, GenStepParams parms, int count = 1)
        {
            CommonFunction.CommonFunc.OutputDebugMessage("Scatter at!");
            base.ScatterAt(loc, map, parms, count);
        }

        protected override bool TryFindScatterCell(Map map, out IntVec3 result)
        {
            CommonFunction.CommonFunc.OutputDebugMessage("Try Find Scatter cell!");
            return base.TryFindScatterCell(map, out result);
        }
    }
}
