/*
 * Describes one template: its type, language code, name, size, a multiple and a week count, plus a
 * file path, thumbnail image and custom flag. The six backed properties raise a change notice only
 * when the new value differs. The last three are auto-properties and raise none, so bindings to
 * them do not update when they change later.
 */
using MicroMvvm;
using System.Drawing;

namespace JW_Scheduler.Models
{
    public class Template : ObservableObject
    {

        private string _type = "";
        public string Type
        {
            get { return _type; }
            set
            {
                // Comparing first avoids a notice when the same value is set again; for strings,
                // != compares content, not references.
                if (_type != value)
                {
                    _type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }


        private string _languageCode = "";
        public string LanguageCode
        {
            get { return _languageCode; }
            set
            {
                if (_languageCode != value)
                {
                    _languageCode = value;
                    RaisePropertyChanged("LanguageCode");
                }
            }
        }


        private string _name = "";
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


        private string _size = "";
        public string Size
        {
            get { return _size; }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    RaisePropertyChanged("Size");
                }
            }
        }


        /// <summary>
        /// This starts at 1 rather than the int default of 0. No range check is made, so 0 or a
        /// negative value is kept as given.
        /// </summary>
        private int _multiple = 1;
        public int Multiple
        {
            get { return _multiple; }
            set
            {
                if (_multiple != value)
                {
                    _multiple = value;
                    RaisePropertyChanged("Multiple");
                }
            }
        }


        /// <summary>
        /// This starts at 4, and like Multiple it accepts any int without checking.
        /// </summary>
        private int _weeks = 4;
        public int Weeks
        {
            get { return _weeks; }
            set
            {
                if (_weeks != value)
                {
                    _weeks = value;
                    RaisePropertyChanged("Weeks");
                }
            }
        }


        /// <summary>
        /// FilePath starts empty, while Thumbnail stays null until it is assigned.
        /// </summary>
        public string FilePath { get; set; } = "";
        public Image Thumbnail { get; set; }
        public bool Custom { get; set; }


        public Template()
        {
        }
    }
}
