using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace WarehouseMod
{
    /// <summary>
    /// Save id must stay stable and unique across saves, or existing saves cannot load warehouses.
    /// </summary>
    [SaveableClass(70000200)]
    class Warehouse : MBObjectBase
    {
        /// <summary>
        /// New warehouses feed workshop inputs but do not receive outputs until toggled.
        /// </summary>
        public Warehouse(Town town)
        {
            Town = town;
            Wares = new ItemRoster();
            UseForInput = true;
            UseForOutput = false;
        }

        /// <summary>
        /// Property ids are part of the save format; changing them loses stored data.
        /// </summary>
        [SaveableProperty(10)]
        public ItemRoster Wares { get; set; }

        [SaveableProperty(20)]
        public Town Town { get; set; }

        [SaveableProperty(30)]
        public bool UseForInput { get; set; }

        [SaveableProperty(40)]
        public bool UseForOutput { get; set; }

        /// <summary>
        /// Only the first roster entry per category is counted, so other items of the same category
        /// are skipped.
        /// </summary>
        public int GetInputStock(WorkshopType type)
        {
            int count = 0;

            // A category listed by several productions is counted once per listing, e.g. 5 wool in
            // two productions reports 10.
            foreach (WorkshopType.Production production in type.Productions)
            {
                foreach ((ItemCategory, int) input in production.Inputs)
                {
                    ItemCategory category = input.Item1;
                    int index = this.Wares.FindIndex(x => (x.ItemCategory == category));

                    if (index != -1)
                    {
                        count += this.Wares[index].Amount;
                    }
                }
            }

            return count;
        }

        public int GetOutputStock(WorkshopType type)
        {
            int count = 0;

            foreach (WorkshopType.Production production in type.Productions)
            {
                foreach ((ItemCategory, int) output in production.Outputs)
                {
                    ItemCategory category = output.Item1;
                    int index = this.Wares.FindIndex(x => (x.ItemCategory == category));

                    if (index != -1)
                    {
                        count += this.Wares[index].Amount;
                    }
                }
            }

            return count;
        }
    }
}
