/*
 * Models one part assignment within a schedule. It is serialized by Newtonsoft.Json under short
 * keys, and its setters call RaisePropertyChanged only on a real value change. SchoolPartType
 * drives the two JsonIgnore flags PartHasAssistant and IsSchoolPart, and its setter raises both so
 * listeners re-read them. The Date, PartType and School setters also raise a change call named ID.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CLMAssignment : ObservableObject
    {
        /// <summary>
        /// ID has no JsonProperty, so Newtonsoft writes it under its own name instead of a short
        /// key.
        /// </summary>
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private DateTime _date;
        [JsonProperty(PropertyName = "a")]
        public DateTime Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged("Date");
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Uses the same -2 default as Assignment's LanguageGroupID, but here the key is "g".
        /// </summary>
        private int _languageGroupID = -2;
        [DefaultValue(-2)]
        [JsonProperty(PropertyName = "g")]
        public int LanguageGroupID
        {
            get { return _languageGroupID; }
            set
            {
                if (_languageGroupID != value)
                {
                    _languageGroupID = value;
                    RaisePropertyChanged("LanguageGroupID");
                }
            }
        }
        
        private int _personID;
        [JsonProperty(PropertyName = "b")]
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

        private UI_Objects.Enums.PartTypes _partType;
        [JsonProperty(PropertyName = "c")]
        public UI_Objects.Enums.PartTypes PartType
        {
            get { return _partType; }
            set
            {
                if (_partType != value)
                {
                    _partType = value;
                    RaisePropertyChanged("PartType");
                    RaisePropertyChanged("ID");
                }
            }
        }

        private UI_Objects.Enums.SchoolPartTypes _schoolPartType;
        [JsonProperty(PropertyName = "d")]
        public UI_Objects.Enums.SchoolPartTypes SchoolPartType
        {
            get { return _schoolPartType; }
            set
            {
                if (_schoolPartType != value)
                {
                    _schoolPartType = value;
                    RaisePropertyChanged("SchoolPartType");
                    RaisePropertyChanged("PartHasAssistant");
                    RaisePropertyChanged("IsSchoolPart");
                }
            }
        }

        /// <summary>
        /// School starts at 1, not 0. DefaultValue(1) matches that initializer, so a serializer set
        /// to skip defaults would leave out School 1.
        /// </summary>
        private int _school = 1;
        [DefaultValue(1)]
        [JsonProperty(PropertyName = "e")]
        public int School
        {
            get { return _school; }
            set
            {
                if (_school != value)
                {
                    _school = value;
                    RaisePropertyChanged("School");
                    RaisePropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// True only for IC, RV1, RV2, RV3 and BS; any other part type, including None, has no
        /// assistant. Add new assisted part types here. The change call for this flag comes only
        /// from the SchoolPartType setter.
        /// </summary>
        [JsonIgnore]
        public bool PartHasAssistant
        {
            get
            {
                return SchoolPartType == UI_Objects.Enums.SchoolPartTypes.IC 
                    || SchoolPartType == UI_Objects.Enums.SchoolPartTypes.RV1
                    || SchoolPartType == UI_Objects.Enums.SchoolPartTypes.RV2
                    || SchoolPartType == UI_Objects.Enums.SchoolPartTypes.RV3
                    || SchoolPartType == UI_Objects.Enums.SchoolPartTypes.BS;
            }
        }

        /// <summary>
        /// False only for None, so every other SchoolPartType value counts as a school part,
        /// including values added to the enum later.
        /// </summary>
        [JsonIgnore]
        public bool IsSchoolPart
        {
            get
            {
                return SchoolPartType != UI_Objects.Enums.SchoolPartTypes.None;
            }
        }
    }
}
