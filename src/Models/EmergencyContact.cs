/*
 * Stores one emergency contact linked to a person, with contact details, an ordering value and an
 * unlinked flag, as a bindable object serialized to JSON under single-letter keys. Timestamp is
 * stored as a number whose digits spell a date and time, and TimestampDate turns it into a local
 * DateTime on each read. The Timestamp setter raises notifications for both properties so views
 * bound to the computed date refresh as well.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Globalization;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class EmergencyContact : ObservableObject
    {
        /// <summary>
        /// ID has no JsonProperty key, unlike every other persisted property here.
        /// </summary>
        public int ID { get; set; } //generated

        private long _timestamp;
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp
        {
            get { return _timestamp; }
            set
            {
                if (_timestamp != value)
                {
                    _timestamp = value;
                    // TimestampDate has no backing field, so without this second notification
                    // views bound to it would keep showing the old date.
                    RaisePropertyChanged("Timestamp");
                    RaisePropertyChanged("TimestampDate");
                }
            }
        }

        /// <summary>
        /// Values of zero or below map to DateTime.MinValue. Otherwise the number's decimal digits
        /// must form exactly yyyyMMddHHmmss, fourteen digits, or ParseExact throws FormatException;
        /// the parsed value has Unspecified kind, which ToLocalTime treats as UTC before converting
        /// to local time.
        /// </summary>
        [JsonIgnore]
        public DateTime TimestampDate { get { return Timestamp <= 0 ? DateTime.MinValue : DateTime.ParseExact(Timestamp.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture).ToLocalTime(); } }
        
        /// <summary>
        /// PersonID and CongregationPersonID are separate ints; both start at zero.
        /// </summary>
        private int _personID;
        [JsonProperty(PropertyName = "a")]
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

        private int _congregationPersonID;
        [JsonProperty(PropertyName = "b")]
        public int CongregationPersonID
        {
            get { return _congregationPersonID; }
            set
            {
                if (_congregationPersonID != value)
                {
                    _congregationPersonID = value;
                    RaisePropertyChanged("CongregationPersonID");
                }
            }
        }

        /// <summary>
        /// Order starts at 2 and its DefaultValue attribute also says 2; keeping the two equal
        /// matters because serializer settings using default-value handling compare against or fill
        /// in the attribute's value, not the field initializer.
        /// </summary>
        private int _order = 2;
        [DefaultValue(2)]
        [JsonProperty(PropertyName = "c")]
        public int Order
        {
            get { return _order; }
            set
            {
                if (_order != value)
                {
                    _order = value;
                    RaisePropertyChanged("Order");
                }
            }
        }

        private string _name = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "d")]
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

        private string _address = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "e")]
        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        private string _email = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "f")]
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;
                    RaisePropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Mobile is serialized as "j" while Phone, Relationship and Notes use "g", "h" and "i";
        /// the keys do not follow declaration order, and changing any of them stops previously
        /// written JSON from filling that property.
        /// </summary>
        private string _mobile = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "j")]
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                if (_mobile != value)
                {
                    _mobile = value;
                    RaisePropertyChanged("Mobile");
                }
            }
        }

        private string _phone = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "g")]
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    RaisePropertyChanged("Phone");
                }
            }
        }

        private string _relationship = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "h")]
        public string Relationship
        {
            get { return _relationship; }
            set
            {
                if (_relationship != value)
                {
                    _relationship = value;
                    RaisePropertyChanged("Relationship");
                }
            }
        }

        private string _notes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "i")]
        public string Notes
        {
            get { return _notes; }
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged("Notes");
                }
            }
        }

        /// <summary>
        /// Unlinked starts false and has no DefaultValue attribute.
        /// </summary>
        private bool _unlinked;
        [JsonProperty(PropertyName = "k")]
        public bool Unlinked
        {
            get { return _unlinked; }
            set
            {
                if (_unlinked != value)
                {
                    _unlinked = value;
                    RaisePropertyChanged("Unlinked");
                }
            }
        }
    }
}
