/*
 * Keeps locally held people, unavailable periods and emergency contacts in step with a shared
 * Firestore store, using one method per record kind that all follow the same pattern. Each method
 * reads a timestamp field from the snapshot it is given and compares it with the matching value in
 * JWSchedulerDataObject.LastUpdatedRecord. If the server is newer, it downloads and decrypts every
 * document stamped after the local value. If local is newer, it queues send requests, and if the
 * server has no timestamp, it stamps all local records with one shared value and queues them all.
 * The methods share the dataTimestamps document reference, Decrypt and the CurrentProgress
 * counter, and they log every exception to ReceivedDataErrors instead of letting it reach the
 * caller.
 */
using Google.Cloud.Firestore;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace JW_Scheduler.DataConnection
{
    public partial class SharingConnector : ObservableObject
    {
		/// <summary>
		/// The snapshot is a document that holds one timestamp field per record kind. Timestamps
		/// are longs in yyyyMMddHHmmss form, so comparing them as numbers gives the same order as
		/// comparing the times.
		/// </summary>
		private async Task SyncPersons(DocumentSnapshot snapshot)
		{
			try
			{
				// A missing document, or a document without this field, falls to the setup branch
				// below and does not download anything.
				if (snapshot.Exists && snapshot.ContainsField("membersTimestamp"))
				{
					long serverLastUpdated = snapshot.GetValue<long>("membersTimestamp");

					// LOCAL DATA IS OLDER THAN SERVER - GET DATA
					if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp)
					{
						// Only member documents stamped strictly later than the local timestamp
						// are fetched, because records with an equal stamp were already applied on
						// an earlier pass.
						QuerySnapshot querySnapshot = await dataTimestamps.Collection("members").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp).GetSnapshotAsync();
						JWSchedulerDataObject.CurrentProgress = 0;
						// For example, 4 documents give 25 each, so progress reaches 100 after the
						// last one. With no documents, the double division gives infinity without
						// throwing, and because the loop never runs, progress stays at 0.
						double ProgressPerDocument = (100D / querySnapshot.Documents.Count);

						foreach (DocumentSnapshot document in querySnapshot.Documents)
						{
							// Progress advances before the data check, so documents without data
							// still count towards the 100.
							JWSchedulerDataObject.CurrentProgress = JWSchedulerDataObject.CurrentProgress + ProgressPerDocument;
							if (document.ContainsField("data"))
							{
								// An exception from Decrypt or from JSON parsing ends the whole
								// pass and lands in the handlers below, so later documents and the
								// deletions are not applied in that run.
								Person person = JsonConvert.DeserializeObject<Person>(Decrypt(document.GetValue<string>("data")));
								// SHARING DATA, BUT ERROR DOWNLOADING, SO ADD AS FULLY SYNCED
								JWSchedulerDataObject.AddUpdatePerson(person, true);
							}
						}

						// Deletions come from a separate collection with the same cutoff and run
						// after the additions. A person who is both added and deleted inside the
						// window therefore ends up removed.
						QuerySnapshot querydocument = await dataTimestamps.Collection("membersDeleted").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp).GetSnapshotAsync();
						foreach (DocumentSnapshot delDocument in querydocument.Documents)
						{
							// The document id itself is taken as the person ID.
							string id = delDocument.Id;
							// SHARING DATA, DON'T HAVE TO WORRY ABOUT NEWER DATA ON OTHER USERS AS STILL SYNCED TO SERVER
							JWSchedulerDataObject.RemovePerson(id, true);
						}

						// The local timestamp advances only after both queries have been applied.
						// After an exception this line is skipped, so the next call requests the
						// same window again, and records already applied are simply added or
						// updated a second time.
						JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp = serverLastUpdated;
					}
					// LOCAL DATA IS NEWER THAN SERVER - SEND DATA
					else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp
						&& (JWSchedulerDataObject.UserAccess.PersonInformationAccess == ViewAccessTypes.Edit
						|| JWSchedulerDataObject.UserAccess.PersonSpiritualAccess == ViewAccessTypes.Edit
						|| JWSchedulerDataObject.UserAccess.PersonAssignAccess == ViewAccessTypes.Edit))
					{
						// This branch runs only for users with Edit on at least one of the three
						// person access areas, and for anyone else a newer local copy is left
						// alone. Records stamped exactly at the server value are not resent.
						List<Person> newerPersons = JWSchedulerDataObject.Persons.Where(x => x.Timestamp > serverLastUpdated).ToList();
						
						foreach (Person person in newerPersons)
						{
							// Only the ID and the type are queued here, not the person record
							// itself.
							JWSchedulerDataObject.AddSharedDataToSend(new SharedData
							{
								DataID = person.ID,
								Type = SharedDataTypes.Person,
								FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
								SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
								LogTimestamp = DateTime.Now,
								ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
							});
						}
					}
				}
				else
				{
					// NO TIMESTAMP - CONGREGATION IS SETTING UP FOR THE FIRST TIME, UPGRADING FROM OLD PROGRAM
					// SO MAKE SURE THAT A TIMESTAMP IS ON EACH RECORD, THEN SYNC LATER
					// SETUP TIMESTAMP VALUES FOR EACH RECORD								
					JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

					// The shared timestamp was set just above, so every stamped person carries the
					// identical value. Only people whose non-blank CongregationID matches the
					// current congregation are stamped and queued, and everyone else keeps their
					// old timestamp.
					List<Person> congregationPersons = JWSchedulerDataObject.Persons.Where(x => !String.IsNullOrWhiteSpace(x.CongregationID) && x.CongregationID == JWSchedulerDataObject.Congregation.ID).ToList();

					foreach (Person person in congregationPersons.ToList())
					{
						// MANUAL OVERRIDE TIMESTAMP, SO THAT ALL'S ARE KEPT THE SAME
						person.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.PersonsTimestamp;

						// Entries marked SETUP are kept apart from the "local data newer" entries
						// by their FieldsChanged text.
						JWSchedulerDataObject.AddSharedDataToSend(new SharedData
						{
							DataID = person.ID,
							Type = SharedDataTypes.Person,
							FieldsChanged = "SETUP",
							SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
							LogTimestamp = DateTime.Now,
							ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
						});
					}
				}
			}
			catch (CryptographicException ex)
			{
				// DataID is the local time to the minute, so two errors logged in the same minute
				// share a DataID. The description is made of the localized label for the Person
				// type, indexed by the enum value, and the exception type and message.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Person] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (FormatException ex)
			{
				// A FormatException is reported with the same "could not be decrypted" text as a
				// CryptographicException.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Person] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (Exception ex)
			{
				// Every other exception, including a failed Firestore query, is reported with the
				// general error label instead.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.Person] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
		}

		/// <summary>
		/// Follows the same timestamp scheme as SyncPersons, but each server document is named by a
		/// person ID and holds that person's complete list of periods. A download therefore
		/// replaces the person's whole list rather than merging single records, and no separate
		/// deletion collection is read.
		/// </summary>
		private async Task SyncUnavailablePeriods(DocumentSnapshot snapshot)
		{
			try
			{
				if (snapshot.Exists && snapshot.ContainsField("unavailablePeriodsTimestamp"))
				{
					long serverLastUpdated = snapshot.GetValue<long>("unavailablePeriodsTimestamp");

					// LOCAL DATA IS OLDER THAN SERVER - GET DATA
					if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp)
					{
						// The cutoff is the local unavailable-period timestamp, which is kept
						// apart from the person timestamp.
						QuerySnapshot querySnapshot = await dataTimestamps.Collection("unavailablePeriods").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp).GetSnapshotAsync();
						JWSchedulerDataObject.CurrentProgress = 0;
						// As with people, an empty result gives infinity here, but because the
						// loop never runs the progress stays at 0.
						double ProgressPerDocument = (100D / querySnapshot.Documents.Count);

						foreach (DocumentSnapshot document in querySnapshot.Documents)
						{
							JWSchedulerDataObject.CurrentProgress = JWSchedulerDataObject.CurrentProgress + ProgressPerDocument;
							if (document.ContainsField("data"))
							{
								// The list is decrypted before any local data is removed, so a
								// document that fails to decrypt leaves that person's existing
								// periods untouched.
								List<UnavailablePeriod> periodList = JsonConvert.DeserializeObject<List<UnavailablePeriod>>(Decrypt(document.GetValue<string>("data")));
								// All local periods of this person are removed first, so any entry
								// missing from the downloaded list disappears locally.
								foreach (UnavailablePeriod data in JWSchedulerDataObject.UnavailablePeriods.Where(x => x.PersonID == document.Id).ToList())
								{
									// SHARING DATA, DON'T HAVE TO WORRY ABOUT NEWER DATA ON OTHER USERS AS STILL SYNCED TO SERVER
									JWSchedulerDataObject.RemoveUnavailablePeriod(data.ID, true, false);
								}
								// An empty downloaded list leaves the person with no periods at
								// all.
								foreach (UnavailablePeriod unavailablePeriod in periodList)
								{
									// SHARING DATA, BUT ERROR DOWNLOADING, SO ADD AS FULLY SYNCED
									JWSchedulerDataObject.AddUpdateUnavailablePeriod(unavailablePeriod, true, false);
								}
							}
						}

						// This is skipped after an exception, so the same window is fetched again
						// on the next call.
						JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp = serverLastUpdated;
					}
					// LOCAL DATA IS NEWER THAN SERVER - SEND DATA
					else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp && JWSchedulerDataObject.UserAccess.PersonInformationAccess == ViewAccessTypes.Edit)
					{
						// Entries are queued under PersonID, so a person with several newer
						// periods gets several queue entries with the same DataID.
						List<UnavailablePeriod> newerUnavailablePeriods = JWSchedulerDataObject.UnavailablePeriods.Where(x => x.Timestamp > serverLastUpdated).ToList();
						foreach (UnavailablePeriod unavailablePeriod in newerUnavailablePeriods)
						{
							JWSchedulerDataObject.AddSharedDataToSend(new SharedData
							{
								DataID = unavailablePeriod.PersonID,
								Type = SharedDataTypes.UnavailablePeriod,
								FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
								SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
								LogTimestamp = DateTime.Now,
								ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
							});
						}
					}
				}
				else
				{
					// NO TIMESTAMP - CONGREGATION IS SETTING UP FOR THE FIRST TIME, UPGRADING FROM OLD PROGRAM
					// SO MAKE SURE THAT A TIMESTAMP IS ON EACH RECORD, THEN SYNC LATER
					// SETUP TIMESTAMP VALUES FOR EACH RECORD								
					JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

					// Unlike the person setup, every local period is stamped and queued, with no
					// congregation filter.
					foreach (UnavailablePeriod unavailablePeriod in JWSchedulerDataObject.UnavailablePeriods.ToList())
					{
						unavailablePeriod.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.UnavailablePeriodsTimestamp;

						// Only this setup entry sets Action to Changed, and the other queue
						// entries in this file leave it unset.
						JWSchedulerDataObject.AddSharedDataToSend(new SharedData
						{
							DataID = unavailablePeriod.PersonID,
							Type = SharedDataTypes.UnavailablePeriod,
							Action = SharedDataActions.Changed,
							FieldsChanged = "SETUP",
							SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
							LogTimestamp = DateTime.Now,
							ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
						});
					}
				}
			}
			catch (CryptographicException ex)
			{
				// The same error logging as for people, but the description uses the
				// unavailable-period label.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.UnavailablePeriod] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (FormatException ex)
			{
				// As in SyncPersons, a FormatException is reported as data that could not be
				// decrypted.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.UnavailablePeriod] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (Exception ex)
			{
				// Any other failure is logged with the general error label.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.UnavailablePeriod] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
		}

		/// <summary>
		/// Mirrors SyncUnavailablePeriods for emergency contacts: each server document, named by a
		/// person ID, replaces that person's whole contact list, and PersonID is turned into a
		/// string with ToString wherever it is compared with a document id or stored as a DataID.
		/// </summary>
		private async Task SyncEmergencyContacts(DocumentSnapshot snapshot)
		{
			try
			{
				if (snapshot.Exists && snapshot.ContainsField("emergencyContactsTimestamp"))
				{
					long serverLastUpdated = snapshot.GetValue<long>("emergencyContactsTimestamp");

					// LOCAL DATA IS OLDER THAN SERVER - GET DATA
					if (serverLastUpdated > JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp)
					{
						// Fetches contact documents stamped later than the local emergency-contact
						// timestamp.
						QuerySnapshot querySnapshot = await dataTimestamps.Collection("emergencyContacts").WhereGreaterThan("timestamp", JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp).GetSnapshotAsync();
						JWSchedulerDataObject.CurrentProgress = 0;
						double ProgressPerDocument = (100D / querySnapshot.Documents.Count);

						foreach (DocumentSnapshot document in querySnapshot.Documents)
						{
							JWSchedulerDataObject.CurrentProgress = JWSchedulerDataObject.CurrentProgress + ProgressPerDocument;
							if (document.ContainsField("data"))
							{
								// Decryption comes before removal, so a failure here keeps the
								// person's current contacts.
								List<EmergencyContact> contactList = JsonConvert.DeserializeObject<List<EmergencyContact>>(Decrypt(document.GetValue<string>("data")));
								// PersonID is converted with ToString to match the string document
								// id. Every local contact of that person is removed before the
								// downloaded list is added.
								foreach (EmergencyContact data in JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID.ToString() == document.Id).ToList())
								{
									// SHARING DATA, DON'T HAVE TO WORRY ABOUT NEWER DATA ON OTHER USERS AS STILL SYNCED TO SERVER
									JWSchedulerDataObject.RemoveEmergencyContact(data.ID, true);
								}
								// An empty list leaves the person with no emergency contacts.
								foreach (EmergencyContact emergencyContact in contactList)
								{
									// SHARING DATA, BUT ERROR DOWNLOADING, SO ADD AS FULLY SYNCED
									JWSchedulerDataObject.AddUpdateEmergencyContact(emergencyContact, true);
								}
							}
						}
						// This point is reached only after every document has been applied, and it
						// is skipped on an exception.
						JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp = serverLastUpdated;
					}
					// LOCAL DATA IS NEWER THAN SERVER - SEND DATA
					else if (serverLastUpdated < JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp && JWSchedulerDataObject.UserAccess.PersonInformationAccess == ViewAccessTypes.Edit)
					{
						// Requires Edit on person information, the same single check used for
						// unavailable periods.
						List<EmergencyContact> newerEmergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.Timestamp > serverLastUpdated).ToList();
						foreach (EmergencyContact contact in newerEmergencyContacts)
						{
							JWSchedulerDataObject.AddSharedDataToSend(new SharedData
							{
								DataID = contact.PersonID.ToString(),
								Type = SharedDataTypes.EmergencyContact,
								FieldsChanged = "LOCAL DATA NEWER - THIS USUALLY INDICATES AN ERROR",
								SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
								LogTimestamp = DateTime.Now,
								ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
							});
						}
					}
				}
				else
				{
					// NO TIMESTAMP - CONGREGATION IS SETTING UP FOR THE FIRST TIME, UPGRADING FROM OLD PROGRAM
					// SO MAKE SURE THAT A TIMESTAMP IS ON EACH RECORD, THEN SYNC LATER
					// SETUP TIMESTAMP VALUES FOR EACH RECORD								
					JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

					// Every local contact is stamped with the one shared setup value, with no
					// congregation filter.
					foreach (EmergencyContact contact in JWSchedulerDataObject.EmergencyContacts.ToList())
					{
						contact.Timestamp = JWSchedulerDataObject.LastUpdatedRecord.EmergencyContactsTimestamp;

						JWSchedulerDataObject.AddSharedDataToSend(new SharedData
						{
							DataID = contact.PersonID.ToString(),
							Type = SharedDataTypes.EmergencyContact,
							FieldsChanged = "SETUP",
							SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
							LogTimestamp = DateTime.Now,
							ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
						});
					}
				}
			}
			catch (CryptographicException ex)
			{
				// Logged with the emergency-contact label and the "could not be decrypted" text.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmergencyContact] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (FormatException ex)
			{
				// A FormatException is logged in the same way as a decryption failure.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmergencyContact] + " - " + JWSchedulerDataObject.ProgramUI.DataCouldNotBeDecrypted + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
			catch (Exception ex)
			{
				// Any other exception is logged with the general error label, and the method
				// returns normally.
				JWSchedulerDataObject.ReceivedDataErrors.Add(new SharedData
				{
					DataID = DateTime.Now.ToString("yyyyMMddHHmm"),
					Type = SharedDataTypes.ReceiveDataError,
					Description = JWSchedulerDataObject.ProgramUI.SharedDataTypes[(int)SharedDataTypes.EmergencyContact] + " - " + JWSchedulerDataObject.ProgramUI.Error + " [" + ex.GetType()?.ToString() + " " + ex.Message + "]",
					SharedPersonID = JWSchedulerDataObject.Settings.SharedPersonID,
					LogTimestamp = DateTime.Now,
					ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
				});
			}
		}
	}
}
