/*
 * Represents one assignable part on a date as a bindable object: its type, school part type,
 * assigned person with name and gender, assistant and school number. Each setter raises its
 * notification on every assignment, including when the value is unchanged. A name change also
 * notifies ButtonBackground, which is recomputed from the name on each read so a bound button
 * recolors.
 */
using System;
using System.Windows.Media;
using MicroMvvm;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class Part : ObservableObject
    {
        private PartTypes _type;
        private SchoolPartTypes _schoolPartType;
        private DateTime _date;
        private int _personID;
        private string _personName = "";
        /// <summary>
        /// Defaults: gender Female, school number 1, person and assistant names empty.
        /// </summary>
        private Gender _personGender = Gender.Female;
        private bool _isSchoolPart;
        private string _assistantName = "";
        private int _schoolNumber = 1;

        public Part()
        {
        }

        public PartTypes Type
        {
            get
            {
                return _type;
            }

            set
            {
                // The comparison only guards the write; the notification below is raised on every
                // set, equal value or not.
                if (_type != value)
                {
                    _type = value;
                }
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
                if (_schoolPartType != value)
                {
                    _schoolPartType = value;
                }
                RaisePropertyChanged("SchoolPartType");
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }

            set
            {
                // Written and notified unconditionally, with no equality check.
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public int PersonID
        {
            get
            {
                return _personID;
            }

            set
            {
                _personID = value;
                RaisePropertyChanged("PersonID");
            }
        }

        public string PersonName
        {
            get
            {
                return _personName;
            }

            set
            {
                _personName = value;
                RaisePropertyChanged("PersonName");
                // ButtonBackground depends on this name, so it is notified too.
                RaisePropertyChanged("ButtonBackground");
            }
        }

        public Gender PersonGender
        {
            get
            {
                return _personGender;
            }

            set
            {
                _personGender = value;
                RaisePropertyChanged("PersonGender");
            }
        }

        public bool IsSchoolPart
        {
            get
            {
                return _isSchoolPart;
            }

            set
            {
                _isSchoolPart = value;
                RaisePropertyChanged("IsSchoolPart");
            }
        }

        public string AssistantName
        {
            get
            {
                return _assistantName;
            }

            set
            {
                _assistantName = value;
                RaisePropertyChanged("AssistantName");
            }
        }

        public int SchoolNumber
        {
            get
            {
                return _schoolNumber;
            }

            set
            {
                _schoolNumber = value;
                RaisePropertyChanged("SchoolNumber");
            }
        }

        public Brush ButtonBackground
        {
            get
            {
                // An empty name gives LemonChiffon. Any other name, including null, gives the
                // fixed color parsed from the string, and a new brush is built on each read.
                if (this.PersonName != "")
                {
                    return (Brush)new BrushConverter().ConvertFrom("#9943B6CE");
                }
                else
                {
                    return System.Windows.Media.Brushes.LemonChiffon;
                }
            }
        }
    }
}
