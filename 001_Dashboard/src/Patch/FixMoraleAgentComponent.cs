/*
 * Harmony prefixes that return false, so MoraleAgentComponent's Panic and Retreat bodies never run
 * and agents neither panic nor retreat through them.
 */
using HarmonyLib;
using TaleWorlds.MountAndBlade;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(MoraleAgentComponent))]
    class FixMoraleAgentComponent
    {
        [HarmonyPrefix]
        [HarmonyPatch("Panic")]
        public static bool PanicPrefix()
        {
            return false;
        }

        [HarmonyPrefix]
        [HarmonyPatch("Retreat")]
        public static bool RetreatPrefix()
        {
            return false;
        }
    }
}
