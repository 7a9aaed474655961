using Xunit;

namespace Tests
{
    public class AttributePerLevelTests
    {
        [Fact]
        public void EveryLevelGivesOneAttributePoint()
        {
            Assert.Contains("Levels per attribute point: 1", Game.Run("003_AttributePerLevel", "new", "models"));
        }
    }

    public class AllTerrainTreePlantingTests
    {
        [Fact]
        public void PatchedOnceThenRockIsFertile()
        {
            string output = Game.Run("002_AllTerrainTreePlanting", "fertile 4 0", "new", "fertile 0 0");
            Assert.Contains("Tile 4,0 (rock): fertile ground", output);
            Assert.Contains("Tile 0,0 (grass): fertile ground", output);
            // Splitting on a phrase and subtracting one counts its occurrences: the module is
            // built twice, but Harmony patches are applied only once.
            Assert.Equal(2, output.Split("AllTerrainTreePlanting: constructed").Length - 1);
            Assert.Equal(1, output.Split("Harmony patches applied").Length - 1);
        }
    }
}
