/*
 * Builds a chairman's outline for midweek meetings by filling a Word template with <TAG>
 * placeholders, using Spire.Doc. SaveSchedule walks the selected weeks in date order and fills one
 * template copy per meeting with labels, meeting content, estimated times and assigned names. It
 * removes table rows for parts that don't happen, then deletes any tags still left. It either
 * saves all pages as one file or saves one file per chairman. The LanguageGroup field is set by
 * SaveSchedule and read by the three helper methods, so they only give correct results during that
 * call.
 */
using Spire.Doc;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using Spire.Doc.Interface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// Writes one report per call to SaveSchedule. Between calls, the document and the language
    /// group in its fields are replaced.
    /// </summary>
    class ChairmanOutlinePrinter
    {
        /// <summary>
        /// Source of meetings, schedules, assignments, persons, settings and the progress value
        /// that SaveSchedule updates.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        //Create word document from template (a word document with <PLACEHOLDERS>)
        private Document templateDocument;

        //We need this object in other methods
        private OtherGroup LanguageGroup;


        /// <summary>
        /// Only stores the data object; no template is loaded until SaveSchedule runs.
        /// </summary>
        public ChairmanOutlinePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns Success = false when no page was produced or on any error. PersonIDsAssigned
        /// lists "congregationID-personID" for each week's chairman and is returned in every case.
        /// When sendIndividually is true, outputFile is ignored and each page is saved under the
        /// attachments folder instead.
        /// </summary>
        public (bool Success, List<string> PersonIDsAssigned) SaveSchedule(OtherGroup selectedLanguageGroup, List<Week> weeks, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Filled only from the chairman assignment of each week that gets a page, so a
            // chairman of several weeks appears once per week.
            var PersonIDsAssigned = new List<string>();

            //Determine the group being used
            LanguageGroup = selectedLanguageGroup ?? JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

            //Determine the program UI being used
            ProgramUI reportUI = JWSchedulerDataObject.CongregationLanguageUI;
            // The congregation's UI texts and meetings are the defaults; a group with a positive
            // ID switches both to its own below.
            var congregationCultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;

            //Get the meetings
            var meetings = JWSchedulerDataObject.MeetingsCongregationLanguage;

            // Only a positive ID counts as a language group here; zero or negative IDs keep the
            // congregation's language and meetings.
            if (LanguageGroup.ID > 0)
            {
                reportUI = LanguageGroup.LanguageUI;
                var groupLanguageCultureInfo = LanguageGroup.LanguageCultureInfo;

                meetings = LanguageGroup.LanguageMidweekMeetings;
            }

            //Determine progress bar value for each scheduled saved
            JWSchedulerDataObject.CurrentProgress = 0;
            // Each selected week that is processed adds this share, e.g. 4 weeks give 25 per week.
            // The divisor counts every week passed in, selected or not.
            double IncreaseProgress = 100.00 / weeks.Count;

            //Cancel save if there are no meetings on any of the given weeks
            if (!meetings.Any(x => weeks.Any(y => y.Date == x.Date))) return (false, PersonIDsAssigned);

            //try saving the file, catch IOException if it already exists or is locked
            try
            {
                // Counts the pages written into the current document and is also used as the
                // section index for that page's table. It is reset to 0 whenever a fresh document
                // is loaded.
                int templateN = 0;

                // Sorting by date keeps the pages of a combined document in calendar order.
                foreach (var week in weeks.Where(x => x.IsSelected).OrderBy(x => x.Date).ToList())
                {
                    // Progress advances before the meeting lookup, so weeks without a meeting
                    // still move the bar.
                    JWSchedulerDataObject.CurrentProgress += IncreaseProgress;

                    //find the meeting of this week
                    var meeting = meetings.FirstOrDefault(x => x.Date == week.Date);

                    // A week with no meeting produces no page and leaves templateN unchanged.
                    if (meeting != null)
                    {
                        //fill in placeholders

                        //--header
                        var thisCongregationEvent = JWSchedulerDataObject.GetEventThisMidweek(meeting.Date, LanguageGroup.ID);
                        // Starting value for the printed date; the event checks below may replace
                        // it.
                        var meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(meeting.Date, JWSchedulerDataObject); //default meeting date time
                        // Weeks with an assembly, memorial or no-meeting event are skipped
                        // entirely, so they get no page and no chairman entry.
                        if (thisCongregationEvent == null || (thisCongregationEvent != null && thisCongregationEvent.Type != EventTypes.Assembly && thisCongregationEvent.Type != EventTypes.Memorial && thisCongregationEvent.Type != EventTypes.NoMeeting))
                        {
                            if (thisCongregationEvent != null)
                            {
                                if (thisCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                                {
                                    // During a circuit overseer visit, the date is one day after
                                    // the week's date, e.g. a week dated the 6th prints the 7th.
                                    meetingDate = meeting.Date.AddDays(1); //CBS  date time
                                }
                                else if (thisCongregationEvent.Type == EventTypes.MeetingDayChange)
                                {
                                    // A day-change event without a start date keeps the default
                                    // date.
                                    if (thisCongregationEvent.StartDate.HasValue)
                                        meetingDate = thisCongregationEvent.StartDate.Value; //Meeting date changed date time
                                }
                            }
                            else
                            {
                                // Only applies when there is no event. Every group ID except -2,
                                // including the congregation's own ID, takes its date and time
                                // from the group's own midweek setting.
                                if (LanguageGroup.ID != -2) //regular language group
                                {
                                    meetingDate = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(meeting.Date, LanguageGroup); //language group date time
                                }
                            }

                            // The first page, or every page in individual mode, starts from a
                            // fresh copy of the template. Later pages are appended to the open
                            // document.
                            if (templateN == 0 || sendIndividually)
                            {
                                templateDocument = new Document();
                                templateDocument.LoadFromFile(templateFilePath);

                                // Resetting to 0 makes the table lookup below address the only
                                // section of the freshly loaded document.
                                templateN = 0;
                            }
                            else
                            {
                                // Replace works on the whole document, but the earlier pages have
                                // no tags left after the cleanup at the end of each week. So only
                                // this appended copy's placeholders are filled.
                                templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            }

                            // Section labels come from the chosen language's UI texts, so a
                            // language group's page is labelled in that group's language.
                            templateDocument.Replace("<REPORT_NAME>", reportUI.ChairmanOutline, true, true);

                            // A language group prints its own name; the congregation prints the
                            // congregation name.
                            if (LanguageGroup.ID > 0)
                            {
                                templateDocument.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
                            }
                            else
                            {
                                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                            }

                            // Stamps the report with the localized "printed by" text, the program
                            // name and today's date in the short date format from settings.
                            templateDocument.Replace("<PRINTED_DATE>", $"{reportUI.PrintedBy} PRILARIX Scheduler {DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)}", true, true);

                            templateDocument.Replace("<TIME>", reportUI.Time, true, true);
                            templateDocument.Replace("<CHAIRMAN>", reportUI.Chairman, true, true);
                            templateDocument.Replace("<SONG>", reportUI.Song, true, true);
                            templateDocument.Replace("<PRAYER>", reportUI.Prayer, true, true);
                            templateDocument.Replace("<OPENING_COMMENTS>", reportUI.OpeningComments, true, true);
                            templateDocument.Replace("<TREASURES_FROM_GODS_WORD>", reportUI.TreasuresFromGodsWord, true, true);
                            templateDocument.Replace("<APPLY_YOURSELF_TO_THE_FIELD_MINISTRY>", reportUI.ApplyYourselfToTheFieldMinistry, true, true);
                            templateDocument.Replace("<LIVING_AS_CHRISTIANS>", reportUI.LivingAsChristians, true, true);

                            //if cbs then leave out person names
                            if (thisCongregationEvent != null && thisCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                            {
                                // These replacements run before the general ones further down.
                                // Once <CONCLUDING_COMMENTS>, <TN> and <SONG3> are blanked or
                                // filled here, the later replacements of those tags find nothing
                                // in this copy. <CONDUCTOR> and <READER> are not filled during a
                                // visit and are removed by the final cleanup.
                                templateDocument.Replace("<CBS_THEME>", $"{reportUI.CircuitOverseer}: {thisCongregationEvent.MidweekServiceTalkTheme}{Environment.NewLine}({reportUI.CircuitOverseerNote})", true, true);
                                templateDocument.Replace("<CONCLUDING_COMMENTS>", "", true, true);
                                templateDocument.Replace("<TN>", "", true, true);
                                templateDocument.Replace("<SONG3>", $"{reportUI.Song} {thisCongregationEvent.MidweekClosingSong}", true, true);
                            }
                            else
                            {
                                // On a regular week, the conductor and reader tags become labels
                                // only; the names go into <CBS_MEM> and <CBS_READER_MEM> further
                                // down.
                                templateDocument.Replace("<CBS_THEME>", meeting.CBSThemeLong, true, true);
                                templateDocument.Replace("<CONDUCTOR>", $"{reportUI.Conductor}: ", true, true);
                                templateDocument.Replace("<READER>", $"{reportUI.Reader}: ", true, true);
                            }

                            // Only has an effect on weeks without a circuit overseer visit,
                            // because a visit has already removed this tag.
                            templateDocument.Replace("<CONCLUDING_COMMENTS>", reportUI.Review, true, true);
                            templateDocument.Replace("<ANNOUNCEMENTS/LETTERS>", reportUI.AnnouncementsLetters, true, true);
                            templateDocument.Replace("<NEXT_WEEK>", reportUI.NextWeek, true, true);

                            //--header

                            //OPENING COMMENTS

                            //--scriptures talk
                            templateDocument.Replace("<SCRIPTURES>", meeting.DiggingTalkTheme, true, true); //scripture citation

                            //--main info box
                            templateDocument.Replace("<DATE>", meetingDate.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true); //date of meeting

                            //--SONG 1
                            templateDocument.Replace("<SONG1>", meeting.Song1.ToString(), true, true);

                            //TREASURES FROM GODS WORD
                            //--your treasures talk
                            templateDocument.Replace("<TREASURES_THEME>", meeting.TreasuresTalkTheme, true, true);
                            //--spiritual gems
                            templateDocument.Replace("<DIGGING_FOR_SPIRITUAL_GEMS>", meeting.DiggingTalkText, true, true);
                            //--bible reading
                            templateDocument.Replace("<BR_THEME>", meeting.BibleReadingThemeLong, true, true);

                            //APPLY YOURSELF TO THE FIELD MINISTRY
                            //--APPLY 1
                            templateDocument.Replace("<AP1_THEME>", meeting.Apply1ThemeLong, true, true);
                            //--APPLY 2
                            templateDocument.Replace("<AP2_THEME>", meeting.Apply2ThemeLong, true, true);
                            //--APPLY 3
                            templateDocument.Replace("<AP3_THEME>", meeting.Apply3ThemeLong, true, true);
                            //--APPLY 4
                            if (meeting.Apply4Type != SchoolPartTypes.NonSchool)
                                templateDocument.Replace("<AP4_THEME>", meeting.Apply4ThemeLong, true, true);

                            //--SONG 2
                            templateDocument.Replace("<SONG2>", meeting.Song2.ToString(), true, true);

                            //LIVING AS CHRISTIANS
                            //--living part 1
                            string LP1_Theme = "";
                            // When no schedule matches this date and group, the living parts keep
                            // empty themes and zero lengths. Their times then collapse onto TK and
                            // their rows are handled below.
                            string LP2_Theme = "";
                            int LP1_Length = 0;
                            int LP2_Length = 0;
                            // Matches on the date part only, so the time of day stored on either
                            // side does not matter.
                            var CLMSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == meeting.Date.Date && x.LanguageGroupID == LanguageGroup.ID);
                            if (CLMSchedule != null)
                            {
                                LP1_Length = CLMSchedule.Living1Length;
                                LP1_Theme = CLMSchedule.Living1Theme;
                                LP2_Length = CLMSchedule.Living2Length;
                                LP2_Theme = CLMSchedule.Living2Theme;
                            }

                            //--SONG 3
                            templateDocument.Replace("<SONG3>", meeting.Song3.ToString(), true, true);

                            //SUMMARY
                            //--summary table
                            //Estimated Times
                            DateTime TA_Time = JWSchedulerDataObject.Congregation.MidweekMeetingTime;
                            // Estimated start times are fixed offsets from the congregation's
                            // meeting time, except TF to TI and TL to TM, which add part lengths.
                            // Example with 19:00, Bible reading 4, Apply1 3, Apply2 5, Apply3 4:
                            // TF = 19:31, TG = 19:35, TH = 19:41, TI = 19:46.
                            DateTime TB_Time = TA_Time.AddMinutes(5);
                            DateTime TC_Time = TA_Time.AddMinutes(6);
                            DateTime TD_Time = TA_Time.AddMinutes(16);
                            DateTime TE_Time = TA_Time.AddMinutes(26);
                            // Built from the meeting time directly, which equals TA plus 26
                            // minutes, plus the reading length, plus one minute.
                            DateTime TF_Time = JWSchedulerDataObject.Congregation.MidweekMeetingTime.AddMinutes(26 + meeting.BibleReadingLength + 1);
                            DateTime TG_Time = TF_Time.AddMinutes(meeting.Apply1Length + 1);
                            DateTime TH_Time = TG_Time.AddMinutes(meeting.Apply2Length + 1);
                            DateTime TI_Time = TH_Time.AddMinutes(meeting.Apply3Length + 1);
                            DateTime TJ_Time = TA_Time.AddMinutes(47);
                            DateTime TK_Time = TA_Time.AddMinutes(52);
                            // Living parts start at TK (start + 52). With LP1 of 15 and LP2 of 10
                            // minutes at 19:00, TL = 20:07 and TM = 20:17.
                            DateTime TL_Time = TK_Time.AddMinutes(LP1_Length);
                            DateTime TM_Time = TK_Time.AddMinutes(LP1_Length + LP2_Length);
                            DateTime TN_Time = TA_Time.AddMinutes(97);
                            DateTime TO_Time = TA_Time.AddMinutes(100);

                            templateDocument.Replace("<TA>", TA_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TB>", TB_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TC>", TC_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TD>", TD_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TE>", TE_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TF>", TF_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TG>", TG_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TH>", TH_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TI>", TI_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TJ>", TJ_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TK>", TK_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            // <TL> is filled only when a second living part exists; otherwise its
                            // row is removed below and any leftover tag is cleaned up.
                            if (LP2_Length > 0)
                                templateDocument.Replace("<TL>", TL_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TM>", TM_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TN>", TN_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            templateDocument.Replace("<TO>", TO_Time.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                            //--leave living1 theme
                            var thisTable = templateDocument.Sections[templateN].Tables[1] as Table;
                            // A non-empty theme gets its length appended, e.g. a 15-minute part
                            // becomes "theme (15 <minutes label>)". An empty theme stays empty.
                            if (LP1_Theme != "")
                                LP1_Theme = $"{LP1_Theme} ({LP1_Length} {reportUI.Minutes})";
                            templateDocument.Replace("<LP1_THEME>", LP1_Theme, true, true);
                            //--leave living2 theme or row
                            if (LP2_Theme != "")
                            {
                                LP2_Theme = $"{LP2_Theme} ({LP2_Length} {reportUI.Minutes})";

                                templateDocument.Replace("<LP2_THEME>", LP2_Theme, true, true);
                            }
                            else
                            {
                                // All row removals act on the second table of this week's section
                                // and go from the highest index down (19, 14, 13, then 7 below).
                                // That way each removal leaves the lower indices pointing at the
                                // same rows; changing the order would delete the wrong rows.
                                thisTable.Rows.RemoveAt(19);
                            }
                            //--leave apply4 row
                            if (meeting.Apply4Type == SchoolPartTypes.NonSchool)
                                thisTable.Rows.RemoveAt(14);
                            //--leave apply3 row
                            if (meeting.Apply3Type == SchoolPartTypes.NonSchool)
                                thisTable.Rows.RemoveAt(13);

                            //APPLY YOURSELF TO THE FIELD MINISTRY
                            if (GetNumberOfSchools(meeting.Date) > 1)
                            {
                                // Only the main congregation can have more than one school,
                                // because GetNumberOfSchools returns 1 for language groups. The
                                // text lists the first auxiliary counselor, who is assigned as
                                // school 2's counselor.
                                templateDocument.Replace("<DISMISS_AUXILIARY_CLASSES>", reportUI.ReminderDismissAuxiliaryClasses, true, true);
                                var textAux = $"{reportUI.Auxiliary1Short}: {GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, 2)}";

                                // With no schedule, CLMSchedule?. yields null, which matches no
                                // group ID, so the attendance line is left out.
                                var attendanceGroup = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == CLMSchedule?.School1AttendanceGroupID);
                                if (attendanceGroup != null)
                                    textAux = $"{textAux}{Environment.NewLine}{reportUI.Attendance}: {attendanceGroup.Name}";

                                // A third school adds the second auxiliary counselor and that
                                // school's attendance group on further lines.
                                if (GetNumberOfSchools(meeting.Date) > 2)
                                {
                                    textAux = $"{textAux}{Environment.NewLine}{reportUI.Auxiliary2Short}: {GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, 3)}";
                                    attendanceGroup = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == CLMSchedule?.School2AttendanceGroupID);
                                    if (attendanceGroup != null)
                                        textAux = $"{textAux}{Environment.NewLine}{reportUI.Attendance}: {attendanceGroup.Name}";
                                }

                                templateDocument.Replace("<AUX_TEXT>", textAux, true, true);
                            }
                            else
                            {
                                // With a single school the auxiliary row is removed. The
                                // higher-index removals above have already happened, so index 7
                                // still points at that row.
                                thisTable.Rows.RemoveAt(7);
                            }

                            //assignments
                            //--chairman
                            Person CurrentPerson = null;
                            // Kept in CurrentPerson so that individual mode can name the file
                            // after the chairman. A chairman who is missing from the persons list
                            // is not added to the returned IDs.
                            var CLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == meeting.Date.Date && x.PartType == PartTypes.Chairman && x.School == 1 && x.LanguageGroupID == LanguageGroup.ID);
                            if (CLMAssignment != null)
                            {
                                CurrentPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == CLMAssignment.PersonID);
                                if (CurrentPerson != null)
                                    PersonIDsAssigned.Add(JWSchedulerDataObject.Congregation.ID + "-" + CurrentPerson.PersonID.ToString());
                            }

                            // Each name is found by date, part, school and the current language
                            // group. A missing assignment yields an empty string, which leaves the
                            // name space blank.
                            templateDocument.Replace("<CHAIRMAN_MEM>", GetPersonName(meeting.Date, PartTypes.Chairman, 1), true, true);
                            templateDocument.Replace("<OP_MEM>", GetPersonName(meeting.Date, PartTypes.OpeningPrayer, 1), true, true);
                            templateDocument.Replace("<TREASURES_MEM>", GetPersonName(meeting.Date, PartTypes.TreasuresTalk, 1), true, true);
                            templateDocument.Replace("<DIGGING_MEM>", GetPersonName(meeting.Date, PartTypes.Gems, 1), true, true);
                            templateDocument.Replace("<BR_MEM>", GetPersonName(meeting.Date, PartTypes.BibleReading, 1), true, true);
                            // A video part shows the chairman's name. A student with an assistant
                            // gives "student & assistant", and a student alone gives just the
                            // student. With no student the tag stays and is removed by the
                            // cleanup.
                            if (GetSchoolPartType(meeting.Date, PartTypes.Apply1, 1) == SchoolPartTypes.Video)
                                templateDocument.Replace("<AP1_MEMS>", GetPersonName(meeting.Date, PartTypes.Chairman, 1), true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply1, 1)) && !string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply1Assistant, 1)))
                                templateDocument.Replace("<AP1_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply1, 1)} & {GetPersonName(meeting.Date, PartTypes.Apply1Assistant, 1)}", true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply1, 1)) && string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply1Assistant, 1)))
                                templateDocument.Replace("<AP1_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply1, 1)}", true, true);

                            // Same rule as the first apply part, for the second.
                            if (GetSchoolPartType(meeting.Date, PartTypes.Apply2, 1) == SchoolPartTypes.Video)
                                templateDocument.Replace("<AP2_MEMS>", GetPersonName(meeting.Date, PartTypes.Chairman, 1), true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply2, 1)) && !string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply2Assistant, 1)))
                                templateDocument.Replace("<AP2_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply2, 1)} & {GetPersonName(meeting.Date, PartTypes.Apply2Assistant, 1)}", true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply2, 1)) && string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply2Assistant, 1)))
                                templateDocument.Replace("<AP2_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply2, 1)}", true, true);

                            // Same rule for the third apply part; if its type is NonSchool its row
                            // was already removed.
                            if (GetSchoolPartType(meeting.Date, PartTypes.Apply3, 1) == SchoolPartTypes.Video)
                                templateDocument.Replace("<AP3_MEMS>", GetPersonName(meeting.Date, PartTypes.Chairman, 1), true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply3, 1)) && !string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply3Assistant, 1)))
                                templateDocument.Replace("<AP3_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply3, 1)} & {GetPersonName(meeting.Date, PartTypes.Apply3Assistant, 1)}", true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply3, 1)) && string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply3Assistant, 1)))
                                templateDocument.Replace("<AP3_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply3, 1)}", true, true);

                            // Same rule for the fourth apply part, whose row is removed when it is
                            // NonSchool.
                            if (GetSchoolPartType(meeting.Date, PartTypes.Apply4, 1) == SchoolPartTypes.Video)
                                templateDocument.Replace("<AP4_MEMS>", GetPersonName(meeting.Date, PartTypes.Chairman, 1), true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply4, 1)) && !string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply4Assistant, 1)))
                                templateDocument.Replace("<AP4_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply4, 1)} & {GetPersonName(meeting.Date, PartTypes.Apply4Assistant, 1)}", true, true);
                            else if (!string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply4, 1)) && string.IsNullOrEmpty(GetPersonName(meeting.Date, PartTypes.Apply4Assistant, 1)))
                                templateDocument.Replace("<AP4_MEMS>", $"{GetPersonName(meeting.Date, PartTypes.Apply4, 1)}", true, true);

                            // An unassigned living part leaves an empty name; when there is no
                            // second part, its row has already been removed.
                            templateDocument.Replace("<LP1_MEM>", GetPersonName(meeting.Date, PartTypes.Living1, 1), true, true);
                            templateDocument.Replace("<LP2_MEM>", GetPersonName(meeting.Date, PartTypes.Living2, 1), true, true);

                            // During a circuit overseer visit, the study line names the overseer
                            // stored on the congregation instead of any assigned conductor.
                            if (thisCongregationEvent != null && thisCongregationEvent.Type == EventTypes.CircuitOverseerVisit)
                                templateDocument.Replace("<CBS_MEM>", JWSchedulerDataObject.Congregation.CircuitOverseerName, true, true);
                            else
                                templateDocument.Replace("<CBS_MEM>", GetPersonName(meeting.Date, PartTypes.CBS, 1), true, true);

                            // No reader is printed during a visit; the unfilled tag is removed by
                            // the cleanup.
                            if (thisCongregationEvent == null || (thisCongregationEvent != null && thisCongregationEvent.Type != EventTypes.CircuitOverseerVisit))
                                templateDocument.Replace("<CBS_READER_MEM>", GetPersonName(meeting.Date, PartTypes.CBSReader, 1), true, true);

                            // Filled from the same group's assignments as the other names.
                            templateDocument.Replace("<CP_MEM>", GetPersonName(meeting.Date, PartTypes.ClosingPrayer, 1), true, true);

                            //auxiliary classroom reminder
                            var meetingNextWeek = meetings.FirstOrDefault(X => X.Date == meeting.Date.AddDays(7));
                            // Reminder of next week's student parts, found as the meeting exactly
                            // seven days later in the same list. Without one, <MAIN> and the
                            // next-week tags are simply cleaned away.
                            if (meetingNextWeek != null)
                            {
                                templateDocument.Replace($"<MAIN>", $"{reportUI.Main}:", true, true);
                                // One line per school of next week's meeting; language groups
                                // always get one.
                                for (int i = 1; i <= GetNumberOfSchools(meetingNextWeek.Date); i++)
                                {
                                    // Collects entries shaped "label: name | ", e.g. a reader and
                                    // a two-person part give "BR: reader | theme:
                                    // student/assistant | ".
                                    var personAssignments = "";

                                    if (GetPersonName(meetingNextWeek.Date, PartTypes.BibleReading, i) != "")
                                        personAssignments += $"{reportUI.BibleReadingShort}: {GetPersonName(meetingNextWeek.Date, PartTypes.BibleReading, i)} | ";

                                    // The assistant is checked first, so a part with an assistant
                                    // prints "student/assistant" even when the student name is
                                    // empty.
                                    if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply1Assistant, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply1Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply1, i)}/{GetPersonName(meetingNextWeek.Date, PartTypes.Apply1Assistant, i)} | ";
                                    else if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply1, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply1Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply1, i)} | ";

                                    if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply2Assistant, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply2Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply2, i)}/{GetPersonName(meetingNextWeek.Date, PartTypes.Apply2Assistant, i)} | ";
                                    else if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply2, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply2Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply2, i)} | ";

                                    if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply3Assistant, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply3Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply3, i)}/{GetPersonName(meetingNextWeek.Date, PartTypes.Apply3Assistant, i)} | ";
                                    else if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply3, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply3Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply3, i)} | ";

                                    if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply4Assistant, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply4Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply4, i)}/{GetPersonName(meetingNextWeek.Date, PartTypes.Apply4Assistant, i)} | ";
                                    else if (GetPersonName(meetingNextWeek.Date, PartTypes.Apply4, i) != "")
                                        personAssignments += $"{meetingNextWeek.Apply4Theme}: {GetPersonName(meetingNextWeek.Date, PartTypes.Apply4, i)} | ";

                                    // Removes the trailing " | " and adds a leading space; a
                                    // school with no parts ends up as a single space.
                                    personAssignments = " " + personAssignments.TrimEnd('|', ' ');

                                    // School 1 fills the main line, school 2 the first auxiliary
                                    // and school 3 the second. Labels for auxiliaries that next
                                    // week lacks stay as tags and are cleaned up.
                                    if (i == 1)
                                    {
                                        templateDocument.Replace($"<NEXT_WEEK_MAIN>", $"{personAssignments}", true, true);
                                    }
                                    else if (i == 2)
                                    {
                                        templateDocument.Replace($"<AUX1>", $"{reportUI.Auxiliary1Short}:", true, true);
                                        templateDocument.Replace($"<NEXT_WEEK_AUX1>", $"{personAssignments}", true, true);
                                    }
                                    else if (i == 3)
                                    {
                                        templateDocument.Replace($"<AUX2>", $"{reportUI.Auxiliary2Short}:", true, true);
                                        templateDocument.Replace($"<NEXT_WEEK_AUX2>", $"{personAssignments}", true, true);
                                    }
                                }
                            }

                            //clean up
                            var _DocTagRegex = new Regex("<.*?>");
                            // The lazy pattern removes every remaining <...> span in the whole
                            // document. That includes angle-bracket text that came from data
                            // values, which is why earlier pages can safely share the document.
                            templateDocument.Replace(_DocTagRegex, "");//CLEAN UP LEFT-OVER TAGS

                            #region Save word file as individual attachment/message

                            // In individual mode each page is its own file, named after the
                            // chairman. A week without a chairman produces a page but saves
                            // nothing.
                            if (sendIndividually)
                            {
                                if (CurrentPerson != null)
                                {
                                    // The name combines person ID, meeting date as yyyyMMdd,
                                    // display name, report title and the format's extension,
                                    // passed through CleanFileName.
                                    var file = HelperMethods.CleanFileName($"{CurrentPerson.ID}_{meetingDate:yyyyMMdd}_{CurrentPerson.DisplayName} {reportUI.ChairmanOutline}{HelperMethods.GetAttachmentExtension(fileFormat)}");

                                    // Replaces the caller's outputFile for this page only; each
                                    // later page builds its own name.
                                    outputFile = ProgramConstants.ATTACHMENTS_FOLDER + file;

                                    if (fileFormat == ReportFileFormats.Word)
                                    {
                                        templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                                    }
                                    else if (fileFormat == ReportFileFormats.PDF)
                                    {
                                        templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                                    }
                                    else if (fileFormat == ReportFileFormats.XPS)
                                    {
                                        templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                                    }
                                    else if (fileFormat == ReportFileFormats.Image)
                                    {
                                        // Only the first page is rendered, and it is written as
                                        // PNG.
                                        templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                                    }
                                }
                                // Closed whether or not it was saved; the next week loads a fresh
                                // document.
                                templateDocument.Close();
                            }
                            #endregion

                            // Counts the page just written; this is also the section index the
                            // next appended copy will occupy.
                            templateN++;
                        }
                    }
                }

                // No page was produced, e.g. every selected week had an assembly or no meeting, so
                // there is nothing to save.
                if (templateN == 0) return (false, PersonIDsAssigned);

                //save file

                #region Save word files
                if (!sendIndividually)
                {
                    // Combined mode writes every page to the caller's outputFile in the requested
                    // format.
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // As in individual mode, only the first page becomes the PNG image.
                        templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile,ImageFormat.Png);
                    }

                    templateDocument.Close();
                }
                #endregion


                // Reached only after every selected week was processed without an exception.
                return (true, PersonIDsAssigned);

            }
            catch (IOException)
            {
                // Name is already in use or there is a lock on the file and you can't save, show file locked window
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Dispatcher.Invoke shows the dialog on the UI thread, so this works when
                    // SaveSchedule runs on a worker thread.
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                // Return
                return (false, PersonIDsAssigned);
            }
            catch (Exception ex)
            {
                // The last frame of an exception's trace is the method that caught it, so this
                // gives the line within SaveSchedule. GetFileLineNumber gives 0 when no symbol
                // file is available.
                var st = new StackTrace(ex, true);
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Shows the full exception text, prefixed with the method name and the line
                    // found above.
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });
                // Any other failure also reports Success = false, along with the IDs collected so
                // far.
                return (false, PersonIDsAssigned);
            }
        }

        /// <summary>
        /// Returns the display name of the person assigned to this part, school and current
        /// language group on the exact date, or "" when there is no assignment or no matching
        /// person. Callers test for "" to decide which format to print.
        /// </summary>
        private string GetPersonName(DateTime date, PartTypes partType, int school)
        {
            Person person = null;

            // Uses the LanguageGroup field, so it must run after SaveSchedule has set it.
            var CLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);
            if (CLMAssignment != null)
                person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == CLMAssignment.PersonID);
            if (person != null)
            {
                return person.DisplayName;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns NonSchool when no matching assignment exists, so a missing part is never treated
        /// as a video.
        /// </summary>
        private SchoolPartTypes GetSchoolPartType(DateTime date, PartTypes partType, int school)
        {
            var result = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID)?.SchoolPartType ?? SchoolPartTypes.NonSchool;

            return result;
        }

        /// <summary>
        /// Language groups always count one school. Otherwise the highest school number with an
        /// assignment on that date wins: any school-3 assignment gives 3, else any school-2
        /// assignment gives 2, else 1.
        /// </summary>
        private int GetNumberOfSchools(DateTime date)
        {
            //this only applies to the midweek meeting, not for weekend.
            //if a language group then automatically return 1
            if (LanguageGroup.ID > 0)
                return 1;

            //check for schools 2 and 3
            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 3))
                return 3;
            // Only reached when no school-3 assignment exists on that date.
            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 2))
                return 2;

            //otherwise return 1
            return 1;
        }
    }
}
