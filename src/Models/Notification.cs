/*
 * Holds one send record. Person name, device name and result text raise change notifications; the
 * selection flag, ID, device token, success flag, error text and title are plain fields.
 */
namespace JW_Scheduler.Models
{
    public class Notification : MicroMvvm.ObservableObject
    {
        public string PersonName
        {
            get => _personName;
            set
            {
                if (_personName != value)
                {
                    _personName = value;
                    // Uses a string literal rather than nameof, so renaming the property without
                    // editing this text leaves the notification naming the old property.
                    RaisePropertyChanged("PersonName");
                }
            }
        }
        private string _personName = "";

        public string DeviceName
        {
            get => _deviceName;
            set
            {
                if (_deviceName != value)
                {
                    _deviceName = value;
                    RaisePropertyChanged("DeviceName");
                }
            }
        }
        private string _deviceName = "";

        public string Result
        {
            get => _result;
            set
            {
                if (_result != value)
                {
                    _result = value;
                    RaisePropertyChanged("Result");
                }
            }
        }
        private string _result = "";

        /// <summary>
        /// These properties raise no notification, so bound views do not refresh when code changes
        /// them.
        /// </summary>
        public bool IsSelected { get; set; }

        public int ID { get; set; }
        public string DeviceToken { get; set; }
        public bool SendSuccess { get; set; }
        public string SendFailError { get; set; }
        public string Title { get; set; }
    }
}
