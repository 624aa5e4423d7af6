/*
 * Builds the status summaries for this view model: midweek meeting parts with nobody assigned and
 * assignees who are away, checked once for the COBE rules and once per school for the LMMO rules;
 * missing publisher reports for each active person; and congregation field service reports not yet
 * submitted. Each method first clears its bound properties. It then walks the collections of
 * JWSchedulerDataObject and counts every problem it finds. Only the first six problems go into
 * numbered Date/Display slots (or navigation objects), and a seventh problem appends "..." to slot
 * six. A summary text joins the full count with a label from ProgramUI.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    partial class MeViewModel : ObservableObject
    {
        /// <summary>
        /// Fills the CLMCOBE properties. For each meeting from the last six days onward, and for
        /// each part type that COBEMustSchedule requires, a part with no assigned person counts as
        /// not scheduled. A part whose assigned person IsAway on the meeting day counts as an away
        /// conflict. The two counters run independently, so one meeting can add to both across
        /// different parts.
        /// </summary>
        void SetCLMCOBEStatus()
        {
            // Every slot is reset before the scan because later code only assigns the slots it
            // reaches. Without the reset, a run that finds two problems would still show slots
            // three to six from an earlier run that found more. DateTime.MinValue and "" mark an
            // unused slot.
            CLMCOBEPartsNotScheduledText = "";
            CLMCOBEPart6NotScheduledDate = CLMCOBEPart5NotScheduledDate = CLMCOBEPart4NotScheduledDate = CLMCOBEPart3NotScheduledDate = CLMCOBEPart2NotScheduledDate = CLMCOBEPart1NotScheduledDate = DateTime.MinValue;
            CLMCOBEPart5NotScheduledDisplay = CLMCOBEPart6NotScheduledDisplay = CLMCOBEPart4NotScheduledDisplay = CLMCOBEPart3NotScheduledDisplay = CLMCOBEPart2NotScheduledDisplay = CLMCOBEPart1NotScheduledDisplay = ""; 
            // Counts all unscheduled parts, not just the six that get slots, so the summary text
            // shows the true total.
            int partsNotScheduled = 0;
            CLMCOBEAwayConflictsText = "";
            CLMCOBEAwayPeriodConflict6Date = CLMCOBEAwayPeriodConflict5Date = CLMCOBEAwayPeriodConflict4Date = CLMCOBEAwayPeriodConflict3Date = CLMCOBEAwayPeriodConflict2Date = CLMCOBEAwayPeriodConflict1Date = DateTime.MinValue;
            CLMCOBEAwayPeriodConflict5Display = CLMCOBEAwayPeriodConflict6Display = CLMCOBEAwayPeriodConflict4Display = CLMCOBEAwayPeriodConflict3Display = CLMCOBEAwayPeriodConflict2Display = CLMCOBEAwayPeriodConflict1Display = "";
            int awayConflicts = 0;

            // The cutoff is six days before the current moment, not the start of a day, so
            // meetings dated within the past six days still appear. Ordering by date fills slot
            // one with the earliest problem.
            foreach (Meeting meeting in JWSchedulerDataObject.MeetingsCongregationLanguage.Where(x => x.Date > DateTime.Now.AddDays(-6)).OrderBy(x => x.Date))
            {
                // Every PartTypes value is tried in enum order. COBEMustSchedule alone decides
                // which part types apply to this meeting.
                foreach (PartTypes partType in Enum.GetValues(typeof(PartTypes)))
                {
                    if (COBEMustSchedule(partType, meeting))
                    {
                        // A matching row with PersonID 0 or below is treated the same as no row,
                        // so the part counts as unscheduled. If several rows match, only the first
                        // is checked for an away conflict.
                        CLMAssignment a = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == meeting.Date && x.PartType == partType && x.PersonID > 0);
                        if (a == null)
                        {
                            partsNotScheduled++;
                            // The counter value picks the slot. Slot one gets no separator, and
                            // slots two to six start with ", ", so concatenating the Display
                            // strings gives a comma-separated list.
                            if (partsNotScheduled == 1)
                            {
                                // The same meeting date can fill several slots when more than one
                                // of its parts is unscheduled.
                                CLMCOBEPart1NotScheduledDate = meeting.Date;
                                CLMCOBEPart1NotScheduledDisplay = meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 2)
                            {
                                CLMCOBEPart2NotScheduledDate = meeting.Date;
                                CLMCOBEPart2NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 3)
                            {
                                CLMCOBEPart3NotScheduledDate = meeting.Date;
                                CLMCOBEPart3NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 4)
                            {
                                CLMCOBEPart4NotScheduledDate = meeting.Date;
                                CLMCOBEPart4NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 5)
                            {
                                CLMCOBEPart5NotScheduledDate = meeting.Date;
                                CLMCOBEPart5NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 6)
                            {
                                CLMCOBEPart6NotScheduledDate = meeting.Date;
                                CLMCOBEPart6NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                            else if (partsNotScheduled == 7)
                            {
                                // Only the seventh problem appends the ellipsis, once. Problems
                                // after that still raise the count but change no slot. For
                                // example, nine unscheduled parts show six dates, then "...", and
                                // a total of 9.
                                CLMCOBEPart6NotScheduledDisplay += "...";
                            }
                        }
                        else
                        {
                            // The assignment is keyed on meeting.Date, but the away check and the
                            // displayed text use the date and time from this helper. The Date slot
                            // still stores meeting.Date.
                            DateTime meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(meeting.Date, JWSchedulerDataObject);
                            // The IsAway key is the congregation ID and the person ID joined by
                            // "-". An assigned part only counts here when that person is away on
                            // the converted meeting date.
                            if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + a.PersonID, meetingDate) )
                            {
                                awayConflicts++;
                                if (awayConflicts == 1)
                                {
                                    CLMCOBEAwayPeriodConflict1Date = meeting.Date;
                                    // Away-conflict text shows the converted meeting date followed
                                    // by the person's display name, so a reader can see who is
                                    // affected.
                                    CLMCOBEAwayPeriodConflict1Display = meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 2)
                                {
                                    CLMCOBEAwayPeriodConflict2Date = meeting.Date;
                                    CLMCOBEAwayPeriodConflict2Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 3)
                                {
                                    CLMCOBEAwayPeriodConflict3Date = meeting.Date;
                                    CLMCOBEAwayPeriodConflict3Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 4)
                                {
                                    CLMCOBEAwayPeriodConflict4Date = meeting.Date;
                                    CLMCOBEAwayPeriodConflict4Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 5)
                                {
                                    CLMCOBEAwayPeriodConflict5Date = meeting.Date;
                                    CLMCOBEAwayPeriodConflict5Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 6)
                                {
                                    CLMCOBEAwayPeriodConflict6Date = meeting.Date;
                                    CLMCOBEAwayPeriodConflict6Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                }
                                else if (awayConflicts == 7)
                                {
                                    // Same overflow rule as the unscheduled list: the seventh
                                    // conflict adds "..." to slot six, and later conflicts only
                                    // raise the count.
                                    CLMCOBEAwayPeriodConflict6Display += "...";
                                }
                            }
                        }
                    }
                }
            }

            // With zero problems the summary text keeps the "" set at the start.
            if (partsNotScheduled > 0)
            {
                CLMCOBEPartsNotScheduledText = partsNotScheduled.ToString() + " " + JWSchedulerDataObject.ProgramUI.PartsNotScheduled;
            }
            if (awayConflicts > 0)
            {
                CLMCOBEAwayConflictsText = awayConflicts.ToString() + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts;
            }
        }

        /// <summary>
        /// Does the same work as SetCLMCOBEStatus for the CLMLMMO properties, with one difference:
        /// each meeting is checked once per school. LMMOMustSchedule gets the school number, and
        /// the assignment lookup must match that school too. The same part type in school one and
        /// school two therefore counts as two separate parts.
        /// </summary>
        void SetCLMLMMOStatus()
        {
            // Resets every CLMLMMO slot for the same reason as in the COBE method: only reached
            // slots are written later.
            CLMLMMOPartsNotScheduledText = "";
            CLMLMMOPart6NotScheduledDate = CLMLMMOPart5NotScheduledDate = CLMLMMOPart4NotScheduledDate = CLMLMMOPart3NotScheduledDate = CLMLMMOPart2NotScheduledDate = CLMLMMOPart1NotScheduledDate = DateTime.MinValue;
            CLMLMMOPart5NotScheduledDisplay = CLMLMMOPart6NotScheduledDisplay = CLMLMMOPart4NotScheduledDisplay = CLMLMMOPart3NotScheduledDisplay = CLMLMMOPart2NotScheduledDisplay = CLMLMMOPart1NotScheduledDisplay = "";
            int partsNotScheduled = 0;
            CLMLMMOAwayConflictsText = "";
            CLMLMMOAwayPeriodConflict6Date = CLMLMMOAwayPeriodConflict5Date = CLMLMMOAwayPeriodConflict4Date = CLMLMMOAwayPeriodConflict3Date = CLMLMMOAwayPeriodConflict2Date = CLMLMMOAwayPeriodConflict1Date = DateTime.MinValue;
            CLMLMMOAwayPeriodConflict5Display = CLMLMMOAwayPeriodConflict6Display = CLMLMMOAwayPeriodConflict4Display = CLMLMMOAwayPeriodConflict3Display = CLMLMMOAwayPeriodConflict2Display = CLMLMMOAwayPeriodConflict1Display = "";
            int awayConflicts = 0;

            // Same six-day cutoff and date ordering as the COBE scan, so both lists cover the same
            // meetings.
            foreach (Meeting meeting in JWSchedulerDataObject.MeetingsCongregationLanguage.Where(x => x.Date > DateTime.Now.AddDays(-6)).OrderBy(x => x.Date))
            {
                // Schools are numbered from 1 up to Congregation.UsualSchools. With a value of 0
                // or less the inner loops never run, so nothing counts for the LMMO rules.
                for (int school = 1; school <= JWSchedulerDataObject.Congregation.UsualSchools; school++)
                {
                    foreach (PartTypes partType in Enum.GetValues(typeof(PartTypes)))
                    {
                        if (LMMOMustSchedule(partType, meeting, school))
                        {
                            // The School condition keeps an assignment in one school from covering
                            // the same part in another school.
                            CLMAssignment a = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == meeting.Date && x.PartType == partType && x.PersonID > 0 && x.School == school);
                            if (a == null)
                            {
                                partsNotScheduled++;
                                // The slots fill in order of meeting, then school, then part type.
                                // Slot one has no leading ", ".
                                if (partsNotScheduled == 1)
                                {
                                    CLMLMMOPart1NotScheduledDate = meeting.Date;
                                    CLMLMMOPart1NotScheduledDisplay = meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 2)
                                {
                                    CLMLMMOPart2NotScheduledDate = meeting.Date;
                                    CLMLMMOPart2NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 3)
                                {
                                    CLMLMMOPart3NotScheduledDate = meeting.Date;
                                    CLMLMMOPart3NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 4)
                                {
                                    CLMLMMOPart4NotScheduledDate = meeting.Date;
                                    CLMLMMOPart4NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 5)
                                {
                                    CLMLMMOPart5NotScheduledDate = meeting.Date;
                                    CLMLMMOPart5NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 6)
                                {
                                    CLMLMMOPart6NotScheduledDate = meeting.Date;
                                    CLMLMMOPart6NotScheduledDisplay = ", " + meeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                                }
                                else if (partsNotScheduled == 7)
                                {
                                        // The seventh unscheduled part adds "..." after slot six,
                                        // and later ones only raise the count.
                                        CLMLMMOPart6NotScheduledDisplay += "...";
                                }
                            }
                            else
                            {
                                DateTime meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(meeting.Date, JWSchedulerDataObject);
                                // Uses the same congregation-and-person key and the same converted
                                // meeting date as the COBE away check.
                                if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + a.PersonID, meetingDate))
                                {
                                    awayConflicts++;
                                    if (awayConflicts == 1)
                                    {
                                        CLMLMMOAwayPeriodConflict1Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict1Display = meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 2)
                                    {
                                        CLMLMMOAwayPeriodConflict2Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict2Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 3)
                                    {
                                        CLMLMMOAwayPeriodConflict3Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict3Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 4)
                                    {
                                        CLMLMMOAwayPeriodConflict4Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict4Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 5)
                                    {
                                        CLMLMMOAwayPeriodConflict5Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict5Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 6)
                                    {
                                        CLMLMMOAwayPeriodConflict6Date = meeting.Date;
                                        CLMLMMOAwayPeriodConflict6Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(a.PersonID, false);
                                    }
                                    else if (awayConflicts == 7)
                                    {
                                        // The seventh away conflict adds "..." to slot six.
                                        CLMLMMOAwayPeriodConflict6Display += "...";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // As in the COBE method, the summary stays "" when nothing was found.
            if (partsNotScheduled > 0)
            {
                CLMLMMOPartsNotScheduledText = partsNotScheduled.ToString() + " " + JWSchedulerDataObject.ProgramUI.PartsNotScheduled;
            }
            if (awayConflicts > 0)
            {
                CLMLMMOAwayConflictsText = awayConflicts.ToString() + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts;
            }
        }

        /// <summary>
        /// Counts missing publisher reports for each active person, using GetMissingReports. The
        /// first six people with gaps each get a navigation object and a display line. Unlike the
        /// other summaries, SecretaryMissingReportsDisplay is always set, so it reads as a count of
        /// 0 when nothing is missing.
        /// </summary>
        void SetSecretaryReportsMissing()
        {
            // reportsMissing totals reports across all people, while usersWithReportsMissing
            // counts people and picks their slot.
            int reportsMissing = 0;
            int usersWithReportsMissing = 0;
            // The navigation slots reset to null and their display lines to "", so a shorter run
            // leaves no stale people behind.
            SecretaryMissingReportPerson6 = SecretaryMissingReportPerson5 = SecretaryMissingReportPerson4 = SecretaryMissingReportPerson3 = SecretaryMissingReportPerson2 = SecretaryMissingReportPerson1 = null;
            SecretaryMissingReportPerson5Display = SecretaryMissingReportPerson6Display = SecretaryMissingReportPerson4Display = SecretaryMissingReportPerson3Display = SecretaryMissingReportPerson2Display = SecretaryMissingReportPerson1Display = "";
            SecretaryMissingReportsDisplay = "";
            // This is the first day of the current month at midnight, taken from DateTime.Now. For
            // example, a call on the 17th gives the 1st of that month. It is passed unchanged to
            // GetMissingReports.
            DateTime lastMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            foreach (Person person in JWSchedulerDataObject.PersonsListActive)
            {
                // The list and its order come entirely from GetMissingReports. This method only
                // counts its entries, shows up to three, and takes the first one for navigation.
                List<PublisherReport> missingPublisherReportsPerson = GetMissingReports(person, lastMonth);
                reportsMissing += missingPublisherReportsPerson.Count;
                if (missingPublisherReportsPerson.Count > 0)
                {
                    usersWithReportsMissing++;
                    // The line starts with the person's display name and a space. The report
                    // months are added after it.
                    string missingReportLine = person.DisplayName + " ";
                    // At most three months are listed, each as a fixed "yyyy-MM" string followed
                    // by ", ".
                    foreach (PublisherReport publisherReport in missingPublisherReportsPerson.Take(3))
                    {
                        missingReportLine += publisherReport.Date.ToString("yyyy-MM") + ", ";
                    }
                    // Removes the trailing ", " left by the last month. At least one month is
                    // always present here, because this block only runs when the list is not
                    // empty.
                    missingReportLine = missingReportLine.TrimEnd(' ', ',');
                    // With more than three reports the line ends in "...; ", otherwise in ";". So
                    // four missing reports show three months followed by "...; ".
                    if (missingPublisherReportsPerson.Count > 3)
                        missingReportLine += "...; ";
                    else
                        missingReportLine += ";";

                    if (usersWithReportsMissing == 1)
                    {
                        // The navigation object stores the person's ID and the date of the first
                        // missing report returned, which the view can use to open that person's
                        // record.
                        SecretaryMissingReportPerson1 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson1Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 2)
                    {
                        SecretaryMissingReportPerson2 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson2Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 3)
                    {
                        SecretaryMissingReportPerson3 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson3Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 4)
                    {
                        SecretaryMissingReportPerson4 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson4Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 5)
                    {
                        SecretaryMissingReportPerson5 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson5Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 6)
                    {
                        SecretaryMissingReportPerson6 = new NavigatePublisherRecordViewObject() { ReportMissingPerson = person.PersonID, ReportMissingDate = missingPublisherReportsPerson.First().Date };
                        SecretaryMissingReportPerson6Display = missingReportLine;
                    }
                    else if (usersWithReportsMissing == 7)
                    {
                        // A seventh person adds "..." to slot six. The counts still include every
                        // later person.
                        SecretaryMissingReportPerson6Display += "...";
                    }
                }
            }
            // The total uses ProgramUI.SPACECHAR as its separator, while the other summaries use a
            // literal space.
            SecretaryMissingReportsDisplay = reportsMissing.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.MissingReports;
        }

        /// <summary>
        /// Lists congregation field service reports that are not marked Submitted. It only looks at
        /// the twelve months before the current one, and fills up to six month slots plus an
        /// overflow marker.
        /// </summary>
        void SetCongregationFieldServiceReportsStatus()
        {
            // Clears the summary and all six Display/Date slots, so months already submitted since
            // the last run disappear from the list.
            CongregationFieldServiceReportsNotSubmittedDisplay = "";
            int congFSRNotSubmitted = 0;
            CongregationFieldServiceReportNotSubmitted6Display = CongregationFieldServiceReportNotSubmitted5Display = CongregationFieldServiceReportNotSubmitted4Display = CongregationFieldServiceReportNotSubmitted3Display = CongregationFieldServiceReportNotSubmitted2Display = CongregationFieldServiceReportNotSubmitted1Display = "";
            CongregationFieldServiceReportNotSubmitted6Date = CongregationFieldServiceReportNotSubmitted5Date = CongregationFieldServiceReportNotSubmitted4Date = CongregationFieldServiceReportNotSubmitted3Date = CongregationFieldServiceReportNotSubmitted2Date = CongregationFieldServiceReportNotSubmitted1Date = DateTime.MinValue;
            // The first day of the current month is the anchor for both ends of the window.
            DateTime thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            // The window runs from twelve months before the current month up to, but not
            // including, the current month. Called in month five, it covers month five of the
            // previous year through month four of this year. There is no OrderBy, so slots follow
            // the order of CongregationFieldServiceReports.
            foreach (CongregationFieldServiceReport cfsr_view in JWSchedulerDataObject.CongregationFieldServiceReports.Where(
                x => x.Date.Date >= thisMonth.AddMonths(-12).Date
                && x.Date < thisMonth.Date
                && !x.Submitted))
            {
                congFSRNotSubmitted++;
                // Same slot pattern as the other methods: slot one has no separator, and slots two
                // to six start with ", ".
                if (congFSRNotSubmitted == 1)
                {
                    // Months are shown as a fixed "yyyy-MM", not in the ShortDateFormat setting,
                    // and the full report date is kept in the matching Date slot.
                    CongregationFieldServiceReportNotSubmitted1Display = cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted1Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 2)
                {
                    CongregationFieldServiceReportNotSubmitted2Display = ", " + cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted2Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 3)
                {
                    CongregationFieldServiceReportNotSubmitted3Display = ", " + cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted3Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 4)
                {
                    CongregationFieldServiceReportNotSubmitted4Display = ", " + cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted4Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 5)
                {
                    CongregationFieldServiceReportNotSubmitted5Display = ", " + cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted5Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 6)
                {
                    CongregationFieldServiceReportNotSubmitted6Display = ", " + cfsr_view.Date.ToString("yyyy-MM");
                    CongregationFieldServiceReportNotSubmitted6Date = cfsr_view.Date;
                }
                else if (congFSRNotSubmitted == 7)
                {
                    // The seventh unsubmitted report adds "..." to slot six. Any further reports
                    // are only counted.
                    CongregationFieldServiceReportNotSubmitted6Display += "...";
                }
            }

            // As with the midweek checks, the summary stays "" when every report in the window is
            // submitted.
            if (congFSRNotSubmitted > 0)
            {
                CongregationFieldServiceReportsNotSubmittedDisplay = congFSRNotSubmitted.ToString() + " " + JWSchedulerDataObject.ProgramUI.CongregationFieldServiceReportsNotYetSubmitted;
            }
        }
    }
}
