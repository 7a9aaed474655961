/*
 * Registers the mod's types with the save system. Warehouse takes local id 1 under this definer's
 * base id, and the dictionary from towns to warehouses gets a container definition so that the
 * behaviour's SyncData can store it.
 */
using System.Collections.Generic;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;
using TaleWorlds.SaveSystem;

namespace WarehouseMod
{
    public class WarehouseSaveableTypeDefiner : SaveableTypeDefiner
    {
        public WarehouseSaveableTypeDefiner()
            : base(70000100)
        {
        }

        protected override void DefineClassTypes()
        {
            base.AddClassDefinition(typeof(Warehouse), 1);
        }

        protected override void DefineContainerDefinitions()
        {
            ConstructContainerDefinition(typeof(Dictionary<Town, Warehouse>));
        }
    }
}
