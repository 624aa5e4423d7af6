/*
 * Holds the content of one weekly meeting as a flat set of auto-properties shaped for XML
 * serialization: a date, three song numbers, talk and reading themes, four parallel groups of
 * Apply parts, two Living parts and a CBS theme. None of these setters call RaisePropertyChanged,
 * so views bound to them get no change notices from this class. Each string starts as empty,
 * matching its DefaultValue, so a freshly built instance writes no element for it until a value is
 * set.
 */
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace JW_Scheduler.Models
{
    public class Meeting:ObservableObject
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create the object before it fills
        /// properties from the elements it reads.
        /// </summary>
        public Meeting() { }

        /// <summary>
        /// There is no XmlElement or DefaultValue here, but as a public read/write property it is
        /// still serialized as an element, and it is written every time.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// This property is get-only, so XmlSerializer skips it. It gives the year and then the
        /// zero-padded month, so 5 March 2018 yields "2018 03". An ordinal string sort therefore
        /// follows date order, and every date in one month gives the same key.
        /// </summary>
        public String MonthYear
        {
            get { return Date.ToString("yyyy MM"); }
        }

        /// <summary>
        /// XmlSerializer omits the element when the value equals the DefaultValue. The ""
        /// initializer means a missing element leaves an empty string rather than null.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public String Title { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String OpeningCommentsText { get; set; } = "";

        /// <summary>
        /// Song numbers are plain ints with 0 as both the starting value and the DefaultValue, so
        /// an unset song writes no element and reads back as 0.
        /// </summary>
        [XmlElement]
        [DefaultValue(0)]
        public int Song1 { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Song2 { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Song3 { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String TreasuresTalkTheme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String DiggingTalkTheme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String DiggingTalkText { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String BibleReadingTheme { get; set; } = "";

        /// <summary>
        /// The same rule holds here: a study number of 0 is not written.
        /// </summary>
        [XmlElement]
        [DefaultValue(0)]
        public int BibleReadingStudyNumber { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String BibleReadingThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String BibleReadingStudyText { get; set; } = "";

        [XmlElement]
        [DefaultValue(0)]
        public int BibleReadingLength { get; set; }

        /// <summary>
        /// With no initializer, a new instance holds the enum's zero value. The element is left out
        /// only when the value equals NonSchool, and a missing element leaves whatever value the
        /// constructor gave.
        /// </summary>
        [XmlElement]
        [DefaultValue(SchoolPartTypes.NonSchool)]
        public SchoolPartTypes Apply1Type { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply1Length { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply1StudyNumber { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Apply1Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply1ThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply1StudyText { get; set; } = "";

        /// <summary>
        /// Apply2 through Apply4 repeat Apply1's six fields with the same defaults, one group for
        /// each slot.
        /// </summary>
        [XmlElement]
        [DefaultValue(SchoolPartTypes.NonSchool)]
        public SchoolPartTypes Apply2Type { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply2Length { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply2StudyNumber { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Apply2Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply2ThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply2StudyText { get; set; } = "";

        [XmlElement]
        [DefaultValue(SchoolPartTypes.NonSchool)]
        public SchoolPartTypes Apply3Type { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply3Length { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply3StudyNumber { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Apply3Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply3ThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply3StudyText { get; set; } = "";

        [XmlElement]
        [DefaultValue(SchoolPartTypes.NonSchool)]
        public SchoolPartTypes Apply4Type { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply4Length { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Apply4StudyNumber { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Apply4Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply4ThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String Apply4StudyText { get; set; } = "";

        /// <summary>
        /// Living1 and Living2 each carry a length, a theme and two flags. Their bools are omitted
        /// from the XML when false and read back as false when absent.
        /// </summary>
        [XmlElement]
        [DefaultValue(0)]
        public int Living1Length { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Living1Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue(false)]
        public bool Living1ElderOnly { get; set; }

        [XmlElement]
        [DefaultValue(false)]
        public bool Living1LocalNeeds { get; set; }

        [XmlElement]
        [DefaultValue(0)]
        public int Living2Length { get; set; }

        [XmlElement]
        [DefaultValue("")]
        public String Living2Theme { get; set; } = "";

        [XmlElement]
        [DefaultValue(false)]
        public bool Living2ElderOnly { get; set; }

        [XmlElement]
        [DefaultValue(false)]
        public bool Living2LocalNeeds { get; set; }

        /// <summary>
        /// CBSTheme and CBSThemeLong follow the same pattern as the other short and long theme
        /// pairs; both are empty until set.
        /// </summary>
        [XmlElement]
        [DefaultValue("")]
        public String CBSTheme { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String CBSThemeLong { get; set; } = "";

        [XmlElement]
        [DefaultValue("")]
        public String ReviewText { get; set; } = "";
    }
}
