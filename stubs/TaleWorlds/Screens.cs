// Stand-in for the game's screens and view models (TaleWorlds.Engine.*, SandBox.ViewModelCollection,
// TaleWorlds.CampaignSystem.ViewModelCollection): only what the modules call, plain; stubs/Host shows them
// as text. Not the game's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement;
using TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.ClanFinance;
using TaleWorlds.Core;
using TaleWorlds.InputSystem;
using TaleWorlds.Library;

namespace TaleWorlds.Engine.Screens
{
    public class ScreenBase
    {
    }

    public class InputRestrictions
    {
        /// <summary>
        /// This stub does nothing here; the game's layer applies the restriction, such as whether
        /// the mouse is shown.
        /// </summary>
        public void SetInputRestrictions(bool isMouseVisible = true)
        {
        }
    }

    public class ScreenLayer
    {
        public InputContext Input { get; } = new InputContext();
        public InputRestrictions InputRestrictions { get; } = new InputRestrictions();
        public bool IsFocusLayer { get; set; }
    }

    public class GlobalLayer
    {
        public ScreenLayer Layer { get; protected set; }

        protected virtual void OnTick(float dt)
        {
        }
    }

    public static class ScreenManager
    {
        /// <summary>The global layers on screen, which the host shows.</summary>
        public static readonly List<GlobalLayer> GlobalLayers = new List<GlobalLayer>();

        public static void AddGlobalLayer(GlobalLayer layer, bool isFocusable)
        {
            GlobalLayers.Add(layer);
        }
    }
}

namespace TaleWorlds.Engine.GauntletUI
{
    public class GauntletLayer : Screens.ScreenLayer
    {
        /// <summary>
        /// This stub ignores localOrder and categoryId; in the game, the local order places the
        /// layer among the screen's other layers.
        /// </summary>
        public GauntletLayer(int localOrder, string categoryId = "GauntletLayer")
        {
        }

        /// <summary>The loaded movies: prefabs read from a module's GUI/Prefabs, bound to a view model.</summary>
        public readonly List<(string MovieName, XDocument Prefab, ViewModel DataSource)> Movies = new List<(string, XDocument, ViewModel)>();

        public void LoadMovie(string movieName, ViewModel dataSource)
        {
            string path = ModuleFolders.All.Select(m => Path.Combine(m, "GUI", "Prefabs", movieName + ".xml")).FirstOrDefault(File.Exists);
            if (path == null)
                throw new FileNotFoundException("Movie \"" + movieName + "\" is in no loaded module's GUI/Prefabs");
            Movies.Add((movieName, XDocument.Load(path), dataSource));
        }
    }
}

namespace SandBox.ViewModelCollection.Nameplate
{
    public class PartyNameplateVM : ViewModel
    {
        public PartyNameplateVM(MobileParty party)
        {
            Party = party;
        }

        public MobileParty Party { get; }
        public string FullName { get; set; }

        /// <summary>Binds the party's name the first time; later refreshes keep what is bound.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshBinding()
        {
            if (FullName == null)
                FullName = Party.Name.ToString();
        }
    }

    public class SettlementNameplateVM : ViewModel
    {
        public SettlementNameplateVM(Settlement settlement)
        {
            Settlement = settlement;
        }

        public Settlement Settlement { get; }

        public virtual string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Settlement.Name.ToString(); }
        }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection
{
    public static class CampaignUIHelper
    {
        public static string GetMobilePartyBehaviorText(MobileParty party) => party.Behavior;
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement
{
    public class ClanFinanceIncomeItemBaseVM : ViewModel
    {
        protected ClanFinanceIncomeItemBaseVM(Action<ClanFinanceIncomeItemBaseVM> onSelection, Action onRefresh)
        {
        }

        public string Name { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.ClanFinance
{
    public class ClanFinanceWorkshopItemVM : ClanFinanceIncomeItemBaseVM
    {
        public ClanFinanceWorkshopItemVM(Workshop workshop, Action<ClanFinanceIncomeItemBaseVM> onSelection, Action onRefresh)
            : base(onSelection, onRefresh)
        {
            Workshop = workshop;
            RefreshValues();
        }

        public Workshop Workshop { get; }

        public override void RefreshValues()
        {
            base.RefreshValues();
            Name = Workshop.WorkshopType.Name + " (" + Workshop.Settlement.Name + ")";
        }
    }
}

namespace TaleWorlds.CampaignSystem.ViewModelCollection.ClanManagement.Categories
{
    public class ClanIncomeVM : ViewModel
    {
        public readonly List<ClanFinanceIncomeItemBaseVM> Incomes = new List<ClanFinanceIncomeItemBaseVM>();

        /// <summary>One income row for every workshop of the player's clan.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshList()
        {
            Incomes.Clear();
            foreach (Settlement settlement in Campaign.Current.Settlements.Where(s => s.Town != null))
                foreach (Workshop workshop in settlement.Town.Workshops.Where(w => w.Owner?.Clan == Clan.PlayerClan))
                    Incomes.Add(new ClanFinanceWorkshopItemVM(workshop, OnIncomeSelection, RefreshList));
        }

        private void OnIncomeSelection(ClanFinanceIncomeItemBaseVM income)
        {
        }
    }
}
