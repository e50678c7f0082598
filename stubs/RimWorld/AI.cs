// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.

namespace Verse.AI;

public enum PathEndMode
{
    OnCell,
    Touch
}
