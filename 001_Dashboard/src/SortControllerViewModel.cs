/*
 * Empty view model used as the type of CustomViewModel.SortController.
 */
using TaleWorlds.Library;

namespace Dashboard
{
    internal class SortControllerViewModel : ViewModel
    {
        public SortControllerViewModel()
        {
        }
    }
}
