/*
 * Holds one shared static instance whose debug-message method does nothing with the message it
 * receives.
 */
using RimWorld;
using Verse;
using UnityEngine;

namespace ExtendTheCat
{
    public class CommonFunction
    {
        public static CommonFunction CommonFunc = new CommonFunction();

        public void OutputDebugMessage(string message)
        {
        }
    }
}
