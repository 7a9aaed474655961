/*
 * Entry point of the mod: it logs lifecycle events as on-screen messages and hooks its features
 * into the game. Before the first screen it adds the dashboard global layer; on game start it
 * registers the custom campaign models and applies the Harmony patches; on a new campaign it turns
 * qualifying clans into kingdoms of their own. Each application tick it checks Left Alt with 1, 2
 * or 3 to print armies, the ten richest heroes, or kingdoms ranked by their wars.
 */
using HarmonyLib;
using System.Linq;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.Actions;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Engine.Screens;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;
using Dashboard.GameModel;

namespace Dashboard
{
    public class SubModule : MBSubModuleBase
    {
        public override void OnCampaignStart(Game game, object starterObject)
        {
            // Each event override here except OnApplicationTick first shows its event name as a
            // message and then calls the base method.
            InformationManager.DisplayMessage(new InformationMessage("Event::OnCampaignStart"));
            base.OnCampaignStart(game, starterObject);
        }
        public override void OnMissionBehaviourInitialize(Mission mission)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnMissionBehaviourInitialize"));
            base.OnMissionBehaviourInitialize(mission);
        }
        protected override void OnBeforeInitialModuleScreenSetAsRoot()
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnBeforeInitialModuleScreenSetAsRoot"));
            base.OnBeforeInitialModuleScreenSetAsRoot();
            ScreenManager.AddGlobalLayer(new CustomGlobalLayer(), true);
        }
        protected override void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnGameStart"));
            base.OnGameStart(game, gameStarterObject);
            // The cast gives null for a non-campaign starter, but the result is used only inside
            // the Campaign check below.
            CampaignGameStarter campaignGameStarter = gameStarterObject as CampaignGameStarter;
            if (game.GameType is Campaign)
            {
                // Registered only for campaign games; each model derives from the default model it
                // stands in for.
                campaignGameStarter.AddModel(new CustomMarriageModel());
                campaignGameStarter.AddModel(new CustomPregnancyModel());
                campaignGameStarter.AddModel(new CustomBattleRewardModel());
                campaignGameStarter.AddModel(new CustomPartyMoraleModel());
            }
            // PatchAll applies every Harmony patch class in this assembly, so the patches are
            // active only after the first game start; a later game start patches nothing twice.
            Harmony harmony = new Harmony("lorleTro");
            if (!Harmony.HasAnyPatches("lorleTro"))
                harmony.PatchAll();
        }
        public override void BeginGameStart(Game game)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::BeginGameStart"));
            base.BeginGameStart(game);
        }
        public override void OnGameLoaded(Game game, object initializerObject)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnGameLoaded"));
            base.OnGameLoaded(game, initializerObject);
        }
        public override void OnGameInitializationFinished(Game game)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnGameInitializationFinished"));
            base.OnGameInitializationFinished(game);
        }
        /// <summary>
        /// 新游戏建立完成
        /// </summary>
        public override void OnNewGameCreated(Game game, object initializerObject)
        {
            InformationManager.DisplayMessage(new InformationMessage("Event::OnNewGameCreated"));
            base.OnNewGameCreated(game, initializerObject);
            // Runs over every clan of the new campaign, right after the base setup.
            foreach (Clan clan in Campaign.Current.Clans)
            {
                bool hasTown = false;
                // hasTown records whether any of the clan's fortifications is a town rather than a
                // castle.
                foreach (Town town in clan.Fortifications)
                {
                    if (town.IsTown)
                    {
                        hasTown = true;
                        break;
                    }
                }
                // A clan qualifies when it holds a town, has at least two fortifications and its
                // leader is not its kingdom's leader; e.g. one town and one castle under another
                // ruler qualifies, two castles do not.
                if (hasTown && clan.Fortifications.Count >= 2 && !clan.Leader.Equals(clan.Kingdom.Leader))
                {
                    Kingdom kingdom = MBObjectManager.Instance.CreateObject<Kingdom>();
                    // The new kingdom takes the clan's name, informal name, culture, colors and
                    // initial position, with a banner seeded by the deterministic hash of the
                    // leader's string id.
                    kingdom.InitializeKingdom(clan.GetName(), clan.InformalName, clan.Culture,
                        Banner.CreateRandomClanBanner(clan.Leader.StringId.GetDeterministicHashCode()),
                        clan.Color, clan.Color2, clan.InitialPosition);
                    // The clan joins first, then becomes the ruling clan, and only then is the
                    // kingdom registered with the object manager.
                    ChangeKingdomAction.ApplyByJoinToKingdom(clan, kingdom, true);
                    kingdom.RulingClan = clan;
                    MBObjectManager.Instance.RegisterObject(kingdom);
                }
            }

        }
        protected override void OnApplicationTick(float dt)
        {
            base.OnApplicationTick(dt);
            // Hotkeys are read only while a game exists; Left Alt must be held while a digit is
            // pressed, and the else-if chain checks 1, then 2, then 3.
            if (Game.Current != null)
            {
                if (Input.IsKeyDown(InputKey.LeftAlt))
                {
                    if (Input.IsKeyPressed(InputKey.D1))
                    {
                        // Alt+1 lists each army of every kingdom as its name, total men in
                        // parentheses and the leader party's behavior text.
                        foreach (Kingdom k in Kingdom.All)
                            foreach (Army a in k.Armies)
                                InformationManager.DisplayMessage(new InformationMessage(a.Name.ToString() + "(" + a.TotalManCount.ToString() + ")：" + TaleWorlds.CampaignSystem.ViewModelCollection.CampaignUIHelper.GetMobilePartyBehaviorText(a.LeaderParty)));
                    }
                    else if (Input.IsKeyPressed(InputKey.D2))
                    {
                        // Alt+2 sorts all heroes by gold, richest first, and prints ten: step
                        // reaches 10 after the tenth message, which exceeds 9 and breaks the loop.
                        var lords = Hero.All.OrderByDescending(h => h.Gold);
                        int step = 0;
                        foreach (Hero h in lords)
                        {
                            InformationManager.DisplayMessage(new InformationMessage(h.Name.ToString() + "：" + h.Gold.ToString()));
                            if (++step > 9)
                                break;
                        }
                    }
                    else if (Input.IsKeyPressed(InputKey.D3))
                    {

                        // Alt+3 ranks kingdoms by how many stances are at war with a Faction2 that
                        // is not a bandit faction, most first; the same count is computed again
                        // for each printed line.
                        var kingdoms = Kingdom.All.OrderByDescending(king => king.Stances.Where(sl => sl.IsAtWar && !sl.Faction2.IsBanditFaction).Count());
                        foreach (Kingdom kingdom in kingdoms)
                        {
                            InformationManager.DisplayMessage(new InformationMessage(kingdom.Name.ToString() + "：" + kingdom.Stances.Where(sl => sl.IsAtWar && !sl.Faction2.IsBanditFaction).Count().ToString()));
                        }
                    }
                }
            }
        }
    }
}
