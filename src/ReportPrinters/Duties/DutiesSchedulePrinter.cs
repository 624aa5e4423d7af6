using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;

namespace JW_Scheduler.ReportPrinters.Duties
{
    /// <summary>
    /// Fills the duties rota table of a Word template with one row per week, or per meeting when
    /// duties are assigned by meeting, and one column for each of the eight congregation duties.
    /// </summary>
    class DutiesSchedulePrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// "congregationID-personID" keys of everyone printed on the schedule, rebuilt on every
        /// call and returned even when saving fails.
        /// </summary>
        private List<string> personsWithPart;

        public DutiesSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Covers every week whose Monday falls between the first day of startMonth and the last
        /// day of endMonth. Returns true with the persons on the schedule, or false after an error
        /// dialog has been shown.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month startMonth, Month endMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                personsWithPart = new List<string>();

                string dateRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                Document document = new Document();
                document.LoadFromFile(templateFilePath);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.DutiesSchedule, true, true);
                document.Replace("<DATE_RANGE>", dateRangeString, true, true);
                document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                document.Replace("<DUTY1>", JWSchedulerDataObject.Congregation.Duty1Name, true, true);
                document.Replace("<DUTY2>", JWSchedulerDataObject.Congregation.Duty2Name, true, true);
                document.Replace("<DUTY3>", JWSchedulerDataObject.Congregation.Duty3Name, true, true);
                document.Replace("<DUTY4>", JWSchedulerDataObject.Congregation.Duty4Name, true, true);
                document.Replace("<DUTY5>", JWSchedulerDataObject.Congregation.Duty5Name, true, true);
                document.Replace("<DUTY6>", JWSchedulerDataObject.Congregation.Duty6Name, true, true);
                document.Replace("<DUTY7>", JWSchedulerDataObject.Congregation.Duty7Name, true, true);
                document.Replace("<DUTY8>", JWSchedulerDataObject.Congregation.Duty8Name, true, true);
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Duties are stored on the Monday of the week, and in meeting mode the weekend
                // meeting's duties on the Saturday of that week, as the duties screen keeps them.
                List<DateTime> dates = new List<DateTime>();
                DateTime date = HelperMethods.GetNextWeekday(startMonth.Date, DayOfWeek.Monday);
                while (date < endMonth.Date.AddMonths(1))
                {
                    dates.Add(date);
                    if ((DutyAssignByPeriods)JWSchedulerDataObject.Congregation.DutiesAssignBy == DutyAssignByPeriods.Meeting)
                    {
                        dates.Add(date.AddDays(5));
                    }
                    date = date.AddDays(7);
                }

                // Row 0 is the header and row 1 the template's first data row.
                Table table = document.Sections[0].Tables[1] as Table;
                int rowIndex = 1;

                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / dates.Count;

                foreach (DateTime dutyDate in dates)
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    string[] values = new string[9];
                    values[0] = GetDateText(dutyDate);
                    values[1] = GetDutyText(dutyDate, DutyTypes.Duty1P1, DutyTypes.Duty1P2);
                    values[2] = GetDutyText(dutyDate, DutyTypes.Duty2P1, DutyTypes.Duty2P2);
                    values[3] = GetDutyText(dutyDate, DutyTypes.Duty3P1, DutyTypes.Duty3P2);
                    values[4] = GetDutyText(dutyDate, DutyTypes.Duty4P1, DutyTypes.Duty4P2, DutyTypes.Duty4P3, DutyTypes.Duty4P4);
                    values[5] = GetDutyText(dutyDate, DutyTypes.Duty5P1, DutyTypes.Duty5P2);
                    values[6] = GetDutyText(dutyDate, DutyTypes.Duty6P1, DutyTypes.Duty6P2);
                    values[7] = GetDutyText(dutyDate, DutyTypes.Duty7P1, DutyTypes.Duty7P2);
                    values[8] = GetDutyText(dutyDate, DutyTypes.Duty8P1, DutyTypes.Duty8P2, DutyTypes.Duty8P3, DutyTypes.Duty8P4);

                    // The template row is filled in place so it keeps its formatting; each later
                    // date gets a new row with new paragraphs.
                    if (rowIndex == 1)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            table.Rows[rowIndex].Cells[i].Paragraphs[0].Text = values[i];
                        }
                    }
                    else
                    {
                        table.AddRow(true);
                        for (int i = 0; i < values.Length; i++)
                        {
                            Paragraph paragraph = table.Rows[rowIndex].Cells[i].AddParagraph();
                            paragraph.Text = values[i];
                            paragraph.Format.HorizontalAlignment = i == 0 ? Spire.Doc.Documents.HorizontalAlignment.Right : Spire.Doc.Documents.HorizontalAlignment.Left;
                        }
                    }

                    rowIndex++;
                }

                if (fileFormat == ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only the first page is rendered.
                    var image = document.SaveToImages(0, ImageType.Bitmap);
                    image.Save(outputFile, ImageFormat.Png);
                }

                document.Close();

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(delegate
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(ex, true);
                int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(delegate
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Week mode prints the Monday to Sunday range; meeting mode prints the meeting's own date:
        /// a Monday key stands for the midweek meeting and a Saturday key for the weekend meeting.
        /// </summary>
        private string GetDateText(DateTime date)
        {
            if ((DutyAssignByPeriods)JWSchedulerDataObject.Congregation.DutiesAssignBy == DutyAssignByPeriods.Week)
            {
                return HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.CongregationLanguageCultureInfo, true);
            }
            else if (date.DayOfWeek == DayOfWeek.Monday)
            {
                return HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(date, JWSchedulerDataObject).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
            }
            else
            {
                return HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date, JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
            }
        }

        /// <summary>
        /// Names of the persons in the given slots of one duty, one per line. A slot with UserID 0
        /// counts as empty, and each person named is recorded in personsWithPart.
        /// </summary>
        private string GetDutyText(DateTime date, params DutyTypes[] dutyTypes)
        {
            List<string> names = new List<string>();
            foreach (DutyTypes dutyType in dutyTypes)
            {
                Duty duty = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date.Date == date.Date && x.UserID != 0 && x.Type == dutyType);
                if (duty != null)
                {
                    names.Add(JWSchedulerDataObject.GetPersonDisplayName(duty.UserID));
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + duty.UserID);
                }
            }
            return string.Join(Environment.NewLine, names);
        }
    }
}
