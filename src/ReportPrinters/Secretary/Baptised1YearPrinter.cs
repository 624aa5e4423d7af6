/*
 * Builds a report from a Word template that lists people whose baptism date falls 9 to 15 months
 * before now. Placeholder tokens are first replaced with localised labels and the congregation
 * name. Matching people are then written into the template's second table, one row each. The first
 * match fills the table's existing row 1, and each later match gets an appended row that uses a
 * centred 12-point style added to the document. The result is saved in the requested format, and
 * any failure is shown in a dialog, with false returned instead of an exception.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    class Baptised1YearPrinter
    {
        /// <summary>
        /// Supplies the congregation, UI text, settings and person list, and is read afresh on
        /// every call.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public Baptised1YearPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }


        /// <summary>
        /// Returns true after saving, or false after showing a dialog for an IOException or any
        /// other exception.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Each Replace is case-sensitive and whole-word, so every template token must be
                // spelled exactly as written here.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.Baptised1Year, true, true);

                doc.Replace("<PHONE>", JWSchedulerDataObject.CongregationLanguageUI.Phone, true, true);
                doc.Replace("<BAPTISM_DATE>", JWSchedulerDataObject.CongregationLanguageUI.BaptismDate, true, true);
                doc.Replace("<YEARS>", JWSchedulerDataObject.CongregationLanguageUI.Years, true, true);

                // The print stamp is the localised "printed" label plus the current local time in
                // the user's DateFormat setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // The style must be in doc.Styles before ApplyStyle can find it by name for the
                // appended rows.
                ParagraphStyle style = new ParagraphStyle(doc);
                style.Name = "textStyle";
                style.CharacterFormat.FontSize = 12;
                style.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;
                doc.Styles.Add(style);

                // Tables[1] is the second table of the first section, so the template needs at
                // least two tables there.
                Table table = doc.Sections[0].Tables[1] as Table;

                // Row 0 is left as the template has it, and people start at row 1.
                int rw = 1;

                // Loop through only the publishers who were baptised 9-15 months ago, from today
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.DateOfBaptism >= DateTime.Now.AddMonths(-15) && x.DateOfBaptism <= DateTime.Now.AddMonths(-9)).ToList())
                {
                    // A comparison with a null DateOfBaptism is false, so the filter drops people
                    // with no date and the .Value reads below always have a value.
                    if (rw == 1)
                    {
                        table.Rows[rw].Cells[0].Paragraphs[0].Text = person.DisplayName;

                        // The cell shows whichever number is present, or both on two lines with
                        // Home and Mobile labels when both are filled.
                        if (person.PhoneCell == "")
                        {
                            table.Rows[rw].Cells[1].Paragraphs[0].Text = person.PhoneHome;
                        }
                        else if (person.PhoneHome == "")
                        {
                            table.Rows[rw].Cells[1].Paragraphs[0].Text = table.Rows[rw].Cells[2].Paragraphs[0].Text = person.PhoneCell;
                        }
                        else
                        {
                            table.Rows[rw].Cells[1].Paragraphs[0].Text = JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + person.PhoneHome + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + person.PhoneCell;
                        }

                        table.Rows[rw].Cells[2].Paragraphs[0].Text = person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                        // Years since baptism are days divided by 365.25 at one decimal, so 400
                        // days gives 1.095..., shown as "1.1".
                        table.Rows[rw].Cells[3].Paragraphs[0].Text = (DateTime.Now.Subtract(person.DateOfBaptism.Value).TotalDays / 365.25).ToString("0.0");
                    }
                    else
                    {
                        // AddRow(true) copies the formatting of the last row, and rw advances once
                        // per person, so appended rows line up with rw only when the template
                        // table has just rows 0 and 1.
                        table.AddRow(true);

                        Paragraph para;

                        para = table.Rows[rw].Cells[0].AddParagraph();
                        para.ApplyStyle(style.Name);
                        para.Text = person.DisplayName;
                        // The name column overrides the style's centring with left alignment,
                        // while the other columns stay centred.
                        para.Format.HorizontalAlignment = HorizontalAlignment.Left;

                        para = table.Rows[rw].Cells[1].AddParagraph();
                        para.ApplyStyle(style.Name);
                        if (person.PhoneCell == "")
                        {
                            para.Text = person.PhoneHome;
                        }
                        else if (person.PhoneHome == "")
                        {
                            para.Text = person.PhoneCell;
                        }
                        else
                        {
                            para.Text = JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + person.PhoneHome + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + person.PhoneCell;
                        }

                        para = table.Rows[rw].Cells[2].AddParagraph();
                        para.ApplyStyle(style.Name);
                        para.Text = person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                        para = table.Rows[rw].Cells[3].AddParagraph();
                        para.ApplyStyle(style.Name);
                        para.Text = (DateTime.Now.Subtract(person.DateOfBaptism.Value).TotalDays / 365.25).ToString("0.0");
                    }

                    rw += 1;
                }

                // Save as specified file format
                if (fileFormat == ReportFileFormats.Word) // Save as docx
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
                    // SaveToImages with index 0 renders only the first page, which is written as
                    // PNG.
                    var images = doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    images.Save(outputFile, ImageFormat.Png);
                }

                doc.Close();
                return true;
            }
            catch (IOException)
            {
                // The IOException is shown as the output file being open elsewhere, and
                // Dispatcher.Invoke builds the modal dialog on the UI thread.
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
                // The last frame of the exception's trace is the SaveSchedule line that led to the
                // failure, and GetFileLineNumber gives 0 without debugging symbols.
                StackTrace st = new StackTrace(e, true);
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
