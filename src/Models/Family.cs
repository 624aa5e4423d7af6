/*
 * Stores one family as a bindable record: a generated ID and timestamp, the ID of the family head
 * and a family name, with JSON written under short keys.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    [Serializable]
    public class Family : ObservableObject
    {
        public int ID { get; set; } //generated
        /// <summary>
        /// Timestamp is a plain auto-property and raises no notification when set.
        /// </summary>
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; } //generated

        /// <summary>
        /// FamilyHeadID is an int that starts at zero; its setter raises a notification only on
        /// change.
        /// </summary>
        private int _familyHeadID;
        [JsonProperty(PropertyName = "a")]
        public int FamilyHeadID
        {
            get { return _familyHeadID; }
            set
            {
                if (_familyHeadID != value)
                {
                    _familyHeadID = value;
                    RaisePropertyChanged("FamilyHeadID");
                }
            }
        }

        private string _name = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "b")]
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
    }
}
