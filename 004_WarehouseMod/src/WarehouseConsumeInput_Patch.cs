using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;

namespace WarehouseMod
{
    [HarmonyPatch(typeof(WorkshopsCampaignBehavior), "ConsumeInput")]
    class WarehouseConsumeInput_Patch
    {
        /// <summary>
        /// Returning true runs the game's own consumption; false means this prefix handled it.
        /// </summary>
        public static bool Prefix(ItemCategory productionInput, Town town, Workshop workshop, bool doNotEffectCapital)
        {
            // Check if we own the workshop
            if (workshop.Owner != Hero.MainHero)
            {
                return true;
            }

            // Other owners' workshops return earlier, so warehouses are only created for the
            // player's towns here.
            Warehouse warehouse = CampaignBehavior.WarehouseCampaignBehavior.GetTownWarehouse(town);

            // Are we using the warehouse for input consumption?
            if (!warehouse.UseForInput)
            {
                return true;
            }

            // Check if item type exists in the inventory
            int warehouseIndex = warehouse.Wares.FindIndex(x => x.ItemCategory == productionInput);

            // Not using the item? Skip it
            if (warehouseIndex < 0)
            {
                return true;
            }

            // Items are used up, convert process to use settlement items as a fallback
            if (warehouse.Wares[warehouseIndex].Amount <= 0)
            {
                // Find the first matching item in the settlement inventory
                int settlementIndex = town.Owner.ItemRoster.FindIndex(x => x.ItemCategory == productionInput);

                // Found item?
                if (settlementIndex >= 0)
                {
                    // Now use the item
                    ItemObject item = town.Owner.ItemRoster.GetItemAtIndex(settlementIndex);

                    if (item != null)
                    {
                        town.Owner.ItemRoster.AddToCounts(item, -1);

                        // Payment is skipped before the campaign starts or when capital must stay
                        // untouched, matching the flag's meaning.
                        if (Campaign.Current.GameStarted && !doNotEffectCapital)
                        {
                            int price = town.GetItemPrice(item);
                            workshop.ChangeGold(-price);
                            town.ChangeGold(price);
                        }
                    }
                }
                else
                {
                    // Fallback to default behaviour, if nothing can be used
                    return true;
                }
            }
            else
            {
                // Otherwise, consume only from the warehouse
                ItemObject item = warehouse.Wares.GetItemAtIndex(warehouseIndex);
                // Warehouse stock is taken for free, with no gold moving between workshop and
                // town.
                warehouse.Wares.AddToCounts(item, -1);
            }

            // Skipping the original prevents consuming a second unit from the market.
            return false;
        }
    }
}
