/*
 * Fills a Word template with a school usage history and saves it as Word, PDF, XPS or an image.
 * Spire.Doc loads the template, replaces its placeholder tokens with localized labels, and fills
 * two tables: one for male students and one for female students. Each row holds a student's name,
 * the assignments they had in the month range, the matching dates and a count. CurrentProgress on
 * the shared data object rises as each student is written. Failures are shown in a dialog on the
 * UI thread, and the method then returns false instead of throwing.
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

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    internal class SchoolUsageHistoryPrinter
    {
        /// <summary>
        /// Shared data source for students, meeting assignments, settings and localized strings;
        /// SaveSchedule also writes its CurrentProgress while the report is built.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public SchoolUsageHistoryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file is written and false after showing an error dialog. The range
        /// includes both end months: an assignment counts if its date is at or after
        /// startMonth.Date and before endMonth.Date plus one month. For example, if endMonth.Date
        /// is March 1, the upper bound is April 1, exclusive.
        /// </summary>
        public bool SaveSchedule(Month startMonth, Month endMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each student adds an equal share so that both tables together reach about 100.
                // With 40 students each step is 2.5. With no students the division yields
                // infinity, but neither loop runs, so progress is never increased.
                double eachPerson = 100.0 / JWSchedulerDataObject.PersonsListHere.Where(x => x.CLMStudent).Count();
                string PeriodDate = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                Document doc = new Document();

                doc.LoadFromFile(templateFilePath);

                // In each Replace call, the two true arguments make the match case-sensitive and
                // whole-word, so the template tokens must appear exactly as written here.
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.SchoolUsageHistory, true, true);
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<PERIOD>", PeriodDate, true, true);
                doc.Replace("<BROTHERS>", JWSchedulerDataObject.CongregationLanguageUI.Brothers, true, true);
                doc.Replace("<SISTERS>", JWSchedulerDataObject.CongregationLanguageUI.Sisters, true, true);
                doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                doc.Replace("<ASSIGNMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Assignments, true, true);
                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<COUNT>", JWSchedulerDataObject.CongregationLanguageUI.Count, true, true);
                // The printed stamp uses the current local time, formatted with the user's date
                // format setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Table index 1 of the first section is the brothers table. Row 0 is left
                // untouched, and row 1 is the template's data row, which must already exist with
                // four cells that each hold a paragraph.
                Table tempTable = (doc.Sections[0].Tables[1] as Table);
                int row = 1;

                List<Person> tempPersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.CLMStudent && x.Gender == Gender.Male).ToList(); 
                for (int i = 0; i < tempPersons.Count(); i++)
                {
                    JWSchedulerDataObject.CurrentProgress += eachPerson;
                    // The first student writes into the existing paragraphs of template row 1.
                    // Each later student appends one row, so the row counter always matches the
                    // last row's index.
                    if (row == 1)
                        tempTable.Rows[row].Cells[0].Paragraphs[0].Text = tempPersons[i].DisplayName;
                    else
                    {
                        // Text for an appended row goes into a newly added paragraph in each cell
                        // rather than into Paragraphs[0].
                        tempTable.AddRow(true);
                        tempTable.Rows[row].Cells[0].AddParagraph().Text = tempPersons[i].DisplayName;
                    }

                    string otherAssignments = "";
                    string otherAssignmentsDates = "";
                    // This Where query is deferred, so it is evaluated again on every enumeration:
                    // by the foreach, by each Last() call and by each Count(). Blank school parts
                    // are left out, so they appear neither in the list nor in the count.
                    var CLMAssignmentsHere = JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID == tempPersons[i].PersonID && x.Date >= startMonth.Date && x.Date < endMonth.Date.AddMonths(1) && x.SchoolPartType != SchoolPartTypes.Blank);
                    foreach (var assignment in CLMAssignmentsHere)
                    {
                        // The separator is left off after the last entry, and names and dates are
                        // joined the same way so they line up line by line. For example, a Bible
                        // reading and then an initial call produce two label lines, two date lines
                        // and a count of 2.
                        if (assignment == CLMAssignmentsHere.Last())
                        {
                            otherAssignments += SchoolPartTypetoName(assignment.SchoolPartType);
                            otherAssignmentsDates += assignment.Date.ToString(JWSchedulerDataObject.Settings.DateFormat);
                        }
                        else
                        {
                            otherAssignments += SchoolPartTypetoName(assignment.SchoolPartType) + Environment.NewLine;
                            otherAssignmentsDates += assignment.Date.ToString(JWSchedulerDataObject.Settings.DateFormat) + Environment.NewLine;
                        }
                    }

                    if (row == 1)
                    {
                        // A student with no assignments in the range gets empty text here and a
                        // count of 0.
                        tempTable.Rows[row].Cells[1].Paragraphs[0].Text = otherAssignments;
                        tempTable.Rows[row].Cells[2].Paragraphs[0].Text = otherAssignmentsDates;
                    }
                    else
                    {
                        tempTable.Rows[row].Cells[1].AddParagraph().Text = otherAssignments;
                        tempTable.Rows[row].Cells[2].AddParagraph().Text = otherAssignmentsDates;
                    }

                    if (row == 1)
                        tempTable.Rows[row].Cells[3].Paragraphs[0].Text = CLMAssignmentsHere.Count().ToString();
                    else
                        tempTable.Rows[row].Cells[3].AddParagraph().Text = CLMAssignmentsHere.Count().ToString();

                    row++;
                }

                // Table index 2 is the sisters table. It is filled by the same steps as the
                // brothers table, starting again at template row 1.
                tempTable = (doc.Sections[0].Tables[2] as Table);
                row = 1;

                tempPersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.CLMStudent && x.Gender == Gender.Female).ToList();
                for (int i = 0; i < tempPersons.Count(); i++)
                {
                    JWSchedulerDataObject.CurrentProgress += eachPerson;
                    if (row == 1)
                        tempTable.Rows[row].Cells[0].Paragraphs[0].Text = tempPersons[i].DisplayName;
                    else
                    {
                        tempTable.AddRow(true);
                        tempTable.Rows[row].Cells[0].AddParagraph().Text = tempPersons[i].DisplayName;
                    }

                    string otherAssignments = "";
                    string otherAssignmentsDates = "";
                    var CLMAssignmentsHere = JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID == tempPersons[i].PersonID && x.Date >= startMonth.Date && x.Date < endMonth.Date.AddMonths(1) && x.SchoolPartType != SchoolPartTypes.Blank);
                    foreach (var assignment in CLMAssignmentsHere)
                    {
                        if (assignment == CLMAssignmentsHere.Last())
                        {
                            otherAssignments += SchoolPartTypetoName(assignment.SchoolPartType);
                            otherAssignmentsDates += assignment.Date.ToString(JWSchedulerDataObject.Settings.DateFormat);
                        }
                        else
                        {
                            otherAssignments += SchoolPartTypetoName(assignment.SchoolPartType) + Environment.NewLine;
                            otherAssignmentsDates += assignment.Date.ToString(JWSchedulerDataObject.Settings.DateFormat) + Environment.NewLine;
                        }
                    }

                    if (row == 1)
                    {
                        tempTable.Rows[row].Cells[1].Paragraphs[0].Text = otherAssignments;
                        tempTable.Rows[row].Cells[2].Paragraphs[0].Text = otherAssignmentsDates;
                    }
                    else
                    {
                        tempTable.Rows[row].Cells[1].AddParagraph().Text = otherAssignments;
                        tempTable.Rows[row].Cells[2].AddParagraph().Text = otherAssignmentsDates;
                    }

                    if (row == 1)
                        tempTable.Rows[row].Cells[3].Paragraphs[0].Text = CLMAssignmentsHere.Count().ToString();
                    else
                        tempTable.Rows[row].Cells[3].AddParagraph().Text = CLMAssignmentsHere.Count().ToString();

                    row++;
                }

                // The Image option renders only page 0 as a metafile and saves it in PNG format.
                // For any other format value no file is written, yet the method still returns
                // true.
                if (fileFormat == ReportFileFormats.Word)
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                    doc.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);

                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException, for example when the output file is still open in another
                // program, gets a short message. Dispatcher.Invoke runs the dialog on the UI
                // thread and waits until it is closed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView custom = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    custom.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                // The last frame of the exception's stack trace is the frame in this method, so
                // this gives the line in SaveSchedule that led to the error. Line numbers are 0
                // when no debug symbols are available.
                int line = new StackTrace(ex, true)
                    .GetFrame(new StackTrace(ex, true).FrameCount - 1)
                    .GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Any other exception is shown in full in the larger dialog, together with
                    // that line number.
                    CustomErrorLargeView custom = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    custom.ShowDialog();
                });
                return false;
            }
        }

        /// <summary>
        /// Turns a school part type into its label in the congregation language. All three return
        /// visit types share one label.
        /// </summary>
        private string SchoolPartTypetoName(SchoolPartTypes partType)
        {
            if (partType == SchoolPartTypes.AuxiliaryCounselor)
                return JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor;
            else if (partType == SchoolPartTypes.BR)
                return JWSchedulerDataObject.CongregationLanguageUI.BibleReading;
            else if (partType == SchoolPartTypes.IC)
                return JWSchedulerDataObject.CongregationLanguageUI.InitialCall;
            else if (partType == SchoolPartTypes.RV1 || partType == SchoolPartTypes.RV2 || partType == SchoolPartTypes.RV3)
                return JWSchedulerDataObject.CongregationLanguageUI.ReturnVisit;
            else if (partType == SchoolPartTypes.BS)
                return JWSchedulerDataObject.CongregationLanguageUI.BibleStudy;
            else if (partType == SchoolPartTypes.StudentTalk)
                return JWSchedulerDataObject.CongregationLanguageUI.Talk;
            else if (partType == SchoolPartTypes.Assistant)
                return JWSchedulerDataObject.CongregationLanguageUI.AssistantCLM;

            // Any part type not listed above gets an empty label, which leaves a blank line in the
            // assignments cell while its date is still listed.
            return "";
        }
    }
}
