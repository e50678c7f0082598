// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
using System.Linq;
using RimWorld.Planet;

namespace Verse;

public abstract class GenStep
{
    public abstract void Generate(Map map, GenStepParams parms);
}

public struct GenStepParams
{
    public SitePart sitePart;
}

/// <summary>Host: generates maps.</summary>
public static class MapGenerator
{
    public static Map GenerateMap(IntVec3 mapSize, SitePart sitePart = null)
    {
        Map map = new Map(mapSize);
        foreach (GenStepDef def in DefDatabase<GenStepDef>.AllDefs.Where(d => sitePart != null && d.linkWithSite == sitePart.def))
        {
            def.genStep.Generate(map, new GenStepParams { sitePart = sitePart });
        }
        return map;
    }
}
