/*
 * Subclass of the default battle reward model in which each override passes its arguments,
 * including the optional StatExplainer, straight to the base implementation. Relation gain,
 * renown, influence, victory morale, gold lost after defeat and looted items are therefore
 * computed exactly as by default. SubModule.OnGameStart registers it for campaign games, so a
 * change to any one of these rewards means editing only that override's body.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;

namespace Dashboard.GameModel

{
    internal class CustomBattleRewardModel : DefaultBattleRewardModel
    {
        //个人关系
        public override int GetPlayerGainedRelationAmount(MapEvent mapEvent, Hero hero)
        {
            // Returns the base amount unchanged for the given map event and hero.
            return base.GetPlayerGainedRelationAmount(mapEvent, hero);
        }

        //荣耀
        public override float CalculateRenownGain(PartyBase party, float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return base.CalculateRenownGain(party, renownValueOfBattle, contributionShare, explanation);
        }

        //影响力
        public override float CalculateInfluenceGain(PartyBase party, float influenceValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return base.CalculateInfluenceGain(party, influenceValueOfBattle, contributionShare, explanation);
        }

        //属下部队士气
        public override float CalculateMoraleGainVictory(float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return base.CalculateMoraleGainVictory(renownValueOfBattle, contributionShare, explanation);
        }

        public override int CalculateGoldLossAfterDefeat(Hero partyLeaderHero)
        {
            return base.CalculateGoldLossAfterDefeat(partyLeaderHero);
        }

        //战利品
        public override EquipmentElement GetLootedItemFromTroop(CharacterObject character, float targetValue)
        {
            return base.GetLootedItemFromTroop(character, targetValue);
        }
    }
}
