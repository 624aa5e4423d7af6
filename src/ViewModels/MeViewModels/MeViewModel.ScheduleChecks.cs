/*
 * Private helpers for MeViewModel decide whether a midweek school part, a weekend assignment or a
 * duty should be checked for being unscheduled. They also shorten long text and tell bindings to
 * refresh four display properties. LMMOMustSchedule combines three inputs: the CLM schedule for
 * the meeting's day, any event found for that midweek, and the meeting's apply part types.
 * WeekendAssignmentNeedsChecking and DutyNeedsChecking only read per-type flags from
 * JWSchedulerDataObject.Settings.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Linq;
using System.Security.Policy;
using System.Windows;

namespace JW_Scheduler.ViewModels.MeViewModels
{
    partial class MeViewModel : ObservableObject
    {
        //==========================
        //     Private Methods
        //==========================

        private bool LMMOMustSchedule(PartTypes partType, Meeting meeting, int school)
        {

            // Matches on the calendar day only, so any time of day on either date is ignored. If
            // the schedule exists and has fewer schools than requested, the part is not needed;
            // for example, SchoolsThisWeek 1 with school 2 returns false. If no schedule matches,
            // the school number is not limited.
            var cLMSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == meeting.Date.Date);
            if (cLMSchedule != null && cLMSchedule.SchoolsThisWeek < school) { return false; }

            var eventThisMidweek = JWSchedulerDataObject.GetEventThisMidweek(meeting.Date, -2);

            // Parts are considered only when there is no event, when the event is Other or
            // Convention, or when it is an Assembly and school is 1. Any other event type, or an
            // Assembly with school 2 or higher, falls through to false.
            if (eventThisMidweek == null || 
                (eventThisMidweek.Type == EventTypes.Other || eventThisMidweek.Type == EventTypes.Convention ||
                 (eventThisMidweek.Type == EventTypes.Assembly && school == 1)))
            {
                if (partType == PartTypes.BibleReading) { return true; }
                // An apply part needs a person unless its type is AuxiliaryCounselor, None or
                // Video.
                if (partType == PartTypes.Apply1) { return meeting.Apply1Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply1Type != SchoolPartTypes.None && meeting.Apply1Type != SchoolPartTypes.Video; }
                if (partType == PartTypes.Apply2) { return meeting.Apply2Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply2Type != SchoolPartTypes.None && meeting.Apply2Type != SchoolPartTypes.Video; }
                if (partType == PartTypes.Apply3) { return meeting.Apply3Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply3Type != SchoolPartTypes.None && meeting.Apply3Type != SchoolPartTypes.Video; }
                if (partType == PartTypes.Apply4) { return meeting.Apply4Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply4Type != SchoolPartTypes.None && meeting.Apply4Type != SchoolPartTypes.Video; }
                // An assistant is also excluded for ApplyTalk, Discussion and StudentTalk. For
                // example, Apply1Type StudentTalk makes Apply1 true but Apply1Assistant false.
                if (partType == PartTypes.Apply1Assistant) { return meeting.Apply1Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply1Type != SchoolPartTypes.None && meeting.Apply1Type != SchoolPartTypes.Video && meeting.Apply1Type != SchoolPartTypes.ApplyTalk && meeting.Apply1Type != SchoolPartTypes.Discussion && meeting.Apply1Type != SchoolPartTypes.StudentTalk; }
                if (partType == PartTypes.Apply2Assistant) { return meeting.Apply2Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply2Type != SchoolPartTypes.None && meeting.Apply2Type != SchoolPartTypes.Video && meeting.Apply2Type != SchoolPartTypes.ApplyTalk && meeting.Apply2Type != SchoolPartTypes.Discussion && meeting.Apply2Type != SchoolPartTypes.StudentTalk; }
                if (partType == PartTypes.Apply3Assistant) { return meeting.Apply3Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply3Type != SchoolPartTypes.None && meeting.Apply3Type != SchoolPartTypes.Video && meeting.Apply3Type != SchoolPartTypes.ApplyTalk && meeting.Apply3Type != SchoolPartTypes.Discussion && meeting.Apply3Type != SchoolPartTypes.StudentTalk; }
                if (partType == PartTypes.Apply4Assistant) { return meeting.Apply4Type != SchoolPartTypes.AuxiliaryCounselor && meeting.Apply4Type != SchoolPartTypes.None && meeting.Apply4Type != SchoolPartTypes.Video && meeting.Apply4Type != SchoolPartTypes.ApplyTalk && meeting.Apply4Type != SchoolPartTypes.Discussion && meeting.Apply4Type != SchoolPartTypes.StudentTalk; }
            }

            // Part types not listed above, such as those with no matching branch, also end here as
            // not required.
            return false;
        }

        private bool WeekendAssignmentNeedsChecking(AssignmentTypes assignmentType)
        {
            // Each setting flag enables the check for exactly one assignment type. Types without a
            // flag, or with their flag off, return false.
            if (JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledChairman && assignmentType == AssignmentTypes.Chairman) { return true; }
            if (JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledWTReader && assignmentType == AssignmentTypes.WatchtowerReader) { return true; }
            if (JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledCustom1 && assignmentType == AssignmentTypes.Custom1) { return true; }
            if (JWSchedulerDataObject.Settings.WeekendAssignmentsNotScheduledCustom2 && assignmentType == AssignmentTypes.Custom2) { return true; }

            return false;
        }

        private bool DutyNeedsChecking(DutyTypes dutyType)
        {
            // Only the P1 value of each duty is matched, so the other DutyTypes values always
            // return false here.
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty1 && dutyType == DutyTypes.Duty1P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty2 && dutyType == DutyTypes.Duty2P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty3 && dutyType == DutyTypes.Duty3P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty4 && dutyType == DutyTypes.Duty4P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty5 && dutyType == DutyTypes.Duty5P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty6 && dutyType == DutyTypes.Duty6P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty7 && dutyType == DutyTypes.Duty7P1) { return true; }
            if (JWSchedulerDataObject.Settings.DutiesNotScheduledDuty8 && dutyType == DutyTypes.Duty8P1) { return true; }

            return false;
        }

        private string TrimLength(string text)
        {
            // Text of 140 characters or fewer is returned unchanged. A 200-character string
            // becomes its first 140 characters plus "...", which is 143 characters.
            if (text.Length <= 140) { return text; }

            return text.Substring(0, 140) + "...";
        }

        private void RefreshMeDisplay()
        {
            // The names are passed as strings, so they must exactly match the property names that
            // bindings use, or the view will not update.
            RaisePropertyChanged("NoTasks");
            RaisePropertyChanged("HasOverdueTasks");
            RaisePropertyChanged("HasNearlyDueTasks");
            RaisePropertyChanged("MeDisplayName");
        }
    }
}
