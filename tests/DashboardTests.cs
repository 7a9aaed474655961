/*
 * Runs modules through Game.Run with a module name and a list of commands, then checks the text
 * that comes back. Lines splits that text into lines, drops each trailing carriage return and
 * keeps only the lines that match a regex, so each test asserts either on a filtered set of lines
 * or on substrings of the whole output. Most tests use 001_Dashboard; one also runs
 * 003_AttributePerLevel so that the two modules' reward lines can be compared.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class DashboardTests
    {
        /// <summary>
        /// Trimming '\r' after splitting on '\n' lets a pattern ending in $ match the same whether
        /// lines end in LF or CRLF; with no match the result is an empty array, not null.
        /// </summary>
        private static string[] Lines(string output, string pattern) => output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => Regex.IsMatch(l, pattern)).ToArray();

        [Fact]
        public void LifecycleEventsArePrinted()
        {
            // Assert.Equal compares the two sequences element by element, so these events must be
            // printed in exactly this order across the new, save, load and battle commands.
            Assert.Equal(new[] { "Event::OnBeforeInitialModuleScreenSetAsRoot", "Event::BeginGameStart", "Event::OnCampaignStart", "Event::OnGameStart",
                "Event::OnNewGameCreated", "Event::OnGameInitializationFinished", "Event::OnGameLoaded", "Event::OnMissionBehaviourInitialize" },
                Lines(Game.Run("001_Dashboard", "new", "save", "load", "battle"), "^Event::"));
        }

        [Fact]
        public void CampaignModelsAreTheModules()
        {
            string output = Game.Run("001_Dashboard", "new", "models", "battle",
                "marry hero_player hero_bjorn", "marry hero_player hero_astrid", "marry hero_bjorn hero_sigrid",
                "marry hero_bjorn hero_olaf", "marry hero_bjorn hero_template", "marry hero_bjorn hero_gunnar",
                "marry hero_bjorn hero_ingrid", "marry hero_bjorn hero_ulf");
            // Of the eight marry commands, exactly this one pair may marry and the next line
            // requires the other seven to be refused, so 1 + 7 accounts for every command.
            Assert.Equal(new[] { "Ayla and Astrid: may marry" }, Lines(output, ": may marry"));
            Assert.Equal(7, Lines(output, ": may not marry").Length);
            // The trailing \n pins the printed value to exactly 0, so a line such as "0.015" does
            // not pass.
            Assert.Contains("Maternal mortality in labor: 0\n", output);
            Assert.All(Lines(output, "^Effective morale"), l => Assert.EndsWith(": 100", l));
            string rewards = Lines(output, "^Rewards from CustomBattleRewardModel:").Single();
            string defaults = Lines(Game.Run("003_AttributePerLevel", "new", "battle"), "^Rewards from DefaultBattleRewardModel:").Single();
            // Split(':')[1] takes the text between the first and second colons, so the custom
            // model's figures must equal those that 003_AttributePerLevel prints under
            // DefaultBattleRewardModel.
            Assert.Equal(defaults.Split(':')[1], rewards.Split(':')[1]);
        }

        [Fact]
        public void PatchesActAfterGameStart()
        {
            // new and nameplates are each given twice, so anything applied once per start or per
            // refresh would show up in the checks below.
            string output = Game.Run("001_Dashboard", "new", "new", "models", "battle", "enter castle_ayla", "enter town_riverton", "nameplates", "nameplates");
            Assert.Contains("Map hour: 9\n", output);
            Assert.Contains("Battle scene: battle_terrain_i", output);
            Assert.Contains("Agent panicked: False, retreated: False", output);
            // Two enter commands give only this one Garrison line, so entering town_riverton must
            // print none.
            Assert.Equal(new[] { "Garrison: Ayla's Party reviews the garrison of Ayla's Keep" }, Lines(output, "^Garrison"));
            string[] nameplates = Lines(output, "nameplate: ");
            // Because nameplates runs twice, distinct lines equal to half of all lines means each
            // nameplate printed the same text both times, for example 12 lines giving 6 distinct
            // ones.
            Assert.Equal(nameplates.Length / 2, nameplates.Distinct().Count());
            Assert.Contains("Party nameplate: King·Harald's Party", nameplates);
            Assert.Contains("Party nameplate: Sultan·Zafir's Party", nameplates);
            Assert.Contains("Party nameplate: Clan Leader·Karim's Party", nameplates);
            Assert.Contains("Party nameplate: Sigrid's Party", nameplates);
            Assert.Contains("Settlement nameplate: Millbrook(Grain)", nameplates);
            Assert.Contains("Settlement nameplate: Riverton", nameplates);
        }

        [Fact]
        public void ClansWithATownAndTwoFortificationsBreakAway()
        {
            string output = Game.Run("001_Dashboard", "new", "nameplates", "keys LeftAlt D3");
            // The full-width colon '：' separates a name from its count, and the order of the five
            // lines is compared too.
            Assert.Equal(new[] { "Kingdom of the North：2", "Southern Sultanate：1", "Steppe Khanate：1", "Bjornings：0", "Batu Ordu：0" }, Lines(output, "："));
            Assert.Contains("Party nameplate: King·Bjorn's Party", output);
        }

        [Fact]
        public void DashboardMovieShowsKingdomLabelAndSorts()
        {
            string output = Game.Run("001_Dashboard", "click ExecuteSortByName");
            Assert.Contains("== Movie Dashboard ==\n  KingdomNameText: Kingdom\n", output);
            // EndsWith requires the sort handler's line to be the last thing printed.
            Assert.EndsWith("CustomViewModel::ExecuteSortByName\n", output);
        }

        [Fact]
        public void AltKeysListArmiesRichestHeroesAndWars()
        {
            string output = Game.Run("001_Dashboard", "new", "keys D1", "keys D2", "keys LeftAlt D1", "keys LeftAlt D2");
            string[] lists = Lines(output, "：");
            Assert.Equal(new[] { "Harald's Army(150)：Besieging Sandport", "Zafir's Army(160)：Defending Sandport", "Harald：40000", "Zafir：38000" }, lists.Take(4));
            // The four key commands print twelve such lines in all; only the first four and the
            // last one are pinned.
            Assert.Equal(12, lists.Length);
            Assert.Equal("Ayla：5000", lists.Last());
        }
    }
}
