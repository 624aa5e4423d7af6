/*
 * Bindable circuit record. Name, LocationID, Status and Shared raise a change notification only
 * when their value actually changes, while ID is a plain auto-property that never notifies.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class CircuitOLD : ObservableObject
    {
        public CircuitOLD()
        {
        }

        public string ID { get; set; }

        /// <summary>
        /// Starts as "", so a new circuit reports an empty name rather than null.
        /// </summary>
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

        private int _locationID;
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

        /// <summary>
        /// Both initializers set the type default, so a new circuit has the zero-valued
        /// CircuitStatus and Shared is false.
        /// </summary>
        private CircuitStatus _status = default;
        public CircuitStatus Status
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

        private bool _shared = default;
        public bool Shared
        {
            get { return _shared; }
            set
            {
                if (_shared != value)
                {
                    _shared = value;
                    RaisePropertyChanged("Shared");
                }
            }
        }


    }
}
