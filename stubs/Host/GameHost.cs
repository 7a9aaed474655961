// Stand-in for the two games' programs: loads module folders the way each game does, plays the game's
// part over a small world (world.xml, terrain.txt) and prints what the game would show. Not either game's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Xml.Linq;
using Mafi;
using Mafi.Core.Mods;
using Mafi.Core.Terrain.Trees;
using SandBox.ViewModelCollection.Nameplate;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Map;
using TaleWorlds.CampaignSystem.SandBox.GameComponents.Party;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.Categories;
using TaleWorlds.Core;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.Engine.Screens;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.SaveSystem;

namespace Host;

public class GameHost
{
    private readonly List<MBSubModuleBase> _subModules = new();
    private readonly List<(ModManifest Manifest, Type Type)> _mods = new();
    private readonly Dictionary<MobileParty, PartyNameplateVM> _nameplates = new();
    private readonly string _worldPath;
    private string[] _terrain;
    private TreesManager _trees;
    private (Campaign Campaign, Game Game, MemoryDataStore Store)? _saved;

    public static int Main(string[] args)
    {
        int world = Array.IndexOf(args, "--world");
        string worldPath = world < 0 ? Path.Combine(AppContext.BaseDirectory, "world.xml") : args[world + 1];
        GameHost host;
        try
        {
            host = new GameHost(args.Where((a, i) => world < 0 || (i != world && i != world + 1)), worldPath);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
            return 1;
        }
        string line;
        while ((line = Console.ReadLine()) != null)
            host.Execute(line);
        return 0;
    }

    // Loads the modules and runs their load lifecycle up to the module screen.
    public GameHost(IEnumerable<string> moduleFolders, string worldPath)
    {
        _worldPath = worldPath;
        foreach (XElement text in XDocument.Load(worldPath).Root.Elements("Text"))
            GameTexts.Texts[(string)text.Attribute("id") + (text.Attribute("variation") == null ? "" : "." + text.Attribute("variation").Value)] = (string)text.Attribute("text");
        foreach (string folder in moduleFolders)
        {
            ModuleFolders.All.Add(folder);
            string manifest = Path.Combine(folder, "manifest.json");
            if (File.Exists(manifest))
            {
                ModManifest mod = JsonSerializer.Deserialize<ModManifest>(File.ReadAllText(manifest), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                _mods.Add((mod, Assembly.LoadFrom(Path.Combine(folder, "bin", mod.Dll)).GetType(mod.ModClass, true)));
                continue;
            }
            foreach (XElement subModule in XDocument.Load(Path.Combine(folder, "SubModule.xml")).Descendants("SubModule"))
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, "bin", subModule.Element("DLLName").Attribute("value").Value));
                _subModules.Add((MBSubModuleBase)Activator.CreateInstance(assembly.GetType(subModule.Element("SubModuleClassType").Attribute("value").Value, true), true));
                foreach (Type definer in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(SaveableTypeDefiner))))
                {
                    object instance = Activator.CreateInstance(definer, true);
                    Call(instance, "DefineClassTypes");
                    Call(instance, "DefineContainerDefinitions");
                }
            }
            string languages = Path.Combine(folder, "ModuleData", "Languages");
            // Every language file in the folder feeds one table, so when an id appears in several
            // files the last file read wins. The game loads only the strings of the chosen
            // language.
            foreach (string language in Directory.Exists(languages) ? Directory.GetFiles(languages, "*.xml") : new string[0])
                foreach (XElement text in XDocument.Load(language).Descendants("string"))
                    MBTextManager.LanguageTexts[(string)text.Attribute("id")] = (string)text.Attribute("text");
        }
        EachSubModule("OnSubModuleLoad");
        EachSubModule("OnBeforeInitialModuleScreenSetAsRoot");
        ShowMovies();
        if (_mods.Count > 0)
            StartMafiGame();
    }

    private static void Call(object target, string method, params object[] args)
    {
        try
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    private void EachSubModule(string method, params object[] args) => _subModules.ForEach(m => Call(m, method, args));

    private static void Print(string line) => Console.WriteLine(line);

    /// <summary>Runs one command; an error is printed and the game goes on.</summary>
    public void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            if (words[0] == "new" && _mods.Count > 0)
                StartMafiGame();
            else if (words[0] == "new")
                NewCampaign();
            else if (words[0] == "fertile")
            {
                int x = int.Parse(words[1]), y = int.Parse(words[2]);
                Print("Tile " + x + "," + y + " (" + (_terrain[y][x] == 'r' ? "rock" : "grass") + "): " + (_trees.IsGroundFertileAtPosition(x, y) ? "fertile ground" : "not fertile"));
            }
            else if (words[0] == "keys")
            {
                Input.Down.UnionWith(words.Skip(1).Select(Enum.Parse<InputKey>));
                EachSubModule("OnApplicationTick", 0.016f);
                Input.Down.Clear();
            }
            else if (words[0] == "click")
                Click(words[1]);
            else if (Campaign.Current == null)
                Print("No campaign: start one with new");
            else if (words[0] == "models")
                ShowModels();
            else if (words[0] == "marry")
            {
                Hero a = Campaign.Current.Heroes.First(h => h.StringId == words[1]), b = Campaign.Current.Heroes.First(h => h.StringId == words[2]);
                Print(a.Name + " and " + b.Name + (Campaign.Current.GetModel<DefaultMarriageModel>().IsCoupleSuitableForMarriage(a, b) ? ": may marry" : ": may not marry"));
            }
            else if (words[0] == "nameplates")
                ShowNameplates();
            else if (words[0] == "battle")
                Battle();
            else if (words[0] == "enter")
                Enter(Campaign.Current.Settlements.First(s => s.StringId == words[1]));
            else if (words[0] == "option")
                ChooseOption(words[1]);
            else if (words[0] == "stash" && InventoryManager.Stash == null)
                Print("No stash is open");
            else if (words[0] == "stash")
                MoveToStash(words[1] == "put", Campaign.Current.Items.First(i => i.StringId == words[2]), int.Parse(words[3]));
            else if (words[0] == "day")
                PassDay();
            else if (words[0] == "clan")
                ShowClanIncome();
            else if (words[0] == "save")
                Save();
            else if (words[0] == "load")
                Load();
            else
                Print("Unknown command: " + line);
        }
        catch (Exception e)
        {
            Print("error: " + e.Message);
        }
    }

    /// <summary>The tree-planting game starts a game: each mod is constructed and initialized.</summary>
    private void StartMafiGame()
    {
        _terrain = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "terrain.txt"));
        _trees = new TreesManager(_terrain);
        foreach ((ModManifest manifest, Type type) in _mods)
        {
            DataOnlyMod mod = (DataOnlyMod)Activator.CreateInstance(type, manifest);
            mod.RegisterPrototypes(new ProtoRegistrator());
            mod.EarlyInit(new DependencyResolver());
        }
    }

    /// <summary>A new campaign from the world file, through the game's start lifecycle.</summary>
    private void NewCampaign()
    {
        Campaign campaign = World.Load(_worldPath);
        Game game = new(campaign);
        Campaign.Current = campaign;
        Game.Current = game;
        Settlement.CurrentSettlement = null;
        InventoryManager.Stash = null;
        _nameplates.Clear();
        CampaignGameStarter starter = new(campaign);
        starter.AddGameMenu("town", "The town's streets are busy.", args => args.MenuTitle = Settlement.CurrentSettlement.Name);
        starter.AddGameMenuOption("town", "town_leave", "Leave", args => true, args => GameMenu.SwitchToMenu(null), true);
        EachSubModule("BeginGameStart", game);
        EachSubModule("OnCampaignStart", game, starter);
        EachSubModule("OnGameStart", game, starter);
        EachSubModule("OnNewGameCreated", game, starter);
        EachSubModule("OnGameInitializationFinished", game);
        campaign.SessionLaunched.Invoke(starter);
        campaign.GameStarted = true;
        Print("New campaign: " + Hero.MainHero.Name + " of " + Clan.PlayerClan.Name);
    }

    private void ShowModels()
    {
        Campaign campaign = Campaign.Current;
        Print("Map hour: " + campaign.GetModel<DefaultMapWeatherModel>().GetHourOfDay());
        Print("Maternal mortality in labor: " + campaign.GetModel<DefaultPregnancyModel>().MaternalMortalityProbabilityInLabor);
        foreach (MobileParty party in campaign.MobileParties)
            Print("Effective morale of " + party.Name + ": " + campaign.GetModel<DefaultPartyMoraleModel>().GetEffectivePartyMorale(party));
        Print("Levels per attribute point: " + campaign.GetModel<DefaultCharacterDevelopmentModel>().LevelsPerAttributePoint);
    }

    private void ShowNameplates()
    {
        foreach (MobileParty party in Campaign.Current.MobileParties)
        {
            if (!_nameplates.TryGetValue(party, out PartyNameplateVM nameplate))
                _nameplates[party] = nameplate = new PartyNameplateVM(party);
            nameplate.RefreshBinding();
            Print("Party nameplate: " + nameplate.FullName);
        }
        foreach (Settlement settlement in Campaign.Current.Settlements)
            Print("Settlement nameplate: " + new SettlementNameplateVM(settlement).Name);
    }

    /// <summary>The main party's battle: its scene, the mission, an agent's morale and the rewards.</summary>
    private void Battle()
    {
        MobileParty party = MobileParty.MainParty;
        Mission mission = new Mission { SceneName = PlayerEncounter.GetBattleSceneForMapPosition(party.Position) };
        Print("Battle scene: " + mission.SceneName);
        EachSubModule("OnMissionBehaviourInitialize", mission);
        MoraleAgentComponent morale = new();
        morale.Panic();
        morale.Retreat();
        Print("Agent panicked: " + morale.IsPanicked + ", retreated: " + morale.IsRetreating);
        DefaultBattleRewardModel rewards = Campaign.Current.GetModel<DefaultBattleRewardModel>();
        Print("Rewards from " + rewards.GetType().Name + ": relation " + rewards.GetPlayerGainedRelationAmount(new MapEvent(), party.LeaderHero)
            + ", renown " + rewards.CalculateRenownGain(party.Party, 40f, 0.5f) + ", influence " + rewards.CalculateInfluenceGain(party.Party, 20f, 0.5f)
            + ", morale " + rewards.CalculateMoraleGainVictory(40f, 0.5f) + ", gold loss on defeat " + rewards.CalculateGoldLossAfterDefeat(party.LeaderHero)
            + ", loot " + rewards.GetLootedItemFromTroop(new CharacterObject(), 35f).Item?.Name);
    }

    private void Enter(Settlement settlement)
    {
        Settlement.CurrentSettlement = settlement;
        Print("Entered " + settlement.Name);
        // Only the garrison behavior is told of the entry, through a direct call. In the game the
        // settlement-entered event reaches every behavior that listens to it.
        Campaign.Current.Behaviors.OfType<GarrisonTroopsCampaignBehavior>().First().OnSettlementEntered(MobileParty.MainParty, settlement, Hero.MainHero);
        if (settlement.IsTown)
        {
            GameMenu.SwitchToMenu("town");
            ShowMenu();
        }
    }

    private void ShowMenu()
    {
        if (Campaign.Current.CurrentMenuId == null)
            return;
        GameMenu menu = Campaign.Current.Menus[Campaign.Current.CurrentMenuId];
        MenuCallbackArgs args = new();
        menu.Init?.Invoke(args);
        Print("== " + (args.MenuTitle ?? menu.Text) + " ==");
        Print(menu.Text.ToString());
        foreach (GameMenuOption option in menu.Options.Where(IsShown))
            Print("  " + option.Id + ": " + option.Text);
    }

    private static bool IsShown(GameMenuOption option) => option.Condition == null || option.Condition(new MenuCallbackArgs());

    private void ChooseOption(string id)
    {
        GameMenuOption option = Campaign.Current.Menus[Campaign.Current.CurrentMenuId].Options.First(o => o.Id == id && IsShown(o));
        InventoryManager.Stash = null;
        option.Consequence?.Invoke(new MenuCallbackArgs());
        if (InventoryManager.Stash != null)
            Print("Stash: " + Show(InventoryManager.Stash));
        ShowMenu();
    }

    private static string Show(ItemRoster roster) => string.Join(", ", roster.Select(e => e.Item.Name + " " + e.Amount));

    private void MoveToStash(bool put, ItemObject item, int amount)
    {
        ItemRoster from = put ? MobileParty.MainParty.Party.ItemRoster : InventoryManager.Stash;
        ItemRoster to = put ? InventoryManager.Stash : MobileParty.MainParty.Party.ItemRoster;
        int index = from.FindIndex(i => i == item);
        if (index < 0 || from[index].Amount < amount)
            Print("Not enough " + item.Name);
        else
        {
            from.AddToCounts(item, -amount);
            to.AddToCounts(item, amount);
        }
        Print("Party: " + Show(MobileParty.MainParty.Party.ItemRoster));
        Print("Stash: " + Show(InventoryManager.Stash));
    }

    /// <summary>Every workshop runs its productions: one ConsumeInput per input item, one ProduceOutput per output.</summary>
    private void PassDay()
    {
        WorkshopsCampaignBehavior workshops = Campaign.Current.Behaviors.OfType<WorkshopsCampaignBehavior>().First();
        IEnumerable<Town> towns = Campaign.Current.Settlements.Where(s => s.Town != null && s.Town.Workshops.Count > 0).Select(s => s.Town).ToList();
        foreach (Town town in towns)
            foreach (Workshop workshop in town.Workshops)
                foreach (WorkshopType.Production production in workshop.WorkshopType.Productions)
                {
                    // Each production runs in full once per pass, with no progress carried across
                    // days. In the game a workshop's production advances over time at its
                    // conversion speed.
                    foreach ((ItemCategory category, int count) in production.Inputs)
                        for (int i = 0; i < count; i++)
                            workshops.ConsumeInput(category, town, workshop, false);
                    foreach ((ItemCategory category, int count) in production.Outputs)
                        workshops.ProduceOutput(Campaign.Current.Items.First(item => item.ItemCategory == category), town, workshop, count, false);
                }
        foreach (Town town in towns)
        {
            Print(town.Settlement.Name + ": gold " + town.Gold + "; market " + Show(town.Owner.ItemRoster));
            foreach (Workshop workshop in town.Workshops)
                Print("  " + workshop.WorkshopType.Name + " of " + workshop.Owner.Name + ": capital " + workshop.Capital);
        }
    }

    /// <summary>The clan screen's income rows, with every text they bind.</summary>
    private void ShowClanIncome()
    {
        ClanIncomeVM income = new();
        income.RefreshList();
        foreach (ClanFinanceIncomeItemBaseVM row in income.Incomes)
            Print(row.GetType().Name + ": " + string.Join(", ", row.GetType().GetProperties().Where(p => p.PropertyType == typeof(string)).Select(p => p.Name + " = " + p.GetValue(row))));
    }

    private void Save()
    {
        // The live campaign and game objects are kept with the synced data rather than written
        // out. A later load therefore brings back these same objects, including every change made
        // since the save. The game writes a file and rebuilds the world from it on load.
        MemoryDataStore store = new();
        Campaign.Current.Behaviors.ForEach(b => b.SyncData(store));
        _saved = (Campaign.Current, Game.Current, store);
        Print("Saved");
    }

    private void Load()
    {
        if (_saved == null)
        {
            Print("Nothing saved");
            return;
        }
        (Campaign campaign, Game game, MemoryDataStore store) = _saved.Value;
        Campaign.Current = campaign;
        Game.Current = game;
        Settlement.CurrentSettlement = null;
        store.IsLoading = true;
        campaign.Behaviors.ForEach(b => b.SyncData(store));
        store.IsLoading = false;
        // The starter argument is null, so a module cannot add models or behaviors on load, and
        // SessionLaunched is not raised. In the game, loading passes a starter and launches the
        // session as a new game does.
        EachSubModule("OnGameLoaded", game, null);
        Print("Loaded: " + Hero.MainHero.Name + " of " + Clan.PlayerClan.Name);
    }

    /// <summary>Prints every shown movie's bound texts and buttons.</summary>
    private void ShowMovies()
    {
        foreach (var movie in Movies())
        {
            Print("== Movie " + movie.MovieName + " ==");
            foreach (XAttribute attribute in movie.Prefab.Descendants().Attributes())
                if (attribute.Value.StartsWith("@"))
                    Print("  " + attribute.Value.Substring(1) + ": " + movie.DataSource.GetType().GetProperty(attribute.Value.Substring(1)).GetValue(movie.DataSource));
                else if (attribute.Name == "Command.Click")
                    Print("  [button] " + attribute.Value);
        }
    }

    private static IEnumerable<(string MovieName, XDocument Prefab, ViewModel DataSource)> Movies() => ScreenManager.GlobalLayers.Select(l => l.Layer).OfType<GauntletLayer>().SelectMany(l => l.Movies);

    private void Click(string command)
    {
        var movie = Movies().FirstOrDefault(m => m.Prefab.Descendants().Any(e => (string)e.Attribute("Command.Click") == command));
        if (movie.Prefab == null)
            Print("Nothing is bound to " + command);
        else
            Call(movie.DataSource, command);
    }
}
