/*
 * Flat holder for one speaker row, all text except two ints, with no notifications or JSON
 * attributes. Its defaults let a missing column leave an empty string, Privilege "E",
 * AwayFrequencyType 0 and AwayFrequencyPeriod 4.
 */
namespace JW_Scheduler.Models
{
    internal class PublicSpeakerCSV
    {
        #region Properties

        //Used to import a list of speakers from the Public Speaker CSV file.
        
        public string Congregation { get; set; } = "";
        public string FirstName { get; set; } = "";
        public string LastName { get; set; } = "";
        public string PhoneHome { get; set; } = "";
        public string PhoneCell { get; set; } = "";
        public string Email { get; set; } = "";
        public string Privilege { get; set; } = "E";
        public string PublicTalksCanGive { get; set; } = "";
        public int AwayFrequencyType { get; set; } = 0;
        public int AwayFrequencyPeriod { get; set; } = 4;
        public string PublicNotes { get; set; } = "";
        public string LocalNotes { get; set; } = "";


        #endregion
    }
}
