/*
 * Declares an internal class with no state, commands or base class; its only member is an empty
 * parameterless constructor.
 */
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using System.Windows;
using System.Windows.Controls;


namespace JW_Scheduler.ViewModels
{
    internal class MembersSpiritualViewModel
    {
        #region ==================================================

		public MembersSpiritualViewModel()
		{

		}

        #endregion
    }
}
