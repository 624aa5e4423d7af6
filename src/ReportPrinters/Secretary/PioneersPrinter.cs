/*
 * Loads a Word template, fills its placeholders with the congregation name, the month and
 * localized labels, then builds the month's pioneer list and writes one row per pioneer into the
 * template's table before saving in the chosen format. The list is built in three passes, each
 * sorted by reversed full name, so rows come out grouped by status. The custom paragraph style
 * must be added to the document before any appended row applies it by name. Failures are shown in
 * a dialog on the UI thread, and the caller gets only a true or false result.
 */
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

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Lists the regular, special and auxiliary pioneers of the selected month in the second table
    /// of a template, with their start date and the hours reported that month.
    /// </summary>
    class PioneersPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PioneersPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the document is saved; returns false after showing an error dialog.
        /// </summary>
        public bool SaveSchedule(Month selectedMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Each Replace covers the whole document; the two flags ask for case-sensitive,
                // whole-word matches.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.Pioneers, true, true);
                doc.Replace("<MONTH>", selectedMonth.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                doc.Replace("<PIONEER>", JWSchedulerDataObject.CongregationLanguageUI.Pioneer, true, true);
                doc.Replace("<START_DATE>", JWSchedulerDataObject.CongregationLanguageUI.StartDate, true, true);
                doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                // The printed date is taken from the clock at the moment of printing, formatted
                // with the user's date format setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Only rows appended after the first use this 12-point centred style; the
                // template's own first data row keeps its existing formatting.
                ParagraphStyle style = new ParagraphStyle(doc);
                style.Name = "textStyle";
                style.CharacterFormat.FontSize = 12;
                style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                doc.Styles.Add(style);

                // Regular pioneers first, then special pioneers, then the auxiliary pioneers of the
                // month: those marked as continuous auxiliary pioneers and those whose report for
                // the month is marked AP.
                List<(Person person, string status)> pioneers = new List<(Person person, string status)>();
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer).OrderBy(x => x.FullNameReverse))
                {
                    pioneers.Add((person, JWSchedulerDataObject.CongregationLanguageUI.RegularPioneer));
                }
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.PioneerStatus == PioneerStatusTypes.SpecialPioneer).OrderBy(x => x.FullNameReverse))
                {
                    pioneers.Add((person, JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneer));
                }
                // A person with status No appears here only if their report for this month is
                // marked AP. A person whose status is AuxiliaryPioneer is listed every month,
                // whether or not a report exists. Regular and special pioneers are never matched
                // here, so nobody is listed twice.
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer ||
                    (x.PioneerStatus == PioneerStatusTypes.No && JWSchedulerDataObject.PublisherReports.Any(r => r.PersonID == x.PersonID && r.Date.Date == selectedMonth.Date.Date && r.AP))).OrderBy(x => x.FullNameReverse))
                {
                    pioneers.Add((person, JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneer));
                }

                // Uses the second table of the first section; row 0 is its header and row 1 an
                // existing blank data row.
                Table table = doc.Sections[0].Tables[1] as Table;

                // rw is the index of the row being filled; after the loop it equals the table's
                // row count, header included.
                int rw = 1;
                // With three pioneers, the first fills row 1, the next two append rows 2 and 3,
                // and rw ends at 4.
                foreach ((Person person, string status) in pioneers)
                {
                    // Hours stay empty when the month has no report or the report has no hours.
                    PublisherReport report = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date.Date == selectedMonth.Date.Date);
                    // The start date is shown only for regular and special pioneers; auxiliary
                    // pioneers, and anyone with no DateOfRP, get an empty cell.
                    string[] values = new string[]
                    {
                        person.DisplayName,
                        status,
                        person.PioneerStatus == PioneerStatusTypes.RegularPioneer || person.PioneerStatus == PioneerStatusTypes.SpecialPioneer ? person.DateOfRP?.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) ?? "" : "",
                        report?.Hours?.ToString() ?? ""
                    };

                    // The first pioneer fills the template's existing row; each later one appends
                    // a new row.
                    if (rw == 1)
                    {
                        // Assumes the template's data row has at least four cells, each already
                        // holding one paragraph.
                        for (int i = 0; i < values.Length; i++)
                        {
                            table.Rows[rw].Cells[i].Paragraphs[0].Text = values[i];
                        }
                    }
                    else
                    {
                        table.AddRow(true);
                        for (int i = 0; i < values.Length; i++)
                        {
                            // Text goes into a newly added paragraph in the appended row's cell,
                            // so that paragraph can take textStyle.
                            Paragraph para = table.Rows[rw].Cells[i].AddParagraph();
                            para.ApplyStyle(style.Name);
                            para.Text = values[i];
                            if (i == 0)
                            {
                                // The name column is left-aligned; the other columns stay centred
                                // from the style.
                                para.Format.HorizontalAlignment = HorizontalAlignment.Left;
                            }
                        }
                    }

                    rw += 1;
                }

                // Save as specified file format
                if (fileFormat == ReportFileFormats.Word)
                {
                    // If fileFormat matches none of the four branches, no file is written and the
                    // method still returns true.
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
                    // Only the first page is rendered.
                    var images = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    images.Save(outputFile, ImageFormat.Png);
                }

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // Dispatcher.Invoke runs the dialog on the UI thread and blocks until it closes,
                // so SaveSchedule can be called from a background thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
            catch (Exception e)
            {
                StackTrace st = new StackTrace(e, true);
                // The last frame of the exception's stack trace is the method that caught it, so
                // the reported line lies inside SaveSchedule; it reads 0 when no line information
                // is available.
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });

                return false;
            }
        }
    }
}
