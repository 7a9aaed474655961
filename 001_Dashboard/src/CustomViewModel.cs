/*
 * Backs the "Dashboard" movie with kingdom text properties, a sort controller and a name-sort
 * command. RefreshValues, called by the constructor, fills only KingdomNameText from the localized
 * "str_kingdom" text, so the other text properties stay null unless something sets them.
 * KingdomNameText and SortController raise change notifications for the bound UI; the other text
 * setters only store the value.
 */
using TaleWorlds.Core;
using TaleWorlds.Localization;
using TaleWorlds.Library;
using TaleWorlds.ObjectSystem;
using TaleWorlds.CampaignSystem;

namespace Dashboard
{
    internal class CustomViewModel : TaleWorlds.Library.ViewModel
    {
        //界面文本变量
        private string kingdomNameText;
        private string kingdomLeaderNameText;
        private string kingdomClanCountText;
        private string kingdomMercenaryCountText;
        private string kingdomNeutralCountText;
        private string kingdomAlliedCountText;
        private string kingdomWarCountText;

        /// <summary>
        /// Not created in this class; it stays null until the SortController setter receives an
        /// instance.
        /// </summary>
        private SortControllerViewModel _sortControllerViewModel;//排序控制器

        public CustomViewModel()
        {
            RefreshValues();
        }

        public override void OnFinalize()
        {
            base.OnFinalize();
            // Shows a message when the view model is torn down, which makes its lifetime visible
            // in game.
            InformationManager.DisplayMessage(new InformationMessage("CustomViewModel::OnFinalize"));
        }

        public SortControllerViewModel SortController
        {
            get
            {
                return this._sortControllerViewModel;
            }
            set
            {
                // Reference comparison: assigning the same instance again raises no notification.
                if (value != this._sortControllerViewModel)
                {
                    this._sortControllerViewModel = value;
                    base.OnPropertyChanged("SortController");
                }
            }
        }
        //界面文本
        public string KingdomNameText
        {
            get
            {
                return this.kingdomNameText;
            }
            set
            {
                // Strings compare by value, so setting equal text again does not notify the UI.
                if (value != this.kingdomNameText)
                {
                    this.kingdomNameText = value;
                    base.OnPropertyChanged("KingdomNameText");
                }
            }
        }
        public string KingdomLeaderNameText
        { 
            get => kingdomLeaderNameText; 
            set => kingdomLeaderNameText = value; 
        }
        public string KingdomClanCountText
        {
            get => kingdomClanCountText;
            set => kingdomClanCountText = value;
        }
        public string KingdomMercenaryCountText
        {
            get => kingdomMercenaryCountText; 
            set => kingdomMercenaryCountText = value; 
        }
        public string KingdomNeutralCountText
        {
            get => kingdomNeutralCountText;
            set => kingdomNeutralCountText = value;
        }
        public string KingdomAlliedCountText
        {
            get => kingdomAlliedCountText;
            set => kingdomAlliedCountText = value;
        }
        public string KingdomWarCountText
        {
            get => kingdomWarCountText;
            set => kingdomWarCountText = value;
        }

        public override void RefreshValues()
        {
            base.RefreshValues();
            // Looks up the "str_kingdom" text each time RefreshValues runs, so each refresh takes
            // the text as it is localized at that moment.
            KingdomNameText = GameTexts.FindText("str_kingdom").ToString();
        }
        //排序按钮1交互函数
        public void ExecuteSortByName()
        {
            // Only reports the call as a message; no items are sorted.
            InformationManager.DisplayMessage(new InformationMessage("CustomViewModel::ExecuteSortByName"));
        }

        public bool IsNameSelected
        {
            get
            {
                // Fixed getter; the empty setter ignores what the UI assigns, so this always reads
                // true.
                return true;
            }
            set
            {

            }
        }
  
        public int NameState
        {
            get
            {
                // Always 0, whatever is assigned.
                return 0;
            }
            set
            {

            }
        }
    }
}
