/*
 * Harmony postfix on the SettlementNameplateVM.Name getter that appends a village's primary
 * production in parentheses, turning "X" into "X(Y)"; other settlements keep their name.
 */
using HarmonyLib;
using SandBox.ViewModelCollection.Nameplate;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(SettlementNameplateVM))]
    class FixSettlementNameplateVM
    {
        [HarmonyPostfix]
        [HarmonyPatch(MethodType.Getter)]
        [HarmonyPatch("Name")]
        static void Postfix(ref string __result, SettlementNameplateVM __instance)
        {
            // A village with no type or production item keeps its plain name.
            if (__instance.Settlement != null && __instance.Settlement.IsVillage &&
                __instance.Settlement.Village != null && __instance.Settlement.Village.VillageType != null
                && __instance.Settlement.Village.VillageType.PrimaryProduction != null)
            {
                __result = __result + "(" + __instance.Settlement.Village.VillageType.PrimaryProduction.Name + ")";
            }
        }
    }
}
