/*
 * Fills a Word template with a meeting attendance record covering two service years and saves it
 * in the chosen format. The printer keeps the shared data object passed to its constructor and
 * reads localized labels, the congregation name, the culture and the attendance records from it.
 * SaveSchedule loads the template and replaces placeholder tags with labels, month names and
 * monthly figures, first for the earlier year and then for the later one. It then appends any
 * chart images, strips the remaining tags and writes the file. It returns true on success; on
 * failure it shows an error dialog on the UI dispatcher and returns false.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;


namespace JW_Scheduler.ReportPrinters.Congregation
{
    class S88MeetingAttendancePrinter
    {
        /// <summary>
        /// Shared source of UI labels, culture info, congregation details and attendance records;
        /// every value placed in the report comes from here or from the method's arguments.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public S88MeetingAttendancePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public bool SaveSchedule(OtherGroup selectedLanguageGroup, Year year, byte[] midweekMeetingAttendanceChart, byte[] weekendMeetingAttendanceChart, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document document = new Document();
                document.LoadFromFile(templateFilePath);

                // The report spans the two service years ending in this year; for 2024, <YEAR1>
                // becomes 2023 and <YEAR2> becomes 2024.
                int serviceYear = year.Number;

                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MeetingAttendanceRecord, true, true);
                // A null group, or one with an ID of zero or less, falls back to the congregation
                // name; the record lookups below then match LanguageGroupID -2 instead of a group
                // ID.
                if (selectedLanguageGroup?.ID > 0)
                {
                    document.Replace("<CONGREGATION_NAME>", selectedLanguageGroup.Name, true, true);
                }
                else
                {
                    document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                }
                document.Replace("<MIDWEEK_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.MidweekMeeting, true, true);
                document.Replace("<WEEKEND_MEETING>", JWSchedulerDataObject.CongregationLanguageUI.WeekendMeeting, true, true);
                document.Replace("<SERVICE_YEAR>", JWSchedulerDataObject.CongregationLanguageUI.ServiceYear, true, true);
                document.Replace("<NUMBER_OF_MEETINGS>", JWSchedulerDataObject.CongregationLanguageUI.NumberOfMeetings, true, true);
                document.Replace("<TOTAL_ATTENDANCE>", JWSchedulerDataObject.CongregationLanguageUI.TotalAttendance, true, true);
                document.Replace("<AVERAGE_ATTENDANCE_EACH_WEEK>", JWSchedulerDataObject.CongregationLanguageUI.AverageAttendanceEachWeek, true, true);
                document.Replace("<AVERAGE_EACH_MONTH>", JWSchedulerDataObject.CongregationLanguageUI.AverageAttendanceEachMonth, true, true);
                document.Replace("<S88>", JWSchedulerDataObject.CongregationLanguageUI.S88, true, true);

                document.Replace("<YEAR1>", (serviceYear-1).ToString(), true, true);
                document.Replace("<YEAR2>", serviceYear.ToString(), true, true);

                List<MeetingAttendanceRecord> attendance = new List<MeetingAttendanceRecord>();

                // september - august
                for (int i = 1; i <= 12; i++)
                {
                    MeetingAttendanceRecord record;
                    // Loop index i is the calendar month. September to December belong to the
                    // earlier calendar year, so with serviceYear 2024 this first pass covers
                    // September 2022 to August 2023.
                    if (i >= 9)
                    {
                        // Records are found by exact DateTime equality with the first of the month
                        // at midnight, so a record stored with any other day or time is not found;
                        // if there are duplicates, the first one wins.
                        record = JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date == new DateTime(serviceYear - 2, i, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID > 0 ? selectedLanguageGroup.ID : -2));
                        // The month label is formatted in the congregation's culture as the full
                        // month name plus a two-digit year.
                        document.Replace("<MONTH" + i + "Y1>", new DateTime(serviceYear - 2, i, 1).ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    }
                    else
                    {
                        record = JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date == new DateTime(serviceYear - 1, i, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID > 0 ? selectedLanguageGroup.ID : -2));
                        document.Replace("<MONTH" + i + "Y1>", new DateTime(serviceYear - 1, i, 1).ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    }

                    // When a month has no record, its figure tags stay in place and are erased
                    // later by the regex pass, which leaves those cells blank.
                    if (record != null)
                    {
                        document.Replace("<MAY1M" + i + ">", record.NumberMidweek.ToString(), true, true);
                        document.Replace("<MBY1M" + i + ">", record.TotalMidweek.ToString(), true, true);
                        // A null average prints as 0.0 rather than failing.
                        document.Replace("<MCY1M" + i + ">", record.AverageMidweek.GetValueOrDefault(0).ToString("0.0"), true, true);

                        document.Replace("<WAY1M" + i + ">", record.NumberWeekend.ToString(), true, true);
                        document.Replace("<WBY1M" + i + ">", record.TotalWeekend.ToString(), true, true);
                        document.Replace("<WCY1M" + i + ">", record.AverageWeekend.GetValueOrDefault(0).ToString("0.0"), true, true);

                        attendance.Add(record);
                    }
                }

                // The yearly figure is a plain mean of the monthly averages, with zero or null
                // months skipped; for example, 50, 0 and 70 give 60.0. If no month has a nonzero
                // average, DefaultIfEmpty yields 0.0 instead of Average throwing.
                document.Replace("<MAVY1>", attendance.Select(x => x.AverageMidweek.GetValueOrDefault(0)).Where(x => x != 0).DefaultIfEmpty(0).Average().ToString("0.0"), true, true);
                document.Replace("<WAVY1>", attendance.Select(x => x.AverageWeekend.GetValueOrDefault(0)).Where(x => x != 0).DefaultIfEmpty(0).Average().ToString("0.0"), true, true);
                // The list is emptied here so that the second year's averages do not include the
                // first year's records.
                attendance.Clear();

                // september - august
                for (int i = 1; i <= 12; i++)
                {
                    MeetingAttendanceRecord record;
                    // Same layout one year later: with serviceYear 2024 this pass covers September
                    // 2023 to August 2024 and fills the Y2 tags.
                    if (i >= 9)
                    {
                        record = JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date == new DateTime(serviceYear - 1, i, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID > 0 ? selectedLanguageGroup.ID : -2));
                        document.Replace("<MONTH" + i + "Y2>", new DateTime(serviceYear - 1, i, 1).ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    }
                    else
                    {
                        record = JWSchedulerDataObject.MeetingAttendanceRecords.FirstOrDefault(x => x.Date == new DateTime(serviceYear, i, 1) && x.LanguageGroupID == (selectedLanguageGroup?.ID > 0 ? selectedLanguageGroup.ID : -2));
                        document.Replace("<MONTH" + i + "Y2>", new DateTime(serviceYear, i, 1).ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    }

                    if (record != null)
                    {
                        document.Replace("<MAY2M" + i + ">", record.NumberMidweek.ToString(), true, true);
                        document.Replace("<MBY2M" + i + ">", record.TotalMidweek.ToString(), true, true);
                        document.Replace("<MCY2M" + i + ">", record.AverageMidweek.GetValueOrDefault(0).ToString("0.0"), true, true);

                        document.Replace("<WAY2M" + i + ">", record.NumberWeekend.ToString(), true, true);
                        document.Replace("<WBY2M" + i + ">", record.TotalWeekend.ToString(), true, true);
                        document.Replace("<WCY2M" + i + ">", record.AverageWeekend.GetValueOrDefault(0).ToString("0.0"), true, true);

                        attendance.Add(record);
                    }
                }

                // Same nonzero-month mean as the first year, computed over the second year's
                // records only.
                document.Replace("<MAVY2>", attendance.Select(x => x.AverageMidweek.GetValueOrDefault(0)).Where(x => x != 0).DefaultIfEmpty(0).Average().ToString("0.0"), true, true);
                document.Replace("<WAVY2>", attendance.Select(x => x.AverageWeekend.GetValueOrDefault(0)).Where(x => x != 0).DefaultIfEmpty(0).Average().ToString("0.0"), true, true);
                attendance.Clear();

                // An empty byte array skips the chart. Otherwise the image goes into the first
                // paragraph of row 16 of the second table in the first section, so the template
                // must have that layout or the indexing throws and the general handler reports it.
                if (midweekMeetingAttendanceChart.Length != 0)
                {
                    (document.Sections[0].Tables[1] as Table).Rows[15].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(midweekMeetingAttendanceChart)));
                }
                // The weekend chart uses the same row and cell, but in the third table.
                if (weekendMeetingAttendanceChart.Length != 0)
                {
                    (document.Sections[0].Tables[2] as Table).Rows[15].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(weekendMeetingAttendanceChart)));
                }

                // The lazy pattern removes each shortest <...> span, clearing every tag left
                // without data; it would also strip any angle-bracketed text inside substituted
                // values.
                Regex regexText = new Regex("<.*?>");
                document.Replace(regexText, "");

                // Any format value not matched below saves nothing.
                if (fileFormat == ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only the first page is rendered, as a bitmap, and written out in PNG format.
                    document.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                }

                // This line is reached only on the success path.
                document.Close();

                return true;
            }
            catch (IOException) // file is open
            {
                // An IOException is taken to mean the output file is held open elsewhere. The
                // dialog is raised through the dispatcher so that it runs on the UI thread with
                // the main window as owner.
                Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog());

                return false;
            }
            catch (Exception ex)
            {
                // The last frame of the exception's stack trace is this method's own frame, so the
                // line reported is where the failing call was made in SaveSchedule; it is zero
                // when no line information is available.
                var st = new System.Diagnostics.StackTrace(ex, true);
                var frame = st.GetFrame(st.FrameCount - 1);
                int line = frame.GetFileLineNumber();

                // The full exception text follows the line number so the dialog shows both the
                // location and the cause.
                Application.Current.Dispatcher.Invoke(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog());
                return false;
            }
        }
    }
}
