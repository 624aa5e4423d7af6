/*
 * Holds one congregation row as plain strings, each defaulting to empty, with no notifications.
 * Meeting day and time stay unparsed text here, unlike the DayOfWeek and DateTime fields of
 * PublicSpeakerCongregation, and Circuit is a single string rather than an ID and a name.
 */
namespace JW_Scheduler.Models
{
    internal class PublicSpeakerCongregationCSV
    {
        #region Properties

        //Used to import a list of congregations from the Public Speaker CSV file.

        public string Name { get; set; } = "";
        public string Circuit { get; set; } = "";
        public string KingdomHallAddress { get; set; } = "";
        public string WeekendMeetingDay { get; set; } = "";
        public string WeekendMeetingTime { get; set; } = "";
        public string COBEName { get; set; } = "";
        public string COBEPhone { get; set; } = "";
        public string COBEEmail { get; set; } = "";
        public string PTCName { get; set; } = "";
        public string PTCPhone { get; set; } = "";
        public string PTCEmail { get; set; } = "";
        public string Notes { get; set; } = "";

        #endregion
    }
}
