/*
 * Builds one document per group from the in-memory scheduler data and writes it to the
 * congregation's Firestore groupObjects collection in a single batch. Each document holds the
 * group's name, its members' contact information, its congregation events and its duties.
 * UpdateGroupObjects drives the work: it calls a group builder for each ID to update, attaches
 * events and duties, and queues a merge write. It also queues a delete for each ID to remove and a
 * lastAccessed stamp on the congregation. The writes go out together in one commit, and an
 * exception before the commit leaves nothing written.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Firestore;
using Grpc.Core;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;

namespace JW_Scheduler.DataConnection
{
    public partial class AppConnector : ObservableObject
    {
        /// <summary>
        /// Returns Connected with an empty message after a successful commit, or Error with the
        /// exception text. Zero is filtered out of the two update lists only.
        /// </summary>
        private async Task<(AppStatus status, string message)> UpdateGroupObjects(List<int> otherGroupsToUpdate, List<int> fieldServiceGroupsToUpdate, List<int> otherGroupsToDelete, List<int> fieldServiceGroupsToDelete)
        {
            try
            {
                // The batch only collects writes. Nothing reaches the server until CommitAsync, so
                // any failure before that discards every queued write.
                var batch = db.StartBatch();

                // Both kinds of group share this collection and are keyed by the group ID as text.
                // The same number in both update lists therefore addresses the same document.
                var groupObjectCollection = this.db
                    .Collection("congs")
                    .Document(JWSchedulerDataObject.Congregation.ID)
                    .Collection("groupObjects");

                //Field service groups
                foreach (var groupID in fieldServiceGroupsToUpdate.Where(groupID => groupID != 0))
                {
                    // The builder returns null on failure. Setting timestamp on that null through
                    // dynamic then throws, and the catch below returns Error without committing.
                    dynamic groupObject = CreateFieldServiceGroupObject(groupID);

                    groupObject.timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                    var congregationEvents = new List<ExpandoObject>();
                    // Only events of this group are sent; an empty result
                    // still writes an empty cE list.
                    foreach (var cE in JWSchedulerDataObject.CongregationEvents.Where(e => e.FieldServiceGroupID == groupID).ToList())
                    {
                        // Every event gets the first entry of LanguageGroupsAll, or null when that
                        // list is empty.
                        congregationEvents.Add(CreateCongregationEventObject(cE, JWSchedulerDataObject.LanguageGroupsAll.FirstOrDefault()));
                    }
                    groupObject.cE = congregationEvents;

                    var duties = new List<ExpandoObject>();
                    // For duties assigned to a field service group, UserID holds the group's ID
                    // rather than a person's.
                    foreach (var duty in JWSchedulerDataObject.Duties.Where(e => e.AssignTo == DutyAssignedToTypes.FieldServiceGroup && e.UserID == groupID).ToList())
                    {
                        duties.Add(CreateDutyObject(duty));
                    }
                    groupObject.dut = duties;

                    // MergeAll keeps any stored fields that this object does not carry. The cE and
                    // dut lists are written as whole values, so they replace the stored lists.
                    if (groupID != 0 && groupObject != null)
                        batch.Set(groupObjectCollection.Document(groupID.ToString()), groupObject, SetOptions.MergeAll);
                }

                //Other groups
                foreach (var groupID in otherGroupsToUpdate.Where(groupID => groupID != 0))
                {
                    // For an ID not found in OtherGroups, the builder's First call throws and is
                    // caught there, so null comes back.
                    dynamic groupObject = CreateOtherGroupObject(groupID);

                    groupObject.timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                    var congregationEvents = new List<ExpandoObject>();
                    foreach (var cE in JWSchedulerDataObject.CongregationEvents.Where(e => e.OtherGroupID == groupID).ToList())
                    {
                        congregationEvents.Add(CreateCongregationEventObject(cE, JWSchedulerDataObject.LanguageGroupsAll.FirstOrDefault()));
                    }
                    groupObject.cE = congregationEvents;

                    var duties = new List<ExpandoObject>();
                    // The same rule as above, but matching duties assigned to an other group.
                    foreach (var duty in JWSchedulerDataObject.Duties.Where(e => e.AssignTo == DutyAssignedToTypes.OtherGroup && e.UserID == groupID).ToList())
                    {
                        duties.Add(CreateDutyObject(duty));
                    }
                    groupObject.dut = duties;

                    if (groupID != 0 && groupObject != null)
                        batch.Set(groupObjectCollection.Document(groupID.ToString()), groupObject, SetOptions.MergeAll);
                }

                //Deleting
                foreach (var groupID in fieldServiceGroupsToDelete)
                {
                    // Deletes are queued after all the sets in the same batch.
                    batch.Delete(groupObjectCollection.Document(groupID.ToString()));
                }
                foreach (var groupID in otherGroupsToDelete)
                {
                    batch.Delete(groupObjectCollection.Document(groupID.ToString()));
                }

                //Set Updated
                var congregationDoc = this.db
                    .Collection("congs")
                    .Document(JWSchedulerDataObject.Congregation.ID);
                dynamic congregation = new ExpandoObject();
                // Firestore's .NET library converts a DateTime only when its Kind is Utc, which
                // UtcNow provides.
                congregation.lastAccessed = DateTime.UtcNow;
                batch.Set(congregationDoc, congregation, SetOptions.MergeAll);

                await batch.CommitAsync();

                return new(AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                // Carries the method name and the full exception, including its stack trace, for
                // the caller to report.
                return new(AppStatus.Error, "AppConnector - UpdateGroupObjects()" + Environment.NewLine + ex);
            }
        }

        /// <summary>
        /// A group's name and its members' contact information, whose details are added only when
        /// the congregation shows them in the app. Returns null when any step throws, after logging.
        /// </summary>
        private ExpandoObject CreateFieldServiceGroupObject(int groupID)
        {
            try
            {
                dynamic groupObject = new ExpandoObject();
                groupObject.ID = groupID.ToString();
                groupObject.n = JWSchedulerDataObject.GetFieldServiceGroupName(groupID);
                // Members are persons whose FieldServiceGroupID equals the group ID. The
                // congregation's show-contact flag is passed along for each person.
                groupObject.cI = JWSchedulerDataObject.PersonsListHere.Where(p => p.FieldServiceGroupID == groupID).Select(p => CreateContactInformationObject(p, JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation)).ToList();
                return groupObject;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("Error AppConnector() - CreateFieldServiceGroupObject: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// As CreateFieldServiceGroupObject, for the persons listed in the other group.
        /// </summary>
        private ExpandoObject CreateOtherGroupObject(int groupID)
        {
            try
            {
                dynamic groupObject = new ExpandoObject();
                // First throws when no other group has this ID, and the catch below turns that
                // into null.
                OtherGroup otherGroup = JWSchedulerDataObject.OtherGroups.First(x => x.ID == groupID);
                groupObject.ID = groupID.ToString();
                groupObject.n = otherGroup.Name;
                // Membership comes from the person IDs stored in the group's PersonsInGroup, not
                // from a field on the person.
                groupObject.cI = JWSchedulerDataObject.PersonsListHere.Where(p => otherGroup.PersonsInGroup.Contains(p.ID)).Select(p => CreateContactInformationObject(p, JWSchedulerDataObject.Congregation.AppShowPublishersContactInformation)).ToList();
                return groupObject;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog("Error AppConnector() - CreateOtherGroupObject: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// One duty, for the dut list of a group or person object. The date is midnight UTC of the
        /// duty's day, so the day does not shift with the time zone.
        /// </summary>
        private ExpandoObject CreateDutyObject(Duty duty)
        {
            dynamic dutyObject = new ExpandoObject();
            dutyObject.ID = duty.ID.ToString();
            dutyObject.t = duty.Type;
            dutyObject.des = JWSchedulerDataObject.GetDutyNameCongregationLanguage(duty.Type);
            // When a duty refers to a maintenance task, the description becomes the duty name, a
            // colon and the task name. The task's description follows on a new line only if it is
            // not blank.
            MaintenanceTask task = JWSchedulerDataObject.MaintenanceTasks.FirstOrDefault(x => x.ID == duty.MaintenanceTaskID);
            if (task != null)
                dutyObject.des += ": " + task.Name + (string.IsNullOrWhiteSpace(task.Description) ? "" : Environment.NewLine + task.Description);
            // Timestamp is read as digits of the form yyyyMMddHHmmss. If parsing fails, t stays
            // DateTime.MinValue and no exception is raised.
            DateTime.TryParseExact(duty.Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime t);
            // The parsed time has no Kind, so ToUniversalTime treats it as local time. For
            // example, 14:30 in a UTC+1 zone becomes 13:30 UTC, with Kind Utc as Firestore
            // requires.
            dutyObject.timestamp = t.ToUniversalTime();
            // Only the duty's year, month and day are kept. Its time of day is dropped.
            dutyObject.dUTC = new DateTime(duty.Date.Year, duty.Date.Month, duty.Date.Day, 0, 0, 0, DateTimeKind.Utc);
            return dutyObject;
        }
    }
}
