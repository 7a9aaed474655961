using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;

namespace Dashboard.GameModel
{
    internal class CustomMarriageModel : DefaultMarriageModel
    {
        public override bool IsCoupleSuitableForMarriage(Hero firstHero, Hero secondHero)
        {
            // At least one of the pair must not lead their clan, so two clan leaders can never
            // marry each other.
            return (firstHero.Clan.Leader != firstHero || secondHero.Clan.Leader != secondHero)
                && IsSuitableForMarriage(firstHero) && IsSuitableForMarriage(secondHero);
        }

        public override bool IsSuitableForMarriage(Hero maidenOrSuitor)
        {
            // Only unmarried nobles who are neither notables nor templates qualify, and only where
            // the default rules (alive, of age) hold.
            if (!(maidenOrSuitor.Spouse == null && !maidenOrSuitor.IsNotable && maidenOrSuitor.IsNoble) || maidenOrSuitor.IsTemplate)
            {
                return false;
            }
            return base.IsSuitableForMarriage(maidenOrSuitor);
        }
    }
}
