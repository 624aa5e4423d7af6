/*
 * Declares an internal class whose only member is an empty parameterless constructor, with no
 * state or commands.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Microsoft.Win32;
using System.Windows;

namespace JW_Scheduler.ViewModels
{
    internal class MembersInformationViewModel
    {
        #region ==================================================

		public MembersInformationViewModel()
		{

		}

        #endregion
    }
}
