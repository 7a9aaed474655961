/*
 * A Harmony prefix on WorkshopsCampaignBehavior.ProduceOutput. For workshops the main hero owns in
 * a town whose warehouse has output use on, it adds the produced items to the warehouse and skips
 * the original method. Every other case returns true and falls through to the original.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.Core;

namespace WarehouseMod
{
    [HarmonyPatch(typeof(WorkshopsCampaignBehavior), "ProduceOutput")]
    class WarehouseProduceOutput_Patch
    {
        public static bool Prefix(ItemObject outputItem, Town town, Workshop workshop, int count, bool doNotEffectCapital)
        {
            // Check if we own the workshop
            if (workshop.Owner != Hero.MainHero)
            {
                return true;
            }

            // A town seen here for the first time gets a warehouse with output use off, so this
            // call falls through.
            Warehouse warehouse = CampaignBehavior.WarehouseCampaignBehavior.GetTownWarehouse(town);

            // Are we using the warehouse for output production?
            if (!warehouse.UseForOutput)
            {
                return true;
            }

            // Adds count units of the produced item; returning false skips the original method for
            // this output.
            warehouse.Wares.AddToCounts(outputItem, count);

            return false;
        }
    }
}
