/*
 * The DefOf attribute fills these static fields with the defs whose defNames match the field
 * names.
 */
using RimWorld;
using Verse;

namespace ExtendTheCat
{
    [DefOf]
    public static class ExC_DefOf
    {
        public static SitePartDef ExC_ItemStash_CatCrystal;
        public static QuestScriptDef ExC_OpportunitySite_ItemStash_CatCrystal;
    }
}
