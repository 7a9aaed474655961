/*
 * Harmony postfix on PartyNameplateVM.RefreshBinding that puts a rank before a party's displayed
 * name, ending with "·". A leader hero who rules a kingdom gets the ruler term for their culture;
 * only a clan leader who rules no kingdom gets the localized "Clan Leader" text, so a ruler never
 * receives both.
 */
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
            if (__instance.Party != null && __instance.Party.LeaderHero != null)
            {
                if (__instance.Party.LeaderHero.Clan != null && __instance.Party.LeaderHero.Clan.Kingdom != null && __instance.Party.LeaderHero.Clan.Kingdom.Leader == __instance.Party.LeaderHero)
                {
                   
                    string monarchRank = GameTexts.FindText("str_faction_ruler_term_in_speech", __instance.Party.LeaderHero.Culture.StringId).ToString() + "·";
                    // RefreshBinding can run many times for one nameplate; the Contains check
                    // leaves a name that already holds the prefix as it is, so the rank never
                    // stacks.
                    __instance.FullName = __instance.FullName.Contains(monarchRank) ? __instance.FullName : monarchRank + __instance.FullName;
                }
                else if (__instance.Party.LeaderHero.Clan != null && __instance.Party.LeaderHero.Clan.Leader == __instance.Party.LeaderHero)
                {
                   
                    string clanLeader = new TextObject("{=pqfz386V}Clan Leader", null).ToString() + "·";
                    __instance.FullName = __instance.FullName.Contains(clanLeader) ? __instance.FullName : clanLeader + __instance.FullName;
                }
            }
        }
    }
}
