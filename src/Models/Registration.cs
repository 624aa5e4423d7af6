/*
 * Holds a registration key as a bindable value. The setter stores it and raises a change
 * notification only when it differs; the key starts null.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    public class Registration : ObservableObject
    {
        private string _registrationKey;
        public string RegistrationKey
        {
            get
            {
                return _registrationKey;
            }

            set
            {
                if (_registrationKey != value)
                {
                    _registrationKey = value;
                    RaisePropertyChanged("RegistrationKey");
                }
            }
        }
    }
}
