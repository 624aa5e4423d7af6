/*
 * Keeps local publisher reports, CLM schedules and CLM assignments in step with a Firestore store,
 * one method per kind, each given a snapshot that holds a timestamp field per kind. Each method
 * compares that server timestamp with the matching value in
 * JWSchedulerDataObject.LastUpdatedRecord. If the server is newer, it queries the kind's
 * subcollection under dataTimestamps for newer documents, decrypts and deserializes their JSON
 * "data" field, merges the result into the local collections and then advances the local
 * timestamp. If local is newer and the user has Edit access, it queues the newer local items
 * through AddSharedDataToSend. If the field is absent, it stamps every local item with the current
 * UTC time and queues it as setup. Failures are caught and recorded in ReceivedDataErrors instead
 * of being rethrown.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        #region Publisher Records
        /// <summary>
        /// Brings publisher reports up to date from the snapshot's publisherReportsTimestamp. Only
        /// one of three branches runs: pull, push-notice or initial setup. Equal timestamps, or a
        /// newer local copy without Edit access, change nothing.
        /// </summary>
        private async Task SyncPublisherReports(DocumentSnapshot snapshot)
        {

            try
            {
                // A missing document or a missing field both lead to the setup branch in the else
                // below, which treats local data as the starting point for the server.
                if (snapshot.Exists && snapshot.ContainsField("publisherReportsTimestamp"))
                {
                    long serverPublisherReportsTimestamp = snapshot.GetValue<long>("publisherReportsTimestamp");

                    // Timestamps are 14-digit yyyyMMddHHmmss numbers, so a plain numeric
                    // comparison orders them in time.
                    if (serverPublisherReportsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp)
                    {
                        // Server data is newer than local
                        var dataQuerySnapshot = await dataTimestamps.Collection("publisherReports").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp).GetSnapshotAsync();

                        // The query on the line above uses a strict greater-than on the local
                        // timestamp, so documents stamped exactly at the last sync are not fetched
                        // again. Progress is reset here and split evenly across the returned
                        // documents.
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // With 4 documents each step is 25, so progress reaches 100 after the last
                        // one. With 0 documents the double division gives Infinity, but the loop
                        // never runs, so progress stays 0.
                        var newCurrentProgress = 100d / dataQuerySnapshot.Documents.Count;

                        foreach (DocumentSnapshot documentSnapshot in dataQuerySnapshot.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += newCurrentProgress;

                            // Documents without a "data" field still count toward progress but
                            // change no local data.
                            if (documentSnapshot.ContainsField("data"))
                            {
                                // Server Data 
                                List<PublisherReport> serverPublisherReports = JsonConvert.DeserializeObject<List<PublisherReport>>(Decrypt(documentSnapshot.GetValue<string>("data")));

                                // Document Ids take the form memberID-serviceYear, the same form
                                // used for DataID when queuing below. If TryParse fails, the out
                                // value is 0.
                                _ = int.TryParse(documentSnapshot.Id.Split('-').FirstOrDefault(), out int memberID);
                                // The service year is read from the last dash-separated part. An
                                // Id with a non-numeric tail yields 0, which matches no local
                                // report, so nothing is removed before the server list is added.
                                _ = int.TryParse(documentSnapshot.Id.Split('-').LastOrDefault(), out int serviceYear);

                                // Local Data
                                var publisherRecordToDelete = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == memberID && x.Date.DateToServiceYear() == serviceYear).ToList();

                                // The whole local group for this member and service year is
                                // dropped before the server list is added. A local report that is
                                // missing from the server list therefore disappears, and the
                                // server document fully replaces the group.
                                foreach (PublisherReport publisherReport in publisherRecordToDelete)
                                {
                                    // Delete publisherRecord from local data
                                    JWSchedulerDataObject.RemovePublisherReport(publisherReport.ID, true);
                                }

                                // The second argument is true here, the same as in the removal
                                // call above.
                                foreach (PublisherReport publisherReport in serverPublisherReports)
                                {
                                    // Update local data with server data
                                    JWSchedulerDataObject.AddUpdatePublisherReport(publisherReport, true);
                                }
                            }
                        }

                        // The local timestamp advances only after every document has been applied.
                        // If an exception leaves the loop early, this line is skipped, and the
                        // next sync queries again from the old timestamp and reapplies documents
                        // already merged.
                        JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp = serverPublisherReportsTimestamp;
                        
                        return;
                    }
                    else if (serverPublisherReportsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp
                        && JWSchedulerDataObject.UserAccess.PersonPublisherRecordsAccess == ViewAccessTypes.Edit)
                    {
                        // Local reports stamped later than the server's value are the ones the
                        // server has not seen. They are only reported when the user has Edit
                        // access to publisher records.
                        var newerDataList = JWSchedulerDataObject.PublisherReports.Where(x => x.Timestamp > serverPublisherReportsTimestamp);
                        foreach (var publisherReport in newerDataList)
                        {
                            // DataID matches the memberID-serviceYear Id parsed on receipt, so a
                            // queued item names the same server document it would update.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = $"{publisherReport.PersonID}-{publisherReport.Date.DateToServiceYear()}",
                                Type = SharedDataTypes.PublisherReport,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                            });
                        }
                        return;
                    }
                }
                else
                {
                    // Takes the current UTC time as yyyyMMddHHmmss and parses it into a long,
                    // giving one shared stamp in the same numeric format as the server timestamps.
                    JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Iterates over a copy made by ToList, so the loop is unaffected if the
                    // underlying collection changes while it runs.
                    foreach (var publisherReport in JWSchedulerDataObject.PublisherReports.ToList())
                    {
                        // Every local report gets the same stamp, so a later comparison with the
                        // server sees the whole set as written at setup time.
                        publisherReport.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PublisherReportsTimestamp;

                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = $"{publisherReport.PersonID}-{publisherReport.Date.DateToServiceYear()}",
                            Type = SharedDataTypes.PublisherReport,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
                    return;
                }
            }
            catch (CryptographicException e)
            {
                // CryptographicException and FormatException are both recorded as data that could
                // not be decrypted. The more specific catches must come before the general
                // Exception catch for C# to accept them. DataID holds the local time to the
                // minute, so two errors in the same minute share a DataID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublisherReport]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (FormatException f)
            {
                // Any FormatException raised anywhere in the try lands here, not only one raised
                // from Decrypt.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublisherReport]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{f.GetType()?.ToString() + " " + f.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (Exception e)
            {
                // Any other failure is recorded with the generic error text. Like the catches
                // above, it ends the method quietly and leaves the local timestamp unchanged.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.PublisherReport]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
        }
        #endregion Publisher Records

        #region CLM Schedules
        /// <summary>
        /// Follows the same three-way pattern as publisher reports, keyed on cLMSchedulesTimestamp.
        /// Each server document carries a single schedule rather than a list, so no local items are
        /// removed first.
        /// </summary>
        private async Task SyncCLMSchedules(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("cLMSchedulesTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("cLMSchedulesTimestamp");

                    // The query on the line below reads the "clmSchedules" subcollection, spelled
                    // differently from the "cLMSchedulesTimestamp" field checked above.
                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp)
                    {
                        // Server data is newer than local
                        var dataQuerySnapshot = await dataTimestamps.Collection("clmSchedules").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp).GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Progress is divided evenly across documents. For example, 5 documents
                        // give steps of 20.
                        var newCurrentProgress = 100d / dataQuerySnapshot.Documents.Count;

                        foreach (DocumentSnapshot documentSnapshot in dataQuerySnapshot.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += newCurrentProgress;

                            if (documentSnapshot.ContainsField("data"))
                            {
                                // One decrypted document deserializes to one CLMSchedule.
                                CLMSchedule serverCLMSchedule = JsonConvert.DeserializeObject<CLMSchedule>(Decrypt(documentSnapshot.GetValue<string>("data")));

                                // Adds or updates that schedule in place. Local schedules that are
                                // absent from the server results are left untouched.
                                JWSchedulerDataObject.AddUpdateCLMSchedule(serverCLMSchedule, true);
                            }
                        }

                        // Advances only after the loop completes, so a failure part-way means the
                        // same documents are fetched again on the next sync.
                        JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp = serverLastUpdated;

                        return;
                    }
                    else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp
                        && JWSchedulerDataObject.UserAccess.ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit)
                    {
                        // The push notice depends on ScheduleLifeAndMinistryMeetingAccess, the
                        // same access right that CLM assignments check.
                        var newerDataList = JWSchedulerDataObject.CLMSchedules.Where(x => x.Timestamp > serverLastUpdated);
                        foreach (var clmSchedule in newerDataList)
                        {
                            // Schedules are identified by their date alone in yyyyMMdd form.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = clmSchedule.Date.ToString("yyyyMMdd"),
                                Type = SharedDataTypes.CLMSchedule,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                            });
                        }
                        return;
                    }
                }
                else
                {
                    // Same setup stamping as for publisher reports: one UTC yyyyMMddHHmmss value
                    // is applied to every local schedule.
                    JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Iterates over a copy made by ToList, so the loop is unaffected if
                    // CLMSchedules changes meanwhile.
                    foreach (var clmSchedule in JWSchedulerDataObject.CLMSchedules.ToList())
                    {
                        clmSchedule.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CLMSchedulesTimestamp;

                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = clmSchedule.Date.ToString("yyyyMMdd"),
                            Type = SharedDataTypes.CLMSchedule,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
                    return;
                }
            }
            catch (CryptographicException e)
            {
                // Decryption and format failures share the same user-facing text. Only the
                // attached exception type and message tell them apart.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMSchedule]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString() + " " + e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (FormatException f)
            {
                // Any FormatException from inside the try ends up here, and the timestamp stays
                // unchanged.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMSchedule]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{f.GetType()?.ToString() + " " + f.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (Exception e)
            {
                // Catches everything else, so the caller never sees an exception from this method.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMSchedule]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
        }
        #endregion CLM Schedules

        #region CLM Assignments
        /// <summary>
        /// Uses the same pattern for CLM assignments, keyed on cLMAssignmentsTimestamp. Server
        /// documents group assignments by meeting date and by whether they are school parts. This
        /// branch does not touch CurrentProgress.
        /// </summary>
        private async Task SyncCLMAssignments(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("cLMAssignmentsTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("cLMAssignmentsTimestamp");

                    // Queries the "cLMAssignments" subcollection for documents newer than the
                    // local assignments timestamp.
                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp)
                    {
                        // Server data is newer than local
                        var dataQuerySnapshot = await dataTimestamps.Collection("cLMAssignments").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp).GetSnapshotAsync();

                        // Each document replaces one local group, so the order in which documents
                        // are returned does not matter as long as their Ids differ.
                        foreach (DocumentSnapshot documentSnapshot in dataQuerySnapshot.Documents)
                        {
                            if (documentSnapshot.ContainsField("data"))
                            {

                                // Server Data 
                                var serverCLMAssignments = JsonConvert.DeserializeObject<List<CLMAssignment>>(Decrypt(documentSnapshot.GetValue<string>("data")));

                                // Ids take the form yyyyMMdd-True or yyyyMMdd-False, matching the
                                // DataID built when queuing. The date part is kept as a string and
                                // compared textually against local dates formatted the same way.
                                string dateString = documentSnapshot.Id.Split('-').FirstOrDefault();
                                // bool.TryParse accepts "True" and "False" without regard to case,
                                // which matches how IsSchoolPart is interpolated into DataID. A
                                // tail that cannot be parsed yields false.
                                _ = bool.TryParse(documentSnapshot.Id.Split('-').LastOrDefault(), out bool isSchoolPart);

                                // Local Data
                                var assignmentsToRemove = JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.ToString("yyyyMMdd") == dateString && x.IsSchoolPart == isSchoolPart).ToList();

                                // Removes every local assignment for that date and school-part
                                // flag, so the server list becomes the complete set for the group.
                                foreach (var assignment in assignmentsToRemove)
                                {
                                    JWSchedulerDataObject.RemoveCLMAssignment(assignment.ID, true);
                                }

                                // Adds the server assignments after the removal. Reversing the
                                // order would delete the newly added entries along with the old
                                // ones.
                                foreach (var assignment in serverCLMAssignments)
                                {
                                    JWSchedulerDataObject.AddUpdateCLMAssignment(assignment, true);
                                }
                            }
                        }

                        // Set only after all documents have been applied. An exception earlier
                        // leaves the old value in place, so the next sync retries the same range.
                        JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp = serverLastUpdated;

                        return;
                    }
                    else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp
                        && JWSchedulerDataObject.UserAccess.ScheduleLifeAndMinistryMeetingAccess == ViewAccessTypes.Edit)
                    {
                        // Local assignments newer than the server are queued only for users with
                        // Edit access to Life and Ministry meeting scheduling.
                        var newerDataList = JWSchedulerDataObject.CLMAssignments.Where(x => x.Timestamp > serverLastUpdated);
                        foreach (var clmAssignment in newerDataList)
                        {
                            // DataID combines the date and the school-part flag, for example
                            // 20-character-free "yyyyMMdd-True" for school parts, so each queued
                            // item names one server group.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = $"{clmAssignment.Date.ToString("yyyyMMdd")}-{clmAssignment.IsSchoolPart}",
                                Type = SharedDataTypes.CLMAssignment,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                            });
                        }
                        return;
                    }
                }
                else
                {
                    // Setup branch: one shared UTC stamp marks every local assignment as current
                    // before all of them are queued.
                    JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    foreach (var clmAssignment in JWSchedulerDataObject.CLMAssignments.ToList())
                    {
                        clmAssignment.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CLMAssignmentsTimestamp;

                        // Assignments that share a date and flag produce identical DataIDs, so one
                        // queued entry is added per assignment, not per group.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = $"{clmAssignment.Date.ToString("yyyyMMdd")}-{clmAssignment.IsSchoolPart}",
                            Type = SharedDataTypes.CLMAssignment,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
                    return;
                }
            }
            catch (CryptographicException e)
            {
                // A failed decryption of any assignment document stops processing the remaining
                // documents and is recorded here.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMAssignment]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString() + " " + e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (FormatException f)
            {
                // FormatException is reported with the same decryption text as a cryptographic
                // failure.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMAssignment]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{f.GetType()?.ToString() + " " + f.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
            catch (Exception e)
            {
                // Any other exception is logged with the generic error text, and the assignments
                // timestamp is not advanced.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CLMAssignment]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                });
            }
        }
        #endregion CLM Assignments
    }
}
