/*
 * Builds a Word report of which midweek meeting parts each person may be given, filling a
 * template's tables with one row per person and a totals row. With separateByGroup each field
 * service group that has members gets its own copy of the template, appended to one document;
 * otherwise a single copy covers every given member under the filter text. Placeholders are
 * replaced across the whole document after each copy is added, and the person and totals tables
 * are found by the section index that counts the copies. The finished document is then saved in
 * the requested format, and any failure ends in an error dialog.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// Works only through the shared data object given to its constructor, reading congregation
    /// settings, labels, groups and the progress value from it.
    /// </summary>
    class CLMAssignmentsByPerson
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public CLMAssignmentsByPerson(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file is written, or false after an error dialog has been shown; a
        /// fileFormat other than the four handled writes nothing and still returns true.
        /// </summary>
        public bool SaveSchedule(List<Person> members, string filterText, bool separateByGroup, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;

                // The progress bar is raised by this step once per printed person, so with 4
                // members each row adds 25.
                double addProgress = 100d / members.Count();

                // This first Document serves as the owner the two paragraph styles are built
                // against; it is replaced by the loaded template as soon as a group with members
                // is found.
                Document doc = new Document();

                // Applied to the name paragraphs of added rows only; the template's own first data
                // row keeps its formatting.
                ParagraphStyle namesStyle = new ParagraphStyle(doc);
                namesStyle.Name = "namesStyle";
                namesStyle.CharacterFormat.FontSize = 12;

                // Every mark in the person table uses this style: the character 'ü' in Wingdings
                // at size 12, centred in its cell.
                ParagraphStyle tickStyle = new ParagraphStyle(doc);
                tickStyle.Name = "tickStyle";

                tickStyle.CharacterFormat.FontName = "Wingdings";
                tickStyle.CharacterFormat.FontSize = 12;
                tickStyle.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;



                // Without grouping, one pseudo-group stands for the whole list; only its Name is
                // used, to fill the filter placeholder, and its ID is never compared.
                List<FieldServiceGroup> groups = new List<FieldServiceGroup>
                {
                    new FieldServiceGroup { ID = -100, Name = filterText }
                };

                // With grouping the pseudo-group is dropped and the congregation's field service
                // groups are iterated in the order that list holds them.
                if (separateByGroup)
                {
                    groups = JWSchedulerDataObject.FieldServiceGroupsList;
                }

                // first marks whether the template is still to be loaded, and sectionNumber is the
                // section index of the template copy being filled, starting at 0.
                bool first = true;
                int sectionNumber = 0;
                foreach (FieldServiceGroup group in groups)
                {
                    List<Person> tmpMembers = new List<Person>();

                    if (separateByGroup)
                    {
                        // Members are matched to the group by FieldServiceGroupID and sorted by
                        // FullNameReverse, so members with no matching group are not printed in
                        // grouped mode.
                        tmpMembers = members.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }

                    else
                    {
                        // Ungrouped mode keeps the caller's list and its order unchanged.
                        tmpMembers = members;
                    }

                    // A group with no members adds no template copy and does not advance
                    // sectionNumber, so copies and section indexes stay in step.
                    if (tmpMembers.Count() != 0)
                    {
                        if (first)
                        {
                            // The template is loaded into a fresh Document and the two styles are
                            // registered on it, as ApplyStyle later looks them up by name.
                            doc = new Document();
                            doc.LoadFromFile(templateFilePath);

                            first = false;

                            doc.Styles.Add(tickStyle);
                            doc.Styles.Add(namesStyle);
                        }
                        else
                        {
                            // Each later group appends another copy of the template, and
                            // sectionNumber is raised once per copy so Sections[sectionNumber] is
                            // taken to be that copy.
                            doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            sectionNumber++;
                        }

                        //Replace Variables
                        doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CLMAssignmentsByPerson, true, true);
                        // Replace works on the whole document, but placeholders in earlier copies
                        // are already gone, so only the newly added copy receives this group's
                        // name and labels.
                        doc.Replace("<FILTER>", group.Name, true, true);

                        doc.Replace("<TREASURES_FROM_GODS_WORD>", JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWord, true, true);
                        doc.Replace("<APPLY_YOURSELF_TO_THE_FIELD_MINISTRY>", JWSchedulerDataObject.CongregationLanguageUI.ApplyYourselfToTheFieldMinistry, true, true);
                        doc.Replace("<LIVING_AS_CHRISTIANS>", JWSchedulerDataObject.CongregationLanguageUI.LivingAsChristians, true, true);

                        doc.Replace("<CHAIRMAN>", JWSchedulerDataObject.CongregationLanguageUI.Chairman, true, true);
                        doc.Replace("<AUX_CLASSROOM_COUNSELOR>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryClassroomCounselor, true, true);
                        doc.Replace("<PRAYERS>", JWSchedulerDataObject.CongregationLanguageUI.Prayers, true, true);

                        doc.Replace("<TREASURES_TALK>", JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWordShort, true, true);
                        doc.Replace("<DIGGING_FOR_SPIRITUAL_GEMS>", JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort, true, true);
                        doc.Replace("<BIBLE_READING>", JWSchedulerDataObject.CongregationLanguageUI.BibleReading, true, true);

                        doc.Replace("<INITIAL_CALL>", JWSchedulerDataObject.CongregationLanguageUI.InitialCall, true, true);
                        doc.Replace("<RETURN_VISIT>", JWSchedulerDataObject.CongregationLanguageUI.ReturnVisit, true, true);
                        doc.Replace("<BIBLE_STUDY>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudy, true, true);
                        doc.Replace("<TALK>", JWSchedulerDataObject.CongregationLanguageUI.Talk, true, true);
                        doc.Replace("<ASSISTANT>", JWSchedulerDataObject.CongregationLanguageUI.Assistant, true, true);

                        doc.Replace("<MAIN_HALL>", JWSchedulerDataObject.CongregationLanguageUI.MainHall, true, true);
                        doc.Replace("<AUXILIARY_HALL>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryClassroom, true, true);

                        doc.Replace("<LIVING_PARTS>", JWSchedulerDataObject.CongregationLanguageUI.LivingParts, true, true);

                        doc.Replace("<CBS_CONDUCTOR>", JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation, true, true);
                        doc.Replace("<CBS_READER>", JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudyAbbreviation + " " + JWSchedulerDataObject.CongregationLanguageUI.Reader, true, true);

                        doc.Replace("<TOTALS>", JWSchedulerDataObject.CongregationLanguageUI.Totals, true, true);

                        doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);


                        //Write Data Into Tables
                        Spire.Doc.Table table;
                        // Rows 0 and 1 of the person table are headers; row 2 is the template's
                        // first data row, which is filled in place.
                        int row = 2;
                        foreach (Person m in tmpMembers)
                        {
                            JWSchedulerDataObject.CurrentProgress += addProgress;

                            // The person table is always the second table of the current group's
                            // section.
                            table = doc.Sections[sectionNumber].Tables[1] as Table;

                            // The template row already has a paragraph in every cell, so its text
                            // and marks are written into Paragraphs[0]; later rows get new
                            // paragraphs instead.
                            if (row == 2)
                            {
                                // Cells 1 to 16 follow the template's column order: chairman,
                                // auxiliary counselor, prayers, three treasures parts, five field
                                // ministry parts, main hall, auxiliary hall, living parts, CBS
                                // conductor and CBS reader.
                                table.Rows[row].Cells[0].Paragraphs[0].Text = m.DisplayName;
                                if (m.UseForChairman)
                                {
                                    // A cell with no permission is left untouched, so an unmarked
                                    // cell reads as not allowed.
                                    table.Rows[row].Cells[1].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[1].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForAuxiliaryCounselor)
                                {
                                    table.Rows[row].Cells[2].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[2].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForPrayers)
                                {
                                    table.Rows[row].Cells[3].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[3].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresTalk)
                                {
                                    table.Rows[row].Cells[4].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[4].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresGems)
                                {
                                    table.Rows[row].Cells[5].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[5].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresBR)
                                {
                                    table.Rows[row].Cells[6].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[6].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyIC)
                                {
                                    table.Rows[row].Cells[7].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[7].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyRV)
                                {
                                    table.Rows[row].Cells[8].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[8].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyBS)
                                {
                                    table.Rows[row].Cells[9].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[9].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyStudentTalk)
                                {
                                    table.Rows[row].Cells[10].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[10].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyAssistant)
                                {
                                    table.Rows[row].Cells[11].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[11].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                // Hall columns come from AllowedHall rather than a flag: Both
                                // marks main hall and auxiliary hall, MainOnly only main hall.
                                if ((HallTypes)m.AllowedHall == HallTypes.Both || (HallTypes)m.AllowedHall == HallTypes.MainOnly)
                                {
                                    table.Rows[row].Cells[12].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[12].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                // AuxOnly marks only the auxiliary hall column; any other
                                // AllowedHall value marks neither hall column.
                                if ((HallTypes)m.AllowedHall == HallTypes.Both || (HallTypes)m.AllowedHall == HallTypes.AuxOnly)
                                {
                                    table.Rows[row].Cells[13].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[13].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForLivingParts)
                                {
                                    table.Rows[row].Cells[14].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[14].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForCBS)
                                {
                                    table.Rows[row].Cells[15].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[15].Paragraphs[0].AppendText('ü'.ToString());
                                }
                                if (m.UseForCBSReader)
                                {
                                    table.Rows[row].Cells[16].Paragraphs[0].ApplyStyle(tickStyle.Name);
                                    table.Rows[row].Cells[16].Paragraphs[0].AppendText('ü'.ToString());
                                }
                            }
                            else
                            {
                                //Add Row
                                table.AddRow(true);

                                //Display Name
                                Paragraph cell = table.Rows[row].Cells[0].AddParagraph();
                                // AddRow(true) copies the format of the previous row, so name
                                // paragraphs are added with namesStyle and the mark paragraphs
                                // with tickStyle.
                                cell.ApplyStyle(namesStyle.Name);
                                cell.Text = m.DisplayName;

                                // Each mark gets its own new paragraph only when the permission
                                // holds, mirroring the checks made for the template row.
                                if (m.UseForChairman)
                                {
                                    Paragraph cell1 = table.Rows[row].Cells[1].AddParagraph();
                                    cell1.ApplyStyle(tickStyle.Name);
                                    cell1.AppendText('ü'.ToString());
                                }
                                if (m.UseForAuxiliaryCounselor)
                                {
                                    Paragraph cell2 = table.Rows[row].Cells[2].AddParagraph();
                                    cell2.ApplyStyle(tickStyle.Name);
                                    cell2.AppendText('ü'.ToString());
                                }
                                if (m.UseForPrayers)
                                {
                                    Paragraph cell3 = table.Rows[row].Cells[3].AddParagraph();
                                    cell3.ApplyStyle(tickStyle.Name);
                                    cell3.AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresTalk)
                                {
                                    Paragraph cell4 = table.Rows[row].Cells[4].AddParagraph();
                                    cell4.ApplyStyle(tickStyle.Name);
                                    cell4.AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresGems)
                                {
                                    Paragraph cell5 = table.Rows[row].Cells[5].AddParagraph();
                                    cell5.ApplyStyle(tickStyle.Name);
                                    cell5.AppendText('ü'.ToString());
                                }
                                if (m.UseForTreasuresBR)
                                {
                                    Paragraph cell6 = table.Rows[row].Cells[6].AddParagraph();
                                    cell6.ApplyStyle(tickStyle.Name);
                                    cell6.AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyIC)
                                {
                                    Paragraph cell7 = table.Rows[row].Cells[7].AddParagraph();
                                    cell7.ApplyStyle(tickStyle.Name);
                                    cell7.AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyRV)
                                {
                                    Paragraph cell8 = table.Rows[row].Cells[8].AddParagraph();
                                    cell8.ApplyStyle(tickStyle.Name);
                                    cell8.AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyBS)
                                {
                                    Paragraph cell9 = table.Rows[row].Cells[9].AddParagraph();
                                    cell9.ApplyStyle(tickStyle.Name);
                                    cell9.AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyStudentTalk)
                                {
                                    Paragraph cell10 = table.Rows[row].Cells[10].AddParagraph();
                                    cell10.ApplyStyle(tickStyle.Name);
                                    cell10.AppendText('ü'.ToString());
                                }
                                if (m.UseForApplyAssistant)
                                {
                                    Paragraph cell11 = table.Rows[row].Cells[11].AddParagraph();
                                    cell11.ApplyStyle(tickStyle.Name);
                                    cell11.AppendText('ü'.ToString());
                                }
                                if ((HallTypes)m.AllowedHall == HallTypes.Both || (HallTypes)m.AllowedHall == HallTypes.MainOnly)
                                {
                                    Paragraph cell12 = table.Rows[row].Cells[12].AddParagraph();
                                    cell12.ApplyStyle(tickStyle.Name);
                                    cell12.AppendText('ü'.ToString());
                                }
                                if ((HallTypes)m.AllowedHall == HallTypes.Both || (HallTypes)m.AllowedHall == HallTypes.AuxOnly)
                                {
                                    Paragraph cell13 = table.Rows[row].Cells[13].AddParagraph();
                                    cell13.ApplyStyle(tickStyle.Name);
                                    cell13.AppendText('ü'.ToString());
                                }
                                if (m.UseForLivingParts)
                                {
                                    Paragraph cell14 = table.Rows[row].Cells[14].AddParagraph();
                                    cell14.ApplyStyle(tickStyle.Name);
                                    cell14.AppendText('ü'.ToString());
                                }
                                if (m.UseForCBS)
                                {
                                    Paragraph cell15 = table.Rows[row].Cells[15].AddParagraph();
                                    cell15.ApplyStyle(tickStyle.Name);
                                    cell15.AppendText('ü'.ToString());
                                }
                                if (m.UseForCBSReader)
                                {
                                    Paragraph cell16 = table.Rows[row].Cells[16].AddParagraph();
                                    cell16.ApplyStyle(tickStyle.Name);
                                    cell16.AppendText('ü'.ToString());
                                }
                            }

                            // row advances once per person, so for three members rows 2, 3 and 4
                            // are filled and two rows are added.
                            row++;
                        }

                        //Totals
                        table = doc.Sections[sectionNumber].Tables[2] as Table;
                        // The totals table is the third table of the section; row 0 cells 1 to 16
                        // receive counts appended after any text the template already has, one per
                        // column.
                        table.Rows[0].Cells[1].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForChairman == true).Count().ToString());
                        table.Rows[0].Cells[2].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForAuxiliaryCounselor == true).Count().ToString());
                        table.Rows[0].Cells[3].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForPrayers == true).Count().ToString());
                        table.Rows[0].Cells[4].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForTreasuresTalk == true).Count().ToString());
                        table.Rows[0].Cells[5].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForTreasuresGems == true).Count().ToString());
                        table.Rows[0].Cells[6].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForTreasuresBR == true).Count().ToString());
                        table.Rows[0].Cells[7].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForApplyIC == true).Count().ToString());
                        table.Rows[0].Cells[8].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForApplyRV == true).Count().ToString());
                        table.Rows[0].Cells[9].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForApplyBS == true).Count().ToString());
                        table.Rows[0].Cells[10].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForApplyStudentTalk == true).Count().ToString());
                        table.Rows[0].Cells[11].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForApplyAssistant == true).Count().ToString());
                        // The hall totals count a person with Both only when CLMStudent is set,
                        // while MainOnly or AuxOnly persons are counted whatever their CLMStudent
                        // flag; a non-student with Both is marked in the rows but not counted
                        // here.
                        table.Rows[0].Cells[12].Paragraphs[0].AppendText(tmpMembers.Where(x => (x.CLMStudent && (HallTypes)x.AllowedHall == HallTypes.Both) ||
                                                                            (HallTypes)x.AllowedHall == HallTypes.MainOnly ).Count().ToString());
                        table.Rows[0].Cells[13].Paragraphs[0].AppendText(tmpMembers.Where(x => (x.CLMStudent && (HallTypes)x.AllowedHall == HallTypes.Both) ||
                                                                            (HallTypes)x.AllowedHall == HallTypes.AuxOnly ).Count().ToString());
                        table.Rows[0].Cells[14].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForLivingParts == true).Count().ToString());
                        table.Rows[0].Cells[15].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForCBS == true).Count().ToString());
                        table.Rows[0].Cells[16].Paragraphs[0].AppendText(tmpMembers.Where(x => x.UseForCBSReader == true).Count().ToString());

                        // The count replaced into the current copy is of CLM students only, so
                        // with 10 members of whom 7 are students it reads as 7 followed by the
                        // students label.
                        doc.Replace("<COUNT>", tmpMembers.Where(x => x.CLMStudent == true).Count().ToString() + " " + JWSchedulerDataObject.CongregationLanguageUI.CLMStudents, true, true);
                    }
                }


                // Saving happens once, after all groups, so every group's copy lands in the same
                // output file.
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
                    // Only the first page is rendered, drawn as a metafile and written to the
                    // output as PNG.
                    System.Drawing.Image image = doc.SaveToImages(0, ImageType.Metafile);
                    image.Save(outputFile, ImageFormat.Png);
                }

                // Close is reached only on success; after an exception the document is left as it
                // is.
                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException, such as the output file being held open elsewhere, gets the
                // short file-in-use message; Dispatcher.Invoke runs the dialog on the
                // application's UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                // Built with file info so the frames carry source line numbers; GetFileLineNumber
                // gives 0 when no symbol information is available.
                StackTrace stackTrace = new StackTrace(ex, true);
                // The last frame is the outermost one the exception passed through, which is this
                // method, so the line shown is where the failure left SaveSchedule.
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                // The full exception text is shown in the large error view on the UI thread before
                // false is returned.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                }));
                return false;
            }
        }
    }
}
