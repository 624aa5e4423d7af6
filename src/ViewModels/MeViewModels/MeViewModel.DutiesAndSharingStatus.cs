/*
 * Builds the Me page's status lines for meeting duties, cleaning duties, the next circuit overseer
 * visit and shared persons who have not connected lately. It also holds helpers that test a
 * person, a list of emergency contacts or a meeting part against congregation data. The duty
 * setters clear their bound properties, scan JWSchedulerDataObject week by week, fill up to six
 * numbered date-and-text slots, and finally write a count line or an all-scheduled line. The
 * helper methods return a list or a flag and assign no properties.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Checks each week in the period for duty types with no assigned user and for assigned
        /// users who are away, feeding two separate six-slot lists and their count lines.
        /// </summary>
        private void SetDutiesStatus()
        {
            DutiesNotScheduledDisplay = DutiesScheduledDisplay = "";
            DutiesNotScheduled1Date = DutiesNotScheduled2Date = DutiesNotScheduled3Date = DutiesNotScheduled4Date = DutiesNotScheduled5Date = DutiesNotScheduled6Date = default;
            DutiesNotScheduled1Display = DutiesNotScheduled2Display = DutiesNotScheduled3Display = DutiesNotScheduled4Display = DutiesNotScheduled5Display = DutiesNotScheduled6Display = "";
            int notScheduledCount = 0;
            DutiesAwayConflictsDisplay = "";
            DutiesAwayConflicts1Date = DutiesAwayConflicts2Date = DutiesAwayConflicts3Date = DutiesAwayConflicts4Date = DutiesAwayConflicts5Date = DutiesAwayConflicts6Date = default;
            DutiesAwayConflicts1Display = DutiesAwayConflicts2Display = DutiesAwayConflicts3Display = DutiesAwayConflicts4Display = DutiesAwayConflicts5Display = DutiesAwayConflicts6Display = "";
            int awayConflictsCount = 0;
            DateTime now = DateTime.Now;

            // As in SetFieldServiceScheduleStatus, the loop starts from GetNextWeekday six days
            // back and steps seven days for DutiesNotScheduledPeriod weeks. A period of zero or
            // less runs no weeks and leads to the all-scheduled line.
            DateTime weekStartDate = HelperMethods.GetNextWeekday(now.AddDays(-6), DayOfWeek.Monday);
            for (DateTime thisMonday = weekStartDate; thisMonday < weekStartDate.AddDays(JWSchedulerDataObject.Settings.DutiesNotScheduledPeriod * 7); thisMonday = thisMonday.AddDays(7))
            {
                // A week for which GetEventThisMidweek returns an event is skipped whole, so
                // neither its midweek nor its weekend duties are counted.
                CongregationEvent evt1 = JWSchedulerDataObject.GetEventThisMidweek(thisMonday, -2);
                if (evt1 != null) { continue; }
                // The midweek meeting date-time is used for the display text and for the away
                // check, while the slot date stays the week's Monday.
                DateTime midweekMeetingDateTime = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(thisMonday, JWSchedulerDataObject);
                // Every value of DutyTypes is visited, and DutyNeedsChecking decides which of them
                // take part.
                foreach (DutyTypes dutyType in Enum.GetValues(typeof(DutyTypes)))
                {
                    if (!DutyNeedsChecking(dutyType)) { continue; }
                    // A duty counts as scheduled only when its date falls on this Monday, its type
                    // matches and its UserID is above zero. A record with UserID 0 or below is
                    // treated as missing.
                    Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == thisMonday.Date && x.Type == dutyType && x.UserID > 0);
                    if (duty == null)
                    {
                        // The count keeps rising past seven, so the count line can exceed the six
                        // slots. For example, four weeks, three checked types and Meeting mode
                        // with every duty missing give 4 × 3 × 2 = 24, with "..." on slot 6.
                        notScheduledCount++;
                        if (notScheduledCount == 1) { DutiesNotScheduled1Date = thisMonday; DutiesNotScheduled1Display = midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 2) { DutiesNotScheduled2Date = thisMonday; DutiesNotScheduled2Display = ", " + midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 3) { DutiesNotScheduled3Date = thisMonday; DutiesNotScheduled3Display = ", " + midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 4) { DutiesNotScheduled4Date = thisMonday; DutiesNotScheduled4Display = ", " + midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 5) { DutiesNotScheduled5Date = thisMonday; DutiesNotScheduled5Display = ", " + midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 6) { DutiesNotScheduled6Date = thisMonday; DutiesNotScheduled6Display = ", " + midweekMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                        else if (notScheduledCount == 7) { DutiesNotScheduled6Display += "..."; }
                    }
                    else
                    {
                        // The away key is "<congregation ID>-<user ID>", checked at the midweek
                        // meeting date-time.
                        if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + duty.UserID, midweekMeetingDateTime))
                        {
                            awayConflictsCount++;
                            if (awayConflictsCount == 1) { DutiesAwayConflicts1Date = thisMonday; DutiesAwayConflicts1Display = midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 2) { DutiesAwayConflicts2Date = thisMonday; DutiesAwayConflicts2Display = ", " + midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 3) { DutiesAwayConflicts3Date = thisMonday; DutiesAwayConflicts3Display = ", " + midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 4) { DutiesAwayConflicts4Date = thisMonday; DutiesAwayConflicts4Display = ", " + midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 5) { DutiesAwayConflicts5Date = thisMonday; DutiesAwayConflicts5Display = ", " + midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 6) { DutiesAwayConflicts6Date = thisMonday; DutiesAwayConflicts6Display = ", " + midweekMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(duty.UserID); }
                            else if (awayConflictsCount == 7) { DutiesAwayConflicts6Display += "..."; }
                        }
                    }
                    // Only in Meeting mode is each duty type checked a second time for the weekend
                    // meeting of the same week, so one week can add two entries per type.
                    if (JWSchedulerDataObject.Congregation.DutiesAssignBy == (int)DutyAssignByPeriods.Meeting)
                    {
                        // The Saturday after this Monday gives both the weekend meeting date-time
                        // and the date that weekend duties are stored under.
                        DateTime upcomingSaturdayDate = HelperMethods.GetNextWeekday(thisMonday, DayOfWeek.Saturday);
                        DateTime weekendMeetingDateTime = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(upcomingSaturdayDate, JWSchedulerDataObject.Congregation);
                        CongregationEvent evt2 = JWSchedulerDataObject.GetEventThisWeekend(upcomingSaturdayDate, -2);
                        // This continue only moves on to the next duty type. The midweek result
                        // for the current type has already been recorded.
                        if (evt2 != null) { continue; }
                        Duty weekendDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == upcomingSaturdayDate.Date && x.Type == dutyType && x.UserID > 0);
                        if (weekendDuty == null)
                        {
                            // Weekend gaps share the same counter and slots as midweek gaps, and
                            // their slot date is still the week's Monday.
                            notScheduledCount++;
                            if (notScheduledCount == 1) { DutiesNotScheduled1Date = thisMonday; DutiesNotScheduled1Display = weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 2) { DutiesNotScheduled2Date = thisMonday; DutiesNotScheduled2Display = ", " + weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 3) { DutiesNotScheduled3Date = thisMonday; DutiesNotScheduled3Display = ", " + weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 4) { DutiesNotScheduled4Date = thisMonday; DutiesNotScheduled4Display = ", " + weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 5) { DutiesNotScheduled5Date = thisMonday; DutiesNotScheduled5Display = ", " + weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 6) { DutiesNotScheduled6Date = thisMonday; DutiesNotScheduled6Display = ", " + weekendMeetingDateTime.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                            else if (notScheduledCount == 7) { DutiesNotScheduled6Display += "..."; }
                        }
                        else
                        {
                            if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + weekendDuty.UserID, weekendMeetingDateTime))
                            {
                                awayConflictsCount++;
                                if (awayConflictsCount == 1) { DutiesAwayConflicts1Date = thisMonday; DutiesAwayConflicts1Display = weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 2) { DutiesAwayConflicts2Date = thisMonday; DutiesAwayConflicts2Display = ", " + weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 3) { DutiesAwayConflicts3Date = thisMonday; DutiesAwayConflicts3Display = ", " + weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 4) { DutiesAwayConflicts4Date = thisMonday; DutiesAwayConflicts4Display = ", " + weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 5) { DutiesAwayConflicts5Date = thisMonday; DutiesAwayConflicts5Display = ", " + weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 6) { DutiesAwayConflicts6Date = thisMonday; DutiesAwayConflicts6Display = ", " + weekendMeetingDateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " + JWSchedulerDataObject.GetPersonDisplayName(weekendDuty.UserID); }
                                else if (awayConflictsCount == 7) { DutiesAwayConflicts6Display += "..."; }
                            }
                        }
                    }
                }
            }
            // Each count line is set only when its count is above zero, and it otherwise stays as
            // cleared at the start.
            if (notScheduledCount > 0) { DutiesNotScheduledDisplay = notScheduledCount.ToString() + " " + JWSchedulerDataObject.ProgramUI.DutiesNotScheduled; }
            if (awayConflictsCount > 0) { DutiesAwayConflictsDisplay = awayConflictsCount.ToString() + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts; }
            // The all-scheduled line appears only when there are no gaps and no away conflicts,
            // and it shows the period in weeks.
            if (notScheduledCount == 0 && awayConflictsCount == 0) { DutiesScheduledDisplay = JWSchedulerDataObject.ProgramUI.AllDutiesScheduled + " (" + JWSchedulerDataObject.Settings.DutiesNotScheduledPeriod + " " + JWSchedulerDataObject.ProgramUI.Weeks.ToLower() + ")"; }
        }


        /// <summary>
        /// Counts the weeks in the period that have no cleaning duty of any cleaning type with a
        /// user assigned. Away checks are not made here.
        /// </summary>
        private void SetCleaningDutiesStatus()
        {
            CleaningDutiesNotScheduledDisplay = CleaningDutiesScheduledDisplay = "";
            CleaningDutiesNotScheduled1Date = CleaningDutiesNotScheduled2Date = CleaningDutiesNotScheduled3Date = CleaningDutiesNotScheduled4Date = CleaningDutiesNotScheduled5Date = CleaningDutiesNotScheduled6Date = default;
            CleaningDutiesNotScheduled1Display = CleaningDutiesNotScheduled2Display = CleaningDutiesNotScheduled3Display = CleaningDutiesNotScheduled4Display = CleaningDutiesNotScheduled5Display = CleaningDutiesNotScheduled6Display = "";
            int notScheduledCount = 0;
            DateTime now = DateTime.Now;
            DateTime weekStartDate = HelperMethods.GetNextWeekday(now.AddDays(-6), DayOfWeek.Monday);
            for (DateTime thisMonday = weekStartDate; thisMonday < weekStartDate.AddDays(JWSchedulerDataObject.Settings.DutiesNotScheduledPeriod * 7); thisMonday = thisMonday.AddDays(7))
            {
                CongregationEvent evt1 = JWSchedulerDataObject.GetEventThisMidweek(thisMonday, -2);
                if (evt1 != null) { continue; }
                // When the DutiesNotScheduledCleaning setting is off, every week is skipped, the
                // count stays 0 and no line is filled.
                if (!JWSchedulerDataObject.Settings.DutiesNotScheduledCleaning) { continue; }
                // Here x.Date is compared as a whole value with midnight of this Monday, so only a
                // duty stored at exactly that time matches. Any one assigned cleaning duty covers
                // the week.
                Duty cleaningDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == thisMonday.Date && HelperMethods.IsCleaningDuty(x.Type) && x.UserID > 0);
                if (cleaningDuty == null)
                {
                    notScheduledCount++;
                    // Unlike the other duties, the display text shows the Monday itself rather
                    // than a meeting date.
                    if (notScheduledCount == 1) { CleaningDutiesNotScheduled1Date = thisMonday; CleaningDutiesNotScheduled1Display = thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 2) { CleaningDutiesNotScheduled2Date = thisMonday; CleaningDutiesNotScheduled2Display = ", " + thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 3) { CleaningDutiesNotScheduled3Date = thisMonday; CleaningDutiesNotScheduled3Display = ", " + thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 4) { CleaningDutiesNotScheduled4Date = thisMonday; CleaningDutiesNotScheduled4Display = ", " + thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 5) { CleaningDutiesNotScheduled5Date = thisMonday; CleaningDutiesNotScheduled5Display = ", " + thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 6) { CleaningDutiesNotScheduled6Date = thisMonday; CleaningDutiesNotScheduled6Display = ", " + thisMonday.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat); }
                    else if (notScheduledCount == 7) { CleaningDutiesNotScheduled6Display += "..."; }
                }
            }
            // CleaningDutiesScheduledDisplay is cleared above and never set in this method, so no
            // all-scheduled text comes from here.
            if (notScheduledCount > 0) { CleaningDutiesNotScheduledDisplay = notScheduledCount.ToString() + " " + JWSchedulerDataObject.ProgramUI.CleaningDutiesNotScheduled; }
        }


        /// <summary>
        /// Finds a circuit overseer visit starting no earlier than five days ago, exposes its date,
        /// and resets the visit checklists when the visit changes.
        /// </summary>
        private void SetUpcomingCOVisitStatus()
        {
            HasUpcomingCOVisit = false;
            UpcomingCOVisitDate = default;
            // FirstOrDefault takes the first match in collection order, which is the earliest
            // visit only if CongregationEvents is kept sorted by date.
            CongregationEvent Visit = JWSchedulerDataObject.CongregationEvents.FirstOrDefault(x => x.StartDate.HasValue && x.StartDate.Value.Date >= DateTime.Now.AddDays(-5).Date && x.Type == EventTypes.CircuitOverseer);
            if (Visit != null)
            {
                UpcomingCOVisitDate = Visit.StartDate.Value;
                HasUpcomingCOVisit = true;
                // The checklist ticks are tied to one visit date. When the found date differs from
                // the one saved in Settings, the new date is saved and all checkboxes are set to
                // false. When no visit is found, Settings is left unchanged.
                if (JWSchedulerDataObject.Settings.UpcomingCOVisitDate != UpcomingCOVisitDate)
                {
                    JWSchedulerDataObject.Settings.UpcomingCOVisitDate = UpcomingCOVisitDate;
                    JWSchedulerDataObject.Settings.COVisitCOBECheckbox1 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox2 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox3 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox4 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox5 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox6 = JWSchedulerDataObject.Settings.COVisitCOBECheckbox7 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox1 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox2 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox3 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox4 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox5 = JWSchedulerDataObject.Settings.COVisitSecretaryCheckbox6 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox1 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox2 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox3 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox4 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox5 = JWSchedulerDataObject.Settings.COVisitServiceOverseerCheckbox6 = false;
                }
            }
            // The three refresh calls run whether or not a visit was found.
            RefreshCircuitOverseerVisitCOBEStatusExecute();
            RefreshCircuitOverseerVisitSecretaryStatusExecute();
            RefreshCircuitOverseerVisitServiceOverseerStatusExecute();
        }


        /// <summary>
        /// Lists shared persons whose last connection is older than
        /// SharedPersonsNotRecentlyConnectedPeriod months, as a count followed by their names in
        /// brackets.
        /// </summary>
        private void SetCongregationSharingStatus()
        {
            PersonsNotRecentlyConnectedText = "";
            string peopleNames = "";
            int peopleCount = 0;
            // The cut-off is now minus the period in months. For example, with 3 on 10 May, anyone
            // last connected before 10 February is listed.
            foreach (SharedPerson sharedPerson in JWSchedulerDataObject.SharedPersons.Where(x => x.LastConnected < DateTime.Now.AddMonths(-JWSchedulerDataObject.Settings.SharedPersonsNotRecentlyConnectedPeriod)))
            {
                peopleNames += JWSchedulerDataObject.GetPersonDisplayName(sharedPerson.ID) + ", ";
                peopleCount++;
            }
            if (peopleCount > 0)
            {
                // TrimEnd removes the trailing ", " left by the loop, so "A, B, " becomes "A, B".
                PersonsNotRecentlyConnectedText = peopleCount.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.SharedPersonsNotRecentlyConnected + " (" + peopleNames.TrimEnd(' ', ',') + ")";
            }
            // The text always passes through TrimLength, including when it is empty.
            PersonsNotRecentlyConnectedText = TrimLength(PersonsNotRecentlyConnectedText);
        }


        /// <summary>
        /// Returns the report records of one person that lie in the window before the given month
        /// and have no hours. Months that have no record at all are not returned.
        /// </summary>
        private List<PublisherReport> GetMissingReports(Person person, DateTime thisMonth)
        {
            // Persons marked DoesNotReportHere always get an empty list.
            if (person.DoesNotReportHere) { return new List<PublisherReport>(); }
            DateTime checkFromDate = thisMonth.AddMonths(-6);
            // The window normally starts six months back. For example, thisMonth 1 July gives 1
            // January, and reports from January to June are checked. A later reinstatement date
            // moves the start forward. Only when that does not apply is a later first-month date
            // used instead.
            if (person.DateReinstated != null && person.DateReinstated > checkFromDate) { checkFromDate = person.DateReinstated.Value; }
            else if (person.DateOfFirstMonth != null && person.DateOfFirstMonth > checkFromDate) { checkFromDate = person.DateOfFirstMonth.Value; }
            // The upper bound is exclusive, so the reference month itself is never reported as
            // missing.
            return JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date.Date >= checkFromDate.Date && x.Date.Date < thisMonth.Date && x.Hours == null).ToList();
        }


        /// <summary>
        /// Returns true at the first field that the settings require and the person lacks. With
        /// every setting off, it always returns false.
        /// </summary>
        private bool IsMissingPersonInformation(Person person)
        {
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsFirstName && string.IsNullOrWhiteSpace(person.FirstName)) { return true; }
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsLastName && string.IsNullOrWhiteSpace(person.LastName)) { return true; }
            // A blank address is accepted when the address is linked to the family.
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsAddress && string.IsNullOrWhiteSpace(person.Address) && !person.LinkAddressToFamily) { return true; }
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsEmail && string.IsNullOrWhiteSpace(person.Email)) { return true; }
            // Phone counts as missing only when both the home and the cell numbers are blank.
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsPhone && string.IsNullOrWhiteSpace(person.PhoneHome) && string.IsNullOrWhiteSpace(person.PhoneCell)) { return true; }
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsDateOfBirth && person.DOB == null) { return true; }
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsFamily && person.FamilyID <= 0) { return true; }
            // A baptism date is required only for persons whose privilege is neither No nor UBP.
            if (JWSchedulerDataObject.Settings.MissingPersonInformationFieldsDateImmersed && person.Privilege != Privilege.No && person.Privilege != Privilege.UBP && person.DateOfBaptism == null) { return true; }
            return false;
        }


        /// <summary>
        /// Returns false as soon as one contact fails, and true for an empty list.
        /// </summary>
        private bool DoEmergencyContactsHaveSufficientInformation(List<EmergencyContact> emergencyContacts)
        {
            foreach (EmergencyContact emergencyContact in emergencyContacts)
            {
                // An unlinked contact fails regardless of its other fields.
                if (emergencyContact.Unlinked) { return false; }
                // Only contacts with CongregationPersonID 0 need their own name and at least one
                // phone or mobile number. Contacts with any other ID are not checked further.
                if (emergencyContact.CongregationPersonID == 0)
                {
                    if (string.IsNullOrWhiteSpace(emergencyContact.Name) || (string.IsNullOrWhiteSpace(emergencyContact.Phone) && string.IsNullOrWhiteSpace(emergencyContact.Mobile)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Decides whether a midweek part must be filled, based on the event that
        /// GetEventThisMidweek finds for the meeting date.
        /// </summary>
        private bool COBEMustSchedule(PartTypes partType, Meeting meeting)
        {
            CongregationEvent evt2 = JWSchedulerDataObject.GetEventThisMidweek(meeting.Date, -2);
            // With no event, or with an Other or Convention event, the full part set applies,
            // including CBS and CBSReader.
            if (evt2 == null || evt2.Type == EventTypes.Other || evt2.Type == EventTypes.Convention)
            {
                // Living2 is required only when the meeting has a non-blank Living2 theme.
                if (partType == PartTypes.Living2 && !string.IsNullOrWhiteSpace(meeting.Living2Theme)) { return true; }
                else if (partType == PartTypes.Chairman || partType == PartTypes.ClosingPrayer || partType == PartTypes.TreasuresTalk || partType == PartTypes.Gems || partType == PartTypes.TreasuresTalk || partType == PartTypes.Living1 || partType == PartTypes.CBS || partType == PartTypes.CBSReader) { return true; }
            }
            else if (evt2.Type == EventTypes.Assembly)
            {
                // In an Assembly week the same rules apply, but CBS and CBSReader are not
                // required.
                if (partType == PartTypes.Living2 && !string.IsNullOrWhiteSpace(meeting.Living2Theme)) { return true; }
                else if (partType == PartTypes.Chairman || partType == PartTypes.ClosingPrayer || partType == PartTypes.TreasuresTalk || partType == PartTypes.Gems || partType == PartTypes.Living1) { return true; }
            }
            // Any other event type, and any part type not listed above, returns false.
            return false;
        }

    }
}
