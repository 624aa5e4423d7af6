/*
 * Pairs a day number with a display name as a bindable object derived from ObservableObject. Each
 * setter writes its field and raises a change notification only when the new value differs, so
 * assigning the same value again stays silent.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    class DayofWeek : ObservableObject
    {
        private int _number;
        private string _name;

        public DayofWeek(int number, string name)
        {
            _number = number;
            _name = name;
        }

        /// <summary>
        /// Leaves the number at 0 and the name null until the properties are set.
        /// </summary>
        public DayofWeek()
        {
        }

        public int Number
        {
            get
            {
                return _number;
            }

            set
            {
                if (_number != value)
                {
                    _number = value;
                    RaisePropertyChanged("Number");
                }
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
                    RaisePropertyChanged("Name");
                }
            }
        }
    }
}
