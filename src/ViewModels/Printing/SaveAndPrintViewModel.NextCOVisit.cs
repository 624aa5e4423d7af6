/*
 * Sets NextCOVisit to a circuit overseer event from the congregation events.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Linq;

namespace JW_Scheduler.ViewModels.Printing
{
	partial class SaveAndPrintViewModel : ObservableObject
	{
		private void SetNextCOVisit()
		{
			// Takes the first match in collection order, which need not be the earliest; it keeps
			// events dated up to seven days ago and yields default if none matches.
			NextCOVisit = JWSchedulerDataObject.CongregationEvents.FirstOrDefault(x =>
				x.StartDate != null
				&& ((DateTime)x.StartDate).Date >= DateTime.Now.AddDays(-7).Date
				&& x.Type == EventTypes.CircuitOverseer);

		}

	}
}
