/*
 * Keeps the person records of the data object: it loads them from the data folder, adds, replaces
 * and removes them, and reacts to each edit of a loaded person. Every person in Persons is
 * subscribed through _personChangedEventHandler, so later edits reach PersonChanged. Each change
 * sets _savingPersons and restarts the save timer, stamps LastUpdatedRecord.PersonsTimestamp, and,
 * when sharing or the app is enabled, queues entries through AddSharedDataToSend or AddAppData.
 * Deleting a person, or marking them moved, also deletes the records linked to them. The file also
 * builds the lists of filter labels that the person views use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using MicroMvvm;
using JW_Scheduler.UI_Objects;
using System.Windows;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.DataConnection;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Case-insensitive search over PersonsAssignFilter: both sides are upper-cased and matched
        /// as substrings against display, first and last name, so the text "an" keeps anyone whose
        /// names contain "AN" anywhere.
        /// </summary>
        public List<Person> PersonsAssignFilteredBySearch
        {
            get
            {
                // An empty search returns the PersonsAssignFilter list itself, not a filtered
                // copy.
                if (PersonSearchText != "")
                {
                    return PersonsAssignFilter.Where(x =>
                    x.DisplayName.ToUpper().Contains(PersonSearchText.ToUpper()) ||
                    x.FirstName.ToUpper().Contains(PersonSearchText.ToUpper()) ||
                    x.LastName.ToUpper().Contains(PersonSearchText.ToUpper())).ToList();
                }

                return PersonsAssignFilter;
            }

        }

        /// <summary>
        /// Speakers for talks in other congregations come from PersonsListHere. People with a blank
        /// FullNameReverse are left out even when the away flag is set, and the rest are sorted by
        /// that reversed name.
        /// </summary>
        public List<Person> AwayPublicSpeakersList
        {
            get
            {
                return PersonsListHere.Where(x => !string.IsNullOrWhiteSpace(x.FullNameReverse) && x.UseForPublicTalksAway).OrderBy(x => x.FullNameReverse).ToList();
            }
        }

        /// <summary>
        /// Fills Persons from the data file and tidies records on the way. Rejected records are not
        /// added, and a save is scheduled so the stored set can change. Failures are caught and
        /// returned as the error text rather than thrown.
        /// </summary>
        public (bool success, string error) LoadPersons()
        {
            try
            {
                List<Person> persons = FileReader.LoadPersons(ProgramConstants.MY_DATA_FOLDER).ToList();

                foreach (var person in persons)
                {
                    // A record with PersonID 0, or with both first and last name blank, is dropped
                    // and nothing is sent to sharing for it.
                    if (person.PersonID == 0 || (string.IsNullOrWhiteSpace(person.FirstName) && string.IsNullOrWhiteSpace(person.LastName)))
                    {
                        _savingPersons = true;
                        StartResetSaveTimer();
                    }
                    else
                    {
                        if (person.CongregationID == Congregation.ID)
                        {
                            // Only people of this congregation who are marked moved and have a
                            // MovedDate are checked. For example, someone moved seven months ago
                            // fails the six-month test and is dropped, while someone moved five
                            // months ago is still loaded.
                            if (person.Moved && person.MovedDate != null)
                            {
                                if (person.MovedDate.Value.AddMonths(6) < DateTime.Now)
                                {
                                    _savingPersons = true;
                                    StartResetSaveTimer();

                                    // The deletion of an expired moved person is announced to
                                    // sharing only when sharing is enabled and the user can edit
                                    // person information. Otherwise the person is just left out
                                    // locally.
                                    if (Congregation.CongregationSharingEnabled && UserAccess.PersonInformationAccess == ViewAccessTypes.Edit)
                                    {
                                        // The UTC time as digits in year, month, day, hour,
                                        // minute, second order is parsed into a long, so a later
                                        // time always yields a larger number. The same stamp goes
                                        // on the record so both agree.
                                        LastUpdatedRecord.PersonsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                                        person.Timestamp = LastUpdatedRecord.PersonsTimestamp;

                                        if (Congregation.CongregationSharingEnabled)
                                        {
                                            AddSharedDataToSend(new SharedData
                                            {
                                                DataID = person.ID,
                                                Type = SharedDataTypes.Person,
                                                Action = SharedDataActions.Deleted,
                                                DeletedName = person.DisplayName,
                                                Description = "Automatic - Moved more than 6 months ago",
                                                SharedPersonID = Settings.SharedPersonID,
                                                LogTimestamp = DateTime.Now,
                                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                                            });
                                        }
                                    }

                                    // Skips the rest of the loop, so this person is never
                                    // subscribed or added to Persons.
                                    continue;
                                }
                            }
                        }

                        // For group IDs listed in fieldServiceGroupIDsConveted, the person is
                        // registered with the OtherGroups entry of the same ID. No matching group
                        // means nothing happens.
                        if (fieldServiceGroupIDsConveted.Contains(person.FieldServiceGroupID))
                        {
                            var group = OtherGroups.FirstOrDefault(x => x.ID == person.FieldServiceGroupID);

                            if (group != null)
                                group.AddPerson(person.ID);
                        }

                        // Records carrying another congregation's ID are rewritten to this
                        // congregation and saved. This runs after the moved check, which looked
                        // only at records already carrying this ID.
                        if (person.CongregationID != Congregation.ID)
                        {
                            person.CongregationID = Congregation.ID;
                            _savingPersons = true;
                            StartResetSaveTimer();
                        }

                        // Selection is cleared on load, and it happens before the handler is
                        // attached.
                        if (person.IsSelected != false)
                            person.IsSelected = false;

                        // Subscribing before adding means every later property edit is routed to
                        // PersonChanged.
                        person.PropertyChanged += _personChangedEventHandler;
                        Persons.Add(person);
                    }
                }

                // Notifies once after the whole loop rather than per person.
                RaisePropertyChanged(nameof(Persons));
                RaisePropertyChanged(nameof(PersonsFilter));
                RaisePropertyChanged(nameof(PersonsFamilyFilter));

                return (true, "");
            }
            catch (Exception ex)
            {
                return (false, "LoadPersons Error: " + ex);
            }
        }

        /// <summary>
        /// Inserts a person or replaces the entry with the same ID, then saves. The handler is
        /// attached first so edits to the new object reach PersonChanged.
        /// </summary>
        public void AddUpdatePerson(Person person, bool fromSharing = false)
        {
            person.PropertyChanged += _personChangedEventHandler;

            // When no entry has this ID, overwrite is null and its index is -1, so the person is
            // appended instead.
            var overwrite = Persons.FirstOrDefault(x => x.ID == person.ID);
            int index = Persons.IndexOf(overwrite);

            if (index != -1)
                Persons[index] = person;
            else
                Persons.Add(person);

            // Data that arrived through sharing skips report creation, timestamping and the
            // outgoing share entry, so it is not queued to be sent back out.
            if (!fromSharing)
            {
                CreateMissingPublisherReports(person, true);

                LastUpdatedRecord.PersonsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                person.Timestamp = LastUpdatedRecord.PersonsTimestamp;

                if (Congregation.CongregationSharingEnabled)
                {
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = person.ID,
                        Type = SharedDataTypes.Person,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }
            }

            // The save is scheduled for both local and shared additions.
            _savingPersons = true;
            StartResetSaveTimer();

            RaisePropertyChanged(nameof(Persons));
            RaisePropertyChanged(nameof(PersonsFilter));
            RaisePropertyChanged(nameof(PersonsListHere));
            RaisePropertyChanged(nameof(PersonsListReportHere));
            RaisePropertyChanged(nameof(PersonsFamilyFilter));
        }

        /// <summary>
        /// Reacts to every property change of a subscribed person. It stamps the change, deletes
        /// linked data when the person is marked moved, trims future talks when a speaker flag is
        /// turned off, and queues sharing and app updates. It then schedules a save.
        /// </summary>
        private void PersonChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selection is UI state only, so it neither stamps, shares nor saves anything.
            if (e.PropertyName == "IsSelected")
            {
                return;
            }

            if (e.PropertyName == "FamilyName")
            {
                RaisePropertyChanged(nameof(Families));
            }

            var person = (Person)sender;

            // Every other property change updates both the global person stamp and this person's
            // stamp.
            LastUpdatedRecord.PersonsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            person.Timestamp = LastUpdatedRecord.PersonsTimestamp;

            // Marking a person moved deletes their dependent records, but unlike RemovePerson it
            // keeps their publisher reports and emergency contacts. Each query is copied to a list
            // first so the source collections can change while items are removed.
            if (e.PropertyName == "Moved" && person.Moved == true)
            {
                // Remove All their Unavailable Dates
                var unavailablePeriodsToRemove = UnavailablePeriods.Where(x => x.PersonID == person.ID).ToList();

                // Unavailable periods are matched on the string ID, while the other collections
                // below are matched on the numeric PersonID.
                foreach (var item in unavailablePeriodsToRemove.ToList())
                {
                    RemoveUnavailablePeriod(item.ID, false, false);
                }

                // Remove All their CLM Assignments
                var clmToRemove = CLMAssignments.Where(x => x.PersonID == person.PersonID).ToList();

                foreach (var item in clmToRemove.ToList())
                {
                    RemoveCLMAssignment(item.ID, false);
                }

                // Remove All their Assignments
                var assignmentsToRemove = Assignments.Where(x => x.PersonID == person.PersonID).ToList();

                foreach (var item in assignmentsToRemove.ToList())
                {
                    RemoveAssignment(item.ID, false);
                }

                // Remove All their Duty Assignments
                var dutiesToRemove = Duties.Where(x => x.UserID == person.PersonID).ToList();

                foreach (var item in dutiesToRemove.ToList())
                {
                    RemoveDuty(item.ID, false);
                }

                // For a family head, the family whose FamilyHeadID equals their FamilyID is
                // deleted if one exists. Every person with that FamilyID, including the head, then
                // has it set to 0.
                if (person.FamilyHead)
                {
                    if (Families.Any(x => x.ID > 0 && x.FamilyHeadID == person.FamilyID))
                        RemoveFamily(person.FamilyID, false);

                    foreach (var item in Persons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID))
                    {
                        item.FamilyID = 0;
                    }
                }
            }


            // Turning off local public talks removes only talk assignments dated after now; past
            // talks stay. The away flag is handled the same way for away talks.
            if (e.PropertyName == "UseForPublicTalksLocal" && person.UseForPublicTalksLocal == false)
            {
                var futureTalks = Assignments.Where(x => x.PersonID == person.PersonID && x.Type == AssignmentTypes.Talk && x.Date > DateTime.Now);

                foreach (var item in futureTalks.ToList())
                {
                    RemoveAssignment(item.ID, false);
                }
            }
            else if (e.PropertyName == "UseForPublicTalksAway" && person.UseForPublicTalksAway == false)
            {
                var futureAwayTalks = Assignments.Where(x => x.PersonID == person.PersonID && x.Type == AssignmentTypes.AwayPublicTalk && x.Date > DateTime.Now);

                foreach (var item in futureAwayTalks.ToList())
                {
                    RemoveAssignment(item.ID, false);
                }
            }

            // Every stamped change is queued for sharing with the property name as the changed
            // field.
            if (Congregation.CongregationSharingEnabled)
            {
                AddSharedDataToSend(new SharedData
                {
                    DataID = person.ID,
                    Type = SharedDataTypes.Person,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });

                // An email change is also copied, lower-cased and trimmed, into the matching
                // shared-person entry and queued as a separate shared-person change. The ID > 0
                // guard skips entries without a real ID.
                if (e.PropertyName == "Email")
                {
                    var item = SharedPersons.FirstOrDefault(x => x.ID > 0 && x.ID == person.PersonID);

                    if (item != null)
                    {
                        item.Email = person.Email.ToLower().Trim();

                        AddSharedDataToSend(new SharedData
                        {
                            DataID = person.PersonID.ToString(),
                            Type = SharedDataTypes.SharedPerson,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = e.PropertyName,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                    }
                }
            }

            if (Congregation.AppEnabled == true)
            {
                // Changes to these two properties queue an app removal when either flag is now
                // set. Because of the else, they never reach the branch below, even when both
                // flags are clear.
                if (e.PropertyName == "DisableAppAccess" || e.PropertyName == "Moved")
                {
                    if (person.DisableAppAccess || person.Moved)
                    {
                        AddAppData(new AppData
                        {
                            Type = AppDataTypes.Person,
                            Action = AppDataActions.Remove,
                            PersonID = person.PersonID,
                            RemoveName = person.DisplayName,
                            Description = ProgramUI.DisableAppAccess
                        });
                    }
                }
                else if ((!string.IsNullOrWhiteSpace(person.FirstName) && person.Privilege != Privilege.No) || person.CLMStudent)
                {
                    // Reached only for people with a first name and a privilege other than No, or
                    // for CLM students. Only the listed properties trigger a per-person app
                    // update.
                    if (e.PropertyName == "FirstName" || e.PropertyName == "Privilege" || e.PropertyName == "CLMStudent" || e.PropertyName == "FieldServiceGroupID" || e.PropertyName == "UseForPublicWitnessing")
                    {
                        AddAppData(new AppData
                        {
                            Type = AppDataTypes.Person,
                            Action = AppDataActions.Change,
                            PersonID = person.PersonID,
                            Description = e.PropertyName
                        });
                    }

                    // When the app shows contact details, edits to these fields refresh the
                    // person's field service group in the app, keyed by their current
                    // FieldServiceGroupID.
                    if (Congregation.AppShowPublishersContactInformation == true)
                    {
                        if (e.PropertyName == "FieldServiceGroupID" || e.PropertyName == "GroupResponsibility" || e.PropertyName == "FirstName" || e.PropertyName == "LastName" || e.PropertyName == "DisplayName" ||
                        e.PropertyName == "Active" || e.PropertyName == "FamilyHead" || e.PropertyName == "FamilyName" || e.PropertyName == "LinkAddressToFamily" || e.PropertyName == "Address" ||
                        e.PropertyName == "PhoneHome" || e.PropertyName == "PhoneCell" || e.PropertyName == "PhoneWork" || e.PropertyName == "Email")
                        {
                            AddAppData(new AppData
                            {
                                Type = AppDataTypes.FieldServiceGroup,
                                Action = AppDataActions.Change,
                                GroupID = person.FieldServiceGroupID,
                                Description = person.DisplayName + " " + e.PropertyName
                            });
                        }
                    }
                }
            }

            // The congregation's own speaker-congregation entry is rebuilt when the name, email or
            // cell phone of one of the two contact persons changes.
            if (person.PersonID == Congregation.COBEPersonID || person.PersonID == Congregation.PublicTalkCoordinatorPersonID)
            {
                if (e.PropertyName == "DisplayName" || e.PropertyName == "Email" || e.PropertyName == "PhoneCell")
                {
                    CreateMyPublicSpeakerCongregation();
                }
            }

            // Away-talk frequency changes recompute that speaker's unavailable periods, but only
            // while they are marked for away talks.
            if (person.UseForPublicTalksAway == true)
            {
                if (e.PropertyName == "AwayFrequencyPeriod" || e.PropertyName == "AwayFrequencyType")
                {
                    RefreshUnavailablePeriodsAwayTalks(person);
                }
            }

            // The extra property-name test lets turning the away flag off still mark speaker data
            // for sending, even though the person no longer counts as an away speaker.
            if (Congregation.PublicSpeakerSharingEnabled == true && (person.UseForPublicTalksAway == true || e.PropertyName == "UseForPublicTalksAway"))
            {
                if (e.PropertyName == "FirstName" || e.PropertyName == "LastName" || e.PropertyName == "Email" || e.PropertyName == "PhoneHome" ||
                        e.PropertyName == "PhoneCell" || e.PropertyName == "Privilege" || e.PropertyName == "PublicNotes" ||
                        e.PropertyName == "PublicTalksCanGive" || e.PropertyName == "UseForPublicTalksAway")
                {
                    _publicSpeakerSharingDataWaitingToSend = true;
                }
            }

            _savingPersons = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Asks the app to refresh a person who has app access and a non-empty first name. If
        /// DelegateID is set, it is sent in place of the person's own ID.
        /// </summary>
        public void RefreshPersonForApp(Person person)
        {
            if (person != null && person.DisableAppAccess == false && person.FirstName != "")
            {
                AddAppData(new AppData
                {
                    Type = AppDataTypes.Person,
                    Action = AppDataActions.Change,
                    PersonID = person.DelegateID != 0 ? person.DelegateID : person.PersonID,
                    Description = ProgramUI.RefreshPerson
                });
            }
        }

        /// <summary>
        /// Draws random six-digit IDs from 100000 up to 999999 and returns the first one no person
        /// already uses, trying at most 10000 times.
        /// </summary>
        public int PersonsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                int generatedID = Random.Next(100000, 999999);

                if (Persons.Any(x => x.PersonID == generatedID) == true)
                {
                    continue;
                }
                else
                {
                    return generatedID;
                }
            }

            // After 10000 collisions a random value is returned without checking for duplicates.
            return Random.Next(100000, 999999);
        }

        /// <summary>
        /// Builds a six-digit PIN from four bytes of a cryptographic random number generator.
        /// </summary>
        public int PersonsGeneratePIN()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                // The unsigned value modulo 899999 lies in 0 to 899998, so the result lies in
                // 100000 to 999998. For example, 900000 gives 1, and the PIN is 100001.
                return 100000 + (int)(BitConverter.ToUInt32(bytes, 0) % 899999);
            }
        }

        /// <summary>
        /// Deletes a person by string ID; an unknown ID does nothing. Local deletes also remove
        /// their reports, emergency contacts, unavailable periods, CLM and other assignments and
        /// duties, and their family link, then queue sharing and app updates.
        /// </summary>
        public void RemovePerson(string id, bool fromSharing = false)
        {
            var person = Persons.FirstOrDefault(x => x.ID == id);

            if (person != null)
            {
                Persons.Remove(person);

                // Deletes received through sharing only take the person out of Persons and save,
                // without touching linked data or queuing anything.
                if (!fromSharing)
                {
                    // Remove All their Publisher Reports
                    var publisherReportsToRemove = PublisherReports.Where(x => x.PersonID == person.PersonID).ToList();

                    foreach (var item in publisherReportsToRemove.ToList())
                    {
                        RemovePublisherReport(item.ID, false);
                    }

                    // Remove All their Emergency Info
                    var emergencyToRemove = EmergencyContacts.Where(x => x.PersonID == person.PersonID).ToList();

                    foreach (var item in emergencyToRemove.ToList())
                    {
                        RemoveEmergencyContact(item.ID, false);
                    }

                    // Remove All their Unavailable Dates
                    var unavailablePeriodsToRemove = UnavailablePeriods.Where(x => x.PersonID == person.ID).ToList();

                    // Unavailable periods are matched on the string ID, while the other linked
                    // records are matched on PersonID.
                    foreach (var item in unavailablePeriodsToRemove.ToList())
                    {
                        RemoveUnavailablePeriod(item.ID, false, false);
                    }

                    // Remove All their CLM Assignments
                    var clmToRemove = CLMAssignments.Where(x => x.PersonID == person.PersonID).ToList();

                    foreach (var item in clmToRemove.ToList())
                    {
                        RemoveCLMAssignment(item.ID, false);
                    }

                    // Remove All their Assignments
                    var assignmentsToRemove = Assignments.Where(x => x.PersonID == person.PersonID).ToList();

                    foreach (var item in assignmentsToRemove.ToList())
                    {
                        RemoveAssignment(item.ID, false);
                    }

                    // Remove All their Duty Assignments
                    var dutiesToRemove = Duties.Where(x => x.UserID == person.PersonID).ToList();

                    foreach (var item in dutiesToRemove.ToList())
                    {
                        RemoveDuty(item.ID, false);
                    }

                    // The person is already out of Persons here, so only the remaining members of
                    // the family have FamilyID reset to 0.
                    if (person.FamilyHead)
                    {
                        if (Families.Any(x => x.ID > 0 && x.FamilyHeadID == person.FamilyID))
                            RemoveFamily(person.FamilyID, false);

                        foreach (var item in Persons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID))
                        {
                            item.FamilyID = 0;
                        }
                    }

                    // The global stamp is updated only when sharing is on. A shared-person delete
                    // is also queued when a shared entry exists for this PersonID.
                    if (Congregation.CongregationSharingEnabled)
                    {
                        LastUpdatedRecord.PersonsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                        AddSharedDataToSend(new SharedData
                        {
                            DataID = person.ID,
                            Type = SharedDataTypes.Person,
                            Action = SharedDataActions.Deleted,
                            DeletedName = person.DisplayName,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });

                        if (SharedPersons.FirstOrDefault(x => x.ID == person.PersonID) != null)
                        {
                            AddSharedDataToSend(new SharedData
                            {
                                DataID = person.PersonID.ToString(),
                                Type = SharedDataTypes.SharedPerson,
                                Action = SharedDataActions.Deleted,
                                SharedPersonID = Settings.SharedPersonID,
                                LogTimestamp = DateTime.Now,
                                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                            });
                        }
                    }

                    // The app is told to drop the person. With contact details shown, their field
                    // service group is refreshed as well, but only when they have a group ID above
                    // 0.
                    if (Congregation.AppEnabled == true)
                    {
                        AddAppData(new AppData
                        {
                            Type = AppDataTypes.Person,
                            Action = AppDataActions.Remove,
                            PersonID = person.PersonID,
                            RemoveName = person.DisplayName,
                            Description = ProgramUI.Deleted
                        });

                        if (Congregation.AppShowPublishersContactInformation == true && person.FieldServiceGroupID > 0)
                        {
                            AddAppData(new AppData
                            {
                                Type = AppDataTypes.FieldServiceGroup,
                                Action = AppDataActions.Change,
                                GroupID = person.FieldServiceGroupID,
                                Description = CongregationLanguageUI.Removed + ": " + person.DisplayName
                            });
                        }
                    }

                    // Marks speaker data to be sent only if the removed person was an away
                    // speaker.
                    if (Congregation.PublicSpeakerSharingEnabled == true && person.UseForPublicTalksAway)
                    {
                        _publicSpeakerSharingDataWaitingToSend = true;
                    }
                }

                // Every removal is saved and all person lists are re-notified, whether or not the
                // delete came from sharing.
                _savingPersons = true;
                StartResetSaveTimer();

                RaisePropertyChanged(nameof(Persons));
                RaisePropertyChanged(nameof(PersonsFilter));
                RaisePropertyChanged(nameof(PersonsListHere));
                RaisePropertyChanged(nameof(PersonsListReportHere));
                RaisePropertyChanged(nameof(Families));
                RaisePropertyChanged(nameof(PersonsFamilyFilter));
            }
        }

        /// <summary>
        /// Gives the global stamp and every person the same fresh stamp. It iterates over a copy of
        /// Persons.
        /// </summary>
        public void UpdateAllPersonsTimestamp()
        {
            LastUpdatedRecord.PersonsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            var personsToUpdate = Persons.ToList();

            foreach (var person in personsToUpdate)
            {
                person.Timestamp = LastUpdatedRecord.PersonsTimestamp;
            }
        }

        /// <summary>
        /// Empties Persons and resets the stamp to 0 without queuing any sharing or app entries,
        /// then schedules a save.
        /// </summary>
        public void ClearAllPersons()
        {
            Persons.Clear();

            LastUpdatedRecord.PersonsTimestamp = 0;

            _savingPersons = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Filter labels for the person view, in program language. Congregation-defined names are
        /// placed among the fixed labels.
        /// </summary>
        public List<string> PersonsViewFilters
        {
            get
            {
                var viewFilters = new List<string>
                {
                    ProgramUI.Everyone,
                    ProgramUI.Families,
                    ProgramUI.ActivePublishers,
                    ProgramUI.IrregularPublishers,
                    ProgramUI.InactivePublishers,
                    ProgramUI.Publishers,
                    ProgramUI.UnbaptisedPublishers,
                    ProgramUI.NonPublishers,
                    ProgramUI.Elders,
                    ProgramUI.MinisterialServants,
                    ProgramUI.AppointedBrothers,
                    ProgramUI.ActiveBrothers,
                    ProgramUI.Brothers,
                    ProgramUI.Sisters,
                    ProgramUI.AllPioneers,
                    ProgramUI.SpecialPioneers,
                    ProgramUI.RegularPioneers,
                    ProgramUI.AuxiliaryPioneers,
                    ProgramUI.GroupOverseers,
                    ProgramUI.GroupAssistants,
                    ProgramUI.FamilyHead,
                    ProgramUI.Elderly,
                    ProgramUI.Child,
                    ProgramUI.Blind,
                    ProgramUI.Deaf,
                    Congregation.CustomPersonInformation1,
                    ProgramUI.Anointed,
                    ProgramUI.LDCVolunteer,
                    ProgramUI.KingdomHallKey,
                    Congregation.CustomPersonSpiritual1,
                    Congregation.CustomPersonSpiritual2,
                    Congregation.CustomPersonSpiritual3,
                    Congregation.CustomPersonSpiritual4,
                    Congregation.CustomPersonSpiritual5,
                    Congregation.CustomPersonSpiritual6,
                    ProgramUI.ReportsDirectlyToBranch,
                    ProgramUI.Disfellowshipped,
                    ProgramUI.Moved
                };

                return viewFilters;
            }
        }

        /// <summary>
        /// Same filters in the congregation's language, listed in the same order as
        /// PersonsViewFilters, so a position in one names the same filter in the other. Keep both
        /// lists aligned when editing either.
        /// </summary>
        public List<string> PersonsViewFiltersCongregationUI
        {
            get
            {
                var viewFilters = new List<string>
                {
                    CongregationLanguageUI.Everyone,
                    CongregationLanguageUI.Families,
                    CongregationLanguageUI.ActivePublishers,
                    CongregationLanguageUI.IrregularPublishers,
                    CongregationLanguageUI.InactivePublishers,
                    CongregationLanguageUI.Publishers,
                    CongregationLanguageUI.UnbaptisedPublishers,
                    CongregationLanguageUI.NonPublishers,
                    CongregationLanguageUI.Elders,
                    CongregationLanguageUI.MinisterialServants,
                    CongregationLanguageUI.AppointedBrothers,
                    CongregationLanguageUI.ActiveBrothers,
                    CongregationLanguageUI.Brothers,
                    CongregationLanguageUI.Sisters,
                    CongregationLanguageUI.AllPioneers,
                    CongregationLanguageUI.SpecialPioneers,
                    CongregationLanguageUI.RegularPioneers,
                    CongregationLanguageUI.AuxiliaryPioneers,
                    CongregationLanguageUI.GroupOverseers,
                    CongregationLanguageUI.GroupAssistants,
                    CongregationLanguageUI.FamilyHead,
                    CongregationLanguageUI.Elderly,
                    CongregationLanguageUI.Child,
                    CongregationLanguageUI.Blind,
                    CongregationLanguageUI.Deaf,
                    Congregation.CustomPersonInformation1,
                    CongregationLanguageUI.Anointed,
                    CongregationLanguageUI.LDCVolunteer,
                    CongregationLanguageUI.KingdomHallKey,
                    Congregation.CustomPersonSpiritual1,
                    Congregation.CustomPersonSpiritual2,
                    Congregation.CustomPersonSpiritual3,
                    Congregation.CustomPersonSpiritual4,
                    Congregation.CustomPersonSpiritual5,
                    Congregation.CustomPersonSpiritual6,
                    CongregationLanguageUI.ReportsDirectlyToBranch,
                    CongregationLanguageUI.Disfellowshipped,
                    CongregationLanguageUI.Moved
                };

                return viewFilters;
            }
        }

        /// <summary>
        /// Assignment filter labels in program language, with congregation-defined talk, duty,
        /// cleaning and garden names placed among the fixed labels.
        /// </summary>
        public List<string> PersonsAssignFilters
        {
            get
            {
                var viewFilters = new List<string>
                {
                    ProgramUI.Any,
                    ProgramUI.Chairman,
                    ProgramUI.AuxiliaryCounselor,
                    ProgramUI.Prayer,
                    ProgramUI.TreasuresFromGodsWordShort,
                    ProgramUI.DiggingForSpiritualGemsShort,
                    ProgramUI.BibleReading,
                    ProgramUI.CLMStudent,
                    ProgramUI.InitialCall,
                    ProgramUI.ReturnVisit,
                    ProgramUI.BibleStudy,
                    ProgramUI.Talk,
                    ProgramUI.Assistant,
                    ProgramUI.LivingParts,
                    ProgramUI.CongregationBibleStudyAbbreviation,
                    ProgramUI.Reader,
                    ProgramUI.LocalPublicSpeaker,
                    ProgramUI.AwayPublicSpeaker,
                    ProgramUI.WeekendChairman,
                    ProgramUI.WatchtowerReader,
                    Congregation.CustomPublicTalksLocal1,
                    Congregation.CustomPublicTalksLocal2,
                    ProgramUI.Hospitality,
                    ProgramUI.PublicWitnessing,
                    ProgramUI.ConductFieldServiceMeetings,
                    Congregation.CustomFSAssignmentName,
                    ProgramUI.FieldServicePrayers,
                    Congregation.Duty1Name,
                    Congregation.Duty2Name,
                    Congregation.Duty3Name,
                    Congregation.Duty4Name,
                    Congregation.Duty5Name,
                    Congregation.Duty6Name,
                    Congregation.Duty7Name,
                    Congregation.Duty8Name,
                    ProgramUI.Maintenance,
                    Congregation.CleaningType1,
                    Congregation.CleaningType2,
                    Congregation.CleaningType3,
                    Congregation.CleaningType4,
                    Congregation.GardenCareType1,
                    Congregation.GardenCareType2
                };

                return viewFilters;
            }
        }

        /// <summary>
        /// Congregation-language copy of PersonsAssignFilters, in the same order, so positions
        /// match between the two lists.
        /// </summary>
        public List<string> PersonsAssignFiltersCongregationUI
        {
            get
            {
                var viewFilters = new List<string>
                {
                    CongregationLanguageUI.Any,
                    CongregationLanguageUI.Chairman,
                    CongregationLanguageUI.AuxiliaryCounselor,
                    CongregationLanguageUI.Prayer,
                    CongregationLanguageUI.TreasuresFromGodsWordShort,
                    CongregationLanguageUI.DiggingForSpiritualGemsShort,
                    CongregationLanguageUI.BibleReading,
                    CongregationLanguageUI.CLMStudent,
                    CongregationLanguageUI.InitialCall,
                    CongregationLanguageUI.ReturnVisit,
                    CongregationLanguageUI.BibleStudy,
                    CongregationLanguageUI.Talk,
                    CongregationLanguageUI.Assistant,
                    CongregationLanguageUI.LivingParts,
                    CongregationLanguageUI.CongregationBibleStudyAbbreviation,
                    CongregationLanguageUI.Reader,
                    CongregationLanguageUI.LocalPublicSpeaker,
                    CongregationLanguageUI.AwayPublicSpeaker,
                    CongregationLanguageUI.WeekendChairman,
                    CongregationLanguageUI.WatchtowerReader,
                    Congregation.CustomPublicTalksLocal1,
                    Congregation.CustomPublicTalksLocal2,
                    CongregationLanguageUI.Hospitality,
                    CongregationLanguageUI.PublicWitnessing,
                    CongregationLanguageUI.ConductFieldServiceMeetings,
                    Congregation.CustomFSAssignmentName,
                    CongregationLanguageUI.FieldServicePrayers,
                    Congregation.Duty1Name,
                    Congregation.Duty2Name,
                    Congregation.Duty3Name,
                    Congregation.Duty4Name,
                    Congregation.Duty5Name,
                    Congregation.Duty6Name,
                    Congregation.Duty7Name,
                    Congregation.Duty8Name,
                    CongregationLanguageUI.Maintenance,
                    Congregation.CleaningType1,
                    Congregation.CleaningType2,
                    Congregation.CleaningType3,
                    Congregation.CleaningType4,
                    Congregation.GardenCareType1,
                    Congregation.GardenCareType2
                };

                return viewFilters;
            }
        }
    }
}
