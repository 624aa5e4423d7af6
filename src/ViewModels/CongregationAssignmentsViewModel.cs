using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using MicroMvvm;
using Spire.Doc;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// Holds no state or commands yet, and the only constructor takes no arguments.
    /// </summary>
    public class CongregationAssignmentsViewModel : ObservableObject
    {

	    #region ==================================================

		public CongregationAssignmentsViewModel()
		{

		}

        #endregion
    }
}
