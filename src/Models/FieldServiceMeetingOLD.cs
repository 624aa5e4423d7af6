/*
 * Describes one field-service meeting: its date and day of week, flags for group arrangements and
 * no arrangements, an optional time with a time category index, a location ID, a conductor ID and
 * free text. Each setter stores the value and raises a notification by property name only on a
 * real change. Setting NoArrangements here changes no other field.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class FieldServiceMeetingOLD : ObservableObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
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
        /// <summary>
        /// DayOfWeek is stored separately and is not derived from Date, and nothing here keeps the
        /// two in step.
        /// </summary>
        private DayOfWeek _dayOfWeek;
        public DayOfWeek DayOfWeek
        {
            get { return _dayOfWeek; }
            set
            {
                if (_dayOfWeek != value)
                {
                    _dayOfWeek = value;
                    RaisePropertyChanged("DayOfWeek");
                }
            }
        }
        /// <summary>
        /// GroupArrangements and NoArrangements are independent flags, and both may be true at once
        /// because neither setter touches the other.
        /// </summary>
        private bool _groupArrangements;
        public bool GroupArrangements
        {
            get { return _groupArrangements; }
            set
            {
                if (_groupArrangements != value)
                {
                    _groupArrangements = value;
                    RaisePropertyChanged("GroupArrangements");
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
                }
            }
        }
        /// <summary>
        /// Null means no time is set, and assigning null when the value is already null raises
        /// nothing.
        /// </summary>
        private DateTime? _time;
        public DateTime? Time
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
        /// The time category index defaults to 0 here, while the group model's indexes start at 1.
        /// </summary>
        private int _timeCategoryIndex;
        public int TimeCategoryIndex
        {
            get { return _timeCategoryIndex; }
            set
            {
                if (_timeCategoryIndex != value)
                {
                    _timeCategoryIndex = value;
                    RaisePropertyChanged("TimeCategoryIndex");
                }
            }
        }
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
        /// <summary>
        /// ConductorID and LocationID are plain ints with 0 as the default before assignment.
        /// </summary>
        private int _conductorID;
        public int ConductorID
        {
            get { return _conductorID; }
            set
            {
                if (_conductorID != value)
                {
                    _conductorID = value;
                    RaisePropertyChanged("ConductorID");
                }
            }
        }
        private string _other = "";
        [DefaultValue("")]
        public string Other
        {
            get { return _other; }
            set
            {
                if (_other != value)
                {
                    _other = value;
                    RaisePropertyChanged("Other");
                }
            }
        }
    }
}
