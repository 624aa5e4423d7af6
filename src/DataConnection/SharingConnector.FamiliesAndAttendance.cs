/*
 * Keeps three kinds of shared records in step between the local JWSchedulerDataObject store and
 * the cloud store reached through dataTimestamps: families, meeting attendance records and
 * territory areas. Each method reads one timestamp field from the given snapshot and compares it
 * with the matching value in LastUpdatedRecord. If the server is newer, it downloads the changed
 * encrypted records, applies them, and then advances the local timestamp. If the local side is
 * newer and the user may edit, it queues the newer local items to send. If the field is absent, it
 * stamps and queues every local item. Any exception is logged to ReceivedDataErrors instead of
 * propagating.
 */
using Google.Cloud.Firestore;
using Ionic.Zip;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        /// <summary>
        /// Chooses one of three paths from the "familiesTimestamp" field: pull server changes,
        /// re-queue newer local families, or treat the data as never shared and queue all families.
        /// Equal timestamps do nothing.
        /// </summary>
        private async Task SyncFamilies(DocumentSnapshot snapshot)
        {
            try
            {
                // A missing document or missing field falls to the else branch, which treats
                // families as never shared and seeds the server from local data.
                if (snapshot.Exists && snapshot.ContainsField("familiesTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("familiesTimestamp");
                    // Timestamps are 14-digit yyyyMMddHHmmss numbers, so numeric order matches
                    // time order and a plain comparison works.
                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp)
                    {
                        // Fetches only families written after the last applied server timestamp,
                        // so each pull is incremental and not a full download.
                        QuerySnapshot families = await dataTimestamps.Collection("families").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp)
                        .GetSnapshotAsync();
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Each document adds an equal share of 100 percent; for example, 4
                        // documents give 25 each, so progress ends at 100. With zero documents the
                        // division yields infinity, but the loop never runs and progress stays at
                        // 0.
                        double progressValue = 100 / (double)families.Documents.Count;
                        foreach (DocumentSnapshot document in families.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressValue;
                            // Documents without a "data" field still count toward progress but
                            // change nothing locally.
                            if (document.ContainsField("data"))
                            {
                                // The payload is decrypted and then deserialized from JSON. A
                                // decryption failure leaves the loop, skips the timestamp update
                                // below, and lands in the CryptographicException handler. Passing
                                // true to AddUpdateFamily marks the change as coming from the
                                // shared store.
                                Family family = JsonConvert.DeserializeObject<Family>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateFamily(family, true);
                            }
                        }
                        // Deletions are read only after updates are applied, using the same lower
                        // timestamp bound, so a family that was updated and then deleted in the
                        // same window ends up removed.
                        QuerySnapshot familiesDeleted = await dataTimestamps.Collection("familiesDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp)
                        .GetSnapshotAsync();
                        foreach (DocumentSnapshot document in familiesDeleted.Documents)
                        {
                            // The document ID is the numeric family ID; a non-numeric ID throws
                            // FormatException, which is caught by the handler below.
                            int familyID = Int32.Parse(document.Id);
                            JWSchedulerDataObject.RemoveFamily(familyID, true);
                        }
                        // The local timestamp advances only after all updates and deletions
                        // succeed. If anything throws earlier, the next sync queries again from
                        // the old timestamp and reapplies the same records.
                        JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp = serverLastUpdated;
                    }
                    // After a successful pull the two timestamps are equal, so this branch runs
                    // only when the local stamp was already ahead. Only users with Edit access to
                    // congregation groups queue data to send.
                    if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp && JWSchedulerDataObject.UserAccess.CongregationGroupsAccess == ViewAccessTypes.Edit)
                    {
                        // Selects families changed after the server's last stamp, which are the
                        // ones the server has not yet seen.
                        foreach (Family family in JWSchedulerDataObject.Families.Where(x => x.Timestamp > serverLastUpdated))
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = family.ID.ToString(),
                                Type = SharedDataTypes.Family,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }
                }
                else
                {
                    // Sets a fresh UTC stamp in yyyyMMddHHmmss form so that every seeded family
                    // carries the same timestamp as the local record.
                    JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // ToList enumerates a copy, so changes to Families during the loop cannot
                    // break the enumeration.
                    foreach (Family family in JWSchedulerDataObject.Families.ToList())
                    {
                        // Giving each family the new stamp keeps it within the local-newer filter
                        // used on later syncs until the server reports the same or a later stamp.
                        family.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FamiliesTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(
                        new SharedData()
                        {
                            DataID = family.ID.ToString(),
                            Type = SharedDataTypes.Family,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // The error ID is the local time to the minute, so two errors in the same minute
                // share a DataID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Family] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (FormatException ex)
            {
                // FormatException gets the same could-not-be-decrypted message as
                // CryptographicException; this includes the exception from Int32.Parse on a
                // deleted-document ID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Family] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (Exception ex)
            {
                // Any other failure, such as a query error, is logged with the generic error text.
                // The method then returns normally, so callers see no exception.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Family] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
        }

        /// <summary>
        /// Follows the same three-path pattern as SyncFamilies for
        /// "meetingAttendanceRecordsTimestamp", but it has no deletion pass and only applies
        /// additions and updates.
        /// </summary>
        private async Task SyncMeetingAttendanceRecords(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("meetingAttendanceRecordsTimestamp"))
                {
                    long serverMeetingAttendanceRecordsTimestamp = snapshot.GetValue<long>("meetingAttendanceRecordsTimestamp");
                    // A server stamp ahead of the local one means other users wrote attendance
                    // records that this client has not yet applied.
                    if (serverMeetingAttendanceRecordsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp)
                    {
                        // Pulls only records stamped after the last applied server timestamp.
                        QuerySnapshot meetingAttendanceRecords = await dataTimestamps.Collection("meetingAttendanceRecords").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp)
                        .GetSnapshotAsync();
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Progress is reset to 0 and then shared evenly, so 5 records give 20
                        // each. An empty result leaves progress at 0.
                        double progressValue = 100 / (double)meetingAttendanceRecords.Documents.Count;
                        foreach (DocumentSnapshot document in meetingAttendanceRecords.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressValue;
                            if (document.ContainsField("data"))
                            {
                                // Decrypted JSON is deserialized into a record and applied with
                                // the shared-source flag set to true.
                                MeetingAttendanceRecord meetingAttendanceRecord = JsonConvert.DeserializeObject<MeetingAttendanceRecord>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateMeetingAttendanceRecord(meetingAttendanceRecord, true);
                            }
                        }
                        // This is reached only if every record decrypted and deserialized. A
                        // failure keeps the old timestamp, so the same window is fetched again
                        // next time.
                        JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = serverMeetingAttendanceRecordsTimestamp;
                    }
                    // The write path here depends on CongregationMeetingAttendanceAccess, not on
                    // the groups access used for families.
                    if (serverMeetingAttendanceRecordsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp && JWSchedulerDataObject.UserAccess.CongregationMeetingAttendanceAccess == ViewAccessTypes.Edit)
                    {
                        // The record ID is used as DataID directly, with no ToString, unlike the
                        // numeric IDs of families and territory areas.
                        foreach (MeetingAttendanceRecord meetingAttendanceRecord in JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Timestamp > serverMeetingAttendanceRecordsTimestamp))
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = meetingAttendanceRecord.ID,
                                Type = SharedDataTypes.MeetingAttendanceRecord,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }
                }
                else
                {
                    // Seeds the shared store with a new UTC yyyyMMddHHmmss stamp when the server
                    // has no attendance timestamp field.
                    JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // Every local record is restamped and queued with FieldsChanged "SETUP". The
                    // loop walks a ToList copy of the collection.
                    foreach (MeetingAttendanceRecord meetingAttendanceRecord in JWSchedulerDataObject.MeetingAttendanceRecords.ToList())
                    {
                        meetingAttendanceRecord.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.MeetingAttendanceRecordsTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(
                        new SharedData()
                        {
                            DataID = meetingAttendanceRecord.ID,
                            Type = SharedDataTypes.MeetingAttendanceRecord,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // The description combines the localized name for attendance records with the
                // could-not-be-decrypted text and the exception type and message.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MeetingAttendanceRecord] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (FormatException ex)
            {
                // A FormatException is reported with the same decryption wording as a
                // cryptographic failure.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MeetingAttendanceRecord] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (Exception ex)
            {
                // This is the catch-all for any other exception, so a failed attendance sync is
                // recorded and never thrown to the caller.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.MeetingAttendanceRecord] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
        }

        /// <summary>
        /// Same reconciliation as SyncFamilies, keyed on "territoryAreasTimestamp" and gated by
        /// TerritoriesAccess. It applies updates first, then deletions from
        /// "territoryAreasDeleted".
        /// </summary>
        private async Task SyncTerritoryAreas(DocumentSnapshot snapshot)
        {
            try
            {
                if (snapshot.Exists && snapshot.ContainsField("territoryAreasTimestamp"))
                {
                    long serverTerritoryAreasTimestamp = snapshot.GetValue<long>("territoryAreasTimestamp");
                    // A server stamp greater than the local one triggers the pull; equal stamps
                    // skip both branches.
                    if (serverTerritoryAreasTimestamp > JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp)
                    {
                        QuerySnapshot territoryAreas = await dataTimestamps.Collection("territoryAreas").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp)
                        .GetSnapshotAsync();
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // Each area document adds 100 divided by the count to CurrentProgress; 8
                        // documents add 12.5 each.
                        double progressValue = 100 / (double)territoryAreas.Documents.Count;
                        foreach (DocumentSnapshot document in territoryAreas.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressValue;
                            if (document.ContainsField("data"))
                            {
                                // Areas are decrypted, deserialized and applied with the
                                // shared-source flag set to true. Documents lacking "data" are
                                // skipped.
                                TerritoryArea territoryArea = JsonConvert.DeserializeObject<TerritoryArea>(Decrypt(document.GetValue<string>("data")));
                                JWSchedulerDataObject.AddUpdateTerritoryArea(territoryArea, true);
                            }
                        }
                        // Runs after the updates, so an area both changed and deleted since the
                        // last sync is left removed.
                        QuerySnapshot territoryAreasDeleted = await dataTimestamps.Collection("territoryAreasDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp)
                        .GetSnapshotAsync();
                        foreach (DocumentSnapshot document in territoryAreasDeleted.Documents)
                        {
                            // The document ID must parse as an integer area ID; otherwise
                            // FormatException ends the sync before the timestamp advances.
                            int territoryAreaID = Int32.Parse(document.Id);
                            JWSchedulerDataObject.RemoveTerritoryArea(territoryAreaID, true);
                        }
                        // Advancing the stamp only here prevents a partial pull from being treated
                        // as complete.
                        JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp = serverTerritoryAreasTimestamp;
                    }
                    // Only Edit access to territories lets this client queue local areas newer
                    // than the server stamp.
                    if (serverTerritoryAreasTimestamp < JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp && JWSchedulerDataObject.UserAccess.TerritoriesAccess == ViewAccessTypes.Edit)
                    {
                        // Area timestamps above the server's stamp identify local edits that the
                        // server lacks.
                        foreach (TerritoryArea area in JWSchedulerDataObject.TerritoryAreas.Where(x => x.Timestamp > serverTerritoryAreasTimestamp))
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = area.ID.ToString(),
                                Type = SharedDataTypes.TerritoryArea,
                                FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                                SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                            });
                        }
                    }
                }
                else
                {
                    // Without a server field, a new UTC stamp is recorded and every local area is
                    // pushed as initial setup.
                    JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    foreach (TerritoryArea territoryArea in JWSchedulerDataObject.TerritoryAreas.ToList())
                    {
                        // Each area is stamped before queuing so that its Timestamp matches the
                        // new LastUpdatedRecord value.
                        territoryArea.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryAreasTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(
                        new SharedData()
                        {
                            DataID = territoryArea.ID.ToString(),
                            Type = SharedDataTypes.TerritoryArea,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // Decryption failures on territory data are logged with the localized
                // territory-area label and the exception details.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryArea] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (FormatException ex)
            {
                // A parse failure, for example of a deleted-area ID, is logged with the same
                // decryption message.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryArea] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
            catch (Exception ex)
            {
                // Any remaining exception is recorded with the generic error text, and the task
                // completes normally.
                JWSchedulerDataObject.ReceivedDataErrors.Add(
                    new SharedData()
                    {
                        DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                        Type = SharedDataTypes.ReceiveDataError,
                        Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryArea] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType() + " " + ex.Message + "]",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                    }
                    );
            }
        }
    }
}
