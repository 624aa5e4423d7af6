/*
 * Builds the status summaries for the Me page from the shared data on JWSchedulerDataObject. It
 * covers people without a field service group, groups lacking an overseer or assistant, weeks with
 * no field service meeting, meetings whose conductor or assigned person is away, overdue
 * territories, open literature requests, and missing publisher reports in the user's own group.
 * Each setter first resets its own properties, then scans the data and fills up to six numbered
 * slots (a navigation value plus a display fragment) and a count line built from localized
 * ProgramUI text. The setters share no working state, so they can run in any order and be rerun to
 * refresh.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.MeViews;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using MicroMvvm;
using Exception = System.Exception;
using JW_Scheduler.UI_Objects;
using System.Windows;
using JW_Scheduler.Views;
using System.Windows.Documents;
using Newtonsoft.Json;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    /// <summary>
    /// ViewModel for the "Me" page.
    /// </summary>
    partial class MeViewModel : ObservableObject
    {
		#region Actions

		#region Setters

		#region Field Service Groups

		/// <summary>
		/// Checks two things on every run: which people lack a valid group, and which groups lack
		/// leadership. Each result is written to six slot pairs plus a count summary, so a view can
		/// join the Display fragments in slot order into one list.
		/// </summary>
		private void SetFieldServiceGroupsStatus()
        {
            // Every slot is cleared first, so stale names from an earlier run never survive when
            // there are now fewer matches; an unused slot stays null with empty text.
            PublishersNotAssignedGroupDisplay = "";
            NotAssignedGroupPerson6 = NotAssignedGroupPerson5 = NotAssignedGroupPerson4 = NotAssignedGroupPerson3 = NotAssignedGroupPerson2 = NotAssignedGroupPerson1 = null;
            NotAssignedGroupPerson5Display = NotAssignedGroupPerson6Display = NotAssignedGroupPerson4Display = NotAssignedGroupPerson3Display = NotAssignedGroupPerson2Display = NotAssignedGroupPerson1Display = "";

            FieldServiceGroupsMissingOverseerAssistantDisplay = "";
            FieldServiceGroupMissingOverseerAssistant6 = FieldServiceGroupMissingOverseerAssistant5 = FieldServiceGroupMissingOverseerAssistant4 = FieldServiceGroupMissingOverseerAssistant3 = FieldServiceGroupMissingOverseerAssistant2 = FieldServiceGroupMissingOverseerAssistant1 = null;
            FieldServiceGroupMissingOverseerAssistant5Display = FieldServiceGroupMissingOverseerAssistant6Display = FieldServiceGroupMissingOverseerAssistant4Display = FieldServiceGroupMissingOverseerAssistant3Display = FieldServiceGroupMissingOverseerAssistant2Display = FieldServiceGroupMissingOverseerAssistant1Display = "";

            // Both counters keep increasing past six, so the summary reports the true total even
            // though only six entries get a slot.
            int notAssignedGroupCount = 0;
            int missingOverseerAssistantCount = 0;

            // Only people whose Privilege is not No are checked; everyone else in PersonsListHere
            // is ignored for this warning.
            foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege != Privilege.No))
            {
                // A person counts as unassigned when the group ID is zero or negative, or when it
                // points to an ID that no longer matches any group in FieldServiceGroups.
                if (person.FieldServiceGroupID <= 0 || !JWSchedulerDataObject.FieldServiceGroups.Any(x => x.ID == person.FieldServiceGroupID))
                {
                    notAssignedGroupCount++;
                    // The first match gets no leading separator, so joining slot 1 to slot 6 gives
                    // "A, B, C" with no leading comma.
                    if (notAssignedGroupCount == 1)
                    {
                        NotAssignedGroupPerson1 = person;
                        NotAssignedGroupPerson1Display = person.DisplayName;
                    }
                    else if (notAssignedGroupCount == 2)
                    {
                        NotAssignedGroupPerson2 = person;
                        // Slots two to six start with ", " so a view can simply join the fragments
                        // in order.
                        NotAssignedGroupPerson2Display = ", " + person.DisplayName;
                    }
                    else if (notAssignedGroupCount == 3)
                    {
                        NotAssignedGroupPerson3 = person;
                        NotAssignedGroupPerson3Display = ", " + person.DisplayName;
                    }
                    else if (notAssignedGroupCount == 4)
                    {
                        NotAssignedGroupPerson4 = person;
                        NotAssignedGroupPerson4Display = ", " + person.DisplayName;
                    }
                    else if (notAssignedGroupCount == 5)
                    {
                        NotAssignedGroupPerson5 = person;
                        NotAssignedGroupPerson5Display = ", " + person.DisplayName;
                    }
                    else if (notAssignedGroupCount == 6)
                    {
                        NotAssignedGroupPerson6 = person;
                        NotAssignedGroupPerson6Display = ", " + person.DisplayName;
                    }
                    else if(notAssignedGroupCount == 7)
                    {
                        // The seventh match has no slot of its own; it only appends "..." to slot
                        // six's text to show that the list continues. From the eighth match on,
                        // only the counter changes.
                        NotAssignedGroupPerson6Display += "...";
                    }
                }
            }

            // Each group is checked against everyone in PersonsListHere, without the privilege
            // filter used in the loop above.
            foreach (FieldServiceGroup group in JWSchedulerDataObject.FieldServiceGroups)
            {
                // A group is flagged if either role is absent: it has nobody marked Overseer or
                // Servant, or it has nobody marked Assistant. For example, a group with an
                // Overseer but no Assistant is still counted.
                if (!JWSchedulerDataObject.PersonsListHere.Any(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant))
                    || !JWSchedulerDataObject.PersonsListHere.Any(x => x.FieldServiceGroupID == group.ID &&  x.GroupResponsibility == GroupResponsibilities.Assistant))
                {
                    missingOverseerAssistantCount++;
                    if (missingOverseerAssistantCount == 1)
                    {
                        FieldServiceGroupMissingOverseerAssistant1 = group;
                        FieldServiceGroupMissingOverseerAssistant1Display = group.Name;
                    }
                    else if (missingOverseerAssistantCount == 2)
                    {
                        FieldServiceGroupMissingOverseerAssistant2 = group;
                        FieldServiceGroupMissingOverseerAssistant2Display = ", " + group.Name;
                    }
                    else if (missingOverseerAssistantCount == 3)
                    {
                        FieldServiceGroupMissingOverseerAssistant3 = group;
                        FieldServiceGroupMissingOverseerAssistant3Display = ", " + group.Name;
                    }
                    else if (missingOverseerAssistantCount == 4)
                    {
                        FieldServiceGroupMissingOverseerAssistant4 = group;
                        FieldServiceGroupMissingOverseerAssistant4Display = ", " + group.Name;
                    }
                    else if (missingOverseerAssistantCount == 5)
                    {
                        FieldServiceGroupMissingOverseerAssistant5 = group;
                        FieldServiceGroupMissingOverseerAssistant5Display = ", " + group.Name;
                    }
                    else if (missingOverseerAssistantCount == 6)
                    {
                        FieldServiceGroupMissingOverseerAssistant6 = group;
                        FieldServiceGroupMissingOverseerAssistant6Display = ", " + group.Name;
                    }
                    else if (missingOverseerAssistantCount == 7)
                    {
                        // As with people, a seventh flagged group only adds "..." to slot six,
                        // while the counter goes on counting.
                        FieldServiceGroupMissingOverseerAssistant6Display += "...";
                    }
                }
            }
           
            // When the count is zero the summary stays empty, so nothing is shown for a clean
            // result.
            if (notAssignedGroupCount > 0)
            {
                // The count comes first, then the localized label, e.g. 3 unassigned people gives
                // "3 " followed by the PersonsNotAssignedGroup text.
                PublishersNotAssignedGroupDisplay = notAssignedGroupCount + " " + JWSchedulerDataObject.ProgramUI.PersonsNotAssignedGroup;
            }

            if (missingOverseerAssistantCount > 0)
            {
                FieldServiceGroupsMissingOverseerAssistantDisplay = missingOverseerAssistantCount + " " + JWSchedulerDataObject.ProgramUI.FieldServiceGroupsMissingOverseerAssistant;
            }
        }

        #endregion Field Service Groups

        #region Field Service Meetings

        /// <summary>
        /// Walks week by week over the next FieldServiceNotScheduledPeriod weeks. It records weeks
        /// that have no field service meeting, and meetings whose conductor or custom-assignment
        /// person is away on that date, each list in six slots plus a count.
        /// </summary>
        private void SetFieldServiceScheduleStatus()
        {
            // The Date slots are reset to default(DateTime), which is the empty value for an
            // unused slot, just as the Display texts are reset to "".
            FieldServiceNotScheduledDisplay = FieldServiceScheduledDisplay = "";
            FieldServiceNotScheduled6Date = FieldServiceNotScheduled5Date = FieldServiceNotScheduled4Date = FieldServiceNotScheduled3Date = FieldServiceNotScheduled2Date = FieldServiceNotScheduled1Date = new DateTime();
            FieldServiceNotScheduled5Display = FieldServiceNotScheduled6Display = FieldServiceNotScheduled4Display = FieldServiceNotScheduled3Display = FieldServiceNotScheduled2Display = FieldServiceNotScheduled1Display =  "";

            int notScheduledCount = 0;
			FieldServiceAwayConflictsDisplay = "";
			FieldServiceAwayConflicts6Date = FieldServiceAwayConflicts5Date = FieldServiceAwayConflicts4Date = FieldServiceAwayConflicts3Date = FieldServiceAwayConflicts2Date = FieldServiceAwayConflicts1Date = new DateTime();
			FieldServiceAwayConflicts5Display = FieldServiceAwayConflicts6Display = FieldServiceAwayConflicts4Display = FieldServiceAwayConflicts3Display = FieldServiceAwayConflicts2Display = FieldServiceAwayConflicts1Display = "";
			int awayConflictsCount = 0;
            // Now is read once, so every week window in this run is measured from the same
            // instant.
            DateTime now = System.DateTime.Now;

			// Start From an extra Week in the past in case of flex week schedule
			DateTime nextDate = HelperMethods.GetNextWeekday(now.AddDays(-6), DayOfWeek.Monday);
            // The loop covers FieldServiceNotScheduledPeriod steps of seven days; with a period of
            // 4 it checks 4 weeks from nextDate. A period of zero or less runs no step, so both
            // counts stay 0.
            for (DateTime date = nextDate; date < nextDate.AddDays(JWSchedulerDataObject.Settings.FieldServiceNotScheduledPeriod * 7); date = date.AddDays(7))
            {
                // A meeting belongs to a week when its calendar date falls in the half-open range
                // [date, date + 7 days); time of day is dropped so late meetings on the last day
                // still count.
                IEnumerable<FieldServiceMeeting> meetings = JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date >= date.Date && x.Date.Date < date.AddDays(7).Date);
                // A week with no matching meeting is reported as not scheduled.
                if (meetings.Count() == 0)
                {
                    notScheduledCount++;
                    if (notScheduledCount == 1)
                    {
                        FieldServiceNotScheduled1Date = date;
                        // The text shows the seven-day span from the week's first day to six days
                        // later, formatted with the user's DateRangeFormat and program culture.
                        FieldServiceNotScheduled1Display = HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo); 
                    }
                    else if (notScheduledCount == 2)
                    {
						FieldServiceNotScheduled2Date = date;
						FieldServiceNotScheduled2Display = ", " + HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                    else if (notScheduledCount == 3)
                    {
						FieldServiceNotScheduled3Date = date;
						FieldServiceNotScheduled3Display = ", " + HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                    else if (notScheduledCount == 4)
                    {
						FieldServiceNotScheduled4Date = date;
						FieldServiceNotScheduled4Display = ", " + HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                    else if (notScheduledCount == 5)
                    {
						FieldServiceNotScheduled5Date = date;
						FieldServiceNotScheduled5Display = ", " + HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                    else if (notScheduledCount == 6)
                    {
						FieldServiceNotScheduled6Date = date;
						FieldServiceNotScheduled6Display = ", " + HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo);
                    }
                    else if (notScheduledCount == 7)
                    {
                        // A seventh unscheduled week only appends "..." to slot six's text; later
                        // weeks just raise the count.
                        FieldServiceNotScheduled6Display += "...";
                    }
                }

                // For weeks with meetings, each meeting is checked for away conflicts; the query
                // above is run again here.
                foreach (FieldServiceMeeting meeting in meetings)
                {
                    // The away lookup key is the congregation ID and the conductor's ID joined by
                    // "-", checked against the meeting's own date.
                    if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + meeting.ConductorID, meeting.Date))
                    {
                        awayConflictsCount++;
                        if (awayConflictsCount == 1)
                        {
                            // The Date slot stores the start of the week, while the text shows the
                            // meeting's own date in ShortDateFormat and the person's display name.
                            FieldServiceAwayConflicts1Date = date;
                            FieldServiceAwayConflicts1Display = meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID);
                        }
                        else if (awayConflictsCount == 2)
                        {
                            FieldServiceAwayConflicts2Date = date;
                            FieldServiceAwayConflicts2Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID);
                        }
                        else if (awayConflictsCount == 3)
                        {
                            FieldServiceAwayConflicts3Date = date;
                            FieldServiceAwayConflicts3Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID);
                        }
                        else if (awayConflictsCount == 4)
                        {
                            FieldServiceAwayConflicts4Date = date;
                            FieldServiceAwayConflicts4Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID);
                        }
                        else if (awayConflictsCount == 5)
                        {
                            FieldServiceAwayConflicts5Date = date;
                            FieldServiceAwayConflicts5Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID);
                        }
                        else if (awayConflictsCount == 6)
                        {
                            FieldServiceAwayConflicts6Date = date;
                            FieldServiceAwayConflicts6Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.ConductorID); ;
                        }
                        else if (awayConflictsCount == 7)
                        {
							FieldServiceAwayConflicts6Display += "...";
						}
					}
	                // The custom-assignment person is checked separately with the same key format,
	                // so one meeting can add two conflicts to the count and take two slots.
	                if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + meeting.CustomAssignmentPersonID, meeting.Date))
	                {
		                awayConflictsCount++;
		                if (awayConflictsCount == 1)
		                {
			                FieldServiceAwayConflicts1Date = date;
			                FieldServiceAwayConflicts1Display = meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID);
		                }
		                else if (awayConflictsCount == 2)
		                {
			                FieldServiceAwayConflicts2Date = date;
			                FieldServiceAwayConflicts2Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID);
		                }
		                else if (awayConflictsCount == 3)
		                {
			                FieldServiceAwayConflicts3Date = date;
			                FieldServiceAwayConflicts3Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID);
		                }
		                else if (awayConflictsCount == 4)
		                {
			                FieldServiceAwayConflicts4Date = date;
			                FieldServiceAwayConflicts4Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID);
		                }
		                else if (awayConflictsCount == 5)
		                {
			                FieldServiceAwayConflicts5Date = date;
			                FieldServiceAwayConflicts5Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID);
		                }
		                else if (awayConflictsCount == 6)
		                {
			                FieldServiceAwayConflicts6Date = date;
			                FieldServiceAwayConflicts6Display = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(meeting.CustomAssignmentPersonID); ;
		                }
		                else if (awayConflictsCount == 7)
		                {
			                FieldServiceAwayConflicts6Display += "...";
		                }
	                }
                }

            }
            // Each summary is set only when its count is positive, so a view can show just the
            // warnings that apply.
            if (notScheduledCount > 0)
            {
                FieldServiceNotScheduledDisplay = notScheduledCount + " " + JWSchedulerDataObject.ProgramUI.FieldServiceNotScheduled;
            }

            if (awayConflictsCount > 0)
            {
				FieldServiceAwayConflictsDisplay = awayConflictsCount + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts;
			}

            // A positive message appears only when both checks found nothing, e.g. with a period
            // of 4 it reads AllFieldServiceScheduled followed by " (4 " and the lowercased Weeks
            // text and ")".
            if(notScheduledCount == 0 && awayConflictsCount == 0)
            {
				FieldServiceScheduledDisplay = JWSchedulerDataObject.ProgramUI.AllFieldServiceScheduled + " (" + JWSchedulerDataObject.Settings.FieldServiceNotScheduledPeriod + " " + JWSchedulerDataObject.ProgramUI.Weeks.ToLower() + ")";
			}
        }

        #endregion Field Service Meetings

        #region Territories

        /// <summary>
        /// Lists territories held longer than the congregation's TerritoriesOverduePeriod in
        /// months, filling six ID and text slots and either an overdue count or a no-overdue
        /// message.
        /// </summary>
        private void SetTerritoriesStatus()
        {
            // IDs reset to 0, which stands for an empty slot here, since territory slots hold IDs
            // rather than objects.
            NoTerritoriesOverdueDisplay = TerritoriesOverdueDisplay = "";
            TerritoriesOverdue6ID = TerritoriesOverdue5ID = TerritoriesOverdue4ID = TerritoriesOverdue3ID = TerritoriesOverdue2ID = TerritoriesOverdue1ID = 0;
            TerritoriesOverdue5Display = TerritoriesOverdue6Display = TerritoriesOverdue4Display = TerritoriesOverdue3Display = TerritoriesOverdue2Display = TerritoriesOverdue1Display = "";

            int territoriesOverdueCount = 0;
            // Territories with no DateAssigned are skipped. The rest are overdue when assigned
            // before now minus the period in months: with a 4-month period on the 15th of a month,
            // the cutoff is the 15th four months earlier, and anything assigned before that
            // counts.
            IEnumerable<Territory> territoriesOverdue = JWSchedulerDataObject.TerritoriesList
                .Where(x => x.DateAssigned.HasValue && x.DateAssigned.Value < System.DateTime.Now.AddMonths(-JWSchedulerDataObject.Congregation.TerritoriesOverduePeriod));
      
            // The query is evaluated as this loop runs, and DateTime.Now is read again for each
            // territory tested.
            foreach (Territory territory in territoriesOverdue)
            {
                territoriesOverdueCount++;
                if (territoriesOverdueCount == 1)
                {
                    TerritoriesOverdue1ID = territory.ID;
                    // The empty string before territory.Number turns the number into text for the
                    // first slot, which has no leading comma.
                    TerritoriesOverdue1Display = "" + territory.Number;
                }
                else if (territoriesOverdueCount == 2)
                {
                    TerritoriesOverdue2ID = territory.ID;
                    TerritoriesOverdue2Display = ", " + territory.Number;
                }
                else if (territoriesOverdueCount == 3)
                {
                    TerritoriesOverdue3ID = territory.ID;
                    TerritoriesOverdue3Display = ", " + territory.Number;
                }
                else if (territoriesOverdueCount == 4)
                {
                    TerritoriesOverdue4ID = territory.ID;
                    TerritoriesOverdue4Display = ", " + territory.Number;
                }
                else if (territoriesOverdueCount == 5)
                {
                    TerritoriesOverdue5ID = territory.ID;
                    TerritoriesOverdue5Display = ", " + territory.Number;
                }
                else if (territoriesOverdueCount == 6)
                {
                    TerritoriesOverdue6ID = territory.ID;
                    TerritoriesOverdue6Display = ", " + territory.Number;
                }
                else if (territoriesOverdueCount == 7)
                {
                    // Overflow works as in the other lists: the seventh territory appends "..." to
                    // slot six and the count keeps growing.
                    TerritoriesOverdue6Display += "...";
                }
            }

            // Exactly one of the two displays gets text: the overdue count, or the no-overdue
            // message.
            if (territoriesOverdueCount > 0)
            {
                TerritoriesOverdueDisplay = territoriesOverdueCount + " " + JWSchedulerDataObject.ProgramUI.TerritoriesOverdue;
            }
            else
            {
                // The no-overdue message includes the period for context, e.g.
                // NoTerritoriesOverdue followed by " (6 " and the lowercased Months text and ")"
                // for a six-month period.
                NoTerritoriesOverdueDisplay = JWSchedulerDataObject.ProgramUI.NoTerritoriesOverdue +  " (" + JWSchedulerDataObject.Congregation.TerritoriesOverduePeriod + " " + JWSchedulerDataObject.ProgramUI.Months.ToLower() + ")";
            }
        }

        #endregion Territories

        #region Literature Requests

        /// <summary>
        /// Counts literature requests in two status values and always sets both display lines,
        /// using the count text when a count is positive and the localized "none" text otherwise.
        /// </summary>
        private void SetLiteratureStatus ()
        {
            LiteratureRequestedDisplay = LiteratureWaitingToDeliverDisplay = "";
            // The counts are reset and then overwritten just below, so they always hold the result
            // of this run.
            LiteratureWaitingToDeliverCount = LiteratureRequestedCount = 0;
            // Requests with Status 0 are counted as waiting to be ordered; requests with any
            // status other than 0 or 2 are not counted in either figure.
            LiteratureRequestedCount = JWSchedulerDataObject.LiteratureRequests.Count(x => x.Status == 0);
            LiteratureWaitingToDeliverCount = JWSchedulerDataObject.LiteratureRequests.Count(x => x.Status == 2);

            // Here the label comes before the count, separated by ": ", unlike the count-first
            // summaries in the other setters.
            if (LiteratureRequestedCount > 0)
            {
                LiteratureRequestedDisplay = JWSchedulerDataObject.ProgramUI.LiteratureRequestsWaitingToBeOrdered + ": " + LiteratureRequestedCount;
            }
            else
            {
                LiteratureRequestedDisplay = JWSchedulerDataObject.ProgramUI.NoLiteratureRequestsWaitingToBeOrdered;
            }

            if (LiteratureWaitingToDeliverCount > 0)
            {
                LiteratureWaitingToDeliverDisplay = JWSchedulerDataObject.ProgramUI.LiteratureRequestsWaitingToBeDelivered + ": " + LiteratureWaitingToDeliverCount;
            }
            else
            {
                LiteratureWaitingToDeliverDisplay = JWSchedulerDataObject.ProgramUI.NoLiteratureRequestsWaitingToBeDelivered;
            }
        }

        #endregion Literature Requests

        #region Field Service Group Reports Missing

        /// <summary>
        /// Builds the missing-report summary for the current user's own field service group. It
        /// sums every missing report and lists up to six people, each with a navigation target and
        /// a short list of their missing months.
        /// </summary>
        private void SetFieldServiceGroupReportsMissing()
        {
            // The navigation slots are reset to null and their texts to "", so a person who has
            // since reported drops out on the next run.
            FieldServiceGroupMissingReportPerson6 = FieldServiceGroupMissingReportPerson5 = FieldServiceGroupMissingReportPerson4 = 
                FieldServiceGroupMissingReportPerson3 = FieldServiceGroupMissingReportPerson2 = FieldServiceGroupMissingReportPerson1 = null;
            FieldServiceGroupMissingReportPerson5Display = FieldServiceGroupMissingReportPerson6Display = FieldServiceGroupMissingReportPerson4Display =
                FieldServiceGroupMissingReportPerson3Display = FieldServiceGroupMissingReportPerson2Display = FieldServiceGroupMissingReportPerson1Display = "";

            FieldServiceGroupMissingReportsDisplay = "";
            // These are two separate totals: missingReportsSum counts reports across all people,
            // while publishersMissingReportCount counts people and chooses the slot.
            int missingReportsSum = 0;
            int publishersMissingReportCount = 0;

            // The reference date is the first day of the current month at midnight, and it is
            // passed to GetMissingReports for every person.
            DateTime currentDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // Only active people whose group ID equals Me's group ID are checked, so Me must be
            // set before this runs.
            foreach (Person person in JWSchedulerDataObject.PersonsListActive.Where(x => x.FieldServiceGroupID == Me.FieldServiceGroupID))
            {
                // Get Missing Reports
                List<PublisherReport> personMissingReport = GetMissingReports(person, currentDate);
                // Every missing report counts toward the total, even when its owner is past the
                // sixth slot.
                missingReportsSum += personMissingReport.Count;

                if (personMissingReport.Count > 0)
                {
                    publishersMissingReportCount++;
                    // Each entry starts with the display name and a space, then lists at most the
                    // first three missing months as yyyy-MM, each followed by ", ".
                    string personMissingReportDisplay = person.DisplayName + " ";
                    foreach (PublisherReport personMissingMonthReport in personMissingReport.Take(3))
                    {
                        personMissingReportDisplay += personMissingMonthReport.Date.ToString("yyyy-MM") + ", ";
                    }
                    // Trailing spaces and commas are removed together, so three months give "name
                    // yyyy-MM, yyyy-MM, yyyy-MM" with no trailing separator.
                    personMissingReportDisplay = personMissingReportDisplay.TrimEnd(new char[] { ' ', ',' });
                    // More than three missing months adds "...; " to show more exist; otherwise
                    // the entry ends with ";". Each person's text carries its own separator, so
                    // the slots need no comma prefix.
                    if (personMissingReport.Count > 3)
                    {
                        personMissingReportDisplay += "...; ";
                    }
                    else
                    {
                        personMissingReportDisplay += ";";
                    }

                    if (publishersMissingReportCount == 1)
                    {
                        // The navigation value holds the person's ID and the date of the first
                        // report in the list, so opening the entry can go straight to that month.
                        FieldServiceGroupMissingReportPerson1 = new NavigatePublisherRecordViewObject
                        { 
                            ReportMissingPerson = person.PersonID, 
                            ReportMissingDate = personMissingReport.First().Date 
                        };
                        FieldServiceGroupMissingReportPerson1Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 2)
                    {
                        FieldServiceGroupMissingReportPerson2 = new NavigatePublisherRecordViewObject
                        {
                            ReportMissingPerson = person.PersonID,
                            ReportMissingDate = personMissingReport.First().Date
                        };
                        FieldServiceGroupMissingReportPerson2Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 3)
                    {
                        FieldServiceGroupMissingReportPerson3 = new NavigatePublisherRecordViewObject
                        {
                            ReportMissingPerson = person.PersonID,
                            ReportMissingDate = personMissingReport.First().Date
                        };
                        FieldServiceGroupMissingReportPerson3Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 4)
                    {
                        FieldServiceGroupMissingReportPerson4 = new NavigatePublisherRecordViewObject
                        {
                            ReportMissingPerson = person.PersonID,
                            ReportMissingDate = personMissingReport.First().Date
                        };
                        FieldServiceGroupMissingReportPerson4Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 5)
                    {
                        FieldServiceGroupMissingReportPerson5 = new NavigatePublisherRecordViewObject
                        {
                            ReportMissingPerson = person.PersonID,
                            ReportMissingDate = personMissingReport.First().Date
                        };
                        FieldServiceGroupMissingReportPerson5Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 6)
                    {
                        FieldServiceGroupMissingReportPerson6 = new NavigatePublisherRecordViewObject
                        {
                            ReportMissingPerson = person.PersonID,
                            ReportMissingDate = personMissingReport.First().Date
                        };
                        FieldServiceGroupMissingReportPerson6Display = personMissingReportDisplay;
                    }
                    else if (publishersMissingReportCount == 7)
                    {
                        // A seventh person only appends "..." to slot six's text; further people
                        // still add to both totals.
                        FieldServiceGroupMissingReportPerson6Display += "...";
                    }
                }
            }

            // Unlike the other summaries, this one is always set, so zero missing reports shows
            // "0", the SPACECHAR and the MissingReports text.
            FieldServiceGroupMissingReportsDisplay = missingReportsSum + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.MissingReports;
        }

        #endregion Field Service Group Reports Missing

        #endregion Setters

        #endregion Actions
    }
}
