/*
 * Patches the default character development model's LevelsPerAttributePoint property getter so it
 * always reports 1.
 */
using HarmonyLib;

using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.CampaignSystem;
using static TaleWorlds.CampaignSystem.CharacterDevelopmentManager;

namespace AttributePerLevel
{
    class Patches
    {


        [HarmonyPatch(typeof(DefaultCharacterDevelopmentModel), "get_LevelsPerAttributePoint")]
        public class GetLevelsPerAttributePointPatch
        {
            /// <summary>
            /// Harmony runs this postfix after the original getter and passes its return value by
            /// reference, so the assignment replaces it.
            /// </summary>
            static void Postfix(ref int __result)
            {
                __result = 1;
            }
        }

    }
}
