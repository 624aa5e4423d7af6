/*
 * Fills a Word template with a yearly maintenance calendar and saves it as Word, PDF, XPS or a PNG
 * image. SaveSchedule loads the template and replaces the header placeholders. It then clones the
 * second table of the first section once for each task category that has tasks, writes one row per
 * task, and puts a mark in each month column where the task was completed on the first day of that
 * month. The pattern table is removed only after all clones exist, and the month-name placeholders
 * are replaced last so they reach every clone. Failures are shown in a dialog on the UI thread,
 * and the method returns false.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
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
    internal class MaintenanceCalendarPrinter
    {
        /// <summary>
        /// Shared data source supplying the congregation name, UI strings, date format, culture,
        /// categories and tasks; it is set once in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public MaintenanceCalendarPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once outputFile is written and false after an error dialog has been shown.
        /// year decides which completion dates earn a mark. templateFilePath needs at least two
        /// tables in its first section, because index 1 is the pattern table; with fewer, the
        /// exception ends in the general error dialog.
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
                // FontStyle is applied only to task names in rows added after the first, since the
                // first row reuses the template's own paragraph.
                FontStyle.CharacterFormat.FontSize = 10;
                doc.Styles.Add(FontStyle);
                ParagraphStyle tickStyle = new ParagraphStyle(doc)
                {
                    Name = "tickStyle"
                };
                // The mark in month cells is the character in tickString drawn in the Wingdings
                // font set here, so its look depends on this font rather than on the document
                // default.
                tickStyle.CharacterFormat.FontName = "Wingdings";
                tickStyle.CharacterFormat.FontSize = 12;
                doc.Styles.Add(tickStyle);

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceCalendar, true, true);
                doc.Replace("<YEAR>", year.ToString(), true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // 1. Table The Loop-Table
                Table templateTable = doc.Sections[0].Tables[1] as Table;
                Table table;
                // isFirstTable makes the loop add an empty paragraph before every table except the
                // first, so consecutive clones stay separate tables in the section.
                bool isFirstTable = true;
                Paragraph tempPara;
                foreach (MaintenanceTaskCategory maintenanceTaskCategory in JWSchedulerDataObject.MaintenanceTaskCategoryList)
                {
                    // Tasks are matched to their category by CategoryID; the lazy query is
                    // enumerated once by Count and again by the row loop.
                    IEnumerable<MaintenanceTask> maintenanceTasks = from x in JWSchedulerDataObject.MaintenanceTaskList where x.CategoryID == maintenanceTaskCategory.ID select x;

                    // Categories without tasks produce no table, and isFirstTable stays true until
                    // a category with tasks appears.
                    if (maintenanceTasks.Count() == 0)
                        continue; // This category has no tasks

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        Paragraph paragraph = doc.Sections[0].AddParagraph();
                    }

                    // The clone is appended to the end of the first section, so tables come out in
                    // MaintenanceTaskCategoryList order.
                    table = templateTable.Clone();
                    doc.Sections[0].Tables.Add(table);

                    // Replacing only inside the clone keeps <CATEGORY> in the pattern table for
                    // the next category.
                    table.Replace("<CATEGORY>", maintenanceTaskCategory.Name, true, true);

                    // Task rows start at index 1. The first task writes into that row's existing
                    // paragraph, and each later task appends a row with AddRow and adds a new
                    // styled paragraph to it.
                    int row = 1;
                    foreach (MaintenanceTask maintenanceTask in maintenanceTasks)
                    {
                        if (row == 1)
                        {
                            table.Rows[row].Cells[0].Paragraphs[0].Text = maintenanceTask.Name;
                        }
                        else
                        {
                            table.AddRow();
                            tempPara = table.Rows[row].Cells[0].AddParagraph();
                            tempPara.ApplyStyle(FontStyle.Name);
                            tempPara.AppendText(maintenanceTask.Name);
                        }
                        // Column i, from 1 to 12, stands for month i of year; column 0 holds the
                        // task name.
                        for (int i = 1; i <= 12; i++)
                        {
                            // A mark is added only when a completion date equals the first day of
                            // month i in year. For example, with i = 3 the compared date is the
                            // first of March, so a completion recorded on the 15th of March adds
                            // no mark.
                            if (maintenanceTask.DatesCompleted.Any(x => x.Date.Date == new DateTime(year, i, 1).Date))
                            {
                                // The first row already has a paragraph in each cell, but added
                                // rows need one created before the mark can be appended.
                                if (row == 1)
                                {
                                    tempPara = table.Rows[row].Cells[i].Paragraphs[0];
                                }
                                else
                                {
                                    tempPara = table.Rows[row].Cells[i].AddParagraph();
                                }
                                tempPara.ApplyStyle(tickStyle.Name);
                                tempPara.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                tempPara.AppendText(tickString);
                            }
                        }
                        row++;
                    }
                }

                // Remove Loop-Table
                doc.Sections[0].Tables.Remove(templateTable);

                // Month placeholders are replaced after cloning and after the pattern table is
                // removed, so one pass renames the headers in every category table. The
                // abbreviated names come from the congregation's culture.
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

                // Word, PDF and XPS save the whole document. The image branch renders only page 0
                // and saves it as PNG. A fileFormat matching none of the four branches writes
                // nothing and still returns true.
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
                    System.Drawing.Image png = doc.SaveToImages(0, ImageType.Bitmap);
                    png.Save(outputFile, ImageFormat.Png);
                }

                // Close is reached only on success, because an exception jumps straight to a catch
                // block.
                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException raised while loading or saving shows the
                // FileAlreadyExistsPleaseClose message. Dispatcher.Invoke runs the modal dialog on
                // the UI thread whichever thread called SaveSchedule.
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
                // The last frame of an exception's stack trace is the method that caught it, so
                // line points into SaveSchedule itself. GetFileLineNumber gives 0 when no symbol
                // file is available.
                StackTrace st = new StackTrace(e, true);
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
        /// Text written into month cells; how it looks depends on the Wingdings font set by
        /// tickStyle.
        /// </summary>
        private static string tickString = 'ü'.ToString();
    }
}
