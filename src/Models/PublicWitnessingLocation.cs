/*
 * Models a public witnessing location with a cart number, location id, notes, an enabled value,
 * shifts and disabled dates, all serialized by Newtonsoft.Json under short keys. Shifts live in an
 * ObservableCollection and disabled dates in a List. The Add, Update and Remove methods edit these
 * in place and then raise the collection property's change call on the location itself. After
 * editing a shift or date directly, callers use the matching Update method so listeners on the
 * location hear of the edit.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class PublicWitnessingLocation : ObservableObject
    {
        public int ID { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long Timestamp { get; set; }

        private string _cartNumber = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "a")]
        public string CartNumber
        {
            get { return _cartNumber; }
            set
            {
                if (_cartNumber != value)
                {
                    _cartNumber = value;
                    RaisePropertyChanged("CartNumber");
                }
            }
        }

        private int _locationID;
        [JsonProperty(PropertyName = "b")]
        public int LocationID
        {
            get { return _locationID; }
            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged("LocationID");
                }
            }
        }

        private string _notes = "";
        [DefaultValue("")]
        [JsonProperty(PropertyName = "c")]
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
        /// Shifts are written nested under "d", each with PublicWitnessingShift's own keys. The
        /// setter fires only when a different collection instance is assigned.
        /// </summary>
        private ObservableCollection<PublicWitnessingShift> _publicWitnessingShifts = new ObservableCollection<PublicWitnessingShift>();
        [JsonProperty(PropertyName = "d")]
        public ObservableCollection<PublicWitnessingShift> PublicWitnessingShifts
        {
            get { return _publicWitnessingShifts; }
            set
            {
                if (_publicWitnessingShifts != value)
                {
                    _publicWitnessingShifts = value;
                    RaisePropertyChanged("PublicWitnessingShifts");
                }
            }
        }

        /// <summary>
        /// ObservableCollection already raises its own collection-changed event on Add. The extra
        /// call here is for code watching the location's PublicWitnessingShifts property.
        /// </summary>
        public void AddPublicWitnessingShift(PublicWitnessingShift publicWitnessingShift)
        {
            PublicWitnessingShifts.Add(publicWitnessingShift);
            RaisePropertyChanged("PublicWitnessingShifts");
        }

        /// <summary>
        /// Takes no argument and changes nothing; it only raises the change call, for use after a
        /// shift in the collection has been edited in place.
        /// </summary>
        public void UpdatePublicWitnessingShift()
        {
            RaisePropertyChanged("PublicWitnessingShifts");
        }

        public void RemovePublicWitnessingShift(PublicWitnessingShift publicWitnessingShift)
        {
            PublicWitnessingShifts.Remove(publicWitnessingShift);
            RaisePropertyChanged("PublicWitnessingShifts");
        }

        /// <summary>
        /// Enabled is an int, not a bool, so any int can be stored. This class gives no meaning to
        /// particular values.
        /// </summary>
        private int _enabled;
        [JsonProperty(PropertyName = "e")]
        public int Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    RaisePropertyChanged("Enabled");
                }
            }
        }

        private List<DateTime> _disabledDates = new List<DateTime>();
        [JsonProperty(PropertyName = "f")]
        public List<DateTime> DisabledDates
        {
            get { return _disabledDates; }
            set
            {
                if (_disabledDates != value)
                {
                    _disabledDates = value;
                    RaisePropertyChanged("DisabledDates");
                }
            }
        }

        /// <summary>
        /// Adds without a duplicate check, unlike MaintenanceTask.AddDate, so the same day can
        /// appear more than once.
        /// </summary>
        public void AddDisabledDate(DateTime date)
        {
            DisabledDates.Add(date);
            RaisePropertyChanged("DisabledDates");
        }

        public void UpdateDisabledDate()
        {
            RaisePropertyChanged("DisabledDates");
        }

        /// <summary>
        /// RemoveAll matches by calendar day, so every entry on that day is removed, including
        /// duplicates left by AddDisabledDate.
        /// </summary>
        public void RemoveDisabledDate(DateTime date)
        {
            DisabledDates.RemoveAll(x => x.Date.Date == date.Date);
            RaisePropertyChanged("DisabledDates");
        }
    }
}
