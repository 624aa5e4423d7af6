/*
 * Stores the figures for one midweek meeting as a flat Newtonsoft.Json record. It holds a file
 * name, the date, study numbers and lengths for the reading and four Apply parts, flags and
 * lengths for two Living parts, and several int Line values. All properties are plain
 * auto-properties under short keys, with no notifications or validation.
 */
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class MidweekMeetingDataStructure
    {
        [JsonProperty(PropertyName = "a")]
        public string FileName { get; set; } = "";

        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so a Date that was never set reads as that
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "b")]
        public DateTime Date { get; set; } = new DateTime();

        [JsonProperty(PropertyName = "c")]
        public int BibleReadingStudyNumber { get; set; } = 0;

        [JsonProperty(PropertyName = "d")]
        public int BibleReadingLength { get; set; } = 0;

        /// <summary>
        /// The four ApplyNType properties have no initializer, so they start at the enum value 0.
        /// </summary>
        [JsonProperty(PropertyName = "e")]
        public UI_Objects.Enums.SchoolPartTypes Apply1Type { get; set; }

        /// <summary>
        /// The explicit = 0 and = false initializers here and below equal the type defaults and
        /// change nothing at runtime.
        /// </summary>
        [JsonProperty(PropertyName = "f")]
        public int Apply1Length { get; set; } = 0;

        [JsonProperty(PropertyName = "g")]
        public int Apply1StudyNumber { get; set; } = 0;

        [JsonProperty(PropertyName = "h")]
        public UI_Objects.Enums.SchoolPartTypes Apply2Type { get; set; }

        [JsonProperty(PropertyName = "i")]
        public int Apply2Length { get; set; } = 0;

        [JsonProperty(PropertyName = "j")]
        public int Apply2StudyNumber { get; set; } = 0;

        [JsonProperty(PropertyName = "k")]
        public UI_Objects.Enums.SchoolPartTypes Apply3Type { get; set; }

        [JsonProperty(PropertyName = "l")]
        public int Apply3Length { get; set; } = 0;

        [JsonProperty(PropertyName = "m")]
        public int Apply3StudyNumber { get; set; } = 0;

        [JsonProperty(PropertyName = "n")]
        public UI_Objects.Enums.SchoolPartTypes Apply4Type { get; set; }

        [JsonProperty(PropertyName = "o")]
        public int Apply4Length { get; set; } = 0;

        [JsonProperty(PropertyName = "p")]
        public int Apply4StudyNumber { get; set; } = 0;

        [JsonProperty(PropertyName = "q")]
        public bool Living1ElderOnly { get; set; } = false;

        [JsonProperty(PropertyName = "r")]
        public bool Living1LocalNeeds { get; set; } = false;

        [JsonProperty(PropertyName = "s")]
        public bool Living2ElderOnly { get; set; } = false;

        [JsonProperty(PropertyName = "t")]
        public bool Living2LocalNeeds { get; set; } = false;

        [JsonProperty(PropertyName = "u")]
        public int Living1Length { get; set; } = 0;

        [JsonProperty(PropertyName = "v")]
        public int Living2Length { get; set; } = 0;

        [JsonProperty(PropertyName = "w")]
        public int SpiritualGemsLine { get; set; } = 0;

        [JsonProperty(PropertyName = "x")]
        public int BibleReadingLine { get; set; } = 0;

        [JsonProperty(PropertyName = "y")]
        public int ApplyLine { get; set; } = 0;

        [JsonProperty(PropertyName = "z")]
        public int LivingAsChristiansLine { get; set; } = 0;

        /// <summary>
        /// Keys continue past z with ab and ac, then aa for CBSLine. JSON matching is by key name,
        /// so declaration order does not matter, but each key must stay unique.
        /// </summary>
        [JsonProperty(PropertyName = "ab")]
        public int Living1Line { get; set; } = 0;

        [JsonProperty(PropertyName = "ac")]
        public int Living2Line { get; set; } = 0;

        [JsonProperty(PropertyName = "aa")]
        public int CBSLine { get; set; } = 0;
    }
}
