/*
 * Reconciles the local schedule store with a Firestore store for three categories: public talk
 * assignments, other assignments and duties. Each method reads one category's last-change value
 * from the given snapshot and compares it with the value kept in LastUpdatedRecord. If the server
 * is newer, it queries the matching collection under dataTimestamps for newer documents, decrypts
 * and deserializes each document's "data" JSON, and replaces the local items for that document's
 * date key. If the local side is newer and the user has edit access, it queues send entries. If
 * the snapshot or its field is missing, it stamps every local item with the current UTC time and
 * queues them all as SETUP. Exceptions thrown inside each method are caught and added to
 * ReceivedDataErrors instead of propagating.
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
using System.Linq;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
        #region AssignmentsPT

        /// <summary>
        /// Syncs LocalPublicTalk assignments. Timestamps are longs shaped like yyyyMMddHHmmss, as
        /// built in the setup branch, so comparing them as numbers follows time order: a larger
        /// leading digit group, such as the year, always wins over later groups. The snapshot
        /// carries only the category's last-change value, and the assignment data itself comes from
        /// the assignmentsPT collection.
        /// </summary>
        async Task SyncAssignmentsPT(DocumentSnapshot snapshot)
        {
            try
            {
                // Both checks are needed. A missing document or a missing field sends control to
                // the setup branch, which treats the server as empty.
                if (snapshot.Exists && snapshot.ContainsField("assignmentsPTTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("assignmentsPTTimestamp");

                    // The comparison is strict, so equal timestamps change nothing in either
                    // direction.
                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp)
                    {
                        // Filtering on the local mark fetches only documents changed since the
                        // last sync. A document stamped exactly at the local value is left out.
                        QuerySnapshot dataQuerySnapshot = await dataTimestamps.Collection("assignmentsPT").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp).GetSnapshotAsync();

                        foreach (var document in dataQuerySnapshot.Documents)
                        {
                            // A document without a "data" field is skipped, and the local
                            // assignments for its date are left in place.
                            if (document.ContainsField("data"))
                            {
                                // Decrypt failures surface as CryptographicException or
                                // FormatException and are handled by the catches below. A JSON
                                // shape mismatch is caught by the general catch.
                                List<Assignment> receivedData = JsonConvert.DeserializeObject<List<Assignment>>(Decrypt(document.GetValue<string>("data")));

                                // The document ID is a day key in yyyyMMdd form. Every local
                                // public talk on that day is removed first, so the server's list
                                // replaces the whole day, and anything missing from the list is
                                // dropped locally. ToList takes a copy of the matches, so removing
                                // items does not change the sequence being iterated.
                                foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && x.Date.ToString("yyyyMMdd") == document.Id).ToList())
                                {
                                    JWSchedulerDataObject.RemoveAssignment(item.ID, true);
                                }

                                foreach (var assignment in receivedData)
                                {
                                    JWSchedulerDataObject.AddUpdateAssignment(assignment, true);
                                }
                            }
                        }

                        // The local mark advances to the snapshot's value only after every
                        // document has been applied. If an exception is thrown earlier, the mark
                        // stays where it was, and the next sync queries the same range again.
                        JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp = serverLastUpdated;
                    }
                    else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                    {
                        // Runs only when the local mark is ahead of the server and the user can
                        // edit public talks. Each local item stamped after the server's value gets
                        // its own entry, so a day with two such assignments queues two entries
                        // with the same DataID.
                        foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && x.Timestamp > serverLastUpdated))
                        {
                            // The FieldsChanged text marks these entries as coming from the
                            // local-newer case rather than from an ordinary edit.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = item.Date.ToString("yyyyMMdd"),
                                Type = SharedDataTypes.AssignmentPT,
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
                    // The current UTC time is formatted as 14 digits and parsed to a long. This
                    // gives the same ordered form as the server values, and the local mark now
                    // leads any earlier value.
                    JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Every local public talk receives the new mark. That keeps them counted as
                    // newer than the server in the local-newer comparison until the server catches
                    // up.
                    foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk).ToList())
                    {
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.AssignmentsPTTimestamp;
                        // DataID is the assignment's day, so all assignments on one day share the
                        // same send key.
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = item.Date.ToString("yyyyMMdd"),
                            Type = SharedDataTypes.AssignmentPT,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }

                    return;
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // DataID is the local time to the minute, so errors logged in the same minute
                // share an ID. The label is looked up in ProgramUI.SharedDataTypes by the enum's
                // integer value.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentPT] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (System.FormatException e)
            {
                // A FormatException is reported with the same could-not-decrypt text as a
                // cryptographic failure. Only the exception type in the brackets tells the two
                // apart.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentPT] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (Exception e)
            {
                // Any other failure lands here with the generic error text, such as a failed query
                // or JSON that does not match List<Assignment>. The local mark is not advanced.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentPT] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
        }

        #endregion

        #region AssignmentsOther

        /// <summary>
        /// Mirrors SyncAssignmentsPT for every assignment type except LocalPublicTalk. It uses the
        /// assignmentsOtherTimestamp field, the assignmentsOther collection and its own mark in
        /// LastUpdatedRecord.
        /// </summary>
        async Task SyncAssignmentsOther(DocumentSnapshot snapshot)
        {
            try
            {
                // As in the public talk path, a missing document or field leads to the setup
                // branch below.
                if (snapshot.Exists && snapshot.ContainsField("assignmentsOtherTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("assignmentsOtherTimestamp");

                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp)
                    {

                        // Only documents stamped after the local AssignmentsOtherTimestamp are
                        // returned.
                        QuerySnapshot dataQuerySnapshot = await dataTimestamps.Collection("assignmentsOther").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp).GetSnapshotAsync();

                        foreach (var document in dataQuerySnapshot.Documents)
                        {
                            if (document.ContainsField("data"))
                            {
                                // The payload is the full list of non-public-talk assignments for
                                // the day named by the document ID.
                                List<Assignment> receivedData = JsonConvert.DeserializeObject<List<Assignment>>(Decrypt(document.GetValue<string>("data")));

                                // The != filter is the complement of the public talk filter.
                                // Together the two methods split the assignments between them, so
                                // syncing one category never removes the other category's items on
                                // the same day.
                                foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type != AssignmentTypes.LocalPublicTalk && x.Date.ToString("yyyyMMdd") == document.Id).ToList())
                                {
                                    JWSchedulerDataObject.RemoveAssignment(item.ID, true);
                                }

                                foreach (var assignment in receivedData)
                                {
                                    // Received assignments are added after the day's local items
                                    // have been removed, so the day ends up holding only what the
                                    // server sent.
                                    JWSchedulerDataObject.AddUpdateAssignment(assignment, true);
                                }
                            }
                        }

                        // The mark is set only after every document has been processed, as in the
                        // public talk path.
                        JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp = serverLastUpdated;
                    }
                    else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp && JWSchedulerDataObject.UserAccess.SchedulePublicTalksAccess == ViewAccessTypes.Edit)
                    {
                        // This queue is gated by the same SchedulePublicTalksAccess edit flag that
                        // the public talk method checks.
                        foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type != AssignmentTypes.LocalPublicTalk && x.Timestamp > serverLastUpdated))
                        {
                            // Entries are typed AssignmentOther, so the send side can route them
                            // to this category.
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = item.Date.ToString("yyyyMMdd"),
                                Type = SharedDataTypes.AssignmentOther,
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
                    // Setup for this category uses its own timestamp field, separate from the
                    // public talk mark.
                    JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // Stamps and queues every non-public-talk assignment. With none present, only
                    // the mark is set.
                    foreach (var item in JWSchedulerDataObject.Assignments.Where(x => x.Type != AssignmentTypes.LocalPublicTalk).ToList())
                    {
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.AssignmentsOtherTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = item.Date.ToString("yyyyMMdd"),
                            Type = SharedDataTypes.AssignmentOther,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }

                    return;
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Same logging as the public talk method, but the label is taken from the
                // AssignmentOther index.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentOther] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (System.FormatException e)
            {
                // A FormatException gets the same decrypt-failure wording, labelled
                // AssignmentOther.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentOther] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (Exception e)
            {
                // Catch-all for this category, using the generic error text.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.AssignmentOther] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
        }

        #endregion

        #region Duties

        /// <summary>
        /// Syncs duties with the same three-way pattern as the assignment methods. Duties are keyed
        /// by week rather than by day: a duty's key is the date HelperMethods.GetNextWeekday
        /// returns for Monday, formatted as yyyyMMdd. Duties whose dates resolve to the same Monday
        /// therefore share one server document.
        /// </summary>
        async Task SyncDuties(DocumentSnapshot snapshot)
        {
            try
            {
                // Reads dutiesTimestamp. A missing document or field sends control to the setup
                // branch.
                if (snapshot.Exists && snapshot.ContainsField("dutiesTimestamp"))
                {
                    long serverLastUpdated = snapshot.GetValue<long>("dutiesTimestamp");

                    if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp)
                    {
                        // Queries the duties collection for documents stamped after the local
                        // DutiesTimestamp.
                        QuerySnapshot dataQuerySnapshot = await dataTimestamps.Collection("duties").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp).GetSnapshotAsync();

                        foreach (var document in dataQuerySnapshot.Documents)
                        {
                            if (document.ContainsField("data"))
                            {
                                // The payload is a List<Duty> holding every duty for the week that
                                // the document ID names.
                                List<Duty> receivedData = JsonConvert.DeserializeObject<List<Duty>>(Decrypt(document.GetValue<string>("data")));

                                // Duties have no type filter. Every local duty whose Monday key
                                // equals the document ID is removed before the received list is
                                // added, so the server's list replaces the whole week.
                                foreach (var item in JWSchedulerDataObject.Duties.Where(x => HelperMethods.GetNextWeekday(x.Date, DayOfWeek.Monday).ToString("yyyyMMdd") == document.Id).ToList())
                                {
                                    JWSchedulerDataObject.RemoveDuty(item.ID, true);
                                }

                                foreach (var duty in receivedData)
                                {
                                    // Each received duty is added in turn after that week's local
                                    // duties have been cleared.
                                    JWSchedulerDataObject.AddUpdateDuty(duty, true);
                                }
                            }
                        }

                        // Advances the duty mark only after every document has been handled.
                        JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp = serverLastUpdated;
                    }
                    else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp && JWSchedulerDataObject.UserAccess.ScheduleDutiesAccess == ViewAccessTypes.Edit)
                    {
                        // Gated by ScheduleDutiesAccess rather than the public talk flag. Each
                        // duty stamped after the server's value queues one entry keyed by its
                        // Monday.
                        foreach (var item in JWSchedulerDataObject.Duties.Where(x => x.Timestamp > serverLastUpdated))
                        {
                            JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                            {
                                DataID = HelperMethods.GetNextWeekday(item.Date, DayOfWeek.Monday).ToString("yyyyMMdd"),
                                Type = SharedDataTypes.Duty,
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
                    // Setup stamps the current UTC time in the same 14-digit form.
                    JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                    // ToList copies the duties before they are iterated. Each duty then gets the
                    // new mark and a SETUP entry keyed by its Monday, so several duties in one
                    // week queue entries with the same DataID.
                    foreach (var item in JWSchedulerDataObject.Duties.ToList())
                    {
                        item.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.DutiesTimestamp;
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = HelperMethods.GetNextWeekday(item.Date, DayOfWeek.Monday).ToString("yyyyMMdd"),
                            Type = SharedDataTypes.Duty,
                            FieldsChanged = "SETUP",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                        });
                    }

                    return;
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Logs decrypt failures for duties, labelled with the Duty index.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Duty] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (System.FormatException e)
            {
                // A FormatException gets the same decrypt wording for duties.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Duty] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
            catch (Exception e)
            {
                // Any other duty sync failure is logged with the generic error text, and
                // DutiesTimestamp keeps its old value.
                JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
                {
                    DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
                    Type = SharedDataTypes.ReceiveDataError,
                    Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Duty] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + e.GetType().ToString() + " " + e.Message + "]",
                    SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION,
                });
            }
        }

        #endregion

    }
}
