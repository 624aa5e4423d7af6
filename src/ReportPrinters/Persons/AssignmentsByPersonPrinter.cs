/*
 * Builds one table report of people and the roles each person is marked for, from a Word template,
 * and saves it as Word, PDF, XPS or a single image. SaveSchedule makes one pass per group, either
 * one pseudo-group for the whole list or each field service group in turn. Each group with members
 * gets its own copy of the template: the first group loads it and later groups append it as a new
 * section. Each copy's placeholders are replaced, then one row per person is filled in. Progress
 * is reported through the shared data object, and failures are shown in a dialog on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Brushes = System.Windows.Media.Brushes;
using FileFormat = Spire.Doc.FileFormat;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.Persons
{
    internal class AssignmentsByPersonPrinter
    {
        /// <summary>
        /// Shared application data used throughout: congregation names, localized labels, settings,
        /// the group list and the CurrentProgress value that this class advances while it writes
        /// rows.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public AssignmentsByPersonPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }

        #region Methods
        /// <summary>
        /// Returns true once the document is saved, or false after showing an error dialog. Section
        /// and table lookups depend on the template's layout: the second table of each section is
        /// the person table, and row 2 is its first data row.
        /// </summary>
        public bool SaveSchedule(List<Person> members, string filterText, bool separateByGroup, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Initialise progress indicatior
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each person written adds this step, so the whole list adds up to 100. With
                // separateByGroup, people whose FieldServiceGroupID matches no listed group are
                // never written, so progress then stops short of 100.
                double progressStep = 100D / members.Count();
                // Initialise variables
                Document document = new Document();
                // The marker style is built once and registered on the loaded template document.
                // ApplyStyle then finds it by this name.
                Spire.Doc.Documents.ParagraphStyle tickStyle = new Spire.Doc.Documents.ParagraphStyle(document);
                tickStyle.Name = "tickStyle";
                tickStyle.CharacterFormat.FontName = "Wingdings";
                tickStyle.CharacterFormat.FontSize = 12;
                tickStyle.ParagraphFormat.HorizontalAlignment = HorizontalAlignment.Center;

                // Without grouping, a single pseudo-group stands for the whole list. Its ID is
                // never compared, and its Name (the filter text) only fills the <FILTER>
                // placeholder.
                List<FieldServiceGroup> grouplist = new List<FieldServiceGroup>() { new FieldServiceGroup() { ID = -100, Name = filterText } };

                if (separateByGroup)
                {
                    // With grouping, each group in the shared list gets its own template copy, in
                    // the order of that list.
                    grouplist = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                // firstTime picks between loading the template and appending it. fsGroupCounter is
                // the index of the section that holds the current group's copy.
                bool firstTime = true;
                int fsGroupCounter = 0;

                foreach (var group in grouplist)
                {
                    List<Person> temp = new List<Person>();

                    if (separateByGroup)
                    {
                        // Keeps only this group's people, ordered by FullNameReverse. In the
                        // ungrouped case the caller's list is used as given, in its own order.
                        temp = members.Where(x => { return x.FieldServiceGroupID == group.ID; }).OrderBy(x => { return x.FullNameReverse; }).ToList();
                    }
                    else
                    {
                        temp = members;
                    }

                    // Groups with no people get no template copy and no section, so fsGroupCounter
                    // only counts groups that actually produce output.
                    if (temp.Count != 0)
                    {
                        if (firstTime)
                        {
                            // The document created earlier is replaced here by the loaded
                            // template, so the tick style has to be added to this new instance.
                            document = new Document();
                            document.LoadFromFile(templateFilePath);

                            firstTime = false;

                            document.Styles.Add(tickStyle);
                        }
                        else
                        {
                            // Appends another copy of the template. Advancing fsGroupCounter makes
                            // the index point at this copy, which relies on each inserted copy
                            // adding exactly one section.
                            document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            fsGroupCounter++;
                        }


                        // Replace works on the whole document, but placeholders in earlier
                        // sections were already replaced on earlier passes. Only the newly
                        // appended copy still contains them, so each section gets its own group
                        // name in <FILTER>.
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.AssignmentsAndDutiesByPerson, true, true);
                        document.Replace("<FILTER>", group.Name, true, true);
                        document.Replace("<WEEKEND_DUTIES>", JWSchedulerDataObject.CongregationLanguageUI.WeekendAssignments, true, true);
                        document.Replace("<DUTIES>", JWSchedulerDataObject.CongregationLanguageUI.Duties, true, true);
                        document.Replace("<FIELD_SERVICE>", JWSchedulerDataObject.CongregationLanguageUI.FieldService, true, true);
                        document.Replace("<OTHER>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
                        document.Replace("<CHAIRMAN>", JWSchedulerDataObject.CongregationLanguageUI.Chairman, true, true);
                        document.Replace("<WATCHTOWER_READER>", JWSchedulerDataObject.CongregationLanguageUI.WatchtowerReader, true, true);
                        document.Replace("<PRAYERS>", JWSchedulerDataObject.CongregationLanguageUI.Prayers, true, true);
                        document.Replace("<LOCAL_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.LocalPublicSpeaker, true, true);
                        document.Replace("<AWAY_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.AwayPublicSpeaker, true, true);
                        document.Replace("<HOSPITALITY>", JWSchedulerDataObject.CongregationLanguageUI.Hospitality, true, true);
                        document.Replace("<DUTY1>", JWSchedulerDataObject.Congregation.Duty1Name, true, true);
                        document.Replace("<DUTY2>", JWSchedulerDataObject.Congregation.Duty2Name, true, true);
                        document.Replace("<DUTY3>", JWSchedulerDataObject.Congregation.Duty3Name, true, true);
                        document.Replace("<DUTY4>", JWSchedulerDataObject.Congregation.Duty4Name, true, true);
                        document.Replace("<DUTY5>", JWSchedulerDataObject.Congregation.Duty5Name, true, true);
                        document.Replace("<DUTY6>", JWSchedulerDataObject.Congregation.Duty6Name, true, true);
                        document.Replace("<DUTY7>", JWSchedulerDataObject.Congregation.Duty7Name, true, true);
                        document.Replace("<PUBLIC_WITNESSING>", JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessing, true, true);
                        document.Replace("<CONDUCT_FIELD_SERVICE_GROUP>", JWSchedulerDataObject.CongregationLanguageUI.ConductFieldServiceMeetings, true, true);
                        document.Replace("<FIELD_SERVICE_PRAYERS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServicePrayers, true, true);
                        document.Replace("<APP_ACCESS>", JWSchedulerDataObject.CongregationLanguageUI.DisableAppAccess, true, true);

                        // The printed stamp uses the current time when each group's copy is filled
                        // in, formatted with the user's date format setting.
                        document.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

                        // Start at row 2
                        int counter = 2;

                        // counter is declared inside the group block, so each group's table starts
                        // again at row 2, directly under the template's first two rows.
                        foreach (Person member in temp)
                        {
                            JWSchedulerDataObject.CurrentProgress += progressStep;

                            // Looks up the current group's section and takes its second table
                            // (index 1).
                            Table table = document.Sections[fsGroupCounter].Tables[1] as Table;

                            #region Template Setup
                            // Fill the existing template row first
                            if (counter == 2)
                            {
                                // The first person goes into the template's own data row, writing
                                // into each cell's existing first paragraph so that no row is
                                // added.
                                table.Rows[counter].Cells[0].Paragraphs[0].Text = member.DisplayName;

                                // Cells 1 to 17 follow the order of the label placeholders above:
                                // chairman, reader, prayers, local and away speakers, hospitality,
                                // duties 1 to 7, public witnessing, conducting groups, field
                                // service prayers, app access. A true flag puts the marker
                                // character in that cell using the Wingdings style.
                                if (member.UseForWeekendChairman)
                                {
                                    table.Rows[counter].Cells[1].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[1].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForWatchtowerReader)
                                {
                                    table.Rows[counter].Cells[2].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[2].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForPrayers)
                                {
                                    table.Rows[counter].Cells[3].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[3].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicTalksLocal)
                                {
                                    table.Rows[counter].Cells[4].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[4].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicTalksAway)
                                {
                                    table.Rows[counter].Cells[5].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[5].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForHospitality)
                                {
                                    table.Rows[counter].Cells[6].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[6].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty1)
                                {
                                    table.Rows[counter].Cells[7].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[7].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty2)
                                {
                                    table.Rows[counter].Cells[8].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[8].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty3)
                                {
                                    table.Rows[counter].Cells[9].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[9].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty4)
                                {
                                    table.Rows[counter].Cells[10].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[10].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty5)
                                {
                                    table.Rows[counter].Cells[11].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[11].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty6)
                                {
                                    table.Rows[counter].Cells[12].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[12].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty7)
                                {
                                    table.Rows[counter].Cells[13].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[13].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicWitnessing)
                                {
                                    table.Rows[counter].Cells[14].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[14].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForConductFSGroups)
                                {
                                    table.Rows[counter].Cells[15].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[15].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.UseForFSPrayers)
                                {
                                    table.Rows[counter].Cells[16].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[16].Paragraphs[0].AppendText('ü'.ToString());
                                }

                                if (member.DisableAppAccess)
                                {
                                    table.Rows[counter].Cells[17].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[counter].Cells[17].Paragraphs[0].AppendText('ü'.ToString());
                                }
                            }
                            else
                            {
                                // Later people each get an appended row. Rows[counter] must be
                                // that new row, which holds only if the template table has exactly
                                // three rows. For example, the second person has counter 3 and the
                                // table grows to rows 0 to 3.
                                table.AddRow(true);

                                // New rows are filled by adding a paragraph to each cell rather
                                // than writing into Paragraphs[0] as the template row does. A flag
                                // that is false leaves its cell without an added paragraph.
                                table.Rows[counter].Cells[0].AddParagraph().Text = member.DisplayName;

                                if (member.UseForWeekendChairman)
                                {
                                    Paragraph s = table.Rows[counter].Cells[1].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForWatchtowerReader)
                                {
                                    Paragraph s = table.Rows[counter].Cells[2].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForPrayers)
                                {
                                    Paragraph s = table.Rows[counter].Cells[3].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicTalksLocal)
                                {
                                    Paragraph s = table.Rows[counter].Cells[4].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicTalksAway)
                                {
                                    Paragraph s = table.Rows[counter].Cells[5].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForHospitality)
                                {
                                    Paragraph s = table.Rows[counter].Cells[6].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty1)
                                {
                                    Paragraph s = table.Rows[counter].Cells[7].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty2)
                                {
                                    Paragraph s = table.Rows[counter].Cells[8].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty3)
                                {
                                    Paragraph s = table.Rows[counter].Cells[9].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty4)
                                {
                                    Paragraph s = table.Rows[counter].Cells[10].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty5)
                                {
                                    Paragraph s = table.Rows[counter].Cells[11].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty6)
                                {
                                    Paragraph s = table.Rows[counter].Cells[12].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForDuty7)
                                {
                                    Paragraph s = table.Rows[counter].Cells[13].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForPublicWitnessing)
                                {
                                    Paragraph s = table.Rows[counter].Cells[14].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForConductFSGroups)
                                {
                                    Paragraph s = table.Rows[counter].Cells[15].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.UseForFSPrayers)
                                {
                                    Paragraph s = table.Rows[counter].Cells[16].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }

                                if (member.DisableAppAccess)
                                {
                                    Paragraph s = table.Rows[counter].Cells[17].AddParagraph();
                                    s.ApplyStyle(tickStyle.Name);
                                    s.AppendText('ü'.ToString());
                                }
                            }

                            // Moves to the next row index for the next person in this group.
                            counter++;
                            #endregion
                        }
                    }
                }

                #region Save Document
                // Save the Document in the chosen format.

                if (fileFormat == ReportFileFormats.Word)
                {
                    // Word output is always written as .docx, whatever extension outputFile
                    // carries.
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
                    // Only page 0 is rendered, so a report longer than one page loses the later
                    // pages in image form. The rendered page is written as PNG.
                    System.Drawing.Image image = document.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);

                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // A fileFormat that matches none of the branches writes no file but still reaches
                // this point and returns true.
                document.Close();

                return true;
                #endregion Save Document
            }
            #region Catches
            // Catch file exists
            catch (System.IO.IOException)
            {
                // The dialog is created and shown on the UI thread through the dispatcher, since
                // this method may run elsewhere. Invoke blocks until the user closes the dialog.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView customMessageBox = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageBox.ShowDialog();
                });

                // The caller learns of the failure only through this false result; the document is
                // not closed on this path.
                return false;
            }
            // Catch remaining exceptions
            catch (Exception ex)
            {
                // Passing true asks for file and line information. The last frame of an
                // exception's trace is the frame where it was caught, so this gives a line inside
                // SaveSchedule rather than the throw site in library code.
                StackTrace st = new StackTrace(ex, true);
                StackFrame frame = st.GetFrame(st.FrameCount - 1);
                // GetFileLineNumber returns 0 when debugging symbols are not available, so the
                // dialog can show "Line: 0".
                int line = frame.GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The large error view shows the method name, the line and the full exception
                    // text, including its stack trace.
                    CustomErrorLargeView customMessageBox = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString() )
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customMessageBox.ShowDialog();
                });

                // Every other failure also ends with false after the dialog is dismissed, so the
                // caller cannot tell it apart from the file-access case.
                return false;
            }
            #endregion
        }

        #endregion        
    }
}
