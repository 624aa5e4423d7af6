/*
 * Gathers what the phone app left in the congregation's received collection, decrypts it and turns
 * it into typed lists on the data object. It remembers which Firestore document each item came
 * from, so a later ClearImportedData can delete the imported ones in one batch.
 * DownloadAppPersonData must therefore run first on the same instance, and the lists passed to
 * ClearImportedData must hold those downloaded items. SendAppData drains a snapshot of the queued
 * AppData in stages: congregation object, public witnessing, groups, then persons and assignments
 * in one batch, then notifications. Only items from stages that succeeded leave the queue.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// What the phone app sends back. The app leaves each item in the congregation's "received"
    /// collection as one document: pID is the sending person, t the kind (pR report, cI contact
    /// information, aP away period, lR literature request, tC completed territory) and d the item,
    /// hidden with the congregation key. Downloaded items are kept with their documents, so that
    /// the ones the user has imported can be removed from the app's store.
    /// </summary>
    public partial class AppConnector : ObservableObject
    {
        /// <summary>
        /// Filled by DownloadAppPersonData and emptied at the start of each download, so items from
        /// an earlier download no longer match anything here.
        /// </summary>
        private readonly Dictionary<object, DocumentReference> receivedDocuments = new Dictionary<object, DocumentReference>();

        /// <summary>
        /// Rebuilt on each use from the current congregation ID, so every path in this file sits
        /// under congs/{ID}.
        /// </summary>
        private DocumentReference CongregationReference => db.Collection("congs").Document(JWSchedulerDataObject.Congregation.ID);

        /// <summary>
        /// Replaces the received lists of the data object with what the app holds now.
        /// </summary>
        public async Task<(AppStatus status, string error)> DownloadAppPersonData()
        {
            try
            {
                // Results are gathered in local lists and assigned to the data object only after
                // the loop. An exception midway returns Error and leaves the previous received
                // lists in place.
                var publisherReports = new List<PublisherReport>();
                var contactInformation = new List<ContactInformation>();
                var awayPeriods = new List<UnavailablePeriod>();
                var literatureRequests = new List<LiteratureRequest>();
                var completedTerritories = new List<Territory>();
                receivedDocuments.Clear();

                QuerySnapshot received = await CongregationReference.Collection("received").GetSnapshotAsync();
                foreach (DocumentSnapshot document in received.Documents)
                {
                    // A document missing any of the three fields is skipped without an error and
                    // is not tracked.
                    if (!document.ContainsField("t") || !document.ContainsField("d") || !document.ContainsField("pID")) { continue; }

                    // Firestore returns integers as long, which Convert.ToInt32 accepts, as it
                    // does a numeric string. A value outside the Int32 range throws.
                    int personID = Convert.ToInt32(document.GetValue<object>("pID"));
                    // The try encloses the whole loop, so one item that fails to decrypt or
                    // deserialize ends the entire download with Error, not just that item.
                    string data = Decrypt(document.GetValue<string>("d"));
                    object item = null;
                    // An unknown kind matches no case and leaves item null, so the document is
                    // neither listed nor tracked.
                    switch (document.GetValue<string>("t"))
                    {
                        case "pR":
                            var report = JsonConvert.DeserializeObject<PublisherReport>(data);
                            // Only reports take the sender from pID. The other kinds keep whatever
                            // their JSON holds.
                            report.SenderID = personID;
                            publisherReports.Add(report);
                            item = report;
                            break;
                        case "cI":
                            // A null result from CreateReceivedContactInformation is left out of
                            // the list, and because item stays null, it is not tracked either.
                            var information = CreateReceivedContactInformation(personID, JsonConvert.DeserializeObject<ExpandoObject>(data));
                            if (information != null) { contactInformation.Add(information); }
                            item = information;
                            break;
                        case "aP":
                            // A JSON literal null gives a null item, which is still added to the
                            // list but not tracked, so it can never be cleared from the store.
                            var awayPeriod = JsonConvert.DeserializeObject<UnavailablePeriod>(data);
                            awayPeriods.Add(awayPeriod);
                            item = awayPeriod;
                            break;
                        case "lR":
                            var literatureRequest = JsonConvert.DeserializeObject<LiteratureRequest>(data);
                            literatureRequests.Add(literatureRequest);
                            item = literatureRequest;
                            break;
                        case "tC":
                            var territory = JsonConvert.DeserializeObject<Territory>(data);
                            completedTerritories.Add(territory);
                            item = territory;
                            break;
                    }
                    // If two items compare equal, the later document's reference replaces the
                    // earlier one.
                    if (item != null) { receivedDocuments[item] = document.Reference; }
                }

                // The lists are replaced wholesale, not merged with earlier downloads.
                JWSchedulerDataObject.ReceivedPublisherReports = publisherReports;
                JWSchedulerDataObject.ReceivedContactInformation = contactInformation;
                JWSchedulerDataObject.ReceivedAwayPeriods = awayPeriods;
                JWSchedulerDataObject.ReceivedLiteratureRequests = literatureRequests;
                JWSchedulerDataObject.ReceivedCompletedTerritories = completedTerritories;

                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "AppConnector - DownloadAppPersonData(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Removes from the app's store the received items that have been imported.
        /// </summary>
        public async Task<(AppStatus appStatus, string errorMessage)> ClearImportedData(List<PublisherReport> publisherReports, List<ContactInformation> contactInformation, List<LiteratureRequest> literatureRequests, List<UnavailablePeriod> awayPeriods, List<Territory> completedTerritories)
        {
            try
            {
                WriteBatch batch = db.StartBatch();
                // Cast<object> lets the five differently typed lists be joined into one sequence.
                // A null list throws, and the method returns Error.
                var imported = publisherReports.Cast<object>().Concat(contactInformation).Concat(literatureRequests).Concat(awayPeriods).Concat(completedTerritories);
                foreach (object item in imported)
                {
                    // Items not found in the map, such as ones from an older download or ones
                    // already cleared, are ignored.
                    if (item != null && receivedDocuments.TryGetValue(item, out DocumentReference reference))
                    {
                        batch.Delete(reference);
                        receivedDocuments.Remove(item);
                    }
                }
                // A batched write is atomic, so either all queued deletes happen or none do.
                await batch.CommitAsync();
                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "AppConnector - ClearImportedData(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Adds the entries to the app log that GetAppLogs reads, as one hidden JSON list.
        /// </summary>
        public async Task<(AppStatus appStatus, string errorMessage)> SendAppLogs(List<AppData> appDataList)
        {
            try
            {
                // The whole list becomes one hidden string, keyed with the SHA-256 hash of the
                // congregation ID, the same key the masked fields elsewhere use.
                string logs = HelperMethods.HideString(JsonConvert.SerializeObject(appDataList), HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                // There is one document per UTC day, e.g. "20240315". With MergeAll the document
                // is created if missing and its other fields are kept. ArrayUnion appends the
                // string but skips one identical to an element already present.
                await CongregationReference.Collection("localLogs").Document(DateTime.UtcNow.ToString("yyyyMMdd"))
                    .SetAsync(new Dictionary<string, object> { { "logs", FieldValue.ArrayUnion(logs) } }, SetOptions.MergeAll);
                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "AppConnector - SendAppLogs(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Marks the congregation deleted for the app, the reverse of UpdateCongregationData.
        /// </summary>
        public async Task DisableApp()
        {
            try
            {
                // Only the deleted and lastAccessed fields change; MergeAll keeps the rest of the
                // congregation document.
                await CongregationReference.SetAsync(new Dictionary<string, object> { { "deleted", true }, { "lastAccessed", DateTime.UtcNow } }, SetOptions.MergeAll);
            }
            catch (Exception ex)
            {
                // Failure is only logged, so a caller cannot tell whether the flag was written.
                LogWriter.WriteLog("AppConnector - DisableApp(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Sends the queued app data: the congregation object for the congregation-wide kinds, the
        /// public witnessing schedule, each queued person and assignment once (removed ones are
        /// deleted; a duty of one person rewrites his person object), the queued field service and
        /// other groups (deleted when removed or gone), then a notification to the devices of each
        /// person whose assignment was written. What was sent leaves the queue and is returned for
        /// the app log.
        /// </summary>
        public async Task<(AppStatus status, string error, List<AppData> sent)> SendAppData()
        {
            // Collects the queue items whose stage succeeded; only these are removed from the
            // queue at the end.
            var sent = new List<AppData>();
            if (db == null)
            {
                (AppStatus status, string error) = await Connect(JWSchedulerDataObject.Congregation.ID, JWSchedulerDataObject.Congregation.CongregationPIN);
                // If Connect reports Connected but db is still null, the result is turned into
                // Error so the caller never sees success without a database.
                if (db == null) return (status == AppStatus.Connected ? AppStatus.Error : status, "AppConnector - SendAppData(): not connected. " + error, sent);
            }

            // A copy of the queue. Removing items at the end does not disturb these lists, and
            // items queued during the awaits stay for a later call.
            List<AppData> queue = JWSchedulerDataObject.AppDataList.ToList();
            // Errors pile up here while later stages still run, so one failed stage does not stop
            // the others.
            string errors = "";
            try
            {
                var congregationTypes = new[] { AppDataTypes.Congregation, AppDataTypes.AppFeatures, AppDataTypes.CongregationAnnouncement, AppDataTypes.CongregationDocument, AppDataTypes.CongregationEvent, AppDataTypes.CLMMeetingSchedule, AppDataTypes.WeekendMeetingSchedule, AppDataTypes.FieldServiceSchedule, AppDataTypes.LiteratureItems };
                List<AppData> congregationItems = queue.Where(x => congregationTypes.Contains(x.Type)).ToList();
                // Meeting schedules pass ScheduleID while the other kinds pass DataID.
                // Congregation fields and literature are sent as yes-or-no flags, not lists.
                if (congregationItems.Count > 0)
                {
                    (AppStatus status, string error) = await UpdateCongregationObject(congregationItems.Any(x => x.Type == AppDataTypes.AppFeatures || x.Type == AppDataTypes.Congregation),
                        congregationItems.Where(x => x.Type == AppDataTypes.CongregationAnnouncement).Select(x => x.DataID).ToList(),
                        congregationItems.Where(x => x.Type == AppDataTypes.CongregationDocument).Select(x => x.DataID).ToList(),
                        congregationItems.Where(x => x.Type == AppDataTypes.CongregationEvent).Select(x => x.DataID).ToList(),
                        congregationItems.Where(x => x.Type == AppDataTypes.CLMMeetingSchedule).Select(x => x.ScheduleID).ToList(),
                        congregationItems.Where(x => x.Type == AppDataTypes.WeekendMeetingSchedule).Select(x => x.ScheduleID).ToList(),
                        congregationItems.Where(x => x.Type == AppDataTypes.FieldServiceSchedule).Select(x => x.DataID).ToList(),
                        congregationItems.Any(x => x.Type == AppDataTypes.LiteratureItems));
                    if (status == AppStatus.Connected) sent.AddRange(congregationItems);
                    else errors += error + Environment.NewLine;
                }

                // Any queued schedule or reservation item triggers one full sync; no IDs are
                // passed.
                List<AppData> publicWitnessingItems = queue.Where(x => x.Type == AppDataTypes.PublicWitnessingSchedule || x.Type == AppDataTypes.PublicWitnessingReservation).ToList();
                if (publicWitnessingItems.Count > 0)
                {
                    (AppStatus status, string error) = await SyncPublicWitnessingReservations();
                    if (status == AppStatus.Connected) sent.AddRange(publicWitnessingItems);
                    else errors += error + Environment.NewLine;
                }

                List<AppData> groupItems = queue.Where(x => x.Type == AppDataTypes.FieldServiceGroup || x.Type == AppDataTypes.OtherGroup).ToList();
                // The last queued item of each group decides. Example: group 5 with Update then
                // Remove goes to the delete list, and group 7 with Update but absent from
                // OtherGroups is deleted too. Items with GroupID 0 are sent under no ID but still
                // leave the queue if the call succeeds.
                List<int> GroupIDs(AppDataTypes type, bool delete) => groupItems.Where(x => x.Type == type && x.GroupID > 0).GroupBy(x => x.GroupID)
                    .Where(items => delete == (items.Last().Action == AppDataActions.Remove || !(type == AppDataTypes.FieldServiceGroup ? JWSchedulerDataObject.FieldServiceGroups.Any(x => x.ID == items.Key) : JWSchedulerDataObject.OtherGroups.Any(x => x.ID == items.Key)))).Select(items => items.Key).ToList();
                if (groupItems.Count > 0)
                {
                    (AppStatus status, string error) = await UpdateGroupObjects(GroupIDs(AppDataTypes.OtherGroup, false), GroupIDs(AppDataTypes.FieldServiceGroup, false), GroupIDs(AppDataTypes.OtherGroup, true), GroupIDs(AppDataTypes.FieldServiceGroup, true));
                    if (status == AppStatus.Connected) sent.AddRange(groupItems);
                    else errors += error + Environment.NewLine;
                }

                // Persons and assignments are written in one batch; the last queued action of each
                // decides whether its document is written or deleted.
                WriteBatch batch = db.StartBatch();
                var batchItems = new List<AppData>();
                var written = new List<AppData>();
                // Queues a delete, or a merged set when create returns an object, and create is
                // not called for a delete. A null object records an error and returns false
                // without adding the items to batchItems, so they stay queued. The result is true
                // only for a written document, which is what decides notifications.
                bool Write(IGrouping<int, AppData> items, string collection, bool remove, Func<ExpandoObject> create)
                {
                    DocumentReference reference = CongregationReference.Collection(collection).Document(items.Key.ToString());
                    ExpandoObject data = remove ? null : create();
                    if (remove) batch.Delete(reference);
                    else if (data == null) { errors += "AppConnector - SendAppData(): " + collection + " " + items.Key + " could not be made." + Environment.NewLine; return false; }
                    else batch.Set(reference, data, SetOptions.MergeAll);
                    batchItems.AddRange(items);
                    return !remove;
                }

                // A duty-only group has no Person item, so LastOrDefault gives null and the choice
                // rests on whether the person is still in PersonsListApp. The return value is
                // ignored, so person objects never trigger notifications.
                foreach (var items in queue.Where(x => x.Type == AppDataTypes.Person || x.Type == AppDataTypes.Duty).GroupBy(x => x.PersonID))
                {
                    // A removed duty rewrites the person object; only a removed person deletes it.
                    Write(items, "personObjects", items.LastOrDefault(x => x.Type == AppDataTypes.Person)?.Action == AppDataActions.Remove || !JWSchedulerDataObject.PersonsListApp.Any(x => x.PersonID == items.Key), () => CreatePersonObject(items.Key));
                }
                foreach (var items in queue.Where(x => x.Type == AppDataTypes.CLMAssignment).GroupBy(x => x.DataID))
                {
                    CLMAssignment cLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.ID == items.Key);
                    // A missing assignment takes the delete branch, so the create lambda never
                    // receives null.
                    if (Write(items, "clmAssignments", cLMAssignment == null || items.Last().Action == AppDataActions.Remove, () => CreateCLMAssignmentObject(cLMAssignment))) written.Add(items.Last());
                }
                foreach (var items in queue.Where(x => x.Type == AppDataTypes.Assignment).GroupBy(x => x.DataID))
                {
                    // Field service assignments are taken off the app when the congregation stops sending them.
                    Assignment assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.ID == items.Key);
                    // The OR short-circuits, so assignment.Type is read only when the assignment
                    // exists.
                    if (Write(items, "assignments", assignment == null || items.Last().Action == AppDataActions.Remove || (!JWSchedulerDataObject.Congregation.SendFieldServiceAssignments && assignment.Type.IsFieldServiceAssignment()), () => CreateAssignmentObject(assignment))) written.Add(items.Last());
                }
                if (batchItems.Count > 0)
                {
                    // If the commit throws, the catch records it and batchItems never reach sent,
                    // so persons and assignments stay queued. Items from the earlier stages are
                    // still removed.
                    await batch.CommitAsync();
                    sent.AddRange(batchItems);
                }

                // written holds the last item of each written assignment. Grouping by PersonID
                // gives one notification per person.
                foreach (var items in written.GroupBy(x => x.PersonID))
                {
                    // A person with no registered device gets no notification and no error.
                    string[] tokens = JWSchedulerDataObject.Devices.Where(x => x.PersonID == items.Key).Select(x => x.Token).ToArray();
                    if (tokens.Length == 0) continue;
                    // Equal descriptions collapse to one line. Example: two assignments both
                    // described "Reading" give a one-line title.
                    var result = await SendNotifications(tokens, new Notification { Title = string.Join(Environment.NewLine, items.Select(x => x.Description).Distinct()) });
                    // Notification success is checked against Success, not Connected. A failure
                    // adds an error, but the items are already in sent and still leave the queue.
                    if (result.AppStatus != AppStatus.Success) errors += result.Message + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                errors += "AppConnector - SendAppData(): " + ex + Environment.NewLine;
            }

            foreach (AppData item in sent)
            {
                JWSchedulerDataObject.RemoveAppData(item);
            }
            // The status is Connected only when no stage added an error. Trim drops the trailing
            // newline of the last entry.
            return (errors == "" ? AppStatus.Connected : AppStatus.Error, errors.Trim(), sent);
        }

        /// <summary>
        /// Takes in the reservations made in the app (the pWR list of the schedule document) and
        /// then sends the schedule back with all reservations.
        /// </summary>
        public async Task<(AppStatus, string)> SyncPublicWitnessingReservations()
        {
            try
            {
                DocumentReference scheduleReference = CongregationReference.Collection("congregationObjects").Document("publicWitnessing");
                DocumentSnapshot snapshot = await scheduleReference.GetSnapshotAsync();
                if (snapshot.Exists && snapshot.ContainsField("pWR"))
                {
                    // GetValue<object> yields nested dictionaries and lists. The round trip
                    // through JSON turns them into the model type, and a null result is treated as
                    // an empty list.
                    var reservations = JsonConvert.DeserializeObject<List<PublicWitnessingReservation>>(JsonConvert.SerializeObject(snapshot.GetValue<object>("pWR")));
                    foreach (var reservation in reservations ?? new List<PublicWitnessingReservation>())
                    {
                        JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(reservation, false, true);
                    }
                }

                // The read above must come first, because this set has no merge option and
                // replaces the whole document, including the pWR field just read.
                await scheduleReference.SetAsync(CreatePublicWitnessingScheduleObject(true));
                return (AppStatus.Connected, "");
            }
            catch (Exception ex)
            {
                return (AppStatus.Error, "AppConnector - SyncPublicWitnessingReservations(): " + ex.ToString());
            }
        }
    }
}
