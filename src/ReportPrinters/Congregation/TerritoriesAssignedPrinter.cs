/*
 * Builds a report of territories that are checked out, meaning assigned, not yet completed and
 * held by a publisher, grouped by field service group. For each group with at least one such
 * territory, a copy of the Word template gets its placeholders replaced and one table row per
 * territory, ordered by date assigned. Dates more than three months old are shown in red. With
 * sendIndividually, each group's document is saved as its own attachment file named after the
 * group's overseer or servant. Otherwise every group's copy is appended into one document that is
 * saved once at outputFile.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using ReportFileFormats = JW_Scheduler.UI_Objects.Enums.ReportFileFormats;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    class TerritoriesAssignedPrinter
    {
        /// <summary>
        /// Shared data object supplying territories, persons, groups, UI strings and date formats;
        /// only CurrentProgress is written here.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        public TerritoriesAssignedPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }

        /// <summary>
        /// Returns false when nothing is checked out or after an error dialog, true once saving
        /// finishes. AttachmentIDs holds the IDs gathered so far on every path. When sending
        /// individually, outputFile is overwritten for each group, so the caller's value is used
        /// only for the combined file.
        /// </summary>
        public (bool Success, List<string> AttachmentIDs) SaveSchedule(bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> attachmentIDs = new List<string>();
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // If checked-out territories exist but none belongs to a listed group, this blank
                // document is the one saved in the combined case.
                Spire.Doc.Document word = new Spire.Doc.Document();

                // A territory counts as checked out when DateAssigned is set, DateCompleted is
                // null and PublisherID is above zero.
                List<Territory> currentCheckedOutTerritories = JWSchedulerDataObject.Territories.Where(x => x.DateAssigned != null && x.DateCompleted == null && x.PublisherID > 0).ToList();

                if (currentCheckedOutTerritories.Count == 0)
                {
                    // Dispatcher.Invoke shows the dialog on the UI thread, so this method can run
                    // off it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        CustomErrorView customErrorView = new CustomErrorView("No Checked Out Territories")
                        {
                            Owner = Application.Current.MainWindow,
                            DataContext = this
                        };
                        customErrorView.ShowDialog();
                    });
                    return (false, attachmentIDs);
                }

                // firstPassSectionIndex is the section holding the template copy being filled.
                // Counting copies only lines up with Sections when each template copy adds exactly
                // one section.
                bool firstPass = true;
                int firstPassSectionIndex = 0;
                foreach (FieldServiceGroup fieldServiceGroup in JWSchedulerDataObject.FieldServiceGroupsList)
                {
                    // Group membership comes from the publisher's Person.FieldServiceGroupID.
                    // Territories whose publisher is in no listed group appear nowhere in the
                    // report.
                    List<Territory> groupTerritories = currentCheckedOutTerritories.Where(x => JWSchedulerDataObject.Persons.Any(y => y.PersonID == x.PublisherID && y.FieldServiceGroupID == fieldServiceGroup.ID)).ToList();

                    if (groupTerritories.Count > 0)
                    {
                        // Takes whichever overseer or servant of the group comes first in Persons.
                        Person overseerOrServant = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.FieldServiceGroupID == fieldServiceGroup.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        if (overseerOrServant != null)
                        {
                            // IDs are collected whether or not sendIndividually is set. For
                            // example, congregation 12 and person 345 give "12-345".
                            attachmentIDs.Add(JWSchedulerDataObject.Congregation.ID + "-" + overseerOrServant.PersonID);
                        }

                        // Starts a fresh document for the first group, and for every group when
                        // each is sent separately.
                        if (firstPass || sendIndividually)
                        {
                            word = new Spire.Doc.Document();
                            word.LoadFromFile(templateFilePath);
                            firstPassSectionIndex = 0;
                            firstPass = false;
                        }
                        else
                        {
                            // Combined mode appends another copy of the template as a new section,
                            // so the section index moves to it.
                            word.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            firstPassSectionIndex++;
                        }

                        // Replace runs over the whole document, but earlier copies no longer
                        // contain the placeholders, so only the newest copy changes.
                        word.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        word.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.TerritoriesAssigned, true, true);
                        word.Replace("<GROUP_NAME>", fieldServiceGroup.Name, true, true);
                        word.Replace("<TERRITORY>", JWSchedulerDataObject.CongregationLanguageUI.Territory, true, true);
                        word.Replace("<PUBLISHER>", JWSchedulerDataObject.CongregationLanguageUI.Publisher, true, true);
                        word.Replace("<DATE_CHECKED_OUT>", JWSchedulerDataObject.CongregationLanguageUI.DateCheckedOut, true, true);
                        word.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                        // Tables[1] is the section's second table. Row 0 is left alone and row 1
                        // is the template's first data row.
                        Table table = word.Sections[firstPassSectionIndex].Tables[1] as Table;

                        int reportNumber = 1;
                        foreach (Territory territory in groupTerritories.OrderBy(x => x.DateAssigned))
                        {
                            // The first territory fills the existing row 1. Each later one appends
                            // a row, so Rows[reportNumber] is always the row just added.
                            if (reportNumber == 1)//Main row
                            {
                                table.Rows[reportNumber].Cells[0].Paragraphs[0].Text = territory.Number.ToString();
                                table.Rows[reportNumber].Cells[1].Paragraphs[0].Text = JWSchedulerDataObject.GetPersonDisplayName(territory.PublisherID);
                                TextRange range = table.Rows[reportNumber].Cells[2].Paragraphs[0].AppendText(territory.DateAssigned.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat));
                                range.CharacterFormat.FontSize = 12;
                                // The cutoff is three months before now. With now at 15 May 2024,
                                // the cutoff is 15 Feb 2024, so a territory assigned 14 Feb 2024
                                // turns red.
                                if (territory.DateAssigned.Value < DateTime.Now.AddMonths(-3))
                                {
                                    range.CharacterFormat.TextColor = Color.Red;
                                }
                            }
                            else
                            {
                                // The added row gets new paragraphs that are centred and sized to
                                // 12 to match the template row.
                                table.AddRow(true);
                                Paragraph paragraph = table.Rows[reportNumber].Cells[0].AddParagraph();
                                paragraph.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                TextRange range = paragraph.AppendText(territory.Number.ToString());
                                range.CharacterFormat.FontSize = 12;

                                Paragraph paragraph1 = table.Rows[reportNumber].Cells[1].AddParagraph();
                                paragraph1.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                range = paragraph1.AppendText(JWSchedulerDataObject.GetPersonDisplayName(territory.PublisherID));
                                range.CharacterFormat.FontSize = 12;

                                Paragraph paragraph2 = table.Rows[reportNumber].Cells[2].AddParagraph();
                                paragraph2.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                                range = paragraph2.AppendText(territory.DateAssigned.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat));
                                range.CharacterFormat.FontSize = 12;
                                if (territory.DateAssigned.Value < DateTime.Now.AddMonths(-3))
                                {
                                    range.CharacterFormat.TextColor = Color.Red;
                                }
                            }

                            reportNumber++;
                        }

                        // A group without an overseer or servant is filled but never saved, and
                        // its document is just closed.
                        if (sendIndividually)
                        {
                            if (overseerOrServant != null)
                            {
                                // File name is the attachments folder, the person's ID, "_", the
                                // group name, a space, the localized report name and the format's
                                // extension.
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + overseerOrServant.ID + "_" + fieldServiceGroup.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.TerritoriesAssigned + HelperMethods.GetAttachmentExtension(fileFormat);

                                if (fileFormat == ReportFileFormats.Word)
                                {
                                    word.SaveToFile(outputFile, FileFormat.Docx);
                                }
                                else if (fileFormat == ReportFileFormats.PDF)
                                {
                                    word.SaveToFile(outputFile, FileFormat.PDF);
                                }
                                else if (fileFormat == ReportFileFormats.XPS)
                                {
                                    word.SaveToFile(outputFile, FileFormat.XPS);
                                }
                                else if (fileFormat == ReportFileFormats.Image)
                                {
                                    // Only the first page is rendered to the PNG.
                                    Image image = word.SaveToImages(0, ImageType.Bitmap);
                                    image.Save(outputFile, ImageFormat.Png);
                                }
                            }
                            word.Close();
                        }
                    }
                }

                // Saves the single combined document once, at the path the caller passed.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        word.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        word.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        word.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        Image image = word.SaveToImages(0, ImageType.Bitmap);
                        image.Save(outputFile, ImageFormat.Png);
                    }
                    word.Close();
                }
                return (true, attachmentIDs);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });
                return (false, attachmentIDs);
            }
            catch (Exception e)
            {
                // The last frame of the exception's stack trace is the frame of this method, so
                // the line shown is where in SaveSchedule the failing call sits. It reads 0 when
                // no debug symbols are available.
                StackTrace st = new StackTrace(e, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The large view shows the full exception text, including the stack trace.
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                });
                return (false, attachmentIDs);
            }
        }

    }
}
