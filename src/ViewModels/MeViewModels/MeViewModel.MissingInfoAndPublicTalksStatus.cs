/*
 * Builds the status texts the Me view model shows in three areas: people whose contact check is
 * still outstanding, people whose personal or emergency-contact data is incomplete (for all active
 * people, or only the current user's field service group), and upcoming weekends whose public talk
 * or other weekend assignments are missing or clash with an away period. Each of the three methods
 * first clears every property it owns, then walks its data once, counting hits and filling up to
 * six numbered slots. It ends by writing a summary made of the count and a label. Each slot holds
 * a person or date for one of the first six hits plus a display fragment. Fragments after the
 * first start with ", ", and the sixth gains "..." when a seventh hit exists, so the six fragments
 * joined in order read as one comma list. Nothing is returned; results reach the view only through
 * these properties, so a method has to run again before its texts reflect changed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MicroMvvm;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    internal partial class MeViewModel : ObservableObject
    {
        // This method checks to see if any contact information was not returned to the Secretary.
        private void SetSecretaryMissingInfo()
        {
            // Both texts start empty because the persons text is built by appending and the count
            // text is written only for a positive count; without this reset, text from an earlier
            // run would survive a run that finds nobody.
            SecretaryContactInformationNotReturnedDisplay = SecretaryContactInformationNotReturnedPersonsDisplay
                = "";

            // Counts people whose contact check is outstanding; every such person goes into the
            // persons text, which has no six-slot cap.
            int countPersonalInformationNotReturned = 0;
            // Counts people flagged by IsMissingPersonInformation; this count keeps rising past
            // seven, so the summary shows the full total even though only six names fit in the
            // slots.
            int countMissingPersonalInformation = 0;
            // Person slots go back to null so a slot not reached in this run holds no one from an
            // earlier run; with two hits, slots 3 to 6 stay null.
            SecretaryMissingContactInfoPerson1 = SecretaryMissingContactInfoPerson2 = SecretaryMissingContactInfoPerson3
                = SecretaryMissingContactInfoPerson4 = SecretaryMissingContactInfoPerson5 = SecretaryMissingContactInfoPerson6 = null;
            // Display fragments reset to empty so unused slots add nothing when the six are
            // joined.
            SecretaryMissingContactInfoPerson1Display = SecretaryMissingContactInfoPerson2Display = SecretaryMissingContactInfoPerson3Display
                = SecretaryMissingContactInfoPerson4Display = SecretaryMissingContactInfoPerson5Display
                = SecretaryMissingContactInfoPerson6Display = "";
            // Stays empty when no one lacks data, since it is written after the loop only for a
            // positive count.
            SecretaryMissingContactInfoDisplay = "";

            // Counts people with no emergency contact at all, or with contacts that fail
            // DoEmergencyContactsHaveSufficientInformation.
            int countEmergencyContactsNotReturned = 0;
            SecretaryMissingEmergencyContactsPerson1 = SecretaryMissingEmergencyContactsPerson2 = SecretaryMissingEmergencyContactsPerson3
                = SecretaryMissingEmergencyContactsPerson4 = SecretaryMissingEmergencyContactsPerson5 = SecretaryMissingEmergencyContactsPerson6 = null;
            SecretaryMissingEmergencyContactsPerson1Display = SecretaryMissingEmergencyContactsPerson2Display = SecretaryMissingEmergencyContactsPerson3Display
                = SecretaryMissingEmergencyContactsPerson4Display = SecretaryMissingEmergencyContactsPerson5Display
                = SecretaryMissingEmergencyContactsPerson6Display = "";
            SecretaryMissingEmergencyContactsDisplay = "";

            // Every active person is tested against all three rules in the same pass, so one
            // person can appear in any combination of the three lists.
            foreach (Person person in JWSchedulerDataObject.PersonsListActive)
            {
                // A ContactInformationCheckDate other than DateTime's default marks a check
                // awaiting a reply; a person left at the default counts as having nothing
                // outstanding.
                if (person.ContactInformationCheckDate != default(DateTime))
                {
                    // Each name is followed by ", ", so until TrimLength runs after the loop the
                    // text ends in a separator; two people give "A, B, " at this point.
                    SecretaryContactInformationNotReturnedPersonsDisplay = SecretaryContactInformationNotReturnedPersonsDisplay + person.DisplayName + ", ";

                    countPersonalInformationNotReturned++;
                }

                // This check is independent of the check-date test above; the same person may be
                // counted by both.
                if (IsMissingPersonInformation(person))
                {
                    countMissingPersonalInformation++;
                    // The first hit gets no leading comma, so slot 1 on its own reads as a bare
                    // name.
                    if (countMissingPersonalInformation == 1)
                    {
                        SecretaryMissingContactInfoPerson1 = person;
                        SecretaryMissingContactInfoPerson1Display = person.DisplayName;
                    }
                    // Later slots carry a leading ", " so the fragments join directly: hits A, B
                    // and C give "A", ", B" and ", C".
                    if (countMissingPersonalInformation == 2)
                    {
                        SecretaryMissingContactInfoPerson2 = person;
                        SecretaryMissingContactInfoPerson2Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 3)
                    {
                        SecretaryMissingContactInfoPerson3 = person;
                        SecretaryMissingContactInfoPerson3Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 4)
                    {
                        SecretaryMissingContactInfoPerson4 = person;
                        SecretaryMissingContactInfoPerson4Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 5)
                    {
                        SecretaryMissingContactInfoPerson5 = person;
                        SecretaryMissingContactInfoPerson5Display = ", " + person.DisplayName;
                    }
                    // Slot 6 and the overflow mark share one if/else. At the sixth hit the name is
                    // stored; at the seventh, "..." is appended to slot 6, and this happens only
                    // once. From the eighth hit on, only the count grows. Ten hits list six names,
                    // the sixth followed by "...", while the summary reports 10.
                    if (countMissingPersonalInformation == 6)
                    {
                        SecretaryMissingContactInfoPerson6 = person;
                        SecretaryMissingContactInfoPerson6Display = ", " + person.DisplayName;
                    }
                    else if (countMissingPersonalInformation == 7)
                    {
                        // Marks the list as cut short; the seventh person's own data is not stored
                        // anywhere.
                        SecretaryMissingContactInfoPerson6Display += "...";
                    }
                }

                // check for emergency contact
                List<EmergencyContact> emergencyContacts = (from x in JWSchedulerDataObject.EmergencyContacts where x.PersonID == person.PersonID select x).ToList();
                // Contacts are matched by PersonID against the full EmergencyContacts list once
                // per person. The empty test comes first and || short-circuits, so
                // DoEmergencyContactsHaveSufficientInformation only ever receives a non-empty
                // list.
                if (emergencyContacts.Count() == 0 || !DoEmergencyContactsHaveSufficientInformation(emergencyContacts))
                {
                    countEmergencyContactsNotReturned++;
                    // Same six-slot pattern as for personal information, with its own counter so
                    // the two lists fill independently of each other.
                    if (countEmergencyContactsNotReturned == 1)
                    {
                        // First emergency-contact hit, stored without a leading comma.
                        SecretaryMissingEmergencyContactsPerson1 = person;
                        SecretaryMissingEmergencyContactsPerson1Display = person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 2)
                    {
                        SecretaryMissingEmergencyContactsPerson2 = person;
                        SecretaryMissingEmergencyContactsPerson2Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 3)
                    {
                        SecretaryMissingEmergencyContactsPerson3 = person;
                        SecretaryMissingEmergencyContactsPerson3Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 4)
                    {
                        SecretaryMissingEmergencyContactsPerson4 = person;
                        SecretaryMissingEmergencyContactsPerson4Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 5)
                    {
                        SecretaryMissingEmergencyContactsPerson5 = person;
                        SecretaryMissingEmergencyContactsPerson5Display = ", " + person.DisplayName;
                    }
                    // The sixth hit fills the last slot; a seventh adds "..." below, and any later
                    // hit only raises the count.
                    if (countEmergencyContactsNotReturned == 6)
                    {
                        SecretaryMissingEmergencyContactsPerson6 = person;
                        SecretaryMissingEmergencyContactsPerson6Display = ", " + person.DisplayName;
                    }
                    else if (countEmergencyContactsNotReturned == 7)
                    {
                        SecretaryMissingEmergencyContactsPerson6Display += "...";
                    }
                }
            }

            // Summary texts are written only for positive counts; at zero they keep the empty
            // value from the reset.
            if (countPersonalInformationNotReturned > 0)
            {
                // The count and label are joined with ProgramUI.SPACECHAR. This label has no
                // singular form, so one person and several get the same wording.
                SecretaryContactInformationNotReturnedDisplay = countPersonalInformationNotReturned.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.ContactInformationCheckNotYetReturned;

                // The persons text passes through TrimLength only when at least one name, with its
                // trailing ", ", was appended.
                SecretaryContactInformationNotReturnedPersonsDisplay =
                    TrimLength(SecretaryContactInformationNotReturnedPersonsDisplay);
            }

            if (countMissingPersonalInformation > 0)
            {
                // The count picks the label: exactly 1 uses PersonMissingPersonalInformation, and
                // 2 or more use PersonsMissingPersonalInformation. A count of 3 gives "3", then
                // SPACECHAR, then the plural text.
                SecretaryMissingContactInfoDisplay = countMissingPersonalInformation.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + (countMissingPersonalInformation > 1 ? JWSchedulerDataObject.ProgramUI.PersonsMissingPersonalInformation : JWSchedulerDataObject.ProgramUI.PersonMissingPersonalInformation);

            }

            if (countEmergencyContactsNotReturned > 0)
            {
                // Same singular/plural choice for emergency contacts: 1 takes the singular label,
                // anything higher takes the plural.
                SecretaryMissingEmergencyContactsDisplay = countEmergencyContactsNotReturned.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + (countEmergencyContactsNotReturned > 1 ? JWSchedulerDataObject.ProgramUI.PersonsMissingEmergencyContactInformation : JWSchedulerDataObject.ProgramUI.PersonMissingEmergencyContactInformation);
            }
        }

        // This method checks to see if any contact information was not returned to the Field Service Group Overseer.
        private void SetFieldServiceGroupMissingInfo()
        {
            // Field service group version. It uses the same resets, counters and slot rules as the
            // secretary version but writes to the FieldServiceGroup properties, so the two results
            // never overwrite each other.
            FieldServiceGroupContactInformationNotReturnedDisplay = FieldServiceGroupContactInformationNotReturnedPersonsDisplay
                = "";

            int countPersonalInformationNotReturned = 0;
            int countMissingPersonalInformation = 0;
            // Slots are cleared to null so that fewer hits than in an earlier run leave no stale
            // people behind.
            FieldServiceGroupMissingContactInfoPerson1 = FieldServiceGroupMissingContactInfoPerson2 = FieldServiceGroupMissingContactInfoPerson3
                = FieldServiceGroupMissingContactInfoPerson4 = FieldServiceGroupMissingContactInfoPerson5 = FieldServiceGroupMissingContactInfoPerson6 = null;
            FieldServiceGroupMissingContactInfoPerson1Display = FieldServiceGroupMissingContactInfoPerson2Display = FieldServiceGroupMissingContactInfoPerson3Display
                = FieldServiceGroupMissingContactInfoPerson4Display = FieldServiceGroupMissingContactInfoPerson5Display
                = FieldServiceGroupMissingContactInfoPerson6Display = "";
            FieldServiceGroupMissingContactInfoDisplay = "";

            // Emergency-contact counter for the group, separate from the secretary counter of the
            // same name.
            int countEmergencyContactsNotReturned = 0;
            FieldServiceGroupMissingEmergencyContactsPerson1 = FieldServiceGroupMissingEmergencyContactsPerson2 = FieldServiceGroupMissingEmergencyContactsPerson3
                = FieldServiceGroupMissingEmergencyContactsPerson4 = FieldServiceGroupMissingEmergencyContactsPerson5 = FieldServiceGroupMissingEmergencyContactsPerson6 = null;
            FieldServiceGroupMissingEmergencyContactsPerson1Display = FieldServiceGroupMissingEmergencyContactsPerson2Display = FieldServiceGroupMissingEmergencyContactsPerson3Display
                = FieldServiceGroupMissingEmergencyContactsPerson4Display = FieldServiceGroupMissingEmergencyContactsPerson5Display
                = FieldServiceGroupMissingEmergencyContactsPerson6Display = "";
            FieldServiceGroupMissingEmergencyContactsDisplay = "";

            // Only active people whose FieldServiceGroupID equals Me's are scanned, so every count
            // and slot here covers the current user's group alone. Me must be set before this
            // runs, because its FieldServiceGroupID is read for each person.
            foreach (Person person in JWSchedulerDataObject.PersonsListActive.Where(x => x.FieldServiceGroupID == Me.FieldServiceGroupID))
            {
                // Same outstanding-check rule: a non-default ContactInformationCheckDate both
                // lists and counts the person.
                if (person.ContactInformationCheckDate != default(DateTime))
                {
                    // Names again carry a trailing ", " until TrimLength is applied after the
                    // loop.
                    FieldServiceGroupContactInformationNotReturnedPersonsDisplay = FieldServiceGroupContactInformationNotReturnedPersonsDisplay + person.DisplayName + ", ";

                    countPersonalInformationNotReturned++;
                }

                if (IsMissingPersonInformation(person))
                {
                    countMissingPersonalInformation++;
                    // First group member missing data, stored without a comma.
                    if (countMissingPersonalInformation == 1)
                    {
                        FieldServiceGroupMissingContactInfoPerson1 = person;
                        FieldServiceGroupMissingContactInfoPerson1Display = person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 2)
                    {
                        FieldServiceGroupMissingContactInfoPerson2 = person;
                        FieldServiceGroupMissingContactInfoPerson2Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 3)
                    {
                        FieldServiceGroupMissingContactInfoPerson3 = person;
                        FieldServiceGroupMissingContactInfoPerson3Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 4)
                    {
                        FieldServiceGroupMissingContactInfoPerson4 = person;
                        FieldServiceGroupMissingContactInfoPerson4Display = ", " + person.DisplayName;
                    }
                    if (countMissingPersonalInformation == 5)
                    {
                        FieldServiceGroupMissingContactInfoPerson5 = person;
                        FieldServiceGroupMissingContactInfoPerson5Display = ", " + person.DisplayName;
                    }
                    // The sixth hit fills slot 6, the seventh appends "..." to it, and later hits
                    // are only counted.
                    if (countMissingPersonalInformation == 6)
                    {
                        FieldServiceGroupMissingContactInfoPerson6 = person;
                        FieldServiceGroupMissingContactInfoPerson6Display = ", " + person.DisplayName;
                    }
                    else if (countMissingPersonalInformation == 7)
                    {
                        FieldServiceGroupMissingContactInfoPerson6Display += "...";
                    }
                }

                // check for emergency contact
                List<EmergencyContact> emergencyContacts = (from x in JWSchedulerDataObject.EmergencyContacts where x.PersonID == person.PersonID select x).ToList();
                // The short-circuit keeps empty lists away from
                // DoEmergencyContactsHaveSufficientInformation, as in the secretary version.
                if (emergencyContacts.Count() == 0 || !DoEmergencyContactsHaveSufficientInformation(emergencyContacts))
                {
                    countEmergencyContactsNotReturned++;
                    if (countEmergencyContactsNotReturned == 1)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson1 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson1Display = person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 2)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson2 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson2Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 3)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson3 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson3Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 4)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson4 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson4Display = ", " + person.DisplayName;
                    }
                    if (countEmergencyContactsNotReturned == 5)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson5 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson5Display = ", " + person.DisplayName;
                    }
                    // The last emergency slot; a seventh hit marks the truncation with "...".
                    if (countEmergencyContactsNotReturned == 6)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson6 = person;
                        FieldServiceGroupMissingEmergencyContactsPerson6Display = ", " + person.DisplayName;
                    }
                    else if (countEmergencyContactsNotReturned == 7)
                    {
                        FieldServiceGroupMissingEmergencyContactsPerson6Display += "...";
                    }
                }
            }

            // Summaries follow the secretary version: written only for positive counts, with the
            // persons text passed to TrimLength.
            if (countPersonalInformationNotReturned > 0)
            {
                FieldServiceGroupContactInformationNotReturnedDisplay = countPersonalInformationNotReturned.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.ContactInformationCheckNotYetReturned;

                FieldServiceGroupContactInformationNotReturnedPersonsDisplay =
                    TrimLength(FieldServiceGroupContactInformationNotReturnedPersonsDisplay);
            }

            if (countMissingPersonalInformation > 0)
            {
                // Singular label for exactly one person, plural for more.
                FieldServiceGroupMissingContactInfoDisplay = countMissingPersonalInformation.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + (countMissingPersonalInformation > 1 ? JWSchedulerDataObject.ProgramUI.PersonsMissingPersonalInformation : JWSchedulerDataObject.ProgramUI.PersonMissingPersonalInformation);
            }

            if (countEmergencyContactsNotReturned > 0)
            {
                FieldServiceGroupMissingEmergencyContactsDisplay = countEmergencyContactsNotReturned.ToString() + JWSchedulerDataObject.ProgramUI.SPACECHAR + (countEmergencyContactsNotReturned > 1 ? JWSchedulerDataObject.ProgramUI.PersonsMissingEmergencyContactInformation : JWSchedulerDataObject.ProgramUI.PersonMissingEmergencyContactInformation);
            }
        }

        // This method checks to see if there are assignments not yet scheduled.
        private void SetPublicTalksStatus()
        {
                // Public Talks Not Scheduled
                PublicTalksNotScheduledDisplay = PublicTalksScheduledDisplay = "";

                // Date slots reset to default(DateTime), so slots not reached in this run hold no
                // date from an earlier run.
                PublicTalksNotScheduled1Date = PublicTalksNotScheduled2Date = PublicTalksNotScheduled3Date
                    = PublicTalksNotScheduled4Date = PublicTalksNotScheduled5Date = PublicTalksNotScheduled6Date = default(DateTime);
                PublicTalksNotScheduled1Display = PublicTalksNotScheduled2Display = PublicTalksNotScheduled3Display
                    = PublicTalksNotScheduled4Display = PublicTalksNotScheduled5Display = PublicTalksNotScheduled6Display = "";

            // Public Talk Conflicts
            int countMissingPublicTalkAssignments = 0;
                // Away conflicts are kept apart from unscheduled talks. Because of the if/else
                // below, a week lands in one list or the other, never both.
                PublicTalksAwayConflictsDisplay = "";

                PublicTalksAwayConflicts1Date = PublicTalksAwayConflicts2Date = PublicTalksAwayConflicts3Date
                    = PublicTalksAwayConflicts4Date = PublicTalksAwayConflicts5Date = PublicTalksAwayConflicts6Date = default(DateTime);
                PublicTalksAwayConflicts1Display = PublicTalksAwayConflicts2Display = PublicTalksAwayConflicts3Display
                    = PublicTalksAwayConflicts4Display = PublicTalksAwayConflicts5Display = PublicTalksAwayConflicts6Display = "";

            // Counts public-talk weeks whose scheduled speaker IsAway on the meeting date.
            int countWeekendMeetingConflicts = 0;

            // Weekend Assignments Not Scheduled
            WeekendAssignmentsNotScheduledDisplay = WeekendAssignmentsScheduledDisplay = "";
            // Weekend-assignment slots reset the same way as the public-talk slots.
            WeekendAssignmentsNotScheduled1Date = WeekendAssignmentsNotScheduled2Date = WeekendAssignmentsNotScheduled3Date
                = WeekendAssignmentsNotScheduled4Date = WeekendAssignmentsNotScheduled5Date = WeekendAssignmentsNotScheduled6Date = default(DateTime);
            WeekendAssignmentsNotScheduled1Display = WeekendAssignmentsNotScheduled2Display = WeekendAssignmentsNotScheduled3Display
                = WeekendAssignmentsNotScheduled4Display = WeekendAssignmentsNotScheduled5Display = WeekendAssignmentsNotScheduled6Display = "";

            // Counted per missing assignment rather than per week, so one week with several
            // unfilled types adds one for each type.
            int countWeekendMeetingMissingWeekendAssignments = 0;

            // Weekend Away Conflicts
            WeekendAwayConflictsDisplay = "";
            WeekendAwayConflicts1Date = WeekendAwayConflicts2Date = WeekendAwayConflicts3Date
                = WeekendAwayConflicts4Date = WeekendAwayConflicts5Date = WeekendAwayConflicts6Date = default(DateTime);
            WeekendAwayConflicts1Display = WeekendAwayConflicts2Display = WeekendAwayConflicts3Display
                = WeekendAwayConflicts4Display = WeekendAwayConflicts5Display = WeekendAwayConflicts6Display = "";

            // Counts filled weekend assignments whose person is away on the meeting date.
            int countWeekendMeetingWeekendAwayConflicts = 0;

            // Both scans reuse this local as their loop variable, resetting it to the start
            // Saturday each time.
            DateTime date = DateTime.Now;
            // The search starts from yesterday so that today itself can be picked when it is a
            // Saturday, provided GetNextWeekday looks for the first match after its argument. Both
            // loops begin from this Saturday.
            DateTime startDateTime = HelperMethods.GetNextWeekday(date.AddDays(-1), DayOfWeek.Saturday);

            // scan Weekend Schedule (or any of the upcoming weekend schedules) to find assignments to make if they are not yet made.
            for (date = startDateTime; date < startDateTime.AddMonths(JWSchedulerDataObject.Settings.PublicTalksNotScheduledPeriod); date = date.AddDays(7))
            {
                // The public-talk window spans PublicTalksNotScheduledPeriod months from the start
                // Saturday, in steps of one week; a period of 3 covers roughly 13 Saturdays. A
                // week for which GetEventThisWeekend returns an event is skipped entirely, so it
                // is neither counted as unscheduled nor checked for conflicts.
                if (JWSchedulerDataObject.GetEventThisWeekend(date) != null)
                {
                    continue;
                }

                // The Saturday becomes the congregation's actual weekend meeting date. Lookups
                // below use the Saturday, while away checks and display texts use the meeting
                // date.
                DateTime meetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date, JWSchedulerDataObject.Congregation);

                // check to see if a public talk has been scheduled.
                Assignment assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x =>
                    x.Date == date.Date && x.Type == AssignmentTypes.PublicTalk &&
                    (x.PersonID != 0 || !String.IsNullOrWhiteSpace(x.VisitingSpeakerName)));
                // An assignment only matches if it has a speaker (a PersonID other than 0 or a
                // non-blank VisitingSpeakerName) and its stored Date equals the Saturday at
                // midnight. The talk counts as unscheduled when no match exists, or when the match
                // has OutlineNumber 0 and a blank OutlineName; so a named speaker with no outline
                // still counts as unscheduled.
                if (assignment == null || (assignment.OutlineNumber == 0 && String.IsNullOrWhiteSpace(assignment.OutlineName)))
                {
                    // public talk not scheduled
                    countMissingPublicTalkAssignments++;
                    // These slots use an else-if chain, so exactly one branch runs per hit; the
                    // first entry gets no leading comma.
                    if (countMissingPublicTalkAssignments == 1)
                    {
                        // The slot keeps the Saturday used for lookups, while its text shows the
                        // meeting date, which can fall on a different day.
                        PublicTalksNotScheduled1Date = date;
                        PublicTalksNotScheduled1Display = meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 2)
                    {
                        // Later entries are prefixed with ", " so the six texts join into one
                        // list.
                        PublicTalksNotScheduled2Date = date;
                        PublicTalksNotScheduled2Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 3)
                    {
                        PublicTalksNotScheduled3Date = date;
                        PublicTalksNotScheduled3Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 4)
                    {
                        PublicTalksNotScheduled4Date = date;
                        PublicTalksNotScheduled4Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 5)
                    {
                        PublicTalksNotScheduled5Date = date;
                        PublicTalksNotScheduled5Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 6)
                    {
                        PublicTalksNotScheduled6Date = date;
                        PublicTalksNotScheduled6Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }
                    else if (countMissingPublicTalkAssignments == 7)
                    {
                        // A seventh unscheduled week appends "..." to slot 6; the count keeps
                        // rising for the summary.
                        PublicTalksNotScheduled6Display += "...";
                    }
                }
                else if (JWSchedulerDataObject.IsAway(assignment.SpeakerID, meetingDate))
                {
                    // public talk scheduled, but the speaker is away
                    countWeekendMeetingConflicts++;
                    // Reached only when a talk is scheduled with an outline. The away check takes
                    // assignment.SpeakerID and the meeting date, and the text pairs that date with
                    // GetPersonDisplayName for assignment.PersonID.
                    if (countWeekendMeetingConflicts == 1)
                    {
                        PublicTalksAwayConflicts1Date = date;
                        PublicTalksAwayConflicts1Display = meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 2)
                    {
                        PublicTalksAwayConflicts2Date = date;
                        // Each later conflict is prefixed with ", " and shows both the meeting
                        // date and the name.
                        PublicTalksAwayConflicts2Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 3)
                    {
                        PublicTalksAwayConflicts3Date = date;
                        PublicTalksAwayConflicts3Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 4)
                    {
                        PublicTalksAwayConflicts4Date = date;
                        PublicTalksAwayConflicts4Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 5)
                    {
                        PublicTalksAwayConflicts5Date = date;
                        PublicTalksAwayConflicts5Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 6)
                    {
                        PublicTalksAwayConflicts6Date = date;
                        PublicTalksAwayConflicts6Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                            JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                    }
                    else if (countWeekendMeetingConflicts == 7)
                    {
                        // A seventh conflict adds "..." to slot 6.
                        PublicTalksAwayConflicts6Display += "...";
                    }
                }
            }

            // Now the same, but for WE assignments not yet made
            for (date = startDateTime; date < startDateTime.AddDays(JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledPeriod * 7); date = date.AddDays(7))
            {
                // The weekend-assignment window is counted in weeks:
                // WeekendAssignmentsNotScheduledPeriod times 7 days, so a period of 4 checks four
                // Saturdays, the start included. Event weeks are skipped as in the first scan.
                if (JWSchedulerDataObject.GetEventThisWeekend(date) != null)
                {
                    continue;
                }


                // The meeting date again drives the away checks and the display text.
                DateTime meetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date, JWSchedulerDataObject.Congregation);

                // Every AssignmentTypes value is tried, and WeekendAssignmentNeedsChecking decides
                // which types this check covers.
                foreach (AssignmentTypes assignmentType in Enum.GetValues(typeof(AssignmentTypes)))
                {
                    if (!WeekendAssignmentNeedsChecking(assignmentType)) continue;

                    // An assignment counts as made only when it has a PersonID above 0 on the same
                    // calendar day; comparing Date.Date ignores any stored time of day.
                    Assignment assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x =>
                        x.Date.Date == date.Date && x.Type == assignmentType && x.PersonID > 0);
                    // Each missing type adds one to the count and puts this week's date in the
                    // next slot, so one week can fill several slots. Two gaps on one Saturday and
                    // one on the next give three entries, two with the same date, and a count of
                    // 3.
                    if (assignment == null)
                    {
                        countWeekendMeetingMissingWeekendAssignments++;
                        if (countWeekendMeetingMissingWeekendAssignments == 1)
                        {
                            // The slot keeps the Saturday, while the text shows the meeting date.
                            WeekendAssignmentsNotScheduled1Date = date;
                            WeekendAssignmentsNotScheduled1Display = meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 2)
                        {
                            {
                                WeekendAssignmentsNotScheduled2Date = date;
                                WeekendAssignmentsNotScheduled2Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                            }
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 3)
                        {
                            WeekendAssignmentsNotScheduled3Date = date;
                            WeekendAssignmentsNotScheduled3Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 4)
                        {
                            WeekendAssignmentsNotScheduled4Date = date;
                            WeekendAssignmentsNotScheduled4Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 5)
                        {
                            WeekendAssignmentsNotScheduled5Date = date;
                            WeekendAssignmentsNotScheduled5Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 6)
                        {
                            WeekendAssignmentsNotScheduled6Date = date;
                            WeekendAssignmentsNotScheduled6Display = ", " + meetingDate.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else if (countWeekendMeetingMissingWeekendAssignments == 7)
                        {
                            // A seventh gap marks slot 6 with "..."; later gaps are only counted.
                            WeekendAssignmentsNotScheduled6Display += "...";
                        }
                    }
                    else if (JWSchedulerDataObject.IsAway(JWSchedulerDataObject.Congregation.ID + "-" + assignment.PersonID.ToString(), meetingDate))
                    {
                        // For a filled assignment, away status is looked up with a key made of
                        // Congregation.ID, a hyphen and PersonID; congregation 12 and person 34
                        // give "12-34".
                        countWeekendMeetingWeekendAwayConflicts++;
                        if (countWeekendMeetingWeekendAwayConflicts == 1)
                        {
                            WeekendAwayConflicts1Date = date;
                            // Each conflict entry shows the meeting date and the person's display
                            // name; several conflicting types in one week give several entries.
                            WeekendAwayConflicts1Display = meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 2)
                        {
                            WeekendAwayConflicts2Date = date;
                            WeekendAwayConflicts2Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 3)
                        {
                            WeekendAwayConflicts3Date = date;
                            WeekendAwayConflicts3Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 4)
                        {
                            WeekendAwayConflicts4Date = date;
                            WeekendAwayConflicts4Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 5)
                        {
                            WeekendAwayConflicts5Date = date;
                            WeekendAwayConflicts5Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 6)
                        {
                            WeekendAwayConflicts6Date = date;
                            WeekendAwayConflicts6Display = ", " + meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " " +
                                JWSchedulerDataObject.GetPersonDisplayName(assignment.PersonID);
                        }
                        else if (countWeekendMeetingWeekendAwayConflicts == 7)
                        {
                            // A seventh conflict appends "..." to slot 6.
                            WeekendAwayConflicts6Display += "...";
                        }
                    }
                }
            }

            // now create the display message
            if (countMissingPublicTalkAssignments > 0)
            {
                // These summaries join the count and label with a literal space and use the same
                // label for one or many.
                PublicTalksNotScheduledDisplay = countMissingPublicTalkAssignments.ToString() + " " + JWSchedulerDataObject.ProgramUI.PublicTalksNotScheduled;
            }
            if (countWeekendMeetingConflicts > 0)
            {
                // The AwayPeriodConflicts label is shared by the public-talk and weekend
                // summaries; only the property tells the two apart.
                PublicTalksAwayConflictsDisplay = countWeekendMeetingConflicts.ToString()
                    + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts;
            }
            // The all-scheduled message appears only when both the unscheduled count and the
            // conflict count are zero, and it names the window checked. A period of 3 gives the
            // AllPublicTalksScheduled text, then " (3 ", the lower-cased Months text and ")".
            if (countMissingPublicTalkAssignments == 0 && countWeekendMeetingConflicts == 0)
            {
                PublicTalksScheduledDisplay = JWSchedulerDataObject.ProgramUI.AllPublicTalksScheduled + " (" + JWSchedulerDataObject.Settings.PublicTalksNotScheduledPeriod.ToString() + " " + JWSchedulerDataObject.ProgramUI.Months.ToLower() + ")";
            }

            // This count is per missing assignment, so it can exceed the number of weeks checked.
            if (countWeekendMeetingMissingWeekendAssignments > 0)
            {
                WeekendAssignmentsNotScheduledDisplay = countWeekendMeetingMissingWeekendAssignments.ToString() + " " + JWSchedulerDataObject.ProgramUI.WeekendAssignmentsNotScheduled;
            }
            // Weekend conflicts use the same label and format as public-talk conflicts.
            if (countWeekendMeetingWeekendAwayConflicts > 0)
            {
                WeekendAwayConflictsDisplay = countWeekendMeetingWeekendAwayConflicts.ToString()
                    + " " + JWSchedulerDataObject.ProgramUI.AwayPeriodConflicts;
            }
            // Same all-clear rule for weekend assignments, naming the window in weeks: a period of
            // 4 adds " (4 ", the lower-cased Weeks text and ")". Event weeks skipped above do not
            // prevent this message.
            if (countWeekendMeetingMissingWeekendAssignments == 0 && countWeekendMeetingWeekendAwayConflicts == 0)
            {
                WeekendAssignmentsScheduledDisplay = JWSchedulerDataObject.ProgramUI.AllWeekendAssignmentsScheduled + " (" + JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledPeriod.ToString() + " " + JWSchedulerDataObject.ProgramUI.Weeks.ToLower() + ")";

            }
        }
    }
}
