/*
 * Lays out the congregation's other groups side by side in a Word template, one column per group,
 * and saves the result as Word, PDF, XPS or a PNG of the first page. SaveSchedule fills table
 * columns in group-name order, with the group name in row 0 and its members, captain first, in row
 * 1. When a section's tables are full, it inserts another copy of the template and treats it as
 * the next section. After placing all groups, it deletes unused columns from the last table filled
 * and, in portrait, an empty second table. GetPersonString formats each member line according to
 * the chosen NameFormats.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Congregation
{
    class OtherGroupsPrinter
    {
        /// <summary>
        /// Shared application state, the source of groups, persons, labels and date formats.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public OtherGroupsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }


        /// <summary>
        /// Returns true after the save step, and false when there are no groups or an exception is
        /// caught. Portrait tables hold 4 groups, with two tables per section; landscape tables
        /// hold 6, with one table per section.
        /// </summary>
        public bool SaveSchedule(NameFormats nameFormat, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                #region Check for groups

                // Stops with the localized NoGroupsMessage before the template is opened, so no
                // file is written.
                if (JWSchedulerDataObject.OtherGroups.Count < 1)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CustomErrorView customErrorWindow = new CustomErrorView(JWSchedulerDataObject.ProgramUI.NoGroupsMessage);
                        customErrorWindow.Owner = Application.Current.MainWindow;
                        customErrorWindow.DataContext = this;
                        customErrorWindow.ShowDialog();
                    }));
                    return false;
                }

                #endregion

                #region Create Document and replace text in header and footer

                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.OtherGroups, true, true);
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

                #endregion

                #region Identify Landscape vs Portrait

                bool portrait = true;
                // Orientation comes from the template path alone: any path containing "Landscape"
                // with that exact casing selects landscape, and any other path selects portrait.
                if (templateFilePath.Contains("Landscape"))
                {
                    portrait = false;
                }

                #endregion

                #region Variables

                // section is the index of the section being filled, tableCount is how many of its
                // tables are already full, and colCount is the next free column in the current
                // table.
                int section = 0;
                int colCount = 0;
                int tableCount = 0;

                #endregion

                #region Add Tables

                //Setup the Tables
                Table table = doc.Sections[section].Tables[1] as Table;
                // The first group uses the table fetched just above, because colCount and
                // tableCount both start at 0 and neither branch below fires.
                foreach (OtherGroup group in JWSchedulerDataObject.OtherGroups.OrderBy(x => x.Name))
                {
                    #region new doc or table?

                    if (colCount == 0)
                    {
                        // A full section (one table in landscape, two in portrait) starts a new
                        // one. Example: in landscape with 7 groups, groups 1 to 6 fill section 0,
                        // and group 7 goes into column 0 of table index 1 in section 1.
                        if ((portrait == false && tableCount == 1) ||
                            (portrait == true && tableCount == 2))
                        {
                            // The template's content is inserted again and then addressed as
                            // Sections[section]; this copy still carries the raw placeholders,
                            // hence the second round of Replace calls.
                            doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            tableCount = 0;
                            section += 1;

                            #region Replace again, for new document/table/footer

                            // Replace runs over the whole document, but earlier sections no longer
                            // contain the placeholders, so only the new copy changes.
                            doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.OtherGroups, true, true);
                            doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                            doc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);
                            table = doc.Sections[section].Tables[1] as Table;

                            #endregion
                        }
                        else if (colCount == 0 &&
                            (tableCount == 1 && portrait == true))
                        {
                            // In portrait, the second table of the same section takes that
                            // section's groups 5 to 8.
                            table = doc.Sections[section].Tables[2] as Table;
                        }
                    }

                    #endregion

                    #region Set Header

                    table.Rows[0].Cells[colCount].Paragraphs[0].Text = group.Name;

                    #endregion

                    #region Get the Group Members

                    string personString = "";

                    //Get the group members from the ID list and order by LastNameFirstName
                    //Remove captain if in list.
                    //The captain will always be first.
                    List<Person> groupMembers = new List<Person>();
                    // IDs with no matching Person are skipped, as are Persons already in the list
                    // and the captain, so the captain appears only once even when listed as a
                    // member.
                    foreach (string personID in group.PersonsInGroup)
                    {
                        Person person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.ID == personID);

                        if (person != null)
                        {
                            if (!groupMembers.Contains(person) && person.ID != group.CaptainID)
                            {
                                groupMembers.Add(person);
                            }
                        }
                    }
                    // Members are sorted by FullNameReverse before the captain is put in front.
                    // Example: members whose FullNameReverse values sort as A then B, with captain
                    // C, print as C, A, B.
                    groupMembers = groupMembers.OrderBy(x => x.FullNameReverse).ToList();

                    Person captain = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.ID == group.CaptainID);
                    // The captain is added even when absent from PersonsInGroup, but only if
                    // CaptainID matches a Person; otherwise the column has no captain line.
                    if (captain != null)
                    {
                        groupMembers.Insert(0, captain);
                    }

                    foreach (Person person in groupMembers)
                    {
                        personString += $"{GetPersonString(person, nameFormat, person.ID == group.CaptainID)}{Environment.NewLine}";
                    }

                    // TrimEnd with the newline characters strips every trailing CR and LF,
                    // removing the separator left after the last member.
                    table.Rows[1].Cells[colCount].Paragraphs[0].Text = personString.TrimEnd(Environment.NewLine.ToCharArray());

                    #endregion

                    // Once a table's last column is used, tableCount advances and colCount resets,
                    // so the next group starts a new table or section. Portrait wraps after 4
                    // columns, landscape after 6.
                    colCount++;

                    //Time to go to next table
                    if (colCount >= 6 || (portrait == true && colCount >= 4))
                    {
                        tableCount++;
                        colCount = 0;
                    }
                }

                #endregion

                #region Delete extra columns

                // Unused template columns are removed only from the last table that was filled.
                // Example: 6 groups with portrait true means the section 0, table index 2 case. i
                // runs 4 then 3, removing columns 3 and 2 and leaving 2 columns.
                if (portrait)
                {
                    //Delete the extra columns
                    if (JWSchedulerDataObject.OtherGroups.Count() <= 4)
                    {
                        // The group count picks the table filled last: in portrait, groups 1 to 4,
                        // 5 to 8, 9 to 12 and 13 to 16 map to sections 0, 0, 1 and 1, at table
                        // indexes 1, 2, 1 and 2.
                        table = doc.Sections[0].Tables[1] as Table;
                        // With exactly 4 groups the loop condition fails at once, so a full table
                        // keeps all its columns; the same holds for 8, 12 and 16.
                        for (int i = 4; i > JWSchedulerDataObject.OtherGroups.Count(); i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                // Columns are removed from the highest index down, so the lower
                                // indexes stay valid. Every row loses the same column, so the grid
                                // stays aligned.
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() <= 8)
                    {
                        table = doc.Sections[0].Tables[2] as Table;
                        for (int i = 4; i > JWSchedulerDataObject.OtherGroups.Count() - 4; i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() <= 12)
                    {
                        table = doc.Sections[1].Tables[1] as Table;
                        for (int i = 4; i > JWSchedulerDataObject.OtherGroups.Count() - 8; i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() <= 16)
                    {
                        table = doc.Sections[1].Tables[2] as Table;
                        for (int i = 4; i > JWSchedulerDataObject.OtherGroups.Count() - 12; i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                }
                else
                {
                    //Delete the extra columns
                    if (JWSchedulerDataObject.OtherGroups.Count() <= 6)
                    {
                        // In landscape, groups 1 to 6, 7 to 12 and 13 to 18 map to table index 1
                        // of sections 0, 1 and 2.
                        table = doc.Sections[0].Tables[1] as Table;
                        for (int i = 6; i > JWSchedulerDataObject.OtherGroups.Count(); i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() <= 12)
                    {
                        table = doc.Sections[1].Tables[1] as Table;
                        for (int i = 6; i > JWSchedulerDataObject.OtherGroups.Count() - 6; i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() <= 18)
                    {
                        // Example: 13 groups reach this branch; i runs from 6 down to 2, removing
                        // columns 5 to 1 and leaving a single column.
                        table = doc.Sections[2].Tables[1] as Table;
                        for (int i = 6; i > JWSchedulerDataObject.OtherGroups.Count() - 12; i--)
                        {
                            for (int j = 0; j < table.Rows.Count; j++)
                            {
                                table.Rows[j].Cells.RemoveAt(i - 1);
                            }
                        }
                    }
                }

                #endregion

                #region Delete unneeded tables

                // With portrait true, the unused table at index 2 is removed from a last section
                // holding 4 or fewer groups. The ranges 1–4, 9–12 and 17–20 map to sections 0, 1
                // and 2.
                if (portrait)
                {
                    if (JWSchedulerDataObject.OtherGroups.Count() <= 4)
                    {
                        doc.Sections[0].Tables.RemoveAt(2);
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() > 8 &&
                        JWSchedulerDataObject.OtherGroups.Count() <= 12)
                    {
                        doc.Sections[1].Tables.RemoveAt(2);
                    }
                    else if (JWSchedulerDataObject.OtherGroups.Count() > 16 &&
                        JWSchedulerDataObject.OtherGroups.Count() <= 20)
                    {
                        doc.Sections[2].Tables.RemoveAt(2);
                    }
                }
                #endregion

                #region Save the Document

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
                    // Only page index 0 is rendered, so later pages do not appear in the PNG.
                    var stream = doc.SaveToImages(0, ImageType.Bitmap);
                    stream.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();

                return true;
                #endregion
            }
            catch (IOException)
            {
                // Any IOException raised while loading or saving shows the localized
                // FileAlreadyExistsPleaseClose text and returns false.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView customErrorWindow = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    customErrorWindow.Owner = Application.Current.MainWindow;
                    customErrorWindow.DataContext = this;
                    customErrorWindow.ShowDialog();
                }));
                return false;
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is SaveSchedule, where the exception is
                // caught; its line number is 0 when no debug symbols are available.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorLargeView customErrorWindow = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString());
                    customErrorWindow.Owner = Application.Current.MainWindow;
                    customErrorWindow.DataContext = this;
                    customErrorWindow.ShowDialog();
                }));
                return false;
            }
        }

        /// <summary>
        /// Builds one member line: the name in the chosen format followed by a space, then the
        /// localized captain label in parentheses when captain is true. With a format other than
        /// the three handled, the line holds only the optional label.
        /// </summary>
        private string GetPersonString(Person person, NameFormats nameFormat, bool captain)
        {
            string output = "";

            if (nameFormat == NameFormats.Normal)
            {
                output += $"{person.FullName} ";
            }
            else if (nameFormat == NameFormats.LastFirstMiddleName)
            {
                output += $"{person.FullNameReverseWithMiddleComma} ";
            }
            else if (nameFormat == NameFormats.DisplayName)
            {
                output += $"{person.DisplayName} ";
            }
            if (captain)
            {
                output += $"({JWSchedulerDataObject.CongregationLanguageUI.Captain})";
            }

            return output;
        }
    }
}
