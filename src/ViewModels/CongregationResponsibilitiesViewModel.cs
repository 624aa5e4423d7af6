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
    /// Holds no state or commands yet; it only carries the data object of the congregation
    /// responsibilities screen.
    /// </summary>
    public class CongregationResponsibilitiesViewModel : ObservableObject
    {

	    #region ==================================================

		public CongregationResponsibilitiesViewModel(JWSchedulerDataObject jwSchedulerDataObject)
		{
			JWSchedulerDataObject = jwSchedulerDataObject;
		}

		public JWSchedulerDataObject JWSchedulerDataObject { get; }

        #endregion
    }
}
