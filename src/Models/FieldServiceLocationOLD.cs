/*
 * Names a location with an address as a bindable record. Each setter raises a change notification
 * with the property's name only when the new value differs. Both text fields start as empty
 * strings instead of null.
 */
using MicroMvvm;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
    public class FieldServiceLocationOLD : ObservableObject
    {
        /// <summary>
        /// ID is 0 until assigned; nothing in this class assigns it.
        /// </summary>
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
