/*
 * Holds one activity entry as a bindable record: IDs linking it to an event, a location and
 * several people, its date, time, enum-typed kind, time category and meeting type, and free notes.
 * Each setter stores the new value and raises a change notification under the property's own name
 * only when the value differs, so assigning the current value again stays silent. Setting
 * NoArrangements to true is the only rule that spans properties. It clears the location, the
 * person IDs and the notes through their ordinary setters, so each cleared property reports its
 * own change.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class COVisitActivityOLD : ObservableObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set
            {
                // The equality guard means that assigning the current ID again raises nothing, and
                // every setter in this class follows the same pattern.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }
        private int _eventID;
        public int EventID
        {
            get { return _eventID; }
            set
            {
                if (_eventID != value)
                {
                    _eventID = value;
                    RaisePropertyChanged("EventID");
                }
            }
        }
        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                }
            }
        }
        private COVisitActivities _type;
        public COVisitActivities Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }
        /// <summary>
        /// TimeCategory is independent of Time, and setting one never changes the other.
        /// </summary>
        private COVisitTimeCategories _timeCategory;
        public COVisitTimeCategories TimeCategory
        {
            get { return _timeCategory; }
            set
            {
                if (_timeCategory != value)
                {
                    _timeCategory = value;
                    RaisePropertyChanged("TimeCategory");
                }
            }
        }
        /// <summary>
        /// Time is a full DateTime kept apart from Date, and nothing here merges the two, so code
        /// that needs a time of day must read it from this value on its own.
        /// </summary>
        private DateTime _time;
        public DateTime Time
        {
            get { return _time; }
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
        /// Starts as an empty string, not null. DefaultValue only records that default; the
        /// initializer is what actually sets it.
        /// </summary>
        private string _notes = "";
        [DefaultValue("")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }
        private bool _noArrangements;
        public bool NoArrangements
        {
            get { return _noArrangements; }
            set
            {
                if (_noArrangements != value)
                {
                    _noArrangements = value;
                    RaisePropertyChanged("NoArrangements");
                    // The clear runs after the NoArrangements notification, so listeners see the
                    // flag change first. They then get one notification for each field that held a
                    // non-zero or non-empty value. Setting the flag back to false restores
                    // nothing.
                    if (value) ClearData();
                }
            }
        }
        /// <summary>
        /// Resets the location ID, the publisher ID and all four partner IDs to 0, and Notes to
        /// empty. Date, Time, TimeCategory, Type, EventID and MeetingType are left as they are.
        /// </summary>
        private void ClearData()
        {
            // The chained assignment runs its setters from the right: COWifePartner2ID is set
            // first and LocationID last, each receiving the literal 0. A property already at 0
            // raises no notification.
            LocationID = PublisherID = COPartner1ID = COPartner2ID = COWifePartner1ID = COWifePartner2ID = 0;
            Notes = "";
        }
        /// <summary>
        /// ClearData writes 0 here when NoArrangements becomes true.
        /// </summary>
        private int _locationID;
        public int LocationID
        {
            get { return _locationID; }
            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged("LocationID");
                }
            }
        }
        private int _publisherID;
        public int PublisherID
        {
            get { return _publisherID; }
            set
            {
                if (_publisherID != value)
                {
                    _publisherID = value;
                    RaisePropertyChanged("PublisherID");
                }
            }
        }
        private int _cOPartner1ID;
        public int COPartner1ID
        {
            get { return _cOPartner1ID; }
            set
            {
                if (_cOPartner1ID != value)
                {
                    _cOPartner1ID = value;
                    RaisePropertyChanged("COPartner1ID");
                }
            }
        }
        private int _cOPartner2ID;
        public int COPartner2ID
        {
            get { return _cOPartner2ID; }
            set
            {
                if (_cOPartner2ID != value)
                {
                    _cOPartner2ID = value;
                    RaisePropertyChanged("COPartner2ID");
                }
            }
        }
        private int _cOWifePartner1ID;
        public int COWifePartner1ID
        {
            get { return _cOWifePartner1ID; }
            set
            {
                if (_cOWifePartner1ID != value)
                {
                    _cOWifePartner1ID = value;
                    RaisePropertyChanged("COWifePartner1ID");
                }
            }
        }
        private int _cOWifePartner2ID;
        public int COWifePartner2ID
        {
            get { return _cOWifePartner2ID; }
            set
            {
                if (_cOWifePartner2ID != value)
                {
                    _cOWifePartner2ID = value;
                    RaisePropertyChanged("COWifePartner2ID");
                }
            }
        }
        private COVisitMeetingTypes _meetingType;
        public COVisitMeetingTypes MeetingType
        {
            get { return _meetingType; }
            set
            {
                if (_meetingType != value)
                {
                    _meetingType = value;
                    RaisePropertyChanged("MeetingType");
                }
            }
        }
    }
}
