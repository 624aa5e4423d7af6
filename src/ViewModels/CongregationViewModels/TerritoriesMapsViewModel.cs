using System.Windows;

namespace JW_Scheduler.ViewModels.CongregationViewModels
{
    /// <summary>
    /// View model with no base class, state or members.
    /// </summary>
    internal class TerritoriesMapsViewModel
    {
        public TerritoriesMapsViewModel()
        {

        }
    }
}
