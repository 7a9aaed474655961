/*
 * Harmony prefix that skips DefaultMapWeatherModel.GetHourOfDay, so its callers always get hour 9.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(DefaultMapWeatherModel))]
    class FixDefaultMapWeatherModel
    {
        [HarmonyPrefix]
        [HarmonyPatch("GetHourOfDay")]
        private static bool Prefix(ref float __result)
        {
            __result = 9f;
            return false;
        }
    }
}
