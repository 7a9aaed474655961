/*
 * Harmony prefix that stops the garrison behavior's settlement-entry handler for player-clan
 * parties entering other clans' settlements.
 */
using HarmonyLib;
using TaleWorlds.Core;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(GarrisonTroopsCampaignBehavior))]
    class FixGarrisonTroopsCampaignBehavior
    {
        [HarmonyPrefix]
        [HarmonyPatch("OnSettlementEntered")]
        private static bool Prefix(MobileParty mobileParty, Settlement settlement, Hero hero)
        {
            // Parties without a leader hero, and player-clan parties entering their own clan's
            // settlements, fall through to the original handler.
            if (mobileParty != null && mobileParty.LeaderHero != null
                && mobileParty.LeaderHero.Clan == Clan.PlayerClan
                && settlement.OwnerClan != Clan.PlayerClan)
            {
                return false;
            }
            return true;
        }
    }
}
