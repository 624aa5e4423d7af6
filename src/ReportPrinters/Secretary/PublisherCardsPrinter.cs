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
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Prints congregation's publisher record cards (S-21): one copy of the template per person and
    /// service year, with the person's details and the twelve monthly reports of the year.
    /// </summary>
    class PublisherCardsPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Index of the section the next card is written to; each card after the first appends
        /// another copy of the template.
        /// </summary>
        private int sectionIndex;

        public PublisherCardsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// One card per person and selected year. charts[i], when present and not empty, is the
        /// report chart of persons[i] and goes on that person's first card. With sendIndividually
        /// each person's cards are saved on their own into the attachments folder and outputFile is
        /// not written. The returned list holds the "congregationID-personID" key of each person.
        /// </summary>
        public (bool, List<string>) SavePublisherCards(List<Person> persons, List<Year> years, List<byte[]> charts, NameFormats nameFormat, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> personsWithPart = new List<string>();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / persons.Count;

                Document doc = null;
                for (int i = 0; i < persons.Count; i++)
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    Person person = persons[i];
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + person.PersonID);

                    // Sending individually starts every person's cards from a fresh template.
                    if (sendIndividually)
                    {
                        doc = null;
                    }

                    bool firstYear = true;
                    foreach (Year year in years.OrderBy(x => x.Number))
                    {
                        doc = AddCard(doc, person, year.Number, nameFormat, firstYear && charts.Count > i ? charts[i] : new byte[0], templateFilePath);
                        firstYear = false;
                    }

                    if (sendIndividually && doc != null)
                    {
                        string fileName = HelperMethods.CleanFileName(person.ID + "_" + GetName(person, nameFormat) + " S-21" + HelperMethods.GetAttachmentExtension(fileFormat));
                        SaveDocument(doc, ProgramConstants.ATTACHMENTS_FOLDER + fileName, fileFormat);
                        doc.Close();
                    }
                }

                if (!sendIndividually && doc != null)
                {
                    SaveDocument(doc, outputFile, fileFormat);
                    doc.Close();
                }

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                ShowFileOpenError();
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                ShowError("SavePublisherCards()", ex);
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// The cards the circuit overseer reviews: every active person who reports here, for the
        /// previous and the current service year, ordered by group and name. With oneFilePerGroup
        /// each field service group is saved into its own file beside outputFile, named with the
        /// group's name.
        /// </summary>
        public bool SavePublisherCardsForCO(NameFormats nameFormat, bool oneFilePerGroup, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // The service year runs September to August, so from September on the current
                // service year is the next calendar year.
                int currentServiceYear = DateTime.Now.Month >= 9 ? DateTime.Now.Year + 1 : DateTime.Now.Year;

                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Count;

                Document doc = null;
                foreach (FieldServiceGroup group in JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned)
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    List<Person> persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.FieldServiceGroupID == group.ID && !x.DoesNotReportHere).OrderBy(x => x.FullNameReverse).ToList();
                    if (persons.Count == 0)
                    {
                        continue;
                    }

                    if (oneFilePerGroup)
                    {
                        doc = null;
                    }

                    foreach (Person person in persons)
                    {
                        doc = AddCard(doc, person, currentServiceYear - 1, nameFormat, new byte[0], templateFilePath);
                        doc = AddCard(doc, person, currentServiceYear, nameFormat, new byte[0], templateFilePath);
                    }

                    if (oneFilePerGroup)
                    {
                        string groupFile = Path.Combine(Path.GetDirectoryName(outputFile), HelperMethods.CleanFileName(Path.GetFileNameWithoutExtension(outputFile) + " " + group.Name + Path.GetExtension(outputFile)));
                        SaveDocument(doc, groupFile, fileFormat);
                        doc.Close();
                    }
                }

                if (!oneFilePerGroup && doc != null)
                {
                    SaveDocument(doc, outputFile, fileFormat);
                    doc.Close();
                }

                return true;
            }
            catch (IOException)
            {
                ShowFileOpenError();
                return false;
            }
            catch (Exception ex)
            {
                ShowError("SavePublisherCardsForCO()", ex);
                return false;
            }
        }

        /// <summary>
        /// Writes one card: a null document starts from the template, otherwise another copy of the
        /// template is appended. Table 1 holds the header row, the twelve months from September to
        /// August and a totals row; table 2 takes the chart when one is given.
        /// </summary>
        private Document AddCard(Document doc, Person person, int serviceYear, NameFormats nameFormat, byte[] chart, string templateFilePath)
        {
            if (doc == null)
            {
                doc = new Document();
                doc.LoadFromFile(templateFilePath);
                sectionIndex = 0;
            }
            else
            {
                doc.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                sectionIndex++;
            }

            string privileges = "";
            if (person.Privilege == Privilege.E) privileges += JWSchedulerDataObject.CongregationLanguageUI.Elder + "  ";
            else if (person.Privilege == Privilege.MS) privileges += JWSchedulerDataObject.CongregationLanguageUI.MinisterialServant + "  ";
            if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer) privileges += JWSchedulerDataObject.CongregationLanguageUI.RegularPioneer;
            else if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer) privileges += JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneer;

            // Placeholders are replaced across the whole document; the earlier cards are already
            // filled, so only the newly appended copy changes.
            doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
            doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
            doc.Replace("<NAME_TEXT>", GetName(person, nameFormat), true, true);
            doc.Replace("<DATE_OF_BIRTH>", JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth, true, true);
            doc.Replace("<DATE_OF_BIRTH_TEXT>", person.DOB?.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) ?? "", true, true);
            doc.Replace("<DATE_IMMERSED>", JWSchedulerDataObject.CongregationLanguageUI.DateImmersed, true, true);
            doc.Replace("<DATE_IMMERSED_TEXT>", person.DateOfBaptism?.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) ?? "", true, true);
            doc.Replace("<GENDER_TEXT>", person.Gender == Gender.Male ? JWSchedulerDataObject.CongregationLanguageUI.Male : JWSchedulerDataObject.CongregationLanguageUI.Female, true, true);
            doc.Replace("<HOPE_TEXT>", person.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep, true, true);
            doc.Replace("<PRIVILEGES_TEXT>", privileges.Trim(), true, true);
            doc.Replace("<SERVICE_YEAR>", JWSchedulerDataObject.CongregationLanguageUI.ServiceYear, true, true);
            doc.Replace("<SERVICE_YEAR_TEXT>", serviceYear.ToString(), true, true);
            doc.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
            doc.Replace("<AUXILIARY_PIONEER>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneer, true, true);
            doc.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
            doc.Replace("<REMARKS>", JWSchedulerDataObject.CongregationLanguageUI.Remarks, true, true);

            Table table = doc.Sections[sectionIndex].Tables[1] as Table;
            float totalHours = 0;
            DateTime firstMonth = new DateTime(serviceYear - 1, 9, 1);
            for (int m = 0; m < 12; m++)
            {
                DateTime month = firstMonth.AddMonths(m);
                // A report counts once it holds hours; a month without one stays blank.
                PublisherReport report = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date.Date == month.Date && x.Hours != null);

                table.Rows[m + 1].Cells[0].Paragraphs[0].Text = month.ToString("MMMM", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                if (report != null)
                {
                    table.Rows[m + 1].Cells[1].Paragraphs[0].Text = report.BibleStudies?.ToString() ?? "";
                    table.Rows[m + 1].Cells[2].Paragraphs[0].Text = report.AP ? "X" : "";
                    table.Rows[m + 1].Cells[3].Paragraphs[0].Text = report.Hours.Value.ToString();
                    table.Rows[m + 1].Cells[4].Paragraphs[0].Text = report.Remarks ?? "";
                    totalHours += report.Hours.Value;
                }
            }
            table.Rows[13].Cells[0].Paragraphs[0].Text = JWSchedulerDataObject.CongregationLanguageUI.Total;
            table.Rows[13].Cells[3].Paragraphs[0].Text = totalHours.ToString();

            if (chart.Length > 0)
            {
                (doc.Sections[sectionIndex].Tables[2] as Table).Rows[0].Cells[0].Paragraphs[0].AppendPicture(Image.FromStream(new MemoryStream(chart)));
            }

            return doc;
        }

        private string GetName(Person person, NameFormats nameFormat)
        {
            if (nameFormat == NameFormats.LastFirstMiddleName)
            {
                return person.FullNameReverseWithMiddleComma;
            }
            else if (nameFormat == NameFormats.DisplayName)
            {
                return person.DisplayName;
            }
            return person.FullName;
        }

        private void SaveDocument(Document doc, string outputFile, ReportFileFormats fileFormat)
        {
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
                // Only the first page, meaning the first card, is rendered.
                doc.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
            }
        }

        private void ShowFileOpenError()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            });
        }

        private void ShowError(string method, Exception ex)
        {
            StackTrace stackTrace = new StackTrace(ex, true);
            var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

            Application.Current.Dispatcher.Invoke(() =>
            {
                new CustomErrorLargeView(method + " - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
            });
        }
    }
}
