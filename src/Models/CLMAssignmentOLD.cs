/*
 * Holds one assignment record as a bindable model. Each settable property stores into a backing
 * field and raises a change notification under its own name, but only when the new value differs
 * from the stored one. Json.NET serializes the public properties, writing Timestamp under "t" and
 * skipping the derived PartHasAssistant. The one link between properties is that changing
 * SchoolPartType also announces PartHasAssistant, because that flag is computed from it on every
 * read.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class CLMAssignmentOLD : ObservableObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set
            {
                // Comparing before assigning means re-setting the same ID raises no notification.
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Plain auto-property: it is written to JSON under the short key "t" and raises no change
        /// notification when set.
        /// </summary>
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }


        private DateTime _date;
        /// <summary>
        /// Carries no JSON key attribute, so it is serialized under its own property name.
        /// </summary>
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

        private int _personID;
        public int PersonID
        {
            get { return _personID; }
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged("PersonID");
                }
            }
        }

        private PartTypes _partType;
        public PartTypes PartType
        {
            get { return _partType; }
            set
            {
                if (_partType != value)
                {
                    _partType = value;
                    RaisePropertyChanged("PartType");
                }
            }
        }
        private SchoolPartTypes _schoolPartType;
        public SchoolPartTypes SchoolPartType
        {
            get { return _schoolPartType; }
            set
            {
                // Both names are raised here because PartHasAssistant has no field of its own.
                // Without the second notification, a bound view would keep showing the flag for
                // the old part type.
                if ( _schoolPartType != value)
                {
                    _schoolPartType = value;
                    RaisePropertyChanged("SchoolPartType");
                    RaisePropertyChanged("PartHasAssistant");
                }
            }
        }
        /// <summary>
        /// Starts at 1 rather than 0, so a newly built assignment has School 1 until a caller sets
        /// another value.
        /// </summary>
        private int _school = 1;
        public int School
        {
            get { return _school; }
            set
            {
                if (_school != value)
                {
                    _school = value;
                    RaisePropertyChanged("School");
                }
            }
        }

        private bool _isForeignLanguageGroup;
        public bool IsForeignLanguageGroup
        {
            get { return _isForeignLanguageGroup; }
            set
            {
                if (_isForeignLanguageGroup != value)
                {
                    _isForeignLanguageGroup = value;
                    RaisePropertyChanged("IsForeignLanguageGroup");
                }
            }
        }

        /// <summary>
        /// Kept out of JSON because it is recalculated from SchoolPartType on each read. It is true
        /// only for the five SchoolPartTypes members listed below and false for every other value.
        /// </summary>
        [JsonIgnore]
        public bool PartHasAssistant
        {
            get
            {
                 return SchoolPartType == SchoolPartTypes.IC || SchoolPartType == SchoolPartTypes.RV1 || SchoolPartType == SchoolPartTypes.RV2 || SchoolPartType == SchoolPartTypes.RV3 || SchoolPartType == SchoolPartTypes.BS;
            }
        }

    }
}
