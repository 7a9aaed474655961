/*
 * Entry module. At each campaign start it applies this assembly's Harmony patches under one id and
 * adds a fresh WarehouseCampaignBehavior; non-campaign games return before either step.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.MountAndBlade;
using WarehouseMod.CampaignBehavior;

namespace WarehouseMod
{
    public class Main : MBSubModuleBase
    {
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            if (!(game.GameType is Campaign))
            {
                return;
            }

            // Patching happens once a session, however many campaigns start in it.
            if (!Harmony.HasAnyPatches("WarehouseMod.patcher"))
                new Harmony("WarehouseMod.patcher").PatchAll();

            CampaignGameStarter campaignGameStarter = (CampaignGameStarter)gameStarterObject;
            // A new behaviour at each campaign start clears the shared warehouse dictionary before
            // any save loads into it.
            campaignGameStarter.AddBehavior(new WarehouseCampaignBehavior());
        }
    }
}
