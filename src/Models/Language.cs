/*
 * Describes a language by codes, names and a lookup address; the defaults describe English, and
 * nothing here raises notifications.
 */
using MicroMvvm;

namespace JW_Scheduler.Models
{
    public class Language : ObservableObject
    {
        public string Code { get; set; } = "E";
        public string Name { get; set; }
        public string EnglishName { get; set; } = "English";
        /// <summary>
        /// Shows the English name alone when it equals Name; otherwise both, e.g. EnglishName
        /// German and Name Deutsch give "German Deutsch".
        /// </summary>
        public string DisplayName { get {
                return EnglishName == Name ? EnglishName : EnglishName + " " + Name;
            } }
        public string CultureInfoCode { get; set; } = "en-US";
        public string GoogleCode { get; set; } = "en";
        public bool UseSpaces { get; set; } = true;
        public string WOLAddress { get; set; } = "https://wol.jw.org/en/wol/dt/r1/lp-e/";
    }
}
