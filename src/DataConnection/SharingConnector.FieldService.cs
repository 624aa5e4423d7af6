/*
 * Pulls field service locations, weekly field service meetings and field service templates from
 * Firestore collections under dataTimestamps and merges them into JWSchedulerDataObject. Each
 * method compares one timestamp field on the given snapshot with its counterpart in
 * LastUpdatedRecord. When the server is ahead, it fetches newer documents, decrypts and
 * deserializes their "data" field, applies adds, updates and deletions, and then advances the
 * local mark. When the local mark is ahead and the user has edit access, newer local items are
 * queued for sending. When the server has no timestamp, every local item is stamped and queued as
 * SETUP. Errors are recorded in ReceivedDataErrors, not rethrown.
 */
using CsvHelper.Configuration;
using Google.Cloud.Firestore;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using JW_Scheduler.DataConnection;
using MicroMvvm;
using static Google.Apis.Requests.BatchRequest;

namespace JW_Scheduler.DataConnection
{
public partial class SharingConnector : ObservableObject
	{
/// <summary>
/// Brings local field service locations in line with the server. The local mark is moved only after
/// both the update query and the delete query have finished, so an exception leaves it unchanged
/// and the same range is fetched again on the next call.
/// </summary>
private async Task SyncFieldServiceLocations(DocumentSnapshot snapshot)
		{
			try
			{
			// A missing document and a document without the timestamp field are both treated as
			// first use and go to the else branch.
			if (snapshot.Exists && snapshot.ContainsField("fieldServiceLocationsTimestamp"))
			{
				long serverFieldServiceLocationsTimestamp = snapshot.GetValue<long>("fieldServiceLocationsTimestamp");

				// Equal timestamps fall through both branches, so nothing is fetched or sent.
				if (serverFieldServiceLocationsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp)
				{
					// WhereGreaterThan is strict. A server record whose timestamp equals the
					// current local mark is treated as already applied and is not fetched again.
					var querySnapshot = await dataTimestamps.Collection("fieldServiceLocations").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp).GetSnapshotAsync();
					foreach (var newrecord in querySnapshot.Documents)
					{
						// Documents without a "data" field are skipped without logging anything.
						if (newrecord.ContainsField("data"))
						{
							// The decrypted text must be JSON for a single FieldServiceLocation. A
							// decrypt or parse failure leaves the loop, and the catch blocks below
							// report it.
							var itemFieldServiceLocation = JsonConvert.DeserializeObject<FieldServiceLocation>(Decrypt(newrecord.GetValue<string>("data")));

						//update local collection to match
						JWSchedulerDataObject.AddUpdateFieldServiceLocation(itemFieldServiceLocation, true);
					}
					}
					// Deletions use the same old mark and run after the updates. A location that
					// was both changed and deleted in the range therefore ends up removed.
					var querySnapshotFSRemoved = await dataTimestamps.Collection("fieldServiceLocationsDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp).GetSnapshotAsync();
					foreach (var record in querySnapshotFSRemoved.Documents)
					{
						// The document id is the location's integer ID. A non-numeric id makes
						// int.Parse throw FormatException, which is reported under the
						// could-not-be-decrypted text.
						int recordID = int.Parse(record.Id);
						//update local collection to match
						JWSchedulerDataObject.RemoveFieldServiceLocation(recordID, true);
					}

					// The mark becomes the server's summary value, not the largest timestamp among
					// the fetched records.
					JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp = serverFieldServiceLocationsTimestamp;
				}
				else if (serverFieldServiceLocationsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp && JWSchedulerDataObject.UserAccess.CongregationLocationsCircuitsAccess == ViewAccessTypes.Edit)
				{//Should never happen unless a user doesn't completely sync before posting.
                    // This branch runs only for users with Edit access to
                    // CongregationLocationsCircuitsAccess. Each location stamped later than the
                    // server value is queued by its ID. For example, with a server value of 100,
                    // an item stamped 150 is queued and one stamped 100 is not.
                    foreach (FieldServiceLocation fsl in JWSchedulerDataObject.FieldServiceLocations.Where(x => x.Timestamp > serverFieldServiceLocationsTimestamp))
                    {
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = fsl.ID.ToString(),
                            Type = SharedDataTypes.FieldServiceLocation,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
				}
			}
			else
			{
				// There is no server timestamp yet, so this is first use. Every local location is
				// stamped with the current UTC time and queued as a SETUP record.
				// The timestamp is UTC time written as digits, for example 2024-03-05 14:07:09
				// becomes 20240305140709. It fits in a long and sorts in time order.
				JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

				// ToList fixes the set of items before any of them are changed or queued.
				foreach (FieldServiceLocation fsl in JWSchedulerDataObject.FieldServiceLocations.ToList())
				{
					// Stamping every item with the new local mark lets the later comparisons
					// against the server timestamp see these items as current.
					fsl.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceLocationsTimestamp;
					// One SETUP entry is queued per location, keyed by its ID.
					JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
					{
						DataID = fsl.ID.ToString(),
						Type = SharedDataTypes.FieldServiceLocation,
						FieldsChanged = "SETUP",
						SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
						LogTimestamp = DateTime.Now,
						ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
					});
				}
			}}
			catch (System.Security.Cryptography.CryptographicException e)
			{
				// DataID is local time to the minute, so errors logged within the same minute
				// share an id.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceLocation]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
			catch (FormatException e)
			{
				// Logged with the same decrypt message as the CryptographicException case, whether
				// the FormatException came from Decrypt, from JSON or from int.Parse of a deleted
				// record id.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceLocation]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
			catch (Exception e)
			{
				// Any other failure, including Firestore query errors, is logged with the generic
				// Error text.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceLocation]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
		}

		/// <summary>
		/// Meetings are shared one week per document. The document id is the yyyyMMdd of the Monday
		/// returned by GetNextWeekday, and the "data" field holds that week's whole list. There is
		/// no separate deletion collection, because each incoming week replaces the local week.
		/// </summary>
		private async Task SyncFieldServiceMeetings(DocumentSnapshot snapshot)
		{
			try
			{
				// As with locations, a missing document or timestamp field leads to the setup
				// branch.
				if (snapshot.Exists && snapshot.ContainsField("fieldServiceMeetingsTimestamp"))
				{
					long serverFieldServiceMeetingsTimestamp = snapshot.GetValue<long>("fieldServiceMeetingsTimestamp");

					if (serverFieldServiceMeetingsTimestamp > JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp)
					{
						// Only week documents stamped after the local mark are returned. Weeks
						// that were not touched keep their local meetings as they are.
						var querySnapshot = await dataTimestamps.Collection("fieldServiceMeetings").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp).GetSnapshotAsync();

						foreach (DocumentSnapshot document in querySnapshot.Documents)
						{
							if (document.ContainsField("data"))
							{
								// A week must deserialize as a list of FieldServiceMeeting.
								var itemFieldServiceMeetingWeek = JsonConvert.DeserializeObject<List<FieldServiceMeeting>>(Decrypt(document.GetValue<string>("data")));

								//delete records that exist in the local DB that don't exist in the incoming week - this accounts for deletions and if a user adds a day locally and carries over a few weeks then deletes it before a meeting happens.
								foreach (FieldServiceMeeting fsm in JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd") == document.Id).ToList())
								{
									// Local meetings are matched to the document by the same
									// Monday key used as DataID when meetings are queued for
									// sending. The matches were collected with ToList first, so
									// removing them does not alter the sequence being looped over.
									JWSchedulerDataObject.RemoveFieldServiceMeeting(fsm.ID, true);
								}

								foreach (FieldServiceMeeting fsm in itemFieldServiceMeetingWeek)
								{
									// After the clear-out, the incoming list becomes the whole
									// local content of that week. An empty list leaves the week
									// with no meetings.
									JWSchedulerDataObject.AddUpdateFieldServiceMeeting(fsm, true);
								}
							}
						}

						// The mark advances only after every returned week has been applied.
						JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp = serverFieldServiceMeetingsTimestamp;
					}
					else if (serverFieldServiceMeetingsTimestamp < JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp && JWSchedulerDataObject.UserAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit)
					{//Should never happen unless a user doesn't completely sync before posting.
                    // This branch requires Edit access to ScheduleFieldServiceAccess. One entry is
                    // queued per newer meeting, so several meetings in the same week queue entries
                    // with the same week DataID.
                    foreach (FieldServiceMeeting fsm in JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Timestamp > serverFieldServiceMeetingsTimestamp))
                    {
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = fsm.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd"),
                            Type = SharedDataTypes.FieldServiceMeeting,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
                }
				}
				else
				{
					// This sets the first-use mark in the same digit format as in the location
					// setup.
					JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

					// ToList takes a fixed copy of the items before the loop stamps them.
					foreach (FieldServiceMeeting fsm in JWSchedulerDataObject.FieldServiceMeetings.ToList())
					{
						// Each meeting gets the new mark so it counts as current on later
						// comparisons.
						fsm.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceMeetingsTimestamp;
						// The entry is keyed by week, not by meeting ID, because meetings are sent
						// and received as whole weeks.
						JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
						{
							DataID = fsm.Date.GetNextWeekday(DayOfWeek.Monday).ToString("yyyyMMdd"),
							Type = SharedDataTypes.FieldServiceMeeting,
							FieldsChanged = "SETUP",
							SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
							LogTimestamp = DateTime.Now,
							ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
						});
					}
				}
			}
			catch (System.Security.Cryptography.CryptographicException e)
			{
				// The log entry is labelled with the FieldServiceMeeting type name and the
				// could-not-be-decrypted text.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceMeeting]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
			catch (FormatException e)
			{
				// FormatException here can only come from reading or decoding the week data,
				// because this method does no int.Parse.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceMeeting]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
			catch (Exception e)
			{
				// This catches everything else, such as Firestore errors, and logs it with the
				// generic Error text.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceMeeting]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
				});
			}
		}

		/// <summary>
		/// Templates follow the same pattern as locations: one document per template, a separate
		/// deletion collection, and a push-back branch gated by ScheduleFieldServiceAccess.
		/// </summary>
		private async Task SyncFieldServiceTemplates(DocumentSnapshot snapshot)
		{
			try
			{
				// A missing document or timestamp field is handled by the setup branch further
				// down.
				if (snapshot.Exists && snapshot.ContainsField("fieldServiceTemplatesTimestamp"))
				{
					long serverFieldServiceTemplatesTimestamp = snapshot.GetValue<long>("fieldServiceTemplatesTimestamp");

					if (serverFieldServiceTemplatesTimestamp > JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp)
					{
						// The strict greater-than comparison skips records stamped exactly at the
						// local mark.
						var querySnapshot = await dataTimestamps.Collection("fieldServiceTemplates").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp).GetSnapshotAsync();

						foreach (DocumentSnapshot document in querySnapshot.Documents)
						{
							if (document.ContainsField("data"))
							{
								// Each "data" value must decrypt to JSON for one
								// FieldServiceTemplate. Documents without "data" are ignored.
								var item = JsonConvert.DeserializeObject<FieldServiceTemplate>(Decrypt(document.GetValue<string>("data")));
								JWSchedulerDataObject.AddUpdateFieldServiceTemplate(item, true);
							}
						}

						// Deletions are read after updates with the same old mark, so a template
						// both changed and deleted in the range ends up removed.
						var querySnapshotFSRemoved = await dataTimestamps.Collection("fieldServiceTemplatesDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp).GetSnapshotAsync();
						foreach (var record in querySnapshotFSRemoved.Documents)
						{
							// The document id must parse as an integer template ID. Otherwise
							// FormatException is raised and the mark below is not advanced.
							int recordID = int.Parse(record.Id);
							JWSchedulerDataObject.RemoveFieldServiceTemplate(recordID, true);
						}

						// Reached only when both queries and all local changes have succeeded.
						JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp = serverFieldServiceTemplatesTimestamp;
					}
					else if (serverFieldServiceTemplatesTimestamp < JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp && JWSchedulerDataObject.UserAccess.ScheduleFieldServiceAccess == ViewAccessTypes.Edit)
					{//Should never happen unless a user doesn't completely sync before posting.
                    // Templates stamped later than the server value are queued by ID. With a
                    // server value of 100, a template stamped 120 is queued and one stamped 90 is
                    // not.
                    foreach (FieldServiceTemplate fst in JWSchedulerDataObject.FieldServiceTemplates.Where(x => x.Timestamp > serverFieldServiceTemplatesTimestamp))
                    {
                        JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                        {
                            DataID = fst.ID.ToString(),
                            Type = SharedDataTypes.FieldServiceTemplate,
                            FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
                            SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                        });
                    }
                }
            }
            else
            {
                // On first use, the local mark is set from the current UTC time.
                JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // The loop works on a fixed copy of the collection taken by ToList.
                foreach (FieldServiceTemplate fst in JWSchedulerDataObject.FieldServiceTemplates.ToList())
                {
                    // Stamping each template with the new mark keeps it from appearing newer than
                    // the server after setup.
                    fst.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.FieldServiceTemplatesTimestamp;
                    // One SETUP entry is queued per template, keyed by its ID.
                    JWSchedulerDataObject.AddSharedDataToSend(new SharedData()
                    {
                        DataID = fst.ID.ToString(),
                        Type = SharedDataTypes.FieldServiceTemplate,
                        FieldsChanged = "SETUP",
                        SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
                    });
                }
    			}
    		}
    		catch (System.Security.Cryptography.CryptographicException e)
    		{
    			// The error is labelled with the FieldServiceTemplate type name. DataID has minute
    			// resolution.
    			JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
    			{
    				DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
    				Type = SharedDataTypes.ReceiveDataError,
    				Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceTemplate]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
    				SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
    				LogTimestamp = DateTime.Now,
    				ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
    			});
    		}
    		catch (FormatException e)
    		{
    			// Covers FormatException from Decrypt, from JSON and from int.Parse of deleted
    			// template ids, all under the decrypt message.
    			JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
    			{
    				DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
    				Type = SharedDataTypes.ReceiveDataError,
    				Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceTemplate]} - {JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted} [{e.GetType()?.ToString()} {e.Message}]",
    				SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
    				LogTimestamp = DateTime.Now,
    				ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
    			});
    		}
    		catch (Exception e)
    		{
    			// Any remaining exception is logged with the generic Error text, and the method
    			// returns normally.
    			JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData()
    			{
    				DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
    				Type = SharedDataTypes.ReceiveDataError,
    				Description = $"{JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.FieldServiceTemplate]} - {JWSchedulerDataObject.ProgramUI.Error} [{e.GetType()?.ToString()} {e.Message}]",
    				SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
    				LogTimestamp = DateTime.Now,
    				ProgramVersion = $"{ProgramConstants.PROGRAM_VERSION} #{ProgramConstants.BUILD_VERSION}"
    			});
    		}
        }
    }
}
