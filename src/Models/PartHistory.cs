/*
 * Records a past part: its date, part and school part types, assigned name, school number and
 * classroom number, as a bindable object. Every setter raises its change notification on each
 * assignment, even when the value is unchanged. The equality checks in the three last setters only
 * skip a redundant write, not the notification.
 */
using MicroMvvm;
using System;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class PartHistory : ObservableObject
    {
        private DateTime _date;
        private PartTypes _type;
        private SchoolPartTypes _schoolPartType;
        /// <summary>
        /// Starts null, unlike Part's empty person name.
        /// </summary>
        private string _name;
        /// <summary>
        /// Kept as a string, unlike the integer classroom number and Part's integer school number.
        /// </summary>
        private string _schoolNumber;
        private int _classroomNumber;

        public DateTime Date
        {
            get
            {
                return _date;
            }

            set
            {
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public PartTypes Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                RaisePropertyChanged("Type");
            }
        }

        public SchoolPartTypes SchoolPartType
        {
            get
            {
                return _schoolPartType;
            }

            set
            {
                _schoolPartType = value;
                RaisePropertyChanged("SchoolPartType");
            }
        }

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
                }
                // Raised whether or not the name changed.
                RaisePropertyChanged("Name");
            }
        }

        public string SchoolNumber
        {
            get
            {
                return _schoolNumber;
            }

            set
            {
                if (_schoolNumber != value)
                {
                    _schoolNumber = value;
                }
                RaisePropertyChanged("SchoolNumber");
            }
        }

        public int ClassroomNumber
        {
            get
            {
                return _classroomNumber;
            }

            set
            {
                if (_classroomNumber != value)
                {
                    _classroomNumber = value;
                }
                RaisePropertyChanged("ClassroomNumber");
            }
        }
    }
}
