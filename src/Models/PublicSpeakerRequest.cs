/*
 * Holds one public speaker request as a bindable object. Each backed setter stores the new value
 * and raises a change notification only when the value differs, so bound views are not refreshed
 * for repeated assignments. Newtonsoft.Json maps most properties to a one- or two-letter key,
 * which keeps the serialized form compact. Timestamp and ID are plain auto-properties that raise
 * no notification. The properties are set and read independently and hold no logic linking one to
 * another.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace JW_Scheduler.Models
{
    public class PublicSpeakerRequest : ObservableObject
    {
        /// <summary>
        /// Serialized as "ts". Because it is an auto-property, setting it raises no change
        /// notification.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        /// <summary>
        /// The keys "a" through "j" are the serialized names. Renaming a key here stops existing
        /// JSON that uses the old key from filling this property.
        /// </summary>
        [JsonProperty(PropertyName = "a")]
        public string CircuitID
        {
            get { return _circuitID; }
            set
            {
                if (_circuitID != value)
                {
                    _circuitID = value;
                    // The string must match the property name exactly, or bindings listening for
                    // "CircuitID" never see the change. Every setter below follows the same
                    // pattern.
                    RaisePropertyChanged("CircuitID");
                }
            }
        }

        [JsonProperty(PropertyName = "b")]
        public DateTime DateRequestSent
        {
            get { return _dateRequestSent; }
            set
            {
                if (_dateRequestSent != value)
                {
                    _dateRequestSent = value;
                    RaisePropertyChanged("DateRequestSent");
                }
            }
        }

        [JsonProperty(PropertyName = "c")]
        public DateTime DateRequested
        {
            get { return _dateRequested; }
            set
            {
                if (_dateRequested != value)
                {
                    _dateRequested = value;
                    RaisePropertyChanged("DateRequested");
                }
            }
        }

        [JsonProperty(PropertyName = "d")]
        public string RequesterCongregationID
        {
            get { return _requesterCongregationID; }
            set
            {
                if (_requesterCongregationID != value)
                {
                    _requesterCongregationID = value;
                    RaisePropertyChanged("RequesterCongregationID");
                }
            }
        }

        [JsonProperty(PropertyName = "e")]
        public string RequestedCongregationID
        {
            get { return _requestedCongregationID; }
            set
            {
                if (_requestedCongregationID != value)
                {
                    _requestedCongregationID = value;
                    RaisePropertyChanged("RequestedCongregationID");
                }
            }
        }

        /// <summary>
        /// DefaultValue("") tells Json.NET that an empty string is this property's default, which
        /// matters when the serializer settings use DefaultValueHandling.
        /// </summary>
        [JsonProperty(PropertyName = "f"), DefaultValue("")]
        public string SpeakerID
        {
            get { return _speakerID; }
            set
            {
                if (_speakerID != value)
                {
                    _speakerID = value;
                    RaisePropertyChanged("SpeakerID");
                }
            }
        }

        [JsonProperty(PropertyName = "g")]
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

        [JsonProperty(PropertyName = "h")]
        public int OutlineNumber
        {
            get { return _outlineNumber; }
            set
            {
                if (_outlineNumber != value)
                {
                    _outlineNumber = value;
                    RaisePropertyChanged("OutlineNumber");
                }
            }
        }

        [JsonProperty(PropertyName = "i")]
        public PublicSpeakerRequestStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged("Status");
                }
            }
        }

        [JsonProperty(PropertyName = "j"), DefaultValue("")]
        public string Log
        {
            get { return _log; }
            set
            {
                if (_log != value)
                {
                    _log = value;
                    RaisePropertyChanged("Log");
                }
            }
        }
        private string _circuitID = "";
        private DateTime _dateRequestSent;
        private DateTime _dateRequested;
        /// <summary>
        /// Unlike the other string fields, the two congregation IDs start as null rather than as an
        /// empty string.
        /// </summary>
        private string _requesterCongregationID;
        private string _requestedCongregationID;
        private string _speakerID = "";
        private int _personID;
        private int _outlineNumber;
        private PublicSpeakerRequestStatus _status;
        private string _log = "";
        /// <summary>
        /// It has no JsonProperty attribute, so Json.NET writes it under its own name "ID". It
        /// raises no change notification.
        /// </summary>
        public int ID { get; set; }
    }
}
