using HarmonyLib;
using TaleWorlds.Core;
using TaleWorlds.Localization;
using SandBox.ViewModelCollection.Nameplate;

namespace Dashboard.Patch
{
    [HarmonyPatch(typeof(PartyNameplateVM))]
    class FixPartyNameplateVM
    {
        [HarmonyPostfix]
        [HarmonyPatch("RefreshBinding")]
        static void Postfix(PartyNameplateVM __instance)
        {
            // Kingdom rulers get the culture's ruler term as a prefix, and clan leaders who are
            // not rulers get "Clan Leader".
            if (__instance.Party != null && __instance.Party.LeaderHero != null)
            {
                if (__instance.Party.LeaderHero.Clan != null && __instance.Party.LeaderHero.Clan.Kingdom != null && __instance.Party.LeaderHero.Clan.Kingdom.Leader == __instance.Party.LeaderHero)
                {
                   
                    TextObject TextObject1 = GameTexts.FindText("str_faction_ruler_term_in_speech", __instance.Party.LeaderHero.Culture.StringId);
                    string monarchRank = TextObject1.ToString() + "·";
                    // The Contains check keeps repeated refreshes from stacking the prefix, e.g.
                    // "King·Name" stays as it is.
                    __instance.FullName = __instance.FullName.Contains(monarchRank) ? __instance.FullName : monarchRank + __instance.FullName;
                }
                else if (__instance.Party.LeaderHero.Clan != null && __instance.Party.LeaderHero.Clan.Leader == __instance.Party.LeaderHero)
                {
                   
                    TextObject TextObject2 = new TextObject("{=pqfz386V}Clan Leader", null);
                    string clanLeader = TextObject2.ToString() + "·";
                    __instance.FullName = __instance.FullName.Contains(clanLeader) ? __instance.FullName : clanLeader + __instance.FullName;
                }
            }
        }
    }
}
