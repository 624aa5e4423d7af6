/*
 * Describes a group and when and where it meets, as a bindable object whose setters store a value
 * and raise a change notification only when it differs. A meeting day and time sit beside a flag
 * that starts out true. Saturday and Sunday each carry a time category index, an optional time, a
 * location ID and free text. ID is a plain auto-property and raises no notification.
 */
using MicroMvvm;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class Group : ObservableObject
    {
        /// <summary>
        /// Plain auto-property: changing it raises no notification, unlike every other property in
        /// this class.
        /// </summary>
        public int ID { get; set; }

        private string _name;
        /// <summary>
        /// The attribute only records "" as a default for designers and serializers that read it;
        /// the field itself starts null until assigned.
        /// </summary>
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        private string _meetingDay;
        public string MeetingDay
        {
            get
            {
                return _meetingDay;
            }

            set
            {
                if (_meetingDay != value)
                {
                    _meetingDay = value;
                    RaisePropertyChanged("MeetingDay");
                }
            }
        }

        /// <summary>
        /// Non-nullable, so an unset group holds DateTime's default value, unlike the nullable
        /// weekend times below.
        /// </summary>
        private DateTime _meetingTime;
        public DateTime MeetingTime
        {
            get
            {
                return _meetingTime;
            }

            set
            {
                if (_meetingTime != value)
                {
                    _meetingTime = value;
                    RaisePropertyChanged("MeetingTime");
                }
            }
        }

        /// <summary>
        /// True by default, so a new group starts with this flag set until it is cleared.
        /// </summary>
        private bool _dayTimeSameAsCong = true;
        public bool DayTimeSameAsCong
        {
            get
            {
                return _dayTimeSameAsCong;
            }

            set
            {
                if (_dayTimeSameAsCong != value)
                {
                    _dayTimeSameAsCong = value;
                    RaisePropertyChanged("DayTimeSameAsCong");
                }
            }
        }

        /// <summary>
        /// Starts at 1 rather than 0.
        /// </summary>
        private int _saturdayTimeCategoryIndex = 1;
        public int SaturdayTimeCategoryIndex
        {
            get
            {
                return _saturdayTimeCategoryIndex;
            }

            set
            {
                if (_saturdayTimeCategoryIndex != value)
                {
                    _saturdayTimeCategoryIndex = value;
                    RaisePropertyChanged("SaturdayTimeCategoryIndex");
                }
            }
        }

        /// <summary>
        /// Nullable: null means no Saturday time is set. The lifted != treats two nulls as equal,
        /// so assigning null to an already-null value raises nothing.
        /// </summary>
        private DateTime? _saturdayTime;
        public DateTime? SaturdayTime
        {
            get
            {
                return _saturdayTime;
            }

            set
            {
                if (_saturdayTime != value)
                {
                    _saturdayTime = value;
                    RaisePropertyChanged("SaturdayTime");
                }
            }
        }

        private int _saturdayLocationID;
        public int SaturdayLocationID
        {
            get
            {
                return _saturdayLocationID;
            }

            set
            {
                if (_saturdayLocationID != value)
                {
                    _saturdayLocationID = value;
                    RaisePropertyChanged("SaturdayLocationID");
                }
            }
        }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string _saturdayOther = "";
        public string SaturdayOther
        {
            get
            {
                return _saturdayOther;
            }

            set
            {
                if (_saturdayOther != value)
                {
                    _saturdayOther = value;
                    RaisePropertyChanged("SaturdayOther");
                }
            }
        }

        /// <summary>
        /// Mirrors the Saturday index and also starts at 1.
        /// </summary>
        private int _sundayTimeCategoryIndex = 1;
        public int SundayTimeCategoryIndex
        {
            get
            {
                return _sundayTimeCategoryIndex;
            }

            set
            {
                if (_sundayTimeCategoryIndex != value)
                {
                    _sundayTimeCategoryIndex = value;
                    RaisePropertyChanged("SundayTimeCategoryIndex");
                }
            }
        }

        /// <summary>
        /// Nullable like SaturdayTime, with the same null comparison rule.
        /// </summary>
        private DateTime? _sundayTime;
        public DateTime? SundayTime
        {
            get
            {
                return _sundayTime;
            }

            set
            {
                if (_sundayTime != value)
                {
                    _sundayTime = value;
                    RaisePropertyChanged("SundayTime");
                }
            }
        }

        private int _sundayLocationID;
        public int SundayLocationID
        {
            get
            {
                return _sundayLocationID;
            }

            set
            {
                if (_sundayLocationID != value)
                {
                    _sundayLocationID = value;
                    RaisePropertyChanged("SundayLocationID");
                }
            }
        }

        /// <summary>
        /// Starts empty rather than null, like SaturdayOther.
        /// </summary>
        private string _sundayOther = "";
        public string SundayOther
        {
            get
            {
                return _sundayOther;
            }

            set
            {
                if (_sundayOther != value)
                {
                    _sundayOther = value;
                    RaisePropertyChanged("SundayOther");
                }
            }
        }
    }
}
