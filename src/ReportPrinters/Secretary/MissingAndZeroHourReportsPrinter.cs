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

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Lists, group by group, the publishers with a missing or zero-hour report in the six months
    /// up to the selected month, with one column per month marking each such month.
    /// </summary>
    class MissingAndZeroHourReportsPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public MissingAndZeroHourReportsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// One copy of the template per group with missing reports. With sendIndividually each
        /// group's copy is saved on its own into the attachments folder for the group overseer, and
        /// outputFile is not written. The returned list holds a "congregationID-personID" key for
        /// each group overseer or servant found.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month selectedMonth, bool sendIndividually, bool includeInactive, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> attachmentIDs = new List<string>();
            try
            {
                // The history covers the selected month and the five before it.
                const int months = 6;

                JWSchedulerDataObject.CurrentProgress = 0;
                double progressStep = 100d / JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Count;

                Document doc = new Document();
                bool firstTime = true;
                int sectionIndex = 0;

                // Fills the heading and column labels of the template last loaded or appended.
                void FillHeading(string groupName)
                {
                    doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MissingAndZeroHourReportsHistory, true, true);
                    doc.Replace("<GROUP_NAME>", groupName, true, true);
                    doc.Replace("<MONTH>", selectedMonth.Date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                    // <MONTH1> is the oldest month of the history and <MONTH6> the selected one.
                    for (int m = 0; m < months; m++)
                    {
                        doc.Replace("<MONTH" + (m + 1) + ">", selectedMonth.Date.AddMonths(m - months + 1).ToString("MMM yy", JWSchedulerDataObject.CongregationLanguageCultureInfo), true, true);
                    }
                    doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                }

                foreach (FieldServiceGroup group in JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned)
                {
                    JWSchedulerDataObject.CurrentProgress += progressStep;

                    List<Person> reportPersons = (includeInactive ? JWSchedulerDataObject.PersonsListHere : JWSchedulerDataObject.PersonsListActive)
                        .Where(x => x.FieldServiceGroupID == group.ID && Enumerable.Range(0, months).Any(m => GetReportMark(x, selectedMonth.Date.AddMonths(m - months + 1)) != ""))
                        .OrderBy(x => x.FullNameReverse).ToList();

                    if (reportPersons.Count == 0)
                    {
                        continue;
                    }

                    Person groupOverseerOrServant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                    if (groupOverseerOrServant != null)
                    {
                        attachmentIDs.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseerOrServant.PersonID);
                    }

                    // The first group, or every group when sending individually, starts from a
                    // fresh copy of the template; otherwise the template is appended as a new
                    // section.
                    if (firstTime || sendIndividually)
                    {
                        doc = new Document();
                        doc.LoadFromFile(templateFilePath);
                        sectionIndex = 0;
                        firstTime = false;
                    }
                    else
                    {
                        doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        sectionIndex++;
                    }

                    FillHeading(group.Name);

                    // Row 0 is the header and row 1 the template's first data row.
                    Table table = doc.Sections[sectionIndex].Tables[1] as Table;
                    int rw = 1;
                    foreach (Person person in reportPersons)
                    {
                        string[] values = new string[months + 1];
                        values[0] = person.DisplayName;
                        for (int m = 0; m < months; m++)
                        {
                            values[m + 1] = GetReportMark(person, selectedMonth.Date.AddMonths(m - months + 1));
                        }

                        HelperMethods.FillTableRow(table, rw, values);
                        rw++;
                    }

                    if (sendIndividually)
                    {
                        // A group without an overseer or servant has nobody to send to, so its
                        // file is not saved.
                        if (groupOverseerOrServant != null)
                        {
                            string fileName = HelperMethods.CleanFileName(groupOverseerOrServant.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.MissingAndZeroHourReportsHistory + HelperMethods.GetAttachmentExtension(fileFormat));
                            SaveDocument(doc, ProgramConstants.ATTACHMENTS_FOLDER + fileName, fileFormat);
                        }
                        doc.Close();
                    }
                }

                if (!sendIndividually)
                {
                    // With no group listed, nothing loaded the template: the file is its heading
                    // over an empty list, not a blank document.
                    if (firstTime)
                    {
                        doc.LoadFromFile(templateFilePath);
                        FillHeading("");
                    }
                    SaveDocument(doc, outputFile, fileFormat);
                    doc.Close();
                }

                return (true, attachmentIDs);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return (false, attachmentIDs);
            }
            catch (Exception ex)
            {
                StackTrace stackTrace = new StackTrace(ex, true);
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });
                return (false, attachmentIDs);
            }
        }

        /// <summary>
        /// "-" for a missing report (no record for the month, or one with no hours), "0" for a
        /// report of zero hours, and empty otherwise. Persons who do not report here, and months
        /// before a person's first month, are never marked.
        /// </summary>
        private string GetReportMark(Person person, DateTime month)
        {
            if (person.DoesNotReportHere) { return ""; }
            if (person.DateOfFirstMonth != null && person.DateOfFirstMonth.Value.Date > month.Date) { return ""; }
            PublisherReport report = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date.Date == month.Date && x.Hours != null);
            if (report == null) { return "-"; }
            return report.Hours == 0 ? "0" : "";
        }

        private void SaveDocument(Document doc, string outputFile, ReportFileFormats fileFormat)
        {
            if (fileFormat == ReportFileFormats.Word)
            {
                doc.SaveToFile(outputFile, FileFormat.Docx);
            }
            else if (fileFormat == ReportFileFormats.PDF)
            {
                doc.SaveToFile(outputFile, FileFormat.PDF);
            }
            else if (fileFormat == ReportFileFormats.XPS)
            {
                doc.SaveToFile(outputFile, FileFormat.XPS);
            }
            else if (fileFormat == ReportFileFormats.Image)
            {
                // Only the first page is rendered.
                doc.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
            }
        }
    }
}
