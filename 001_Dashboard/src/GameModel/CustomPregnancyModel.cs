/*
 * Keeps the default pregnancy model except that maternal mortality in labor is always zero.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;

namespace Dashboard.GameModel
{
    internal class CustomPregnancyModel : DefaultPregnancyModel
    {
        public override float MaternalMortalityProbabilityInLabor => 0f;
    }
}
