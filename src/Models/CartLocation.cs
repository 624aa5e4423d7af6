/*
 * Models a cart location and its weekly shifts, serialized with Newtonsoft.Json under short keys
 * ("ts", "a" to "e"). Each property setter raises a change notification only when the new value
 * differs, so setting the same value again raises nothing. The shift list is an
 * ObservableCollection. AddCartShift and RemoveCartShift change it and then also raise a
 * CartShifts notification, so bindings on the property itself re-read it. ID carries no
 * JsonProperty attribute, so Newtonsoft writes it under its own name.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JW_Scheduler.Models
{

    public class CartLocation : ObservableObject
    {
        private int _locationID = 0;
        /// <summary>
        /// Starts at 0, which the Enabled comment below defines as disabled.
        /// </summary>
        private int _enabled = 0;
        public int ID { get; set; }

        [JsonProperty("ts")]
        public long Timestamp
        {
            get; set;
        }

        [DefaultValue("")]
        [JsonProperty("a")]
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

        // Identifier for the Location that WAS selected by the user
        [JsonProperty("b")]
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

        [DefaultValue("")]
        [JsonProperty("c")]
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
        [JsonProperty("d")]
        public ObservableCollection<CartShift> CartShifts
        {
            get { return _cartShifts; }
            set
            {
                if (_cartShifts != value)
                {
                    _cartShifts = value;
                    RaisePropertyChanged("CartShifts");
                }
            }
        }

        // 0 = Disabled; 1 = Enabled
        [JsonProperty("e")]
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

        /// <summary>
        /// Starts empty rather than null, so AddCartShift and RemoveCartShift work on a new object
        /// until a caller assigns null through the setter.
        /// </summary>
        private ObservableCollection<CartShift> _cartShifts = new ObservableCollection<CartShift>();
        private string _cartNumber = "";
        private string _notes = "";


        public void AddCartShift(CartShift cartShift)
        {
            CartShifts.Add(cartShift);
            RaisePropertyChanged("CartShifts");
        }

        /// <summary>
        /// Changes nothing and only raises the CartShifts notification, for callers that edited a
        /// shift in place and need bindings to refresh.
        /// </summary>
        public void UpdateCartShift()
        {
            RaisePropertyChanged("CartShifts");
        }


        public void RemoveCartShift(CartShift cartShift)
        {
            // Removing a shift that is not in the list changes nothing, but the notification below
            // is still raised.
            CartShifts.Remove(cartShift);
            RaisePropertyChanged("CartShifts");
        }

    }
}
