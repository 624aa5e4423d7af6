/*
 * Builds a garden care schedule from a Word template. Header tags are filled, then one table row
 * is written per week or per month from the start month up to the end month, listing who is
 * assigned to each of the two garden care types. For every period it looks up to four duties on
 * that date and turns each into a person, group or neighbour congregation name, placed two per
 * column. Progress on the shared data object rises as rows are written. The file is saved in the
 * requested format, and errors are shown in a modal window instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;

namespace JW_Scheduler.ReportPrinters.Duties
{
    class GardenCareSchedulePrinter
    {
        /// <summary>
        /// Shared source of settings, labels, duties, names and the progress value.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Keys of persons who have a part, each made of the congregation ID, a hyphen and the
        /// person ID. The list is recreated at the start of every SaveSchedule call and returned
        /// with its result.
        /// </summary>
        private List<string> personsWithPart;

        public GardenCareSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns a success flag together with personsWithPart. On any exception the flag is
        /// false, and it is returned only after the error window has closed.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month startMonth, Month endMonth, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Reset so keys from an earlier call on the same printer are not returned again.
                personsWithPart = new List<string>();

                // Get the date range of the selected months
                string dateRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                // Get content
                Document document = new Document();
                document.LoadFromFile(templateFilePath);
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.GardenCareSchedule, true, true);
                document.Replace("<DATE_RANGE>", dateRangeString, true, true);
                document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                document.Replace("<GARDEN_CARE_TYPE1>", JWSchedulerDataObject.Congregation.GardenCareType1, true, true);
                document.Replace("<GARDEN_CARE_TYPE2>", JWSchedulerDataObject.Congregation.GardenCareType2, true, true);
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Row 0 of the table sits above the data. Row 1 already exists in the template and
                // takes the first period; every later period appends a row.
                int rowIndex = 1;

                // Update the table
                Table table = document.Sections[0].Tables[1] as Table;

                DateTime date = startMonth.Date;
                string dateRangeValue = "";

                // If groups are assigned by week
                if (JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == 0)
                {
                    // In weekly mode (setting 0) the first row starts on the Monday that
                    // GetNextWeekday gives for the start month's date. In monthly mode the start
                    // month's own date is used.
                    date = HelperMethods.GetNextWeekday(startMonth.Date, DayOfWeek.Monday);
                }


                JWSchedulerDataObject.CurrentProgress = 0;
                // Each row adds 20 to CurrentProgress, so five rows bring it to 100.
                const int increment = 20;

                // Rows continue while the period start is earlier than one month after the end
                // month's date.
                while (date < endMonth.Date.AddMonths(1))
                {
                    JWSchedulerDataObject.CurrentProgress += increment;

                    // Column 1
                    if (JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == 1)
                    {
                        dateRangeValue = date.ToString("MMMM yyyy", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                    }
                    else
                    {
                        // A weekly row spans the start day plus six days. If the span stays in one
                        // month, only the end day is appended: a week from the 4th gives "Mar
                        // 04-10" in an English culture. A week from the 28th of March ends in
                        // April and gives "Mar 28-Apr 03".
                        if (date.Month == date.AddDays(6).Month)
                        {
                            dateRangeValue = date.ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + (date.AddDays(6).ToString("dd"));
                        }
                        else
                        {
                            dateRangeValue = date.ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" + date.AddDays(6).ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                        }
                    }

                    // Column 2 & 3
                    string u1Value = "";
                    string u2Value = "";
                    string u3Value = "";
                    string u4Value = "";

                    // Each lookup takes the first duty of the given type on this calendar day that
                    // has someone assigned, meaning a nonzero UserID or a non-empty neighbour
                    // congregation ID. Further matches on that day are ignored. Type 1 U1 and U2
                    // feed column 2; type 2 U1 and U2 feed column 3.
                    Duty u1Duty = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.GardenCareType1U1).ToList().FirstOrDefault();
                    Duty u2Duty = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.GardenCareType1U2).ToList().FirstOrDefault();
                    Duty u3Duty = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.GardenCareType2U1).ToList().FirstOrDefault();
                    Duty u4Duty = JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && (x.UserID != 0 || x.NeighborCongregationID != "") && x.Type == DutyTypes.GardenCareType2U2).ToList().FirstOrDefault();

                    if (u1Duty != null)
                    {
                        // AssignTo decides how the ID is read. UserID holds a person, field
                        // service group or other group ID, and NeighborCongregationID is used only
                        // for neighbour congregations. Any other AssignTo value leaves the name
                        // empty.
                        if (u1Duty.AssignTo == DutyAssignedToTypes.Person) { u1Value = JWSchedulerDataObject.GetPersonDisplayName(u1Duty.UserID); }
                        else if (u1Duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup) { u1Value = JWSchedulerDataObject.GetFieldServiceGroupName(u1Duty.UserID); }
                        else if (u1Duty.AssignTo == DutyAssignedToTypes.OtherGroup) { u1Value = JWSchedulerDataObject.GetOtherGroupName(u1Duty.UserID); }
                        else if (u1Duty.AssignTo == DutyAssignedToTypes.NeighborCongregation) { u1Value = JWSchedulerDataObject.GetPublicSpeakerCongregationName(u1Duty.NeighborCongregationID); }
                    }

                    if (u2Duty != null)
                    {
                        if (u2Duty.AssignTo == DutyAssignedToTypes.Person) { u2Value = JWSchedulerDataObject.GetPersonDisplayName(u2Duty.UserID); }
                        else if (u2Duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup) { u2Value = JWSchedulerDataObject.GetFieldServiceGroupName(u2Duty.UserID); }
                        else if (u2Duty.AssignTo == DutyAssignedToTypes.OtherGroup) { u2Value = JWSchedulerDataObject.GetOtherGroupName(u2Duty.UserID); }
                        else if (u2Duty.AssignTo == DutyAssignedToTypes.NeighborCongregation) { u2Value = JWSchedulerDataObject.GetPublicSpeakerCongregationName(u2Duty.NeighborCongregationID); }
                    }

                    if (u3Duty != null)
                    {
                        if (u3Duty.AssignTo == DutyAssignedToTypes.Person) { u3Value = JWSchedulerDataObject.GetPersonDisplayName(u3Duty.UserID); }
                        else if (u3Duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup) { u3Value = JWSchedulerDataObject.GetFieldServiceGroupName(u3Duty.UserID); }
                        else if (u3Duty.AssignTo == DutyAssignedToTypes.OtherGroup) { u3Value = JWSchedulerDataObject.GetOtherGroupName(u3Duty.UserID); }
                        else if (u3Duty.AssignTo == DutyAssignedToTypes.NeighborCongregation) { u3Value = JWSchedulerDataObject.GetPublicSpeakerCongregationName(u3Duty.NeighborCongregationID); }
                    }

                    if (u4Duty != null)
                    {
                        if (u4Duty.AssignTo == DutyAssignedToTypes.Person) { u4Value = JWSchedulerDataObject.GetPersonDisplayName(u4Duty.UserID); }
                        else if (u4Duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup) { u4Value = JWSchedulerDataObject.GetFieldServiceGroupName(u4Duty.UserID); }
                        else if (u4Duty.AssignTo == DutyAssignedToTypes.OtherGroup) { u4Value = JWSchedulerDataObject.GetOtherGroupName(u4Duty.UserID); }
                        else if (u4Duty.AssignTo == DutyAssignedToTypes.NeighborCongregation) { u4Value = JWSchedulerDataObject.GetPublicSpeakerCongregationName(u4Duty.NeighborCongregationID); }
                    }

                    // The second name goes on a new line only when it is not blank. "X" and "Y"
                    // give "X", a newline, then "Y"; "X" with an empty second name gives just "X".
                    string columnValue2 = !string.IsNullOrWhiteSpace(u2Value) ? u1Value + Environment.NewLine + u2Value : u1Value;
                    string columnValue3 = !string.IsNullOrWhiteSpace(u4Value) ? u3Value + Environment.NewLine + u4Value : u3Value;

                    // The first period writes into the existing first paragraph of the template
                    // row, which keeps that row's formatting.
                    if (rowIndex == 1)
                    {
                        table.Rows[rowIndex].Cells[0].Paragraphs[0].Text = dateRangeValue;
                        table.Rows[rowIndex].Cells[1].Paragraphs[0].Text = columnValue2;
                        table.Rows[rowIndex].Cells[2].Paragraphs[0].Text = columnValue3;
                    }
                    else
                    {
                        // AddRow(true) appends a row copying the format of the last row. A new
                        // paragraph is then added to each cell, with the date right-aligned and
                        // the names left-aligned.
                        table.AddRow(true);
                        Paragraph paragraph1 = table.Rows[rowIndex].Cells[0].AddParagraph();
                        paragraph1.Text = dateRangeValue;
                        paragraph1.Format.HorizontalAlignment = HorizontalAlignment.Right;

                        Paragraph paragraph2 = table.Rows[rowIndex].Cells[1].AddParagraph();
                        paragraph2.Text = columnValue2;
                        paragraph2.Format.HorizontalAlignment = HorizontalAlignment.Left;

                        Paragraph paragraph3 = table.Rows[rowIndex].Cells[2].AddParagraph();
                        paragraph3.Text = columnValue3;
                        paragraph3.Format.HorizontalAlignment = HorizontalAlignment.Left;
                    }

                    rowIndex++;

                    // The step matches the mode: one month for monthly, seven days otherwise.
                    // Weekly rows therefore stay on the weekday of the first row.
                    if (JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod == 1)
                    {
                        date = date.AddMonths(1);
                    }
                    else
                    {
                        date = date.AddDays(7);
                    }

                }
                

                // save the file
                if (fileFormat == ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Renders only page index 0 and saves it as PNG at the output path.
                    var stream = document.SaveToImages(0, ImageType.Metafile);
                    stream.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                document.Close();

                return (true, personsWithPart);
            }
            catch (System.IO.IOException)
            {
                // Any IOException, from loading the template or writing the file, shows the same
                // localized message. The method waits for that dialog before returning false.
                Application.Current.Dispatcher.Invoke(delegate {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(ex, true);
                // The last frame is this method's own frame, so the line is where the failing call
                // was made here, or 0 without debug symbols.
                int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(delegate
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return (false,personsWithPart);
            }
        }
        /// <summary>
        /// Adds keys for a field service group's overseer or servant and for its assistant to
        /// personsWithPart, treating the duty's UserID as the group ID. Only the first matching
        /// person in PersonsListHere for each role is used. Nothing is added when the group or a
        /// role holder is not found, and a key already in the list is added again. For example,
        /// congregation ID 5 and overseer person ID 12 give "5-12".
        /// </summary>
        private void AddGroupOverseerAndAssistantFromDuty(Duty duty)
        {
            FieldServiceGroup group = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == duty.UserID);
            if (group != null)
            {
                Person overseerPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                Person assistantPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && x.GroupResponsibility == GroupResponsibilities.Assistant);

                if (overseerPerson != null)
                {
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + overseerPerson.PersonID);
                }

                if (assistantPerson != null)
                {
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + assistantPerson.PersonID);
                }
            }
        }
        //This approach uses marshaling to ensure that the prompt message is executed on the UI thread.
    }
}
