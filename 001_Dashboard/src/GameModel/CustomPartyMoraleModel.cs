/*
 * Gives every mobile party a fixed effective morale of 100; the base calculation still runs with
 * the explanation argument, but its result is discarded.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Party;
using TaleWorlds.Core;
using TaleWorlds.Library;
using static TaleWorlds.Core.ItemObject;

namespace Dashboard.GameModel
{
    internal class CustomPartyMoraleModel : DefaultPartyMoraleModel
    {
        public override float GetEffectivePartyMorale(MobileParty mobileParty, StatExplainer explanation = null)
        {
            base.GetEffectivePartyMorale(mobileParty, explanation);
            return 100f;
        }
    }
}
