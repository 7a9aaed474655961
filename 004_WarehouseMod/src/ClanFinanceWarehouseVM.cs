/*
 * A clan finance row for a workshop that adds three strings to the base row: a label, and the
 * counts of the workshop type's input and output categories held in the town's warehouse.
 * ClanIncomeVM_RefreshList_Patch makes the income list build this type in place of the base
 * workshop row. Each setter raises a change notification only when its value differs.
 */
using System;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.ClanFinance;
using TaleWorlds.Localization;

namespace WarehouseMod
{
    public class ClanFinanceWarehouseVM : ClanFinanceWorkshopItemVM
    {
        public ClanFinanceWarehouseVM(Workshop workshop, Action<TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.ClanFinanceIncomeItemBaseVM> onSelection, Action onRefresh)
            : base(workshop, onSelection, onRefresh)
        {
            // Refreshing here fills the three added properties once the object has been built.
            RefreshValues();
        }

        private string _warehouseText;
        private string _inputWarehouseStock;
        private string _outputWarehouseStock;

        public override void RefreshValues()
        {
            // The lookup creates a warehouse for the town if it has none, so opening the finance
            // screen can add entries to the saved dictionary.
            Warehouse warehouse = CampaignBehavior.WarehouseCampaignBehavior.GetTownWarehouse(base.Workshop.Settlement.Town);
            base.RefreshValues();
            this.WarehouseText = new TextObject("{=warehouse_clanfinance_instock}").ToString();
            this.InputWarehouseStock = warehouse.GetInputStock(base.Workshop.WorkshopType).ToString();
            this.OutputWarehouseStock = warehouse.GetOutputStock(base.Workshop.WorkshopType).ToString();
        }

        public string WarehouseText
        {
            get => _warehouseText;
            set
            {
                // An equal string returns early, so no change notification fires.
                if (value == this._warehouseText) return;
                this._warehouseText = value;
                OnPropertyChangedWithValue(value, nameof(WarehouseText));
            }
        }

        public string InputWarehouseStock
        {
            get => _inputWarehouseStock;
            set
            {
                if (value == this._inputWarehouseStock) return;
                this._inputWarehouseStock = value;
                OnPropertyChangedWithValue(value, nameof(InputWarehouseStock));
            }
        }

        public string OutputWarehouseStock
        {
            get => _outputWarehouseStock;
            set
            {
                if (value == this._outputWarehouseStock) return;
                this._outputWarehouseStock = value;
                OnPropertyChangedWithValue(value, nameof(OutputWarehouseStock));
            }
        }
    }
}
