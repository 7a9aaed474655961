/*
 * Loads as a game submodule and, on load, applies the assembly's Harmony patches to the game.
 */
using HarmonyLib;

using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;

namespace AttributePerLevel
{

	class AttributePerLevelMain : MBSubModuleBase
	{
		protected override void OnSubModuleLoad()
		{
			base.OnSubModuleLoad();
			// PatchAll scans this assembly for classes marked HarmonyPatch, such as the postfix in
			// Patches.
			new Harmony("harmonyPatch").PatchAll();
		}
	}

}
