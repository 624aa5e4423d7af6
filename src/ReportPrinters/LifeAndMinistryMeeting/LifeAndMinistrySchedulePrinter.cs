/*
 * Fills a Word schedule template for the midweek meeting, one week per slot, and saves the result
 * as Word, PDF, XPS or a PNG image. SaveSchedule first picks the language group with its strings,
 * culture and meetings, then loads the template and walks the weeks. For each week it uses a slot
 * counter to build numbered placeholder tags and a table index to find that week's table when
 * removing rows. When a page's slots are used up, it appends another copy of the template. The
 * private helpers look up assignments, part types and school counts for the group stored in the
 * LanguageGroup field, so they only work after SaveSchedule has set that field and the name list.
 * Leftover tags are stripped before saving, and the call returns a success flag together with the
 * keys of every person whose name was looked up and found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Diagnostics;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using FileFormat = Spire.Doc.FileFormat;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// SaveSchedule resets the fields below at its start and the helper methods read them, so two
    /// overlapping calls on one instance would share the same document, group and name list.
    /// </summary>
    class LifeAndMinistrySchedulePrinter
    {
        /// <summary>
        /// Shared application data that every lookup reads: congregation, language groups,
        /// meetings, events, assignments, people and settings. Progress is also written back to it
        /// during a save. It is set once, in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Keys of the form "congregationID-personID", added by GetPersonName each time a lookup
        /// finds a person. A person whose part is looked up several times, as the Alternate branch
        /// does, appears several times.
        /// </summary>
        private List<string> personsWithPart;
        /// <summary>
        /// The document being filled. It starts as the loaded template, and each extra page appends
        /// another copy of the same template file as the next section.
        /// </summary>
        private Document templateDocument;
        /// <summary>
        /// Group chosen for the current call. Its ID decides which strings and meetings are used
        /// and filters every assignment lookup in the helpers.
        /// </summary>
        private OtherGroup LanguageGroup;
        #region Constructor


        /// <summary>
        /// Only stores the data object. Nothing is loaded or opened until SaveSchedule runs.
        /// </summary>
        public LifeAndMinistrySchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion

        /// <summary>
        /// Returns (false, names) when no listed week has a meeting, when the file cannot be
        /// written, or when any other exception is thrown, and (true, names) after a save. The
        /// template's file name picks the layout: the code tests it for phrases such as "1 Week",
        /// "2 Weeks", "4 Weeks", "Landscape", "Alternate" and "S-140", and those phrases decide
        /// slot counts, row indices and cleanup.
        /// </summary>
        public (bool, List<string>) SaveSchedule(OtherGroup selectedLanguageGroup, List<Week> weeks, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Every failure inside, including errors from the document library, ends in one of the
            // two catch blocks. Those blocks show a dialog and return false.
            try
            {
                // Populate Assignment fields
                personsWithPart = new List<string>();
                // A null selection falls back to the first midweek language group in the data
                // object.
                LanguageGroup = selectedLanguageGroup ?? JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();
                var languageUI = JWSchedulerDataObject.CongregationLanguageUI;
                var culture = JWSchedulerDataObject.CongregationLanguageCultureInfo;
                var midweekMeetings = JWSchedulerDataObject.MeetingsCongregationLanguage;
                // A positive group ID switches the interface strings, date culture and meeting
                // list to the group's own. Any other ID keeps the congregation's.
                if (LanguageGroup.ID > 0)
                {
                    languageUI = LanguageGroup.LanguageUI;
                    culture = LanguageGroup.LanguageCultureInfo;
                    midweekMeetings = LanguageGroup.LanguageMidweekMeetings;
                }

                // The template is used only if at least one meeting date equals one of the week
                // dates. For example, if none of the passed weeks has an entered meeting, nothing
                // is loaded or saved. An empty week list also lands here, before weeks.First()
                // below is reached.
                bool anyMeetingAvailable = midweekMeetings.Any(x => weeks.Any(y => y.Date == x.Date));
                if (!anyMeetingAvailable)
                {
                    // The name list is still empty at this point.
                    return (false, personsWithPart);
                }

                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);

                // The two true arguments make the match case-sensitive and whole-word, and the
                // library replaces every occurrence in the document. So page-level tags like this
                // one are filled on the whole first page in one call.
                templateDocument.Replace("<REPORT_NAME>", languageUI.MidweekMeetingSchedule, true, true);

                // The heading shows the group's name for a positive group ID and the
                // congregation's name otherwise, the same test that chose the strings above.
                if (LanguageGroup.ID > 0)
                {
                    templateDocument.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
                }
                else
                {
                    templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                }

                // Every page shows the month and year of the first week, formatted with the chosen
                // culture, even when later weeks fall in another month.
                templateDocument.Replace("<MONTH>", weeks.First().Date.ToString("MMMM yyyy", culture), true, true);
                // The printed date uses the ShortDateFormat setting without the chosen culture, so
                // month names here follow the current thread culture.
                templateDocument.Replace("<PRINTED_DATE>", languageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                // Progress is kept on the shared data object. Each week adds an equal share, so
                // with 4 weeks it rises by 25 each time and ends at 100.
                JWSchedulerDataObject.CurrentProgress = 0;
                double progressUnit = 100.0 / weeks.Count();
                // Index of the section, meaning the template copy, being filled. It grows by one
                // each time a page is appended.
                int templateSection = 0;
                // One-based slot number of the week on the current page. It is appended to tags
                // such as "<WEEK_TITLEW2>", so the template must carry one numbered set of tags
                // per slot.
                int table = 1;
                // Index of the current week's table within the section. It starts at 1, so table 0
                // of each copy is never treated as a week table. It moves with the slot and drops
                // by one whenever a table is removed.
                int regEx = 1;
                foreach (var week in weeks)
                {
                    JWSchedulerDataObject.CurrentProgress += progressUnit;
            

                    // Slot counters return to 1 once a page is full, based on how many weeks the
                    // template file name says a page holds. S-140 pages hold two weeks.
                    if (table > 1 && templateFilePath.Contains("1 Week"))
                    {
                        // With a one-week template, every week after the first arrives with table
                        // 2 and is reset here. Every week therefore gets its own page.
                        table = 1;
                        regEx = 1;
                    }
                    else if (table > 2 && (templateFilePath.Contains("2 Weeks") || templateFilePath.Contains("S-140")))
                    {
                        // Example with a two-week template and five weeks: the slots run 1, 2, 1,
                        // 2, 1. The third and fifth weeks each start a new page, giving three
                        // pages.
                        table = 1;
                        regEx = 1;
                    }
                    else if(table > 4 && templateFilePath.Contains("4 Weeks"))
                    {
                        // A template name containing none of the tested phrases never resets the
                        // counters. All weeks then stay on the first page with slots 1, 2, 3 and
                        // so on, which the Alternate cleanup at the end depends on.
                        table = 1;
                        regEx = 1;
                    }

                    // A fresh page is needed when the counters have just been reset for any week
                    // but the first. The appended copy still holds raw tags, so the page-level
                    // tags are filled again here. The pages already filled have no tags left, so
                    // they are unaffected. Numbered tags on the new copy start again at slot 1,
                    // matching the reset counter.
                    if (week != weeks.First() && table == 1)
                    {
                        // The appended template is counted as exactly one new section, so
                        // templateSection keeps pointing at the copy whose tags are about to be
                        // filled.
                        templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        templateSection += 1;

                        templateDocument.Replace("<REPORT_NAME>", languageUI.MidweekMeetingSchedule, true, true);

                        if (LanguageGroup.ID > 0)
                        {
                            templateDocument.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        }

                        templateDocument.Replace("<MONTH>", weeks.First().Date.ToString("MMMM yyyy", culture), true, true);
                        templateDocument.Replace("<PRINTED_DATE>", languageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);
                    }

                    // The congregation's meeting day for the week comes first. For a group ID
                    // other than -2 it is replaced by the group's own meeting day.
                    DateTime meetingDay = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(week.Date, JWSchedulerDataObject);
                    if (LanguageGroup.ID != -2)
                    {
                        meetingDay = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(week.Date, LanguageGroup);
                    }
                    // At most one event is considered for the week and group. Its type can move
                    // the meeting day or turn the week into a no-meeting week below.
                    var congEvent = JWSchedulerDataObject.GetEventThisMidweek(week.Date, LanguageGroup.ID);
                    if (congEvent != null)
                    {
                        switch (congEvent.Type)
                        {
                            case EventTypes.CircuitOverseerVisit:
                                // A circuit overseer visit puts the meeting one day after the
                                // week's date, overriding both computed days.
                                meetingDay = week.Date.AddDays(1);
                                break;
                            case EventTypes.MeetingDayChange:
                                // A meeting-day change without a start date leaves the computed
                                // day as it was.
                                if (congEvent.StartDate != null)
                                {
                                    meetingDay = (DateTime) congEvent.StartDate;
                                }
                                break;
                        }
                    }

                    // The meeting is matched on exact date equality with the week's date, the same
                    // comparison used in the availability check.
                    Meeting currentMeeting = midweekMeetings.FirstOrDefault(x => x.Date == week.Date);
                    // A week without an entered meeting, or one with an assembly, memorial or
                    // no-meeting event, prints only a title and drops its table. A circuit
                    // overseer visit or meeting-day change still falls through to the full
                    // schedule.
                    if (currentMeeting == null || (congEvent != null && (congEvent.Type == EventTypes.Assembly || congEvent.Type == EventTypes.Memorial || congEvent.Type == EventTypes.NoMeeting)))
                    {
                        // The title is the meeting day in the DateFormat setting. When an event
                        // caused the skip, " | " and the event's name are appended.
                        string week_title =  meetingDay.ToString(JWSchedulerDataObject.Settings.DateFormat, culture);
                        if (congEvent != null)
                        {
                            week_title += " | " + congEvent.Name;
                        }
                        templateDocument.Replace("<WEEK_TITLEW" + table.ToString() + ">", week_title, true, true);

                        if (templateFilePath.Contains("1 Week"))
                        {
                            // One-week layout: the week's table is removed without adjusting
                            // regEx. The counters are reset on the next week anyway.
                            templateDocument.Sections[templateSection].Tables.RemoveAt(regEx);
                        }
                        else if (templateFilePath.Contains("2 Weeks"))
                        {
                            // Two-week layout: removing the table shifts the next slot's table
                            // down into this index. The decrement, followed by the increment at
                            // the end of the loop, leaves regEx pointing at it. Example: removing
                            // table 1 moves slot 2's table from 2 to 1, and regEx goes 1, 0, then
                            // back to 1.
                            templateDocument.Sections[templateSection].Tables.RemoveAt(regEx);
                            regEx--;
                        }
                        else if (templateFilePath.Contains("4 Weeks") || templateFilePath.Contains("Alternate"))
                        {
                            // Four-week and Alternate layouts replace the table with a red
                            // 12-point line holding the title. The paragraph is inserted at index
                            // regEx + 3 before the table is removed. That offset depends on the
                            // template's own paragraph layout. S-140 and other layouts keep their
                            // table and get only the title.
                            Paragraph p = new Paragraph(templateDocument);
                            
                            TextRange txtRange = p.AppendText(Environment.NewLine + week_title + Environment.NewLine);
                            txtRange.CharacterFormat.TextColor = System.Drawing.Color.Red;
                            txtRange.CharacterFormat.FontSize = 12f;
                            templateDocument.Sections[templateSection].Paragraphs.Insert(regEx + 3, p);
                            templateDocument.Sections[templateSection].Tables.RemoveAt(regEx);
                            regEx--;
                        }
                    }
                    else
                    {
                        // Decides how many school columns, one to three, are filled and whether
                        // the auxiliary rows stay.
                        int numberOfSchools = GetNumberOfSchools(currentMeeting.Date);

                        
                        // Several title variants are filled because different templates use
                        // different tags. A tag that a template lacks is simply not found. The
                        // theme printed in each is the meeting's DiggingTalkTheme value.
                        templateDocument.Replace("<WEEK_TITLEW" + table.ToString() + ">", meetingDay.ToString(JWSchedulerDataObject.Settings.DateFormat, culture) + " | " + currentMeeting.DiggingTalkTheme, true, true);
                        templateDocument.Replace("<WEEK_TITLE_2L_W" + table.ToString() + ">", meetingDay.ToString(JWSchedulerDataObject.Settings.DateFormat, culture) + Environment.NewLine + currentMeeting.DiggingTalkTheme, true, true);
                        templateDocument.Replace("<SCRIPTURESW" + table.ToString() + ">", currentMeeting.DiggingTalkTheme, true, true);
                        templateDocument.Replace("<SPIRITUALGEMSW" + table.ToString() + ">", languageUI.DiggingForSpiritualGemsShort + ": " + currentMeeting.DiggingTalkTheme, true, true);

                        // These unnumbered label tags are replaced throughout the document. On
                        // each page they are filled by the first week that has a meeting, and
                        // later calls find nothing. A page with only skipped weeks keeps them
                        // until the final tag cleanup blanks them.
                        templateDocument.Replace("<CLM_TITLE>", languageUI.LifeAndMinistryMeeting, true, true);
                        templateDocument.Replace("<CHAIRMAN>", languageUI.Chairman, true, true);
                        templateDocument.Replace("<PRAYER>", languageUI.Prayer, true, true);
                        templateDocument.Replace("<OPENINGPRAYER>", languageUI.OpeningPrayer, true, true);
                        templateDocument.Replace("<CLOSINGPRAYER>", languageUI.ClosingPrayer, true, true);
                        templateDocument.Replace("<TREASURES_FROM_GODS_WORD>", languageUI.TreasuresFromGodsWord, true, true);
                        templateDocument.Replace("<DIGGING_FOR_SPIRITUAL_GEMS>", currentMeeting.DiggingTalkText, true, true);
                        templateDocument.Replace("<BIBLEREADING>", languageUI.BibleReading, true, true);
                        templateDocument.Replace("<APPLY_YOURSELF_TO_THE_FIELD_MINISTRY>", languageUI.ApplyYourselfToTheFieldMinistry, true, true);
                        templateDocument.Replace("<LIVING_AS_CHRISTIANS>", languageUI.LivingAsChristians, true, true);

                        templateDocument.Replace("<TREASURES>", languageUI.TreasuresFromGodsWord, true, true);
                        templateDocument.Replace("<APPLY>", languageUI.ApplyYourselfToTheFieldMinistry, true, true);
                        templateDocument.Replace("<LIVING>", languageUI.LivingAsChristians, true, true);

                        templateDocument.Replace("<MAIN_HALL>", languageUI.MainHall, true, true);
                        templateDocument.Replace("<AUX_CLASS>", languageUI.AuxiliaryClassroom, true, true);
                        templateDocument.Replace("<AUX_CLASS1>", languageUI.AuxiliaryClassroom + " 1", true, true);
                        templateDocument.Replace("<AUX_CLASS2>", languageUI.AuxiliaryClassroom + " 2", true, true);
                        templateDocument.Replace("<COUNSELOR>", languageUI.Counselor, true, true);
                        templateDocument.Replace("<STUDENT>", languageUI.Student, true, true);

                        templateDocument.Replace("<STUD_ASST>", languageUI.Student + "/" + languageUI.Assistant, true, true);
                        templateDocument.Replace("<CONDUCTOR_READER>", languageUI.Conductor + "/" + languageUI.Reader, true, true);

                        templateDocument.Replace("<OPENING_COMMENTS>", currentMeeting.OpeningCommentsText, true, true);
                        templateDocument.Replace("<REVIEW>", languageUI.S140ReviewText, true, true);
                        templateDocument.Replace("<READING>", currentMeeting.BibleReadingTheme, true, true);
                        templateDocument.Replace("<TREASURES_SHORT>", languageUI.TreasuresFromGodsWordShort, true, true);
                        templateDocument.Replace("<APPLY_SHORT>", languageUI.ApplyYourselfToTheFieldMinistryShort, true, true);
                        templateDocument.Replace("<LIVING_SHORT>", languageUI.LivingAsChristians, true, true);
                        templateDocument.Replace("<TEMPLATE_VERSION>", languageUI.S140TemplateVersion, true, true);
                       
                        // On a circuit overseer visit, the study slot shows the overseer's talk
                        // theme and the conductor and reader labels are blanked.
                        if (congEvent != null && congEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            templateDocument.Replace("<CBSW" + table.ToString() + ">", languageUI.CircuitOverseer + ": " + congEvent.MidweekServiceTalkTheme, true, true);
                            templateDocument.Replace("<COND_READW" + table.ToString() + ">", "" , true, true);
                            // The event's closing song fills this slot's third song tag first. The
                            // general third-song replacement below therefore finds no tag for this
                            // slot and cannot overwrite it.
                            templateDocument.Replace("<SONG3W" + table.ToString() + ">", languageUI.Song + " " + congEvent.MidweekClosingSong.ToString(), true, true);
                            templateDocument.Replace("<CONDUCTORW" + table.ToString() + ">", "", true, true);
                            templateDocument.Replace("<READERW" + table.ToString() + ">", "", true, true);
                        }
                        else
                        {
                            // The regular study slot gets a fixed "30" followed by the interface's
                            // space character and minutes word.
                            templateDocument.Replace("<CBSW" + table.ToString() + ">", languageUI.CongregationBibleStudy + " (30" + languageUI.SPACECHAR + languageUI.Minutes + ")", true, true);
                            templateDocument.Replace("<COND_READW" + table.ToString() + ">", languageUI.Conductor + "/" + languageUI.Reader, true, true);
                            templateDocument.Replace("<CONDUCTORW" + table.ToString() + ">", languageUI.Conductor, true, true);
                            templateDocument.Replace("<READERW" + table.ToString() + ">", languageUI.Reader, true, true);
                        }

                        // The song tags take the interface's word for song followed by the song
                        // numbers stored on the meeting.
                        templateDocument.Replace("<SONG1W" + table.ToString() + ">", languageUI.Song + " " + currentMeeting.Song1.ToString(), true, true);
                        templateDocument.Replace("<SONG2W" + table.ToString() + ">", languageUI.Song + " " + currentMeeting.Song2.ToString(), true, true);
                        templateDocument.Replace("<SONG3W" + table.ToString() + ">", languageUI.Song + " " + currentMeeting.Song3.ToString(), true, true);

                       

                        templateDocument.Replace("<TREASURES_THEMEW" + table.ToString() + ">", currentMeeting.TreasuresTalkTheme, true, true);

                        templateDocument.Replace("<READ_THEMEW" + table.ToString() + ">", currentMeeting.BibleReadingTheme, true, true);

                        templateDocument.Replace("<AP1W" + table.ToString() + ">", currentMeeting.Apply1Theme, true, true);
                        templateDocument.Replace("<AP2W" + table.ToString() + ">", currentMeeting.Apply2Theme, true, true);

                        // A fourth or third apply part whose type is NonSchool leaves an empty
                        // theme. Its row is also removed further down for layouts that have a
                        // fixed row for it.
                        if (currentMeeting.Apply3Type == SchoolPartTypes.NonSchool)
                        {
                            templateDocument.Replace("<AP3W" + table.ToString() + ">", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<AP3W" + table.ToString() + ">", currentMeeting.Apply3Theme, true, true);
                        }

                        if (currentMeeting.Apply4Type == SchoolPartTypes.NonSchool)
                        {
                            templateDocument.Replace("<AP4W" + table.ToString() + ">", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<AP4W" + table.ToString() + ">", currentMeeting.Apply4Theme, true, true);
                        }

                        // AUX Classes
                        string living1Theme = "";
                        string living2Theme = "";
                        int living1Length = 0;
                        int living2Length = 0;
                        FieldServiceGroup auxClassGroup = null;
                        // The schedule entry for this date and group supplies the two living-part
                        // themes and lengths, and the group that attends the auxiliary classroom.
                        // Without one, the themes stay empty and the lengths stay 0, which later
                        // removes the second living row and leaves its time tag unfilled.
                        CLMSchedule clmSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == currentMeeting.Date.Date && x.LanguageGroupID == LanguageGroup.ID);
                        if (clmSchedule != null)
                        {
                            living1Length = clmSchedule.Living1Length;
                            living1Theme = clmSchedule.Living1Theme;
                            living2Length = clmSchedule.Living2Length;
                            living2Theme = clmSchedule.Living2Theme;
                            auxClassGroup = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == clmSchedule.School1AttendanceGroupID);
                            if (auxClassGroup != null)
                            {
                                // When an attendance group exists, the counselor heading gets the
                                // attendance wording first. The plain replacement on the next line
                                // then finds no tag left and only acts when there is no such
                                // group.
                                templateDocument.Replace("<AUX_COUNSELOR>", languageUI.AuxiliaryClassroomCounselor + " / " + languageUI.Attendance, true, true);
                            }
                        }
                        templateDocument.Replace("<AUX_COUNSELOR>", languageUI.AuxiliaryClassroomCounselor, true, true);
                        // A non-empty theme gets its length appended, as in "Theme (15 Minutes)",
                        // using the interface's minutes word.
                        if (living1Theme != "")
                        {
                            living1Theme = living1Theme + " (" + living1Length.ToString() + " " + languageUI.Minutes + ")";
                        }
                        templateDocument.Replace("<LP1W" + table.ToString() + ">", living1Theme, true, true);

                        // Row removals run only when the section has a table at regEx. Within each
                        // layout, higher row indices are removed before lower ones, so each
                        // removal leaves the indices of the rows still to be removed unchanged.
                        // The row numbers are fixed positions in each template layout.
                        if (regEx < templateDocument.Sections[templateSection].Tables.Count)
                        {
                            // The week's own table, found at regEx, is the one whose rows are
                            // removed. S-140 rows are instead removed from other tables picked by
                            // absolute index.
                            Table t = templateDocument.Sections[templateSection].Tables[regEx] as Table;
                            // "Landscape" is tested before "1 Week" and "2 Weeks", so a landscape
                            // template whose name also holds those phrases uses the landscape row
                            // numbers. On a visit, four-week and S-140 layouts remove no row here.
                            if(congEvent != null && congEvent.Type == EventTypes.CircuitOverseerVisit)
                            {
                                if (templateFilePath.Contains("Landscape"))
                                {
                                    t.Rows.RemoveAt(16);
                                }
                                else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                                {
                                    t.Rows.RemoveAt(20);
                                }
                                
                            }
                            else if (templateFilePath.Contains("Landscape"))
                            {
                                t.Rows.RemoveAt(14);
                            }
                            else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                            {
                                t.Rows.RemoveAt(17);
                            }
                            
                            // A second living part fills its tag. Without one, the layout's row
                            // for it is removed instead, and the tag is left for the final
                            // cleanup.
                            if (!string.IsNullOrWhiteSpace(living2Theme))
                            {
                                living2Theme = living2Theme + " (" + living2Length.ToString() + " " + languageUI.Minutes + ")";
                                templateDocument.Replace("<LP2W" + table.ToString() + ">", living2Theme, true, true);
                            }
                            else if (templateFilePath.Contains("Landscape"))
                            {
                                t.Rows.RemoveAt(13);
                            }
                            else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                            {
                                t.Rows.RemoveAt(16);
                            }
                            else if (templateFilePath.Contains("S-140"))
                            {
                                // The S-140 layout keeps this row in a separate table per slot:
                                // table 5 for slot 1 and table 10 for slot 2. The two slots are
                                // therefore five tables apart.
                                if (table == 1)
                                {
                                    templateDocument.Sections[templateSection].Tables[5].Rows.RemoveAt(3);
                                }
                                else if (table == 2)
                                {
                                    templateDocument.Sections[templateSection].Tables[10].Rows.RemoveAt(3);
                                }
                            }
                            else if (templateFilePath.Contains("4 Weeks"))
                            {
                                t.Rows.RemoveAt(10);
                            }

                            // Remove the fourth apply row if it is not a school part
                            if (currentMeeting.Apply4Type == SchoolPartTypes.NonSchool)
                            {
                                // Runs after the living-part removal, whose row indices are higher
                                // in every layout, so the earlier removal has not shifted this
                                // row.
                                if (templateFilePath.Contains("Landscape"))
                                {
                                    t.Rows.RemoveAt(10);
                                }
                                else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                                {
                                    t.Rows.RemoveAt(12);
                                }
                                else if (templateFilePath.Contains("4 Weeks"))
                                {
                                    t.Rows.RemoveAt(8);
                                }
                                else if (templateFilePath.Contains("S-140"))
                                {
                                    if (table == 1)
                                    {
                                        // For S-140 the apply rows sit in table 4 or 9. The fourth
                                        // part's row (index 4) is removed before the third part's
                                        // (index 3), so both indices stay valid.
                                        templateDocument.Sections[templateSection].Tables[4].Rows.RemoveAt(4);
                                    }
                                    else if (table == 2)
                                    {
                                        templateDocument.Sections[templateSection].Tables[9].Rows.RemoveAt(4);
                                    }
                                }
                                
                            }

                            // Remove the third apply row if it is not a school part
                            if (currentMeeting.Apply3Type == SchoolPartTypes.NonSchool)
                            {
                                // Same layouts as the fourth-part removal, each one row lower, so
                                // this must come after it.
                                if (templateFilePath.Contains("Landscape"))
                                {
                                    t.Rows.RemoveAt(9);
                                }
                                else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                                {
                                    t.Rows.RemoveAt(11);
                                }
                                else if (templateFilePath.Contains("4 Weeks"))
                                {
                                    t.Rows.RemoveAt(7);
                                }
                                else if (templateFilePath.Contains("S-140"))
                                {
                                    if (table == 1)
                                    {
                                        templateDocument.Sections[templateSection].Tables[4].Rows.RemoveAt(3);
                                    }
                                    else if (table == 2)
                                    {
                                        templateDocument.Sections[templateSection].Tables[9].Rows.RemoveAt(3);
                                    }
                                }
                            }
                            

                            // With only the main school, the auxiliary rows are removed. For one-
                            // and two-week layouts, row 6 goes before row 2 for the same index
                            // reason. The Alternate layout blanks its counselor tag instead of
                            // removing a row.
                            if (numberOfSchools < 2)
                            {
                                if (templateFilePath.Contains("Landscape"))
                                {
                                    t.Rows.RemoveAt(4);
                                }
                                else if (templateFilePath.Contains("1 Week") || templateFilePath.Contains("2 Weeks"))
                                {
                                    t.Rows.RemoveAt(6);
                                    t.Rows.RemoveAt(2);
                                }
                                else if (templateFilePath.Contains("4 Weeks"))
                                {
                                    t.Rows.RemoveAt(3);
                                }
                                else if (templateFilePath.Contains("Alternate"))
                                {
                                    templateDocument.Replace("<AUX_COUNSELORW" + table.ToString() + ">", "", true, true);
                                }
                            }
                            else
                            {
                                if (templateFilePath.Contains("Alternate"))
                                {
                                    // With two or three schools, the Alternate layout labels its
                                    // counselor tag.
                                    templateDocument.Replace("<AUX_COUNSELORW" + table.ToString() + ">", languageUI.AuxiliaryClassroomCounselor, true, true);
                                }
                            }
                          
                            
                        }
                        
                        // Times
                        var livingAsChrisitansStart = new DateTime();
                        // Times start from the congregation's meeting time, or from the group's
                        // when the group ID is not -2. The offsets below are fixed minutes after
                        // that start.
                        DateTime start = JWSchedulerDataObject.Congregation.MidweekMeetingTime;
                        if (LanguageGroup.ID != -2)
                        {
                            start = LanguageGroup.MidweekMeetingTime;
                        }
                        // Example with a 19:00 start: opening comments 19:05, Bible reading 19:06,
                        // first and second apply slots 19:16 and 19:26, field service 19:48 and
                        // 19:52, and the closing song at 20:40.
                        var openingCommentsStart = start.AddMinutes(5);
                        var bibleReadingStart = start.AddMinutes(6);
                        var apply1Start = start.AddMinutes(16);
                        var apply2Start = start.AddMinutes(26);
                        // The third apply time is derived from the Bible reading length. For
                        // example, a 4-minute reading with a 19:00 start gives 19:00 + 26 + 4 + 1
                        // = 19:31.
                        var apply3Start = JWSchedulerDataObject.Congregation.MidweekMeetingTime.AddMinutes(26 + currentMeeting.BibleReadingLength + 1);
                        if (LanguageGroup.ID != -2)
                        {
                            apply3Start = LanguageGroup.MidweekMeetingTime.AddMinutes(26 + currentMeeting.BibleReadingLength + 1);
                        }
                        // Each later start adds the previous length: a 3-minute Apply1Length moves
                        // 19:31 to 19:34. The two living starts each add another length plus one
                        // minute.
                        var apply4Start = apply3Start.AddMinutes(currentMeeting.Apply1Length);
                        var livingAsChristians1Start = apply4Start.AddMinutes(currentMeeting.Apply2Length + 1);
                        var livingAsChristians2Start = livingAsChristians1Start.AddMinutes(currentMeeting.Apply3Length + 1);
                        var fieldServiceStart = start.AddMinutes(48);
                        var fieldServiceReturn = start.AddMinutes(52);
                        // End of the first living part, 52 minutes after the start plus its
                        // length. For example, 15 minutes gives 20:07 for a 19:00 start.
                        var livingAsChristiansEnd = fieldServiceReturn.AddMinutes(living1Length);
                        DateTime livingAsChristiansSongEnd;
                        var cbsStart = new DateTime();
                        // On a visit, the Christian-living close comes after both living parts,
                        // and the song ends three minutes later. The study start stays at the
                        // default DateTime. Otherwise the song end is the close of both living
                        // parts and the study starts 97 minutes after the start.
                        if(congEvent != null && congEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            livingAsChrisitansStart = fieldServiceReturn.AddMinutes(living1Length + living2Length);
                            livingAsChristiansSongEnd = livingAsChrisitansStart.AddMinutes(3);
                        }
                        else
                        {
                            livingAsChristiansSongEnd = fieldServiceReturn.AddMinutes(living1Length + living2Length);
                            cbsStart = start.AddMinutes(97);
                        }
                        var closingSong = start.AddMinutes(100);

                        // Each time goes into a lettered tag numbered by slot, formatted with the
                        // TimeFormatShort setting. TA is the start and TO is the closing song.
                        templateDocument.Replace("<TA" + table.ToString() + ">", start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TB" + table.ToString() + ">", openingCommentsStart.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TC" + table.ToString() + ">", bibleReadingStart.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TD" + table.ToString() + ">", apply1Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TE" + table.ToString() + ">", apply2Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TF" + table.ToString() + ">", apply3Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TG" + table.ToString() + ">", apply4Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TH" + table.ToString() + ">", livingAsChristians1Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TI" + table.ToString() + ">", livingAsChristians2Start.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TJ" + table.ToString() + ">", fieldServiceStart.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TK" + table.ToString() + ">", fieldServiceReturn.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        // The end of the first living part is printed only when a second part has
                        // length. Otherwise its tag is left for the final cleanup.
                        if (living2Length > 0)
                        {
                            templateDocument.Replace("<TL" + table.ToString() + ">", livingAsChristiansEnd.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        }

                        templateDocument.Replace("<TM" + table.ToString() + ">", livingAsChristiansSongEnd.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        // On a visit, this tag receives the default value that cbsStart kept. The
                        // next tag likewise receives the default value of the living-start
                        // variable when there is no visit.
                        templateDocument.Replace("<TN" + table.ToString() + ">", cbsStart.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TO" + table.ToString() + ">", closingSong.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        templateDocument.Replace("<TX" + table.ToString() + ">", livingAsChrisitansStart.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                        
                        // All name slots start empty, so a part with no assignment prints nothing.
                        string cbsNames = "";
                        string treasuresTalkName, gemsName, living1Name, living2Name, auxiliaryCounselor1Name, auxiliaryCounselor2Name;
                        string cbs, cbs_read;
                        string chairman, openingSchoolPrayer, closingSchoolPrayer;
                        treasuresTalkName = gemsName = living1Name = living2Name = auxiliaryCounselor1Name = auxiliaryCounselor2Name = "";
                        cbs = cbs_read = "";
                        chairman = openingSchoolPrayer = closingSchoolPrayer = "";

                        // Each lookup that finds a person also records that person in
                        // personsWithPart.
                        chairman = GetPersonName(currentMeeting.Date, PartTypes.Chairman, 1);
                        openingSchoolPrayer = GetPersonName(currentMeeting.Date, PartTypes.OpeningPrayer, 1);
                        closingSchoolPrayer = GetPersonName(currentMeeting.Date, PartTypes.ClosingPrayer, 1);
                        
                        treasuresTalkName = GetPersonName(currentMeeting.Date, PartTypes.TreasuresTalk, 1);
                        gemsName = GetPersonName(currentMeeting.Date, PartTypes.Gems, 1);
                        living1Name = GetPersonName(currentMeeting.Date, PartTypes.Living1, 1);
                        living2Name = GetPersonName(currentMeeting.Date, PartTypes.Living2, 1);
                        cbs = GetPersonName(currentMeeting.Date, PartTypes.CBS, 1);
                        cbs_read = GetPersonName(currentMeeting.Date, PartTypes.CBSReader, 1);

                        // Auxiliary counselors are stored under schools 2 and 3, so the counselor
                        // for the first auxiliary classroom is looked up with school 2.
                        auxiliaryCounselor1Name = GetPersonName(currentMeeting.Date, PartTypes.AuxiliaryCounselor, 2);
                        auxiliaryCounselor2Name = GetPersonName(currentMeeting.Date, PartTypes.AuxiliaryCounselor, 3);

                        // The Alternate layout puts all schools into one cell per part. The main
                        // school comes first, each auxiliary school follows on its own line with a
                        // short label, and assistants are joined with " & ".
                        if (templateFilePath.Contains("Alternate"))
                        {
                            // The study cell shows labelled conductor and reader lines, and the
                            // plain conductor/reader pairing below is skipped.
                            cbsNames = languageUI.Conductor + ": " + GetPersonName(currentMeeting.Date, PartTypes.CBS, 1) + Environment.NewLine + languageUI.Reader + ": " + GetPersonName(currentMeeting.Date, PartTypes.CBSReader, 1);
                            string br1, ap1, ap2, ap3, ap4;
                            br1 = ap1 = ap2 = ap3 = ap4 = "";

                            if (GetPersonName(currentMeeting.Date, PartTypes.BibleReading, 1) != "")
                            {
                                br1 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.BibleReading, 1);
                            }

                            // When the first apply part in the main school is a video, the cell
                            // shows the chairman instead of a student.
                            if (GetSchoolPartType(currentMeeting.Date, PartTypes.Apply1, 1) == SchoolPartTypes.Video)
                            {
                                ap1 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.Chairman, 1);
                            }
                            else if (GetPersonName(currentMeeting.Date, PartTypes.Apply1, 1) != "")
                            {
                                ap1 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply1, 1);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, 1) != "")
                                {
                                    ap1 = ap1 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, 1);
                                }
                            }

                            if (GetPersonName(currentMeeting.Date, PartTypes.Apply2, 1) != "")
                            {
                                ap2 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply2, 1);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, 1) != "")
                                {
                                    ap2 = ap2 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, 1);
                                }
                            }

                            if (GetPersonName(currentMeeting.Date, PartTypes.Apply3, 1) != "")
                            {
                                ap3 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply3, 1);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, 1) != "")
                                {
                                    ap3 = ap3 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, 1);
                                }
                            }

                            if (GetPersonName(currentMeeting.Date, PartTypes.Apply4, 1) != "")
                            {
                                ap4 = languageUI.Main + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply4, 1);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, 1) != "")
                                {
                                    ap4 = ap4 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, 1);
                                }
                            }

                            // Auxiliary classrooms

                            for (int i = 2; i <= numberOfSchools; i++)
                            {
                                string student = "";
                                // School 2 is labelled with the first auxiliary short name and
                                // school 3 with the second.
                                if (i == 2)
                                {
                                    student = languageUI.Auxiliary1Short;
                                }
                                else if (i == 3)
                                {
                                    student = languageUI.Auxiliary2Short;
                                }

                                if (GetPersonName(currentMeeting.Date, PartTypes.BibleReading, i) != "")
                                {
                                    br1 = br1 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.BibleReading, i);
                                }

                                // A video part in an auxiliary school shows that school's
                                // auxiliary counselor instead of a student.
                                if (GetSchoolPartType(currentMeeting.Date, PartTypes.Apply1, i) == SchoolPartTypes.Video)
                                {
                                    ap1 = ap1 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.AuxiliaryCounselor, i);
                                }
                                else if (GetPersonName(currentMeeting.Date, PartTypes.Apply1, i) != "")
                                {
                                    ap1 = ap1 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply1, i);
                                    if (GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, i) != "")
                                    {
                                        ap1 = ap1 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, i);
                                    }
                                }

                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply2, i) != "")
                                {
                                    ap2 = ap2 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply2, i);
                                    if (GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, i) != "")
                                    {
                                        ap2 = ap2 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, i);
                                    }
                                }

                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply3, i) != "")
                                {
                                    ap3 = ap3 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply3, i);
                                    if (GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, i) != "")
                                    {
                                        ap3 = ap3 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, i);
                                    }
                                }

                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply4, i) != "")
                                {
                                    ap4 = ap4 + Environment.NewLine + student + ": " + GetPersonName(currentMeeting.Date, PartTypes.Apply4, i);
                                    if (GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, i) != "")
                                    {
                                        ap4 = ap4 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, i);
                                    }
                                }
                            }

                            // Here the slot number is concatenated as an int, which gives the same
                            // tag text as the ToString calls elsewhere.
                            templateDocument.Replace("<READINGW" + table + "_MEM>", br1, true, true);
                            templateDocument.Replace("<AP1W" + table + "_MEM>", ap1, true, true);
                            templateDocument.Replace("<AP2W" + table + "_MEM>", ap2, true, true);
                            templateDocument.Replace("<AP3W" + table + "_MEM>", ap3, true, true);
                            templateDocument.Replace("<AP4W" + table + "_MEM>", ap4, true, true);
                        }
                        else
                        {
                            // Other layouts have one tag per school, such as "<AP1W2S3_MEM>" for
                            // slot 2, school 3. Each tag gets the student's name with the
                            // assistant after " & ".
                            for (int i = 1; i <= numberOfSchools; i++)
                            {
                                string br1 = GetPersonName(currentMeeting.Date, PartTypes.BibleReading, i);
                                templateDocument.Replace("<BRW"+table + "S"+ i.ToString() + "_MEM>", br1, true, true);

                                string ap1 = GetPersonName(currentMeeting.Date, PartTypes.Apply1, i);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, i) != "")
                                {
                                    ap1 = ap1 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply1Assistant, i);
                                }
                                
                                string ap2 = GetPersonName(currentMeeting.Date, PartTypes.Apply2, i);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, i) != "")
                                {
                                    ap2 = ap2 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply2Assistant, i);
                                }
                               
                                string ap3 = GetPersonName(currentMeeting.Date, PartTypes.Apply3, i);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, i) != "")
                                {
                                    ap3 = ap3 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply3Assistant, i);
                                }
                                
                                string ap4 = GetPersonName(currentMeeting.Date, PartTypes.Apply4, i);
                                if (GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, i) != "")
                                {
                                    ap4 = ap4 + " & " + GetPersonName(currentMeeting.Date, PartTypes.Apply4Assistant, i);
                                }

                                // S-140 layouts join student and assistant with a slash instead.
                                if (templateFilePath.Contains("S-140"))
                                {
                                    ap1 = ap1.Replace(" & ", "/");
                                    ap2 = ap2.Replace(" & ", "/");
                                    ap3 = ap3.Replace(" & ", "/");
                                    ap4 = ap4.Replace(" & ", "/");
                                }

                                templateDocument.Replace("<AP1W" + table.ToString() + "S" + i.ToString() + "_MEM>", ap1, true, true);
                                templateDocument.Replace("<AP2W" + table.ToString() + "S" + i.ToString() + "_MEM>", ap2, true, true);
                                templateDocument.Replace("<AP3W" + table.ToString() + "S" + i.ToString() + "_MEM>", ap3, true, true);
                                templateDocument.Replace("<AP4W" + table.ToString() + "S" + i.ToString() + "_MEM>", ap4, true, true);
                            }
                            
                            // Clears the school 1 and 2 tags not filled above. For example, with a
                            // single school the school 2 tags become empty here. School 3 tags
                            // left over are removed by the final cleanup.
                            templateDocument.Replace("<BRW" + table.ToString() + "S1_MEM>", "", true, true);
                            templateDocument.Replace("<AP1W" + table.ToString() + "S1_MEM>", "", true, true);
                            templateDocument.Replace("<AP2W" + table.ToString() + "S1_MEM>", "", true, true);
                            templateDocument.Replace("<AP3W" + table.ToString() + "S1_MEM>", "", true, true);
                            templateDocument.Replace("<AP4W" + table.ToString() + "S1_MEM>", "", true, true);
                            templateDocument.Replace("<BRW" + table.ToString() + "S2_MEM>", "", true, true);
                            templateDocument.Replace("<AP1W" + table.ToString() + "S2_MEM>", "", true, true);
                            templateDocument.Replace("<AP2W" + table.ToString() + "S2_MEM>", "", true, true);
                            templateDocument.Replace("<AP3W" + table.ToString() + "S2_MEM>", "", true, true);
                            templateDocument.Replace("<AP4W" + table.ToString() + "S2_MEM>", "", true, true);

                            

                            // The study pairing is "conductor/reader", or the conductor alone when
                            // no reader is assigned.
                            if (!string.IsNullOrWhiteSpace(cbs_read))
                            {
                                cbsNames = cbs + "/" + cbs_read;
                            }
                            else
                            {
                                cbsNames = cbs;
                            }
                        }
                        templateDocument.Replace("<CHAIRMANW" + table.ToString() + ">", chairman, true, true);
                        templateDocument.Replace("<OPENINGPRAYERW" + table.ToString() + ">", openingSchoolPrayer, true, true);
                        templateDocument.Replace("<CLOSINGPRAYERW" + table.ToString() + ">", closingSchoolPrayer, true, true);
                        // Landscape layouts show both auxiliary counselors separately. Other
                        // layouts show the first counselor, followed by " / " and the attendance
                        // group's name when one is set.
                        if (templateFilePath.Contains("Landscape"))
                        {
                            templateDocument.Replace("<AUX1W" + table.ToString() + ">", auxiliaryCounselor1Name, true, true);
                            templateDocument.Replace("<AUX2W" + table.ToString() + ">", auxiliaryCounselor2Name, true, true);
                        }
                        else
                        {
                            if (auxClassGroup != null)
                            {
                                templateDocument.Replace("<AUXW" + table.ToString() + ">", auxiliaryCounselor1Name + " / " + auxClassGroup.Name, true, true);
                            }
                            else
                            {
                                templateDocument.Replace("<AUXW" + table.ToString() + ">", auxiliaryCounselor1Name, true, true);
                            }
                        }

                        templateDocument.Replace("<TREASURESW" + table.ToString() + "_MEM>", treasuresTalkName, true, true);
                        templateDocument.Replace("<GEMSW" + table.ToString() + "_MEM>", gemsName, true, true);
                        templateDocument.Replace("<LP1W" + table.ToString() + "_MEM>", living1Name, true, true);
                        templateDocument.Replace("<LP2W" + table.ToString() + "_MEM>", living2Name, true, true);

                        // On a visit, the overseer's name replaces the study names before the
                        // study tags are filled, and the reader tag is blanked.
                        if (congEvent != null && congEvent.Type == EventTypes.CircuitOverseerVisit)
                        {
                            cbsNames = JWSchedulerDataObject.Congregation.CircuitOverseerName;
                            cbs = JWSchedulerDataObject.Congregation.CircuitOverseerName;
                            cbs_read = "";
                        }

                        templateDocument.Replace("<CBSW" + table.ToString() + "_MEMS>", cbsNames, true, true);
                        templateDocument.Replace("<CBSCONDUCTW" + table.ToString() + ">", cbs, true, true);
                        templateDocument.Replace("<CBSREADERW" + table.ToString() + ">", cbs_read, true, true);
                    }
                    // Both counters move to the next slot, whether the week was printed or
                    // skipped.
                    table++;
                    regEx++;
                }

                // Clean up unprinted weeks for templates with multiple weeks per sheet
                if (templateFilePath.Contains("2 Weeks"))
                {
                    // With an odd number of weeks, the last two-week page has an unused second
                    // table. It is removed when the last section still holds three tables.
                    if ((weeks.Count == 1 || weeks.Count == 3 || weeks.Count == 5) && templateDocument.Sections[templateSection].Tables.Count == 3)
                    {
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                    }
                }
                else if(templateFilePath.Contains("4 Weeks"))
                {
                    // The checks run in sequence, each removing the last table at a given count.
                    // With one or five weeks, a last section with five tables shrinks to two. With
                    // two weeks it shrinks to three, and with three weeks to four. Other week
                    // counts leave it as it is.
                    if(weeks.Count == 1 || weeks.Count == 5)
                    {
                        if (templateDocument.Sections[templateSection].Tables.Count == 5)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                        if (templateDocument.Sections[templateSection].Tables.Count == 4)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                        if (templateDocument.Sections[templateSection].Tables.Count == 3)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                    }
                    else if(weeks.Count == 2)
                    {
                        if (templateDocument.Sections[templateSection].Tables.Count == 5)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                        if (templateDocument.Sections[templateSection].Tables.Count == 4)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                    }
                    else if (weeks.Count == 3)
                    {
                        if (templateDocument.Sections[templateSection].Tables.Count == 5)
                        {
                            templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        }
                    }
                }
                else if(templateFilePath.Contains("Alternate"))
                {
                    // Removes one trailing table for each week short of five: four tables for one
                    // week, down to one table for four weeks. Five or more weeks remove none.
                    if (weeks.Count == 1)
                    {
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                    }
                    else if (weeks.Count == 2)
                    {
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                    }
                    else if (weeks.Count == 3)
                    {
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                    }
                    else if (weeks.Count == 4)
                    {
                        templateDocument.Sections[templateSection].Tables.RemoveAt(templateDocument.Sections[templateSection].Tables.Count - 1);
                    }
                }

                // The lazy pattern matches each angle-bracket tag on its own, so every tag still
                // present, from unused slots, absent parts or skipped weeks, is blanked. It runs
                // last so it cannot remove tags that were still to be filled.
                var regexText = new Regex("<.*?>");
                templateDocument.Replace(regexText, "");
                
                // Any format value not listed writes no file, and the method still returns true
                // below.
                if (fileFormat == ReportFileFormats.Word)
                {
                    templateDocument.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                } 
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    templateDocument.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    templateDocument.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page 0 is rendered, as a metafile, and it is saved with the PNG encoder
                    // to the output path.
                    var images = templateDocument.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                    images.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                templateDocument.Close();

                return (true, personsWithPart);
            }
             catch (System.IO.IOException)
            {
                // An IOException shows the interface's error text in a dialog. Dispatcher.Invoke
                // creates the dialog on the UI thread and waits for it to close before false is
                // returned.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var errorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this,
                    };
                    errorView.ShowDialog();
                }));
                return (false, personsWithPart);
            }
            catch (Exception e)
            {
                // The last frame of the exception's trace belongs to this method, so the dialog
                // shows the line here where the failure surfaced. The line is 0 when no symbol
                // file is available.
                StackTrace st = new StackTrace(e, true);
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var errorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this,
                    };
                    errorView.ShowDialog();
                }));
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Returns the display name of the first assignment matching date, part, school and current
        /// group, or an empty string when there is no assignment or no such person in
        /// PersonsListHere. As a side effect, each found name adds a key to personsWithPart, so
        /// SaveSchedule must set that list and LanguageGroup first.
        /// </summary>
        private string GetPersonName(DateTime date, PartTypes partType, int school)
        {
            Person person = null;
            var part = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);
            if (part != null)
            {
                person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == part.PersonID);
            }
            if (person != null)
            {
                personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + person.PersonID.ToString());
                return person.DisplayName;
            }

            return "";
        }

        /// <summary>
        /// Returns the school part type of the first matching assignment for the current group, or
        /// NonSchool when there is none. Callers test for Video and NonSchool.
        /// </summary>
        private SchoolPartTypes GetSchoolPartType(DateTime date, PartTypes partType, int school)
        {
            var part = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);
            if (part != null)
            {
                return part.SchoolPartType;
            }
            else
            {
                return SchoolPartTypes.NonSchool;
            }
        }

        /// <summary>
        /// A group with a positive ID always uses one school. Otherwise the count comes from any
        /// assignment on that date: 3 if one exists for school 3, 2 if one exists for school 2, and
        /// 1 if neither does. Those assignments are checked without filtering by group.
        /// </summary>
        private int GetNumberOfSchools(DateTime date)
        {
            if (LanguageGroup.ID > 0)
            {
                return 1;
            }

            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 3))
            {
                return 3;
            }
            else if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 2))
            {
                return 2;
            }
            else
            {
                return 1;
            }

        }
    }
}
