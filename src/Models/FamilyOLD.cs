/*
 * Holds a family record: an ID, a family-head person ID, a name and an address, each raising a
 * change notification from its setter only when the value changes. Timestamp is a plain
 * auto-property, stored in JSON under the key t, and it raises no notification.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class FamilyOLD : ObservableObject
    {
        private int _id;
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    RaisePropertyChanged("ID");
                }
            }
        }
        [JsonProperty(PropertyName = "t")]
        public long Timestamp { get; set; }
        /// <summary>
        /// FamilyHeadID is just an int with 0 as its default, and nothing here checks that it
        /// refers to an existing person.
        /// </summary>
        private int _familyHeadID;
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
    }
}
