/*
 * Stores the fields of one literature request: a date, an item reference, a person ID, language,
 * quantity, notes and a status code. The item is referenced by the pair LiteratureItemCategory and
 * LiteratureItemID, next to an optional free-text description. Every property except Timestamp
 * raises a change notification only when the new value differs. All properties except ID are
 * written by Newtonsoft.Json under short keys.
 */
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class LiteratureRequest : MicroMvvm.ObservableObject
    {
        /// <summary>
        /// Unlike the other fields, ID carries no JsonProperty, so Newtonsoft writes it under the
        /// name ID.
        /// </summary>
        public int ID
        {
            get => _id;
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged(nameof(ID));
                }
            }
        }
        private int _id;

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        [JsonProperty(PropertyName = "a")]
        public DateTime Date
        {
            get => _date;
            set
            {
                // DateTime equality compares ticks only, so assigning the same moment with a
                // different DateTimeKind raises nothing and keeps the old Kind.
                if (_date != value)
                {
                    _date = value;
                    RaisePropertyChanged(nameof(Date));
                }
            }
        }
        private DateTime _date;

        /// <summary>
        /// Stored as a plain int next to LiteratureItemID; the class does not check that the pair
        /// refers to an existing item.
        /// </summary>
        [JsonProperty(PropertyName = "b")]
        public int LiteratureItemCategory
        {
            get => _literatureItemCategory;
            set
            {
                if (_literatureItemCategory != value)
                {
                    _literatureItemCategory = value;
                    RaisePropertyChanged(nameof(LiteratureItemCategory));
                }
            }
        }
        private int _literatureItemCategory;

        [JsonProperty(PropertyName = "c")]
        public int LiteratureItemID
        {
            get => _literatureItemID;
            set
            {
                if (_literatureItemID != value)
                {
                    _literatureItemID = value;
                    RaisePropertyChanged(nameof(LiteratureItemID));
                }
            }
        }
        private int _literatureItemID;

        /// <summary>
        /// Starts as an empty string rather than null, as do Language and Notes, so these read as
        /// empty text until something assigns null.
        /// </summary>
        [JsonProperty(PropertyName = "d")]
        public string LiteratureItemFreeText
        {
            get => _literatureItemFreeText;
            set
            {
                if (_literatureItemFreeText != value)
                {
                    _literatureItemFreeText = value;
                    RaisePropertyChanged(nameof(LiteratureItemFreeText));
                }
            }
        }
        private string _literatureItemFreeText = "";

        [JsonProperty(PropertyName = "e")]
        public int PersonID
        {
            get => _personID;
            set
            {
                if (_personID != value)
                {
                    _personID = value;
                    RaisePropertyChanged(nameof(PersonID));
                }
            }
        }
        private int _personID;

        [JsonProperty(PropertyName = "f")]
        public string Language
        {
            get => _language;
            set
            {
                if (_language != value)
                {
                    _language = value;
                    RaisePropertyChanged(nameof(Language));
                }
            }
        }
        private string _language = "";

        /// <summary>
        /// Accepts any int, including zero or negative values, and starts at zero.
        /// </summary>
        [JsonProperty(PropertyName = "g")]
        public int Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    RaisePropertyChanged(nameof(Quantity));
                }
            }
        }
        private int _quantity;

        [JsonProperty(PropertyName = "h")]
        public string Notes
        {
            get => _notes;
            set
            {
                if (_notes != value)
                {
                    _notes = value;
                    RaisePropertyChanged(nameof(Notes));
                }
            }
        }
        private string _notes = "";

        /// <summary>
        /// An int code with no meaning given to its values in this class; it starts at zero.
        /// </summary>
        [JsonProperty(PropertyName = "i")]
        public int Status
        {
            get => _status;
            set
            {
                if (_status != value)
                {
                    _status = value;
                    RaisePropertyChanged(nameof(Status));
                }
            }
        }
        private int _status;
    }
}
