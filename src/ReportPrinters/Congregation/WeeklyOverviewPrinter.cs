/*
 * Builds a multi-week overview report from a Word template with Spire.Doc and returns whether it
 * was saved, along with a list of the people who hold a part. SaveSchedule loads the template for
 * the first week and appends a fresh copy for each later week. It then fills that copy's
 * angle-bracket placeholders from the data object: midweek meeting parts, weekend assignments,
 * duties, cleaning and garden care, and optionally field service meetings. Tables and rows with
 * nothing to show are removed by position, so the code depends on the template's fixed table and
 * row layout. GetPersonName and GetNumberOfSchools read the LanguageGroup and personsWithPart
 * fields that SaveSchedule sets first, and GetPersonName adds every person it finds to that list.
 * The result is saved as Word, PDF, XPS or a PNG of the first page; errors are shown in a dialog
 * on the UI thread and reported as false.
 */
using Spire.Doc;
using Spire.Doc.Collections;
using Spire.Doc.Documents;
using Spire.Doc.Interface;
using Spire.Doc.Tables;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using FontAwesome6;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FileFormat = Spire.Doc.FileFormat;
using Color = System.Drawing.Color;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    /// <summary>
    /// Holds per-call state shared between SaveSchedule and its two helpers, so one instance must
    /// not run two SaveSchedule calls at once: the second call would reset personsWithPart and
    /// LanguageGroup while the first is still using them.
    /// </summary>
    class WeeklyOverviewPrinter
    {
        #region Fields        
        /// <summary>
        /// Source of all congregation, language-group, meeting, assignment, duty and settings data
        /// read below, and the target of progress updates through CurrentProgress.
        /// </summary>
        JWSchedulerDataObject JWSchedulerDataObject;
        
        /// <summary>
        /// Document being built. It is reassigned when the first week's template is loaded and
        /// grows by one template copy per later week, then is saved and closed at the end of
        /// SaveSchedule.
        /// </summary>
        Document templateDocument;
        /// <summary>
        /// Keys made of a congregation ID, a hyphen and a person ID, one for each person shown with
        /// a part. The list is reset at the start of each SaveSchedule call and returned with its
        /// result. The same key can appear more than once, because each lookup appends without
        /// checking.
        /// </summary>
        List<string> personsWithPart;

        /// <summary>
        /// Group whose data the report shows. SaveSchedule sets it before any helper runs, and
        /// GetPersonName and GetNumberOfSchools read it to filter assignments and decide the school
        /// count.
        /// </summary>
        OtherGroup LanguageGroup;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Only stores the data object; no document is built until SaveSchedule runs.
        /// </summary>
        public WeeklyOverviewPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }
        #endregion Constructor

        #region Methods

        // Save Schedule
        public (bool, List<string>) SaveSchedule(OtherGroup selectedLanguageGroup, List<Week> weeks, bool includeFieldService, bool includeAddresses, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Returns true with the collected keys after saving, or false with the keys gathered
            // so far after showing an error dialog. The list is cleared first so that it holds
            // only people found in this call, and it must exist before GetPersonName appends to
            // it.
            personsWithPart = [];

            // A null selection falls back to the first midweek language group, so LanguageGroup.ID
            // decides below whether group data or congregation data is used.
            LanguageGroup = selectedLanguageGroup ?? JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

            // Defaults are taken from the congregation language. The block below swaps all four
            // values together, so texts, date names, outlines and meetings stay in one language.
            ProgramUI programUI = JWSchedulerDataObject.CongregationLanguageUI;
            CultureInfo cultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;
            List<Outline> outlines = JWSchedulerDataObject.CongregationLanguageOutlines;
            List<Meeting> meetings = JWSchedulerDataObject.MeetingsCongregationLanguage;

            // A positive ID means a real language group, which has its own UI texts, culture,
            // outlines and meetings. Zero and negative IDs keep the congregation language.
            if (LanguageGroup.ID > 0)
            {
                programUI = LanguageGroup.LanguageUI;
                cultureInfo = LanguageGroup.LanguageCultureInfo;
                outlines = LanguageGroup.LanguageOutlines;
                meetings = LanguageGroup.LanguageMidweekMeetings;
            }

            // Progress starts at 0 and rises by one equal share per processed week, ending at 100
            // after the last week.
            JWSchedulerDataObject.CurrentProgress = 0;
            // Share per week, for example 100 / 4 = 25 for four weeks. With no weeks, the double
            // division gives infinity instead of throwing, and the loop body never runs.
            var progressInit = (double)100 / (double)weeks.Count();

            try
            {
                // Document created here only to own the paragraph style built below. For the first
                // week it is replaced by the loaded template; with an empty week list, this empty
                // document is the one that gets saved.
                templateDocument = new Document();

                // Paragraph style named textStyle with 14-point bold blue left-aligned text. It is
                // built once and added to the document loaded for the first week.
                ParagraphStyle style = new ParagraphStyle(templateDocument)
                {
                    Name = "textStyle"
                };

                style.CharacterFormat.FontSize = 14;
                style.CharacterFormat.Bold = true;
                style.CharacterFormat.TextColor = Color.Blue;
                style.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Left;

                // Index of the section that holds the current week's template copy. Every table
                // and row removal goes through Sections[sectionIndex], so it must match the copy
                // being filled.
                int sectionIndex = 0;

                // Weeks are processed in date order, so the output sections follow the calendar
                // however the caller ordered the list.
                var orderedWeeks = weeks.OrderBy(x => x.Date);

                foreach (var week in orderedWeeks)
                {
                    // Progress rises before the week's work, so it already counts the week being
                    // processed.
                    JWSchedulerDataObject.CurrentProgress += progressInit;

                    // The first week of the ordered sequence loads the template as the whole
                    // document. The check compares by reference against First(), which runs the
                    // ordering again each time.
                    if (week == orderedWeeks.First())
                    {
                        templateDocument = new Document();
                        // Loading replaces the content of the new document with the template, and
                        // the style built above is then registered in it.
                        templateDocument.LoadFromFile(templateFilePath);
                        templateDocument.Styles.Add(style);
                    }
                    else
                    {
                        // Appends another template copy after the earlier weeks and advances
                        // sectionIndex by one, so the indexing expects each copy to add exactly
                        // one section. Placeholders in earlier sections were already stripped by
                        // the regex at the end of their own week, so the document-wide Replace
                        // calls below reach only this copy.
                        templateDocument.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                        sectionIndex += 1;
                    }

                    // Table positions are counted from 1, starting with the meeting-parts table.
                    // tableIndex advances after each table that is kept and stays put when a table
                    // is removed, because the next table then slides into that position.
                    int tableIndex = 1;

                    // Each Replace passes case-sensitive and whole-word matching and replaces
                    // every occurrence in the document. A placeholder used in several cells is
                    // therefore filled everywhere at once.
                    templateDocument.Replace("<REPORT_NAME>", programUI.WeeklyOverview, true, true);

                    // A language group with a positive ID shows its own name as the congregation
                    // name; zero and negative IDs show the congregation's name.
                    if (LanguageGroup.ID > 0)
                    {
                        templateDocument.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
                    }
                    else
                    {
                        templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    }

                    // The print stamp is the Printed label followed by the current local date in
                    // the short date format from settings.
                    templateDocument.Replace("<PRINTED>", programUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                    string weekHeader = "";

                    if (!string.IsNullOrEmpty(weekHeader))
                    {
                        weekHeader = HelperMethods.GetDateRangeString(week.Date, week.Date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, cultureInfo, false, false) + Environment.NewLine + weekHeader;
                    }
                    else
                    {
                        // The week header is the date range from week.Date to six days later,
                        // formatted with the settings' range format in the selected culture.
                        weekHeader = HelperMethods.GetDateRangeString(week.Date, week.Date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, cultureInfo, false, false);
                    }

                    // Events for this week and group feed the header line, the circuit overseer
                    // and meeting-day-change handling, and both duty schedules below.
                    var congregationEvents = JWSchedulerDataObject.GetCongregationEventsThisWeek(week.Date, LanguageGroup.ID);

                    // Only the first event of each of these two types is used; later events of the
                    // same type do not affect dates or texts.
                    var hasCOEvent = congregationEvents.FirstOrDefault(x => x.Type == EventTypes.CircuitOverseer);
                    var hasMDEvent = congregationEvents.FirstOrDefault(x => x.Type == EventTypes.MeetingDayChange);

                    string eventsHeader = "";

                    // Event labels come from the data object's ProgramUI through EventTypeToIndex,
                    // not from the group-selected programUI. Example: events labelled A and B
                    // build "A, B, ", which is trimmed below to "A, B".
                    foreach (var congregationEvent in congregationEvents)
                    {
                        eventsHeader += (JWSchedulerDataObject.ProgramUI.EventTypes[JWSchedulerDataObject.EventTypeToIndex(congregationEvent.Type)] + ", ");
                    }

                    // Trailing spaces are trimmed first and trailing commas second, so the final
                    // ", " disappears. With no events the string stays empty and no second header
                    // line is added.
                    eventsHeader = eventsHeader.TrimEnd(' ').TrimEnd(',');

                    if (!string.IsNullOrEmpty(eventsHeader))
                    {
                        weekHeader += Environment.NewLine + eventsHeader;
                    }
                    
                    // The header has one or two lines: the date range, then the event list when
                    // there is one.
                    templateDocument.Replace("<WEEK>", weekHeader, true, true);

                    // The midweek meeting is matched on the date part only. Without a match the
                    // whole midweek block is skipped, its placeholders are stripped later by the
                    // regex, and tableIndex does not advance.
                    Meeting matchedCLMMeeting = meetings.FirstOrDefault(x => x.Date.Date == week.Date.Date);

                    if (matchedCLMMeeting != null)
                    {
                        // The school count decides how many numbered placeholder sets, such as
                        // <BRS2_MEM>, the school loop below fills.
                        var numberOfSchools = GetNumberOfSchools(matchedCLMMeeting.Date);

                        // Meeting date precedence: a circuit overseer event moves it to the day
                        // after week.Date. Otherwise a day-change event on a weekday uses that
                        // event's start date. Otherwise, any group ID other than -2 uses the
                        // group's midweek day. The congregation default computed here remains only
                        // for ID -2 without either event override.
                        DateTime meetingDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(week.Date, JWSchedulerDataObject);
                        if (hasCOEvent != null)
                        {
                            // Circuit overseer weeks use the day after week.Date even when a
                            // day-change event exists in the same week.
                            meetingDate = week.Date.AddDays(1);
                        }
                        else if (hasMDEvent != null)
                        {
                            // Only a weekday start date moves the midweek meeting; a weekend start
                            // date is handled by the weekend date logic further down.
                            // StartDate.Value requires the event to carry a start date.
                            if (!HelperMethods.IsWeekendDate(hasMDEvent.StartDate.Value))
                            {
                                meetingDate = hasMDEvent.StartDate.Value;
                            }
                            else if (LanguageGroup.ID != -2)
                            {
                                // A day-change event on a weekend leaves the midweek meeting on
                                // the group's usual day, except for group ID -2.
                                meetingDate = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(week.Date, LanguageGroup);
                            }
                        }
                        else if (LanguageGroup.ID != -2)
                        {
                            meetingDate = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(week.Date, LanguageGroup);
                        }

                        // The title row shows the meeting date in short format, then " | ", then
                        // the Digging talk theme.
                        templateDocument.Replace("<WEEK_TITLE>", meetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " | " + matchedCLMMeeting.DiggingTalkTheme, true, true);

                        // Section labels are filled from the selected language's texts. <CHAIRMAN>
                        // is filled again for the weekend further down, which matters only when
                        // this block did not run.
                        templateDocument.Replace("<CHAIRMAN>", programUI.Chairman, true, true);
                        templateDocument.Replace("<PRAYER>", programUI.Prayer, true, true);
                        templateDocument.Replace("<OPENING_PRAYER>", programUI.OpeningPrayer, true, true);
                        templateDocument.Replace("<CLOSING_PRAYER>", programUI.ClosingPrayer, true, true);

                        templateDocument.Replace("<MAIN_HALL>", programUI.MainHall, true, true);
                        templateDocument.Replace("<TREASURES_FROM_GODS_WORD>", programUI.TreasuresFromGodsWord, true, true);
                        templateDocument.Replace("<APPLY_YOURSELF_TO_THE_FIELD_MINISTRY>", programUI.ApplyYourselfToTheFieldMinistry, true, true);
                        templateDocument.Replace("<LIVING_AS_CHRISTIANS>", programUI.LivingAsChristians, true, true);
                        templateDocument.Replace("<WEEKEND_DUTIES>", programUI.WeekendDuties, true, true);

                        // Themes come straight from the matched meeting. Apply parts 3 and 4 are
                        // blanked when their type is Blank, and their rows are removed below.
                        templateDocument.Replace("<TREASURES_THEME>", matchedCLMMeeting.TreasuresTalkTheme, true, true);
                        templateDocument.Replace("<DIGGING_FOR_SPIRITUAL_GEMS>", matchedCLMMeeting.DiggingTalkText, true, true);
                        templateDocument.Replace("<READING>", matchedCLMMeeting.BibleReadingTheme, true, true);

                        templateDocument.Replace("<AP1>", matchedCLMMeeting.Apply1Theme, true, true);
                        templateDocument.Replace("<AP2>", matchedCLMMeeting.Apply2Theme, true, true);

                        if (matchedCLMMeeting.Apply3Type == SchoolPartTypes.Blank)
                        {
                            templateDocument.Replace("<AP3>", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<AP3>", matchedCLMMeeting.Apply3Theme, true, true);
                        }

                        if (matchedCLMMeeting.Apply4Type == SchoolPartTypes.Blank)
                        {
                            templateDocument.Replace("<AP4>", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<AP4>", matchedCLMMeeting.Apply4Theme, true, true);
                        }

                        // In a circuit overseer week the Bible study heading becomes the
                        // overseer's service talk, and the conductor/reader label is cleared.
                        // Otherwise the heading gets a fixed 30, programUI.SPACECHAR and the
                        // minutes word in parentheses.
                        if (hasCOEvent != null)
                        {
                            templateDocument.Replace("<CBS>", programUI.CircuitOverseer + ": " + hasCOEvent.MidweekServiceTalkTheme, true, true);
                            templateDocument.Replace("<COND_READ>", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<CBS>", programUI.CongregationBibleStudy + " (30" + programUI.SPACECHAR + programUI.Minutes + ")", true, true);
                            templateDocument.Replace("<COND_READ>", programUI.Conductor + "/" + programUI.Reader, true, true);
                        }

                        var living1Theme = "";
                        var living2Theme = "";
                        var living1Len = 0;
                        var living2Len = 0;

                        // Living part themes and lengths come from the CLM schedule for the same
                        // date. Without one, both themes stay empty and the LP2 row is removed.
                        var clmSchedule = JWSchedulerDataObject.CLMSchedules.FirstOrDefault(x => x.Date.Date == matchedCLMMeeting.Date.Date);

                        if (clmSchedule != null)
                        {
                            living1Len = clmSchedule.Living1Length;
                            living1Theme = clmSchedule.Living1Theme;

                            living2Len = clmSchedule.Living2Length;
                            living2Theme = clmSchedule.Living2Theme;
                        }

                        // The length is appended only to a non-empty theme. Example: theme T with
                        // Living1Length 15 becomes "T (15 ", then the minutes word, then ")".
                        if (living1Theme != "")
                        {
                            living1Theme += " (" + living1Len.ToString() + " " + programUI.Minutes + ")";
                        }

                        // <LP1> is always replaced, empty or not, so its row stays even without a
                        // theme; only the second living part can lose its row.
                        templateDocument.Replace("<LP1>", living1Theme, true, true);

                        // Without a second living part, its placeholder is not replaced; instead
                        // its whole row is removed.
                        if (living2Theme != "")
                        {
                            living2Theme += " (" + living2Len.ToString() + " " + programUI.Minutes + ")";
                            templateDocument.Replace("<LP2>", living2Theme, true, true);
                        }
                        else
                        {
                            // Rows are removed from the highest index down (14, then 11, then 10),
                            // so each removal leaves the lower template positions unchanged.
                            // Removing 10 first would shift the rows meant for 11 and 14 up by
                            // one.
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(14);
                        }

                        // Apply part 4's row at 11 goes before apply part 3's row at 10 for the
                        // same reason: descending order keeps the fixed template indices valid.
                        if (matchedCLMMeeting.Apply4Type == SchoolPartTypes.Blank)
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(11);
                        }

                        if (matchedCLMMeeting.Apply3Type == SchoolPartTypes.Blank)
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(10);
                        }
                               
                        // Each GetPersonName call also records the person in personsWithPart. An
                        // empty result means no school 1 assignment for that part, or no matching
                        // person.
                        templateDocument.Replace("<CHAIRMAN_MEM>", GetPersonName(matchedCLMMeeting.Date, PartTypes.Chairman, 1), true, true);
                        templateDocument.Replace("<OPENINGPRAYER>", GetPersonName(matchedCLMMeeting.Date, PartTypes.OpeningPrayer, 1), true, true);
                        templateDocument.Replace("<CLOSINGPRAYER>", GetPersonName(matchedCLMMeeting.Date, PartTypes.ClosingPrayer, 1), true, true);
                        
                        var aux = "";
                        var treasuresMem = "";
                        var gemsMem = "";
                        var Living1Mem = "";
                        var Living2Mem = "";
                        var CBSMem = "";
                        var CBSReaderMem = "";

                        // Main-hall parts are looked up for school 1 only, even when more schools
                        // run.
                        treasuresMem = GetPersonName(matchedCLMMeeting.Date, PartTypes.TreasuresTalk, 1);
                        gemsMem = GetPersonName(matchedCLMMeeting.Date, PartTypes.Gems, 1);
                        Living1Mem = GetPersonName(matchedCLMMeeting.Date, PartTypes.Living1, 1);
                        Living2Mem = GetPersonName(matchedCLMMeeting.Date, PartTypes.Living2, 1);
                        CBSMem = GetPersonName(matchedCLMMeeting.Date, PartTypes.CBS, 1);
                        CBSReaderMem = GetPersonName(matchedCLMMeeting.Date, PartTypes.CBSReader, 1);

                        // One pass per school, with i building the placeholder names. For example,
                        // i = 2 gives <BRS2_MEM> and <AP1S2_MEM> through <AP4S2_MEM>. With one
                        // school only the S1 set is filled, and any S2 or S3 placeholders are
                        // stripped by the regex later.
                        for (int i = 1; i <= numberOfSchools; i++)
                        {             
                            // School 2 supplies the auxiliary counselor. School 3 adds its
                            // CBSReader assignee on a new line below, so aux can hold two names.
                            if (i == 2)
                            {
                                aux = GetPersonName(matchedCLMMeeting.Date, PartTypes.AuxiliaryCounselor, i);
                            }
                            else if (i == 3 && GetPersonName(matchedCLMMeeting.Date, PartTypes.CBSReader, i) != "")
                            {
                                aux = aux + Environment.NewLine + GetPersonName(matchedCLMMeeting.Date, PartTypes.CBSReader, i);
                            }

                            // The Bible reading placeholder is replaced only when someone is
                            // assigned. GetPersonName runs again inside the branch, so that person
                            // is added to personsWithPart twice.
                            string brsMem = GetPersonName(matchedCLMMeeting.Date, PartTypes.BibleReading, i);

                            if (brsMem != "")
                            {
                                templateDocument.Replace("<BRS" + i + "_MEM>", GetPersonName(matchedCLMMeeting.Date, PartTypes.BibleReading, i), true, true);
                            }

                            // Each apply part shows the student and, on a new line, the assistant
                            // when there is one. The assistant lookup runs twice, once to test and
                            // once to append, and each run adds a key.
                            string ap1MemName = GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply1, i);

                            if (GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply1Assistant, i) != "")
                            {
                                ap1MemName = ap1MemName + Environment.NewLine + GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply1Assistant, i);
                            }

                            string ap2MemName = GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply2, i);

                            if (GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply2Assistant, i) != "")
                            {
                                ap2MemName = ap2MemName + Environment.NewLine + GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply2Assistant, i);
                            }

                            string ap3MemName = GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply3, i);

                            if (GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply3Assistant, i) != "")
                            {
                                ap3MemName = ap3MemName + Environment.NewLine + GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply3Assistant, i);
                            }

                            string ap4MemName = GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply4, i);

                            if (GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply4Assistant, i) != "")
                            {
                                ap4MemName = ap4MemName + Environment.NewLine + GetPersonName(matchedCLMMeeting.Date, PartTypes.Apply4Assistant, i);
                            }

                            // Empty names are written too, so these placeholders are cleared even
                            // for unassigned parts.
                            templateDocument.Replace("<AP1S" + i + "_MEM>", ap1MemName, true, true);
                            templateDocument.Replace("<AP2S" + i + "_MEM>", ap2MemName, true, true);
                            templateDocument.Replace("<AP3S" + i + "_MEM>", ap3MemName, true, true);
                            templateDocument.Replace("<AP4S" + i + "_MEM>", ap4MemName, true, true);
                        }

                        // With an auxiliary counselor, the aux labels and names are filled.
                        // Otherwise the aux placeholders are cleared and the conductor and reader
                        // labels are set here.
                        if (!string.IsNullOrWhiteSpace(aux))
                        {
                            templateDocument.Replace("<AUX_MEM>", aux, true, true);
                            templateDocument.Replace("<AUX_COUNSELOR>", programUI.AuxiliaryClassroomCounselor, true, true);
                            templateDocument.Replace("<AUX_CLASS>", programUI.AuxiliaryClassroom, true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<CONDUCTOR>", programUI.Conductor, true, true);
                            templateDocument.Replace("<CBS_READER>", programUI.Reader, true, true);

                            templateDocument.Replace("<AUX_MEM>", "", true, true);
                            templateDocument.Replace("<AUX_COUNSELOR>", "", true, true);
                            templateDocument.Replace("<AUX_CLASS>", "", true, true);
                        }

                        // Main-hall names are written after the school loop; an empty string
                        // clears its placeholder.
                        templateDocument.Replace("<TREASURES_MEM>", treasuresMem, true, true);
                        templateDocument.Replace("<GEMS_MEM>", gemsMem, true, true);
                        templateDocument.Replace("<LP1_MEM>", Living1Mem, true, true);
                        templateDocument.Replace("<LP2_MEM>", Living2Mem, true, true);

                        // In a circuit overseer week, the Bible study slot shows the overseer's
                        // name from the congregation record and the conductor and reader cells are
                        // cleared. Otherwise the assigned conductor and reader are shown.
                        if (hasCOEvent != null)
                        {
                            templateDocument.Replace("<CONDUCTOR>", "", true, true);
                            templateDocument.Replace("<CBS_READER>", "", true, true);
                            templateDocument.Replace("<CBS_MEM>", JWSchedulerDataObject.Congregation.CircuitOverseerName, true, true);
                            templateDocument.Replace("<CBS_READER_MEM>", "", true, true);
                        }
                        else
                        {
                            templateDocument.Replace("<CONDUCTOR>", programUI.Conductor, true, true);
                            templateDocument.Replace("<CBS_READER>", programUI.Reader, true, true);
                            templateDocument.Replace("<CBS_MEM>", CBSMem, true, true);
                            templateDocument.Replace("<CBS_READER_MEM>", CBSReaderMem, true, true);
                        }

                        // The meeting-parts table was kept, so the next table filled by position
                        // follows it.
                        tableIndex += 1;
                    }

                    // The weekend date is five days after week.Date. The code treats this as the
                    // week's Saturday and uses it for every weekend assignment lookup.
                    var weekendSaturdayDate = week.Date.AddDays(5);

                    // The default weekend meeting date is derived from that Saturday and the
                    // congregation settings; a day-change event on a weekend date replaces it
                    // below.
                    var weekendMeetingDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(weekendSaturdayDate, JWSchedulerDataObject.Congregation);

                    if (hasMDEvent != null)
                    {
                        if (HelperMethods.IsWeekendDate(hasMDEvent.StartDate.Value))
                        {
                            weekendMeetingDate = hasMDEvent.StartDate.Value;
                        }
                    }

                    // Only the date is printed, in the short date format.
                    templateDocument.Replace("<WEEKEND_DATE>", weekendMeetingDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                    templateDocument.Replace("<WEEKEND_MEETING>", programUI.WeekendMeeting, true, true);
                    templateDocument.Replace("<PUBLIC_TALK>", programUI.PublicTalk, true, true);
                    templateDocument.Replace("<PUBLIC_SPEAKER>", programUI.PublicSpeaker, true, true);
                    templateDocument.Replace("<CHAIRMAN>", programUI.Chairman, true, true);
                    templateDocument.Replace("<READER>", programUI.Reader, true, true);

                    // Weekend assignments are the first of each type on that Saturday, matched by
                    // date part and by the current language group ID.
                    var publicTalkAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.PublicTalk && x.Date.Date == weekendSaturdayDate.Date && x.LanguageGroupID == LanguageGroup.ID);

                    var chairmanWeekendAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Chairman && x.Date.Date == weekendSaturdayDate.Date && x.LanguageGroupID == LanguageGroup.ID);

                    var readerWeekendAssignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.WatchtowerReader && x.Date.Date == weekendSaturdayDate.Date && x.LanguageGroupID == LanguageGroup.ID);

                    // Hospitality is matched by type and Saturday only, with no language group
                    // filter.
                    var hostDuty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Hospitality && x.Date.Date == weekendSaturdayDate.Date);

                    var custom1Assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom1 && x.Date.Date == weekendSaturdayDate.Date && x.LanguageGroupID == LanguageGroup.ID);

                    var custom2Assignment = JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom2 && x.Date.Date == weekendSaturdayDate.Date && x.LanguageGroupID == LanguageGroup.ID);

                    // A public speaker is recorded under the speaker's congregation ID, and only
                    // when that ID is set. Every other weekend key uses the local congregation ID.
                    if (publicTalkAssignment != null && !string.IsNullOrWhiteSpace(publicTalkAssignment.PublicSpeakerCongregationID))
                    {
                        personsWithPart.Add(publicTalkAssignment.PublicSpeakerCongregationID + "-" + publicTalkAssignment.PersonID.ToString());
                    }

                    if (chairmanWeekendAssignment != null)
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + chairmanWeekendAssignment.PersonID.ToString());
                    }

                    if (readerWeekendAssignment != null)
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + readerWeekendAssignment.PersonID.ToString());
                    }

                    // Hospitality enters personsWithPart only when it is assigned to a person. A
                    // field service group assignment is shown but not recorded.
                    if (hostDuty != null && hostDuty.AssignTo == DutyAssignedToTypes.Person)
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + hostDuty.UserID.ToString());
                    }

                    if (custom1Assignment != null)
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + custom1Assignment.PersonID.ToString());
                    }

                    if (custom2Assignment != null)
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + custom2Assignment.PersonID.ToString());
                    }

                    string publicTalkWeekend = "";
                    string publicSpeakerWeekend = "";

                    // Talk and speaker texts stay empty when there is no public talk assignment.
                    if (publicTalkAssignment != null)
                    {
                        // The outline is found by number among the selected language's outlines.
                        // Its DisplayName is preferred over the name stored on the assignment.
                        var outlineTM = outlines.FirstOrDefault(x => x.Number == publicTalkAssignment.OutlineNumber);

                        // Circuit overseer weeks show the assigned outline name plus the
                        // overseer's service talk on a second line, and the overseer as speaker
                        // with the overseer label in parentheses.
                        if (hasCOEvent != null)
                        {
                            publicTalkWeekend = publicTalkAssignment.OutlineName + Environment.NewLine + programUI.ServiceTalk + ": " + hasCOEvent.WeekendServiceTalkTheme;
                            publicSpeakerWeekend = JWSchedulerDataObject.Congregation.CircuitOverseerName + Environment.NewLine + "(" + programUI.CircuitOverseer + ")";
                        }
                        else
                        {
                            if (outlineTM != null)
                            {
                                publicTalkWeekend = outlineTM.DisplayName;
                            }
                            else
                            {
                                publicTalkWeekend = publicTalkAssignment.OutlineName;
                            }

                            // Local speakers get the local display name and the congregation name.
                            // Visiting speakers are resolved through the public speaker lookups,
                            // which also receive the assignment.
                            if (publicTalkAssignment.PublicSpeakerCongregationID == JWSchedulerDataObject.Congregation.ID)
                            {
                                publicSpeakerWeekend = JWSchedulerDataObject.GetPersonDisplayName(publicTalkAssignment.SpeakerID) + Environment.NewLine + "(" + JWSchedulerDataObject.Congregation.Name + ")";
                            }
                            else
                            {
                                publicSpeakerWeekend = JWSchedulerDataObject.GetPublicSpeakerFullName(publicTalkAssignment.SpeakerID, publicTalkAssignment) + Environment.NewLine + "(" + JWSchedulerDataObject.GetPublicSpeakerCongregationName(publicTalkAssignment.PublicSpeakerCongregationID, publicTalkAssignment) + ")";
                            }
                        }
                    }

                    // Each weekend role resolves to a display name, or to an empty string when
                    // unassigned.
                    string chairmanWeekend = chairmanWeekendAssignment != null ? JWSchedulerDataObject.GetPersonDisplayName(chairmanWeekendAssignment.PersonID, false) : "";
                    string readerWeekend = readerWeekendAssignment != null ? JWSchedulerDataObject.GetPersonDisplayName(readerWeekendAssignment.PersonID, false) : "";
                    // Hospitality shows the field service group's name when assigned to a group,
                    // otherwise a person's display name; without a duty it is empty.
                    string hospitality = hostDuty != null ? hostDuty.AssignTo == DutyAssignedToTypes.FieldServiceGroup ? JWSchedulerDataObject.GetFieldServiceGroupName(hostDuty.UserID) : JWSchedulerDataObject.GetPersonDisplayName(hostDuty.UserID, false) : "";
                    string custom1 = custom1Assignment != null ? JWSchedulerDataObject.GetPersonDisplayName(custom1Assignment.PersonID, false) : "";
                    string custom2 = custom2Assignment != null ? JWSchedulerDataObject.GetPersonDisplayName(custom2Assignment.PersonID, false) : "";
                    string away = "";

                    // Away talks for the Saturday are all assignments of that type whose outgoing
                    // congregation is not the local one. No language group filter applies.
                    var awayPublicTalkAssignments = JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == weekendSaturdayDate.Date && x.Type == AssignmentTypes.AwayPublicTalk && x.OutgoingTalkCongregationID != JWSchedulerDataObject.Congregation.ID);

                    foreach (var awayPublicTalkAssignment in awayPublicTalkAssignments)
                    {
                        // Each entry is the speaker's name followed by the receiving
                        // congregation's name in parentheses.
                        away += JWSchedulerDataObject.GetPersonDisplayName(awayPublicTalkAssignment.PersonID, false) + " (" + JWSchedulerDataObject.GetPublicSpeakerCongregationName(awayPublicTalkAssignment.OutgoingTalkCongregationID, awayPublicTalkAssignment) + ")";

                        // A line break goes between entries but not after the last. Last() runs
                        // the query again and is compared by reference with the current item.
                        if (awayPublicTalkAssignment != awayPublicTalkAssignments.Last())
                        {
                            away += Environment.NewLine;
                        }
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + awayPublicTalkAssignment.PersonID.ToString());
                    }

                    if (publicTalkWeekend != null)
                    {
                        templateDocument.Replace("<PUBLIC_TALK_WEEKEND>", publicTalkWeekend, true, true);
                    }

                    if (publicSpeakerWeekend != null)
                    {
                        templateDocument.Replace("<PUBLIC_SPEAKER_WEEKEND>", publicSpeakerWeekend, true, true);
                    }

                    if (chairmanWeekend != null)
                    {
                        templateDocument.Replace("<CHAIRMAN_WEEKEND>", chairmanWeekend, true, true);
                    }

                    if (readerWeekend != null)
                    {
                        templateDocument.Replace("<READER_WEEKEND>", readerWeekend, true, true);
                    }

                    // Hospitality, custom and away labels are filled only when they have a value.
                    // Otherwise both label and name placeholders remain, and the final regex
                    // strips them, leaving the cells blank.
                    if (!string.IsNullOrWhiteSpace(hospitality))
                    {
                        templateDocument.Replace("<HOSPITALITY>", programUI.Hospitality, true, true);
                        templateDocument.Replace("<HOSPITALITY_WEEKEND>", hospitality, true, true);
                    }

                    // Custom assignment labels come from the congregation's two custom names,
                    // paired with the assigned person.
                    if (!string.IsNullOrWhiteSpace(custom1))
                    {
                        templateDocument.Replace("<WEEKEND_CUSTOM1_NAME>", custom1, true, true);
                        templateDocument.Replace("<WEEKEND_CUSTOM1>", JWSchedulerDataObject.Congregation.CustomPublicTalksLocal1, true, true);
                    }

                    if (!string.IsNullOrWhiteSpace(custom2))
                    {
                        templateDocument.Replace("<WEEKEND_CUSTOM2_NAME>", custom2, true, true);
                        templateDocument.Replace("<WEEKEND_CUSTOM2>", JWSchedulerDataObject.Congregation.CustomPublicTalksLocal2, true, true);
                    }

                    if (!string.IsNullOrWhiteSpace(away))
                    {
                        templateDocument.Replace("<AWAY_WEEKEND>", away, true, true);
                        templateDocument.Replace("<AWAY>", programUI.Away, true, true);
                    }

                    // The weekend table is kept in every case, so tableIndex advances
                    // unconditionally.
                    tableIndex += 1;

                    // Duty labels 1 to 8 come from the congregation. Replace fills them in every
                    // table that uses them, midweek and weekend alike.
                    templateDocument.Replace("<DUTY1>", JWSchedulerDataObject.Congregation.Duty1Name, true, true);
                    templateDocument.Replace("<DUTY2>", JWSchedulerDataObject.Congregation.Duty2Name, true, true);
                    templateDocument.Replace("<DUTY3>", JWSchedulerDataObject.Congregation.Duty3Name, true, true);
                    templateDocument.Replace("<DUTY4>", JWSchedulerDataObject.Congregation.Duty4Name, true, true);
                    templateDocument.Replace("<DUTY5>", JWSchedulerDataObject.Congregation.Duty5Name, true, true);
                    templateDocument.Replace("<DUTY6>", JWSchedulerDataObject.Congregation.Duty6Name, true, true);
                    templateDocument.Replace("<DUTY7>", JWSchedulerDataObject.Congregation.Duty7Name, true, true);
                    templateDocument.Replace("<DUTY8>", JWSchedulerDataObject.Congregation.Duty8Name, true, true);

                    // Midweek duties are built by LifeAndMinistryMeetingSchedule for this week,
                    // group, language texts, meetings and events. Its per-duty ID and name
                    // properties are read afterwards.
                    var lmmMeetingSchedule = new LifeAndMinistryMeetingSchedule(JWSchedulerDataObject);
                    lmmMeetingSchedule.CreateSchedule(week.Date, LanguageGroup, programUI, meetings, congregationEvents);

                    // Every non-blank person ID of the eight duties is recorded. Duties 4 and 8
                    // have up to four people; the others have up to two.
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty1P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty1P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty1P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty1P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty2P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty2P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty2P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty2P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty3P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty3P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty3P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty3P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty4P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty4P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P3ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty4P3ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P4ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty4P4ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty5P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty5P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty5P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty5P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty6P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty6P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty6P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty6P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty7P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty7P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty7P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty7P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P1ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty8P1ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P2ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty8P2ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P3ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty8P3ID);
                    }

                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P4ID))
                    {
                        personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + lmmMeetingSchedule.Duty8P4ID);
                    }

                    // Each duty's names are joined with line breaks, skipping blank later slots.
                    // Example: first slot "A" and second slot "B" give "A", a line break, then
                    // "B"; a blank second slot gives just "A".
                    var duty1ClmNames = lmmMeetingSchedule.Duty1P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty1P2Name))
                    {
                        duty1ClmNames = duty1ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty1P2Name;
                    }

                    var duty2ClmNames = lmmMeetingSchedule.Duty2P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty2P2Name))
                    {
                        duty2ClmNames = duty2ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty2P2Name;
                    }

                    var duty3ClmNames = lmmMeetingSchedule.Duty3P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty3P2Name))
                    {
                        duty3ClmNames = duty3ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty3P2Name;
                    }

                    var duty4ClmNames = lmmMeetingSchedule.Duty4P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P2Name))
                    {
                        duty4ClmNames = duty4ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty4P2Name;
                    }
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P3Name))
                    {
                        duty4ClmNames = duty4ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty4P3Name;
                    }
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty4P4Name))
                    {
                        duty4ClmNames = duty4ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty4P4Name;
                    }

                    var duty5ClmNames = lmmMeetingSchedule.Duty5P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty5P2Name))
                    {
                        duty5ClmNames = duty5ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty5P2Name;
                    }

                    var duty6ClmNames = lmmMeetingSchedule.Duty6P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty6P2Name))
                    {
                        duty6ClmNames = duty6ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty6P2Name;
                    }

                    var duty7ClmNames = lmmMeetingSchedule.Duty7P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty7P2Name))
                    {
                        duty7ClmNames = duty7ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty7P2Name;
                    }

                    var duty8ClmNames = lmmMeetingSchedule.Duty8P1Name;
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P2Name))
                    {
                        duty8ClmNames = duty8ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty8P2Name;
                    }
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P3Name))
                    {
                        duty8ClmNames = duty8ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty8P3Name;
                    }
                    if (!string.IsNullOrWhiteSpace(lmmMeetingSchedule.Duty8P4Name))
                    {
                        duty8ClmNames = duty8ClmNames + Environment.NewLine + lmmMeetingSchedule.Duty8P4Name;
                    }

                    // All eight name placeholders are written before any rows are removed, so a
                    // removed row takes its filled text with it.
                    templateDocument.Replace("<DUTY1_CLM_NAMES>", duty1ClmNames, true, true);
                    templateDocument.Replace("<DUTY2_CLM_NAMES>", duty2ClmNames, true, true);
                    templateDocument.Replace("<DUTY3_CLM_NAMES>", duty3ClmNames, true, true);
                    templateDocument.Replace("<DUTY4_CLM_NAMES>", duty4ClmNames, true, true);
                    templateDocument.Replace("<DUTY5_CLM_NAMES>", duty5ClmNames, true, true);
                    templateDocument.Replace("<DUTY6_CLM_NAMES>", duty6ClmNames, true, true);
                    templateDocument.Replace("<DUTY7_CLM_NAMES>", duty7ClmNames, true, true);
                    templateDocument.Replace("<DUTY8_CLM_NAMES>", duty8ClmNames, true, true);

                    // Row 4 is dropped when duties 7 and 8 are both empty, row 3 for duties 5 and
                    // 6, and row 2 for duties 3 and 4. Removing from 4 downward keeps the lower
                    // indices valid; duties 1 and 2 have no row removal of their own.
                    if (string.IsNullOrWhiteSpace(duty7ClmNames) && string.IsNullOrWhiteSpace(duty8ClmNames))
                    {
                        templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(4);
                    }

                    if (string.IsNullOrWhiteSpace(duty6ClmNames) && string.IsNullOrWhiteSpace(duty5ClmNames))
                    {
                        templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(3);
                    }

                    if (string.IsNullOrWhiteSpace(duty4ClmNames) && string.IsNullOrWhiteSpace(duty3ClmNames))
                    {
                        templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(2);
                    }

                    if (string.IsNullOrWhiteSpace(duty1ClmNames) && string.IsNullOrWhiteSpace(duty2ClmNames) && string.IsNullOrWhiteSpace(duty3ClmNames) && string.IsNullOrWhiteSpace(duty4ClmNames) && string.IsNullOrWhiteSpace(duty5ClmNames) && string.IsNullOrWhiteSpace(duty6ClmNames) && string.IsNullOrWhiteSpace(duty7ClmNames) && string.IsNullOrWhiteSpace(duty8ClmNames))
                    {
                        // With every duty empty, the whole table is removed and tableIndex stays,
                        // because the following table moves into this position.
                        templateDocument.Sections[sectionIndex].Tables.RemoveAt(tableIndex);
                    }
                    else
                    {
                        // The midweek duty table was kept, so the next table comes after it.
                        tableIndex += 1;
                    }

                    // Midweek Duties
                    if ((DutyAssignByPeriods)JWSchedulerDataObject.Congregation.DutiesAssignBy == DutyAssignByPeriods.Week)
                    {
                        // When duties are assigned by week, one duties table covers the week. It
                        // gets the general Duties heading, and the following table, which holds
                        // weekend duties in the other mode, is removed.
                        templateDocument.Replace("<MIDWEEK_DUTIES>", programUI.Duties, true, true);
                        templateDocument.Sections[sectionIndex].Tables.RemoveAt(tableIndex);
                    }
                    else
                    {
                        templateDocument.Replace("<MIDWEEK_DUTIES>", programUI.MidweekDuties, true, true);

                        // Weekend duties use the Saturday that GetNextWeekday returns for
                        // week.Date, passed together with the selected outlines and the week's
                        // events.
                        var saturday = HelperMethods.GetNextWeekday(week.Date, DayOfWeek.Saturday);

                        var weekendMeetingSchedule = new WeekendMeetingSchedule(JWSchedulerDataObject);
                        weekendMeetingSchedule.CreateSchedule(saturday, LanguageGroup, programUI, outlines, congregationEvents);

                        // Recorded as for the midweek duties: each non-blank person ID is keyed
                        // under the local congregation ID.
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty1P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty1P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty1P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty1P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty2P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty2P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty2P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty2P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty3P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty3P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty3P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty3P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" +  weekendMeetingSchedule.Duty4P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty4P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P3ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty4P3ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P4ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty4P4ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty5P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty5P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty5P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty5P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty6P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty6P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty6P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty6P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty7P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty7P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty7P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty7P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P1ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty8P1ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P2ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty8P2ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P3ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty8P3ID);
                        }

                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P4ID))
                        {
                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID  + "-" + weekendMeetingSchedule.Duty8P4ID);
                        }

                        // Weekend duty names are joined like the midweek ones, one line per filled
                        // slot, with up to four people in duties 4 and 8.
                        var duty1WeNames = weekendMeetingSchedule.Duty1P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty1P2Name))
                        {
                            duty1WeNames = duty1WeNames + Environment.NewLine + weekendMeetingSchedule.Duty1P2Name;
                        }

                        var duty2WeNames = weekendMeetingSchedule.Duty2P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty2P2Name))
                        {
                            duty2WeNames = duty2WeNames + Environment.NewLine + weekendMeetingSchedule.Duty2P2Name;
                        }

                        var duty3WeNames = weekendMeetingSchedule.Duty3P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty3P2Name))
                        {
                            duty3WeNames = duty3WeNames + Environment.NewLine + weekendMeetingSchedule.Duty3P2Name;
                        }

                        var duty4WeNames = weekendMeetingSchedule.Duty4P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P2Name))
                        {
                            duty4WeNames = duty4WeNames + Environment.NewLine + weekendMeetingSchedule.Duty4P2Name;
                        }
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P3Name))
                        {
                            duty4WeNames = duty4WeNames + Environment.NewLine + weekendMeetingSchedule.Duty4P3Name;
                        }
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty4P4Name))
                        {
                            duty4WeNames = duty4WeNames + Environment.NewLine + weekendMeetingSchedule.Duty4P4Name;
                        }

                        var duty5WeNames = weekendMeetingSchedule.Duty5P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty5P2Name))
                        {
                            duty5WeNames = duty5WeNames + Environment.NewLine + weekendMeetingSchedule.Duty5P2Name;
                        }

                        var duty6WeNames = weekendMeetingSchedule.Duty6P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty6P2Name))
                        {
                            duty6WeNames = duty6WeNames + Environment.NewLine + weekendMeetingSchedule.Duty6P2Name;
                        }

                        var duty7WeNames = weekendMeetingSchedule.Duty7P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty7P2Name))
                        {
                            duty7WeNames = duty7WeNames + Environment.NewLine + weekendMeetingSchedule.Duty7P2Name;
                        }

                        var duty8WeNames = weekendMeetingSchedule.Duty8P1Name;
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P2Name))
                        {
                            duty8WeNames = duty8WeNames + Environment.NewLine + weekendMeetingSchedule.Duty8P2Name;
                        }
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P3Name))
                        {
                            duty8WeNames = duty8WeNames + Environment.NewLine + weekendMeetingSchedule.Duty8P3Name;
                        }
                        if (!string.IsNullOrWhiteSpace(weekendMeetingSchedule.Duty8P4Name))
                        {
                            duty8WeNames = duty8WeNames + Environment.NewLine + weekendMeetingSchedule.Duty8P4Name;
                        }

                        // Placeholder names carry WE for the weekend table where the midweek table
                        // uses CLM, so the two tables share labels but not names.
                        templateDocument.Replace("<DUTY1_WE_NAMES>", duty1WeNames, true, true);
                        templateDocument.Replace("<DUTY2_WE_NAMES>", duty2WeNames, true, true);
                        templateDocument.Replace("<DUTY3_WE_NAMES>", duty3WeNames, true, true);
                        templateDocument.Replace("<DUTY4_WE_NAMES>", duty4WeNames, true, true);
                        templateDocument.Replace("<DUTY5_WE_NAMES>", duty5WeNames, true, true);
                        templateDocument.Replace("<DUTY6_WE_NAMES>", duty6WeNames, true, true);
                        templateDocument.Replace("<DUTY7_WE_NAMES>", duty7WeNames, true, true);
                        templateDocument.Replace("<DUTY8_WE_NAMES>", duty8WeNames, true, true);

                        // Same row pruning as the midweek duties table (rows 4, 3, 2 in that
                        // order), applied to the weekend table at the current tableIndex.
                        if (string.IsNullOrWhiteSpace(duty7WeNames) && string.IsNullOrWhiteSpace(duty8WeNames))
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(4);
                        }

                        if (string.IsNullOrWhiteSpace(duty6WeNames) && string.IsNullOrWhiteSpace(duty5WeNames))
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(3);
                        }

                        if (string.IsNullOrWhiteSpace(duty4WeNames) && string.IsNullOrWhiteSpace(duty3WeNames))
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(2);
                        }

                        // An all-empty weekend duty table is removed; otherwise tableIndex moves
                        // past it.
                        if (string.IsNullOrWhiteSpace(duty1WeNames) && string.IsNullOrWhiteSpace(duty2WeNames) && string.IsNullOrWhiteSpace(duty3WeNames) && string.IsNullOrWhiteSpace(duty4WeNames) && string.IsNullOrWhiteSpace(duty5WeNames) && string.IsNullOrWhiteSpace(duty6WeNames) && string.IsNullOrWhiteSpace(duty7WeNames) && string.IsNullOrWhiteSpace(duty8WeNames))
                        {
                            templateDocument.Sections[sectionIndex].Tables.RemoveAt(tableIndex);
                        }
                        else
                        {
                            tableIndex += 1;
                        }
                    }

                    // Cleaning and Garden Care
                    templateDocument.Replace("<CLEANING_GARDEN>", programUI.Cleaning + " & " + programUI.GardenCare, true, true);

                    // Each of the four cleaning types has up to two duty units for the week, shown
                    // as one line each with a second unit on a new line.
                    string cleaningT1Names = "";
                    string cleaningT2Names = "";
                    string cleaningT3Names = "";
                    string cleaningT4Names = "";

                    // The first duty of each type and unit whose date part equals week.Date is
                    // used; duties dated on other days of the week are not matched.
                    var cleaningT1D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType1U1);
                    var cleaningT1D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType1U2);
                    var cleaningT2D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType2U1);
                    var cleaningT2D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType2U2);
                    var cleaningT3D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType3U1);
                    var cleaningT3D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType3U2);
                    var cleaningT4D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType4U1);
                    var cleaningT4D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.CleaningType4U2);

                    // Name resolution by assignee kind: a person gives a display name, and a field
                    // service group or other group gives that group's name. Any other kind falls
                    // back to a neighbor congregation name read through NeighborCongregationID
                    // instead of UserID.
                    if (cleaningT1D1 != null)
                    {
                        if (cleaningT1D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT1Names = JWSchedulerDataObject.GetPersonDisplayName(cleaningT1D1.UserID, false);
                        }
                        else if (cleaningT1D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT1Names = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT1D1.UserID);
                        }
                        else if (cleaningT1D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT1Names = JWSchedulerDataObject.GetOtherGroupName(cleaningT1D1.UserID);
                        }
                        else
                        {
                            cleaningT1Names = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT1D1.NeighborCongregationID);
                        }
                    }

                    // The second unit is always preceded by a line break, so without a first unit
                    // the text starts with one. IsNullOrWhiteSpace still counts it as filled when
                    // the lookup returns a name.
                    if (cleaningT1D2 != null)
                    {
                        if (cleaningT1D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT1Names = cleaningT1Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(cleaningT1D2.UserID, false);
                        }
                        else if (cleaningT1D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT1Names = cleaningT1Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT1D2.UserID);
                        }
                        else if (cleaningT1D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT1Names = cleaningT1Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(cleaningT1D2.UserID);
                        }
                        else
                        {
                            cleaningT1Names = cleaningT1Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT1D2.NeighborCongregationID);
                        }
                    }

                    if (cleaningT2D1 != null)
                    {
                        if (cleaningT2D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT2Names = JWSchedulerDataObject.GetPersonDisplayName(cleaningT2D1.UserID, false);
                        }
                        else if (cleaningT2D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT2Names = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT2D1.UserID);
                        }
                        else if (cleaningT2D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT2Names = JWSchedulerDataObject.GetOtherGroupName(cleaningT2D1.UserID);
                        }
                        else
                        {
                            cleaningT2Names = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT2D1.NeighborCongregationID);
                        }
                    }

                    if (cleaningT2D2 != null)
                    {
                        if (cleaningT2D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT2Names = cleaningT2Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(cleaningT2D2.UserID, false);
                        }
                        else if (cleaningT2D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT2Names = cleaningT2Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT2D2.UserID);
                        }
                        else if (cleaningT2D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT2Names = cleaningT2Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(cleaningT2D2.UserID);
                        }
                        else
                        {
                            cleaningT2Names = cleaningT2Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT2D2.NeighborCongregationID);
                        }
                    }

                    if (cleaningT3D1 != null)
                    {
                        if (cleaningT3D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT3Names  = JWSchedulerDataObject.GetPersonDisplayName(cleaningT3D1.UserID, false);
                        }
                        else if (cleaningT3D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT3Names = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT3D1.UserID);
                        }
                        else if (cleaningT3D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT3Names = JWSchedulerDataObject.GetOtherGroupName(cleaningT3D1.UserID);
                        }
                        else
                        {
                            cleaningT3Names  = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT3D1.NeighborCongregationID);
                        }
                    }

                    if (cleaningT3D2 != null)
                    {
                        if (cleaningT3D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT3Names = cleaningT3Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(cleaningT3D2.UserID, false);
                        }
                        else if (cleaningT3D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT3Names = cleaningT3Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT3D2.UserID);
                        }
                        else if (cleaningT3D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT3Names = cleaningT3Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(cleaningT3D2.UserID);
                        }
                        else
                        {
                            cleaningT3Names = cleaningT3Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT3D2.NeighborCongregationID);
                        }
                    }

                    if (cleaningT4D1 != null)
                    {
                        if (cleaningT4D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT4Names = JWSchedulerDataObject.GetPersonDisplayName(cleaningT4D1.UserID, false);
                        }
                        else if (cleaningT4D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT4Names = JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT4D1.UserID);
                        }
                        else if (cleaningT4D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT4Names = JWSchedulerDataObject.GetOtherGroupName(cleaningT4D1.UserID);
                        }
                        else
                        {
                            cleaningT4Names = JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT4D1.NeighborCongregationID);
                        }
                    }

                    if (cleaningT4D2 != null)
                    {
                        if (cleaningT4D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            cleaningT4Names = cleaningT4Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(cleaningT4D2.UserID, false);
                        }
                        else if (cleaningT4D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            cleaningT4Names = cleaningT4Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(cleaningT4D2.UserID);
                        }
                        else if (cleaningT4D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            cleaningT4Names = cleaningT4Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(cleaningT4D2.UserID);
                        }
                        else
                        {
                            cleaningT4Names = cleaningT4Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(cleaningT4D2.NeighborCongregationID);
                        }
                    }

                    // Garden care follows the same two-unit scheme, with two types.
                    string gardenCaring1Names = "";
                    string gardenCaring2Names = "";

                    var gardenCaringT1D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.GardenCareType1U1);
                    var gardenCaringT1D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.GardenCareType1U2);
                    var gardenCaringT2D1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.GardenCareType2U1);
                    var gardenCaringT2D2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == week.Date.Date && x.Type == DutyTypes.GardenCareType2U2);

                    if (gardenCaringT1D1 != null)
                    {
                        if (gardenCaringT1D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            gardenCaring1Names = JWSchedulerDataObject.GetPersonDisplayName(gardenCaringT1D1.UserID, false);
                        }
                        else if (gardenCaringT1D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            gardenCaring1Names = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCaringT1D1.UserID);
                        }
                        else if (gardenCaringT1D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            gardenCaring1Names = JWSchedulerDataObject.GetOtherGroupName(gardenCaringT1D1.UserID);
                        }
                        else
                        {
                            gardenCaring1Names = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCaringT1D1.NeighborCongregationID);
                        }
                    }

                    if (gardenCaringT1D2 != null)
                    {
                        if (gardenCaringT1D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            gardenCaring1Names = gardenCaring1Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(gardenCaringT1D2.UserID, false);
                        }
                        else if (gardenCaringT1D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            gardenCaring1Names = gardenCaring1Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(gardenCaringT1D2.UserID);
                        }
                        else if (gardenCaringT1D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            gardenCaring1Names = gardenCaring1Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(gardenCaringT1D2.UserID);
                        }
                        else
                        {
                            gardenCaring1Names = gardenCaring1Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCaringT1D2.NeighborCongregationID);
                        }
                    }

                    if (gardenCaringT2D1 != null)
                    {               
                        if (gardenCaringT2D1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            gardenCaring2Names = JWSchedulerDataObject.GetPersonDisplayName(gardenCaringT2D1.UserID, false);
                        }
                        else if (gardenCaringT2D1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            gardenCaring2Names = JWSchedulerDataObject.GetFieldServiceGroupName(gardenCaringT2D1.UserID);
                        }
                        else if (gardenCaringT2D1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            gardenCaring2Names = JWSchedulerDataObject.GetOtherGroupName(gardenCaringT2D1.UserID);
                        }
                        else
                        {
                            gardenCaring2Names = JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCaringT2D1.NeighborCongregationID);
                        }
                    }

                    if (gardenCaringT2D2 != null)
                    {
                        if (gardenCaringT2D2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            gardenCaring2Names = gardenCaring2Names + Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(gardenCaringT2D2.UserID, false);
                        }
                        else if (gardenCaringT2D2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            gardenCaring2Names = gardenCaring2Names + Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(gardenCaringT2D2.UserID);
                        }
                        else if (gardenCaringT2D2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            gardenCaring2Names = gardenCaring2Names + Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(gardenCaringT2D2.UserID);
                        }
                        else
                        {
                            gardenCaring2Names = gardenCaring2Names + Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(gardenCaringT2D2.NeighborCongregationID);
                        }
                    }

                    // The table is removed only when every cleaning and garden name is empty.
                    // Otherwise rows are pruned: first the garden row at 2, then cleaning 3–4 at
                    // 2 or 3, then cleaning 1–2 at 1. Each removal refers to the current position,
                    // so the steps must run in this order: garden, cleaning 3–4, then cleaning
                    // 1–2.
                    if (string.IsNullOrWhiteSpace(cleaningT1Names) && string.IsNullOrWhiteSpace(cleaningT2Names) && string.IsNullOrWhiteSpace(cleaningT3Names) && string.IsNullOrWhiteSpace(cleaningT4Names) && string.IsNullOrWhiteSpace(gardenCaring1Names) && string.IsNullOrWhiteSpace(gardenCaring2Names))
                    {
                        // Removing the table leaves tableIndex unchanged, so the next table takes
                        // this position.
                        templateDocument.Sections[sectionIndex].Tables.RemoveAt(tableIndex);
                    }
                    else
                    {
                        // Labels and names are written only for filled types. Unfilled
                        // placeholders are either removed with their row or stripped by the final
                        // regex.
                        if (!string.IsNullOrWhiteSpace(gardenCaring1Names))
                        {
                            templateDocument.Replace("<GARDEN_TYPE1>", JWSchedulerDataObject.Congregation.GardenCareType1, true, true);
                            templateDocument.Replace("<GARDEN_TYPE1_MEMS>", gardenCaring1Names, true, true);
                        }

                        if (!string.IsNullOrWhiteSpace(gardenCaring2Names))
                        {
                            templateDocument.Replace("<GARDEN_TYPE2>", JWSchedulerDataObject.Congregation.GardenCareType2, true, true);
                            templateDocument.Replace("<GARDEN_TYPE2_MEMS>", gardenCaring2Names, true, true);
                        }

                        // The template has the garden row at index 2 and the cleaning 3–4 row
                        // at index 3. Garden is removed first, so the cleaning 3–4 row is at
                        // index 2 once the garden row is gone and at index 3 while it stays.
                        if (string.IsNullOrWhiteSpace(gardenCaring1Names) && string.IsNullOrWhiteSpace(gardenCaring2Names))
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(2);
                        }

                        // Cleaning types 3 and 4 share a row. Either one being filled keeps the
                        // row, and the empty one's placeholders are stripped later.
                        if (!string.IsNullOrWhiteSpace(cleaningT3Names))
                        {
                            templateDocument.Replace("<CLEANING_TYPE3>", JWSchedulerDataObject.Congregation.CleaningType3, true, true);
                            templateDocument.Replace("<CLEANING_TYPE3_MEMS>", cleaningT3Names, true, true);
                        }

                        if (!string.IsNullOrWhiteSpace(cleaningT4Names))
                        {
                            templateDocument.Replace("<CLEANING_TYPE4>", JWSchedulerDataObject.Congregation.CleaningType4, true, true);
                            templateDocument.Replace("<CLEANING_TYPE4_MEMS>", cleaningT4Names, true, true);
                        }

                        if (string.IsNullOrWhiteSpace(cleaningT3Names) && string.IsNullOrWhiteSpace(cleaningT4Names))
                        {
                            // Example: with garden and cleaning 3–4 both empty, index 2 is removed
                            // twice, first the garden row, then the cleaning 3–4 row that moved
                            // up. With garden filled, the cleaning 3–4 row is still at 3.
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(string.IsNullOrWhiteSpace(gardenCaring1Names) && string.IsNullOrWhiteSpace(gardenCaring2Names) ? 2 : 3);
                        }

                        // Cleaning types 1 and 2 share row 1, which lies before both earlier
                        // removals and so keeps its index.
                        if (!string.IsNullOrWhiteSpace(cleaningT1Names))
                        {
                            templateDocument.Replace("<CLEANING_TYPE1>", JWSchedulerDataObject.Congregation.CleaningType1, true, true);
                            templateDocument.Replace("<CLEANING_TYPE1_MEMS>", cleaningT1Names, true, true);
                        }

                        if (!string.IsNullOrWhiteSpace(cleaningT2Names))
                        {
                            templateDocument.Replace("<CLEANING_TYPE2>", JWSchedulerDataObject.Congregation.CleaningType2, true, true);
                            templateDocument.Replace("<CLEANING_TYPE2_MEMS>", cleaningT2Names, true, true);
                        }

                        // Row 1 is removed last. Every earlier removal was at index 2 or higher,
                        // so none of them shifted it.
                        if (string.IsNullOrWhiteSpace(cleaningT1Names) && string.IsNullOrWhiteSpace(cleaningT2Names))
                        {
                            templateDocument.Sections[sectionIndex].Tables[tableIndex].Rows.RemoveAt(1);
                        }

                        // The cleaning table was kept, so the field service table comes next.
                        tableIndex += 1;
                    }

                    // Field Service
                    if (includeFieldService == true)
                    {
                        // Weekday names come from the selected culture's DateTimeFormat, so they
                        // follow the report language.
                        templateDocument.Replace("<FIELD_SERVICE>", programUI.FieldService, true, true);

                        templateDocument.Replace("<MONDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Monday), true, true);
                        templateDocument.Replace("<TUESDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Tuesday), true, true);
                        templateDocument.Replace("<WEDNESDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Wednesday), true, true);
                        templateDocument.Replace("<THURSDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Thursday), true, true);
                        templateDocument.Replace("<FRIDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Friday), true, true);
                        templateDocument.Replace("<SATURDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Saturday), true, true);
                        templateDocument.Replace("<SUNDAY>", cultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Sunday), true, true);

                        var Mon = "";
                        var Tue = "";
                        var Wed = "";
                        var Thu = "";
                        var Fri = "";
                        var Sat = "";
                        var Sun = "";

                        // Field service meetings are built for week.Date, with or without
                        // addresses, then grouped by day offset from 0 for <MONDAY_FS> up to 6 for
                        // <SUNDAY_FS>.
                        var fsMeetingSchedule = new FieldServiceSchedule(JWSchedulerDataObject);
                        fsMeetingSchedule.CreateSchedule( week.Date, includeAddresses);

                        // Monday's meetings are ordered by time. Each block starts and ends with a
                        // line break, so consecutive blocks are separated by a blank line.
                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date).OrderBy(x => x.Time))
                        {
                            // Each block's lines are the title, the location, and the conductor
                            // label with the conductor's name, followed by the custom assignment
                            // and the Other text when each is set.
                            Mon += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Mon += fieldServiceMeeting.Location + Environment.NewLine;
                            Mon += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Mon += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Mon += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        // Only the leading line break of the first block is trimmed. Example: two
                        // meetings give the first block's three lines, a blank line, then the
                        // second block, and a final line break remains at the end.
                        Mon = Mon.TrimStart(['\r', '\n']);

                        // Each later day uses the same block layout, with offsets 1 through 6 from
                        // week.Date.
                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(1)).OrderBy(x => x.Time))
                        {
                            Tue += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Tue += fieldServiceMeeting.Location + Environment.NewLine;
                            Tue += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Tue += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Tue += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Tue = Tue.TrimStart(['\r', '\n']);

                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(2)).OrderBy(x => x.Time))
                        {
                            Wed += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Wed += fieldServiceMeeting.Location + Environment.NewLine;
                            Wed += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Wed += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Wed += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Wed = Wed.TrimStart(['\r', '\n']);

                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(3)).OrderBy(x => x.Time))
                        {
                            Thu += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Thu += fieldServiceMeeting.Location + Environment.NewLine;
                            Thu += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Thu += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Thu += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Thu = Thu.TrimStart(['\r', '\n']);

                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(4)).OrderBy(x => x.Time))
                        {
                            Fri += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Fri += fieldServiceMeeting.Location + Environment.NewLine;
                            Fri += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Fri += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Fri += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Fri = Fri.TrimStart(['\r', '\n']);

                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(5)).OrderBy(x => x.Time))
                        {
                            Sat += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Sat += fieldServiceMeeting.Location + Environment.NewLine;
                            Sat += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Sat += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Sat += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Sat = Sat.TrimStart(['\r', '\n']);

                        foreach (var fieldServiceMeeting in fsMeetingSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.Date.AddDays(6)).OrderBy(x => x.Time))
                        {
                            Sun += Environment.NewLine + fieldServiceMeeting.Title + Environment.NewLine;
                            Sun += fieldServiceMeeting.Location + Environment.NewLine;
                            Sun += programUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
                            {
                                Sun += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
                            }

                            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
                            {
                                Sun += fieldServiceMeeting.Other + Environment.NewLine;
                            }
                        }

                        Sun = Sun.TrimStart(['\r', '\n']);

                        // Empty day strings clear their placeholders, so days without meetings
                        // show blank cells.
                        templateDocument.Replace("<MONDAY_FS>", Mon, true, true);
                        templateDocument.Replace("<TUESDAY_FS>", Tue, true, true);
                        templateDocument.Replace("<WEDNESDAY_FS>", Wed, true, true);
                        templateDocument.Replace("<THURSDAY_FS>", Thu, true, true);
                        templateDocument.Replace("<FRIDAY_FS>", Fri, true, true);
                        templateDocument.Replace("<SATURDAY_FS>", Sat, true, true);
                        templateDocument.Replace("<SUNDAY_FS>", Sun, true, true);
                    }
                    else
                    {
                        // Without field service, the table at tableIndex is removed. This depends
                        // on every earlier removal and increment having left tableIndex on the
                        // field service table.
                        templateDocument.Sections[sectionIndex].Tables.RemoveAt(tableIndex); // Field service
                    }

                    // Non-greedy pattern: each match runs from a '<' to the nearest following '>',
                    // so neighbouring placeholders are removed one by one rather than as a single
                    // span.
                    var re = new Regex("<.*?>");

                    // Strips every placeholder still in the document, including those of empty
                    // optional parts. Because this runs each week, the next week's Replace calls
                    // find only the copy appended next. Filled text containing a '<' followed
                    // later by a '>' is cut in the same way.
                    templateDocument.Replace(re, "");
                }

                // The caller chooses the format; Word saves as Docx. A value matching none of the
                // four branches writes no file but still returns true.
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
                    // Image output renders only page 0 as a bitmap and saves it as PNG, so
                    // multi-page reports keep only their first page in this format.
                    templateDocument.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // Close releases the document after saving; each call builds a new one.
                templateDocument.Close();

                // Success returns true with every person key gathered across all weeks.
                return (true, personsWithPart);
            }
            catch (IOException)
            {
                // An IOException is reported with the file-in-use message. Dispatcher.Invoke runs
                // the dialog on the UI thread, where WPF windows must be created, and blocks this
                // method until the dialog is closed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };

                    view.ShowDialog();
                });

                // Failure still returns the keys gathered before the error.
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is the one closest to this method. With
                // file info requested, its line number is read; it is 0 when no symbol data is
                // available.
                var stackTrace = new StackTrace(ex, true);
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The dialog shows the method name, that line number and the full exception
                    // text.
                    var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };

                    view.ShowDialog();
                });

                // Returns the same false result as for IOException, with the keys gathered so far.
                return (false, personsWithPart);
            }
        }
       
        // Get Person Name
        private string GetPersonName(DateTime date, PartTypes partType, int school)
        {
            // Finds the person assigned to one part in one school for the current language group
            // and returns their display name, or an empty string.
            Person matchedPerson = null;

            // A match requires the exact DateTime, time included, plus part type, school number
            // and the current LanguageGroup ID; the first match wins.
            var matchedCLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);

            if (matchedCLMAssignment != null)
            {
                // The assigned person must exist in PersonsListHere; otherwise the part counts as
                // unassigned and nothing is recorded.
                matchedPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == matchedCLMAssignment.PersonID);
            }

            if (matchedPerson != null)
            {
                // Each successful lookup adds a key, so calling twice for the same part records
                // the person twice.
                personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + matchedPerson.PersonID.ToString());

                return matchedPerson.DisplayName;
            }

            // An empty string means no assignment or no person; callers test it with != "" or
            // IsNullOrWhiteSpace.
            return "";
        }

        // Get Number of CLM Schools
        private int GetNumberOfSchools(DateTime date)
        {
            // The count is 1, 2 or 3, taken from the highest school number found among that date's
            // CLM assignments, with 3 checked before 2.
            var numberOfSchools = 1;

            // Language groups with positive IDs always use one school.
            if (LanguageGroup.ID > 0)
            {
                return 1;
            }

            // Assignments of any language group count here, and the date must match exactly, time
            // included. Example: a date with assignments only in schools 1 and 2 gives 2.
            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 3))
            {
                numberOfSchools = 3;
            }
            else if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 2))
            {
                numberOfSchools = 2;
            }

            return numberOfSchools;
        }
        #endregion Methods
    }
}
