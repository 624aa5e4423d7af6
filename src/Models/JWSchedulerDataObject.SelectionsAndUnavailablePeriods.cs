/*
 * Keeps the person selection and search state, looks up person names and contact text, and manages
 * the unavailable-period and emergency-contact collections. Each selection setter raises change
 * notices for the filtered person views that are computed from it, so bound lists read them again.
 * Unavailable periods are loaded from the data folder, then added, edited through their own change
 * notices, or removed. Each of these paths stamps the last-updated record, may queue shared, app
 * or speaker data depending on congregation settings, and sets the save flag before starting the
 * save timer. Away-talk and event periods are rebuilt by removing the person's periods of that
 * type and adding new ones through the same add path, and emergency contacts follow a similar load
 * and add-or-update pattern.
 */
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace JW_Scheduler.Models
{
    public partial class JWSchedulerDataObject : ObservableObject
    {
        #region Current selections
        /// <summary>
        /// Index into FieldServiceGroupsListWithAll. A change raises notices for the selected
        /// group, the single-group flag and each filtered person view, since all of them are
        /// computed from this value when read.
        /// </summary>
        public int SelectedGroupIndex
        {
            get
            {
                return _selectedGroupIndex;
            }
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;
                    RaisePropertyChanged("SelectedGroupIndex");
                    RaisePropertyChanged("SelectedFieldServiceGroup");
                    RaisePropertyChanged("IsSingleGroupSelected");
                    RaisePropertyChanged("PersonsFilter");
                    RaisePropertyChanged("PersonsFamilyFilter");
                    RaisePropertyChanged("PersonsAssignFilter");
                    RaisePropertyChanged("PersonsAssignFilteredBySearch");
                }
            }
        }
        /// <summary>
        /// Falls back to a new group with ID 0 when the index is past the list's end or the element
        /// there is null, so callers never receive null.
        /// </summary>
        public FieldServiceGroup SelectedFieldServiceGroup
        {
            get
            {
                if (FieldServiceGroupsListWithAll.ElementAtOrDefault(SelectedGroupIndex) == null)
                    return new FieldServiceGroup { ID = 0 };
                else return FieldServiceGroupsListWithAll[SelectedGroupIndex];
            }
        }

        /// <summary>
        /// Index 0 counts as not a single group; any other index counts as one, even one past the
        /// list's end.
        /// </summary>
        public bool IsSingleGroupSelected
        {
            get
            {
                return SelectedGroupIndex != 0;
            }
        }

        /// <summary>
        /// Re-notifies the person views but not SelectedFieldServiceGroup, which does not read this
        /// value.
        /// </summary>
        public int SelectedFilter
        {
            get
            {
                return _selectedFilter;
            }
            set
            {
                if (_selectedFilter != value)
                {
                    _selectedFilter = value;
                    RaisePropertyChanged("SelectedFilter");
                    RaisePropertyChanged("PersonsFilter");
                    RaisePropertyChanged("PersonsFamilyFilter");
                    RaisePropertyChanged("PersonsAssignFilter");
                    RaisePropertyChanged("PersonsAssignFilteredBySearch");
                }
            }
        }

        /// <summary>
        /// Only the two assignment views are re-notified; the plain and family views are not.
        /// </summary>
        public int SelectedAssignFilter
        {
            get
            {
                return _selectedAssignFilter;
            }
            set
            {
                if (_selectedAssignFilter != value)
                {
                    _selectedAssignFilter = value;
                    RaisePropertyChanged("SelectedAssignFilter");
                    RaisePropertyChanged("PersonsAssignFilter");
                    RaisePropertyChanged("PersonsAssignFilteredBySearch");
                }
            }
        }

        /// <summary>
        /// A plain string inequality check, so setting the same text again raises nothing, while
        /// null versus empty counts as a change.
        /// </summary>
        public string PersonSearchText
        {
            get
            {
                return _personSearchText;
            }
            set
            {
                if (_personSearchText != value)
                {
                    _personSearchText = value;
                    RaisePropertyChanged("PersonSearchText");
                    RaisePropertyChanged("PersonsFilteredBySearch");
                    RaisePropertyChanged("PersonsFilter");
                    RaisePropertyChanged("PersonsAssignFilter");
                    RaisePropertyChanged("PersonsFamilyFilter");
                    RaisePropertyChanged("PersonsAssignFilteredBySearch");
                }
            }
        }
        #endregion

        #region Persons
        /// <summary>
        /// Wraps the default view of PersonsFilter and groups rows by FamilyName. Sort descriptions
        /// apply in the order they are added: FamilyID first, then FamilyHead descending so a head
        /// (true) comes before the others, then DOB ascending so older members come first.
        /// </summary>
        public ICollectionView PersonsFamilyFilter
        {
            get
            {

                ICollectionView view = CollectionViewSource.GetDefaultView(PersonsFilter);
                view.SortDescriptions.Add(new SortDescription("FamilyID", ListSortDirection.Ascending));
                view.GroupDescriptions.Add(new PropertyGroupDescription("FamilyName"));
                view.SortDescriptions.Add(new SortDescription("FamilyHead", ListSortDirection.Descending));
                view.SortDescriptions.Add(new SortDescription("DOB", ListSortDirection.Ascending));
                return view;
            }
        }

        /// <summary>
        /// Looks the person up in PersonsListHere by numeric PersonID and returns an empty string
        /// when none matches. With contact information, a non-blank mobile number wins over the
        /// home number, and the email is appended after either, e.g. a person with both phones and
        /// an email gets the name, a space, the mobile abbreviation joined directly to the cell
        /// number, a space and the email.
        /// </summary>
        public string GetPersonDisplayName(int ID, bool showContactInformation = false)
        {
            string personDisplayName = "";
            Person person = PersonsListHere.FirstOrDefault(x => x.PersonID == ID);
            if (person != null)
            {
                personDisplayName = person.DisplayName;
                if (showContactInformation)
                {
                    if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                    {
                        personDisplayName += " " + CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell;
                    }
                    else if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                    {
                        personDisplayName += " " + CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome;
                    }
                    if (!string.IsNullOrWhiteSpace(person.Email))
                    {
                        personDisplayName += " " + person.Email;
                    }
                }
            }
            return personDisplayName;
        }

        /// <summary>
        /// Looks up by string ID in Persons rather than PersonsListHere, and returns the literal
        /// "NO NAME" when nothing matches, unlike the numeric overload's empty string.
        /// </summary>
        public string GetPersonDisplayName(string ID)
        {
            Person person = Persons.FirstOrDefault(x => x.ID == ID);
            if (person != null)
            {
                return person.DisplayName;
            }
            return "NO NAME";
        }

        /// <summary>
        /// Same lookup and "NO NAME" fallback as the string-ID display name overload.
        /// </summary>
        public string GetPersonLastName(string ID)
        {
            Person person = Persons.FirstOrDefault(x => x.ID == ID);
            if (person != null)
            {
                return person.LastName;
            }
            return "NO NAME";
        }

        /// <summary>
        /// Returns an empty string for an unknown numeric ID.
        /// </summary>
        public string GetFullNameReverse(int personID)
        {
            Person person = Persons.FirstOrDefault(x => x.PersonID == personID);
            if (person == null)
                return "";
            return person.FullNameReverse;
        }

        /// <summary>
        /// A person whose address is linked to the family and who is not the head takes the address
        /// of the first family head with the same FamilyID. If the link flag is off, or no head
        /// exists, the person's own address is used.
        /// </summary>
        public string GetPersonAddress(Person person)
        {
            if (person.LinkAddressToFamily && !person.FamilyHead)
            {
                Person familyHead = Persons.FirstOrDefault(x => x.FamilyID == person.FamilyID && x.FamilyHead);
                if (familyHead != null)
                    return familyHead.Address;
            }
            return person.Address;
        }

        /// <summary>
        /// Builds one line each for the display name, the mobile and the home phone (both phones
        /// appear here, unlike the numeric display name overload), then the email. TrimEnd drops
        /// the newline left after the last phone when there is no email, and an unknown ID gives an
        /// empty string.
        /// </summary>
        public string GetPersonContactDetails(string id)
        {
            string result = "";
            Person person = Persons.FirstOrDefault(x => x.ID == id);
            if (person != null)
            {
                result = person.DisplayName + Environment.NewLine;
                if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                {
                    result += ProgramUI.MobilePhoneAbbreviation + " " + person.PhoneCell + Environment.NewLine;
                }
                if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                {
                    result += ProgramUI.HomePhoneAbbreviation + " " + person.PhoneHome + Environment.NewLine;
                }
                if (!string.IsNullOrWhiteSpace(person.Email))
                {
                    result += person.Email;
                }
            }
            return result.TrimEnd(new[] { '\r', '\n' });
        }
        #endregion

        /// <summary>
        /// Replacing the collection raises a notice but attaches no change handler to its items;
        /// only the load and add paths attach one.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<UnavailablePeriod> UnavailablePeriods
        {
            get
            {
                return _unavailablePeriods;
            }
            set
            {
                if (_unavailablePeriods != value)
                {
                    _unavailablePeriods = value;
                    RaisePropertyChanged("UnavailablePeriods");
                }
            }
        }

        /// <summary>
        /// Appends to the existing collection rather than replacing it. Errors are caught and
        /// returned as a message holding the exception text instead of being thrown.
        /// </summary>
        public (bool success, string msg) LoadUnavailablePeriods()
        {
            try
            {

                foreach (UnavailablePeriod item in FileReader.LoadUnavailablePeriods(ProgramConstants.MY_DATA_FOLDER).ToList())
                {
                    // A period that ended more than seven days before now is left out of the
                    // collection, and the save flag is set with the timer started.
                    if (item.ToDate < DateTime.Now.AddDays(-7))
                    {
                        _savingUnavailablePeriods = true;
                        StartResetSaveTimer();
                    }
                    else
                    {
                        // Only kept periods get the change handler, so their later property edits
                        // go through the shared change handler.
                        item.PropertyChanged += _unavailablePeriodChangedEventHandler;
                        UnavailablePeriods.Add(item);
                    }
                }
                RaisePropertyChanged("UnavailablePeriods");
                return (true, "");
            }
            catch (System.Exception e)
            {
                return (false, "LoadUnavailablePeriods Error: " + e);
            }
        }

        /// <summary>
        /// Replaces the period with the same ID in place, keeping its position, or appends it when
        /// no ID matches. IndexOf on a null match returns -1, which leads to the append branch.
        /// </summary>
        public void AddUpdateUnavailablePeriod(UnavailablePeriod unavailablePeriod, bool fromSharing = false, bool fromApp = false)
        {
            // Attached whether the period is new or replaces one, so later edits are tracked
            // either way.
            unavailablePeriod.PropertyChanged += _unavailablePeriodChangedEventHandler;
            UnavailablePeriod matched = UnavailablePeriods.FirstOrDefault(x => x.ID == unavailablePeriod.ID);
            int index = UnavailablePeriods.IndexOf(matched);
            if (index != -1)
            {
                UnavailablePeriods[index] = unavailablePeriod;
            }
            else
            {
                UnavailablePeriods.Add(unavailablePeriod);
            }
            // Periods arriving from sharing keep their own timestamp and queue no outgoing shared,
            // app or speaker data, but they are still saved.
            if (!fromSharing)
            {
                // The stamp is the UTC time written as fourteen digits from year down to second,
                // so a later time always gives a larger number.
                LastUpdatedRecord.UnavailablePeriodsTimestamp = long.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                unavailablePeriod.Timestamp = LastUpdatedRecord.UnavailablePeriodsTimestamp;
                if (Congregation.CongregationSharingEnabled)
                {
                    // Logged as a Changed action keyed by the period's PersonID, with the
                    // localized "created" word upper-cased in FieldsChanged.
                    AddSharedDataToSend(new SharedData
                    {
                        DataID = unavailablePeriod.PersonID,
                        Type = SharedDataTypes.UnavailablePeriod,
                        Action = SharedDataActions.Changed,
                        FieldsChanged = ProgramUI.Created.ToUpper(),
                        SharedPersonID = Settings.SharedPersonID,
                        LogTimestamp = DateTime.Now,
                        ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString(),
                    });
                }
                // App data is queued only for away periods that end today or later, and not when
                // the change came from the app itself.
                if (!fromApp && Congregation.AppEnabled)
                {
                    if (Congregation.AppAllowAwayPeriods)
                    {
                        if (unavailablePeriod.Type == UnavailablePeriodTypes.Away)
                        {
                            if (unavailablePeriod.ToDate.Date >= DateTime.Now.Date)
                            {
                                AppData appData = new AppData();
                                appData.Type = AppDataTypes.Person;
                                appData.Action = AppDataActions.Change;
                                // The app's person ID is the last dash-separated piece of PersonID
                                // parsed as an integer, e.g. "7-1234" gives 1234. A last piece
                                // that is not a number makes int.Parse throw.
                                appData.PersonID = int.Parse(unavailablePeriod.PersonID.Split(new char[] { '-' }).LastOrDefault());
                                AddAppData(appData);
                            }
                        }
                    }
                }
                SetPublicSpeakerSharingWaiting(unavailablePeriod);
            }
            // Saving is scheduled on every path, including input from sharing.
            _savingUnavailablePeriods = true;
            StartResetSaveTimer();
            RaisePropertyChanged("UnavailablePeriods");
        }

        /// <summary>
        /// An added or changed period is sent to the public speaker sharing only when it is current
        /// or in the future and its person gives talks away.
        /// </summary>
        private void SetPublicSpeakerSharingWaiting(UnavailablePeriod unavailablePeriod)
        {
            if (Congregation.PublicSpeakerSharingEnabled && unavailablePeriod.ToDate.Date >= DateTime.Now.Date)
            {
                // Looked up in PersonsListHere by string ID; an unknown person leaves the flag
                // untouched.
                Person person = PersonsListHere.FirstOrDefault(x => x.ID == unavailablePeriod.PersonID);
                if (person != null && person.UseForPublicTalksAway)
                {
                    _publicSpeakerSharingDataWaitingToSend = true;
                }
            }
        }

        /// <summary>
        /// Runs for each property change on a tracked period, so every edit restamps, shares and
        /// saves. When the changed property is Timestamp itself, the period's value is copied to
        /// the record instead of a new stamp being set, which keeps an incoming stamp and avoids
        /// setting Timestamp again from inside its own notice.
        /// </summary>
        private void UnavailablePeriodChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var unavailablePeriod = (UnavailablePeriod)sender;
            if (e.PropertyName == "Timestamp")
            {
                LastUpdatedRecord.UnavailablePeriodsTimestamp = unavailablePeriod.Timestamp;
            }
            else
            {
                LastUpdatedRecord.UnavailablePeriodsTimestamp = long.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                unavailablePeriod.Timestamp = LastUpdatedRecord.UnavailablePeriodsTimestamp;
            }
            if (Congregation.CongregationSharingEnabled)
            {
                // FieldsChanged carries the name of the changed property.
                AddSharedDataToSend(new SharedData
                {
                    DataID = unavailablePeriod.PersonID,
                    Type = SharedDataTypes.UnavailablePeriod,
                    Action = SharedDataActions.Changed,
                    FieldsChanged = e.PropertyName,
                    SharedPersonID = Settings.SharedPersonID,
                    LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString(),
                });
            }
            // There is no from-app flag on this path, so an away period edited from any source
            // queues app data when it ends today or later.
            if (Congregation.AppEnabled)
            {
                if (Congregation.AppAllowAwayPeriods)
                {
                    if (unavailablePeriod.Type == UnavailablePeriodTypes.Away)
                    {
                        if (unavailablePeriod.ToDate.Date >= DateTime.Now.Date)
                        {
                            AppData appData = new AppData();
                            appData.Type = AppDataTypes.Person;
                            appData.Action = AppDataActions.Change;
                            appData.PersonID = int.Parse(unavailablePeriod.PersonID.Split(new char[] { '-' }).LastOrDefault());
                            AddAppData(appData);
                        }
                    }
                }
            }
            SetPublicSpeakerSharingWaiting(unavailablePeriod);

            _savingUnavailablePeriods = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// An unknown ID does nothing at all, not even a save. Otherwise the period is removed and,
        /// unless the removal came from sharing, outgoing data is queued.
        /// </summary>
        public void RemoveUnavailablePeriod(int id, bool fromSharing = false, bool fromApp = false)
        {
            UnavailablePeriod matched = UnavailablePeriods.FirstOrDefault(x => x.ID == id);
            if (matched != null)
            {
                UnavailablePeriods.Remove(matched);
                if (!fromSharing)
                {
                    if (Congregation.CongregationSharingEnabled)
                    {
                        // The record's timestamp is updated here only when congregation sharing is
                        // on.
                        LastUpdatedRecord.UnavailablePeriodsTimestamp = long.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                        // FieldsChanged holds the upper-cased localized "deleted" word and the
                        // removed period's start date in yyyy-MM-dd form.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = matched.PersonID,
                            Type = SharedDataTypes.UnavailablePeriod,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Deleted.ToUpper() + " " + matched.FromDate.ToString("yyyy-MM-dd"),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString(),
                        });
                    }
                    if (!fromApp && Congregation.AppEnabled)
                    {
                        if (Congregation.AppAllowAwayPeriods)
                        {
                            if (matched.Type == UnavailablePeriodTypes.Away)
                            {
                                if (matched.ToDate.Date >= DateTime.Now.Date)
                                {
                                    AppData appData = new AppData();
                                    appData.Type = AppDataTypes.Person;
                                    appData.Action = AppDataActions.Change;
                                    appData.PersonID = int.Parse(matched.PersonID.Split(new char[] { '-' }).LastOrDefault());
                                    AddAppData(appData);
                                }
                            }
                        }
                    }
                    // No end-date check applies here, unlike SetPublicSpeakerSharingWaiting, so
                    // removing a past period of a speaker who gives talks away still marks speaker
                    // data as waiting.
                    if (Congregation.PublicSpeakerSharingEnabled)
                    {
                        Person person = PersonsListHere.FirstOrDefault(x => x.ID == matched.PersonID);
                        if (person != null)
                        {
                            if (person.UseForPublicTalksAway)
                            {
                                _publicSpeakerSharingDataWaitingToSend = true;
                            }
                        }
                    }
                }
                _savingUnavailablePeriods = true;
                StartResetSaveTimer();
                RaisePropertyChanged("UnavailablePeriods");
            }
        }

        /// <summary>
        /// Gives every period the same fresh stamp, iterating over a copy of the collection; no
        /// save is scheduled here.
        /// </summary>
        public void UpdateAllUnavailablePeriodsTimestamp()
        {
            LastUpdatedRecord.UnavailablePeriodsTimestamp = long.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            foreach (var item in UnavailablePeriods.ToList())
            {
                item.Timestamp = LastUpdatedRecord.UnavailablePeriodsTimestamp;
            }
        }

        /// <summary>
        /// Empties the list and sets the record's timestamp to 0 without queuing shared or app data
        /// or raising an UnavailablePeriods notice; only the save is scheduled.
        /// </summary>
        public void ClearAllUnavailablePeriods()
        {
            UnavailablePeriods.Clear();
            LastUpdatedRecord.UnavailablePeriodsTimestamp = 0;
            _savingUnavailablePeriods = true;
            StartResetSaveTimer();
        }

        /// <summary>
        /// Draws random IDs from the 100000 to 999999 range and returns the first one no period
        /// uses. After 10000 draws that all collide, it returns one more draw without checking it.
        /// </summary>
        public int UnavailablePeriodsNextID()
        {
            for (int i = 0; i < 10000; i++)
            {
                int nextID = Random.Next(100000, 999999);
                if (!UnavailablePeriods.Any(x => x.ID == nextID))
                {
                    return nextID;
                }
            }
            return Random.Next(100000, 999999);
        }

        /// <summary>
        /// Both ends are inclusive and compared by date only, so a period ending on the given day
        /// still covers any time on that day.
        /// </summary>
        public bool IsAway(string personID, DateTime date)
        {
            return UnavailablePeriods.Any(x => x.Type == UnavailablePeriodTypes.Away && x.PersonID == personID && x.FromDate.Date <= date.Date && x.ToDate.Date >= date.Date);
        }

        /// <summary>
        /// Same test as IsAway, but for periods of any type.
        /// </summary>
        public bool IsUnavailable(string personID, DateTime date)
        {
            return UnavailablePeriods.Any(x => x.PersonID == personID && x.FromDate.Date <= date.Date && x.ToDate.Date >= date.Date);
        }

        /// <summary>
        /// Replaces the person's ExistingTalk periods with new ones built from their away public
        /// talk assignments that are dated no more than seven days back and are not merely
        /// requested. Each removal and addition goes through the normal paths, so each one is
        /// timestamped, shared and saved.
        /// </summary>
        public void RefreshUnavailablePeriodsAwayTalks(Person person)
        {
            //remove existing
            foreach (UnavailablePeriod item in UnavailablePeriods.Where(x => x.PersonID == person.ID && x.Type == UnavailablePeriodTypes.ExistingTalk).ToList())
            {
                RemoveUnavailablePeriod(item.ID, false, false);
            }
            //create
            foreach (var item in Assignments.Where(x => x.PersonID == person.PersonID 
            && x.Type == AssignmentTypes.AwayPublicTalk 
            && x.Date.Date >= DateTime.Now.AddDays(-7).Date && x.Status != PublicSpeakerRequestStatus.Requested).ToList())
            {
                // Calendar-month mode blocks whole months. A talk in March with
                // AwayFrequencyPeriod 2 gives the 1st of March through the 30th of April; with
                // period 1, only the talk's own month is blocked.
                if (person.AwayFrequencyType == (int)AwayFrequencyTypes.CalendarMonths)
                {
                    var talk = new UnavailablePeriod();
                    talk.ID = UnavailablePeriodsNextID();
                    talk.PersonID = person.ID;
                    talk.Type = UnavailablePeriodTypes.ExistingTalk;
                    talk.FromDate = new DateTime(item.Date.Year, item.Date.Month, 1);
                    // AddMonths clamps the day to the target month, and DaysInMonth then moves the
                    // end to that month's last day.
                    DateTime lastMonth = item.Date.AddMonths(person.AwayFrequencyPeriod - 1);
                    talk.ToDate = new DateTime(lastMonth.Year, lastMonth.Month, DateTime.DaysInMonth(lastMonth.Year, lastMonth.Month));
                    AddUpdateUnavailablePeriod(talk, false, false);
                }
                else
                {
                    // Week mode blocks (period − 1) weeks plus one day on each side of the talk:
                    // period 3 gives 15 days before through 15 days after, and period 1 gives just
                    // the day before through the day after.
                    var talk = new UnavailablePeriod();
                    talk.ID = UnavailablePeriodsNextID();
                    talk.PersonID = person.ID;
                    talk.Type = UnavailablePeriodTypes.ExistingTalk;
                    talk.FromDate = item.Date.AddDays(((person.AwayFrequencyPeriod - 1) * -7) - 1);
                    talk.ToDate = item.Date.AddDays(((person.AwayFrequencyPeriod - 1) * 7) + 1);
                    AddUpdateUnavailablePeriod(talk, false, false);
                }
            }
        }

        /// <summary>
        /// Rebuilds the person's Event periods from congregation events of type special talk,
        /// assembly or convention that start today or later. Events without a start date are
        /// ignored.
        /// </summary>
        public void CreateUnavailablePeriodsEvent(Person person)
        {
            //remove existing events
            foreach (UnavailablePeriod item in UnavailablePeriods.Where(x => x.PersonID == person.ID && x.Type == UnavailablePeriodTypes.Event).ToList())
            {
                RemoveUnavailablePeriod(item.ID, false, false);
            }
            //create new events

            foreach (var item in CongregationEvents.Where(x => x.StartDate.HasValue
            && x.StartDate.Value.Date >= DateTime.Now.Date
            && (x.Type == EventTypes.SpecialTalk || x.Type == EventTypes.Assembly || x.Type == EventTypes.Convention)).ToList())
            {
                DateTime startDate = item.StartDate.Value;
                //increases period to include 'Saturday Evening Public Talk' for special talks that start on the weekend
                if (startDate.DayOfWeek == DayOfWeek.Sunday)
                    startDate = item.StartDate.Value.AddDays(-1);

                // ToDate falls back to one day after the original start when the event has no end
                // date, so a Sunday event with no end spans Saturday to Monday.
                AddUpdateUnavailablePeriod(new UnavailablePeriod()
                {
                    ID = UnavailablePeriodsNextID(),
                    PersonID = person.ID,
                    Type = UnavailablePeriodTypes.Event,
                    FromDate = startDate,
                    ToDate = item.EndDate.HasValue ? item.EndDate.Value : item.StartDate.Value.AddDays(1)
                }, false, false);
            }
        }

        /// <summary>
        /// Lists the localized type name of each of the person's periods that cover the date, one
        /// per line, indexed by the type's integer value. Trailing line breaks are trimmed, and no
        /// match gives an empty string.
        /// </summary>
        public string GetSpecificDatePublicSpeakerAvailabilityText(string personID, DateTime date)
        {
            string notAvailableText = "";
            foreach (var item in UnavailablePeriods.Where(x => x.PersonID == personID).ToList())
            {
                if (date.Date >= item.FromDate.Date && date.Date <= item.ToDate.Date)
                {
                    notAvailableText = notAvailableText + CongregationLanguageUI.UnavailablePeriodTypes[(int)item.Type] + System.Environment.NewLine;
                }
            }
            return notAvailableText.Trim(new char[] { '\n', '\r' });
        }

        /// <summary>
        /// Speakers from this congregation use this object's periods, and others use the periods
        /// stored on the speaker. With no periods, the all-dates-available text is returned with a
        /// trailing newline.
        /// </summary>
        public string GetAllPublicSpeakerAvailabilityText(Person speaker)
        {
            IEnumerable<UnavailablePeriod> unavailablePeriods;
            if (speaker.CongregationID == Congregation.ID)
            {
                unavailablePeriods = UnavailablePeriods.Where(x => x.PersonID == speaker.ID).OrderBy(x => x.FromDate);
            }
            else
            {
                unavailablePeriods = speaker.UnavailablePeriods.OrderBy(x => x.FromDate);
            }
            if(unavailablePeriods.Count() == 0)
            {
                return ProgramUI.AllDatesAvailable + System.Environment.NewLine;
            }
            string result = "";
            // Holds the end of the range being merged. Starting at DateTime's minimum means the
            // first period always opens a range.
            DateTime dateInBetween = new DateTime();
            // Overlapping periods merge into one "not available" line. E.g. days 1–5, 3–8 and
            // 10–12 give "1 - 8" and "10 - 12": the second period only extends the end to 8, while
            // the third starts after 8, so the open range is closed and a new one begun. A period
            // that starts on the day the range ends is merged; one that starts the next day opens
            // a new line.
            foreach (var item in unavailablePeriods)
            {
                if(item.FromDate.Date > dateInBetween.Date)
                {
                    if (item != unavailablePeriods.First())
                        result = result + dateInBetween.ToString(Settings.ShortDateFormat) + System.Environment.NewLine;

                    dateInBetween = item.ToDate;
                    result = result + ProgramUI.NotAvailable + ": " + item.FromDate.ToString(Settings.ShortDateFormat) + " - ";
                }
                else if (dateInBetween.Date < item.ToDate.Date)
                {
                    dateInBetween = item.ToDate;
                }
                // The last period closes the final open range with the merged end date.
                if(item == unavailablePeriods.Last())
                    result = result + dateInBetween.ToString(Settings.ShortDateFormat) + System.Environment.NewLine;
            }
            return result;
        }

        public System.Collections.ObjectModel.ObservableCollection<EmergencyContact> EmergencyContacts
        {
            get
            {
                return _emergencyContacts;
            }
            set
            {
                if (_emergencyContacts != value)
                {
                    _emergencyContacts = value;
                    RaisePropertyChanged("EmergencyContacts");
                }
            }
        }

        /// <summary>
        /// Contacts with no name, or whose PersonID matches no one in Persons, are dropped and the
        /// save flag is set. Persons must therefore already be loaded, or every contact is dropped.
        /// </summary>
        public (bool success, string msg) LoadEmergencyContacts()
        {
            try
            {

                var EmergencyContactList = FileReader.LoadEmergencyContacts(ProgramConstants.MY_DATA_FOLDER);
                foreach (var emergencyContact in EmergencyContactList)
                {
                    if (string.IsNullOrWhiteSpace(emergencyContact.Name))
                    {
                        _savingEmergencyContacts = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    if (!Persons.Any(x => x.PersonID == emergencyContact.PersonID))
                    {
                        _savingEmergencyContacts = true;
                        StartResetSaveTimer();
                        continue;
                    }

                    // A contact with a positive CongregationPersonID has its email, address, phone
                    // and mobile blanked, with a save scheduled; the contact itself is still kept.
                    if (emergencyContact.CongregationPersonID > 0)
                    {
                        if (!string.IsNullOrEmpty(emergencyContact.Email)
                            || !string.IsNullOrEmpty(emergencyContact.Address)
                            || !string.IsNullOrEmpty(emergencyContact.Phone)
                            || !string.IsNullOrEmpty(emergencyContact.Mobile))
                        {
                            emergencyContact.Address = emergencyContact.Mobile = emergencyContact.Phone = emergencyContact.Email = "";
                            _savingEmergencyContacts = true;
                            StartResetSaveTimer();
                        }
                    } 
                    emergencyContact.PropertyChanged += _emergencyContactChangedEventHandler;
                    EmergencyContacts.Add(emergencyContact);
                }
                RaisePropertyChanged("EmergencyContacts");
                return (true, "");
            }
            catch (System.Exception e)
            {
                return (false, "LoadEmergencyContacts Error: " + e);
            }
        }

        /// <summary>
        /// Uses the same replace-or-append by ID as AddUpdateUnavailablePeriod. A contact with a
        /// blank name is stored and saved, but gets no timestamp and is not shared.
        /// </summary>
        public void AddUpdateEmergencyContact(EmergencyContact emergencyContact, bool fromSharing = false)
        {
            emergencyContact.PropertyChanged += _emergencyContactChangedEventHandler;
            EmergencyContact matched = EmergencyContacts.FirstOrDefault(x => x.ID == emergencyContact.ID);
            int index = EmergencyContacts.IndexOf(matched);
            if (index != -1)
            {
                EmergencyContacts[index] = emergencyContact;
            }
            else
            {
                EmergencyContacts.Add(emergencyContact);
            }
            if (!fromSharing)
            {
                if (!string.IsNullOrWhiteSpace(emergencyContact.Name))
                {
                    LastUpdatedRecord.EmergencyContactsTimestamp = long.Parse(System.DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    emergencyContact.Timestamp = LastUpdatedRecord.EmergencyContactsTimestamp;
                    if(Congregation.CongregationSharingEnabled)
                    {
                        // DataID is the numeric PersonID as text, logged as a Changed action with
                        // the upper-cased "created" word.
                        AddSharedDataToSend(new SharedData
                        {
                            DataID = emergencyContact.PersonID.ToString(),
                            Type = SharedDataTypes.EmergencyContact,
                            Action = SharedDataActions.Changed,
                            FieldsChanged = ProgramUI.Created.ToUpper(),
                            SharedPersonID = Settings.SharedPersonID,
                            LogTimestamp = DateTime.Now,
                            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString(),
                        });
                    }
                }
            }
            _savingEmergencyContacts = true;
            StartResetSaveTimer();
            RaisePropertyChanged("EmergencyContacts");
        }
    }
}
