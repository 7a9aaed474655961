/*
 * Harmony postfix that overrides the scene picked by GetBattleSceneForMapPosition, so every map
 * battle loads "battle_terrain_i".
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(PlayerEncounter))]
    class FixPlayerEncounter
    {
        [HarmonyPostfix]
        [HarmonyPatch("GetBattleSceneForMapPosition")]
        static void Postfix(ref string __result)
        {
            __result = "battle_terrain_i";
        }
    }
}
