/*
 * Brings local congregation field service reports, field service groups and other groups into line
 * with shared Firestore data, one record kind per method, each driven by a timestamp field on the
 * passed snapshot. Each method compares that server timestamp with the matching value in
 * JWSchedulerDataObject.LastUpdatedRecord. When the server is newer it fetches the changed
 * documents under dataTimestamps, decrypts and deserializes them, and merges them in. When the
 * server is older and the user has edit access, it queues the newer local records. When the field
 * is absent, it stamps and queues every local record. Exceptions inside each method are caught and
 * added to ReceivedDataErrors instead of propagating.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        /// <summary>
        /// Three outcomes depend on the snapshot: download and merge when the server timestamp is
        /// ahead, queue local reports newer than the server when it is behind and the user can edit
        /// reports, or first-time setup when no shared timestamp exists; equal timestamps do
        /// nothing.
        /// </summary>
        async private Task SyncCongregationFieldServiceReports(DocumentSnapshot snapshot)
        {
            // Every failure below is turned into a ReceivedDataErrors entry, so awaiting this
            // method completes normally even when the sync fails.
            try
            {
                // A missing document or a missing timestamp field both mean nothing has been
                // shared yet, so control goes to the setup branch at the bottom.
                if (snapshot.Exists && snapshot.ContainsField("congregationFieldServiceReportsTimestamp"))
                {
                    // there is shared data - check for new records
                    long serverCongregationFieldServiceReportsTimestamp = snapshot.GetValue<long>("congregationFieldServiceReportsTimestamp");

                    // The comparison is strict, so a server value equal to the stored one leaves
                    // local data untouched.
                    if (serverCongregationFieldServiceReportsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp)
                    {
                        // get data
                        Query fsReportQuery = dataTimestamps.Collection("congregationFieldServiceReports").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp);
                        // The stored local timestamp is the exclusive lower bound, so only
                        // documents written after the last successful sync come back.
                        QuerySnapshot fsReportQuerySnapshot = await fsReportQuery.GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Splits 100 across the returned documents, e.g. 4 documents give 25 each
                        // and reach 100 after the loop; with no documents the double division
                        // yields infinity without throwing, but the loop never runs to add it.
                        double progressIncrement = 100.0 / fsReportQuerySnapshot.Documents.Count;

                        foreach (DocumentSnapshot fsReportDocumentSnapshot in fsReportQuerySnapshot.Documents)
                        {
                            // Progress is advanced before the data check, so documents without a
                            // data field still count toward the total.
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;

                            // Documents lacking a data field are skipped rather than treated as
                            // errors.
                            if (fsReportDocumentSnapshot.ContainsField("data"))
                            {
                                // The stored value is decrypted first and the resulting text
                                // parsed as JSON; the catch blocks below report
                                // CryptographicException and FormatException as data that could
                                // not be decrypted.
                                CongregationFieldServiceReport congregationFieldServiceReport = JsonConvert.DeserializeObject<CongregationFieldServiceReport>(Decrypt(fsReportDocumentSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateCongregationFieldServiceReport(congregationFieldServiceReport, true);
                            }
                        }

                        // Set only after every document has been merged, so an exception part way
                        // through leaves the old value and the next sync queries the same range
                        // again.
                        JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = serverCongregationFieldServiceReportsTimestamp;
                    }
                    else if (serverCongregationFieldServiceReportsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp && JWSchedulerDataObject.UserAccess.CongregationFieldServiceReportAccess == ViewAccessTypes.Edit)
                    {
                        // just update
                        foreach (CongregationFieldServiceReport fsReport in JWSchedulerDataObject.CongregationFieldServiceReports.Where(x => x.Timestamp > serverCongregationFieldServiceReportsTimestamp))
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = fsReport.Date.ToString("yyyyMMdd"), Type = SharedDataTypes.CongregationFieldServiceReport, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
                else
                {
                    // populate first time data and timestamp and upload
                    JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // ToList iterates a copy, so the loop is not affected if the underlying
                    // collection changes while records are queued. The new timestamp set just
                    // above is the current UTC time as 14 digits, year first, so numeric order
                    // follows time order.
                    foreach (CongregationFieldServiceReport fsReport in JWSchedulerDataObject.CongregationFieldServiceReports.ToList())
                    {
                        // Each local report gets the same value as the stored timestamp, so later
                        // comparisons see them as already in step with what is being uploaded.
                        fsReport.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.CongregationFieldServiceReportsTimestamp;
                        // The report date formatted as eight digits, year first, serves as the
                        // record's ID in the upload queue.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = fsReport.Date.ToString("yyyyMMdd"), Type = SharedDataTypes.CongregationFieldServiceReport, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException cex)
            {
                // DataID is the local time to the minute, so two errors logged in the same minute
                // share an ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationFieldServiceReport] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + cex.GetType()?.ToString() + " " + cex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (FormatException fex)
            {
                // A FormatException from any step is reported with the same could-not-be-decrypted
                // text as a cryptographic failure.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationFieldServiceReport] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fex.GetType()?.ToString() + " " + fex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (Exception ex)
            {
                // Any other exception is reported with the generic error text; the stored
                // timestamp is not advanced, so the same range is retried next time.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.CongregationFieldServiceReport] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
        }

        /// <summary>
        /// Follows the same flow as the report sync but also applies deletions, and the upload of
        /// newer local groups depends on CongregationGroupsAccess being Edit.
        /// </summary>
        async private Task SyncFieldServiceGroups(DocumentSnapshot snapshot)
        {
            // As in the report sync, exceptions end up in ReceivedDataErrors and the task
            // completes normally.
            try
            {
                // Absence of the document or of this field sends control to first-time setup.
                if (snapshot.Exists && snapshot.ContainsField("fieldServiceGroupsTimestamp"))
                {
                    // there is shared data - check for new records
                    long serverFieldServiceGroupsTimestamp = snapshot.GetValue<long>("fieldServiceGroupsTimestamp");

                    // Only a strictly newer server value triggers a download.
                    if (serverFieldServiceGroupsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp)
                    {
                        // get data
                        Query fsGroupQuery = dataTimestamps.Collection("fieldServiceGroups").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp);
                        // Only group documents written after the last stored timestamp are
                        // fetched.
                        QuerySnapshot fsGroupQuerySnapshot = await fsGroupQuery.GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Gives each fetched group an equal share of 100; with zero documents the
                        // loop never adds the infinite increment.
                        double progressIncrement = 100.0 / fsGroupQuerySnapshot.Documents.Count;

                        foreach (DocumentSnapshot fsDocumentSnapshot in fsGroupQuerySnapshot.Documents)
                        {
                            // Counted before the data check, so groups without data still move the
                            // progress.
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;

                            // Group documents without a data field are ignored.
                            if (fsDocumentSnapshot.ContainsField("data"))
                            {
                                // Decrypted and deserialized in one expression; a failure in
                                // either step jumps to the catch blocks and stops the rest of the
                                // sync.
                                FieldServiceGroup fsGroup = JsonConvert.DeserializeObject<FieldServiceGroup>(Decrypt(fsDocumentSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateFieldServiceGroup(fsGroup, true);
                            }
                        }

                        // get deleted records
                        Query fsDeletedQuery = dataTimestamps.Collection("fieldServiceGroupsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp);
                        // Deletions live in a separate collection and use the same exclusive lower
                        // bound, so they are read after all updates have been merged.
                        QuerySnapshot fsDeletedQuerySnapshot = await fsDeletedQuery.GetSnapshotAsync();
                        // Because deletions run after updates, a group that appears in both result
                        // sets ends up removed.
                        foreach (DocumentSnapshot fsDeletedDocumentSnapshot in fsDeletedQuerySnapshot.Documents)
                        {
                            // The deleted document's ID must be an integer string; anything else
                            // makes int.Parse throw FormatException, which is logged by the second
                            // catch block.
                            int deletedID = int.Parse(fsDeletedDocumentSnapshot.Id);
                            JWSchedulerDataObject.RemoveFieldServiceGroup(deletedID, true);
                        }

                        // Advanced only after both updates and deletions succeed, so a failure in
                        // either repeats the whole range next time.
                        JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp = serverFieldServiceGroupsTimestamp;
                    }
                    else if (serverFieldServiceGroupsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
                    {
                        // just update
                        foreach (FieldServiceGroup fsGroup in JWSchedulerDataObject.FieldServiceGroups.Where(x => x.Timestamp > serverFieldServiceGroupsTimestamp))
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = fsGroup.ID.ToString(), Type = SharedDataTypes.FieldServiceGroup, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
                else
                {
                    // populate first time data and timestamp and upload
                    JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // A copy of the list is iterated, keeping the loop independent of changes to
                    // the collection.
                    foreach (FieldServiceGroup fsGroup in JWSchedulerDataObject.FieldServiceGroups.ToList())
                    {
                        // Gives every local group the new shared timestamp so later syncs compare
                        // them against it.
                        fsGroup.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceGroupsTimestamp;
                        // The group's numeric ID as a string identifies the record in the upload
                        // queue.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = fsGroup.ID.ToString(), Type = SharedDataTypes.FieldServiceGroup, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException cex)
            {
                // Uses the field service group label in the description so the error can be traced
                // to this record kind.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceGroup] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + cex.GetType()?.ToString() + " " + cex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (FormatException fex)
            {
                // Also catches FormatException from int.Parse on deleted IDs, reported with the
                // same decryption text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceGroup] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fex.GetType()?.ToString() + " " + fex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (Exception ex)
            {
                // Anything else is logged with the generic error label and the stored timestamp
                // stays unchanged.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceGroup] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
        }

        /// <summary>
        /// Works like the field service group sync for other groups, reading the otherGroups and
        /// otherGroupsDeleted collections; uploading newer local groups is likewise gated by
        /// CongregationGroupsAccess.
        /// </summary>
        async private Task SyncOtherGroups(DocumentSnapshot snapshot)
        {
            // Errors are recorded in ReceivedDataErrors rather than rethrown.
            try
            {
                // No document or no otherGroupsTimestamp field means first-time setup.
                if (snapshot.Exists && snapshot.ContainsField("otherGroupsTimestamp"))
                {
                    // there is shared data - check for new records
                    long serverOtherGroupsTimestamp = snapshot.GetValue<long>("otherGroupsTimestamp");

                    // A strictly newer server timestamp triggers the download; equal values do
                    // nothing.
                    if (serverOtherGroupsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp)
                    {
                        // get data
                        Query otherGroupQuery = dataTimestamps.Collection("otherGroups").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp);
                        // Fetches only other-group documents newer than the stored timestamp.
                        QuerySnapshot otherGroupQuerySnapshot = await otherGroupQuery.GetSnapshotAsync();

                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Divides progress evenly across the fetched documents, e.g. 5 documents
                        // add 20 each.
                        double progressIncrement = 100.0 / otherGroupQuerySnapshot.Documents.Count;

                        foreach (DocumentSnapshot otherGroupDocumentSnapshot in otherGroupQuerySnapshot.Documents)
                        {
                            // Advanced before the data check, so every document counts.
                            JWSchedulerDataObject.CurrentProgress += progressIncrement;

                            // Documents without data are skipped.
                            if (otherGroupDocumentSnapshot.ContainsField("data"))
                            {
                                // Decrypted text is deserialized into an OtherGroup before
                                // merging; failures go to the catch blocks.
                                OtherGroup otherGroup = JsonConvert.DeserializeObject<OtherGroup>(Decrypt(otherGroupDocumentSnapshot.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateOtherGroup(otherGroup, true);
                            }
                        }

                        // get deleted records
                        Query otherGroupDeletedQuery = dataTimestamps.Collection("otherGroupsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp);
                        // Deleted other groups are read after updates with the same exclusive
                        // lower bound.
                        QuerySnapshot otherGroupDeletedQuerySnapshot = await otherGroupDeletedQuery.GetSnapshotAsync();
                        foreach (DocumentSnapshot otherGroupDeletedDocumentSnapshot in otherGroupDeletedQuerySnapshot.Documents)
                        {
                            // Document IDs here must parse as integers, otherwise FormatException
                            // is thrown and logged.
                            int deletedID = int.Parse(otherGroupDeletedDocumentSnapshot.Id);
                            // Running after the merge means a group both updated and deleted in
                            // the same range ends up removed.
                            JWSchedulerDataObject.RemoveOtherGroup(deletedID, true);
                        }

                        // Stored last, so any earlier exception leaves the previous timestamp and
                        // the range is fetched again.
                        JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp = serverOtherGroupsTimestamp;
                    }
                    else if (serverOtherGroupsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
                    {
                        // just update
                        foreach (OtherGroup otherGroup in JWSchedulerDataObject.OtherGroups.Where(x => x.Timestamp > serverOtherGroupsTimestamp))
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = otherGroup.ID.ToString(), Type = SharedDataTypes.OtherGroup, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
                else
                {
                    // populate first time data and timestamp and upload
                    JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Iterates a copy of the other groups list.
                    foreach (OtherGroup otherGroup in JWSchedulerDataObject.OtherGroups.ToList())
                    {
                        // Every local other group is stamped with the shared timestamp so later
                        // comparisons see it as synced.
                        otherGroup.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.OtherGroupsTimestamp;
                        // Queued by ID string with the SETUP marker for first-time upload.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = otherGroup.ID.ToString(), Type = SharedDataTypes.OtherGroup, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException cex)
            {
                // Labelled with the other group type name for the decryption failure message.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.OtherGroup] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + cex.GetType()?.ToString() + " " + cex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (FormatException fex)
            {
                // FormatException, including from a non-integer deleted ID, gets the decryption
                // message too.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.OtherGroup] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fex.GetType()?.ToString() + " " + fex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
            catch (Exception ex)
            {
                // All remaining exceptions are logged with the generic error text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData() { DataID = DateTime.Now.ToString("yyyyMMddHHmm"), Type = SharedDataTypes.ReceiveDataError, Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.OtherGroup] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
            }
        }
    }
}
