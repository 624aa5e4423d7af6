#pragma warning disable CS0168
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels;
using MicroMvvm;
using Newtonsoft.Json;
using QRCoder;
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Linq;
using System.Management;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using static Grpc.Core.Metadata;
using static JW_Scheduler.UI_Objects.ProgramConstants;
using static System.Windows.Forms.DataFormats;


namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        #region FIRESTORE DATA METHODS

        /// <summary>
        /// This method is used to sync the territory types from the firestore database.
        /// </summary>
        private async Task SyncTerritoryTypes(DocumentSnapshot snapshot)
        {
            // LISTEN FOR TERRITORY TYPES DATA UPDATE
            try
            {
                // This will retrieve all updated territories that the sharing person has made changes to since last login.
                if (snapshot.Exists && snapshot.ContainsField("territoryTypesTimestamp"))
                {
                    // The stored timestamps compared against this value are written as
                    // yyyyMMddHHmmss read as a number, so 2:05:09 PM UTC on the 3rd of March of a
                    // year Y becomes Y0303140509. Numeric order then matches time order only while
                    // both sides use this same format.
                    long serverTerritoryTypesTimestamp = snapshot.GetValue<long>("territoryTypesTimestamp");

                    // CASE: SERVER TIMESTAMP IS MORE RECENT THAN LOCAL TIMESTAMP
                    if (serverTerritoryTypesTimestamp > JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp)
                    {
                        // Only records strictly newer than the local mark are fetched. The local
                        // mark is moved to the server value only after both the updates and the
                        // deletions are applied, so an exception part way through leaves it
                        // unchanged and the next sync fetches the same range again.
                        QuerySnapshot snapshots = await dataTimestamps.Collection("territoryTypes")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp)
                            .GetSnapshotAsync();

                        // update data serially
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // With zero matching documents this is 100.0 / 0, which in double
                        // arithmetic gives positive infinity rather than throwing; the loop below
                        // then never runs, so the progress value stays at 0. With 4 documents each
                        // step adds 25, ending at 100.
                        double progressPerRecord = 100.0 / snapshots.Documents.Count;
                        foreach (DocumentSnapshot queryTerritoryType in snapshots.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressPerRecord;

                            // A document without a data field is passed over, yet it still counts
                            // toward progress.
                            if (queryTerritoryType.ContainsField("data"))
                            {
                                // An exception from decrypting or deserializing one record ends
                                // the whole loop, because the handlers are outside it, so later
                                // records in this batch are not applied on this pass.
                                TerritoryType receivedTerritoryType = JsonConvert.DeserializeObject<TerritoryType>(Decrypt(queryTerritoryType.GetValue<string>("data")));

                                // The true argument is passed the same way on every add, update
                                // and remove call in this sync; its meaning is set by
                                // AddUpdateTerritoryType itself.
                                JWSchedulerDataObject.AddUpdateTerritoryType(receivedTerritoryType, true);
                            }
                        }

                        // Request the territory types deleted records.
                        // NOTE: this should only really happen once when the territory type is deleted, so that the other side
                        // can receive updates privately.

                        QuerySnapshot deletedTypesSnapshots = await dataTimestamps.Collection("territoryTypesDeleted")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp)
                            .GetSnapshotAsync();

                        foreach (DocumentSnapshot deletedTerritoryType in deletedTypesSnapshots.Documents)
                        {
                            // The document ID of a deletion record is the numeric record ID; a
                            // non-numeric ID throws FormatException, which lands in the
                            // FormatException handler below and is logged as a decryption failure.
                            // Deletions after it in the list are then skipped and the stored
                            // timestamp is not advanced.
                            int deletedTerritoryTypeID = Int32.Parse(deletedTerritoryType.Id);

                            // The true argument is passed the same way as on the add and update
                            // calls in this sync; its meaning is set by RemoveTerritoryType
                            // itself.
                            JWSchedulerDataObject.RemoveTerritoryType(deletedTerritoryTypeID, true);
                        }


                        // now update last updated territory type record
                        JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp = serverTerritoryTypesTimestamp;
                    }
                    // CASE: LOCAL TIMESTAMP IS MORE RECENT THAN SERVER TIMESTAMP
                    else if (serverTerritoryTypesTimestamp < JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp &&
                        JWSchedulerDataObject.UserAccess.TerritoriesAccess == ViewAccessTypes.Edit &&
                        JWSchedulerDataObject.TerritoryTypes.Where(x => x.Timestamp > serverTerritoryTypesTimestamp).Count() > 0)
                    {
                        // territory types changed since the timestamp is more recent than the server. This shouldn't really happen
                        // unless the timestamp never updates because it isn't saved. Check all types using
                        // the server value as a Timestamp. Set their updated values on the server.

                        foreach (TerritoryType territoryType in JWSchedulerDataObject.TerritoryTypes.Where(x => x.Timestamp > serverTerritoryTypesTimestamp))
                        {
                            // send updated data to server
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territoryType.ID.ToString(), Type = SharedDataTypes.TerritoryType, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION});
                        }
                    }
                }
                else
                {
                    // territory types do not exist yet on Firebase server, i.e. they have never synced with the server before. Create firebase
                    // data for every record.
                    JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // ToList takes a snapshot so that queuing uploads cannot alter the collection
                    // while it is being enumerated. Every record gets the same new timestamp, so
                    // all of them rank above any earlier server mark.
                    foreach (TerritoryType territoryTypeTemp in JWSchedulerDataObject.TerritoryTypes.ToList())
                    {
                        // The shared timestamp is set before the record is queued for upload.
                        territoryTypeTemp.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryTypesTimestamp;
                        // SETUP marks this as the first upload of the record.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territoryTypeTemp.ID.ToString(), Type = SharedDataTypes.TerritoryType, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException dce)
            {
                // The identifier is built from the current minute, yyyyMMddHHmm, so two errors
                // logged within the same minute share a DataID.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryType] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + dce.GetType()?.ToString() + " " + dce.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (FormatException fe)
            {
                // A FormatException can come from bad Base64 in the decrypt step or from parsing a
                // deletion ID, and it is reported with the same decryption message in both cases.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryType] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType()?.ToString() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (Exception e)
            {

                // This catches everything else, including network failures from the queries, so
                // this method never throws to its caller; the failure shows up only as a receive
                // error entry.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryType] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
        }

        /// <summary>
        /// This method is used to sync the territory assignments from the firestore database.
        /// </summary>
        private async Task SyncTerritoryAssignments(DocumentSnapshot snapshot)
        {
            // LISTEN FOR TERRITORY ASSIGNMENTS DATA UPDATE
            try
            {
                // This will retrieve all updated territory assignments that the sharing person has made changes to since last login.
                if (snapshot.Exists && snapshot.ContainsField("territoryAssignmentsTimestamp"))
                {
                    // The local timestamps compared against this value are written as
                    // yyyyMMddHHmmss read as a number, so numeric order matches time order only
                    // while both sides keep that format.
                    long serverTerritoryAssignmentsTimestamp = snapshot.GetValue<long>("territoryAssignmentsTimestamp");

                    // CASE: SERVER TIMESTAMP IS MORE RECENT THAN LOCAL TIMESTAMP
                    if (serverTerritoryAssignmentsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp)
                    {
                        // Only assignments strictly newer than the local mark are fetched. The
                        // mark moves only after updates and deletions both succeed, so a failure
                        // part way through makes the next sync fetch the same range again.
                        QuerySnapshot snapshots = await dataTimestamps.Collection("territoryAssignments")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp)
                            .GetSnapshotAsync();

                        // update data serially
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // With zero matching documents this is 100.0 / 0, positive infinity, not
                        // an exception; the loop never runs, so progress stays at 0. With 8
                        // documents each step adds 12.5.
                        double progressPerRecord = 100.0 / snapshots.Documents.Count;
                        foreach (DocumentSnapshot queryTerritoryAssignment in snapshots.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressPerRecord;

                            // A document without a data field is passed over, yet it still counts
                            // toward progress.
                            if (queryTerritoryAssignment.ContainsField("data"))
                            {
                                // An exception from decrypting or deserializing one assignment
                                // ends the whole loop, because the handlers are outside it; later
                                // assignments in this batch wait for the next pass.
                                TerritoryAssignment receivedTerritoryAssignment = JsonConvert.DeserializeObject<TerritoryAssignment>(Decrypt(queryTerritoryAssignment.GetValue<string>("data")));

                                JWSchedulerDataObject.AddUpdateTerritoryAssignment(receivedTerritoryAssignment, true);
                            }
                        }

                        // Request the territory assignments deleted records.
                        // NOTE: this should only really happen once when the territory is deleted/unassigned, 
                        // so that the other side
                        // can receive updates privately then close the territory.

                        QuerySnapshot deletedAssignSnapshots = await dataTimestamps.Collection("territoryAssignmentsDeleted")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp)
                            .GetSnapshotAsync();

                        foreach (DocumentSnapshot deletedAssignment in deletedAssignSnapshots.Documents)
                        {
                            // The document ID of a deletion record is the numeric assignment ID; a
                            // non-numeric ID throws FormatException, which is logged as a
                            // decryption failure. The rest of the deletions are then skipped and
                            // the stored timestamp is not advanced.
                            int deletedAssignID = Int32.Parse(deletedAssignment.Id);

                            // Deletions are applied after the updates in the same range, so an
                            // assignment that was both updated and deleted since the last sync
                            // ends up removed.
                            JWSchedulerDataObject.RemoveTerritoryAssignment(deletedAssignID, true);
                        }


                        // now update last updated territory assignment record
                        JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp = serverTerritoryAssignmentsTimestamp;
                    }
                    // CASE: LOCAL TIMESTAMP IS MORE RECENT THAN SERVER TIMESTAMP
                    else if (serverTerritoryAssignmentsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp &&
                        JWSchedulerDataObject.UserAccess.TerritoryAssignmentsAccess == ViewAccessTypes.Edit &&
                        JWSchedulerDataObject.TerritoryAssignments.Where(x => x.Timestamp > serverTerritoryAssignmentsTimestamp).Count() > 0)
                    {
                        // territory assignments changed since the timestamp is more recent than the server. This shouldn't really happen
                        // unless the timestamp never updates because it isn't saved. Check all assignments using
                        // the server value as a Timestamp. Set their updated values on the server.

                        foreach (TerritoryAssignment territoryAssignment in JWSchedulerDataObject.TerritoryAssignments.Where(x => x.Timestamp > serverTerritoryAssignmentsTimestamp))
                        {
                            // send updated data to server
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territoryAssignment.ID.ToString(), Type = SharedDataTypes.TerritoryAssignment, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                        }
                    }
                }
                else
                {
                    // assignemnt does not exist yet on Firebase server, i.e. it has never synced with the server before. Create firebase
                    // data for every record.
                    JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // ToList takes a snapshot so that queuing uploads cannot alter the collection
                    // while it is being enumerated. Every assignment gets the same new timestamp.
                    foreach (TerritoryAssignment territoryAssignmentTemp in JWSchedulerDataObject.TerritoryAssignments.ToList())
                    {
                        // The shared timestamp is set before the assignment is queued for upload.
                        territoryAssignmentTemp.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoryAssignmentsTimestamp;
                        // SETUP marks this as the first upload of the assignment.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territoryAssignmentTemp.ID.ToString(), Type = SharedDataTypes.TerritoryAssignment, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException dce)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryAssignment] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + dce.GetType()?.ToString() + " " + dce.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (FormatException fe)
            {
                // A FormatException can come from bad Base64 in the decrypt step or from parsing a
                // deletion ID, and it is reported with the same decryption message in both cases.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryAssignment] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType()?.ToString() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (Exception e)
            {

                // This catches everything else, including query failures, so this method never
                // throws to its caller; the failure shows up only as a receive error entry.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.TerritoryAssignment] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
        }

        /// <summary>
        /// This method is used to sync the territories from the firestore database.
        /// </summary>
        private async Task SyncTerritories(DocumentSnapshot snapshot)
        {
            // LISTEN FOR TERRITORIES DATA UPDATE
            try
            {
                // This will retrieve all updated territories that the sharing person has made changes to since last login.
                if (snapshot.Exists && snapshot.ContainsField("territoriesTimestamp"))
                {
                    // The local timestamps compared against this value are written as
                    // yyyyMMddHHmmss read as a number, so numeric order matches time order only
                    // while both sides keep that format.
                    long serverTerritoriesTimestamp = snapshot.GetValue<long>("territoriesTimestamp");

                    // CASE: SERVER TIMESTAMP IS MORE RECENT THAN LOCAL TIMESTAMP
                    if (serverTerritoriesTimestamp > JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp)
                    {
                        // Only territories strictly newer than the local mark are fetched. The
                        // mark moves only after updates and deletions both succeed, so a failure
                        // part way through makes the next sync fetch the same range again.
                        QuerySnapshot snapshots = await dataTimestamps.Collection("territories")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp)
                            .GetSnapshotAsync();

                        // update data serially
                        JWSchedulerDataObject.CurrentProgress = 0;
                        // With zero matching documents this is 100.0 / 0, positive infinity, not
                        // an exception; the loop never runs, so progress stays at 0. With 5
                        // documents each step adds 20.
                        double progressPerRecord = 100.0 / snapshots.Documents.Count;
                        foreach (DocumentSnapshot queryTerritory in snapshots.Documents)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressPerRecord;

                            // A document without a data field is passed over, yet it still counts
                            // toward progress.
                            if (queryTerritory.ContainsField("data"))
                            {
                                // An exception from decrypting or deserializing one territory ends
                                // the whole loop, because the handlers are outside it; later
                                // territories in this batch wait for the next pass.
                                Territory receivedTerritory = JsonConvert.DeserializeObject<Territory>(Decrypt(queryTerritory.GetValue<string>("data")));

                                JWSchedulerDataObject.AddUpdateTerritory(receivedTerritory, true);
                            }
                        }

                        // Request the territories deleted records.
                        // NOTE: this should only really happen once when the territory is deleted, so that the other side
                        // can receive updates privately then close the territory.

                        QuerySnapshot deletedSnapshots = await dataTimestamps.Collection("territoriesDeleted")
                            .WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp)
                            .GetSnapshotAsync();

                        foreach (DocumentSnapshot deletedTerritory in deletedSnapshots.Documents)
                        {
                            // The document ID of a deletion record is the numeric territory ID; a
                            // non-numeric ID throws FormatException, which is logged as a
                            // decryption failure. The rest of the deletions are then skipped and
                            // the stored timestamp is not advanced.
                            int deletedTerritoryID = Int32.Parse(deletedTerritory.Id);

                            // Deletions are applied after the updates in the same range, so a
                            // territory that was both updated and deleted since the last sync ends
                            // up removed.
                            JWSchedulerDataObject.RemoveTerritory(deletedTerritoryID, true);
                        }


                        // now update last updated territory record
                        JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp = serverTerritoriesTimestamp;
                    }
                    // CASE: LOCAL TIMESTAMP IS MORE RECENT THAN SERVER TIMESTAMP
                    else if (serverTerritoriesTimestamp < JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp &&
                        JWSchedulerDataObject.UserAccess.TerritoriesAccess == ViewAccessTypes.Edit &&
                        JWSchedulerDataObject.Territories.Where(x => x.Timestamp > serverTerritoriesTimestamp).Count() > 0)
                    {
                        // territories changed since the timestamp is more recent than the server. This shouldn't really happen
                        // unless the timestamp never updates because it isn't saved. Check all terr using
                        // the server value as a Timestamp. Set their updated values on the server.

                        foreach (Territory territory in JWSchedulerDataObject.Territories.Where(x => x.Timestamp > serverTerritoriesTimestamp))
                        {
                            // send updated data to server
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territory.ID.ToString(), Type = SharedDataTypes.Territory, FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                        }
                    }
                }
                else
                {
                    // territory does not exist yet on Firebase server, i.e. it has never synced with the server before. Create firebase
                    // data for every territory record.
                    JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    // ToList takes a snapshot so that queuing uploads cannot alter the collection
                    // while it is being enumerated. Every territory gets the same new timestamp.
                    foreach (Territory territoryTemp in JWSchedulerDataObject.Territories.ToList())
                    {
                        // The shared timestamp is set before the territory is queued for upload.
                        territoryTemp.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.TerritoriesTimestamp;
                        // SETUP marks this as the first upload of the territory.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData() { DataID = territoryTemp.ID.ToString(), Type = SharedDataTypes.Territory, FieldsChanged = "SETUP", SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }
                }
            }
            catch (CryptographicException dce)
            {
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Territory] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + dce.GetType()?.ToString() + " " + dce.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (FormatException fe)
            {
                // A FormatException can come from bad Base64 in the decrypt step or from parsing a
                // deletion ID, and it is reported with the same decryption message in both cases.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Territory] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + fe.GetType()?.ToString() + " " + fe.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
            catch (Exception e)
            {

                // This catches everything else, including query failures, so this method never
                // throws to its caller; the failure shows up only as a receive error entry.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Territory] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType()?.ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = System.DateTime.Now,
                    ProgramVersion = PROGRAM_VERSION + " #" + BUILD_VERSION,
                });
            }
        }
        #endregion




    }
}
