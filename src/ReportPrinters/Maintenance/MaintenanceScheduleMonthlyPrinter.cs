/*
 * Fills a Word template with one month's maintenance schedule and saves it as a Word, PDF, XPS or
 * PNG file. SaveSchedule replaces the template's placeholder tokens and then writes one table row
 * per task, walking categories in list order and each category's tasks in list order. For each row
 * it asks GetAssignedUsers for the names assigned that month and checks the task's completion
 * dates for the tick. Both methods read only the shared data object passed to the constructor.
 * Errors are shown as dialogs on the UI thread, and the caller receives false.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Maintenance
{
    /// <summary>
    /// Builds the maintenance schedule of one month: one row per task with the persons or groups
    /// assigned to it and a tick when it was completed.
    /// </summary>
    internal class MaintenanceScheduleMonthlyPrinter
    {
        /// <summary>
        /// Source of congregation details, UI strings, settings, tasks, categories and duties; it
        /// is only read here.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// The Wingdings character that draws a tick, as in the maintenance calendar.
        /// </summary>
        private static string tickString = 'ü'.ToString();

        public MaintenanceScheduleMonthlyPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Lists every maintenance task with the persons or groups assigned to it in the month of
        /// the given date, and a tick where the task was completed that month. Returns true once the
        /// file is written, false after an error dialog.
        /// </summary>
        public bool SaveSchedule(DateTime month, string templateFilePath, string outputFile,
                                 ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                // The template must hold the tokens replaced below and, in its first section, at
                // least two tables.
                doc.LoadFromFile(templateFilePath);

                // Styles
                ParagraphStyle FontStyle = new ParagraphStyle(doc)
                {
                    Name = "FontStyle"
                };
                // Applied to task and name paragraphs of added rows; row 1 keeps the template's
                // own formatting.
                FontStyle.CharacterFormat.FontSize = 10;
                doc.Styles.Add(FontStyle);
                ParagraphStyle tickStyle = new ParagraphStyle(doc)
                {
                    Name = "tickStyle"
                };
                // The tick is a character drawn in the Wingdings font.
                tickStyle.CharacterFormat.FontName = "Wingdings";
                tickStyle.CharacterFormat.FontSize = 12;
                tickStyle.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                doc.Styles.Add(tickStyle);

                // Maintenance duties and completion dates are stored on the first day of the month.
                DateTime firstOfMonth = new DateTime(month.Year, month.Month, 1);

                // Case-sensitive, whole-word replacements across the whole document.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceScheduleMonthly, true, true);
                doc.Replace("<MONTH>", firstOfMonth.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                doc.Replace("<TASK>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceTask, true, true);
                doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Row 0 is the header and row 1 the first task row.
                Table table = doc.Sections[0].Tables[1] as Table;
                // Rows are filled in order, so row equals the number of rows already written plus
                // one.
                int row = 1;
                Paragraph tempPara;
                foreach (MaintenanceTaskCategory maintenanceTaskCategory in JWSchedulerDataObject.MaintenanceTaskCategoryList)
                {
                    // Tasks whose CategoryID matches no category are never printed.
                    foreach (MaintenanceTask maintenanceTask in JWSchedulerDataObject.MaintenanceTaskList.Where(x => x.CategoryID == maintenanceTaskCategory.ID))
                    {
                        string taskName = maintenanceTaskCategory.Name + " " + maintenanceTask.Name;
                        string users = GetAssignedUsers(maintenanceTask.ID, firstOfMonth);
                        // Only the date part is compared, so a completion stored at any hour on
                        // the first of the month counts.
                        bool completed = maintenanceTask.DatesCompleted.Any(x => x.Date == firstOfMonth.Date);

                        // The first task writes into the row the template already provides. If
                        // there are no tasks, that row keeps whatever the template holds.
                        if (row == 1)
                        {
                            table.Rows[row].Cells[0].Paragraphs[0].Text = taskName;
                            table.Rows[row].Cells[1].Paragraphs[0].Text = users;
                            tempPara = table.Rows[row].Cells[2].Paragraphs[0];
                        }
                        else
                        {
                            // Each later task appends a row, and row then indexes that new row.
                            table.AddRow();
                            tempPara = table.Rows[row].Cells[0].AddParagraph();
                            tempPara.ApplyStyle(FontStyle.Name);
                            tempPara.AppendText(taskName);
                            tempPara = table.Rows[row].Cells[1].AddParagraph();
                            tempPara.ApplyStyle(FontStyle.Name);
                            tempPara.AppendText(users);
                            tempPara = table.Rows[row].Cells[2].AddParagraph();
                        }
                        // tempPara is the third cell's paragraph in both branches, so the tick
                        // lands in that column.
                        if (completed)
                        {
                            tempPara.ApplyStyle(tickStyle.Name);
                            tempPara.AppendText(tickString);
                        }
                        row++;
                    }
                }

                // Any other format value writes no file but still returns true.
                if (fileFormat == ReportFileFormats.Word)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only page 0 becomes the PNG.
                    System.Drawing.Image png = doc.SaveToImages(0, ImageType.Bitmap);
                    png.Save(outputFile, ImageFormat.Png);
                }

                // Reached only on success; both catch paths return without closing the document.
                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // Invoke runs the dialog synchronously on the UI thread, so this method may be
                // called from another thread and returns only after the dialog closes.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }));
                return false;
            }
            catch (Exception e)
            {
                StackTrace st = new StackTrace(e, true);
                // The last frame of the exception's trace is this method, so the line is where
                // SaveSchedule made the failing call. It reads 0 when no line information is
                // available.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }));

                return false;
            }
        }

        /// <summary>
        /// Names in the four maintenance slots of one task and month, one per line. A slot counts
        /// only when it names a user above zero or a neighbour congregation.
        /// </summary>
        private string GetAssignedUsers(int maintenanceTaskID, DateTime date)
        {
            List<string> names = new List<string>();
            // Only duties on that exact day for this task and of a maintenance type are kept,
            // ordered by Type. A duty with UserID 0 and an empty neighbour ID is skipped.
            foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && x.MaintenanceTaskID == maintenanceTaskID && HelperMethods.IsMaintenanceDuty(x.Type) && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID))).OrderBy(x => x.Type))
            {
                // A duty with any other AssignTo value passes the filter but adds no name.
                if (duty.AssignTo == DutyAssignedToTypes.Person)
                    names.Add(JWSchedulerDataObject.GetPersonDisplayName(duty.UserID, false));
                else if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                    names.Add(JWSchedulerDataObject.GetFieldServiceGroupName(duty.UserID));
                else if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
                    names.Add(JWSchedulerDataObject.GetOtherGroupName(duty.UserID));
                else if (duty.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                    names.Add(JWSchedulerDataObject.GetPublicSpeakerCongregationName(duty.NeighborCongregationID));
            }
            // With no matching duties this returns an empty string and the name cell stays blank.
            return string.Join(Environment.NewLine, names);
        }
    }
}
