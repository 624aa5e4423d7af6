/*
 * Holds one school's set of meeting assignment slots as Part objects, along with a number and two
 * flags, for UI data binding through the MicroMvvm ObservableObject base. Every property follows
 * the same pattern: the setter stores the incoming value only when it differs, then calls
 * RaisePropertyChanged with the property's name on every assignment, even when nothing changed.
 * Title is the only derived value. It is computed on each read from the title prefix and the
 * school number, and has no notification of its own.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    public class School : ObservableObject
    {
        /// <summary>
        /// Starts at 0, so a new School's Title reads "School  0" until SchoolNumber is set.
        /// </summary>
        private int _schoolNumber = 0;
        private string _title = "School ";
        /// <summary>
        /// Each Part field gets its own fresh instance, so a new School never returns null from
        /// these getters and no two Schools share a slot object unless a caller assigns the same
        /// Part to both.
        /// </summary>
        private Part _auxiliaryCounselor = new Part();
        private Part _bibleReading = new Part();
        private Part _applyPart1 = new Part();
        private Part _applyPart2 = new Part();
        private Part _applyPart3 = new Part();
        private Part _applyPart4 = new Part();

        /// <summary>
        /// The Assist slots match ApplyPart1 to ApplyPart4 only by name. The class keeps no link
        /// between a part and its assistant, so callers must set and clear each pair themselves.
        /// </summary>
        private Part _applyPart1Assist = new Part();
        private Part _applyPart2Assist = new Part();
        private Part _applyPart3Assist = new Part();
        private Part _applyPart4Assist = new Part();

        private Part _treasuresTalk = new Part();
        private Part _spiritualGems = new Part();
        private Part _living1 = new Part();
        private Part _living2 = new Part();
        private Part _CBS = new Part();
        private Part _CBSReader = new Part();
        /// <summary>
        /// IsEditSchool starts true and IsForeignLanguageGroup starts false. The class itself never
        /// reads either flag.
        /// </summary>
        private bool _isEditSchool = true;
        private bool _isForeignLanguageGroup = false;
        /// <summary>
        /// Does nothing beyond the field initializers above, which supply all starting state.
        /// </summary>
        public School()
        {
        }

        public int SchoolNumber
        {
            get
            {
                return _schoolNumber;
            }
            set
            {
                // For an int this is a value comparison, so assigning the same number leaves the
                // field as it is, but the notification below still fires.
                if (_schoolNumber != value)
                {
                    _schoolNumber = value;
                }
                // The property name is a string literal. If the property is renamed and this
                // string is not updated, bound views stop refreshing. The setter notifies only
                // "SchoolNumber", so a view bound to Title is not told that Title changed.
                RaisePropertyChanged("SchoolNumber");
            }
        }
        /// <summary>
        /// _title already ends in a space and another is added, so SchoolNumber 3 yields "School
        /// 3" with two spaces.
        /// </summary>
        public string Title { get { return _title + " " + _schoolNumber; } }

        public Part AuxiliaryCounselor
        {
            get
            {
                return _auxiliaryCounselor;
            }
            set
            {
                // For a class without an overloaded operator, != compares references. Assigning
                // the same Part instance therefore skips the store, while a different but
                // equal-looking Part replaces it. Assigning null is accepted and stored.
                if (_auxiliaryCounselor != value)
                {
                    _auxiliaryCounselor = value;
                }
                // Raised on every set, so listeners re-read AuxiliaryCounselor even when the same
                // instance was assigned again.
                RaisePropertyChanged("AuxiliaryCounselor");
            }
        }
        public Part BibleReading
        {
            get
            {
                return _bibleReading;
            }
            set
            {
                if (_bibleReading != value)
                {
                    _bibleReading = value;
                }
                RaisePropertyChanged("BibleReading");
            }
        }
        public Part ApplyPart1
        {
            get
            {
                return _applyPart1;
            }
            set
            {
                if (_applyPart1 != value)
                {
                    _applyPart1 = value;
                }
                RaisePropertyChanged("ApplyPart1");
            }
        }
        public Part ApplyPart2
        {
            get
            {
                return _applyPart2;
            }
            set
            {
                if (_applyPart2 != value)
                {
                    _applyPart2 = value;
                }
                RaisePropertyChanged("ApplyPart2");
            }
        }
        public Part ApplyPart3
        {
            get
            {
                return _applyPart3;
            }
            set
            {
                if (_applyPart3 != value)
                {
                    _applyPart3 = value;
                }
                RaisePropertyChanged("ApplyPart3");
            }
        }
        public Part ApplyPart4
        {
            get
            {
                return _applyPart4;
            }
            set
            {
                if (_applyPart4 != value)
                {
                    _applyPart4 = value;
                }
                RaisePropertyChanged("ApplyPart4");
            }
        }

        /// <summary>
        /// Same store-if-different, always-notify pattern as ApplyPart1. Replacing the Part here
        /// does not affect ApplyPart1.
        /// </summary>
        public Part ApplyPart1Assist
        {
            get
            {
                return _applyPart1Assist;
            }
            set
            {
                if (_applyPart1Assist != value)
                {
                    _applyPart1Assist = value;
                }
                RaisePropertyChanged("ApplyPart1Assist");
            }
        }
        public Part ApplyPart2Assist
        {
            get
            {
                return _applyPart2Assist;
            }
            set
            {
                if (_applyPart2Assist != value)
                {
                    _applyPart2Assist = value;
                }
                RaisePropertyChanged("ApplyPart2Assist");
            }
        }
        public Part ApplyPart3Assist
        {
            get
            {
                return _applyPart3Assist;
            }
            set
            {
                if (_applyPart3Assist != value)
                {
                    _applyPart3Assist = value;
                }
                RaisePropertyChanged("ApplyPart3Assist");
            }
        }
        public Part ApplyPart4Assist
        {
            get
            {
                return _applyPart4Assist;
            }
            set
            {
                if (_applyPart4Assist != value)
                {
                    _applyPart4Assist = value;
                }
                RaisePropertyChanged("ApplyPart4Assist");
            }
        }

        /// <summary>
        /// Only replacing the whole Part raises this notification. Changes made inside the existing
        /// Part instance are not announced by School.
        /// </summary>
        public Part TreasuresTalk
        {
            get
            {
                return _treasuresTalk;
            }
            set
            {
                if (_treasuresTalk != value)
                {
                    _treasuresTalk = value;
                }
                RaisePropertyChanged("TreasuresTalk");
            }
        }
        public Part SpiritualGems
        {
            get
            {
                return _spiritualGems;
            }
            set
            {
                if (_spiritualGems != value)
                {
                    _spiritualGems = value;
                }
                RaisePropertyChanged("SpiritualGems");
            }
        }
        public Part Living1
        {
            get
            {
                return _living1;
            }
            set
            {
                if (_living1 != value)
                {
                    _living1 = value;
                }
                RaisePropertyChanged("Living1");
            }
        }
        public Part Living2
        {
            get
            {
                return _living2;
            }
            set
            {
                if (_living2 != value)
                {
                    _living2 = value;
                }
                RaisePropertyChanged("Living2");
            }
        }
        /// <summary>
        /// CBS and CBSReader are separate slots with separate notifications. Setting one does not
        /// touch the other.
        /// </summary>
        public Part CBS
        {
            get
            {
                return _CBS;
            }
            set
            {
                if (_CBS != value)
                {
                    _CBS = value;
                }
                RaisePropertyChanged("CBS");
            }
        }
        public Part CBSReader
        {
            get
            {
                return _CBSReader;
            }
            set
            {
                if (_CBSReader != value)
                {
                    _CBSReader = value;
                }
                RaisePropertyChanged("CBSReader");
            }
        }
        /// <summary>
        /// A bool setter: assigning the current value still raises "IsEditSchool", which a handler
        /// that toggles the flag in response should expect.
        /// </summary>
        public bool IsEditSchool
        {
            get
            {
                return _isEditSchool;
            }
            set
            {
                if (_isEditSchool != value)
                {
                    _isEditSchool = value;
                }
                RaisePropertyChanged("IsEditSchool");
            }
        }
        public bool IsForeignLanguageGroup
        {
            get
            {
                return _isForeignLanguageGroup;
            }
            set
            {
                if (_isForeignLanguageGroup != value)
                {
                    _isForeignLanguageGroup = value;
                }
                // This is the last notifying property. Any slot or flag added to School needs its
                // own field, property and matching name string in this same pattern to be seen by
                // bindings.
                RaisePropertyChanged("IsForeignLanguageGroup");
            }
        }
    }
}
