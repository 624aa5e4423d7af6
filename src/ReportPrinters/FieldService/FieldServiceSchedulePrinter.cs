/*
 * Builds the field service schedule report from a Spire.Doc template, in one of two layouts. Each
 * save method resets the shared person list and the progress value, then fills the template's
 * placeholders. For every week it gets that week's meetings from
 * FieldServiceSchedule.CreateSchedule and writes them into the second table of the template. It
 * calls SaveDocument once at the end. The week layout appends one template copy per week and fills
 * a seven-day row; the month layout adds one table row per meeting. On any exception a dialog is
 * shown on the UI thread and the keys gathered so far are returned with false.
 */
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.FieldService
{
    /// <summary>
    /// Builds the field service meeting schedule, either one page per week with the meetings set
    /// out by day, or one list of all meetings in the selected weeks.
    /// </summary>
    class FieldServiceSchedulePrinter
    {
        /// <summary>
        /// Supplies the congregation, settings and localized labels, and holds the CurrentProgress
        /// value that both save methods advance.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Replaced by each save call and written out by SaveDocument, so two saves running on one
        /// instance would overwrite each other's document.
        /// </summary>
        private Document templateDocument;
        /// <summary>
        /// "congregationID-personID" keys of the conductors and custom assignments printed, reset
        /// on each call and returned to the caller, even on failure.
        /// </summary>
        private List<string> personsWithPart;

        public FieldServiceSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// One copy of the template per week, each week's date taken to be a Monday. Table 1 of
        /// each copy has the day names in row 0 and the day's meetings in row 1.
        /// </summary>
        public (bool, List<string>) SaveScheduleWeek(List<Week> weeks, bool includeAddresses, string templateFilePath, string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            // A fresh list per call, so keys from an earlier report are not returned again.
            personsWithPart = new List<string>();

            JWSchedulerDataObject.CurrentProgress = 0;
            // Each week adds an equal share, so progress reaches 100 after the last week; for
            // example, 4 weeks give 25 each.
            double progress = 100d / weeks.Count();
            try
            {
                var weekNumber = 0;
                foreach (var week in weeks)
                {
                    JWSchedulerDataObject.CurrentProgress += progress;

                    // The first week loads the template; each later week appends another copy of
                    // it as a new section, and weekNumber follows that section index.
                    if (week == weeks.FirstOrDefault())
                    {
                        templateDocument = new Document();
                        templateDocument.LoadFromFile(templateFilePath);
                    }
                    else
                    {
                        templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        weekNumber++;
                    }

                    // Replace works on the whole document with case and whole-word matching. Only
                    // the newest section still holds placeholders, because earlier copies were
                    // already filled, so the append must come before these replacements.
                    templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceSchedule, true, true);
                    templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    // Covers the Monday and the following six days, for example 03 to 09 March
                    // when week.Date is 03 March.
                    templateDocument.Replace("<DATE_RANGE>", GetDateRange(week.Date, week.Date.AddDays(6)), true, true);
                    templateDocument.Replace("<MONDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Monday), true, true);
                    templateDocument.Replace("<TUESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Tuesday), true, true);
                    templateDocument.Replace("<WEDNESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Wednesday), true, true);
                    templateDocument.Replace("<THURSDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Thursday), true, true);
                    templateDocument.Replace("<FRIDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Friday), true, true);
                    templateDocument.Replace("<SATURDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Saturday), true, true);
                    templateDocument.Replace("<SUNDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Sunday), true, true);
                    // Uses the local clock at save time and the date format from settings.
                    templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    // Tables[1] is the second table of the current section. The template must keep
                    // the day table in that position.
                    var table = templateDocument.Sections[weekNumber].Tables[1] as Table;

                    // A new schedule per week; CreateSchedule fills FieldServiceMeetings for the
                    // week starting at week.Date.
                    var fieldServiceSchedule = new FieldServiceSchedule(JWSchedulerDataObject);
                    fieldServiceSchedule.CreateSchedule(week.Date, includeAddresses);

                    // Monday to Sunday map to columns 0 to 6.
                    for (var i = 0; i < 7; i++)
                    {
                        var isFirst = true;
                        // Comparing .Date ignores the time of day when matching a meeting to
                        // column i. A meeting dated outside the seven days lands in no column.
                        foreach (var fieldServiceMeeting in fieldServiceSchedule.FieldServiceMeetings.Where(x => x.Date.Date == week.Date.AddDays(i).Date).OrderBy(x => x.Time))
                        {
                            // No duplicate check is made, so a person who conducts several
                            // meetings is added once per meeting.
                            AddPersonsWithPart(fieldServiceMeeting);

                            // The meeting title goes in bold, into the cell's own first paragraph
                            // for the first meeting so that the cell does not open with a blank
                            // line.
                            var titleParagraph = isFirst ? table.Rows[1].Cells[i].Paragraphs[0] : table.Rows[1].Cells[i].AddParagraph();
                            isFirst = false;
                            titleParagraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                            titleParagraph.AppendText(fieldServiceMeeting.Title).CharacterFormat.Bold = true;

                            // The details go in a separate paragraph below the bold title, so they
                            // keep regular weight.
                            var paragraph = table.Rows[1].Cells[i].AddParagraph();
                            paragraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.Text = GetMeetingDetails(fieldServiceMeeting);
                        }
                    }

                    // Clears any placeholder left over, so no raw markers are printed.
                    var regex = new Regex("<.*?>");
                    // The lazy pattern ends each match at the first closing bracket, so "<A> x
                    // <B>" loses only the two markers and keeps " x ". It runs over the whole
                    // document after each week.
                    templateDocument.Replace(regex, "");
                }

                // Written once, after all sections exist; an IOException here reaches the handler
                // below.
                SaveDocument(outputFile, fileFormat);

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                // Invoke runs the dialog on the UI thread and blocks until it closes, whatever
                // thread runs the save.
                Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // Reads the line number from the last frame of the trace; it is 0 when no debug
                // symbols are present.
                var st = new StackTrace(ex, true);
                var frame = st.GetFrame(st.FrameCount - 1);
                var line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorLargeView("SaveScheduleWeek() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// One list of every meeting in the selected weeks, one table row per meeting in date and
        /// time order. Row 0 of table 1 is the header and row 1 the first meeting row.
        /// </summary>
        public (bool, List<string>) SaveScheduleMonth(List<Week> weeks, bool includeAddresses, string templateFilePath, string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            // Same reset as the week layout; this layout uses a single section.
            personsWithPart = new List<string>();

            JWSchedulerDataObject.CurrentProgress = 0;
            // Progress advances per week here too, not per meeting.
            double progress = 100d / weeks.Count();
            try
            {
                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);

                templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceSchedule, true, true);
                templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                // Takes the first and last entries in list order, not the earliest and latest
                // dates. An empty list gives an empty range.
                templateDocument.Replace("<DATE_RANGE>", weeks.Count > 0 ? GetDateRange(weeks.First().Date, weeks.Last().Date.AddDays(6)) : "", true, true);
                templateDocument.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                templateDocument.Replace("<FIELD_SERVICE_MEETINGS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceMeetings, true, true);
                templateDocument.Replace("<CONDUCTOR>", JWSchedulerDataObject.CongregationLanguageUI.Conductor, true, true);
                templateDocument.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                templateDocument.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Only section 0 exists because the template is loaded once.
                var table = templateDocument.Sections[0].Tables[1] as Table;
                // rowIndex carries on across weeks, so every meeting of every week goes into the
                // same table.
                var rowIndex = 1;

                foreach (var week in weeks)
                {
                    JWSchedulerDataObject.CurrentProgress += progress;

                    var fieldServiceSchedule = new FieldServiceSchedule(JWSchedulerDataObject);
                    fieldServiceSchedule.CreateSchedule(week.Date, includeAddresses);

                    // Ordering by Date then TimeOfDay sorts within one week only; the weeks
                    // themselves follow the list order.
                    foreach (var fieldServiceMeeting in fieldServiceSchedule.FieldServiceMeetings.OrderBy(x => x.Date).ThenBy(x => x.Time.TimeOfDay))
                    {
                        AddPersonsWithPart(fieldServiceMeeting);

                        // The five values go to cells 0 to 4: date with abbreviated day, title and
                        // location, conductor with any custom assignment, territory, and notes.
                        var values = new string[]
                        {
                            fieldServiceMeeting.Date.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " (" + JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedDayName(fieldServiceMeeting.Date.DayOfWeek) + ")",
                            fieldServiceMeeting.Title + Environment.NewLine + fieldServiceMeeting.Location,
                            fieldServiceMeeting.ConductorName + (string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName) ? "" : Environment.NewLine + fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName),
                            fieldServiceMeeting.TerritoryNumber,
                            fieldServiceMeeting.Other
                        };

                        // The template's first data row is filled in place; every later meeting
                        // gets a new row with new paragraphs.
                        if (rowIndex == 1)
                        {
                            for (var i = 0; i < values.Length; i++)
                            {
                                table.Rows[rowIndex].Cells[i].Paragraphs[0].Text = values[i];
                            }
                        }
                        else
                        {
                            // AddRow appends at the end of the table, and that row's index equals
                            // rowIndex because rows are filled strictly in order.
                            table.AddRow(true);
                            for (var i = 0; i < values.Length; i++)
                            {
                                var paragraph = table.Rows[rowIndex].Cells[i].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.Text = values[i];
                            }
                        }
                        rowIndex++;
                    }
                }

                SaveDocument(outputFile, fileFormat);

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                var st = new StackTrace(ex, true);
                var frame = st.GetFrame(st.FrameCount - 1);
                var line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorLargeView("SaveScheduleMonth() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// For example, 03 - 09 March 2025, 28 April - 04 May 2025, or 29 December 2025 - 04
        /// January 2026 when the range spans two years.
        /// </summary>
        private string GetDateRange(DateTime dateStart, DateTime dateEnd)
        {
            // Both month and year must match before the start is cut to its day. March 2025 to
            // March 2026 therefore falls through to the full form.
            if (dateStart.Month == dateEnd.Month && dateStart.Year == dateEnd.Year)
            {
                return dateStart.ToString(@"dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
            }
            else if (dateStart.Year == dateEnd.Year)
            {
                // Same year but different months, for example 28 April to 04 May, so the start
                // keeps its month and the year is printed once.
                return dateStart.ToString(@"dd MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
            }
            // Different years, so both dates are printed in full.
            return dateStart.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
        }

        /// <summary>
        /// Location, conductor, custom assignment, territory and notes of one meeting, one per
        /// line; empty parts are left out.
        /// </summary>
        private string GetMeetingDetails(FieldServiceMeetingDisplay fieldServiceMeeting)
        {
            // Each included part ends with a newline, and the trailing one is trimmed on return.
            var details = "";
            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Location))
            {
                details += fieldServiceMeeting.Location + Environment.NewLine;
            }
            // The conductor line is always written, even when ConductorName is empty.
            details += JWSchedulerDataObject.CongregationLanguageUI.Conductor + ": " + fieldServiceMeeting.ConductorName + Environment.NewLine;
            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.CustomAssignmentName))
            {
                details += fieldServiceMeeting.CustomAssignmentTitle + ": " + fieldServiceMeeting.CustomAssignmentName + Environment.NewLine;
            }
            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.TerritoryNumber))
            {
                details += JWSchedulerDataObject.CongregationLanguageUI.Territory + ": " + fieldServiceMeeting.TerritoryNumber + Environment.NewLine;
            }
            if (!string.IsNullOrWhiteSpace(fieldServiceMeeting.Other))
            {
                details += fieldServiceMeeting.Other + Environment.NewLine;
            }
            // Removes only the final line break. For example, "Hall", newline, "Conductor: X",
            // newline becomes "Hall", newline, "Conductor: X".
            return details.TrimEnd('\r', '\n');
        }

        /// <summary>
        /// The display object carries person IDs as text, empty when there is nobody.
        /// </summary>
        private void AddPersonsWithPart(FieldServiceMeetingDisplay fieldServiceMeeting)
        {
            // Keys join the congregation ID and the person ID, so congregation 5 and person 12
            // give "5-12".
            if (!string.IsNullOrEmpty(fieldServiceMeeting.ConductorPersonID))
            {
                personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + fieldServiceMeeting.ConductorPersonID);
            }
            if (!string.IsNullOrEmpty(fieldServiceMeeting.CustomAssignmentPersonID))
            {
                personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + fieldServiceMeeting.CustomAssignmentPersonID);
            }
        }

        /// <summary>
        /// The format is chosen by the enum; a value matching none of the branches writes no file
        /// and raises no error.
        /// </summary>
        private void SaveDocument(string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            if (fileFormat == UI_Objects.Enums.ReportFileFormats.Word)
            {
                templateDocument.SaveToFile(outputFile, FileFormat.Docx);
            }
            else if (fileFormat == UI_Objects.Enums.ReportFileFormats.PDF)
            {
                templateDocument.SaveToFile(outputFile, FileFormat.PDF);
            }
            else if (fileFormat == UI_Objects.Enums.ReportFileFormats.XPS)
            {
                templateDocument.SaveToFile(outputFile, FileFormat.XPS);
            }
            else if (fileFormat == UI_Objects.Enums.ReportFileFormats.Image)
            {
                // Only the first page becomes the image.
                var image = templateDocument.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                // The page is rendered as a bitmap and then saved in PNG encoding at outputFile.
                image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }
}
