/*
 * Builds a multi-week public-witnessing schedule from a Word template and saves it as Word, PDF,
 * XPS or a PNG image. SaveScheduleWeek keeps one document in a field. The first week loads the
 * template, and each later week appends another copy, fills that copy's placeholders and passes
 * the week's table to ProcessDay once per day. ProcessDay writes each location's shifts and booked
 * names into the day's column, putting morning shifts in one row and afternoon shifts in the next.
 * Progress is reported through the shared data object week by week.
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
    class PublicWitnessingSchedulePrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        private Document templateDocument;
        private System.Collections.Generic.List<string> personsWithPart;

        public PublicWitnessingSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns success together with the personsWithPart list. Errors are shown in a dialog and
        /// give false.
        /// </summary>
        public (bool, List<string>) SaveScheduleWeek(List<Week> weeks, string templateFilePath, string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            personsWithPart = new List<string>();

            JWSchedulerDataObject.CurrentProgress = 0;
            // Each week adds an equal share, so progress reaches 100 after the last week. With no
            // weeks the share is positive infinity, but it is never added.
            double progress = 100d / weeks.Count();
            try
            {
                var weekNumber = 0;
                foreach (var week in weeks)
                {
                    JWSchedulerDataObject.CurrentProgress += progress;

                    // The first element starts a fresh document, and every other week appends the
                    // template again and advances weekNumber. weekNumber then indexes the section
                    // holding that copy, so each template copy must form exactly one section.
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

                    // Replace works on the whole document, but earlier weeks' placeholders are
                    // already filled or cleared by the regex below, so only the newly appended
                    // copy changes.
                    templateDocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessingSchedule, true, true);
                    templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);

                    string dateWeekRange;
                    // The range covers seven days from week.Date. With an English culture, this
                    // gives "05 - 11 February 2024" within one month, "28 January - 03 February
                    // 2024" across months and "30 December 2024 - 05 January 2025" across years.
                    DateTime dateEnd = week.Date.AddDays(6);

                    if (week.Date.Month == dateEnd.Month)
                    {
                        dateWeekRange = week.Date.ToString(@"dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                    }
                    else if (week.Date.Year == dateEnd.Year)
                    {
                        dateWeekRange = week.Date.ToString(@"dd MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                    }
                    else
                    {
                        dateWeekRange = week.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo) + " - " + dateEnd.Date.ToString(@"dd MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                    }

                    templateDocument.Replace("<DATE_RANGE>", dateWeekRange, true, true);
                    templateDocument.Replace("<MONDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Monday), true, true);
                    templateDocument.Replace("<TUESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Tuesday), true, true);
                    templateDocument.Replace("<WEDNESDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Wednesday), true, true);
                    templateDocument.Replace("<THURSDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Thursday), true, true);
                    templateDocument.Replace("<FRIDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Friday), true, true);
                    templateDocument.Replace("<SATURDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Saturday), true, true);
                    templateDocument.Replace("<SUNDAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(DayOfWeek.Sunday), true, true);
                    templateDocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    // ProcessDay needs this second table of the week's section to have one column
                    // per weekday, Monday first, with row 1 for morning shifts and row 2 for
                    // afternoon shifts.
                    var table1 = templateDocument.Sections[weekNumber].Tables[1] as Table;

                    var publicWitnessingSchedule = new PublicWitnessingSchedule();
                    publicWitnessingSchedule.CreateSchedule(JWSchedulerDataObject, false);

                    // ProcessDay picks each date's column from its weekday, so week.Date need not
                    // be a Monday.
                    for (var i = 0; i < 7; i++)
                    {
                        ProcessDay(table1, week.Date.AddDays(i).Date, publicWitnessingSchedule);
                    }

                    //Get rest of placeholders that did not get handled
                    var regex = new Regex("<.*?>");
                    // The lazy match removes each shortest <...> run separately, so adjacent
                    // placeholders do not merge into one span. Any other angle-bracketed text in
                    // the document is cleared too.
                    templateDocument.Replace(regex, "");

                }


                //Save Document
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
                    // Only page index 0 is rendered, so for a schedule longer than one page only
                    // the first page is written, with PNG encoding.
                    var image = templateDocument.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                   
                }
                
                return (true, personsWithPart);

            }
            catch (IOException)
            {
                // An IOException, such as one raised when the output file is open elsewhere, gets
                // the short message on the UI thread. Any other exception gets the full trace and
                // the line of this method where it arose.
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
                    new Action(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Writes one date's shifts into that date's column of the given table, appending
        /// paragraphs to cells that already exist in the template.
        /// </summary>
        private void ProcessDay(Table table, DateTime date, PublicWitnessingSchedule publicWitnessingSchedule)
        {

            var column = 0;
            // .NET numbers Sunday as 0. Here it becomes 7 so it can be compared with the shifts'
            // DayOfWeek, which this code treats as Monday 1 through Sunday 7. Sunday goes to the
            // last column, 6, and Wednesday (3) maps to column 2.
            var dayOfWeek = (int)date.DayOfWeek;

            //Get column
            if (dayOfWeek == 0)
            {
                dayOfWeek = 7;
                column = 6;
            }
            else
            {
                column = dayOfWeek - 1;
            }

            // Pass 0 takes shifts starting before 12:00 and pass 1 takes those starting at 12:00
            // or later. isFirst resets on each pass, so the first location in each cell reuses the
            // cell's existing paragraph.
            for (var i = 0; i <= 1; i++)
            {
                var isFirst = true;
                foreach (var location in publicWitnessingSchedule.PublicWitnessingLocations)
                {

                    var shifts = new List<Models.PublicWitnessingShift>();
                    if (i == 0)
                    {
                        // Shifts without an end time are left out. StartTime must have a value,
                        // because .Value is read before EndTime is tested.
                        shifts = publicWitnessingSchedule.PublicWitnessingShifts
                            .Where(x => x.PublicWitnessingLocationID == location.ID && x.DayOfWeek == dayOfWeek && x.StartTime.Value.Hour < 12 && x.EndTime != null).OrderBy(x => x.StartTime.Value.TimeOfDay).ToList();
                    }
                    else
                    {
                        shifts = publicWitnessingSchedule.PublicWitnessingShifts
                            .Where(x => x.PublicWitnessingLocationID == location.ID && x.DayOfWeek == dayOfWeek && x.StartTime.Value.Hour >= 12 && x.EndTime != null).OrderBy(x => x.StartTime.Value.TimeOfDay).ToList();
                    }

                    if (shifts != null && shifts.Count > 0)
                    {
                        var row = i + 1;
                        var location_name = location.Name;
                        var shiftStr = "";

                        foreach (var shift in shifts)
                        {
                            // Each shift gives a line of "start-end (MaxPersons)", then a line of
                            // booked names, skipping reservations whose PersonID is 0 or less.
                            // With bookings A and B, "A, B, " is trimmed to "A, B". With no
                            // bookings, the trims stop at the header's newline, so an empty line
                            // follows.
                            shiftStr += shift.StartTimeString + "-" + shift.EndTimeString + " (" + shift.MaxPersons.ToString() + ")" + Environment.NewLine;
                            var persReservations = publicWitnessingSchedule.PublicWitnessingReservations.Where(x => x.Date.Date == date.Date && x.ShiftID == shift.ID && x.PersonID > 0).ToList();
                            foreach (var persRes in persReservations)
                            {
                                shiftStr += JWSchedulerDataObject.GetPersonDisplayName(persRes.PersonID, false) + ", ";
                            }

                            shiftStr = shiftStr.TrimEnd(' ').TrimEnd(',') + Environment.NewLine;

                        }

                        // The first location with shifts replaces the cell's first paragraph text
                        // with its name and adds a left-aligned paragraph of shifts. Each later
                        // location appends a bold name paragraph and then a plain shifts
                        // paragraph.
                        if (isFirst)
                        {
                            isFirst = false;
                            table.Rows[row].Cells[column].Paragraphs[0].Text = location_name;
                            var paragraph = table.Rows[row].Cells[column].AddParagraph();
                            paragraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                            paragraph.Text = shiftStr;
                            continue;

                        }
                        else
                        {
                            var paragraph1 = table.Rows[row].Cells[column].AddParagraph().AppendText(location_name);
                            paragraph1.CharacterFormat.Bold = true;
                            table.Rows[row].Cells[column].AddParagraph().Text = shiftStr;
                        }
                    }
                }
            }

        }
    }
}
