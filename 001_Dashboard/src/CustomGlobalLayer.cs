/*
 * Builds a global screen layer that shows the "Dashboard" Gauntlet movie bound to a new
 * CustomViewModel, takes input focus and restricts input; SubModule adds it once before the
 * initial module screen.
 */
using TaleWorlds.CampaignSystem;
using TaleWorlds.Engine.GauntletUI;
using TaleWorlds.Engine.Screens;
using TaleWorlds.InputSystem;
using static TaleWorlds.Engine.Screens.ScreenBase;

namespace Dashboard
{
    internal class CustomGlobalLayer : GlobalLayer
    {
        public CustomGlobalLayer()
        {
            Layer = new GauntletLayer(200, "GauntletLayer");
            Layer.Input.RegisterHotKeyCategory(HotKeyManager.GetCategory("GenericPanelGameKeyCategory"));
            (Layer as GauntletLayer).LoadMovie("Dashboard", new CustomViewModel());
            Layer.IsFocusLayer = true;
            Layer.InputRestrictions.SetInputRestrictions(true);
        }

        protected override void OnTick(float dt)
        {
            base.OnTick(dt);
        }
    }
}
