// Stand-in for the game's default campaign models and behaviours (TaleWorlds.CampaignSystem.SandBox.*):
// plain rules of their own, so a run shows whether a module's model or patch took their place. Not the game's code.
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.Core;

namespace TaleWorlds.CampaignSystem.SandBox.GameComponents
{
    public class DefaultMarriageModel : GameModel
    {
        public virtual bool IsCoupleSuitableForMarriage(Hero firstHero, Hero secondHero)
        {
            return firstHero.Clan != secondHero.Clan && IsSuitableForMarriage(firstHero) && IsSuitableForMarriage(secondHero);
        }

        /// <summary>An unmarried noble who is alive and of age (18).</summary>
        public virtual bool IsSuitableForMarriage(Hero maidenOrSuitor)
        {
            return maidenOrSuitor.Spouse == null && maidenOrSuitor.IsNoble && maidenOrSuitor.IsAlive && maidenOrSuitor.Age >= 18;
        }
    }

    public class DefaultPregnancyModel : GameModel
    {
        public virtual float MaternalMortalityProbabilityInLabor => 0.015f;
    }

    public class DefaultCharacterDevelopmentModel : GameModel
    {
        public virtual int LevelsPerAttributePoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 4; }
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.GameComponents.Map
{
    public class DefaultMapWeatherModel : GameModel
    {
        /// <summary>The hour of the campaign's clock.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual float GetHourOfDay()
        {
            return Campaign.Current.Hour % 24f;
        }
    }

    public class DefaultBattleRewardModel : GameModel
    {
        public virtual int GetPlayerGainedRelationAmount(MapEvent mapEvent, Hero hero)
        {
            return 2;
        }

        /// <summary>
        /// The explanation is left untouched in this stub, while the game's model adds a line to it
        /// for each factor it applies.
        /// </summary>
        public virtual float CalculateRenownGain(PartyBase party, float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return renownValueOfBattle * contributionShare;
        }

        public virtual float CalculateInfluenceGain(PartyBase party, float influenceValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return influenceValueOfBattle * contributionShare;
        }

        public virtual float CalculateMoraleGainVictory(float renownValueOfBattle, float contributionShare, StatExplainer explanation = null)
        {
            return renownValueOfBattle * contributionShare / 2f;
        }

        public virtual int CalculateGoldLossAfterDefeat(Hero partyLeaderHero)
        {
            return partyLeaderHero.Gold / 10;
        }

        /// <summary>The dearest item of the world that is worth no more than the target value.</summary>
        public virtual EquipmentElement GetLootedItemFromTroop(CharacterObject character, float targetValue)
        {
            return new EquipmentElement(Campaign.Current.Items.Where(i => i.Value <= targetValue).OrderByDescending(i => i.Value).FirstOrDefault());
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.GameComponents.Party
{
    public class DefaultPartyMoraleModel : GameModel
    {
        public virtual float GetEffectivePartyMorale(MobileParty mobileParty, StatExplainer explanation = null)
        {
            return mobileParty.Morale;
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors
{
    public class GarrisonTroopsCampaignBehavior : CampaignBehaviorBase
    {
        /// <summary>A lord entering a fortification may leave troops there or take some.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnSettlementEntered(MobileParty mobileParty, Settlement settlement, Hero hero)
        {
            InformationManager.DisplayMessage(new InformationMessage("Garrison: " + mobileParty.Name + " reviews the garrison of " + settlement.Name));
        }
    }

    public class WorkshopsCampaignBehavior : CampaignBehaviorBase
    {
        /// <summary>The workshop buys one item of the input's category from the town market.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ConsumeInput(ItemCategory productionInput, Town town, Workshop workshop, bool doNotEffectCapital)
        {
            ItemRoster market = town.Owner.ItemRoster;
            int index = market.FindIndex(e => e.Item.ItemCategory == productionInput && e.Amount > 0);
            if (index < 0)
            {
                InformationManager.DisplayMessage(new InformationMessage("Market of " + town.Settlement.Name + ": no " + productionInput.StringId));
                return;
            }
            ItemObject item = market.GetItemAtIndex(index);
            market.AddToCounts(item, -1);
            int price = town.GetItemPrice(item);
            if (!doNotEffectCapital)
            {
                workshop.ChangeGold(-price);
                town.ChangeGold(price);
            }
            InformationManager.DisplayMessage(new InformationMessage("Market of " + town.Settlement.Name + ": " + workshop.WorkshopType.Name + " buys " + item.Name + " for " + price));
        }

        /// <summary>The workshop sells its products to the town market.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProduceOutput(ItemObject outputItem, Town town, Workshop workshop, int count, bool doNotEffectCapital)
        {
            town.Owner.ItemRoster.AddToCounts(outputItem, count);
            int price = town.GetItemPrice(outputItem) * count;
            if (!doNotEffectCapital)
            {
                workshop.ChangeGold(price);
                town.ChangeGold(-price);
            }
            InformationManager.DisplayMessage(new InformationMessage("Market of " + town.Settlement.Name + ": " + workshop.WorkshopType.Name + " sells " + count + " " + outputItem.Name + " for " + price));
        }
    }
}
