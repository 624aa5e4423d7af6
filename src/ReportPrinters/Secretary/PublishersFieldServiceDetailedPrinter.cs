/*
 * Builds a twelve-month field service report from a Word template with Spire.Doc and saves it as
 * Word, PDF, XPS or a PNG image of the first page. Each group gets a fresh or appended copy of the
 * template. Its placeholders are filled, its publishers table gets one row per person with monthly
 * values, a yearly average and a total, and its totals table gets per-month sums. In combined mode
 * every group lands in one file saved at the end. In individual mode each group with an overseer
 * is saved to its own attachment file. The returned list holds keys for the overseers who should
 * receive the report.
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
using static JW_Scheduler.Helpers.HelperMethods;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Stateless apart from the shared data object, so one instance can be reused for several
    /// saves.
    /// </summary>
    class PublishersFieldServiceDetailedPrinter
    {
        /// <summary>
        /// Source of reports, people, groups, localized labels and settings, and the progress value
        /// that this printer writes while it works.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Keeps the shared data object; nothing is loaded until SaveSchedule runs.
        /// </summary>
        public PublishersFieldServiceDetailedPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true with the collected email keys on success, and false with whatever keys were
        /// gathered before the failure. In individual mode the outputFile argument is replaced for
        /// each group by a path in the attachments folder.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month selectedMonth, PublishersFieldServiceDetailedTypes selectedType, List<Person> persons, string filterText, bool separateByGroup, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> emailsToSendReport = new List<string>();

            try
            {
                // Progress is reset here and raised by one increment for each printed person, so
                // it reaches 100 after the last person of the last group.
                JWSchedulerDataObject.CurrentProgress = 0;
                double increment = 100d / persons.Count();

                // This first load gives textStyle a document to belong to. Content is reloaded
                // before the first group is filled.
                Document document = new Document();
                document.LoadFromFile(templateFilePath);

                // Centered style applied to cells of added rows, which start without formatted
                // paragraphs.
                ParagraphStyle textStyle = new ParagraphStyle(document) { Name = "textStyle" };
                textStyle.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;

                // Without grouping, one pseudo-group stands for all selected persons, and its name
                // (the filter text) fills the <FILTER> placeholder.
                List<FieldServiceGroup> groupsList = new List<FieldServiceGroup>() { new FieldServiceGroup() { ID = -100, Name = filterText } };
                if (separateByGroup == true)
                {
                    // Grouping swaps in the full group list, including the unassigned group, so
                    // each group gets its own section or file.
                    groupsList = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                bool documentIsNew = true;
                int sectionsCount = 0;
                // sectionsCount is the index of the section being filled. It rises only for groups
                // that are printed, because empty groups skip the increment.
                foreach (FieldServiceGroup group in groupsList)
                {
                    List<Person> personsInGroup = new List<Person>();
                    Person overseer = null;
                    if (separateByGroup == true)
                    {
                        // Searches all people, not just the selected ones, for the first overseer
                        // or servant of the group. The file name and email key come from this
                        // person.
                        overseer = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        // In combined mode every group with an overseer adds a key, even if none
                        // of its members were selected. In individual mode a key is added only
                        // when the group has a selected member, so each key matches a file written
                        // below.
                        if (overseer != null && (sendIndividually == false || persons.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            // Key format is congregation ID, a dash, then the overseer's PersonID.
                            emailsToSendReport.Add($"{JWSchedulerDataObject.Congregation.ID}-{overseer.PersonID}");
                        }

                        // Rows within a group are sorted by reversed full name; the ungrouped path
                        // keeps the caller's order.
                        personsInGroup = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        personsInGroup = persons;
                    }

                    // Skipping here leaves documentIsNew unchanged, so the first group with people
                    // still starts from a fresh template.
                    if (personsInGroup.Count == 0)
                    {
                        continue;
                    }

                    // A reload replaces all content, so the style must be added again and the
                    // section index goes back to 0. Individual mode reloads for every group
                    // because the previous group's document was closed.
                    if (documentIsNew == true || sendIndividually == true)
                    {
                        document.LoadFromFile(templateFilePath);
                        document.Styles.Add(textStyle);
                        sectionsCount = 0;
                        documentIsNew = false;
                    }
                    else if (sectionsCount != 0)
                    {
                        // Appends another copy of the template after the existing sections. The
                        // code relies on each copy adding exactly one section, so that
                        // Sections[sectionsCount] is the new copy.
                        document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                    }

                    // Replacements
                    document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceDetailed, true, true);
                    document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    document.Replace("<DATE>", selectedMonth.Date.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
                    document.Replace("<FILTER>", group.Name, true, true);
                    // The enum's numeric value indexes the localized type-name list, so that list
                    // must follow the enum's order.
                    document.Replace("<TYPE>", JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceDetailedTypes[Convert.ToInt32(selectedType)], true, true);
                    document.Replace("<AVG>", JWSchedulerDataObject.CongregationLanguageUI.AverageAbbreviation, true, true);
                    document.Replace("<TOTAL>", JWSchedulerDataObject.CongregationLanguageUI.Total, true, true);
                    document.Replace("<TOTALS>", JWSchedulerDataObject.CongregationLanguageUI.Totals, true, true);

                    // Print time uses the local clock and the configured date format.
                    document.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

                    // Publishers Table
                    Table table = (Table)document.Sections[sectionsCount].Tables[1];

                    // Months
                    int x = 1;
                    // Column i shows the month 11 − i months before the selected one, so column 12
                    // is the selected month. For example, with March selected, column 1 is April
                    // of the year before. Names are abbreviated in the congregation's culture.
                    for (int i = 0; i < 12; i++)
                    {
                        table.Rows[0].Cells[i + 1].Paragraphs[0].Text = JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetAbbreviatedMonthName(selectedMonth.Date.AddMonths(-(11 - i)).Month);
                    }

                    // Publishers
                    foreach (Person person in personsInGroup)
                    {
                        // Progress counts persons, not groups or months.
                        JWSchedulerDataObject.CurrentProgress += increment;
                        // The template's first data row already has formatted paragraphs, so their
                        // text is overwritten instead of adding paragraphs.
                        if (x == 1)
                        {
                            table.Rows[x].Cells[0].Paragraphs[0].Text = person.DisplayName;

                            // Hours accumulate as float and every other type as int. Only one of
                            // the two totals can become nonzero, because only the branch for
                            // selectedType runs.
                            int totalCount = 0;
                            float totalHours = 0;
                            for (int i = 0; i < 12; i++)
                            {
                                string cellText = "";

                                // A report matches only when its calendar date equals the shifted
                                // month date exactly. Missing reports and null values leave the
                                // cell blank and add nothing.
                                PublisherReport thisMonthPublisherReport = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date.Date == selectedMonth.Date.AddMonths(-(11 - i)).Date);
                                if (thisMonthPublisherReport != null)
                                {
                                    if (selectedType == PublishersFieldServiceDetailedTypes.Placements)
                                    {
                                        if (thisMonthPublisherReport.Placements != null)
                                        {
                                            cellText = thisMonthPublisherReport.Placements.ToString();
                                            totalCount += (int)thisMonthPublisherReport.Placements;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.VideoShowings)
                                    {
                                        if (thisMonthPublisherReport.VideoShowings != null)
                                        {
                                            cellText = thisMonthPublisherReport.VideoShowings.ToString();
                                            totalCount += (int)thisMonthPublisherReport.VideoShowings;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.Hours)
                                    {
                                        if (thisMonthPublisherReport.Hours != null)
                                        {
                                            cellText = thisMonthPublisherReport.Hours.ToString();
                                            totalHours += (float)thisMonthPublisherReport.Hours;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.ReturnVisits)
                                    {
                                        if (thisMonthPublisherReport.ReturnVisits != null)
                                        {
                                            cellText = thisMonthPublisherReport.ReturnVisits.ToString();
                                            totalCount += (int)thisMonthPublisherReport.ReturnVisits;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.BibleStudies)
                                    {
                                        if (thisMonthPublisherReport.BibleStudies != null)
                                        {
                                            cellText = thisMonthPublisherReport.BibleStudies.ToString();
                                            totalCount += (int)thisMonthPublisherReport.BibleStudies;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.Credit)
                                    {
                                        if (thisMonthPublisherReport.Credit != null)
                                        {
                                            cellText = thisMonthPublisherReport.Credit.ToString();
                                            totalCount += (int)thisMonthPublisherReport.Credit;
                                        }
                                    }
                                }

                                table.Rows[x].Cells[i + 1].Paragraphs[0].Text = cellText;
                            }

                            // The average always divides by 12, whatever the number of months with
                            // reports. For example, 30 return visits give "2.5" and 30. When the
                            // total is zero, both cells keep the template's content.
                            if (totalCount != 0)
                            {
                                table.Rows[x].Cells[13].Paragraphs[0].Text = ((float)totalCount / 12).ToString("0.0");
                                table.Rows[x].Cells[14].Paragraphs[0].Text = totalCount.ToString();
                            }
                            else if (totalHours != 0)
                            {
                                // Hours of 45.5 give an average of 45.5 / 12 = 3.79, shown as
                                // "3.8", and a total of "45.5".
                                table.Rows[x].Cells[13].Paragraphs[0].Text = (totalHours / 12).ToString("0.0");
                                table.Rows[x].Cells[14].Paragraphs[0].Text = totalHours.ToString();
                            }
                        }
                        else
                        {
                            // The added row copies the last row's formatting, but its cells start
                            // empty, so a paragraph is added for each value.
                            table.AddRow(true);
                            // The name paragraph is added without textStyle, so it keeps the
                            // cell's default alignment instead of being centered.
                            table.Rows[x].Cells[0].AddParagraph().Text = person.DisplayName;

                            int totalCount = 0;
                            float totalHours = 0;
                            for (int i = 0; i < 12; i++)
                            {
                                string cellText = "";

                                PublisherReport thisMonthPublisherReport = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.PersonID == person.PersonID && x.Date.Date == selectedMonth.Date.AddMonths(-(11 - i)).Date);
                                if (thisMonthPublisherReport != null)
                                {
                                    if (selectedType == PublishersFieldServiceDetailedTypes.Placements)
                                    {
                                        if (thisMonthPublisherReport.Placements != null)
                                        {
                                            cellText = thisMonthPublisherReport.Placements.ToString();
                                            totalCount += (int)thisMonthPublisherReport.Placements;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.VideoShowings)
                                    {
                                        if (thisMonthPublisherReport.VideoShowings != null)
                                        {
                                            cellText = thisMonthPublisherReport.VideoShowings.ToString();
                                            totalCount += (int)thisMonthPublisherReport.VideoShowings;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.Hours)
                                    {
                                        if (thisMonthPublisherReport.Hours != null)
                                        {
                                            cellText = thisMonthPublisherReport.Hours.ToString();
                                            totalHours += (float)thisMonthPublisherReport.Hours;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.ReturnVisits)
                                    {
                                        if (thisMonthPublisherReport.ReturnVisits != null)
                                        {
                                            cellText = thisMonthPublisherReport.ReturnVisits.ToString();
                                            totalCount += (int)thisMonthPublisherReport.ReturnVisits;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.BibleStudies)
                                    {
                                        if (thisMonthPublisherReport.BibleStudies != null)
                                        {
                                            cellText = thisMonthPublisherReport.BibleStudies.ToString();
                                            totalCount += (int)thisMonthPublisherReport.BibleStudies;
                                        }
                                    }

                                    if (selectedType == PublishersFieldServiceDetailedTypes.Credit)
                                    {
                                        if (thisMonthPublisherReport.Credit != null)
                                        {
                                            cellText = thisMonthPublisherReport.Credit.ToString();
                                            totalCount += (int)thisMonthPublisherReport.Credit;
                                        }
                                    }
                                }

                                // Blank strings are still appended so each month cell gets a
                                // styled paragraph.
                                Paragraph hold = table.Rows[x].Cells[i + 1].AddParagraph();
                                hold.ApplyStyle(textStyle.Name);
                                hold.AppendText(cellText);
                            }

                            // Same average and total rule as row 1, with styled paragraphs added
                            // to the new cells.
                            if (totalCount != 0)
                            {
                                Paragraph hold = table.Rows[x].Cells[13].AddParagraph();
                                hold.ApplyStyle(textStyle.Name);
                                hold.AppendText(((float)totalCount / 12).ToString("0.0"));

                                Paragraph hold2 = table.Rows[x].Cells[14].AddParagraph();
                                hold2.ApplyStyle(textStyle.Name);
                                hold2.AppendText(totalCount.ToString());
                            }
                            else if (totalHours != 0)
                            {
                                Paragraph hold = table.Rows[x].Cells[13].AddParagraph();
                                hold.ApplyStyle(textStyle.Name);
                                hold.AppendText((totalHours / 12).ToString("0.0"));

                                Paragraph hold2 = table.Rows[x].Cells[14].AddParagraph();
                                hold2.ApplyStyle(textStyle.Name);
                                hold2.AppendText(totalHours.ToString());
                            }
                        }

                        x++;
                    }

                    // Totals Table
                    table = (Table)document.Sections[sectionsCount].Tables[2];

                    // Totals
                    for (int i = 0; i < 12; i++)
                    {
                        int totalCount = 0;
                        float totalHours = 0;
                        // Sums every matching report of the group's printed persons for that
                        // month. Unlike the rows, this does not stop at the first report per
                        // person.
                        foreach (var PublisherReport in JWSchedulerDataObject.PublisherReports.Where(x => personsInGroup.Any(y => y.PersonID == x.PersonID) && x.Date.Date == selectedMonth.Date.AddMonths(-(11 - i)).Date).ToList())
                        {
                            if (selectedType == PublishersFieldServiceDetailedTypes.Placements)
                            {
                                if (PublisherReport.Placements != null)
                                {
                                    totalCount += (int)PublisherReport.Placements;
                                    // The continue statements only skip checks for other types,
                                    // which could not match anyway.
                                    continue;
                                }
                            }

                            if (selectedType == PublishersFieldServiceDetailedTypes.VideoShowings)
                            {
                                if (PublisherReport.VideoShowings != null)
                                {
                                    totalCount += (int)PublisherReport.VideoShowings;
                                    continue;
                                }
                            }

                            if (selectedType == PublishersFieldServiceDetailedTypes.Hours)
                            {
                                if (PublisherReport.Hours != null)
                                {
                                    totalHours += (float)PublisherReport.Hours;
                                    continue;
                                }
                            }

                            if (selectedType == PublishersFieldServiceDetailedTypes.ReturnVisits)
                            {
                                if (PublisherReport.ReturnVisits != null)
                                {
                                    totalCount += (int)PublisherReport.ReturnVisits;
                                    continue;
                                }
                            }

                            if (selectedType == PublishersFieldServiceDetailedTypes.BibleStudies)
                            {
                                if (PublisherReport.BibleStudies != null)
                                {
                                    totalCount += (int)PublisherReport.BibleStudies;
                                    continue;
                                }
                            }

                            if (selectedType == PublishersFieldServiceDetailedTypes.Credit)
                            {
                                if (PublisherReport.Credit != null)
                                {
                                    totalCount += (int)PublisherReport.Credit;
                                }
                            }
                        }

                        // Months whose sum is zero leave the template cell unchanged, not "0".
                        if (totalCount != 0)
                        {
                            table.Rows[0].Cells[i + 1].Paragraphs[0].Text = totalCount.ToString();
                        }
                        else if (totalHours != 0)
                        {
                            table.Rows[0].Cells[i + 1].Paragraphs[0].Text = totalHours.ToString();
                        }
                    }

                    // Each group's file is written before the next group reloads the template.
                    if (sendIndividually == true)
                    {
                        if (overseer != null)
                        {
                            // The name combines the attachments folder, the overseer's ID, the
                            // month as year-month, the group name, the localized report name and
                            // the extension for the format. If the group has no overseer, as in
                            // every ungrouped run, nothing is saved for it.
                            outputFile = $"{ProgramConstants.ATTACHMENTS_FOLDER}{overseer.ID}_{selectedMonth.Date.ToString("yyyy-MM")}_{group.Name} {JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceDetailed} {GetAttachmentExtension(fileFormat)}";
                            if (fileFormat == ReportFileFormats.Word)
                            {
                                document.SaveToFile(outputFile, FileFormat.Docx);
                            }
                            else if (fileFormat == ReportFileFormats.PDF)
                            {
                                document.SaveToFile(outputFile, FileFormat.PDF);
                            }
                            else if (fileFormat == ReportFileFormats.XPS)
                            {
                                document.SaveToFile(outputFile, FileFormat.XPS);
                            }
                            else if (fileFormat == ReportFileFormats.Image)
                            {
                                // Only page 0 is rendered, then it is written in PNG format.
                                System.Drawing.Image images = document.SaveToImages(0, ImageType.Bitmap);
                                images.Save(outputFile, ImageFormat.Png);
                            }
                        }

                        // Closing happens whether or not a file was written; the next group
                        // reloads the template into the same Document.
                        document.Close();
                    }

                    sectionsCount++;
                }

                // Combined mode saves once, with one section per printed group. If every group was
                // skipped, the saved content is the template as loaded at the start, with its
                // placeholders still in place.
                if (sendIndividually == false)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        document.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        document.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        document.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // As in individual mode, only the first page becomes the image.
                        System.Drawing.Image images = document.SaveToImages(0, ImageType.Bitmap);
                        images.Save(outputFile, ImageFormat.Png);
                    }

                    document.Close();
                }

                return (true, emailsToSendReport);
            }
            catch (IOException)
            {
                // The dialog is shown through the application's dispatcher and blocks until it is
                // closed, then the method reports failure.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView cev = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this };
                    cev.ShowDialog();
                }));

                return (false, emailsToSendReport);
            }
            catch (Exception ex)
            {
                // The last frame of an exception's trace is the method that caught it, which here
                // is this one. The line number is 0 when debug symbols are missing.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The large dialog shows the method name, the line number and the full
                    // exception text.
                    CustomErrorLargeView cev = new CustomErrorLargeView($"SaveSchedule() - Line: {line}" + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this };
                    cev.ShowDialog();
                }));

                return (false, emailsToSendReport);
            }
        }
    }
}
