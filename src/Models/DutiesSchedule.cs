/*
 * Holds one scheduled period's duty assignments as a bindable object. Meeting roles keep a person
 * ID beside a person name, and cleaning slots keep a group ID beside a group name. Every setter
 * stores its value and raises a change notification only when the value differs. Name setters also
 * notify a derived display property that joins the names of related slots, so a bound view
 * refreshes the joined text whenever one part changes; ID setters notify only themselves. Names
 * start as empty strings because the derived properties test for "" to decide which parts to join.
 */
using System;
using MicroMvvm;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
    public class DutiesSchedule : ObservableObject
    {
        /// <summary>
        /// Start of the scheduled period. Its setter notifies only Date, while the two date strings
        /// below are recomputed from it on every read.
        /// </summary>
        private DateTime _date;
        public DateTime Date
        {
            get
            {
                return _date;
            }

            set
            {
                if (_date != value)
                {
                    _date = value;
                    // The notification is raised after the field is written, so a listener reading
                    // Date sees the new value.
                    RaisePropertyChanged("Date");
                }
            }
        }

        /// <summary>
        /// Labels the seven days from Date through Date plus six. If both ends share a month, only
        /// the end day is added, e.g. a start of Mar 10 gives "Mar 10-16"; otherwise both months
        /// show, e.g. Mar 28 gives "Mar 28-Apr 03". Month abbreviations follow the current culture.
        /// </summary>
        public string CleaningLawnDisplayDate
        {
            get { return Date.Month == Date.AddDays(6).Month ? Date.ToString("MMM dd") + "-" + Date.AddDays(6).ToString("dd") : Date.ToString("MMM dd") + "-" + Date.AddDays(6).ToString("MMM dd"); }
        }

        /// <summary>
        /// Two-digit month, a space and the four-digit year, with the day dropped, so every date in
        /// one month yields the same text, e.g. any day in March gives 03 followed by the year.
        /// </summary>
        public string CleaningLawnMonthYear
        {
            get { return Date.ToString("MM yyyy"); }
        }

        /// <summary>
        /// Each role keeps its ID and its name in separate properties, and neither setter updates
        /// the other, so callers set both to keep a slot consistent.
        /// </summary>
        private int _attendant1PersonID;
        public int Attendant1PersonID
        {
            get
            {
                return _attendant1PersonID;
            }

            set
            {
                // Skipping equal values means assigning the same ID again raises no notification.
                if (_attendant1PersonID != value)
                {
                    _attendant1PersonID = value;
                    RaisePropertyChanged("Attendant1PersonID");
                }
            }
        }

        /// <summary>
        /// Names start as empty strings so the display properties' empty test treats an unassigned
        /// slot as absent; a null name does not match that test and counts as set.
        /// </summary>
        private string _attendant1PersonName = "";
        public string Attendant1PersonName
        {
            get
            {
                return _attendant1PersonName;
            }

            set
            {
                if (_attendant1PersonName != value)
                {
                    _attendant1PersonName = value;
                    RaisePropertyChanged("Attendant1PersonName");
                    // AttendantDisplayName reads this name, so its binding is told to refresh too.
                    RaisePropertyChanged("AttendantDisplayName");
                }
            }
        }

        /// <summary>
        /// Second attendant ID; like every ID setter here it notifies only itself, never a display
        /// name.
        /// </summary>
        private int _attendant2PersonID;
        public int Attendant2PersonID
        {
            get
            {
                return _attendant2PersonID;
            }

            set
            {
                if (_attendant2PersonID != value)
                {
                    _attendant2PersonID = value;
                    RaisePropertyChanged("Attendant2PersonID");
                }
            }
        }

        private string _attendant2PersonName = "";
        public string Attendant2PersonName
        {
            get
            {
                return _attendant2PersonName;
            }

            set
            {
                if (_attendant2PersonName != value)
                {
                    _attendant2PersonName = value;
                    RaisePropertyChanged("Attendant2PersonName");
                    // Also refreshes AttendantDisplayName, which chooses its format from this
                    // value.
                    RaisePropertyChanged("AttendantDisplayName");
                }
            }
        }

        /// <summary>
        /// Slots three and four form a separate pair, shown through AttendantExtraDisplayName
        /// rather than AttendantDisplayName.
        /// </summary>
        private int _attendant3PersonID;
        public int Attendant3PersonID
        {
            get
            {
                return _attendant3PersonID;
            }

            set
            {
                if (_attendant3PersonID != value)
                {
                    _attendant3PersonID = value;
                    RaisePropertyChanged("Attendant3PersonID");
                }
            }
        }

        private string _attendant3PersonName = "";
        public string Attendant3PersonName
        {
            get
            {
                return _attendant3PersonName;
            }

            set
            {
                if (_attendant3PersonName != value)
                {
                    _attendant3PersonName = value;
                    RaisePropertyChanged("Attendant3PersonName");
                    // Notifies the extra display name, not AttendantDisplayName.
                    RaisePropertyChanged("AttendantExtraDisplayName");
                }
            }
        }

        private int _attendant4PersonID;
        public int Attendant4PersonID
        {
            get
            {
                return _attendant4PersonID;
            }

            set
            {
                if (_attendant4PersonID != value)
                {
                    _attendant4PersonID = value;
                    RaisePropertyChanged("Attendant4PersonID");
                }
            }
        }

        private string _attendant4PersonName = "";
        public string Attendant4PersonName
        {
            get
            {
                return _attendant4PersonName;
            }

            set
            {
                if (_attendant4PersonName != value)
                {
                    _attendant4PersonName = value;
                    RaisePropertyChanged("Attendant4PersonName");
                    RaisePropertyChanged("AttendantExtraDisplayName");
                }
            }
        }
        
        /// <summary>
        /// Joins the first two attendant names. An empty second name gives the first alone, e.g.
        /// "A"; otherwise "A &amp; B". Only the second slot is tested, so an empty first name with
        /// a set second name gives " &amp; B".
        /// </summary>
        public string AttendantDisplayName
        {
            get
            {
                if(Attendant2PersonName == ""){
                    return Attendant1PersonName;
                }
                else
                {
                    return Attendant1PersonName + " & " + Attendant2PersonName;
                }
            }
        }

        /// <summary>
        /// Same rule for slots three and four: an empty fourth name gives the third alone,
        /// otherwise "C &amp; D".
        /// </summary>
        public string AttendantExtraDisplayName
        {
            get
            {
                if (Attendant4PersonName == "")
                {
                    return Attendant3PersonName;
                }
                else
                {
                    return Attendant3PersonName + " & " + Attendant4PersonName;
                }
            }
        }

        /// <summary>
        /// Sound, video and platform each hold a single person and have no joined display property.
        /// </summary>
        private int _soundPersonID;
        public int SoundPersonID
        {
            get
            {
                return _soundPersonID;
            }

            set
            {
                if (_soundPersonID != value)
                {
                    _soundPersonID = value;
                    RaisePropertyChanged("SoundPersonID");
                }
            }
        }

        /// <summary>
        /// The sound name notifies only itself, since nothing joins it with another slot.
        /// </summary>
        private string _soundPersonName = "";
        public string SoundPersonName
        {
            get
            {
                return _soundPersonName;
            }

            set
            {
                if (_soundPersonName != value)
                {
                    _soundPersonName = value;
                    RaisePropertyChanged("SoundPersonName");
                }
            }
        }

        private int _videoPersonID;
        public int VideoPersonID
        {
            get
            {
                return _videoPersonID;
            }

            set
            {
                if (_videoPersonID != value)
                {
                    _videoPersonID = value;
                    RaisePropertyChanged("VideoPersonID");
                }
            }
        }

        private string _videoPersonName = "";
        public string VideoPersonName
        {
            get
            {
                return _videoPersonName;
            }

            set
            {
                if (_videoPersonName != value)
                {
                    _videoPersonName = value;
                    RaisePropertyChanged("VideoPersonName");
                }
            }
        }

        /// <summary>
        /// Four microphone slots share one joined display, MicrophoneDisplayName, which each of
        /// their name setters notifies.
        /// </summary>
        private int _microphone1PersonID;
        public int Microphone1PersonID
        {
            get
            {
                return _microphone1PersonID;
            }

            set
            {
                if (_microphone1PersonID != value)
                {
                    _microphone1PersonID = value;
                    RaisePropertyChanged("Microphone1PersonID");
                }
            }
        }

        private string _microphone1PersonName = "";
        public string Microphone1PersonName
        {
            get
            {
                return _microphone1PersonName;
            }

            set
            {
                if (_microphone1PersonName != value)
                {
                    _microphone1PersonName = value;
                    RaisePropertyChanged("Microphone1PersonName");
                    RaisePropertyChanged("MicrophoneDisplayName");
                }
            }
        }

        private int _microphone2PersonID;
        public int Microphone2PersonID
        {
            get
            {
                return _microphone2PersonID;
            }

            set
            {
                if (_microphone2PersonID != value)
                {
                    _microphone2PersonID = value;
                    RaisePropertyChanged("Microphone2PersonID");
                }
            }
        }

        private string _microphone2PersonName = "";
        public string Microphone2PersonName
        {
            get
            {
                return _microphone2PersonName;
            }

            set
            {
                if (_microphone2PersonName != value)
                {
                    _microphone2PersonName = value;
                    RaisePropertyChanged("Microphone2PersonName");
                    // Any microphone name can change which branch of MicrophoneDisplayName
                    // applies, so each name setter refreshes it.
                    RaisePropertyChanged("MicrophoneDisplayName");
                }
            }
        }

        private int _microphone3PersonID;
        public int Microphone3PersonID
        {
            get
            {
                return _microphone3PersonID;
            }

            set
            {
                if (_microphone3PersonID != value)
                {
                    _microphone3PersonID = value;
                    RaisePropertyChanged("Microphone3PersonID");
                }
            }
        }

        private string _microphone3PersonName = "";
        public string Microphone3PersonName
        {
            get
            {
                return _microphone3PersonName;
            }

            set
            {
                if (_microphone3PersonName != value)
                {
                    _microphone3PersonName = value;
                    RaisePropertyChanged("Microphone3PersonName");
                    RaisePropertyChanged("MicrophoneDisplayName");
                }
            }
        }

        private int _microphone4PersonID;
        public int Microphone4PersonID
        {
            get
            {
                return _microphone4PersonID;
            }

            set
            {
                if (_microphone4PersonID != value)
                {
                    _microphone4PersonID = value;
                    RaisePropertyChanged("Microphone4PersonID");
                }
            }
        }

        private string _microphone4PersonName = "";
        public string Microphone4PersonName
        {
            get
            {
                return _microphone4PersonName;
            }

            set
            {
                if (_microphone4PersonName != value)
                {
                    _microphone4PersonName = value;
                    RaisePropertyChanged("Microphone4PersonName");
                    RaisePropertyChanged("MicrophoneDisplayName");
                }
            }
        }

        /// <summary>
        /// Builds the microphone line from the filled slots in order, stopping at the first empty
        /// name among slots two to four.
        /// </summary>
        public string MicrophoneDisplayName
        {
            get
            {
                // An empty second name ends the list, so names in slots three and four are dropped
                // even if set; e.g. A, empty, C gives just "A".
                if (Microphone2PersonName == "")
                {
                    return Microphone1PersonName;
                }
                else if (Microphone3PersonName == "")
                {
                    // Two names: A and B give "A & B".
                    return Microphone1PersonName + " & " + Microphone2PersonName;
                }
                else if (Microphone4PersonName == "")
                {
                    // Three names: the first two are joined by a slash, then an ampersand, e.g. A,
                    // B, C gives "A/B & C".
                    return Microphone1PersonName + "/" + Microphone2PersonName + " & " + Microphone3PersonName;
                }
                else
                {
                    // Four names pair up on each side of the ampersand, e.g. "A/B & C/D".
                    return Microphone1PersonName + "/" + Microphone2PersonName + " & " + Microphone3PersonName + "/" + Microphone4PersonName;
                }
            }
        }

        private int _platformPersonID;
        public int PlatformPersonID
        {
            get
            {
                return _platformPersonID;
            }

            set
            {
                if (_platformPersonID != value)
                {
                    _platformPersonID = value;
                    RaisePropertyChanged("PlatformPersonID");
                }
            }
        }

        /// <summary>
        /// The platform name is shown only through its own property.
        /// </summary>
        private string _platformPersonName = "";
        public string PlatformPersonName
        {
            get
            {
                return _platformPersonName;
            }

            set
            {
                if (_platformPersonName != value)
                {
                    _platformPersonName = value;
                    RaisePropertyChanged("PlatformPersonName");
                }
            }
        }

        /// <summary>
        /// Two custom duty slots follow the same pair pattern as the first two attendants, shown
        /// through CustomDutyDisplayName.
        /// </summary>
        private int _customDuty1PersonID;
        public int CustomDuty1PersonID
        {
            get
            {
                return _customDuty1PersonID;
            }

            set
            {
                if (_customDuty1PersonID != value)
                {
                    _customDuty1PersonID = value;
                    RaisePropertyChanged("CustomDuty1PersonID");
                }
            }
        }

        /// <summary>
        /// Starts empty so CustomDutyDisplayName can test the slots against "".
        /// </summary>
        private string _customDuty1PersonName = "";
        public string CustomDuty1PersonName
        {
            get
            {
                return _customDuty1PersonName;
            }

            set
            {
                if (_customDuty1PersonName != value)
                {
                    _customDuty1PersonName = value;
                    RaisePropertyChanged("CustomDuty1PersonName");
                    RaisePropertyChanged("CustomDutyDisplayName");
                }
            }
        }

        private int _customDuty2PersonID;
        public int CustomDuty2PersonID
        {
            get
            {
                return _customDuty2PersonID;
            }

            set
            {
                if (_customDuty2PersonID != value)
                {
                    _customDuty2PersonID = value;
                    RaisePropertyChanged("CustomDuty2PersonID");
                }
            }
        }

        private string _customDuty2PersonName = "";
        public string CustomDuty2PersonName
        {
            get
            {
                return _customDuty2PersonName;
            }

            set
            {
                if (_customDuty2PersonName != value)
                {
                    _customDuty2PersonName = value;
                    RaisePropertyChanged("CustomDuty2PersonName");
                    RaisePropertyChanged("CustomDutyDisplayName");
                }
            }
        }

        /// <summary>
        /// An empty second name gives the first alone; otherwise "A &amp; B". Only the second slot
        /// is tested.
        /// </summary>
        public string CustomDutyDisplayName
        {
            get
            {
                if (CustomDuty2PersonName == "")
                {
                    return CustomDuty1PersonName;
                }
                else
                {
                    return CustomDuty1PersonName + " & " + CustomDuty2PersonName;
                }
            }
        }

        /// <summary>
        /// Cleaning slots hold group IDs and group names rather than person ones. Each of the two
        /// cleaning types takes up to two groups.
        /// </summary>
        private int _cleaningType1Group1ID;
        public int CleaningType1Group1ID
        {
            get
            {
                return _cleaningType1Group1ID;
            }

            set
            {
                if (_cleaningType1Group1ID != value)
                {
                    _cleaningType1Group1ID = value;
                    RaisePropertyChanged("CleaningType1Group1ID");
                }
            }
        }

        private string _cleaningType1Group1Name = "";
        /// <summary>
        /// Starts empty; while the second group name is also empty, CleaningType1GroupNames shows
        /// only this one.
        /// </summary>
        public string CleaningType1Group1Name
        {
            get
            {
                return _cleaningType1Group1Name;
            }

            set
            {
                if (_cleaningType1Group1Name != value)
                {
                    _cleaningType1Group1Name = value;
                    RaisePropertyChanged("CleaningType1Group1Name");
                    // CleaningType1GroupNames reads this name, so it is refreshed too.
                    RaisePropertyChanged("CleaningType1GroupNames");
                }
            }
        }

        private int _cleaningType1Group2ID;
        public int CleaningType1Group2ID
        {
            get
            {
                return _cleaningType1Group2ID;
            }

            set
            {
                if (_cleaningType1Group2ID != value)
                {
                    _cleaningType1Group2ID = value;
                    RaisePropertyChanged("CleaningType1Group2ID");
                }
            }
        }

        private string _cleaningType1Group2Name = "";
        public string CleaningType1Group2Name
        {
            get
            {
                return _cleaningType1Group2Name;
            }

            set
            {
                if (_cleaningType1Group2Name != value)
                {
                    _cleaningType1Group2Name = value;
                    RaisePropertyChanged("CleaningType1Group2Name");
                    RaisePropertyChanged("CleaningType1GroupNames");
                }
            }
        }

        /// <summary>
        /// An empty second group name gives the first alone, e.g. "G1"; otherwise "G1 &amp; G2".
        /// </summary>
        public string CleaningType1GroupNames
        {
            get
            {
                if (CleaningType1Group2Name == "")
                {
                    return CleaningType1Group1Name; 
                }
                else
                {
                    return CleaningType1Group1Name + " & " + CleaningType1Group2Name; 
                }
            }
        }

        /// <summary>
        /// Second cleaning type, with its own pair of groups and its own joined name property.
        /// </summary>
        private int _cleaningType2Group1ID;
        public int CleaningType2Group1ID
        {
            get
            {
                return _cleaningType2Group1ID;
            }

            set
            {
                if (_cleaningType2Group1ID != value)
                {
                    _cleaningType2Group1ID = value;
                    RaisePropertyChanged("CleaningType2Group1ID");
                }
            }
        }

        private string _cleaningType2Group1Name = "";
        public string CleaningType2Group1Name
        {
            get
            {
                return _cleaningType2Group1Name;
            }

            set
            {
                if (_cleaningType2Group1Name != value)
                {
                    _cleaningType2Group1Name = value;
                    RaisePropertyChanged("CleaningType2Group1Name");
                    RaisePropertyChanged("CleaningType2GroupNames");
                }
            }
        }

        private int _cleaningType2Group2ID;
        public int CleaningType2Group2ID
        {
            get
            {
                return _cleaningType2Group2ID;
            }

            set
            {
                if (_cleaningType2Group2ID != value)
                {
                    _cleaningType2Group2ID = value;
                    RaisePropertyChanged("CleaningType2Group2ID");
                }
            }
        }

        private string _cleaningType2Group2Name = "";
        public string CleaningType2Group2Name
        {
            get
            {
                return _cleaningType2Group2Name;
            }

            set
            {
                if (_cleaningType2Group2Name != value)
                {
                    _cleaningType2Group2Name = value;
                    RaisePropertyChanged("CleaningType2Group2Name");
                    RaisePropertyChanged("CleaningType2GroupNames");
                }
            }
        }

        /// <summary>
        /// Same rule as CleaningType1GroupNames, applied to the second type's pair.
        /// </summary>
        public string CleaningType2GroupNames
        {
            get
            {
                if (CleaningType2Group2Name == "")
                {
                    return CleaningType2Group1Name;
                }
                else
                {
                    return CleaningType2Group1Name + " & " + CleaningType2Group2Name;
                }
            }
        }

        /// <summary>
        /// A single lawn and garden slot with no joined display property.
        /// </summary>
        private int _lawnGardenID;
        public int LawnGardenID
        {
            get
            {
                return _lawnGardenID;
            }

            set
            {
                if (_lawnGardenID != value)
                {
                    _lawnGardenID = value;
                    RaisePropertyChanged("LawnGardenID");
                }
            }
        }

        /// <summary>
        /// The lawn name starts empty, like every name field in this class.
        /// </summary>
        private string _lawnGardenName = "";
        public string LawnGardenName
        {
            get
            {
                return _lawnGardenName;
            }

            set
            {
                if (_lawnGardenName != value)
                {
                    _lawnGardenName = value;
                    RaisePropertyChanged("LawnGardenName");
                }
            }
        }

        /// <summary>
        /// Plain auto-property: true by default, and changing it raises no change notification.
        /// </summary>
        public bool FullWeek { get; set; } = true;
    }
}
