/*
 * Fills a Word template with localized report headings, then writes one table row per public talk
 * assignment in a month range and saves the result as Word, PDF, XPS or a PNG image. Data comes
 * from the shared JWSchedulerDataObject: assignments are filtered and date-ordered, and each one
 * is resolved to an outline title, a speaker, a congregation and contact details. While rows are
 * built, the method records a key for each speaker taken from the program's own records, and it
 * returns those keys with a success flag. It advances CurrentProgress as it goes, and on failure
 * it shows a dialog on the UI thread and returns false.
 */
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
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
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    class UpcomingPublicSpeakersPrinter
    {
        readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Cleared at the start of every SaveSchedule call and filled with
        /// "congregationID-personID" keys, such as "5-12"; a speaker with two talks in the range is
        /// added twice.
        /// </summary>
        private List<string> personsWithPart;

        public UpcomingPublicSpeakersPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public (bool result, List<string> ids) SaveSchedule(Month startMonth, Month endMonth, bool visitingOnly, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                personsWithPart = new List<string>();

                string headerDateRangeText = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                Document document = new();
                document.LoadFromFile(templateFilePath);

                // Spire's Replace is called with case-sensitive and whole-word matching, so each
                // placeholder must appear in the template exactly as written here.
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.UpcomingPublicSpeakers, true, true);
                document.Replace("<DATE_RANGE>", headerDateRangeText, true, true);
                document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                document.Replace("<OUTLINE>", JWSchedulerDataObject.CongregationLanguageUI.Outline, true, true);
                document.Replace("<PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.PublicSpeaker, true, true);
                document.Replace("<PHONE>", JWSchedulerDataObject.CongregationLanguageUI.Phone, true, true);
                document.Replace("<EMAIL>", JWSchedulerDataObject.CongregationLanguageUI.Email, true, true);
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);

                // Uses the second table of the first section: row 0 is its header and row 1 is a
                // template row that the first assignment fills, so appended rows start at index 2.
                Table table = document.Sections[0].Tables[1] as Table;
                bool isFirst = true;
                int tableRowCount = 2;

                // The upper bound is one month after endMonth's Date and is exclusive, so the
                // whole end month is included when that Date is the month's first day.
                IEnumerable<Assignment> assignments = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.PublicTalk && x.Date.Date >= startMonth.Date.Date && x.Date.Date < endMonth.Date.AddMonths(1).Date);

                if (visitingOnly)
                {
                    // With visitingOnly set, talks given by a speaker from the local congregation
                    // are dropped.
                    assignments = assignments.Where(x => x.PublicSpeakerCongregationID != JWSchedulerDataObject.Congregation.ID);
                }

                // When nothing matches, no file is written and the method returns false with an
                // empty list.
                if (assignments.Count() == 0)
                {
                    return (false, personsWithPart);
                }

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each assignment adds an equal share of 100; with 4 assignments the increment is
                // 25, and progress reaches 100 after the last row.
                double increment = 100.0 / assignments.Count();

                foreach (Assignment assignment in assignments.OrderBy(x => x.Date))
                {
                    JWSchedulerDataObject.CurrentProgress += increment;

                    string outlineText = "";

                    // A non-zero outline number is looked up in the congregation-language
                    // outlines, and the cell stays blank if it is not found; with a zero number,
                    // the free-text OutlineName is used instead.
                    if (assignment.OutlineNumber != 0)
                    {
                        Outline outline = JWSchedulerDataObject.CongregationLanguageOutlines.FirstOrDefault(x => x.Number == assignment.OutlineNumber);
                        if (outline != null)
                        {
                            outlineText = outline.DisplayName;
                        }
                    }
                    else if(assignment.OutlineName != null)
                    {
                        outlineText = assignment.OutlineName;
                    }

                    //get name and phone numbers
                    string personName = "";
                    string congregationName = "";
                    string phoneNumbersText = "";
                    string emailText = "";
                    // A non-zero PersonID means the speaker comes from the program's data. The
                    // speaker congregation list is checked first, then the local congregation's
                    // own persons; if neither matches, the name and contact fields stay blank.
                    if (assignment.PersonID != 0) //assigned from our prog
                    {
                        Person person = null;
                        PublicSpeakerCongregation congregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == assignment.PublicSpeakerCongregationID); //set up as public speaker

                        if(congregation != null) //assigned and setup as public speaker
                        {
                            congregationName = congregation.Name;
                            person = JWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.PersonID == assignment.PersonID && x.CongregationID == assignment.PublicSpeakerCongregationID);
                        }
                        else if (JWSchedulerDataObject.Congregation.ID == assignment.PublicSpeakerCongregationID) //assigned local speaker but not set up as public speaker list
                        {
                            congregationName = JWSchedulerDataObject.Congregation.Name;
                            person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == assignment.PersonID);
                        }

                        if (person != null)
                        {
                            personName = person.DisplayName;
                            // With both numbers, the text is the home line, a newline and then the
                            // mobile line; with only a home number, it ends in a trailing newline.
                            if (person.PhoneHome != null)
                            {
                                phoneNumbersText = JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + person.PhoneHome + Environment.NewLine;
                            }
                            if (person.PhoneCell != null)
                            {
                                phoneNumbersText += JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + person.PhoneCell;
                            }
                            if(person.Email != null)
                            {
                                emailText = person.Email;
                            }
                        }

                        // The key is recorded even when no person record was found.
                        personsWithPart.Add(assignment.PublicSpeakerCongregationID + "-" + assignment.PersonID);
                    }
                    else if(assignment.VisitingSpeakerName != null) //set up visiting speaker
                    {
                        personName = assignment.VisitingSpeakerName;
                    }

                    // Used when the speaker was not resolved through a congregation record, or
                    // when that record's name is blank.
                    if (string.IsNullOrWhiteSpace(congregationName)) //fall back on assignment talk congregation
                    {
                        congregationName = assignment.VisitingCongregationName;
                    }

                    // The stored assignment date is converted by HelperMethods into the
                    // congregation's weekend meeting date before formatting.
                    DateTime dateTime = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation);
                    string dateText = dateTime.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);

                    // The first assignment writes into the template row's existing paragraphs, so
                    // it keeps the template's cell formatting; later assignments append rows and
                    // add new paragraphs.
                    if (isFirst)
                    {
                        table.Rows[1].Cells[0].Paragraphs[0].Text = dateText;
                        table.Rows[1].Cells[1].Paragraphs[0].Text = outlineText;

                        Paragraph paragraph = table.Rows[1].Cells[2].Paragraphs[0];
                        paragraph.Text = personName + Environment.NewLine + congregationName;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph = table.Rows[1].Cells[3].Paragraphs[0];
                        paragraph.Text = phoneNumbersText;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph = table.Rows[1].Cells[4].Paragraphs[0];
                        paragraph.Text = emailText;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        isFirst = false;
                    }
                    else
                    {
                        // tableRowCount tracks the index of the row just appended; the second
                        // assignment goes into row 2, the third into row 3, and so on.
                        table.AddRow();
                        table.Rows[tableRowCount].Height = 29f;

                        table.Rows[tableRowCount].Cells[0].AddParagraph().Text = dateText;

                        table.Rows[tableRowCount].Cells[1].AddParagraph().Text = outlineText;

                        Paragraph paragraph = table.Rows[tableRowCount].Cells[2].AddParagraph();
                        paragraph.Text = personName + Environment.NewLine + congregationName;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph = table.Rows[tableRowCount].Cells[3].AddParagraph();
                        paragraph.Text = phoneNumbersText;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        paragraph = table.Rows[tableRowCount].Cells[4].AddParagraph();
                        paragraph.Text = emailText;
                        paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

                        tableRowCount++;
                    }

                }

                switch (fileFormat)
                {
                    case ReportFileFormats.Word:
                        document.SaveToFile(outputFile, FileFormat.Docx);
                        break;
                    case ReportFileFormats.PDF:
                        document.SaveToFile(outputFile, FileFormat.PDF);
                        break;
                    case ReportFileFormats.XPS:
                        document.SaveToFile(outputFile, FileFormat.XPS);
                        break;
                    case ReportFileFormats.Image:
                        // Only the first page (index 0) is rendered, and it is written to the
                        // output path as a PNG.
                        document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);
                        break;
                }

                document.Close();

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                StackTrace stackTrace = new StackTrace(ex, true);
                // The last frame of the exception's trace is the catching method, so this is the
                // line inside SaveSchedule where the failure surfaced; without debug symbols, it
                // is 0.
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return (false, personsWithPart);
            }
        }

    }
}
