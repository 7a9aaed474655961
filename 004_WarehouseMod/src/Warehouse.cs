/*
 * A saveable store for each town: an item roster plus two flags that decide whether the player's
 * workshops there draw inputs from it and send outputs to it. The two stock methods sum roster
 * amounts over the categories that a workshop type's productions consume or produce. The saveable
 * ids tie saved data to these members.
 */
using System.Collections.Generic;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace WarehouseMod
{
    [SaveableClass(70000200)]
    class Warehouse : MBObjectBase
    {
        /// <summary>
        /// A new warehouse starts empty, with input use on and output use off.
        /// </summary>
        public Warehouse(Town town)
        {
            Town = town;
            Wares = new ItemRoster();
            UseForInput = true;
            UseForOutput = false;
        }

        /// <summary>
        /// These ids identify each property in saved data, so changing or reusing them stops
        /// existing saves from mapping back.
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
        /// Every roster entry of a category is counted, once however many productions list it.
        /// </summary>
        public int GetInputStock(WorkshopType type)
        {
            int count = 0;
            // Example: if two productions both list category A and the roster holds 5 and 3 of two
            // A items, the total is 8, not 16.
            HashSet<ItemCategory> counted = new HashSet<ItemCategory>();

            foreach (WorkshopType.Production production in type.Productions)
            {
                foreach ((ItemCategory, int) input in production.Inputs)
                {
                    ItemCategory category = input.Item1;

                    if (counted.Add(category))
                    {
                        // Every roster entry whose item has this category is added, even when the
                        // items differ.
                        count += this.Wares.Where(x => x.Item.ItemCategory == category).Sum(x => x.Amount);
                    }
                }
            }

            return count;
        }

        public int GetOutputStock(WorkshopType type)
        {
            int count = 0;
            // Works the same way as GetInputStock, but over the productions' output categories.
            HashSet<ItemCategory> counted = new HashSet<ItemCategory>();

            foreach (WorkshopType.Production production in type.Productions)
            {
                foreach ((ItemCategory, int) output in production.Outputs)
                {
                    ItemCategory category = output.Item1;

                    if (counted.Add(category))
                    {
                        count += this.Wares.Where(x => x.Item.ItemCategory == category).Sum(x => x.Amount);
                    }
                }
            }

            return count;
        }
    }
}
