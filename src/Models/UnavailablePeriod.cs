/*
 * Defines a span of time during which a person is unavailable, with a type drawn from the
 * UnavailablePeriodTypes enum. Dates and type announce changes. Deleted and
 * ApplyToAllFamilyMembers stay in memory only.
 */
using static JW_Scheduler.UI_Objects.Enums;
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models {
    public class UnavailablePeriod : MicroMvvm.ObservableObject {
        public int ID { get; set; }
        [JsonPropertyAttribute(PropertyName = "ts")]
        public long Timestamp { get; set; }
        [JsonPropertyAttribute(PropertyName = "a")]
        public string PersonID { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _fromDate;
        [JsonPropertyAttribute(PropertyName = "b")]
        public DateTime FromDate {
            get {
                return _fromDate;
            }
            set {
                if (_fromDate != value) {
                    _fromDate = value;
                    RaisePropertyChanged("FromDate");
                }
            }
        }
        private DateTime _toDate;
        [JsonPropertyAttribute(PropertyName = "c")]
        public DateTime ToDate {
            get {
                return _toDate;
            }
            set {
                if (_toDate != value) {
                    _toDate = value;
                    RaisePropertyChanged("ToDate");
                }
            }
        }
        /// <summary>
        /// Serialized as "d".
        /// </summary>
        private UnavailablePeriodTypes _type;
        [JsonPropertyAttribute(PropertyName = "d")]
        public UnavailablePeriodTypes Type {
            get {
                return _type;
            }
            set {
                if (_type != value) {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }
        /// <summary>
        /// Deleted and ApplyToAllFamilyMembers are JsonIgnore auto-properties. They are lost on a
        /// save-and-reload round trip and raise no change events.
        /// </summary>
        [JsonIgnore]
        public Boolean Deleted { get; set; }
        [JsonIgnore]
        public Boolean ApplyToAllFamilyMembers { get; set; }
    }
}
