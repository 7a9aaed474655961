// Stand-in for the game's campaign API (TaleWorlds.CampaignSystem): the world's objects and the campaign
// that holds them, only what the modules call, plain. stubs/Host fills it from its world file. Not the game's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TaleWorlds.CampaignSystem.ComponentInterfaces;
using TaleWorlds.CampaignSystem.GameMenus;
using TaleWorlds.CampaignSystem.Overlay;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.ObjectSystem;

namespace TaleWorlds.CampaignSystem
{
    public class Campaign : GameType
    {
        public static Campaign Current;

        public bool GameStarted;
        public float Hour;
        public Hero MainHero;
        public readonly List<Kingdom> Kingdoms = new List<Kingdom>();
        public readonly List<Clan> Clans = new List<Clan>();
        public readonly List<Hero> Heroes = new List<Hero>();
        public readonly List<Settlement> Settlements = new List<Settlement>();
        public readonly List<MobileParty> MobileParties = new List<MobileParty>();
        public readonly List<ItemObject> Items = new List<ItemObject>();
        public readonly List<GameModel> Models = new List<GameModel>();
        public readonly List<CampaignBehaviorBase> Behaviors = new List<CampaignBehaviorBase>();
        public readonly Dictionary<string, GameMenu> Menus = new Dictionary<string, GameMenu>();
        public readonly MbEvent<CampaignGameStarter> SessionLaunched = new MbEvent<CampaignGameStarter>();
        public string CurrentMenuId;

        public T GetModel<T>() where T : GameModel => Models.OfType<T>().First();
    }

    public class CultureObject : MBObjectBase
    {
    }

    public interface IFaction
    {
        bool IsBanditFaction { get; }
    }

    public class StanceLink
    {
        public IFaction Faction2;
        public bool IsAtWar;
    }

    public class Kingdom : MBObjectBase, IFaction
    {
        public static IEnumerable<Kingdom> All => Campaign.Current.Kingdoms;

        public TextObject Name;
        public Clan RulingClan;
        public Hero Leader => RulingClan?.Leader;
        public bool IsBanditFaction => false;
        public readonly List<Army> Armies = new List<Army>();
        public readonly List<StanceLink> Stances = new List<StanceLink>();

        public void InitializeKingdom(TextObject name, TextObject informalName, CultureObject culture, Banner banner, uint kingdomColor1, uint kingdomColor2, Vec2 initialPosition)
        {
            // Only the name is kept. The informal name, culture, banner, colors and position are
            // ignored, though the game's method sets them on the kingdom.
            Name = name;
        }
    }

    public class Clan : MBObjectBase, IFaction
    {
        public static Clan PlayerClan => Hero.MainHero.Clan;

        public TextObject Name;
        public TextObject InformalName;
        public CultureObject Culture;
        public Hero Leader;
        public Kingdom Kingdom;
        public bool IsBanditFaction { get; set; }
        public uint Color;
        public uint Color2;
        public Vec2 InitialPosition;
        public readonly List<Town> Fortifications = new List<Town>();

        public TextObject GetName() => Name;
    }

    public class Hero : MBObjectBase
    {
        public static IEnumerable<Hero> All => Campaign.Current.Heroes;
        public static Hero MainHero => Campaign.Current.MainHero;

        public TextObject Name;
        public Clan Clan;
        /// <summary>
        /// The culture is read from the clan, so a hero with no clan throws here. In the game a
        /// hero holds a culture of its own.
        /// </summary>
        public CultureObject Culture => Clan.Culture;
        public Hero Spouse;
        public bool IsNoble;
        public bool IsNotable;
        public bool IsTemplate;
        public bool IsAlive;
        public float Age;
        public int Gold;
    }

    public class CharacterObject : MBObjectBase
    {
    }

    public class Settlement : MBObjectBase
    {
        public static Settlement CurrentSettlement;

        public TextObject Name;
        public Clan OwnerClan;
        public Town Town;
        public Village Village;
        public bool IsTown => Town != null && Town.IsTown;
        public bool IsVillage => Village != null;

        public T GetComponent<T>() where T : class => Town as T ?? Village as T;
    }

    /// <summary>A town or a castle: a fortification with a market.</summary>
    public class Town
    {
        public Settlement Settlement;
        public bool IsTown;
        public PartyBase Owner { get; } = new PartyBase();
        public int Gold;
        public readonly List<Workshop> Workshops = new List<Workshop>();

        /// <summary>
        /// The price is always the item's base value. In the game the town's market data sets it
        /// from supply and demand.
        /// </summary>
        public int GetItemPrice(ItemObject item) => item.Value;

        public void ChangeGold(int changeAmount) => Gold += changeAmount;
    }

    public class VillageType
    {
        public ItemObject PrimaryProduction;
    }

    public class Village
    {
        public VillageType VillageType;
    }

    public class WorkshopType : MBObjectBase
    {
        public TextObject Name;
        public readonly List<Production> Productions = new List<Production>();

        public class Production
        {
            public readonly List<(ItemCategory, int)> Inputs = new List<(ItemCategory, int)>();
            public readonly List<(ItemCategory, int)> Outputs = new List<(ItemCategory, int)>();
        }
    }

    public class Workshop
    {
        public Settlement Settlement;
        public WorkshopType WorkshopType;
        public Hero Owner;
        public int Capital;

        public void ChangeGold(int changeAmount) => Capital += changeAmount;
    }

    public class PartyBase
    {
        public ItemRoster ItemRoster { get; } = new ItemRoster();
    }

    public class MobileParty : MBObjectBase
    {
        public static MobileParty MainParty => Campaign.Current.MobileParties.First(p => p.LeaderHero == Hero.MainHero);

        public TextObject Name;
        public Hero LeaderHero;
        public PartyBase Party { get; } = new PartyBase();
        public int MemberCount;
        public float Morale;
        public string Behavior;
        public Vec2 Position;
    }

    public class Army
    {
        public TextObject Name;
        public MobileParty LeaderParty;
        public readonly List<MobileParty> Parties = new List<MobileParty>();
        public int TotalManCount => Parties.Sum(p => p.MemberCount);
    }

    public class MapEvent
    {
    }

    public class StatExplainer
    {
    }

    public class CharacterDevelopmentManager
    {
    }

    public class ItemRosterElement
    {
        public ItemObject Item;
        public int Amount;
    }

    /// <summary>Items and their amounts; an entry whose amount falls to zero stays.</summary>
    public class ItemRoster : List<ItemRosterElement>
    {
        public ItemObject GetItemAtIndex(int index) => this[index].Item;

        public int FindIndex(Predicate<ItemObject> match) => FindIndex(e => match(e.Item));

        public int AddToCounts(ItemObject item, int number)
        {
            int index = FindIndex(x => x == item);
            if (index < 0)
            {
                Add(new ItemRosterElement { Item = item });
                index = Count - 1;
            }
            this[index].Amount += number;
            return index;
        }
    }

    public class MbEvent<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        /// <summary>
        /// The owner is ignored. The game keeps it so that all of an owner's listeners can be
        /// cleared together.
        /// </summary>
        public void AddNonSerializedListener(object owner, Action<T> action) => _listeners.Add(action);

        public void Invoke(T arg) => _listeners.ForEach(l => l(arg));
    }

    public static class CampaignEvents
    {
        public static MbEvent<CampaignGameStarter> OnSessionLaunchedEvent => Campaign.Current.SessionLaunched;
    }

    public interface IDataStore
    {
        bool SyncData<T>(string key, ref T data);
    }

    public abstract class CampaignBehaviorBase
    {
        /// <summary>
        /// Both methods have empty bodies here, so a behavior need not override them. In the game
        /// both are abstract.
        /// </summary>
        public virtual void RegisterEvents()
        {
        }

        public virtual void SyncData(IDataStore dataStore)
        {
        }
    }

    public class CampaignGameStarter : IGameStarter
    {
        private readonly Campaign _campaign;

        public CampaignGameStarter(Campaign campaign)
        {
            _campaign = campaign;
        }

        /// <summary>Puts the model in place of the campaign's model of the same kind.</summary>
        public void AddModel(GameModel model)
        {
            int index = _campaign.Models.FindIndex(m => GameModel.KindOf(m.GetType()) == GameModel.KindOf(model.GetType()));
            if (index < 0)
                _campaign.Models.Add(model);
            else
                _campaign.Models[index] = model;
        }

        public void AddBehavior(CampaignBehaviorBase campaignBehavior)
        {
            _campaign.Behaviors.Add(campaignBehavior);
            campaignBehavior.RegisterEvents();
        }

        public void AddGameMenu(string menuId, string menuText, GameMenu.OnInitDelegate initDelegate, GameOverlays.MenuOverlayType overlay = GameOverlays.MenuOverlayType.None)
        {
            // The overlay argument is ignored. The game shows the chosen overlay with the menu.
            _campaign.Menus[menuId] = new GameMenu(new TextObject(menuText), initDelegate);
        }

        public void AddGameMenuOption(string menuId, string optionId, string optionText, GameMenuOption.OnConditionDelegate condition, GameMenuOption.OnConsequenceDelegate consequence, bool isLeave = false, int index = -1)
        {
            List<GameMenuOption> options = _campaign.Menus[menuId].Options;
            GameMenuOption option = new GameMenuOption(optionId, new TextObject(optionText), condition, consequence);
            options.Insert(index < 0 || index > options.Count ? options.Count : index, option);
        }
    }

    public static class InventoryManager
    {
        /// <summary>The roster that the open stash screen shows, or null.</summary>
        public static ItemRoster Stash;

        /// <summary>
        /// Only the roster is recorded, so no inventory screen opens. The game opens the stash
        /// screen over it.
        /// </summary>
        public static void OpenScreenAsStash(ItemRoster stash) => Stash = stash;
    }

    public class PlayerEncounter
    {
        /// <summary>The battle scene of the terrain at a map position.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetBattleSceneForMapPosition(Vec2 mapPosition)
        {
            // The scene name comes from the coordinates alone. For example, X 3.5 and Y -2 give
            // 5.5 in absolute values, truncated to 5, so the scene is battle_terrain_f. The game
            // picks the scene from the map's terrain at that position.
            return "battle_terrain_" + (char)('a' + (int)(Math.Abs(mapPosition.X) + Math.Abs(mapPosition.Y)) % 8);
        }
    }
}

namespace TaleWorlds.CampaignSystem.ComponentInterfaces
{
    public abstract class GameModel
    {
        /// <summary>The game's own model class that a model stands in for.</summary>
        internal static Type KindOf(Type type)
        {
            while (type.Assembly != typeof(GameModel).Assembly)
                type = type.BaseType;
            return type;
        }
    }
}

namespace TaleWorlds.CampaignSystem.Actions
{
    public static class ChangeKingdomAction
    {
        public static void ApplyByJoinToKingdom(Clan clan, Kingdom newKingdom, bool showNotification = true)
        {
            // Only the clan's kingdom field changes, and no notification is shown. The game's
            // action also updates the clan's diplomacy and raises the kingdom-change event.
            clan.Kingdom = newKingdom;
        }
    }
}

namespace TaleWorlds.CampaignSystem.GameMenus
{
    public class MenuCallbackArgs
    {
        public TextObject MenuTitle;
        public GameMenuOption.LeaveType optionLeaveType;
    }

    public class GameMenu
    {
        public delegate void OnInitDelegate(MenuCallbackArgs args);

        public GameMenu(TextObject text, OnInitDelegate init)
        {
            Text = text;
            Init = init;
        }

        public TextObject Text { get; }
        public OnInitDelegate Init { get; }
        public readonly List<GameMenuOption> Options = new List<GameMenuOption>();

        public static void SwitchToMenu(string menuId) => Campaign.Current.CurrentMenuId = menuId;
    }

    public class GameMenuOption
    {
        public enum LeaveType
        {
            Default, Submenu, Trade, Craft, Leave
        }

        public delegate bool OnConditionDelegate(MenuCallbackArgs args);

        public delegate void OnConsequenceDelegate(MenuCallbackArgs args);

        public GameMenuOption(string id, TextObject text, OnConditionDelegate condition, OnConsequenceDelegate consequence)
        {
            Id = id;
            Text = text;
            Condition = condition;
            Consequence = consequence;
        }

        public string Id { get; }
        public TextObject Text { get; }
        public OnConditionDelegate Condition { get; }
        public OnConsequenceDelegate Consequence { get; }
    }
}

namespace TaleWorlds.CampaignSystem.Overlay
{
    public static class GameOverlays
    {
        public enum MenuOverlayType
        {
            None, SettlementWithBoth
        }
    }
}
