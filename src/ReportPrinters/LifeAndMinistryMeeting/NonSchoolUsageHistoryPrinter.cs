/*
 * Builds a report of non-school meeting parts for elders, ministerial servants and other brothers
 * from a Word template, and saves it as Word, PDF, XPS or a PNG image. SaveSchedule loads the
 * template with Spire.Doc and replaces placeholder tokens with localized labels. It then fills
 * three template tables, one per group, with each person's part names, dates and per-kind totals
 * taken from the shared data object's assignment list. GetPartName supplies the localized name of
 * each listed part. Progress goes to CurrentProgress on the shared data object, and failures are
 * shown in a modal dialog through the WPF dispatcher before false is returned.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Threading;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// Holds no state of its own beyond the shared data object, so one instance can print several
    /// reports in turn.
    /// </summary>
    class NonSchoolUsageHistoryPrinter
    {
        /// <summary>
        /// Shared application data: persons, assignments, localized labels, settings and the
        /// progress value this printer writes to.
        /// </summary>
        readonly JWSchedulerDataObject JWSchedulerDataObject;

        public NonSchoolUsageHistoryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // Only the reference is stored; all lookups happen later, at the time SaveSchedule
            // runs.
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the document has been processed and the save branch chosen; returns
        /// false after showing an error dialog. startMonth and endMonth bound the assignment dates,
        /// templateFilePath must point to a template whose first section has at least four tables,
        /// and fileFormat picks the save call.
        /// </summary>
        public bool SaveSchedule(Month startMonth, Month endMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Progress restarts at zero so repeated runs do not accumulate on the previous
                // value.
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each processed person adds this step to the progress. For example, 4 elders and
                // 6 ministerial servants give 100 / 10 = 10 per person. With no elders or servants
                // the divisor is zero and the double division yields infinity rather than
                // throwing.
                double unitValue = (double)100 / JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege == Privilege.E || x.Privilege == Privilege.MS).Count();

                // Localized text for the month span, written into the <PERIOD> token below.
                string period = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                Document document = new Document();
                // Throws if the template cannot be read; the catch blocks below turn that into a
                // dialog and a false result.
                document.LoadFromFile(templateFilePath);

                // The two true arguments make Spire.Doc match the token case-sensitively and as a
                // whole word, so each placeholder must appear in the template exactly as spelled
                // here.
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.NonSchoolUsageHistory, true, true);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<PERIOD>", period, true, true);
                document.Replace("<ELDERS>", JWSchedulerDataObject.CongregationLanguageUI.Elders, true, true);
                document.Replace("<MS>", JWSchedulerDataObject.CongregationLanguageUI.MinisterialServants, true, true);
                document.Replace("<BROTHERS>", JWSchedulerDataObject.CongregationLanguageUI.Brothers, true, true);
                document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                document.Replace("<ASSIGNMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Assignments, true, true);
                document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                document.Replace("<COUNT>", JWSchedulerDataObject.CongregationLanguageUI.Count, true, true);
                // Print stamp uses the current local time, formatted with the user's date format
                // setting.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Tables[1] is the template's second table, holding elders; Tables[2] and
                // Tables[3] hold servants and brothers. Row 0 is kept as the header and filling
                // starts at row 1.
                Table table = document.Sections[0].Tables[1] as Table;
                int i;
                // Row 1 already exists in the template, so the first person overwrites it and
                // every later person gets a row added by AddRow.
                int row = 1;

                #region Elders
                // Materialized into a list so the loop can index it and the count stays fixed
                // while rows are added.
                List<Person> availablePersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege == Privilege.E).ToList();

                for (i = 0; i < availablePersons.Count(); i++)
                {
                    // Progress rises before the row is written, so a failure partway leaves the
                    // value at the last person started.
                    JWSchedulerDataObject.CurrentProgress += unitValue;

                    // In the template row the cell's existing first paragraph is overwritten; in
                    // rows added by the code a new paragraph is appended instead.
                    if (row == 1)
                        table.Rows[row].Cells[0].Paragraphs[0].Text = availablePersons[i].DisplayName;
                    else
                    {
                        // AddRow(true) appends a row that copies the table's formatting, after
                        // which the index row points to it.
                        table.AddRow(true);
                        table.Rows[row].Cells[0].AddParagraph().Text = availablePersons[i].DisplayName;
                    }

                    // Built per person: fsr collects part names and fsp collects the matching
                    // dates, one per line, so both cells line up line by line.
                    string fsr = "", fsp = "";

                    // Deferred LINQ query, evaluated once by the foreach and again by each Count
                    // below. It captures i, so every evaluation must happen before i is
                    // incremented. Dates run from startMonth.Date up to, but not including, one
                    // month after endMonth.Date.
                    IEnumerable<CLMAssignment> clmAssignment = JWSchedulerDataObject.CLMAssignments.Where(x =>
                        x.PersonID == availablePersons[i].PersonID && x.Date >= startMonth.Date && x.Date < endMonth.Date.AddMonths(1) && x.SchoolPartType == SchoolPartTypes.NonSchool);

                    foreach (CLMAssignment clm in clmAssignment)
                    {
                        // Part names come from GetPartName; part kinds it does not map contribute
                        // an empty line.
                        fsr += GetPartName(clm.PartType) + Environment.NewLine;
                        fsp += clm.Date.ToString(JWSchedulerDataObject.Settings.DateFormat) + Environment.NewLine;
                    }

                    if (row == 1)
                    {
                        // Trimming removes the trailing newline left by the last append. A person
                        // with no assignments gets empty cells rather than a blank line.
                        table.Rows[row].Cells[1].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].Paragraphs[0].Text = fsp.Trim(new char[] { '\r', '\n' });
                    }
                    else
                    {
                        table.Rows[row].Cells[1].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].AddParagraph().Text = fsp.Trim(new char[] { '\r', '\n' });
                    }

                    // Each total re-runs the filtered query. Prayers count opening and closing
                    // together, and Living1 and Living2 share one total, so 2 opening and 1
                    // closing prayer give a single "Prayers: 3" line.
                    int count1 = clmAssignment.Count(x => x.PartType == PartTypes.Chairman);
                    int count2 = clmAssignment.Count(x => x.PartType == PartTypes.AuxiliaryCounselor);
                    int count3 = clmAssignment.Count(x => x.PartType == PartTypes.ClosingPrayer || x.PartType == PartTypes.OpeningPrayer);
                    int count4 = clmAssignment.Count(x => x.PartType == PartTypes.TreasuresTalk);
                    int count5 = clmAssignment.Count(x => x.PartType == PartTypes.Gems);
                    int count6 = clmAssignment.Count(x => x.PartType == PartTypes.Living1 || x.PartType == PartTypes.Living2);
                    int count7 = clmAssignment.Count(x => x.PartType == PartTypes.CBS);
                    int count8 = clmAssignment.Count(x => x.PartType == PartTypes.CBSReader);

                    // fsr is reused for the summary column, so the part-name text already written
                    // to cell 1 is discarded here.
                    fsr = "";
                    // Only kinds with a nonzero count get a line, so a person with no parts gets
                    // an empty summary cell.
                    if (count1 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Chairman + ": " + count1.ToString() + Environment.NewLine;
                    if (count2 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + ": " + count2.ToString() + Environment.NewLine;
                    if (count3 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Prayers + ": " + count3.ToString() + Environment.NewLine;
                    if (count4 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWordShort + ": " + count4.ToString() + Environment.NewLine;
                    if (count5 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort + ": " + count5.ToString() + Environment.NewLine;
                    if (count6 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.LivingParts + ": " + count6.ToString() + Environment.NewLine;
                    if (count7 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + ": " + count7.ToString() + Environment.NewLine;
                    // The reader label joins the two localized strings directly, with no separator
                    // between them.
                    if (count8 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + JWSchedulerDataObject.CongregationLanguageUI.Reader + ": " + count8.ToString() + Environment.NewLine;

                    // Column 3 holds the per-kind totals, written the same way as the other cells:
                    // overwrite in row 1, append a paragraph in added rows.
                    if (row == 1)
                        table.Rows[row].Cells[3].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                    else
                        table.Rows[row].Cells[3].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });

                    // Advances to the next table row; because the first person uses template row
                    // 1, row stays one ahead of the header.
                    row++;
                }
                #endregion

                #region Ministerial_Servants
                // Same steps as the elders block, applied to the servants table with row reset to
                // the template's first data row.
                table = document.Sections[0].Tables[2] as Table;
                row = 1;
                // Persons are selected by Privilege.MS only; gender is not checked for this group.
                availablePersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege == Privilege.MS).ToList();

                for (i = 0; i < availablePersons.Count(); i++)
                {
                    // Servants add the same per-person step as elders, taken from the shared
                    // elder-and-servant total.
                    JWSchedulerDataObject.CurrentProgress += unitValue;

                    if (row == 1)
                        table.Rows[row].Cells[0].Paragraphs[0].Text = availablePersons[i].DisplayName;
                    else
                    {
                        table.AddRow(true);
                        table.Rows[row].Cells[0].AddParagraph().Text = availablePersons[i].DisplayName;
                    }

                    string fsr = "", fsp = "";

                    // Same half-open date window and NonSchool filter as for elders; it still
                    // captures i, so it must be enumerated before the loop advances.
                    IEnumerable<CLMAssignment> clmAssignment = JWSchedulerDataObject.CLMAssignments.Where(x =>
                        x.PersonID == availablePersons[i].PersonID && x.Date >= startMonth.Date && x.Date < endMonth.Date.AddMonths(1) && x.SchoolPartType == SchoolPartTypes.NonSchool);

                    foreach (CLMAssignment clm in clmAssignment)
                    {
                        fsr += GetPartName(clm.PartType) + Environment.NewLine;
                        fsp += clm.Date.ToString(JWSchedulerDataObject.Settings.DateFormat) + Environment.NewLine;
                    }

                    if (row == 1)
                    {
                        table.Rows[row].Cells[1].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].Paragraphs[0].Text = fsp.Trim(new char[] { '\r', '\n' });
                    }
                    else
                    {
                        table.Rows[row].Cells[1].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].AddParagraph().Text = fsp.Trim(new char[] { '\r', '\n' });
                    }

                    // Same eight totals as the elders block, with prayers and Living parts
                    // combined as before.
                    int count1 = clmAssignment.Count(x => x.PartType == PartTypes.Chairman);
                    int count2 = clmAssignment.Count(x => x.PartType == PartTypes.AuxiliaryCounselor);
                    int count3 = clmAssignment.Count(x => x.PartType == PartTypes.ClosingPrayer || x.PartType == PartTypes.OpeningPrayer);
                    int count4 = clmAssignment.Count(x => x.PartType == PartTypes.TreasuresTalk);
                    int count5 = clmAssignment.Count(x => x.PartType == PartTypes.Gems);
                    int count6 = clmAssignment.Count(x => x.PartType == PartTypes.Living1 || x.PartType == PartTypes.Living2);
                    int count7 = clmAssignment.Count(x => x.PartType == PartTypes.CBS);
                    int count8 = clmAssignment.Count(x => x.PartType == PartTypes.CBSReader);

                    fsr = "";
                    if (count1 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Chairman + ": " + count1.ToString() + Environment.NewLine;
                    if (count2 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + ": " + count2.ToString() + Environment.NewLine;
                    if (count3 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Prayers + ": " + count3.ToString() + Environment.NewLine;
                    if (count4 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWordShort + ": " + count4.ToString() + Environment.NewLine;
                    if (count5 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort + ": " + count5.ToString() + Environment.NewLine;
                    if (count6 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.LivingParts + ": " + count6.ToString() + Environment.NewLine;
                    if (count7 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + ": " + count7.ToString() + Environment.NewLine;
                    if (count8 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + JWSchedulerDataObject.CongregationLanguageUI.Reader + ": " + count8.ToString() + Environment.NewLine;

                    // Column 3 is filled exactly as in the elders table.
                    if (row == 1)
                        table.Rows[row].Cells[3].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                    else
                        table.Rows[row].Cells[3].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });

                    row++;
                }
                #endregion

                #region Brothers
                // Third group: the brothers table, filled with the same row steps.
                table = document.Sections[0].Tables[3] as Table;
                row = 1;
                // Brothers are persons with no privilege and male gender, so they never overlap
                // the elder or servant lists.
                availablePersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege == Privilege.None && x.Gender == Gender.Male).ToList();

                for (i = 0; i < availablePersons.Count(); i++)
                {
                    // Brothers also add unitValue, although unitValue was computed only from the
                    // elder and servant count.
                    JWSchedulerDataObject.CurrentProgress += unitValue;
                    if (row == 1)
                        table.Rows[row].Cells[0].Paragraphs[0].Text = availablePersons[i].DisplayName;
                    else
                    {
                        table.AddRow(true);
                        table.Rows[row].Cells[0].AddParagraph().Text = availablePersons[i].DisplayName;
                    }

                    string fsr = "", fsp = "";

                    // Same filter as the other groups: this person, NonSchool parts, dates within
                    // the requested month range.
                    IEnumerable<CLMAssignment> clmAssignment = JWSchedulerDataObject.CLMAssignments.Where(x =>
                        x.PersonID == availablePersons[i].PersonID && x.Date >= startMonth.Date && x.Date < endMonth.Date.AddMonths(1) && x.SchoolPartType == SchoolPartTypes.NonSchool);

                    foreach (CLMAssignment clm in clmAssignment)
                    {
                        fsr += GetPartName(clm.PartType) + Environment.NewLine;
                        fsp += clm.Date.ToString(JWSchedulerDataObject.Settings.DateFormat) + Environment.NewLine;
                    }
                    if (row == 1)
                    {
                        table.Rows[row].Cells[1].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].Paragraphs[0].Text = fsp.Trim(new char[] { '\r', '\n' });
                    }
                    else
                    {
                        table.Rows[row].Cells[1].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });
                        table.Rows[row].Cells[2].AddParagraph().Text = fsp.Trim(new char[] { '\r', '\n' });
                    }

                    // Totals are computed exactly as for the other two groups.
                    int count1 = clmAssignment.Count(x => x.PartType == PartTypes.Chairman);
                    int count2 = clmAssignment.Count(x => x.PartType == PartTypes.AuxiliaryCounselor);
                    int count3 = clmAssignment.Count(x => x.PartType == PartTypes.ClosingPrayer || x.PartType == PartTypes.OpeningPrayer);
                    int count4 = clmAssignment.Count(x => x.PartType == PartTypes.TreasuresTalk);
                    int count5 = clmAssignment.Count(x => x.PartType == PartTypes.Gems);
                    int count6 = clmAssignment.Count(x => x.PartType == PartTypes.Living1 || x.PartType == PartTypes.Living2);
                    int count7 = clmAssignment.Count(x => x.PartType == PartTypes.CBS);
                    int count8 = clmAssignment.Count(x => x.PartType == PartTypes.CBSReader);

                    fsr = "";
                    if (count1 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Chairman + ": " + count1.ToString() + Environment.NewLine;
                    if (count2 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor + ": " + count2.ToString() + Environment.NewLine;
                    if (count3 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.Prayers + ": " + count3.ToString() + Environment.NewLine;
                    if (count4 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWordShort + ": " + count4.ToString() + Environment.NewLine;
                    if (count5 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort + ": " + count5.ToString() + Environment.NewLine;
                    if (count6 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.LivingParts + ": " + count6.ToString() + Environment.NewLine;
                    if (count7 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + ": " + count7.ToString() + Environment.NewLine;
                    if (count8 > 0)
                        fsr += JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + JWSchedulerDataObject.CongregationLanguageUI.Reader + ": " + count8.ToString() + Environment.NewLine;

                    // Summary column written the same way as in the other tables.
                    if (row == 1)
                        table.Rows[row].Cells[3].Paragraphs[0].Text = fsr.Trim(new char[] { '\r', '\n' });
                    else
                        table.Rows[row].Cells[3].AddParagraph().Text = fsr.Trim(new char[] { '\r', '\n' });

                    row++;
                }
                #endregion

                // Each format value maps to one save call. For any value not matched below, no
                // file is written and the method still goes on to return true.
                if (fileFormat == ReportFileFormats.Word)
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                else if (fileFormat == ReportFileFormats.PDF)
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                else if (fileFormat == ReportFileFormats.XPS)
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                else if (fileFormat == ReportFileFormats.Image)
                    document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);

                // Releases the loaded document once saving has finished.
                document.Close();

                return true;
            }
            catch (System.IO.IOException)
            {
                // A file held open elsewhere surfaces as IOException. The dialog is created
                // through the application dispatcher so it runs on the UI thread even when this
                // method is called from a worker. Invoke blocks until the modal dialog is closed.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The message text is localized through ProgramUI, and the main window is set
                    // as owner so the dialog stays on top of it.
                    CustomErrorView cev = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    cev.ShowDialog();
                }), DispatcherPriority.Send);
                // False tells the caller that nothing usable was saved.
                return false;
            }
            catch (Exception ex)
            {
                // Passing true makes the trace capture file and line information, which needs
                // debug symbols to be present.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                // The last frame of an exception's trace is the outermost one, which is this
                // method, so the number points at the line in SaveSchedule where the call failed;
                // without symbols it is 0.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The full exception text follows the method name and line so the large dialog
                    // shows the whole chain of inner exceptions.
                    CustomErrorLargeView celv = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    celv.ShowDialog();
                }), DispatcherPriority.Send);
                // Every other failure also ends with false after the dialog closes.
                return false;
            }
        }

        /// <summary>
        /// Maps a part kind to the localized label shown in the names column; Living parts gain a "
        /// #1" or " #2" suffix and the reader label puts a space between its two strings.
        /// </summary>
        string GetPartName(PartTypes partType)
        {
            if (partType == PartTypes.Chairman)
                return JWSchedulerDataObject.CongregationLanguageUI.Chairman;
            else if (partType == PartTypes.OpeningPrayer)
                return JWSchedulerDataObject.CongregationLanguageUI.OpeningPrayer;
            else if (partType == PartTypes.ClosingPrayer)
                return JWSchedulerDataObject.CongregationLanguageUI.ClosingPrayer;
            else if (partType == PartTypes.TreasuresTalk)
                return JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWordShort;
            else if (partType == PartTypes.Gems)
                return JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort;
            else if (partType == PartTypes.AuxiliaryCounselor)
                return JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryCounselor;
            else if (partType == PartTypes.Living1)
                return JWSchedulerDataObject.CongregationLanguageUI.LivingAsChristians + " #1";
            else if (partType == PartTypes.Living2)
                return JWSchedulerDataObject.CongregationLanguageUI.LivingAsChristians + " #2";
            else if (partType == PartTypes.CBS)
                return JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation;
            else if (partType == PartTypes.CBSReader)
                return JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + " " + JWSchedulerDataObject.CongregationLanguageUI.Reader;

            // Part kinds not listed above, including school parts, get an empty name.
            return "";
        }
    }
}
