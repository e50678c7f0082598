// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.

namespace RimWorld.QuestGen;

public class Slate
{
}
