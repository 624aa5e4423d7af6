/*
 * Fills a Word template with one circuit overseer visit week and saves it as Word, PDF, XPS or a
 * PNG image, using Spire.Doc. Both public methods follow the same path: load the template, replace
 * angle-bracket placeholders with localized labels, the congregation name and a date range, query
 * the visit's activities ordered by date and time, write each activity, strip any placeholders
 * left, then save. SaveSchedule places activities in a grid table by weekday column and
 * time-category row. SaveScheduleAlternate writes a running list of paragraphs with one bold
 * heading per day. Both update CurrentProgress on the shared data object and report failures in
 * modal dialogs, returning false instead of throwing.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.CircuitOverseer
{
    /// <summary>
    /// Keeps no state between calls except the template field, which each save method reloads, so
    /// one instance can produce several reports one after another.
    /// </summary>
    class COVisitSchedulePrinter
    {
        /// <summary>
        /// The Spire.Doc document being built; each save method replaces it with a fresh load of
        /// the template, so it holds only the current call's output.
        /// </summary>
        private Document templateDocument;

        /// <summary>
        /// Stores the shared data object that supplies the congregation, its language strings and
        /// culture, settings, people, locations and visit activities read by both save methods.
        /// </summary>
        public COVisitSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// Save Schedule with Document and Table
        /// </summary>
        public bool SaveSchedule(CongregationEvent nextCOVisit, bool includeAddresses, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Every failure below, from loading the template to saving the output, ends in a
            // dialog and a false return; true means the output file was written.
            try
            {
                // A new Document on each call keeps placeholders replaced on a previous run from
                // carrying into this one.
                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);
                // Both flags are true, so matching is case-sensitive and whole-word: a placeholder
                // is swapped only where it appears exactly as written, angle brackets included.
                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerVisitSchedule, true, true);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                // The range runs from StartDate to six days later. For example, a start of 5 March
                // gives "March 05-11" because both ends share a month, while a start of 29 January
                // gives "January 29-February 04", naming the second month as well. Month names
                // come from the congregation culture, and "dd" keeps two digits.
                string dayRangeReplaceText = ((nextCOVisit.StartDate.Value.Month == nextCOVisit.StartDate.Value.AddDays(6).Month) ?
                    nextCOVisit.StartDate.Value.ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + nextCOVisit.StartDate.Value.AddDays(6).ToString("dd") :
                    nextCOVisit.StartDate.Value.ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + nextCOVisit.StartDate.Value.AddDays(6).ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                templateDocument.Replace("<DATE_RANGE>", dayRangeReplaceText, true, true);
                // DayNames is indexed from Sunday at 0, so index 2 is Tuesday here and Sunday
                // below uses index 0; every label comes out in the congregation language.
                templateDocument.Replace("<TUESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(2), true, true);
                templateDocument.Replace("<WEDNESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(3), true, true);
                templateDocument.Replace("<THURSDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(4), true, true);
                templateDocument.Replace("<FRIDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(5), true, true);
                templateDocument.Replace("<SATURDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(6), true, true);
                templateDocument.Replace("<SUNDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.DayNames.ElementAtOrDefault(0), true, true);
                templateDocument.Replace("<MORNING>", JWSchedulerDataObject.CongregationLanguageUI.Morning, true, true);
                templateDocument.Replace("<LUNCH>", JWSchedulerDataObject.CongregationLanguageUI.Lunch, true, true);
                templateDocument.Replace("<AFTERNOON>", JWSchedulerDataObject.CongregationLanguageUI.Afternoon, true, true);
                templateDocument.Replace("<DINNER>", JWSchedulerDataObject.CongregationLanguageUI.Dinner, true, true);
                templateDocument.Replace("<EVENING>", JWSchedulerDataObject.CongregationLanguageUI.Evening, true, true);
                // The printed stamp uses the user's date format setting with the current thread
                // culture, not the congregation culture used for the other dates.
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // The grid is the second table in the first section of the template. The indexes
                // computed below address its cells directly, so it needs seven day columns, Monday
                // to Sunday, and a row for each time category after row 0, which this code never
                // writes.
                Table tableLayout = templateDocument.Sections[0].Tables[1] as Table;

                // Get the COVisitActivities
                var activities = JWSchedulerDataObject.COVisitActivities.Where(x => x.Date.Date >= nextCOVisit.StartDate.Value.Date && x.Date.Date < nextCOVisit.StartDate.Value.AddDays(6).Date).OrderBy(x => x.Date).ThenBy(x => x.Time.TimeOfDay);

                // The query above keeps activities dated from StartDate up to, but not including,
                // StartDate plus six days, sorted by date and then time of day. It is a deferred
                // LINQ query, so each Count() and First() call here and inside the loop runs the
                // filter and sort again over COVisitActivities. If nothing matches, the user is
                // told no visit is scheduled.
                if (activities.Count() == 0)
                {
                    // Dispatcher.Invoke shows the dialog on the UI thread, so this also works when
                    // the method runs on a worker thread; ShowDialog blocks until the user closes
                    // it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        new CustomErrorView(JWSchedulerDataObject.ProgramUI.CircuitOverseerVisitNotScheduled) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                    // Returning here skips the placeholder cleanup and the save, so no output file
                    // is written or overwritten.
                    return false;
                }
                else
                {
                    // REPORT PROGRESS - START
                    JWSchedulerDataObject.CurrentProgress = 0d;
                    // Each activity adds an equal share, so the progress reaches 100 after the
                    // last one; with 8 activities each step is 12.5. The count cannot be zero on
                    // this branch.
                    double progressReportAdd = 100d / activities.Count();
                    // REPORT PROGRESS - END

                    // Hold old day and time category
                    DateTime oldDate = activities.First().Date;
                    // oldDate and oldTimeCategory identify the cell written last; when either
                    // differs from the current activity, the next write starts that activity's
                    // cell afresh.
                    COVisitTimeCategories oldTimeCategory = activities.First().TimeCategory;
                    foreach (COVisitActivity covActivity in activities)
                    {
                        // REPORT PROGRESS
                        JWSchedulerDataObject.CurrentProgress += progressReportAdd;

                        // DayOfWeek counts Sunday as 0, so Monday (1) maps to column 0 through
                        // Saturday (6) to column 5, and Sunday moves to the last column, 6. For
                        // example, a Wednesday (3) lands in column 2.
                        int tableLayoutColumnIndex = (covActivity.Date.DayOfWeek == DayOfWeek.Sunday ? 6 : (int)covActivity.Date.DayOfWeek - 1);
                        // Row 0 is left to the template, so time category 0 writes to row 1,
                        // category 1 to row 2, and so on.
                        int tableLayoutRowIndex = (int)(covActivity.TimeCategory + 1);

                        // Add:Activity-Time + Activity-MeetingType/Activity-Meal
                        if (covActivity == activities.First() || oldDate != covActivity.Date || oldTimeCategory != covActivity.TimeCategory)
                        {
                            // The first activity of a cell overwrites the text of the cell's first
                            // paragraph, replacing whatever the template held there.
                            string textToAdd = "";
                            // An activity marked NoArrangements shows only that label, without a
                            // time or type, and skips the location, people and notes further down.
                            if (covActivity.NoArrangements)
                            {
                                textToAdd = JWSchedulerDataObject.CongregationLanguageUI.NoArrangements;
                            }
                            else
                            {
                                // The time uses the user's time format in the congregation culture
                                // and is followed by a space before the type label.
                                textToAdd = covActivity.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo) + " ";
                                if (covActivity.Type == COVisitActivities.Meeting)
                                {
                                    // Meetings are labelled with their meeting type. Meal and
                                    // Other add no label, and every other type uses the activity
                                    // label indexed by its enum value. When the value is past the
                                    // end of the label list, ElementAtOrDefault returns null,
                                    // which appends nothing.
                                    textToAdd += JWSchedulerDataObject.CongregationLanguageUI.COVisitMeetingTypes.ElementAtOrDefault((int)covActivity.MeetingType);
                                }
                                else if (covActivity.Type != COVisitActivities.Meal && covActivity.Type != COVisitActivities.Other)
                                {
                                    textToAdd += JWSchedulerDataObject.CongregationLanguageUI.COVisitActivities.ElementAtOrDefault((int)covActivity.Type);
                                }
                            }
                            // SET TEXT
                            tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].Paragraphs[0].Text = textToAdd;
                        }
                        else
                        {
                            // Later activities in the same cell get their own paragraph. The
                            // leading vertical tab, which Word documents use as a line break
                            // inside a paragraph, puts a blank line before the time.
                            string textToAdd = "\x000B" + covActivity.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo) + " ";
                            if (covActivity.Type == COVisitActivities.Meeting)
                            {
                                // On this path the meeting type goes on its own line under the
                                // time, unlike the first-activity branch.
                                textToAdd += "\x000B" + JWSchedulerDataObject.CongregationLanguageUI.COVisitMeetingTypes.ElementAtOrDefault((int)covActivity.MeetingType);
                            }
                            else if (covActivity.Type != COVisitActivities.Meal && covActivity.Type != COVisitActivities.Other)
                            {
                                textToAdd += JWSchedulerDataObject.CongregationLanguageUI.COVisitActivities.ElementAtOrDefault((int)covActivity.Type);
                            }
                            // SET TEXT
                            var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                            tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                            // Bold is set on the run returned by AppendText, so only this text is
                            // bold and the paragraphs added after it stay plain.
                            tableLayoutParagraph.AppendText(textToAdd).CharacterFormat.Bold = true;
                        }

                        // Updated after writing, so the next activity is compared against the cell
                        // just filled.
                        oldDate = covActivity.Date;
                        oldTimeCategory = covActivity.TimeCategory;

                        // Add Activity-Location
                        if (!covActivity.NoArrangements)
                        {
                            // A LocationID of 0 adds no location paragraph. Otherwise
                            // GetLocationName supplies the text, with includeAddresses passed
                            // along.
                            if (covActivity.LocationID != 0)
                            {
                                var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                tableLayoutParagraph.Text = JWSchedulerDataObject.GetLocationName(covActivity.LocationID, includeAddresses);
                            }
                            // Add Act-Pubs:COPartners | Add Act-Pubs:COWifePartners | Add Act-Pubs:Shepherding | Add Act:Meal-PublisherID | Add Meeting: MeetingType | Add Activity:Other-Publisher
                            if (covActivity.Type == COVisitActivities.Travel)
                            {
                                // If either partner ID is non-zero, an underlined heading
                                // paragraph is written, followed by a names paragraph; the second
                                // name is joined with " & " only when COPartner2ID is set.
                                if (covActivity.COPartner1ID != 0 || covActivity.COPartner2ID != 0)
                                {
                                    var tableLayoutParagraph2 = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph2.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    tableLayoutParagraph2.AppendText(JWSchedulerDataObject.CongregationLanguageUI.COPartner).CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                                    var tableLayoutParagraph3 = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph3.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    tableLayoutParagraph3.Text = (JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner1ID, false)) + (covActivity.COPartner2ID != 0 ? " & " + JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner2ID, false) : "");
                                }
                                // The same two-paragraph layout for the wife's partners under its
                                // own heading; it can appear together with the block above.
                                if (covActivity.COWifePartner1ID != 0 || covActivity.COWifePartner2ID != 0)
                                {
                                    var tableLayoutParagraph2 = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph2.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    tableLayoutParagraph2.AppendText(JWSchedulerDataObject.CongregationLanguageUI.COWifePartner).CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                                    var tableLayoutParagraph3 = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph3.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    tableLayoutParagraph3.Text = (JWSchedulerDataObject.GetPersonDisplayName(covActivity.COWifePartner1ID, false)) + (covActivity.COWifePartner2ID != 0 ? " & " + JWSchedulerDataObject.GetPersonDisplayName(covActivity.COWifePartner2ID, false) : "");
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Shepherding)
                            {
                                // Shepherding shows only the person in COPartner1ID.
                                var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                tableLayoutParagraph.Text = JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner1ID, false);
                            }
                            else if (covActivity.Type == COVisitActivities.Meal)
                            {
                                // The meal host is looked up directly in PersonsListHere by
                                // PublisherID; if there is no match, nothing is added for the
                                // host.
                                Person mealPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == covActivity.PublisherID);
                                if (mealPerson != null)
                                {
                                    var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    string mealText = mealPerson.DisplayName;
                                    // With addresses on, the address follows on a new line within
                                    // the same paragraph.
                                    if (includeAddresses)
                                        mealText += "\x000B" + mealPerson.Address;
                                    tableLayoutParagraph.AppendText(mealText);
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Meeting)
                            {
                                var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                // Midweek meetings show the visit's midweek service talk theme. A
                                // meeting type other than midweek or weekend leaves this new
                                // paragraph empty.
                                if (covActivity.MeetingType == COVisitMeetingTypes.MidweekMeeting)
                                {
                                    tableLayoutParagraph.AppendText(JWSchedulerDataObject.CongregationLanguageUI.ServiceTalk + ": " + nextCOVisit.MidweekServiceTalkTheme);
                                }
                                else if (covActivity.MeetingType == COVisitMeetingTypes.WeekendMeeting)
                                {
                                    // WEEKEND SERVICE
                                    DateTime beforeServiceDate = covActivity.Date;
                                    // A Sunday meeting looks up the public talk by the previous
                                    // day's date, so a meeting on Sunday the 10th asks
                                    // GetPublicTalkOutlineTheme for Saturday the 9th; any other
                                    // day uses its own date.
                                    if (covActivity.Date.DayOfWeek == DayOfWeek.Sunday)
                                        beforeServiceDate = beforeServiceDate.AddDays(-1);
                                    // One paragraph holds the public talk theme and, after a line
                                    // break, the weekend service talk theme with its closing song
                                    // number in parentheses.
                                    tableLayoutParagraph.AppendText(JWSchedulerDataObject.CongregationLanguageUI.PublicTalk + ": " + JWSchedulerDataObject.GetPublicTalkOutlineTheme(beforeServiceDate)
                                                                        + "\x000B" + JWSchedulerDataObject.CongregationLanguageUI.ServiceTalk + ": " + nextCOVisit.WeekendServiceTalkTheme + " (" + JWSchedulerDataObject.CongregationLanguageUI.ClosingSong + " " + nextCOVisit.WeekendClosingSong.ToString() + ")");
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Other)
                            {
                                var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                // Other activities show the person in PublisherID.
                                tableLayoutParagraph.Text = JWSchedulerDataObject.GetPersonDisplayName(covActivity.PublisherID, false);
                            }
                            // Add Act:Notes
                            if (covActivity.Type != COVisitActivities.Shepherding)
                            {
                                // Notes are skipped for shepherding and when the string is empty;
                                // italics apply only to the notes run.
                                if (covActivity.Notes != "")
                                {
                                    var tableLayoutParagraph = tableLayout.Rows[tableLayoutRowIndex].Cells[tableLayoutColumnIndex].AddParagraph();
                                    tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                    tableLayoutParagraph.AppendText(covActivity.Notes).CharacterFormat.Italic = true;
                                }
                            }
                        }
                    }
                }

                // The non-greedy pattern removes each remaining angle-bracket span separately, so
                // "<A> text <B>" keeps " text ". It also removes any angle-bracketed text that
                // names, addresses or notes put into the document.
                var reg = new Regex("<.*?>");
                templateDocument.Replace(reg, "");
                // Only these four formats are written. The Image case renders just the first page
                // as a metafile and saves it in PNG format.
                if (fileFormat == ReportFileFormats.Word) templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF) templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS) templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image) templateDocument.SaveToImages(0, ImageType.Metafile).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                // Close is reached only after a successful save.
                templateDocument.Close();
                return true;
            }
            catch (IOException)
            {
                // File already exists and opened
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // An IOException, for example when another program holds the output file open,
                    // gets this message instead of the general error dialog.
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                // The stack trace is built from the exception with file information. Its last
                // frame is the method that caught the exception, so the reported line lies within
                // this method; GetFileLineNumber returns 0 when no debug symbols are available.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                { new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return false;
            }
        }

        /// <summary>
        /// Save Schedule with Document only
        /// </summary>
        public bool SaveScheduleAlternate(CongregationEvent nextCOVisit, bool includeAddresses, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Loading, placeholder replacement, the activity query, progress reporting and error
            // handling match SaveSchedule. Only the report name, congregation, date range and
            // printed stamp are filled in here; any other placeholders are cleared by the regex at
            // the end.
            try
            {
                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);
                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CircuitOverseerVisitSchedule, true, true);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                string dayRangeReplaceText = ((nextCOVisit.StartDate.Value.Month == nextCOVisit.StartDate.Value.AddDays(6).Month) ?
                    nextCOVisit.StartDate.Value.ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + nextCOVisit.StartDate.Value.AddDays(6).ToString("dd") :
                    nextCOVisit.StartDate.Value.ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + nextCOVisit.StartDate.Value.AddDays(6).ToString("MMMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                templateDocument.Replace("<DATE_RANGE>", dayRangeReplaceText, true, true);
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Writing starts in the first paragraph of the template's second section, and
                // later paragraphs are appended to that same section.
                Paragraph tableLayoutParagraph = (templateDocument.Sections[1].Paragraphs[0]);

                // Lets only the first day heading reuse that template paragraph; each later
                // heading gets a paragraph of its own.
                bool headDateIsForFirstActivity = true;

                // Get the COVisitActivities
                var activities = JWSchedulerDataObject.COVisitActivities.Where(x => x.Date.Date >= nextCOVisit.StartDate.Value.Date && x.Date.Date < nextCOVisit.StartDate.Value.AddDays(6).Date).OrderBy(x => x.Date).ThenBy(x => x.Time.TimeOfDay);

                // Same query and six-day window as SaveSchedule; if it is empty, the not-scheduled
                // message is shown and nothing is written.
                if (activities.Count() == 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        new CustomErrorView(JWSchedulerDataObject.ProgramUI.CircuitOverseerVisitNotScheduled) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                    return false;
                }
                else
                {
                    // REPORT PROGRESS - START
                    JWSchedulerDataObject.CurrentProgress = 0d;
                    // The same equal per-activity share as in SaveSchedule; for example, 4
                    // activities advance progress by 25 each.
                    double progressReportAdd = 100d / activities.Count();
                    // REPORT PROGRESS - END

                    // Hold old day
                    DateTime oldDate = activities.First().Date;
                    // Only the date is tracked here: a change of date writes a new day heading,
                    // and activities are not grouped by time category.
                    foreach (COVisitActivity covActivity in activities)
                    {
                        // REPORT PROGRESS
                        JWSchedulerDataObject.CurrentProgress += progressReportAdd;

                        // Add:Activity-Time + Activity-MeetingType/Activity-Meal
                        if (covActivity == activities.First() || oldDate != covActivity.Date)
                        {
                            // The first heading goes into the template paragraph and ends with a
                            // line break, so the first activity follows on the next line of that
                            // same paragraph.
                            if (headDateIsForFirstActivity)
                            {
                                headDateIsForFirstActivity = false;
                                // SET TEXT
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                // The day name uses "dddd" in the congregation culture and is set
                                // bold at 14 points.
                                var headerText = tableLayoutParagraph.AppendText(covActivity.Date.ToString("dddd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "\x000B");
                                headerText.CharacterFormat.Bold = true;
                                headerText.CharacterFormat.FontSize = 14;
                            }
                            else
                            {
                                // Each later heading gets a new paragraph that starts with a line
                                // break, giving a blank line above every day after the first; the
                                // day's first activity is then written into this same paragraph.
                                tableLayoutParagraph = templateDocument.Sections[1].AddParagraph();
                                // SET TEXT
                                tableLayoutParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                var headerText = tableLayoutParagraph.AppendText("\x000B" + covActivity.Date.ToString("dddd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "\x000B");
                                headerText.CharacterFormat.Bold = true;
                                headerText.CharacterFormat.FontSize = 14;
                            }
                        }
                        else
                        {
                            // Each further activity on the same day starts a paragraph of its own.
                            tableLayoutParagraph = templateDocument.Sections[1].AddParagraph();
                        }

                        // Updated before the text is written; only the heading decision above
                        // reads it.
                        oldDate = covActivity.Date;

                        // Both strings start empty for each activity; locationText stays empty
                        // when there is no location or when it is not found.
                        string timeText = "";
                        string locationText = "";
                        if (covActivity.NoArrangements)
                        {
                            // NoArrangements prints the time-category label in bold at 12 points,
                            // followed by " | " and the no-arrangements text at 11 points; nothing
                            // else is added for that activity.
                            var textElementTimeCategory = tableLayoutParagraph.AppendText(JWSchedulerDataObject.CongregationLanguageUI.COVisitTimeCategories.ElementAtOrDefault((int)covActivity.TimeCategory));
                            textElementTimeCategory.CharacterFormat.Bold = true;
                            textElementTimeCategory.CharacterFormat.FontSize = 12;
                            var textElementNoArrangements = tableLayoutParagraph.AppendText(" | " + JWSchedulerDataObject.CongregationLanguageUI.NoArrangements);
                            textElementNoArrangements.CharacterFormat.Bold = false;
                            textElementNoArrangements.CharacterFormat.FontSize = 11;
                        }
                        else
                        {
                            // Time in the user's format and congregation culture, a space, then a
                            // type label.
                            timeText = covActivity.Time.ToString(JWSchedulerDataObject.Settings.TimeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo) + " ";
                            // Meetings use their meeting type label. Unlike the grid version, Meal
                            // here gets its activity label, and only Other goes without one.
                            if (covActivity.Type == COVisitActivities.Meeting)
                            {
                                timeText += JWSchedulerDataObject.CongregationLanguageUI.COVisitMeetingTypes.ElementAtOrDefault((int)covActivity.MeetingType);
                            }
                            else if (covActivity.Type != COVisitActivities.Other)
                            {
                                timeText += JWSchedulerDataObject.CongregationLanguageUI.COVisitActivities.ElementAtOrDefault((int)covActivity.Type);
                            }
                            // SET TEXT
                            var timeElementText = tableLayoutParagraph.AppendText(timeText);
                            timeElementText.CharacterFormat.Bold = true;
                            timeElementText.CharacterFormat.FontSize = 12;

                            // Activity-Location
                            if (covActivity.LocationID != 0)
                            {
                                // The location is looked up directly in FieldServiceLocations by
                                // ID. Its name follows " | ", and with includeAddresses set, the
                                // address follows on a new line.
                                FieldServiceLocation covLocaiton = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == covActivity.LocationID);
                                if (covLocaiton != null)
                                {
                                    locationText = " | " + covLocaiton.Name;
                                    if (includeAddresses) locationText += "\x000B" + covLocaiton.Address;
                                }
                            }
                            // The run is appended even when empty and is set non-bold at 11
                            // points, so the location text differs in style from the bold time run
                            // before it.
                            var locationElementText = tableLayoutParagraph.AppendText(locationText);
                            locationElementText.CharacterFormat.Bold = false;
                            locationElementText.CharacterFormat.FontSize = 11;

                            // Add Act-Pubs:COPartners | Add Act-Pubs:COWifePartners | Add Act-Pubs:Shepherding | Add Act:Meal-PublisherID | Add Meeting: MeetingType | Add Activity:Other-Publisher
                            if (covActivity.Type == COVisitActivities.Travel)
                            {
                                if (covActivity.COPartner1ID != 0 || covActivity.COPartner2ID != 0)
                                {
                                    // The heading run is underlined, and the names run is set back
                                    // to no underline so it stays plain; the second name is joined
                                    // with " & " only when its ID is set.
                                    tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.CongregationLanguageUI.COPartner + ":").CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                                    tableLayoutParagraph.AppendText(" " + (JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner1ID, false)) + (covActivity.COPartner2ID != 0 ? " & " + JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner2ID, false) : "")).CharacterFormat.UnderlineStyle = UnderlineStyle.None;
                                }
                                if (covActivity.COWifePartner1ID != 0 || covActivity.COWifePartner2ID != 0)
                                {
                                    tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.CongregationLanguageUI.COWifePartner + ":").CharacterFormat.UnderlineStyle = UnderlineStyle.Single;
                                    tableLayoutParagraph.AppendText(" " + (JWSchedulerDataObject.GetPersonDisplayName(covActivity.COWifePartner1ID, false)) + (covActivity.COWifePartner2ID != 0 ? " & " + JWSchedulerDataObject.GetPersonDisplayName(covActivity.COWifePartner2ID, false) : "")).CharacterFormat.UnderlineStyle = UnderlineStyle.None;
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Shepherding)
                            {
                                // The shepherding partner appears on its own line.
                                tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.GetPersonDisplayName(covActivity.COPartner1ID, false));
                            }
                            else if (covActivity.Type == COVisitActivities.Meal)
                            {
                                Person mealPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == covActivity.PublisherID);
                                if (mealPerson != null)
                                {
                                    string mealText = mealPerson.DisplayName;
                                    if (includeAddresses)
                                        mealText += "\x000B" + mealPerson.Address;
                                    // The host name, and the address when includeAddresses is set,
                                    // each go on a line of their own.
                                    tableLayoutParagraph.AppendText("\x000B" + mealText);
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Meeting)
                            {
                                if (covActivity.MeetingType == COVisitMeetingTypes.MidweekMeeting)
                                {
                                    tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.CongregationLanguageUI.ServiceTalk + ": " + nextCOVisit.MidweekServiceTalkTheme);
                                }
                                else if (covActivity.MeetingType == COVisitMeetingTypes.WeekendMeeting)
                                {
                                    // WEEKEND SERVICE
                                    DateTime beforeServiceDate = covActivity.Date;
                                    // As in SaveSchedule, a Sunday meeting takes its public talk
                                    // theme from Saturday's date.
                                    if (covActivity.Date.DayOfWeek == DayOfWeek.Sunday)
                                        beforeServiceDate = beforeServiceDate.AddDays(-1);
                                    tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.CongregationLanguageUI.PublicTalk + ": " + JWSchedulerDataObject.GetPublicTalkOutlineTheme(beforeServiceDate)
                                        + "\x000B" + JWSchedulerDataObject.CongregationLanguageUI.ServiceTalk + ": " + nextCOVisit.WeekendServiceTalkTheme + " (" + JWSchedulerDataObject.CongregationLanguageUI.ClosingSong + " " + nextCOVisit.WeekendClosingSong.ToString() + ")");
                                }
                            }
                            else if (covActivity.Type == COVisitActivities.Other)
                            {
                                // Other activities show the person in PublisherID on a new line.
                                tableLayoutParagraph.AppendText("\x000B" + JWSchedulerDataObject.GetPersonDisplayName(covActivity.PublisherID, false));
                            }
                            // Add Act:Notes
                            if (covActivity.Type != COVisitActivities.Shepherding)
                            {
                                // Non-empty notes go on a new line in italics; shepherding
                                // activities never show notes.
                                if (covActivity.Notes != "")
                                {
                                    tableLayoutParagraph.AppendText("\x000B" + covActivity.Notes).CharacterFormat.Italic = true;
                                }
                            }
                        }
                    }
                }

                // Clears every placeholder left in the template that was not replaced above,
                // including the day and time-of-day labels this method does not fill.
                var reg = new Regex("<.*?>");
                templateDocument.Replace(reg, "");
                if (fileFormat == ReportFileFormats.Word) templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF) templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS) templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image) templateDocument.SaveToImages(0, ImageType.Metafile).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                // Reached only after a successful save; the early return and the error paths leave
                // the document open until the next call replaces it.
                templateDocument.Close();
                return true;
            }
            catch (IOException)
            {
                // File already exists and opened
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                // As in SaveSchedule, the last stack frame points into this method, and its line
                // number is 0 without debug symbols.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return false;
            }
        }
    }
}
