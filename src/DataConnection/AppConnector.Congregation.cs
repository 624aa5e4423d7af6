/*
 * Publishes a congregation's shared data to Firestore as one merged document, holding features,
 * announcements, documents, events, meeting and field service schedules, and literature items.
 * Only the sections whose flag is true or whose change list is non-empty are added. The same batch
 * also stamps a last-accessed time on the parent congregation document. For the schedule sections,
 * the change lists also mark which weeks are flagged as updated. Any failure is returned as a
 * status and message rather than thrown.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Microsoft.CSharp.RuntimeBinder;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        //# Congregation Feature Related
        public async Task<(AppStatus, string)> UpdateCongregationObject(bool updateCongregationFeatures, List<int> congregationAnnouncementsUpdated, List<int> congregationDocumentsUpdated, List<int> congregationEventsUpdated, List<string> midweekMeetingSchedulesUpdated, List<string> weekendMeetingSchedulesUpdated, List<int> fieldServiceSchedulesUpdated, bool updateLiteratureItems)
        {
            try
            {
                // A batch lets the object write and the last-accessed write commit together in a
                // single call.
                WriteBatch batch = db.StartBatch();
                DocumentReference congregationObjectReference = db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID).Collection("congregationObjects").Document("1");
                
                // An ExpandoObject carries only the properties assigned below, so with MergeAll
                // any section left unset keeps its stored value in Firestore.
                dynamic congregationObject = new System.Dynamic.ExpandoObject();

                if (updateCongregationFeatures) congregationObject.f = CreateCongregationFeaturesObject();

                // The PIN is hashed twice: once over the hash of the ID joined with the PIN,
                // giving hash(hash(ID) + PIN), so the same PIN yields a different value per
                // congregation.
                congregationObject.cPIN = HelperMethods.ComputeSha256Hash(HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID) + JWSchedulerDataObject.Congregation.CongregationPIN);

                // Only whether the list is empty matters here; the whole section is rebuilt from
                // current data, not just the listed IDs.
                if (congregationAnnouncementsUpdated.Count > 0)
                {
                    List<dynamic> announcementsObjects = new List<dynamic>();
                    // The comparison uses dates only, so an announcement expiring today is still
                    // included.
                    foreach (var item in JWSchedulerDataObject.CongregationAnnouncements.Where(x => x.ExpiryDate.Date >= DateTime.Now.Date).ToList()) announcementsObjects.Add(await CreateAnnouncementObject(item));
                    congregationObject.cA = announcementsObjects;
                }

                if (congregationDocumentsUpdated.Count > 0)
                {
                    List<dynamic> documentsObjects = new List<dynamic>();

                    // Documents with neither a link nor a server file name are dropped, since
                    // there would be nothing to open.
                    foreach (var item in JWSchedulerDataObject.CongregationDocuments.Where(x => x.ExpiryDate.Date >= DateTime.Now.Date && (!string.IsNullOrWhiteSpace(x.Link) || !string.IsNullOrWhiteSpace(x.ServerFileName))).ToList()) documentsObjects.Add(await CreateDocumentObject(item));

                    congregationObject.cD = documentsObjects;
                }

                if (congregationEventsUpdated.Count > 0)
                {
                    dynamic congregationEventsObjects = new List<dynamic>();

                    foreach (var languageGroup in JWSchedulerDataObject.LanguageGroupsAnyMeeting)
                    {
                        // Only events not tied to a field service group or other group are kept.
                        // They also need a start date, and must either have started within the
                        // last six days or not yet have ended.
                        foreach (var item in JWSchedulerDataObject.CongregationEvents.Where(x => x.LanguageGroupID == languageGroup.ID && x.FieldServiceGroupID <= 0 && x.OtherGroupID <= 0 && x.StartDate.HasValue && (x.StartDate >= DateTime.Now.AddDays(-6) || x.EndDate > DateTime.Now)).ToList()) congregationEventsObjects.Add(CreateCongregationEventObject(item, languageGroup));
                    }

                    congregationObject.cE = congregationEventsObjects;
                }

                if (midweekMeetingSchedulesUpdated.Count > 0)
                {
                    dynamic scheduleObjects = new List<dynamic>();

                    foreach (var languageGroup in JWSchedulerDataObject.LanguageGroupsMidweekMeeting)
                    {
                        var languageUI = JWSchedulerDataObject.CongregationLanguageUI;
                        var languageObjects = JWSchedulerDataObject.MeetingsCongregationLanguage;
                        // A group ID of zero or less falls back to the congregation-wide language
                        // settings; a positive ID uses that group's own.
                        if (languageGroup.ID > 0)
                        {
                            languageUI = languageGroup.LanguageUI;
                            languageObjects = languageGroup.LanguageMidweekMeetings;
                        }

                        // The loop steps one week at a time until three months from now. It
                        // produces one entry per week for each language group, so each group
                        // repeats the same run of dates.
                        for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday); date < DateTime.Now.AddMonths(3); date = date.AddDays(7))
                        {
                            // The match is a substring test on the yyyyMMdd form, so a change
                            // entry may carry extra text around the date and still flag that week.
                            var isUpdated = midweekMeetingSchedulesUpdated.Any(x => x != null && x.Contains(date.ToString("yyyyMMdd")));

                            scheduleObjects.Add(CreateCLMScheduleObject(date, languageGroup, languageUI, languageObjects, isUpdated));
                        }
                    }

                    congregationObject.sCLM = scheduleObjects;
                }

                if (weekendMeetingSchedulesUpdated.Count > 0)
                {
                    dynamic scheduleObjects = new List<dynamic>();

                    foreach (var languageGroup in JWSchedulerDataObject.LanguageGroupsWeekendMeeting)
                    {
                        var languageUI = JWSchedulerDataObject.CongregationLanguageUI;
                        var languageObjects = JWSchedulerDataObject.CongregationLanguageOutlines;
                        if (languageGroup.ID > 0)
                        {
                            languageUI = languageGroup.LanguageUI;
                            languageObjects = languageGroup.LanguageOutlines;
                        }

                        // Same weekly window as the midweek loop, but anchored on Saturday.
                        for (DateTime date = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday); date < DateTime.Now.AddMonths(3); date = date.AddDays(7))
                        {
                            var isUpdated = weekendMeetingSchedulesUpdated.Any(x => x != null && x.Contains(date.ToString("yyyyMMdd")));

                            scheduleObjects.Add(CreateWeekendScheduleObject(date, languageGroup, languageUI, languageObjects, isUpdated));
                        }
                    }

                    congregationObject.sWE = scheduleObjects;
                }

                if (fieldServiceSchedulesUpdated.Count > 0)
                {
                    dynamic scheduleObjects = new List<dynamic>();

                    // This loop uses UTC time, unlike the meeting loops, and is not split by
                    // language group.
                    for (DateTime date = HelperMethods.GetNextWeekday(DateTime.UtcNow.AddDays(-6), DayOfWeek.Monday); date < DateTime.UtcNow.AddMonths(3); date = date.AddDays(7))
                    {
                        // Here the change list holds dates as integers, so yyyyMMdd is parsed to
                        // an int and compared exactly.
                        var isUpdated = fieldServiceSchedulesUpdated.Any(x => x == int.Parse(date.ToString("yyyyMMdd")));

                        scheduleObjects.Add(CreateFieldServiceScheduleObject(date, isUpdated));
                    }

                    congregationObject.sFS = scheduleObjects;
                }

                if (updateLiteratureItems)
                {
                    // Setting null rather than omitting the property makes the merge overwrite any
                    // stored list when literature requests are turned off.
                    if (JWSchedulerDataObject.Congregation.AppAllowLiteratureRequests) congregationObject.lI = CreateLiteratureItemsObject();
                    else congregationObject.lI = null;
                }

                // The timestamp is set on every call, even when no section changed, so readers can
                // detect a fresh publish.
                congregationObject.timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                batch.Set(congregationObjectReference, congregationObject, SetOptions.MergeAll);

                //Congregation Last Accessed
                DocumentReference congregationReference = db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID);

                dynamic congregationLastAccessed = new System.Dynamic.ExpandoObject();
                congregationLastAccessed.lastAccessed = DateTime.UtcNow;
                // The merge touches only lastAccessed and leaves the rest of the congregation
                // document unchanged.
                batch.Set(congregationReference, congregationLastAccessed, SetOptions.MergeAll);

                // Nothing reaches Firestore until this commit; an exception here is caught below
                // like any earlier one.
                await batch.CommitAsync();

                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                // The full exception text, prefixed with the method name, is returned to the
                // caller instead of being rethrown.
                return (AppStatus.Error, "AppConnector() - UpdateCongregationObject: " + ex.ToString());
            }
        }
    }
}
