/*
 * Rewrites the IL of ClanIncomeVM.RefreshList so that each newobj of the base workshop row
 * constructor builds ClanFinanceWarehouseVM instead. This works because the derived constructor
 * takes the same parameter list. Every other instruction passes through unchanged.
 */
using HarmonyLib;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.Categories;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.ClanFinance;

namespace WarehouseMod
{
    [HarmonyPatch(typeof(ClanIncomeVM), "RefreshList")]
    class ClanIncomeVM_RefreshList_Patch
    {
        public static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructionsIn)
        {
            foreach (CodeInstruction instruction in instructionsIn)
            {
                // Only a constructor call with exactly these three parameter types is swapped; if
                // nothing matches, the method runs as before.
                if (instruction.opcode == OpCodes.Newobj && instruction.operand == (object)typeof(ClanFinanceWorkshopItemVM).GetConstructor(new Type[] { typeof(Workshop), typeof(Action<ClanFinanceIncomeItemBaseVM>), typeof(Action) }))
                {
                    instruction.operand = typeof(ClanFinanceWarehouseVM).GetConstructor(new Type[] { typeof(Workshop), typeof(Action<ClanFinanceIncomeItemBaseVM>), typeof(Action) });
                }
                yield return instruction;
            }
        }
    }
}
