using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace Dashboard.GameModel

{
    /// <summary>
    /// Each override returns the base value unchanged, which leaves one place per reward to adjust
    /// relation, renown, influence, morale, gold loss and loot.
    /// </summary>
    internal class CustomBattleRewardModel : DefaultBattleRewardModel
    {
        //个人关系
        public override int GetPlayerGainedRelationAmount(MapEvent mapEvent, Hero hero)
        {
            int playerGainedRelationAmount = base.GetPlayerGainedRelationAmount(mapEvent, hero);
            return playerGainedRelationAmount;
        }

        //荣耀
        public override float CalculateRenownGain(PartyBase party, float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            float renownGain = base.CalculateRenownGain(party, renownValueOfBattle, contributionShare, explanation);
            return renownGain;
        }

        //影响力
        public override float CalculateInfluenceGain(PartyBase party, float influenceValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            float influenceGain = base.CalculateInfluenceGain(party, influenceValueOfBattle, contributionShare, explanation);
            return influenceGain;
        }

        //属下部队士气
        public override float CalculateMoraleGainVictory(float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            float moraleGain = base.CalculateMoraleGainVictory(renownValueOfBattle, contributionShare, explanation);
            return moraleGain;
        }

        /// <summary>
        /// Gold lost by a party leader after a defeat.
        /// </summary>
        public override int CalculateGoldLossAfterDefeat(Hero partyLeaderHero)
        {
            int goldLoss = base.CalculateGoldLossAfterDefeat(partyLeaderHero);
            return goldLoss;
        }

        //战利品
        public override EquipmentElement GetLootedItemFromTroop(CharacterObject character, float targetValue)
        {
            EquipmentElement equipmentElement = base.GetLootedItemFromTroop(character, targetValue);
            return equipmentElement;
        }
    }
}
