/*
 * Fills a Word template with one year of maintenance assignments and saves it as Word, PDF, XPS or
 * a PNG of the first page. SaveSchedule first replaces the header placeholders. It then clones the
 * loop table once for each category that has tasks and writes one row per task. For each of the
 * twelve month cells it calls GetAssignedUsers, which filters the shared Duties list by task, date
 * and maintenance duty type. The task and month header placeholders are replaced only after all
 * clones exist, so every cloned header is filled in one pass. Failures become modal dialogs, and
 * the method returns false.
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
    /// Builds the yearly maintenance schedule: one table per category that has tasks, one row per
    /// task, and in each month column the persons or groups assigned to the task that month.
    /// </summary>
    internal class MaintenanceScheduleYearlyPrinter
    {
        /// <summary>
        /// Supplies the congregation, the language strings, the settings, the categories, the tasks
        /// and the duties used by both methods.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public MaintenanceScheduleYearlyPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file is written. Any failure is reported to the user through a
        /// dialog on the UI thread, and the method then returns false rather than throwing.
        /// </summary>
        public bool SaveSchedule(int year, string templateFilePath, string outputFile,
                                 ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Styles
                ParagraphStyle FontStyle = new ParagraphStyle(doc)
                {
                    Name = "FontStyle"
                };
                // The 8-point style is added to the document's styles so that ApplyStyle can find
                // it by name on paragraphs inside cloned tables.
                FontStyle.CharacterFormat.FontSize = 8;
                doc.Styles.Add(FontStyle);

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceScheduleYearly, true, true);
                doc.Replace("<YEAR>", year.ToString(), true, true);
                // The localised "Printed" label is followed by the current date, formatted with
                // the configured DateFormat.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Tables[1] is the loop table: row 0 is the header with <CATEGORY> and the month
                // names, row 1 the first task row. It is cloned for each category and removed at
                // the end, as in the maintenance calendar.
                Table templateTable = doc.Sections[0].Tables[1] as Table;
                Table table;
                bool isFirstTable = true;
                Paragraph tempPara;
                foreach (MaintenanceTaskCategory maintenanceTaskCategory in JWSchedulerDataObject.MaintenanceTaskCategoryList)
                {
                    // This is a deferred query, so Count() and the foreach below each run it again
                    // over MaintenanceTaskList. Tasks keep their list order.
                    IEnumerable<MaintenanceTask> maintenanceTasks = from x in JWSchedulerDataObject.MaintenanceTaskList where x.CategoryID == maintenanceTaskCategory.ID select x;

                    // A skipped category leaves isFirstTable unchanged, so no separator paragraph
                    // is placed before the first table that actually prints.
                    if (maintenanceTasks.Count() == 0)
                        continue; // This category has no tasks

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        // Keeps two cloned tables from joining into one.
                        doc.Sections[0].AddParagraph();
                    }

                    table = templateTable.Clone();
                    // Each clone is appended to the end of the section, so the tables appear in
                    // category list order.
                    doc.Sections[0].Tables.Add(table);

                    // Only the clone is changed here, so the template still holds <CATEGORY> for
                    // the next clone.
                    table.Replace("<CATEGORY>", maintenanceTaskCategory.Name, true, true);

                    // Row 1 is the template's first task row. Every later task appends one row, so
                    // row always equals the index of the newest row.
                    int row = 1;
                    foreach (MaintenanceTask maintenanceTask in maintenanceTasks)
                    {
                        if (row == 1)
                        {
                            // The first task reuses the paragraph the template already has, so it
                            // keeps the template formatting instead of FontStyle.
                            table.Rows[row].Cells[0].Paragraphs[0].Text = maintenanceTask.Name;
                        }
                        else
                        {
                            // Example: with tasks A, B and C, A fills row 1, B adds row 2 and C
                            // adds row 3.
                            table.AddRow();
                            tempPara = table.Rows[row].Cells[0].AddParagraph();
                            tempPara.ApplyStyle(FontStyle.Name);
                            tempPara.AppendText(maintenanceTask.Name);
                        }
                        // i is both the month number and the cell index. January is column 1 and
                        // December is column 12, after the task name in column 0.
                        for (int i = 1; i <= 12; i++)
                        {
                            // Maintenance duties are stored on the first day of their month.
                            string users = GetAssignedUsers(maintenanceTask.ID, new DateTime(year, i, 1));

                            if (row == 1)
                            {
                                tempPara = table.Rows[row].Cells[i].Paragraphs[0];
                            }
                            else
                            {
                                tempPara = table.Rows[row].Cells[i].AddParagraph();
                            }
                            tempPara.ApplyStyle(FontStyle.Name);
                            // An empty string leaves the cell blank when nothing is assigned that
                            // month.
                            tempPara.AppendText(users);
                        }
                        row++;
                    }
                }

                // Remove Loop-Table
                doc.Sections[0].Tables.Remove(templateTable);

                // These placeholders live in the cloned headers, so they are replaced after
                // cloning. Month abbreviations come from the congregation's culture, for example
                // "Jan" for an English culture.
                doc.Replace("<TASK>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceTask, true, true);
                doc.Replace("<JAN>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(1), true, true);
                doc.Replace("<FEB>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(2), true, true);
                doc.Replace("<MAR>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(3), true, true);
                doc.Replace("<APR>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(4), true, true);
                doc.Replace("<MAY>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(5), true, true);
                doc.Replace("<JUN>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(6), true, true);
                doc.Replace("<JUL>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(7), true, true);
                doc.Replace("<AUG>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(8), true, true);
                doc.Replace("<SEP>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(9), true, true);
                doc.Replace("<OCT>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(10), true, true);
                doc.Replace("<NOV>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(11), true, true);
                doc.Replace("<DEC>", JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(12), true, true);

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

                // This is reached only when saving succeeds. An exception skips Close.
                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException usually means the output file is held open elsewhere.
                // Dispatcher.Invoke blocks until the modal dialog closes, and only then does false
                // return.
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
                // The last frame is the outermost one, which is this method, because the exception
                // is caught here. GetFileLineNumber returns 0 when no debug symbols are present.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The method name and line number come first, followed by the full exception
                    // text including its inner trace.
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
            // A duty matches when it falls on the same calendar day (time ignored), belongs to
            // this task, has a maintenance type and names a user ID above zero or a neighbour
            // congregation. Sorting by Type lists the slots in type order.
            foreach (Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && x.MaintenanceTaskID == maintenanceTaskID && HelperMethods.IsMaintenanceDuty(x.Type) && (x.UserID > 0 || !string.IsNullOrEmpty(x.NeighborCongregationID))).OrderBy(x => x.Type))
            {
                // AssignTo decides how UserID is read: as a person, a service group or an other
                // group. A neighbour congregation uses NeighborCongregationID instead. Any other
                // AssignTo value adds no name.
                if (duty.AssignTo == DutyAssignedToTypes.Person)
                    names.Add(JWSchedulerDataObject.GetPersonDisplayName(duty.UserID, false));
                else if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                    names.Add(JWSchedulerDataObject.GetFieldServiceGroupName(duty.UserID));
                else if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
                    names.Add(JWSchedulerDataObject.GetOtherGroupName(duty.UserID));
                else if (duty.AssignTo == DutyAssignedToTypes.NeighborCongregation)
                    names.Add(JWSchedulerDataObject.GetPublicSpeakerCongregationName(duty.NeighborCongregationID));
            }
            // Two names become two lines in the month cell. No matching duty gives an empty
            // string.
            return string.Join(Environment.NewLine, names);
        }
    }
}
