/*
 * Defines flat row classes whose members are already-formatted strings plus a date and a HasEvent
 * flag, intended for display. None of them notify changes, so a row is filled in completely before
 * being shown. Repeated slots are numbered properties instead of collections: forty speaker slots,
 * four cleaning types with two names each, eight duties with two or four names each. The display
 * properties on the cleaning and duty rows are computed on every read by joining the name fields,
 * so they always reflect the current names.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System;

namespace JW_Scheduler.Models
{
    /// <summary>
    /// One row of the public-talk schedule, with up to forty text/status pairs that share a slot
    /// number.
    /// </summary>
    public class DisplayAwayPublicTalkSchedule
    {
        /// <summary>
        /// Strings start as "" so bindings see empty text rather than null unless null is assigned
        /// explicitly.
        /// </summary>
        public string Month { get; set; } = "";
        public DateTime Date { get; set; }
        public bool HasEvent { get; set; }
        public string Speaker1AssignmentText { get; set; } = "";
        /// <summary>
        /// Each status property has no initializer, so it holds the enum's zero value until the row
        /// is filled.
        /// </summary>
        public PublicSpeakerRequestStatus  Speaker1AssignmentStatus { get; set; }
        public string Speaker2AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker2AssignmentStatus { get; set; }
        public string Speaker3AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker3AssignmentStatus { get; set; }
        public string Speaker4AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker4AssignmentStatus { get; set; }
        public string Speaker5AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker5AssignmentStatus { get; set; }
        public string Speaker6AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker6AssignmentStatus { get; set; }
        public string Speaker7AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker7AssignmentStatus { get; set; }
        public string Speaker8AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker8AssignmentStatus { get; set; }
        public string Speaker9AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker9AssignmentStatus { get; set; }
        public string Speaker10AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker10AssignmentStatus { get; set; }
        public string Speaker11AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker11AssignmentStatus { get; set; }
        public string Speaker12AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker12AssignmentStatus { get; set; }
        public string Speaker13AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker13AssignmentStatus { get; set; }
        public string Speaker14AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker14AssignmentStatus { get; set; }
        public string Speaker15AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker15AssignmentStatus { get; set; }
        public string Speaker16AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker16AssignmentStatus { get; set; }
        public string Speaker17AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker17AssignmentStatus { get; set; }
        public string Speaker18AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker18AssignmentStatus { get; set; }
        public string Speaker19AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker19AssignmentStatus { get; set; }
        public string Speaker20AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker20AssignmentStatus { get; set; }
        public string Speaker21AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker21AssignmentStatus { get; set; }
        public string Speaker22AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker22AssignmentStatus { get; set; }
        public string Speaker23AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker23AssignmentStatus { get; set; }
        public string Speaker24AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker24AssignmentStatus { get; set; }
        public string Speaker25AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker25AssignmentStatus { get; set; }
        public string Speaker26AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker26AssignmentStatus { get; set; }
        public string Speaker27AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker27AssignmentStatus { get; set; }
        public string Speaker28AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker28AssignmentStatus { get; set; }
        public string Speaker29AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker29AssignmentStatus { get; set; }
        public string Speaker30AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker30AssignmentStatus { get; set; }
        public string Speaker31AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker31AssignmentStatus { get; set; }
        public string Speaker32AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker32AssignmentStatus { get; set; }
        public string Speaker33AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker33AssignmentStatus { get; set; }
        public string Speaker34AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker34AssignmentStatus { get; set; }
        public string Speaker35AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker35AssignmentStatus { get; set; }
        public string Speaker36AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker36AssignmentStatus { get; set; }
        public string Speaker37AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker37AssignmentStatus { get; set; }
        public string Speaker38AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker38AssignmentStatus { get; set; }
        public string Speaker39AssignmentText { get; set; } = "";
        public PublicSpeakerRequestStatus Speaker39AssignmentStatus { get; set; }
        public string Speaker40AssignmentText { get; set; } = "";
        /// <summary>
        /// Slot 40 is the last pair, so a row cannot hold more than forty speaker assignments.
        /// </summary>
        public PublicSpeakerRequestStatus Speaker40AssignmentStatus { get; set; }
    }

    /// <summary>
    /// Forty name strings numbered like the SpeakerN pairs above, each defaulting to "".
    /// </summary>
    public class DisplayAwaySpeakers 
    {
        public string Speaker1 { get; set; } = "";
        public string Speaker2 { get; set; } = "";
        public string Speaker3 { get; set; } = "";
        public string Speaker4 { get; set; } = "";
        public string Speaker5 { get; set; } = "";
        public string Speaker6 { get; set; } = "";
        public string Speaker7 { get; set; } = "";
        public string Speaker8 { get; set; } = "";
        public string Speaker9 { get; set; } = "";
        public string Speaker10 { get; set; } = "";
        public string Speaker11 { get; set; } = "";
        public string Speaker12 { get; set; } = "";
        public string Speaker13 { get; set; } = "";
        public string Speaker14 { get; set; } = "";
        public string Speaker15 { get; set; } = "";
        public string Speaker16 { get; set; } = "";
        public string Speaker17 { get; set; } = "";
        public string Speaker18 { get; set; } = "";
        public string Speaker19 { get; set; } = "";
        public string Speaker20 { get; set; } = "";
        public string Speaker21 { get; set; } = "";
        public string Speaker22 { get; set; } = "";
        public string Speaker23 { get; set; } = "";
        public string Speaker24 { get; set; } = "";
        public string Speaker25 { get; set; } = "";
        public string Speaker26 { get; set; } = "";
        public string Speaker27 { get; set; } = "";
        public string Speaker28 { get; set; } = "";
        public string Speaker29 { get; set; } = "";
        public string Speaker30 { get; set; } = "";
        public string Speaker31 { get; set; } = "";
        public string Speaker32 { get; set; } = "";
        public string Speaker33 { get; set; } = "";
        public string Speaker34 { get; set; } = "";
        public string Speaker35 { get; set; } = "";
        public string Speaker36 { get; set; } = "";
        public string Speaker37 { get; set; } = "";
        public string Speaker38 { get; set; } = "";
        public string Speaker39 { get; set; } = "";
        public string Speaker40 { get; set; } = "";
    }

    /// <summary>
    /// One cleaning row with four cleaning types, each holding up to two names and a joined display
    /// value.
    /// </summary>
    public class DisplayCleaning
    {
        public string DisplayDate { get; set; } = "";
        public DateTime Date { get; set; }
        public bool HasEvent { get; set; }
        public string CleaningType1U1 { get; set; } = "";
        public string CleaningType1U2 { get; set; } = "";
        /// <summary>
        /// The check is an exact comparison with "". For "A" and "B" it gives "A &amp; B", and for
        /// "A" and "" it gives "A". A null second name is not equal to "", so the result is "A
        /// &amp; ". An empty first name with "B" gives " &amp; B".
        /// </summary>
        public string CleaningType1Display => CleaningType1U2 == "" ? CleaningType1U1 : CleaningType1U1 + " & " + CleaningType1U2;

        public string CleaningType2U1 { get; set; } = "";
        public string CleaningType2U2 { get; set; } = "";
        public string CleaningType2Display => CleaningType2U2 == "" ? CleaningType2U1 : CleaningType2U1 + " & " + CleaningType2U2;

        public string CleaningType3U1 { get; set; } = "";
        public string CleaningType3U2 { get; set; } = "";
        public string CleaningType3Display => CleaningType3U2 == "" ? CleaningType3U1 : CleaningType3U1 + " & " + CleaningType3U2;

        public string CleaningType4U1 { get; set; } = "";
        public string CleaningType4U2 { get; set; } = "";
        public string CleaningType4Display => CleaningType4U2 == "" ? CleaningType4U1 : CleaningType4U1 + " & " + CleaningType4U2;
    }

    /// <summary>
    /// One duty row. Duties 4 and 8 take four names and the others take two.
    /// </summary>
    public class DisplayDuties
    {
        public string DisplayDate { get; set; } = "";
        public DateTime Date { get; set; }
        public bool HasEvent { get; set; }
        public string Duty1P1 { get; set; } = "";
        public string Duty1P2 { get; set; } = "";
        /// <summary>
        /// The second name is appended on a new line only if it is not null, empty or whitespace,
        /// so "A" with " " gives "A". TrimEnd strips any trailing CR or LF characters, such as a
        /// line break typed at the end of a name. A leading line break is not removed, so "" with
        /// "B" starts with a newline.
        /// </summary>
        public string Duty1Display => (Duty1P1 + (string.IsNullOrWhiteSpace(Duty1P2) ? "" : Environment.NewLine + Duty1P2)).TrimEnd('\r', '\n');

        public string Duty2P1 { get; set; } = "";
        public string Duty2P2 { get; set; } = "";
        public string Duty2Display => (Duty2P1 + (string.IsNullOrWhiteSpace(Duty2P2) ? "" : Environment.NewLine + Duty2P2)).TrimEnd('\r', '\n');

        public string Duty3P1 { get; set; } = "";
        public string Duty3P2 { get; set; } = "";
        public string Duty3Display => (Duty3P1 + (string.IsNullOrWhiteSpace(Duty3P2) ? "" : Environment.NewLine + Duty3P2)).TrimEnd('\r', '\n');

        public string Duty4P1 { get; set; } = "";
        public string Duty4P2 { get; set; } = "";
        public string Duty4P3 { get; set; } = "";
        public string Duty4P4 { get; set; } = "";
        /// <summary>
        /// Each of the last three names is skipped independently when blank. "A", "", "C" and ""
        /// give "A", then a newline, then "C", with no blank line between them.
        /// </summary>
        public string Duty4Display => (Duty4P1 + (string.IsNullOrWhiteSpace(Duty4P2) ? "" : Environment.NewLine + Duty4P2) +
            (string.IsNullOrWhiteSpace(Duty4P3) ? "" : Environment.NewLine + Duty4P3) + (string.IsNullOrWhiteSpace(Duty4P4) ? "" : Environment.NewLine + Duty4P4)).TrimEnd('\r', '\n');

        public string Duty5P1 { get; set; } = "";
        public string Duty5P2 { get; set; } = "";
        public string Duty5Display => (Duty5P1 + (string.IsNullOrWhiteSpace(Duty5P2) ? "" : Environment.NewLine + Duty5P2)).TrimEnd('\r', '\n');

        public string Duty6P1 { get; set; } = "";
        public string Duty6P2 { get; set; } = "";
        public string Duty6Display => (Duty6P1 + (string.IsNullOrWhiteSpace(Duty6P2) ? "" : Environment.NewLine + Duty6P2)).TrimEnd('\r', '\n');

        public string Duty7P1 { get; set; } = "";
        public string Duty7P2 { get; set; } = "";
        public string Duty7Display => (Duty7P1 + (string.IsNullOrWhiteSpace(Duty7P2) ? "" : Environment.NewLine + Duty7P2)).TrimEnd('\r', '\n');

        public string Duty8P1 { get; set; } = "";
        public string Duty8P2 { get; set; } = "";
        public string Duty8P3 { get; set; } = "";
        public string Duty8P4 { get; set; } = "";
        /// <summary>
        /// Same composition as Duty4Display, applied to the four Duty8 names.
        /// </summary>
        public string Duty8Display => (Duty8P1 + (string.IsNullOrWhiteSpace(Duty8P2) ? "" : Environment.NewLine + Duty8P2) +
            (string.IsNullOrWhiteSpace(Duty8P3) ? "" : Environment.NewLine + Duty8P3) + (string.IsNullOrWhiteSpace(Duty8P4) ? "" : Environment.NewLine + Duty8P4)).TrimEnd('\r', '\n');
    }

    /// <summary>
    /// One weekend-meeting row. Unlike the other rows, its strings have no initializers, so they
    /// stay null until assigned.
    /// </summary>
    public class DisplayWeekendSchedule
    {
        public DateTime Date { get; set; }
        public string PublicSpeaker { get; set; }
        public string PublicSpeakerContactDetails { get; set; }
        public string Congregation { get; set; }
        public string PublicTalk { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// HasNotes is stored rather than computed from Notes, so whoever fills the row must keep
        /// the two consistent.
        /// </summary>
        public bool HasNotes { get; set; }
        /// <summary>
        /// Song is nullable, so a row without a song number holds null rather than 0.
        /// </summary>
        public int? Song { get; set; }
        public bool SpeakerConfirmed { get; set; }
        /// <summary>
        /// Status and the separate SpeakerConfirmed flag are independent properties; nothing here
        /// derives one from the other.
        /// </summary>
        public PublicSpeakerRequestStatus Status { get; set; }
        public string Chairman { get; set; }
        public string WatchtowerReader { get; set; }
        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public string Hospitality { get; set; }
        public bool HasEvent { get; set; }
    }
}
