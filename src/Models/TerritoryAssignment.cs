/*
 * Defines a territory assignment record that links a territory ID to a publisher ID, with optional
 * assigned and completed dates and a campaign flag. Properties serialize under the short keys "a"
 * to "e", plus "ts" for the timestamp and "ID" under its own name. Every backed setter announces
 * only actual changes.
 */
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models {
    public class TerritoryAssignment : MicroMvvm.ObservableObject {
        public int ID { get; set; }
        [JsonPropertyAttribute(PropertyName = "ts")]
        public long Timestamp { get; set; }
        /// <summary>
        /// Holds only the integer ID; no lookup or existence check of the territory happens here.
        /// </summary>
        private int _territoryID;
        [JsonPropertyAttribute(PropertyName = "a")]
        public int TerritoryID {
            get {
                return _territoryID;
            }
            set {
                if (_territoryID != value) {
                    _territoryID = value;
                    RaisePropertyChanged("TerritoryID");
                }
            }
        }

        private int _publisherID;
        [JsonPropertyAttribute(PropertyName = "b")]
        public int PublisherID {
            get {
                return _publisherID;
            }
            set {
                if (_publisherID != value) {
                    _publisherID = value;
                    RaisePropertyChanged("PublisherID");
                }
            }
        }
        /// <summary>
        /// Null means not yet assigned. Because the comparison is lifted, setting null over null
        /// raises no event.
        /// </summary>
        private DateTime? _dateAssigned;
        [JsonPropertyAttribute(PropertyName = "c")]
        public DateTime? DateAssigned {
            get {
                return _dateAssigned;
            }
            set {
                if (_dateAssigned != value) {
                    _dateAssigned = value;
                    RaisePropertyChanged("DateAssigned");
                }
            }
        }
        /// <summary>
        /// Null means not completed. A value set here is not checked against DateAssigned.
        /// </summary>
        private DateTime? _dateCompleted;
        [JsonPropertyAttribute(PropertyName = "d")]
        public DateTime? DateCompleted {
            get {
                return _dateCompleted;
            }
            set {
                if (_dateCompleted != value) {
                    _dateCompleted = value;
                    RaisePropertyChanged("DateCompleted");
                }
            }
        }
        private bool _campaign;
        [JsonPropertyAttribute(PropertyName = "e")]
        public bool Campaign {
            get {
                return _campaign;
            }
            set {
                if (_campaign != value) {
                    _campaign = value;
                    RaisePropertyChanged("Campaign");
                }
            }
        }
    }
}
