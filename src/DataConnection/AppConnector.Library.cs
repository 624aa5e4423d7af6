/*
 * Turns the app's schedule and literature data into loosely typed objects ready for upload to a
 * Firestore store. Each schedule method builds a schedule model, calls HideAll on it, then
 * round-trips it through Json.NET into an ExpandoObject so extra fields can be added. The midweek
 * and weekend objects get a meeting date converted from the congregation's time zone to a UTC
 * Firestore Timestamp. Every method catches any exception and returns null, so callers must check
 * for null.
 */
using Firebase.Auth;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using MicroMvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        #region Cloud Library
        /// <summary>
        /// Builds the upload object for one week's midweek meeting in the given language group;
        /// returns null if any step throws.
        /// </summary>
        private ExpandoObject CreateCLMScheduleObject(DateTime scheduleDate, OtherGroup languageGroup, ProgramUI languageUI, List<Meeting> meetings, bool updated)
        {
            try
            {
                var clmSchedule = new LifeAndMinistryMeetingSchedule(this.JWSchedulerDataObject);
                var congregationEvents = this.JWSchedulerDataObject.GetCongregationEventsThisWeek(scheduleDate, languageGroup.ID);
                // Only the first event of each type for the week is used; these two events decide
                // the meeting date further down.
                var cEvent = congregationEvents.FirstOrDefault(x => x.Type == EventTypes.CircuitOverseer);
                var change = congregationEvents.FirstOrDefault(x => x.Type == EventTypes.MeetingDayChange);
                clmSchedule.CreateSchedule(scheduleDate, languageGroup, languageUI, meetings, congregationEvents);

                // HideAll runs before serializing, so its effect is what ends up in the JSON.
                clmSchedule.HideAll();
                // Serializing and then deserializing into an ExpandoObject gives an object that
                // accepts new members such as timestamp and date, which the schedule class itself
                // may not have.
                dynamic clmObject = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(clmSchedule, jsonSettings));
                // The timestamp is set only when the caller marks the schedule as updated;
                // otherwise the object has no timestamp member.
                if (updated)
                    clmObject.timestamp = DateTime.UtcNow;

                var meetingDate = new DateTime();
                // A circuit overseer event takes precedence over a meeting day change, which in
                // turn takes precedence over the group's usual day; group ID -2 uses the
                // congregation-wide times.
                if (cEvent is object)
                {
                    // The meeting moves to the day after scheduleDate, so a scheduleDate on day 6
                    // of a month gives day 7, with the time taken from the next-year setting when
                    // scheduleDate falls in the congregation's NextYear.
                    meetingDate = scheduleDate.AddDays(1);

                    if (scheduleDate.Year == this.JWSchedulerDataObject.Congregation.NextYear)
                    {
                        meetingDate = new DateTime(meetingDate.Year, meetingDate.Month, meetingDate.Day, this.JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Hour, this.JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Minute, this.JWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear.Second);
                    }
                    else
                    {
                        meetingDate = new DateTime(meetingDate.Year, meetingDate.Month, meetingDate.Day, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Hour, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Minute, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Second);
                    }
                }
                else if (change is object)
                {
                    // A change event without a StartDate makes .Value throw, which the catch turns
                    // into a null result.
                    meetingDate = new DateTime(change.StartDate.Value.Year, change.StartDate.Value.Month, change.StartDate.Value.Day, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Hour, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Minute, this.JWSchedulerDataObject.Congregation.MidweekMeetingTime.Second); // new meeting day; original meeting time
                }
                else if (languageGroup.ID == -2) // original meeting day & time
                {
                    meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(clmSchedule.Date, this.JWSchedulerDataObject);
                }
                else
                {
                    meetingDate = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(clmSchedule.Date, languageGroup);
                }

                // Drops the seconds and clears the Kind, so 19:30:45 becomes 19:30:00;
                // ConvertTimeToUtc rejects a Utc or Local value that does not match the given
                // zone, and Unspecified avoids that.
                meetingDate = new DateTime(meetingDate.Year, meetingDate.Month, meetingDate.Day, meetingDate.Hour, meetingDate.Minute, 0, DateTimeKind.Unspecified);
                // Timestamp.FromDateTime accepts only UTC values, so the local meeting time is
                // first converted from the congregation's time zone.
                clmObject.date = Google.Cloud.Firestore.Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(meetingDate, this.JWSchedulerDataObject.Congregation.TimeZone));

                return clmObject;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Weekend counterpart of the midweek builder; here the update time is stored under the key
        /// t rather than timestamp.
        /// </summary>
        private ExpandoObject CreateWeekendScheduleObject(DateTime scheduleDate, OtherGroup languageGroup, ProgramUI languageUI, List<Outline> languageOutlines, bool updated)
        {
            try
            {
                var weSchedule = new WeekendMeetingSchedule(this.JWSchedulerDataObject);
                var congregationEvents = this.JWSchedulerDataObject.GetCongregationEventsThisWeek(scheduleDate, languageGroup.ID);
                var change = congregationEvents.FirstOrDefault(x => x.Type == EventTypes.MeetingDayChange);
                weSchedule.CreateSchedule(scheduleDate, languageGroup, languageUI, languageOutlines, congregationEvents);

                weSchedule.HideAll();
                dynamic weObject = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(weSchedule, jsonSettings));
                if (updated)
                    weObject.t = DateTime.UtcNow;

                var meetingDate = new DateTime();
                if (change is object) // new meeting day + original meeting time
                {
                    // The moved day keeps the original weekend time of the congregation or the
                    // language group.
                    var originalDate = languageGroup.ID == -2 ? HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(weSchedule.Date, this.JWSchedulerDataObject.Congregation, null) : HelperMethods.SaturdayDateToGroupWeekendMeetingDateTime(weSchedule.Date, languageGroup);
                    // Only the calendar day comes from the change event; hour, minute and second
                    // come from the usual weekend time computed above.
                    meetingDate = new DateTime(change.StartDate.Value.Year, change.StartDate.Value.Month, change.StartDate.Value.Day, originalDate.Hour, originalDate.Minute, originalDate.Second);
                }
                else if (languageGroup.ID == -2)
                {
                    meetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(weSchedule.Date, this.JWSchedulerDataObject.Congregation, null);
                }
                else
                {
                    meetingDate = HelperMethods.SaturdayDateToGroupWeekendMeetingDateTime(weSchedule.Date, languageGroup);
                }

                // Same second-trimming and Kind reset as the midweek builder, needed before the
                // time zone conversion below.
                meetingDate = new DateTime(meetingDate.Year, meetingDate.Month, meetingDate.Day, meetingDate.Hour, meetingDate.Minute, 0, DateTimeKind.Unspecified);
                weObject.date = Google.Cloud.Firestore.Timestamp.FromDateTime(TimeZoneInfo.ConvertTimeToUtc(meetingDate, this.JWSchedulerDataObject.Congregation.TimeZone));

                return weObject;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the field service object for the week of scheduleDate; returns null on any
        /// exception.
        /// </summary>
        private ExpandoObject CreateFieldServiceScheduleObject(DateTime scheduleDate, bool updated)
        {
            try
            {
                var fsSchedule = new FieldServiceSchedule(this.JWSchedulerDataObject);
                fsSchedule.CreateSchedule(scheduleDate, true);

                fsSchedule.HideAll();
                dynamic fsObject = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(fsSchedule, jsonSettings));
                if (updated)
                    fsObject.timestamp = DateTime.UtcNow;

                // Unlike the meeting builders, there is no time zone conversion: the calendar day
                // of scheduleDate is kept at 00:00 UTC, so day 5 at 14:00 becomes day 5 at 00:00
                // UTC.
                fsObject.dateUTC = new DateTime(scheduleDate.Year, scheduleDate.Month, scheduleDate.Day, 0, 0, 0, DateTimeKind.Utc); //creating correct date for firestore

                return fsObject;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the public witnessing object, which gets no timestamp or date members; returns
        /// null on any exception.
        /// </summary>
        private ExpandoObject CreatePublicWitnessingScheduleObject(bool updateReservations)
        {
            try
            {
                JsonSerializerSettings settings = jsonSettings;
                // When reservations are not being updated, the pWR member is left out of the JSON;
                // these replacement settings carry only that resolver, not the other options of
                // jsonSettings.
                if (!updateReservations)
                {
                    settings = new JsonSerializerSettings
                    {
                        ContractResolver = new IgnorePropertiesResolver("pWR")
                    };
                }

                // The data object goes to CreateSchedule rather than to the constructor, unlike
                // the other schedule types.
                var pwSchedule = new PublicWitnessingSchedule();
                pwSchedule.CreateSchedule(this.JWSchedulerDataObject, true);
                return JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(pwSchedule, settings));
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Produces one object per literature item with the ID as a string and the short keys c for
        /// category and t for title; any exception returns null rather than a partial list.
        /// </summary>
        private List<object> CreateLiteratureItemsObject()
        {
            try
            {
                var list = new List<object>();
                foreach (var item in this.JWSchedulerDataObject.LiteratureItems)
                {
                    dynamic itemObj = new ExpandoObject();
                    itemObj.ID = item.ID.ToString();
                    itemObj.c = item.Category;
                    itemObj.t = item.Title;
                    list.Add(itemObj);
                }

                return list;
            }
            catch (Exception e)
            {
                return null;
            }

        }
        #endregion
    }
}
