/*
 * Manages the congregation's field service templates, public witnessing locations and
 * reservations, and maintenance tasks, all held in observable collections on the shared data
 * object. The load methods fill each collection from the data folder and hook a change handler
 * onto each item they keep. Add-or-update and remove calls edit the collection on the UI
 * dispatcher. Unless the change came from sharing, they then stamp a UTC timestamp and queue a
 * SharedData record when congregation sharing is on, and an AppData record when the app is
 * enabled. Adds, updates, removes and clears that change a collection end by setting the matching
 * _saving flag and calling StartResetSaveTimer, so the write happens outside these methods.
 * Property changes on subscribed items reach the same sharing, app and save path through the
 * handlers stored in fields.
 */
using MicroMvvm;
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Helpers;
using Google.Cloud.Firestore;
using System.IO.Compression;
using System.Collections.Generic;
using System.Windows;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        /// <summary>
        /// Empties the templates, zeroes their timestamp and marks them for saving; nothing is
        /// queued for sharing or the app here.
        /// </summary>
        public void ClearAllFieldServiceTemplates()
        {
            FieldServiceTemplates.Clear();
            // Zero sits below any value produced from the yyyyMMddHHmmss clock used elsewhere in
            // this class.
            LastUpdatedRecord.FieldServiceTemplatesTimestamp = 0;
            _savingFieldServiceTemplates = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Draws random six-digit IDs until one is not used by any template, trying at most 10000
        /// times.
        /// </summary>
        public int FieldServiceTemplatesNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                // Random.Next excludes its upper bound, so candidates run from 100000 to 999998.
                int potentialId = Random.Next(100000, 999999);

                if (!FieldServiceTemplates.Any(x => x.ID == potentialId))
                    return potentialId;
            }

            // Reached only after 10000 draws all collided; this draw is returned without being
            // checked against the templates.
            return Random.Next(100000, 999999);
        }

        /// <summary>
        /// Matches by comparing the ID's string form with id, so "123456" finds ID 123456, but "
        /// 123456" or a null id matches nothing and yields the "NO NAME" fallback.
        /// </summary>
        public string GetFieldServiceTemplateName(string id)
        {
            FieldServiceTemplate template = FieldServiceTemplates.FirstOrDefault(x => x.ID.ToString() == id);
            if (template != null)
            {
                return template.Name;
            }
            return "NO NAME";
        }

        /// <summary>
        /// The setter raises PropertyChanged only when a different collection reference is
        /// assigned; items added to the same collection are announced by the collection itself and
        /// by the explicit RaisePropertyChanged calls in this class.
        /// </summary>
        public ObservableCollection<PublicWitnessingLocation> PublicWitnessingLocations
        {
            get { return _publicWitnessingLocations; }
            set
            {
                if (_publicWitnessingLocations != value)
                {
                    _publicWitnessingLocations = value;
                    RaisePropertyChanged("PublicWitnessingLocations");
                }
            }
        }

        /// <summary>
        /// Reads locations from the data folder, subscribes each one to the change handler and
        /// appends it to whatever the collection already holds. It returns (true, "") on success.
        /// Any exception becomes (false, message with the exception text) instead of propagating,
        /// and locations appended before the failure stay in the collection.
        /// </summary>
        public (bool, string) LoadPublicWitnessingLocations()
        {
            try
            {
                List<PublicWitnessingLocation> publicWitnessingLocations = FileReader.LoadPublicWitnessingLocations(ProgramConstants.MY_DATA_FOLDER);

                foreach (PublicWitnessingLocation loc in publicWitnessingLocations)
                {
                    // Subscribing here means later property edits on the location raise the
                    // handler held in this field.
                    loc.PropertyChanged += _publicWitnessingLocationChangedEventHandler;

                    // The collection raises CollectionChanged for bound WPF views, which needs the
                    // UI thread. Invoke runs the add there synchronously, so items keep file order
                    // even when loading runs on another thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PublicWitnessingLocations.Add(loc);
                    });
                }

                RaisePropertyChanged("PublicWitnessingLocations");

                return (true, "");
            }
            catch (Exception e)
            {
                // The message starts with the method name, so a caller can tell which load failed.
                return (false, "LoadPublicWitnessingLocations Error: " + e?.ToString());
            }
        }

        /// <summary>
        /// Replaces the location that has the same ID in place, keeping its position, or appends it
        /// when there is no match. With fromSharing true, the change is applied and saved locally
        /// but is neither restamped nor queued for sharing, so a received change is not sent back
        /// out.
        /// </summary>
        public void AddUpdatePublicWitnessingLocation(PublicWitnessingLocation publicWitnessingLocation, bool fromSharing = false)
        {
            publicWitnessingLocation.PropertyChanged += _publicWitnessingLocationChangedEventHandler;

            // FirstOrDefault gives null when nothing matches, and IndexOf then returns -1, which
            // selects the append branch.
            PublicWitnessingLocation publicWitnessingLocationToReplace = PublicWitnessingLocations.FirstOrDefault(x => x.ID == publicWitnessingLocation.ID);

            int index = PublicWitnessingLocations.IndexOf(publicWitnessingLocationToReplace);

            if (index != -1)
            {
                // Invoke is synchronous, so the index found above is used on the UI thread before
                // this method goes on.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingLocations[index] = publicWitnessingLocation;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingLocations.Add(publicWitnessingLocation);
                });
            }

            if (Congregation.CongregationSharingEnabled && !fromSharing)
            {
                // The UTC time formatted as yyyyMMddHHmmss parses to a 14-digit long whose digits
                // run from year down to second. Numeric order therefore follows time order to the
                // second, and two edits in the same second get equal stamps.
                LastUpdatedRecord.PublicWitnessingLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                publicWitnessingLocation.Timestamp = LastUpdatedRecord.PublicWitnessingLocationsTimestamp;

                // A new or replaced location is sent as Changed with FieldsChanged set to the
                // upper-cased Created text instead of a property name, keyed by the location ID.
                AddSharedDataToSend(new SharedData()
                {
                    DataID = publicWitnessingLocation.ID.ToString(),
                    Type = Enums.SharedDataTypes.PublicWitnessingLocation,
                    Action = Enums.SharedDataActions.Changed,
                    FieldsChanged = ProgramUI.Created.ToUpper(),
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            // Saving is deferred: the flag marks locations as needing a write, and
            // StartResetSaveTimer is called instead of writing here.
            _savingPublicWitnessingLocations = true;
            StartResetSaveTimer();

            RaisePropertyChanged("PublicWitnessingLocations");
        }

        /// <summary>
        /// Runs for each property change on a subscribed location. With sharing on, it restamps the
        /// collection and the location and queues a Changed record naming the property. With the
        /// app on and public witnessing shown, it queues a schedule change for the app. In every
        /// case the locations are marked for saving.
        /// </summary>
        private void PublicWitnessingLocationChanged(object sender, PropertyChangedEventArgs e)
        {
            PublicWitnessingLocation changed = (PublicWitnessingLocation)sender;

            // The sharing setting is read on each change, so turning it on or off affects the next
            // edit without resubscribing any item.
            if (Congregation.CongregationSharingEnabled)
            {
                LastUpdatedRecord.PublicWitnessingLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                changed.Timestamp = LastUpdatedRecord.PublicWitnessingLocationsTimestamp;

                AddSharedDataToSend(new SharedData()
                {
                    DataID = changed.ID.ToString(),
                    Type = Enums.SharedDataTypes.PublicWitnessingLocation,
                    Action = Enums.SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            // Both the app switch and the public witnessing display switch must be on; the
            // description carries only the property name.
            if (Congregation.AppEnabled && Congregation.AppShowPublicWitnessing)
            {
                AddAppData(new AppData() 
                { 
                    Type = Enums.AppDataTypes.PublicWitnessingSchedule, 
                    Action = Enums.AppDataActions.Change, 
                    Description = e.PropertyName 
                });
            }

            _savingPublicWitnessingLocations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// An unknown id finds nothing, so the method returns without saving, queuing or notifying,
        /// and a second remove of the same id does the same.
        /// </summary>
        public void RemovePublicWitnessingLocation(int id, bool fromSharing = false)
        {
            PublicWitnessingLocation toRemove = PublicWitnessingLocations.FirstOrDefault(x => x.ID == id);
            if (toRemove != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingLocations.Remove(toRemove);
                });

                // Removals received through sharing are not reported again to sharing or the app,
                // but they are still saved below.
                if (!fromSharing)
                {
                    if (Congregation.CongregationSharingEnabled)
                    {
                        LastUpdatedRecord.PublicWitnessingLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                        // The deletion record carries a readable name made of the cart number and
                        // location ID, taken from the removed item before it is gone.
                        AddSharedDataToSend(new SharedData()
                        {
                            DataID = toRemove.ID.ToString(),
                            Type = Enums.SharedDataTypes.PublicWitnessingLocation,
                            Action = Enums.SharedDataActions.Deleted,
                            DeletedName = toRemove.CartNumber + " " + toRemove.LocationID.ToString(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                    }

                    // Location removals reach the app as a schedule Change rather than a Remove
                    // action, with the location ID in the description.
                    if (Congregation.AppEnabled && Congregation.AppShowPublicWitnessing)
                    {
                        AddAppData(new AppData()
                        {
                            Type = Enums.AppDataTypes.PublicWitnessingSchedule,
                            Action = Enums.AppDataActions.Change,
                            Description = ProgramUI.Removed + " " + toRemove.LocationID.ToString() + " " + ProgramUI.Removed
                        });
                    }
                }

                _savingPublicWitnessingLocations = true;
                StartResetSaveTimer();

                RaisePropertyChanged("PublicWitnessingLocations");
            }
        }

        /// <summary>
        /// Stamps the collection and every location with one UTC value, so all items end up with
        /// the same 14-digit number. Looping over a ToList snapshot keeps the loop off the live
        /// collection. Nothing is marked for saving and no shared records are queued.
        /// </summary>
        public void UpdateAllPublicWitnessingLocationsTimestamp()
        {
            LastUpdatedRecord.PublicWitnessingLocationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            foreach (PublicWitnessingLocation loc in PublicWitnessingLocations.ToList())
            {
                loc.Timestamp = LastUpdatedRecord.PublicWitnessingLocationsTimestamp;
            }
        }

        /// <summary>
        /// Clears on the calling thread without the dispatcher and queues nothing for sharing or
        /// the app.
        /// </summary>
        public void ClearAllPublicWitnessingLocations()
        {
            PublicWitnessingLocations.Clear();
            LastUpdatedRecord.PublicWitnessingLocationsTimestamp = 0;
            _savingPublicWitnessingLocations = true;
            StartResetSaveTimer();
        }
        /// <summary>
        /// Clears locations first, then reservations, each with its own timestamp reset and save
        /// flag.
        /// </summary>
        public void ClearAllPublicWitnessing()
        {
            ClearAllPublicWitnessingLocations();
            ClearAllPublicWitnessingReservations();
        }
        /// <summary>
        /// Same bounded six-digit draw as for templates, checked against location IDs.
        /// </summary>
        public int PublicWitnessingLocationsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                int potentialId = Random.Next(100000, 999999);

                if (!PublicWitnessingLocations.Any(x => x.ID == potentialId))
                    return potentialId;
            }

            return Random.Next(100000, 999999);
        }

        public int PublicWitnessingShiftsNextID()
        {
            // The same six-digit draw, checked against the shift IDs in use.
            for (int i = 0; i < 10000; i++)
            {
                int potentialId = Random.Next(100000, 999999);

                // An ID counts as used if any location's shift list holds it or any reservation
                // still points to it through ShiftID. A number kept by a reservation is therefore
                // not handed out again, even when no location lists that shift.
                if (!PublicWitnessingLocations.Any(x => x.PublicWitnessingShifts.Any(y => y.ID == potentialId)) && !PublicWitnessingReservations.Any(x => x.ShiftID == potentialId))
                    return potentialId;
            }

            return Random.Next(100000, 999999);
        }

        /// <summary>
        /// Same reference check as the locations setter.
        /// </summary>
        public ObservableCollection<PublicWitnessingReservation> PublicWitnessingReservations
        {
            get { return _publicWitnessingReservations; }
            set
            {
                if (_publicWitnessingReservations != value)
                {
                    _publicWitnessingReservations = value;
                    RaisePropertyChanged("PublicWitnessingReservations");
                }
            }
        }

        /// <summary>
        /// Loads reservations, keeps only those dated within the last month, subscribes each kept
        /// one and appends it on the UI thread. It returns a success flag and an error message the
        /// same way the location loader does.
        /// </summary>
        public (bool, string) LoadPublicWitnessingReservations()
        {
            try
            {
                List<PublicWitnessingReservation> publicWitnessingReservationss = FileReader.LoadPublicWitnessingReservations(ProgramConstants.MY_DATA_FOLDER);

                foreach (PublicWitnessingReservation reservation in publicWitnessingReservationss)
                {
                    // The cutoff is this moment one month ago: a reservation dated 40 days back is
                    // skipped and one dated 20 days back is kept. Each skip sets the save flag so
                    // the shortened list is written back, and the timer call repeats for each
                    // skipped item.
                    if (reservation.Date < DateTime.Now.AddMonths(-1))
                    {
                        _savingPublicWitnessingReservations = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    // Only reservations that pass the date check get the handler, so dropped ones
                    // raise nothing later.
                    reservation.PropertyChanged += _publicWitnessingReservationChangedEventHandler;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        PublicWitnessingReservations.Add(reservation);
                    });
                }

                RaisePropertyChanged("PublicWitnessingReservations");

                return (true, "");
            }
            catch (Exception e)
            {
                return (false, "LoadPublicWitnessingReservations Error: " + e?.ToString());
            }
        }

        /// <summary>
        /// Uses the same replace-or-append as locations, keyed by the reservation's string ID.
        /// fromSharing skips every outgoing record. fromApp skips only the record back to the app,
        /// so a reservation made in the app is still shared when sharing is on.
        /// </summary>
        public void AddUpdatePublicWitnessingReservation(PublicWitnessingReservation publicWitnessingReservation, bool fromSharing = false, bool fromApp = false)
        {
            publicWitnessingReservation.PropertyChanged += _publicWitnessingReservationChangedEventHandler;

            PublicWitnessingReservation reservationToReplace = PublicWitnessingReservations.FirstOrDefault(x => x.ID == publicWitnessingReservation.ID);

            int index = PublicWitnessingReservations.IndexOf(reservationToReplace);

            if (index != -1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingReservations[index] = publicWitnessingReservation;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingReservations.Add(publicWitnessingReservation);
                });
            }

            // Both the sharing record and the app record below are skipped for changes received
            // through sharing.
            if (!fromSharing)
            {
                if (Congregation.CongregationSharingEnabled)
                {
                    LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    publicWitnessingReservation.Timestamp = LastUpdatedRecord.PublicWitnessingReservationsTimestamp;

                    // Shared reservation records use the reservation date as yyyyMMdd for DataID,
                    // not the reservation ID, so all reservations on one day share a DataID.
                    AddSharedDataToSend(new SharedData()
                    {
                        DataID = publicWitnessingReservation.Date.ToString("yyyyMMdd"),
                        Type = Enums.SharedDataTypes.PublicWitnessingReservation,
                        Action = Enums.SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }

                if (Congregation.AppEnabled && Congregation.AppShowPublicWitnessing)
                {
                    if (!fromApp)
                    {
                        // Only reservations dated later than six days ago reach the app: one dated
                        // five days back is sent, one dated seven days back is not, and time of
                        // day counts in the comparison.
                        if (publicWitnessingReservation.Date > DateTime.Now.AddDays(-6))
                        {
                            AddAppData(new AppData()
                            {
                                Type = Enums.AppDataTypes.PublicWitnessingReservation,
                                Action = Enums.AppDataActions.Change,
                                Description = publicWitnessingReservation.ID
                            });
                        }
                    }
                }
            }

            _savingPublicWitnessingReservations = true;
            StartResetSaveTimer();

            RaisePropertyChanged("PublicWitnessingReservations");
        }

        /// <summary>
        /// Does for reservations what the location handler does for locations. Shared records are
        /// keyed by date, and app records go out only for reservations dated within the last six
        /// days, carrying the reservation ID.
        /// </summary>
        private void PublicWitnessingReservationChanged(object sender, PropertyChangedEventArgs e)
        {
            PublicWitnessingReservation changed = (PublicWitnessingReservation)sender;

            if (Congregation.CongregationSharingEnabled)
            {
                LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                changed.Timestamp = LastUpdatedRecord.PublicWitnessingReservationsTimestamp;

                AddSharedDataToSend(new SharedData()
                {
                    DataID = changed.Date.ToString("yyyyMMdd"),
                    Type = Enums.SharedDataTypes.PublicWitnessingReservation,
                    Action = Enums.SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            if (Congregation.AppEnabled && Congregation.AppShowPublicWitnessing)
            {
                // The same six-day window as in AddUpdatePublicWitnessingReservation, so older
                // reservations change locally and in sharing but not in the app.
                if (changed.Date > DateTime.Now.AddDays(-6))
                {
                    AddAppData(new AppData() 
                    { 
                        Type = Enums.AppDataTypes.PublicWitnessingReservation, 
                        Action = Enums.AppDataActions.Change, 
                        Description = changed.ID 
                    });
                }
            }

            _savingPublicWitnessingReservations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Looks up the reservation by string ID; an unknown id returns with no side effects. The
        /// deletion record carries the date as DataID and the ID as DeletedName. The app gets a
        /// Remove action rather than Change when the reservation falls inside the six-day window.
        /// </summary>
        public void RemovePublicWitnessingReservation(string id, bool fromSharing = false)
        {
            PublicWitnessingReservation toRemove = PublicWitnessingReservations.FirstOrDefault(x => x.ID == id);
            if (toRemove != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PublicWitnessingReservations.Remove(toRemove);
                });

                if (!fromSharing)
                {
                    if (Congregation.CongregationSharingEnabled)
                    {
                        LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                        AddSharedDataToSend(new SharedData()
                        {
                            DataID = toRemove.Date.ToString("yyyyMMdd"),
                            Type = Enums.SharedDataTypes.PublicWitnessingReservation,
                            Action = Enums.SharedDataActions.Deleted,
                            DeletedName = toRemove.ID,
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                        });
                    }

                    if (Congregation.AppEnabled && Congregation.AppShowPublicWitnessing)
                    {
                        // Removals of reservations older than six days are saved and shared but
                        // not sent to the app.
                        if (toRemove.Date > DateTime.Now.AddDays(-6))
                        {
                            AddAppData(new AppData()
                            {
                                Type = Enums.AppDataTypes.PublicWitnessingReservation,
                                Action = Enums.AppDataActions.Remove,
                                Description = toRemove.ID
                            });
                        }
                    }
                }

                _savingPublicWitnessingReservations = true;
                StartResetSaveTimer();

                RaisePropertyChanged("PublicWitnessingReservations");
            }
        }

        /// <summary>
        /// Queues one Deleted shared record per reservation, each named with the All text and keyed
        /// by its date, so a day with three reservations yields three records with the same DataID.
        /// An empty collection leaves the timestamp and save state untouched.
        /// </summary>
        public void RemoveAllPublicWitnessingReservations()
        {
            if (PublicWitnessingReservations.Count > 0)
            {
                foreach (PublicWitnessingReservation res in PublicWitnessingReservations)
                {
                    AddSharedDataToSend(new SharedData()
                    {
                        DataID = res.Date.ToString("yyyyMMdd"),
                        Type = Enums.SharedDataTypes.PublicWitnessingReservation,
                        Action = Enums.SharedDataActions.Deleted,
                        DeletedName = CongregationLanguageUI.All,
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                    });
                }

                // The collection gets a current stamp before Clear, unlike
                // ClearAllPublicWitnessingReservations, which sets zero.
                LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                PublicWitnessingReservations.Clear();

                _savingPublicWitnessingReservations = true;
                StartResetSaveTimer();

                RaisePropertyChanged("PublicWitnessingReservations");
            }
        }

        /// <summary>
        /// Reservation counterpart of UpdateAllPublicWitnessingLocationsTimestamp; every
        /// reservation receives the same value, and no save flag is set.
        /// </summary>
        public void UpdateAllPublicWitnessingReservationsTimestamp()
        {
            LastUpdatedRecord.PublicWitnessingReservationsTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

            foreach (PublicWitnessingReservation res in PublicWitnessingReservations.ToList())
            {
                res.Timestamp = LastUpdatedRecord.PublicWitnessingReservationsTimestamp;
            }
        }

        /// <summary>
        /// Resets the reservations and their timestamp to zero without queuing shared deletion
        /// records, unlike RemoveAllPublicWitnessingReservations.
        /// </summary>
        public void ClearAllPublicWitnessingReservations()
        {
            PublicWitnessingReservations.Clear();
            LastUpdatedRecord.PublicWitnessingReservationsTimestamp = 0;
            _savingPublicWitnessingReservations = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// A new collection reference also notifies MaintenanceTaskList, because that property is
        /// computed from this collection.
        /// </summary>
        public ObservableCollection<MaintenanceTask> MaintenanceTasks
        {
            get { return _maintenanceTasks; }
            set
            {
                if (_maintenanceTasks != value)
                {
                    _maintenanceTasks = value;
                    RaisePropertyChanged("MaintenanceTasks");
                    RaisePropertyChanged("MaintenanceTaskList");
                }
            }
        }

        /// <summary>
        /// Builds a new name-sorted list on every read and has no backing field, so bindings see
        /// changes only when MaintenanceTaskList is raised; that is why each edit below raises both
        /// names.
        /// </summary>
        public List<MaintenanceTask> MaintenanceTaskList
        {
            get { return MaintenanceTasks.OrderBy(x => x.Name).ToList(); }
        }

        /// <summary>
        /// Loads tasks and repairs category links that point nowhere before subscribing and
        /// appending each task. A CategoryID above zero with no match in MaintenanceTaskCategories
        /// is reset to 0 and the tasks are marked for saving. Categories must therefore be loaded
        /// first: if that collection is empty, every task with a category loses it. IDs of zero or
        /// below are left unchanged.
        /// </summary>
        public (bool, string) LoadMaintenanceTasks()
        {
            try
            {
                List<MaintenanceTask> maintenanceTasks = FileReader.LoadMaintenanceTasks(ProgramConstants.MY_DATA_FOLDER);

                foreach (MaintenanceTask task in maintenanceTasks)
                {
                    if (task.CategoryID > 0 && !MaintenanceTaskCategories.Any(x => x.ID == task.CategoryID))
                    {
                        task.CategoryID = 0;
                        _savingMaintenanceTasks = true;
                        StartResetSaveTimer();
                    }

                    task.PropertyChanged += _maintenanceTaskChangedEventHandler;

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MaintenanceTasks.Add(task);
                    });
                }

                RaisePropertyChanged("MaintenanceTasks");
                RaisePropertyChanged("MaintenanceTaskList");

                return (true, "");
            }
            catch (Exception e)
            {
                return (false, "LoadMaintenanceTasks Error: " + e?.ToString());
            }
        }

        /// <summary>
        /// Uses the same replace-or-append by ID as for locations. The shared record is skipped
        /// when fromSharing is true, and no app record is queued here whatever the app settings
        /// are.
        /// </summary>
        public void AddUpdateMaintenanceTask(MaintenanceTask maintenanceTask, bool fromSharing = false)
        {
            maintenanceTask.PropertyChanged += _maintenanceTaskChangedEventHandler;

            MaintenanceTask matched = MaintenanceTasks.FirstOrDefault(x => x.ID == maintenanceTask.ID);

            int index = MaintenanceTasks.IndexOf(matched);

            if (index != -1)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MaintenanceTasks[index] = maintenanceTask;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MaintenanceTasks.Add(maintenanceTask);
                });
            }

            // A task is stamped and shared only when the call did not come from sharing and
            // sharing is on.
            if (!fromSharing && Congregation.CongregationSharingEnabled)
            {
                LastUpdatedRecord.MaintenanceTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                maintenanceTask.Timestamp = LastUpdatedRecord.MaintenanceTasksTimestamp;

                AddSharedDataToSend(new SharedData()
                {
                    DataID = maintenanceTask.ID.ToString(),
                    Type = Enums.SharedDataTypes.MaintenanceTask,
                    Action = Enums.SharedDataActions.Changed,
                    FieldsChanged = ProgramUI.Created.ToUpper(),
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }

            _savingMaintenanceTasks = true;
            StartResetSaveTimer();

            RaisePropertyChanged("MaintenanceTasks");
            RaisePropertyChanged("MaintenanceTaskList");
        }

        /// <summary>
        /// Shares each property change as the other handlers do. Then, with the app enabled, a
        /// change to Name or Description sends updates for the duties that use this task.
        /// </summary>
        private void MaintenanceTaskChanged(object sender, PropertyChangedEventArgs e)
        {
            MaintenanceTask changed = (MaintenanceTask)sender;

            if (Congregation.CongregationSharingEnabled)
            {
                LastUpdatedRecord.MaintenanceTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                changed.Timestamp = LastUpdatedRecord.MaintenanceTasksTimestamp;

                AddSharedDataToSend(new SharedData()
                {
                    DataID = changed.ID.ToString(),
                    Type = Enums.SharedDataTypes.MaintenanceTask,
                    Action = Enums.SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION
                });
            }
            #region Congregation App Sharing
            if (Congregation.AppEnabled)
            {
                // Only these two properties are checked; other task edits send nothing to the app.
                if (e.PropertyName == "Name" || e.PropertyName == "Description")
                {
                    // Update Duties
                    foreach (Duty duty in Duties.Where(x =>
                    {
                        // Keeps maintenance duties dated on or after the first day of the current
                        // month that reference this task. In the middle of a month, a duty on the
                        // 1st is included and one on the last day of the previous month is not.
                        // Other duty types return false before any date check.
                        if ((HelperMethods.IsMaintenanceDuty(x.Type)))
                        {
                            if (x.Date >= new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1))
                            {
                                return x.MaintenanceTaskID == changed.ID;
                            }
                        }

                        return false;
                    }))
                    {
                        // Individual duties address the person through UserID. Group duties send
                        // the same UserID as GroupID to the group, and any other assignment type
                        // produces no app record.
                        if (duty.AssignTo == Enums.DutyAssignedToTypes.Individual)
                        {
                            AddAppData(new AppData()
                            {
                                Type = Enums.AppDataTypes.Duty,
                                Action = Enums.AppDataActions.Change,
                                DataID = duty.ID,
                                PersonID = duty.UserID,
                                Description = GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(Settings.ShortDateFormat)
                            });
                        }
                        else
                        {
                            if (duty.AssignTo == Enums.DutyAssignedToTypes.FieldServiceGroup)
                            {
                                AddAppData(new AppData()
                                {
                                    Type = Enums.AppDataTypes.FieldServiceGroup,
                                    Action = Enums.AppDataActions.GroupDuty,
                                    DataID = duty.ID,
                                    GroupID = duty.UserID,
                                    Description = CongregationLanguageUI.Removed + ": " + GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(Settings.ShortDateFormat)
                                });
                            }
                            else if (duty.AssignTo == Enums.DutyAssignedToTypes.OtherGroup)
                            {
                                AddAppData(new AppData()
                                {
                                    Type = Enums.AppDataTypes.OtherGroup,
                                    Action = Enums.AppDataActions.GroupDuty,
                                    DataID = duty.ID,
                                    GroupID = duty.UserID,
                                    Description = CongregationLanguageUI.Removed + ": " + GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(Settings.ShortDateFormat)
                                });
                            }
                        }
                    }
                }
            }
            #endregion
            // The save flag and both notifications fire for each property change, including
            // changes that produce no shared or app record.
            _savingMaintenanceTasks = true;
            StartResetSaveTimer();

            RaisePropertyChanged("MaintenanceTasks");
            RaisePropertyChanged("MaintenanceTaskList");
        }
    }
}
