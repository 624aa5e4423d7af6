/*
 * Holds a group's name and three parallel sets of meeting settings: a general field-service slot,
 * a Saturday slot and a Sunday slot. Each set has a time category index, an optional time, a
 * location ID and free text. Setters raise a change notification by property name only when the
 * value changes. The general slot's members use short JSON keys, while the Saturday and Sunday
 * members keep their full names. Nothing here ties the sets together; changing FieldServiceDay
 * neither copies nor clears the Saturday or Sunday values.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class FieldServiceGroupOLD : ObservableObject
    {
        /// <summary>
        /// ID and Timestamp are auto-properties that raise no notification, and Timestamp is
        /// written to JSON as t.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }
        private string _name = "";
        [DefaultValue("")]
        public string Name
        {
            get { return _name; }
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
        /// Defaults to Saturday and is stored under the key fsd.
        /// </summary>
        private DayOfWeek _fieldServiceDay = DayOfWeek.Saturday;
        [JsonProperty(PropertyName = "fsd")]
        public DayOfWeek FieldServiceDay
        {
            get { return _fieldServiceDay; }
            set
            {
                if (_fieldServiceDay != value)
                {
                    _fieldServiceDay = value;
                    RaisePropertyChanged("FieldServiceDay");
                }
            }
        }
        /// <summary>
        /// All three time category indexes in this class start at 1 rather than 0.
        /// </summary>
        private int _fieldServiceTimeCategoryIndex = 1;
        [JsonProperty(PropertyName = "fstc")]
        public int FieldServiceTimeCategoryIndex
        {
            get { return _fieldServiceTimeCategoryIndex; }
            set
            {
                if (_fieldServiceTimeCategoryIndex != value)
                {
                    _fieldServiceTimeCategoryIndex = value;
                    RaisePropertyChanged("FieldServiceTimeCategoryIndex");
                }
            }
        }
        /// <summary>
        /// Null means no time has been chosen. The lifted != treats null-to-null as no change, so
        /// clearing an already empty time raises nothing.
        /// </summary>
        private DateTime? _fieldServiceTime;
        [JsonProperty(PropertyName = "fst")]
        public DateTime? FieldServiceTime
        {
            get { return _fieldServiceTime; }
            set
            {
                if (_fieldServiceTime != value)
                {
                    _fieldServiceTime = value;
                    RaisePropertyChanged("FieldServiceTime");
                }
            }
        }
        /// <summary>
        /// 0 is the default location ID, and nothing here checks it against a list of known
        /// locations.
        /// </summary>
        private int _fieldServiceLocationID;
        [JsonProperty(PropertyName = "fsl")]
        public int FieldServiceLocationID
        {
            get { return _fieldServiceLocationID; }
            set
            {
                if (_fieldServiceLocationID != value)
                {
                    _fieldServiceLocationID = value;
                    RaisePropertyChanged("FieldServiceLocationID");
                }
            }
        }
        /// <summary>
        /// Carries both DefaultValue and the JSON key fso. The initializer, not the attribute, is
        /// what makes the value start empty.
        /// </summary>
        private string _fieldServiceOther = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "fso")]
        public string FieldServiceOther
        {
            get { return _fieldServiceOther; }
            set
            {
                if (_fieldServiceOther != value)
                {
                    _fieldServiceOther = value;
                    RaisePropertyChanged("FieldServiceOther");
                }
            }
        }
        /// <summary>
        /// The Saturday set has no JsonProperty attributes, so its members are written to JSON
        /// under their full property names.
        /// </summary>
        private int _saturdayTimeCategoryIndex = 1;
        public int SaturdayTimeCategoryIndex
        {
            get { return _saturdayTimeCategoryIndex; }
            set
            {
                if (_saturdayTimeCategoryIndex != value)
                {
                    _saturdayTimeCategoryIndex = value;
                    RaisePropertyChanged("SaturdayTimeCategoryIndex");
                }
            }
        }
        private DateTime? _saturdayTime;
        public DateTime? SaturdayTime
        {
            get { return _saturdayTime; }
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
            get { return _saturdayLocationID; }
            set
            {
                if (_saturdayLocationID != value)
                {
                    _saturdayLocationID = value;
                    RaisePropertyChanged("SaturdayLocationID");
                }
            }
        }
        private string _saturdayOther = "";
        [DefaultValue("")]
        public string SaturdayOther
        {
            get { return _saturdayOther; }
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
        /// The Sunday set mirrors the Saturday set field for field and is stored the same way. An
        /// edit to one set never affects the other.
        /// </summary>
        private int _sundayTimeCategoryIndex = 1;
        public int SundayTimeCategoryIndex
        {
            get { return _sundayTimeCategoryIndex; }
            set
            {
                if (_sundayTimeCategoryIndex != value)
                {
                    _sundayTimeCategoryIndex = value;
                    RaisePropertyChanged("SundayTimeCategoryIndex");
                }
            }
        }
        private DateTime? _sundayTime;
        public DateTime? SundayTime
        {
            get { return _sundayTime; }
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
            get { return _sundayLocationID; }
            set
            {
                if (_sundayLocationID != value)
                {
                    _sundayLocationID = value;
                    RaisePropertyChanged("SundayLocationID");
                }
            }
        }
        private string _sundayOther = "";
        [DefaultValue("")]
        public string SundayOther
        {
            get { return _sundayOther; }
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
