// A plain stand-in for RimWorld and Unity, there so this mod builds and runs here.
// No sound is played: each one that would be is kept in a list for the host to read.
using System.Collections.Generic;

namespace Verse.Sound;

public struct SoundInfo
{
    public static SoundInfo InMap(TargetInfo maker) => default(SoundInfo);
}

/// <summary>Plays sounds; each one played is kept for the host to read.</summary>
public static class SoundStarter
{
    public static readonly List<SoundDef> played = new List<SoundDef>();

    public static void PlayOneShot(this SoundDef soundDef, SoundInfo info) => played.Add(soundDef);

    public static void PlayOneShotOnCamera(this SoundDef soundDef, Map onlyThisMap = null) => played.Add(soundDef);
}
