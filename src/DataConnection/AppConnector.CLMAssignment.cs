/*
 * Builds a dynamic ExpandoObject with short key names from one CLMAssignment, holding its IDs,
 * part description and theme, types, a UTC edit timestamp, a Firestore Timestamp for the meeting
 * start, hidden person names and an optional part length. Names, events, groups and schedules are
 * all looked up through JWSchedulerDataObject. The meeting start depends on any event in that
 * midweek: an abbreviated event shifts the day, a meeting-day change uses the event's start date,
 * and otherwise helper methods map the assignment date to the congregation's or group's meeting
 * time. Any exception is logged and turns into a null result.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Dynamic;
using System.Linq;
using System.Timers;
using System.Windows.Resources;

namespace JW_Scheduler.DataConnection
{
	public partial class AppConnector : ObservableObject
    {
        #region Data Objects
        /// <summary>
        /// Callers must handle null, which is returned instead of throwing. Keys lGN, s, aN and pTi
        /// are added only when they have a value, so readers must treat them as optional.
        /// </summary>
        private ExpandoObject CreateCLMAssignmentObject(CLMAssignment cLMAssignment)
        {
            try
            {
                dynamic clmAssignmentObject = new ExpandoObject();
                clmAssignmentObject.ID = cLMAssignment.ID.ToString();
                clmAssignmentObject.pID = cLMAssignment.PersonID;
                // Only positive group IDs get a group name. Zero and negative IDs leave lGN unset,
                // including -2, which the date logic below treats as the congregation itself.
                if (cLMAssignment.LanguageGroupID > 0)
                {
                    clmAssignmentObject.lGN = JWSchedulerDataObject.GetOtherGroupName(cLMAssignment.LanguageGroupID);
                }
                clmAssignmentObject.des = JWSchedulerDataObject.GetCLMPartDescription(cLMAssignment.Date, cLMAssignment.PartType);
                clmAssignmentObject.pTh = JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment);
                clmAssignmentObject.t = AssignmentTypes.CLM;
                clmAssignmentObject.aPT = cLMAssignment.PartType;
                clmAssignmentObject.aSPT = cLMAssignment.SchoolPartType;
                if (cLMAssignment.School != 0)
                {
                    clmAssignmentObject.s = cLMAssignment.School;
                }
                // The numeric timestamp is turned into text and parsed as yyyyMMddHHmmss, so a
                // value ending in 143000 gives 14:30:00. The parsed value has Unspecified kind, so
                // ToUniversalTime treats it as machine-local time.
                DateTime.TryParseExact(cLMAssignment.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime timestamp);
                clmAssignmentObject.timestamp = timestamp.ToUniversalTime();
                // If no branch below assigns it, for example when no OtherGroup matches the ID,
                // date keeps this default value.
                DateTime date = new DateTime();
                CongregationEvent activeEvent = JWSchedulerDataObject.GetEventThisMidweek(cLMAssignment.Date, cLMAssignment.LanguageGroupID);
                if (activeEvent != null && activeEvent.Type == EventTypes.Abbreviated)
                {
                    // For an abbreviated meeting, the date moves one day later. The time of day
                    // comes from the next-year midweek time when the shifted date falls in
                    // Congregation.NextYear, and from the current setting otherwise.
                    date = cLMAssignment.Date.AddDays(1);
                    if (date.Year == JWSchedulerDataObject.Congregation.NextYear)
                    {
                        date = new DateTime(date.Year, date.Month, date.Day, JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Hour, JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Minute, JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Second);
                    }
                    else
                    {
                        date = new DateTime(date.Year, date.Month, date.Day, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Hour, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Minute, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Second);
                    }
                }
                else if (activeEvent != null && activeEvent.Type == EventTypes.MeetingDayChange && activeEvent.StartDate != null)
                {
                    // For a meeting-day change, the event's start day is used with the current
                    // midweek time. The next-year time is not consulted here.
                    date = new DateTime(activeEvent.StartDate.Value.Year, activeEvent.StartDate.Value.Month, activeEvent.StartDate.Value.Day, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Hour, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Minute, JWSchedulerDataObject.Congregation.MidweekMeetingTime.Second);
                }
                else
                {
                    // An ID of -2 selects the congregation's own meeting time. Any other ID needs
                    // a matching OtherGroup to set a date.
                    if (cLMAssignment.LanguageGroupID == -2)
                    {
                        date = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(cLMAssignment.Date, JWSchedulerDataObject);
                    }
                    else
                    {
                        OtherGroup activeGroup = JWSchedulerDataObject.OtherGroups.FirstOrDefault(x => x.ID == cLMAssignment.LanguageGroupID);
                        if (activeGroup != null)
                        {
                            date = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(cLMAssignment.Date, activeGroup);
                        }
                    }
                }
                // Seconds are dropped, and Unspecified kind makes ConvertTimeToUtc read the
                // wall-clock time in the congregation's TimeZone. For example, 19:00 in a UTC+2
                // zone becomes 17:00 UTC. FromDateTime needs the UTC kind that this conversion
                // gives.
                Timestamp meetingTimestamp = Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, DateTimeKind.Unspecified), JWSchedulerDataObject.Congregation.TimeZone));
                clmAssignmentObject.date = meetingTimestamp;

                string pName = "";
                string aName = "";

                // Every name goes through HideString, keyed with a SHA-256 hash of the
                // congregation ID. On an assistant row, pName is the main person and aName is this
                // person. For IC, RV1-3 and BS the roles swap. Other parts carry only this person
                // and pass false instead of the contact-details setting.
                if (cLMAssignment.SchoolPartType == SchoolPartTypes.Assistant)
                {
                    pName = HelperMethods.HideString(JWSchedulerDataObject.GetMainPersonName(cLMAssignment, JWSchedulerDataObject.Congregation.AppShowContactDetailsOnCLM), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    aName = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cLMAssignment.PersonID, JWSchedulerDataObject.Congregation.AppShowContactDetailsOnCLM), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                }
                else if (cLMAssignment.SchoolPartType == SchoolPartTypes.IC || cLMAssignment.SchoolPartType == SchoolPartTypes.RV1 || cLMAssignment.SchoolPartType == SchoolPartTypes.RV2 || cLMAssignment.SchoolPartType == SchoolPartTypes.RV3 || cLMAssignment.SchoolPartType == SchoolPartTypes.BS)
                {
                    pName = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cLMAssignment.PersonID, JWSchedulerDataObject.Congregation.AppShowContactDetailsOnCLM), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                    aName = HelperMethods.HideString(JWSchedulerDataObject.GetAssistantName(cLMAssignment, JWSchedulerDataObject.Congregation.AppShowContactDetailsOnCLM), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                }
                else
                {
                    pName = HelperMethods.HideString(JWSchedulerDataObject.GetPersonDisplayName(cLMAssignment.PersonID, false), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                }
                clmAssignmentObject.pN = pName;
                // aN is left out when no assistant name was produced.
                if (aName != "")
                {
                    clmAssignmentObject.aN = aName;
                }
                // Only Living1 and Living2 parts get pTi, read from the schedule on the same
                // calendar day and language group. A stored length of zero is treated as unset and
                // omitted.
                if (cLMAssignment.PartType == PartTypes.Living1 || cLMAssignment.PartType == PartTypes.Living2)
                {
                    CLMSchedule cLMSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
                    if (cLMSchedule != null)
                    {
                        if (cLMAssignment.PartType == PartTypes.Living1 && cLMSchedule.Living1Length != 0)
                        {
                            clmAssignmentObject.pTi = cLMSchedule.Living1Length;
                        }
                        else if (cLMAssignment.PartType == PartTypes.Living2 && cLMSchedule.Living2Length != 0)
                        {
                            clmAssignmentObject.pTi = cLMSchedule.Living2Length;
                        }
                    }
                }
                return clmAssignmentObject;
            }
            catch (Exception ex)
            {
                // The full exception text is written, including the stack trace.
                LogWriter.WriteLog($"Error AppConnector() - CreateCLMAssignmentObject: {ex.ToString()}");
                return null;
            }
        }


        #endregion
    }
}
