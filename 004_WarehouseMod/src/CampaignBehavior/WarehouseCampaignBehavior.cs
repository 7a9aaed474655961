/*
 * Adds a warehouse for each town to the campaign. An entry in the town menu leads to a submenu
 * where the player can open the warehouse's item roster as a stash and flip its two flags for
 * input and output use. All warehouses live in one static dictionary keyed by town: the
 * constructor clears it, SyncData saves and loads it, and GetTownWarehouse fills it on demand, so
 * any caller asking for a town gets a warehouse back. Menus are added only once the session has
 * launched, through the listener set up in RegisterEvents.
 */
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.SaveSystem;

namespace WarehouseMod.CampaignBehavior
{
    class WarehouseCampaignBehavior : TaleWorlds.CampaignSystem.CampaignBehaviorBase
    {
        /// <summary>
        /// Static storage is shared across behaviour instances; each game start begins it empty and
        /// loading a save fills it through SyncData.
        /// </summary>
        [SaveableField(1)]
        internal static Dictionary<Town, Warehouse> Warehouses = new Dictionary<Town, Warehouse>();

        public WarehouseCampaignBehavior()
        {
            // Building a behaviour replaces the shared dictionary, so warehouses from an earlier
            // campaign are dropped until SyncData loads the ones in the save.
            Warehouses = new Dictionary<Town, Warehouse>();
        }

        public override void RegisterEvents()
        {
            // The listener is not stored in the save, so each session adds the menus again from
            // this registration.
            CampaignEvents.OnSessionLaunchedEvent.AddNonSerializedListener(this, AddGameMenus);
        }

        public override void SyncData(IDataStore dataStore)
        {
            // Saved data is matched by the "Warehouses" key, so renaming it would leave the stored
            // warehouses unread.
            dataStore.SyncData("Warehouses", ref Warehouses);
        }

        // Warehouse menu
        protected void AddGameMenus(CampaignGameStarter campaignGameSystemStarter)
        {
            // Add warehouse into town menu
            campaignGameSystemStarter.AddGameMenuOption("town", "town_visitwarehouse", "{=town_visitwarehouse}", HasAnyWorkshops,
                delegate
                {
                    GameMenu.SwitchToMenu("town_warehouse");
                }, false, 6);

            // Add stash screen and options
            campaignGameSystemStarter.AddGameMenu("town_warehouse", "{=town_warehouse}", delegate (MenuCallbackArgs args)
            {
                args.MenuTitle = new TextObject("Warehouse");
            }, GameOverlays.MenuOverlayType.SettlementWithBoth);

            // TradeCondition always returns true, so the browse option is always shown.
            campaignGameSystemStarter.AddGameMenuOption("town_warehouse", "town_warehouse_browse", "{=town_warehouse_browse}", TradeCondition, TradeConsequence);
            // ProductionCondition runs for both toggle options and also sets the STASH_INPUT and
            // STASH_OUTPUT text variables from the current flags.
            campaignGameSystemStarter.AddGameMenuOption("town_warehouse", "town_warehouse_toggle_input", "{=town_warehouse_toggle_input}", ProductionCondition, ToggleInput);
            campaignGameSystemStarter.AddGameMenuOption("town_warehouse", "town_warehouse_toggle_output", "{=town_warehouse_toggle_output}", ProductionCondition, ToggleOutput);
            campaignGameSystemStarter.AddGameMenuOption("town_warehouse", "town_warehouse_back", "{=town_warehouse_back}", BackCondition,
                delegate
                {
                    GameMenu.SwitchToMenu("town");
                }, true, -1);
        }

        private static bool HasAnyWorkshops(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Submenu;
            // The entry shows only when the main hero owns at least one workshop in the current
            // town; GetComponent<Town> expects the current settlement to be a town.
            return Settlement.CurrentSettlement.GetComponent<Town>().Workshops.Any(x => x.Owner == Hero.MainHero);
        }

        private static bool TradeCondition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Trade;
            return true;
        }

        private static bool ProductionCondition(MenuCallbackArgs args)
        {
            Warehouse warehouse = GetCurrentSettlementWarehouse();
            // Each flag picks between the yes and no text keys.
            MBTextManager.SetTextVariable("STASH_INPUT", warehouse.UseForInput ? "{=town_warehouse_yes}" : "{=town_warehouse_no}");
            MBTextManager.SetTextVariable("STASH_OUTPUT", warehouse.UseForOutput ? "{=town_warehouse_yes}" : "{=town_warehouse_no}");
            args.optionLeaveType = GameMenuOption.LeaveType.Craft;
            return true;
        }

        private static bool BackCondition(MenuCallbackArgs args)
        {
            args.optionLeaveType = GameMenuOption.LeaveType.Leave;
            return true;
        }

        private static void ToggleInput(MenuCallbackArgs args)
        {
            Warehouse warehouse = GetCurrentSettlementWarehouse();
            warehouse.UseForInput = !warehouse.UseForInput;
            // Switching back to the same menu runs the conditions again, so the texts pick up the
            // flipped flag.
            GameMenu.SwitchToMenu("town_warehouse");
        }

        private static void ToggleOutput(MenuCallbackArgs args)
        {
            Warehouse warehouse = GetCurrentSettlementWarehouse();
            warehouse.UseForOutput = !warehouse.UseForOutput;
            GameMenu.SwitchToMenu("town_warehouse");
        }

        private void TradeConsequence(MenuCallbackArgs args)
        {
            // Opens the current town's warehouse roster in the stash screen, creating an empty
            // warehouse first if the town had none.
            InventoryManager.OpenScreenAsStash(GetCurrentSettlementWarehouse().Wares);
        }

        public static Warehouse GetTownWarehouse(Town town)
        {
            // The first request for a town adds a new warehouse with input use on and output use
            // off. Later requests return that same instance, so flag changes persist.
            if (Warehouses.ContainsKey(town))
            {
                return Warehouses[town];
            } else
            {
                Warehouse warehouse = new Warehouse(town);
                Warehouses.Add(town, warehouse);
                return warehouse;
            }
        }

        private static Warehouse GetCurrentSettlementWarehouse()
        {
            // This relies on the current settlement being a town; a null Town cannot be used as a
            // dictionary key.
            return GetTownWarehouse(Settlement.CurrentSettlement.Town);
        }
    }
}
