/*
 * Each test loads the warehouse module, starts a new game, enters Northhold and then Riverton, and
 * opens the warehouse menu before running its own commands. The output is split into lines, so
 * checks either count the lines that contain a phrase or index lines from the end. Stash commands
 * fill the warehouse, `day` runs workshop production, and market purchase or sale lines show
 * whether workshops used the stash.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    // Riverton holds the main hero's brewery (grain to beer) and weavery (wool to cloth) and Bjorn's brewery.
    public class WarehouseTests
    {
        private static string[] Run(params string[] commands) => Game.Run("004_WarehouseMod",
            new[] { "new", "enter town_northhold", "enter town_riverton", "option town_visitwarehouse" }.Concat(commands).ToArray()).Split('\n');

        /// <summary>
        /// Counts matching lines, not occurrences, so a phrase repeated on one line counts once.
        /// </summary>
        private static int Count(string[] lines, string text) => lines.Count(l => l.Contains(text));

        [Fact]
        public void WarehouseOptionOnlyInTownsWithOwnWorkshops()
        {
            string[] lines = Run();
            // Both towns were entered, so a count of one means only Riverton listed the option.
            Assert.Equal(1, Count(lines, "town_visitwarehouse: Visit the warehouse"));
            // The index counts back from the end, so the warehouse menu must be the last output,
            // and any extra trailing line would shift it.
            Assert.Equal("== Warehouse ==", lines[lines.Length - 7]);
        }

        [Fact]
        public void WarehouseMenuTogglesAndStashes()
        {
            string[] lines = Run("option town_warehouse_toggle_input", "option town_warehouse_browse", "stash put grain 4", "stash take grain 1", "option town_warehouse_back");
            Assert.Equal(1, Count(lines, "town_warehouse_toggle_input: Workshops take their inputs from here: Yes"));
            Assert.Equal(2, Count(lines, "town_warehouse_toggle_input: Workshops take their inputs from here: No"));
            // Putting 4 grain and taking 1 leaves 3.
            Assert.Contains("Stash: Grain 3", lines);
            // `back` returns to the town menu, whose heading is expected fifth from the end.
            Assert.Equal("== Riverton ==", lines[lines.Length - 5]);
        }

        [Fact]
        public void InputsComeFromTheWarehouseThenTheMarket()
        {
            string[] lines = Run("option town_warehouse_browse", "stash put grain 1", "day", "day");
            // Between the two days the hero's brewery capital rises from 1030 to 1050.
            Assert.Equal(new[] { "  Brewery of Ayla: capital 1030", "  Brewery of Ayla: capital 1050" }, lines.Where(l => l.Contains("Brewery of Ayla")));
            Assert.Equal(2, Count(lines, "Market of Riverton: Brewery buys Grain"));
            Assert.Equal(2, Count(lines, "Market of Riverton: Wool Weavery buys Wool"));
            // This is a fresh session with a single day, run after inputs have been switched on to
            // take from the stash.
            lines = Run("option town_warehouse_toggle_input", "option town_warehouse_browse", "stash put grain 1", "day");
            Assert.Equal(2, Count(lines, "Market of Riverton: Brewery buys Grain"));
        }

        [Fact]
        public void OutputsGoToTheWarehouse()
        {
            string[] lines = Run("option town_warehouse_toggle_output", "day", "option town_warehouse_browse");
            Assert.Equal(1, Count(lines, "Market of Riverton: Brewery sells"));
            Assert.Equal(0, Count(lines, "Market of Riverton: Wool Weavery sells"));
            // The stash holds one unit of each workshop's product after the day.
            Assert.Contains("Stash: Beer 1, Cloth 1", lines);
        }

        [Fact]
        public void ClanFinanceRowsShowWarehouseStock()
        {
            // Input stock matches the 3 stashed grain, and no products have been stored.
            Assert.Contains("ClanFinanceWarehouseVM: WarehouseText = In the warehouse, InputWarehouseStock = 3, OutputWarehouseStock = 0, Name = Brewery (Riverton)",
                Run("option town_warehouse_browse", "stash put grain 3", "clan"));
        }

        [Fact]
        public void WarehousesSurviveSaveAndLoad()
        {
            // The 4 wool is put after the save, so loading must drop it.
            string[] lines = Run("option town_warehouse_toggle_output", "option town_warehouse_browse", "stash put grain 2", "save", "stash put wool 4",
                "new", "load", "enter town_riverton", "option town_visitwarehouse", "option town_warehouse_browse");
            Assert.Equal("Stash: Grain 2", lines.Last(l => l.StartsWith("Stash")));
            // The output toggle state is restored by the load and shows as the third line from the
            // end.
            Assert.Equal("  town_warehouse_toggle_output: Workshops store their products here: Yes", lines[lines.Length - 3]);
        }
    }
}
