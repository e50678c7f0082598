/*
 * A per-map component whose tick runs only the base tick and adds no behaviour of its own.
 */
using RimWorld;
using RimWorld.Planet;
using Verse;

namespace ExtendTheCat
{
    public class ExC_Events : MapComponent
    {
        public ExC_Events(Map map) : base(map)
        {
        }

        public override void MapComponentTick()
        {
            base.MapComponentTick();
        }
    }
}
