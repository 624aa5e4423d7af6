/*
 * Builds a one-week, display-ready list of field service meetings from the shared scheduler data
 * object. CreateSchedule picks the stored meetings that have a time and fall in a seven-day
 * window, then passes them to CreateFieldServiceMeetings. That method sorts them and fills each
 * FieldServiceMeetingDisplay with a title, territory, location and person names, using
 * GetFSLocation and GetLink for the location fields. HideAll works only on the list the last
 * CreateSchedule produced, so it must be called afterwards. FieldServiceMeeting and
 * FieldServiceTemplate are observable stored records serialized with short JSON keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;

using MicroMvvm;
using JW_Scheduler.Helpers;

namespace JW_Scheduler.Models
{
    public class FieldServiceSchedule : ObservableObject
    {
        /// <summary>
        /// Source of every lookup here: meetings, territories, locations, settings, congregation
        /// data and person names.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public FieldServiceSchedule(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Replaced as a whole by each CreateSchedule call rather than edited in place, so the
        /// setter raises one change notification per rebuild.
        /// </summary>
        private List<FieldServiceMeetingDisplay> _fieldServiceMeetings = new List<FieldServiceMeetingDisplay>();
        [JsonProperty(PropertyName = "fSM")]
        public List<FieldServiceMeetingDisplay> FieldServiceMeetings
        {
            get => _fieldServiceMeetings;
            set
            {
                if (_fieldServiceMeetings != value)
                {
                    _fieldServiceMeetings = value;
                    RaisePropertyChanged("FieldServiceMeetings");
                }
            }
        }

        public void CreateSchedule(DateTime date, bool includeAddresses)
        {
            // The window runs from the given date through six days later, inclusive, and compares
            // dates only. For example, a date of the 3rd at 15:30 keeps meetings dated the 3rd
            // through the 9th at any time of day. Meetings without a Time are dropped, which lets
            // the builder below use Time.Value without a check.
            FieldServiceMeetings = CreateFieldServiceMeetings(JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Time.HasValue && x.Date.Date >= date.Date && x.Date.Date <= date.AddDays(6).Date).ToList(), JWSchedulerDataObject.Settings.TimeFormat, includeAddresses);
        }

        private List<FieldServiceMeetingDisplay> CreateFieldServiceMeetings(List<FieldServiceMeeting> fieldServiceMeetings, string timeFormat, bool includeAddresses)
        {
            var fSMeetings = new List<FieldServiceMeetingDisplay>();

            // Meetings are ordered by date, then time of day, then the first group's name. A
            // meeting with no groups has a null key, and the default string comparer sorts null
            // ahead of any name, so it comes first among meetings at the same time.
            foreach (var fieldServiceMeeting in fieldServiceMeetings.OrderBy(x => x.Date).ThenBy(x => x.Time.Value.TimeOfDay).ThenBy(x => x.FieldServiceGroups?.FirstOrDefault()?.Name))
            {
                // The title starts as the meeting time, formatted with the format string from the
                // settings.
                var title = fieldServiceMeeting.Time.Value.ToString(timeFormat);

                var groups = "";
                if (fieldServiceMeeting.FieldServiceGroups != null && fieldServiceMeeting.FieldServiceGroups.Count > 0)
                {
                    // Groups with null or empty names are skipped. Each remaining name is followed
                    // by ", ", and that trailing separator is removed below.
                    foreach (var group in fieldServiceMeeting.FieldServiceGroups.Where(x => !string.IsNullOrEmpty(x.Name)))
                    {
                        groups += group.Name + ", ";
                    }
                }
                if (!string.IsNullOrWhiteSpace(groups))
                {
                    // For groups "A" and "B", the text built is "A, B, ". Trimming spaces and then
                    // the comma gives "A, B", and the title becomes the time followed by " (A,
                    // B)". When there are no named groups, no parentheses are added.
                    title += " (" + groups.TrimEnd(' ').TrimEnd(',') + ")";
                }

                var territory = "";
                var mapDownloadURL = "";
                var mapFileName = "";
                var link = "";

                // If the territory ID matches no territory, the number, map and link fields all
                // stay empty strings.
                var getTerritory = JWSchedulerDataObject.Territories.FirstOrDefault(x => x.ID == fieldServiceMeeting.TerritoryID);
                if (getTerritory != null)
                {
                    territory = getTerritory.Number.ToString();
                    // The map file name is copied only together with a non-blank download URL.
                    if (!string.IsNullOrWhiteSpace(getTerritory.MapDownloadURL))
                    {
                        mapDownloadURL = getTerritory.MapDownloadURL;
                        mapFileName = getTerritory.MapFileName;
                    }
                    if (getTerritory.Link.Length > 4)
                    {
                        link = (getTerritory.Link.Substring(0, 4) != "http") ? "http://" + getTerritory.Link : getTerritory.Link;
                    }
                    else if (getTerritory.Link.Length > 0)
                    {
                        link = "http://" + getTerritory.Link;
                    }
                }
                
                var conductor = JWSchedulerDataObject.GetPersonDisplayName(fieldServiceMeeting.ConductorID, false);
                // A conductor ID of -2 is shown as the circuit overseer label from the
                // congregation's language strings, replacing whatever the name lookup returned.
                if (fieldServiceMeeting.ConductorID == -2)
                {
                    conductor = JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer;
                }

                var customAssignment = JWSchedulerDataObject.GetPersonDisplayName(fieldServiceMeeting.CustomAssignmentPersonID, false);

                fSMeetings.Add(new FieldServiceMeetingDisplay()
                {
                    Title = title,
                    Date = fieldServiceMeeting.Date,
                    Time = fieldServiceMeeting.Time.Value,
                    Location = GetFSLocation(fieldServiceMeeting, includeAddresses),
                    LocationLink = GetLink(fieldServiceMeeting.LocationID),
                    ConductorPersonID = (fieldServiceMeeting.ConductorID > 0) ? fieldServiceMeeting.ConductorID.ToString() : "",
                    ConductorName = conductor,

                    TerritoryNumber = territory,
                    MapDownloadURL = mapDownloadURL,
                    MapFileName = mapFileName,
                    TerritoryLink = link,
                    CustomAssignmentTitle = JWSchedulerDataObject.Congregation.CustomFSAssignmentName,
                    CustomAssignmentPersonID = (fieldServiceMeeting.CustomAssignmentPersonID > 0) ? fieldServiceMeeting.CustomAssignmentPersonID.ToString() : "",
                    CustomAssignmentName = customAssignment,

                    Other = fieldServiceMeeting.Notes
                });
            }

            return fSMeetings;
        }

        /// <summary>
        /// Returns the location name alone, or the name, a newline and the address when addresses
        /// are requested and the address is not blank. Returns an empty string when the meeting's
        /// location ID matches no stored location.
        /// </summary>
        private string GetFSLocation(FieldServiceMeeting fieldServiceMeeting, bool includeAddresses)
        {
            var location = "";

            var fieldServiceLocation = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == fieldServiceMeeting.LocationID);
            if (fieldServiceLocation != null)
            {
                if(includeAddresses && !string.IsNullOrWhiteSpace(fieldServiceLocation.Address))
                {
                    location += fieldServiceLocation.Name + Environment.NewLine + fieldServiceLocation.Address;
                }
                else
                {
                    location += fieldServiceLocation.Name;
                }
            }

            return location;
        }

        private string GetLink(int locationID)
        {
            var link = "";

            var fieldServiceLocation = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == locationID);
            if (fieldServiceLocation != null)
            {
                if(!string.IsNullOrWhiteSpace(fieldServiceLocation.Link))
                {
                    if(fieldServiceLocation.Link.Length >= 4)
                    {
                        link = (fieldServiceLocation.Link.Substring(0, 4) != "http") ? "http://" + fieldServiceLocation.Link : fieldServiceLocation.Link;
                    }
                    else if(fieldServiceLocation.Link.Length > 0)
                    {
                        link = "http://" + fieldServiceLocation.Link;
                    }
                }
            }

            return link;
        }

        /// <summary>
        /// Runs in place over the current display list. Both person names go through
        /// HelperMethods.HideString, with a SHA-256 hash of the congregation ID as the second
        /// argument; the hash is recomputed for every name.
        /// </summary>
        public void HideAll()
        {
            foreach (var item in FieldServiceMeetings)
            {
                item.ConductorName = HelperMethods.HideString(item.ConductorName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                item.CustomAssignmentName = HelperMethods.HideString(item.CustomAssignmentName, HelperMethods.ComputeSha256Hash(JWSchedulerDataObject.Congregation.ID));
                // Keeps the year, month and day, but sets the time to midnight and marks the value
                // as UTC.
                item.Date = new DateTime(item.Date.Year, item.Date.Month, item.Date.Day, 0, 0, 0, DateTimeKind.Utc);
            }
        }
    }

    /// <summary>
    /// Stored meeting record. Each property raises a change notification only when its value
    /// actually changes.
    /// </summary>
    public class FieldServiceMeeting : ObservableObject
    {
        public FieldServiceMeeting() { }
        /// <summary>
        /// Copies the listed fields only, so Timestamp, DayOfWeek, NoArrangements,
        /// HideGroupArrangements and GroupID keep their defaults. FieldServiceGroups is assigned by
        /// reference, so the copy and the source share the same collection.
        /// </summary>
        public FieldServiceMeeting(FieldServiceMeeting fieldServiceMeeting)
        {
            ID = fieldServiceMeeting.ID;
            Date = fieldServiceMeeting.Date;
            Time = fieldServiceMeeting.Time;
            FieldServiceGroups = fieldServiceMeeting.FieldServiceGroups;
            LocationID = fieldServiceMeeting.LocationID;
            ConductorID = fieldServiceMeeting.ConductorID;
            CustomAssignmentPersonID = fieldServiceMeeting.CustomAssignmentPersonID;
            TerritoryID = fieldServiceMeeting.TerritoryID;
            Notes = fieldServiceMeeting.Notes;
        }
        public int ID { get; set; }

        /// <summary>
        /// Plain auto-property, so changing it raises no change notification.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private DateTime _date;
        [JsonProperty(PropertyName = "a")]
        public DateTime Date
        {
            get => _date;
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }

        private DayOfWeek _dayOfWeek;
        [JsonProperty(PropertyName = "b")]
        public DayOfWeek DayOfWeek
        {
            get => _dayOfWeek;
            set
            {
                if (_dayOfWeek != value)
                {
                    _dayOfWeek = value;
                    RaisePropertyChanged("DayOfWeek");
                }
            }
        }
        
        private bool _noArrangements;
        [JsonProperty(PropertyName = "d")]
        public bool NoArrangements
        {
            get => _noArrangements;
            set
            {
                if (_noArrangements != value)
                {
                    _noArrangements = value;
                    RaisePropertyChanged("NoArrangements");
                }
            }
        }

        private bool _hideGroupArrangements;
        [JsonProperty(PropertyName = "k")]
        public bool HideGroupArrangements
        {
            get => _hideGroupArrangements;
            set
            {
                if (_hideGroupArrangements != value)
                {
                    _hideGroupArrangements = value;
                    RaisePropertyChanged("HideGroupArrangements");
                }
            }
        }

        /// <summary>
        /// Only meetings with a value here reach the schedule. Its time-of-day part gives both the
        /// title text and the sort order.
        /// </summary>
        private DateTime? _time;
        [JsonProperty(PropertyName = "e")]
        public DateTime? Time
        {
            get => _time;
            set
            {
                if (_time != value)
                {
                    _time = value;
                    RaisePropertyChanged("Time");
                }
            }
        }

        /// <summary>
        /// Matched against the IDs of stored field service locations in GetFSLocation and GetLink.
        /// </summary>
        private int _locationID;
        [JsonProperty(PropertyName = "g")]
        public int LocationID
        {
            get => _locationID;
            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged("LocationID");
                }
            }
        }

        private int _conductorID;
        [JsonProperty(PropertyName = "h")]
        public int ConductorID
        {
            get => _conductorID;
            set
            {
                if (_conductorID != value)
                {
                    _conductorID = value;
                    RaisePropertyChanged("ConductorID");
                }
            }
        }

        private int _customAssignmentPersonID;
        [JsonProperty(PropertyName = "l")]
        public int CustomAssignmentPersonID
        {
            get => _customAssignmentPersonID;
            set
            {
                if (_customAssignmentPersonID != value)
                {
                    _customAssignmentPersonID = value;
                    RaisePropertyChanged("CustomAssignmentPersonID");
                }
            }
        }

        /// <summary>
        /// Matched against territory IDs when building the display list; an ID with no match leaves
        /// the territory fields blank.
        /// </summary>
        private int _territoryID;
        [JsonProperty(PropertyName = "m")]
        public int TerritoryID
        {
            get => _territoryID;
            set
            {
                if (_territoryID != value)
                {
                    _territoryID = value;
                    RaisePropertyChanged("TerritoryID");
                }
            }
        }

        /// <summary>
        /// Copied unchanged into the display's Other field.
        /// </summary>
        private string _notes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "i")]
        public string Notes
        {
            get => _notes;
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        private int _groupID;
        [JsonProperty(PropertyName = "j")]
        public int GroupID
        {
            get => _groupID;
            set
            {
                if (_groupID != value)
                {
                    _groupID = value;
                    RaisePropertyChanged("GroupID");
                }
            }
        }

        /// <summary>
        /// Starts as an empty collection, but the setter accepts null, and the display builder
        /// checks for null before reading group names.
        /// </summary>
        private ObservableCollection<FieldServiceGroup> _fieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
        [JsonProperty(PropertyName = "o")]
        public ObservableCollection<FieldServiceGroup> FieldServiceGroups
        {
            get => _fieldServiceGroups;
            set
            {
                if (_fieldServiceGroups != value)
                {
                    _fieldServiceGroups = value;
                    RaisePropertyChanged("FieldServiceGroups");
                }
            }
        }
    }

    /// <summary>
    /// A named, serializable set of meetings, with change notifications on its name and meeting
    /// list.
    /// </summary>
    public class FieldServiceTemplate : ObservableObject
    {
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private string _name = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string Name
        {
            get => _name;
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Held as a plain List, so adding or removing meetings raises no notification; only
        /// replacing the whole list does.
        /// </summary>
        private List<FieldServiceMeeting> _fieldServiceMeetings = new List<FieldServiceMeeting>();
        [JsonProperty(PropertyName = "b")]
        public List<FieldServiceMeeting> FieldServiceMeetings
        {
            get => _fieldServiceMeetings;
            set
            {
                if (_fieldServiceMeetings != value)
                {
                    _fieldServiceMeetings = value;
                    RaisePropertyChanged("FieldServiceMeetings");
                }
            }
        }

    }
}
