/*
 * Builds a report of maintenance duties dated within a month range for each person, field service
 * group, other group and neighbor congregation, and saves it as Word, PDF, XPS or a PNG image.
 * SaveSchedule fills the header placeholders. For each owner with at least one matching duty, it
 * clones the second table of the template's first section, writes the owner's name into it and
 * passes the duties to PopulateTable. PopulateTable writes one row per duty, ordered by category,
 * then task, then date. The four owner passes share one isFirstTable flag, and the pattern table
 * is removed only after all of them finish. Errors are shown in a dialog, and false is returned.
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
    internal class MaintenanceDutiesByPersonPrinter
    {
        /// <summary>
        /// Shared data source supplying persons, groups, congregations, duties, tasks, UI strings
        /// and culture; it is set once in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public MaintenanceDutiesByPersonPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }
        /// <summary>
        /// startMonth and endMonth bound the duties by whole months. Returns true once outputFile
        /// is written and false after an error dialog has been shown.
        /// </summary>
        public bool SaveSchedule(Month startMonth, Month endMonth, string templateFilePath, string outputFile,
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
                // Nine-point style for paragraphs in duty rows added after the first one.
                FontStyle.CharacterFormat.FontSize = 9;
                doc.Styles.Add(FontStyle);

                // Range text built from both months in the congregation's culture and written into
                // <DATE_RANGE>.
                string dateRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceDutiesByPerson, true, true);
                doc.Replace("<DATE_RANGE>", dateRangeString, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // 1. Table The Loop-Table
                Table templateTable = doc.Sections[0].Tables[1] as Table;
                Table table;

                // One flag across all four owner loops means the separator paragraph goes before
                // every table except the very first, whichever kind of owner that table belongs
                // to.
                bool isFirstTable = true;
                foreach (Person person in JWSchedulerDataObject.PersonsListHere)
                {
                    // Duties belong to a person through UserID and must have a maintenance type.
                    // The upper bound is exclusive and lies one month past endMonth. For example,
                    // if startMonth.Date is 1 March and endMonth.Date is 1 May, the bound is 1
                    // June, so duties up to 31 May are kept.
                    IEnumerable<Duty> maintenanceDuties = from x in JWSchedulerDataObject.Duties
                                                          where x.UserID == person.PersonID &&
                                                                HelperMethods.IsMaintenanceDuty(x.Type) &&
                                                                x.Date.Date >= startMonth.Date.Date &&
                                                                x.Date.Date < endMonth.Date.AddMonths(1).Date
                                                          select x;

                    // Owners with no duties in the range get no table.
                    if (maintenanceDuties.Count() == 0)
                        continue; // This person has no duties in this range

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        // An empty paragraph between tables keeps consecutive clones from joining
                        // into one table.
                        Paragraph paragraph = doc.Sections[0].AddParagraph();
                    }

                    // Each clone is appended to the end of the first section, so the order is
                    // persons, then field service groups, other groups and neighbor congregations,
                    // each in its list order.
                    table = templateTable.Clone();
                    doc.Sections[0].Tables.Add(table);

                    // Replacing inside the clone only leaves <USER_NAME> in the pattern table for
                    // the next owner.
                    table.Replace("<USER_NAME>", person.DisplayName, true, true);

                    // The lazy duty query is passed on and filtered again for each task inside
                    // PopulateTable.
                    PopulateTable(table, maintenanceDuties, FontStyle);
                }

                foreach (FieldServiceGroup fieldServiceGroup in JWSchedulerDataObject.FieldServiceGroupsList)
                {
                    // Field service groups are matched through the same UserID field as persons,
                    // using the group's ID.
                    IEnumerable<Duty> maintenanceDuties = from x in JWSchedulerDataObject.Duties
                                                          where x.UserID == fieldServiceGroup.ID &&
                                                                HelperMethods.IsMaintenanceDuty(x.Type) &&
                                                                x.Date.Date >= startMonth.Date.Date &&
                                                                x.Date.Date < endMonth.Date.AddMonths(1).Date
                                                          select x;

                    if (maintenanceDuties.Count() == 0)
                        continue; // This field service group has no duties in this range

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        Paragraph paragraph = doc.Sections[0].AddParagraph();
                    }

                    table = templateTable.Clone();
                    doc.Sections[0].Tables.Add(table);

                    table.Replace("<USER_NAME>", fieldServiceGroup.Name, true, true);

                    PopulateTable(table, maintenanceDuties, FontStyle);
                }

                foreach (OtherGroup otherGroup in JWSchedulerDataObject.OtherGroupsList)
                {
                    // Other groups also match on UserID, using the group's ID.
                    IEnumerable<Duty> maintenanceDuties = from x in JWSchedulerDataObject.Duties
                                                          where x.UserID == otherGroup.ID &&
                                                                HelperMethods.IsMaintenanceDuty(x.Type) &&
                                                                x.Date.Date >= startMonth.Date.Date &&
                                                                x.Date.Date < endMonth.Date.AddMonths(1).Date
                                                          select x;

                    if (maintenanceDuties.Count() == 0)
                        continue; // This other group has no duties in this range

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        Paragraph paragraph = doc.Sections[0].AddParagraph();
                    }

                    table = templateTable.Clone();
                    doc.Sections[0].Tables.Add(table);

                    table.Replace("<USER_NAME>", otherGroup.Name, true, true);

                    PopulateTable(table, maintenanceDuties, FontStyle);
                }

                foreach (PublicSpeakerCongregation neighborCongregation in JWSchedulerDataObject.PublicSpeakerCongregations)
                {
                    // Neighbor congregations match on NeighborCongregationID rather than UserID.
                    IEnumerable<Duty> maintenanceDuties = from x in JWSchedulerDataObject.Duties
                                                          where x.NeighborCongregationID == neighborCongregation.ID &&
                                                                HelperMethods.IsMaintenanceDuty(x.Type) &&
                                                                x.Date.Date >= startMonth.Date.Date &&
                                                                x.Date.Date < endMonth.Date.AddMonths(1).Date
                                                          select x;

                    if (maintenanceDuties.Count() == 0)
                        continue; // This neighbor congregation has no duties in this range

                    if (isFirstTable)
                    {
                        isFirstTable = false;
                    }
                    else
                    {
                        Paragraph paragraph = doc.Sections[0].AddParagraph();
                    }

                    table = templateTable.Clone();
                    doc.Sections[0].Tables.Add(table);

                    table.Replace("<USER_NAME>", neighborCongregation.Name, true, true);

                    PopulateTable(table, maintenanceDuties, FontStyle);
                }

                // Remove Loop-Table
                doc.Sections[0].Tables.Remove(templateTable);


                // Column header placeholders are replaced after all clones exist, so one pass
                // reaches every table.
                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<TASK>", JWSchedulerDataObject.CongregationLanguageUI.MaintenanceTask, true, true);

                // Word, PDF and XPS save the whole document. The image branch renders only page 0
                // as PNG. Any other fileFormat writes nothing and still returns true.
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

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // An IOException raised while loading or saving shows the
                // FileAlreadyExistsPleaseClose message on the UI thread through the dispatcher.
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
                // The last stack frame is the catching method, so line points into SaveSchedule;
                // it is 0 without a symbol file.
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
        /// Writes duties from row 2 onward, following the order of MaintenanceTaskCategoryList,
        /// then the order of tasks within each category, then date. A duty is written only if its
        /// MaintenanceTaskID matches a task whose category is in the category list. Row 2 is filled
        /// in place, and each later duty appends a row with AddRow.
        /// </summary>
        private void PopulateTable(Table table, IEnumerable<Duty> maintenanceDuties, ParagraphStyle style)
        {
            int row = 2;
            foreach (MaintenanceTaskCategory maintenanceTaskCategory in JWSchedulerDataObject.MaintenanceTaskCategoryList)
            {
                IEnumerable<MaintenanceTask> maintenanceTasks = from x in JWSchedulerDataObject.MaintenanceTaskList where x.CategoryID == maintenanceTaskCategory.ID select x;
                foreach (MaintenanceTask maintenanceTask in maintenanceTasks)
                {
                    // orderby puts each task's duties in date order; for example, duties in May
                    // and March for one task print March first.
                    IEnumerable<Duty> perTaskMaintenanceDuties = from x in maintenanceDuties where x.MaintenanceTaskID == maintenanceTask.ID orderby x.Date select x;
                    foreach (Duty maintenanceDuty in perTaskMaintenanceDuties)
                    {
                        if (row == 2)
                        {
                            // The "MMMM yy" format gives the full month name and a two-digit year
                            // in the congregation's culture without the day, so two duties in the
                            // same month show the same text.
                            table.Rows[row].Cells[0].Paragraphs[0].Text = maintenanceDuty.Date.ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                        }
                        else
                        {
                            table.AddRow();
                            Paragraph tempPara = table.Rows[row].Cells[0].AddParagraph();
                            tempPara.ApplyStyle(style.Name);
                            tempPara.AppendText(maintenanceDuty.Date.ToString("MMMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo));
                        }
                        if (row == 2)
                        {
                            // The task column joins the category name and task name with a single
                            // space.
                            table.Rows[row].Cells[1].Paragraphs[0].Text = maintenanceTaskCategory.Name + " " + maintenanceTask.Name;
                        }
                        else
                        {
                            Paragraph tempPara = table.Rows[row].Cells[1].AddParagraph();
                            tempPara.ApplyStyle(style.Name);
                            tempPara.AppendText(maintenanceTaskCategory.Name + " " + maintenanceTask.Name);
                        }
                        // row counts up across all categories and tasks, so every duty gets its
                        // own row.
                        row++;
                    }
                }
            }
        }
    }
}
