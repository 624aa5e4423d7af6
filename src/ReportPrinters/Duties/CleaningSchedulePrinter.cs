/*
 * Fills a Word template with a cleaning schedule for a range of months and saves it as Word, PDF,
 * XPS or a PNG image. SaveSchedule replaces the template placeholders, then builds a list of week
 * dates based on the congregation's CleaningAssignBy setting. For each date it looks up up to two
 * duties per cleaning type and writes the resolved names into one row of the template's second
 * table. It then drops columns for unused cleaning types and either fills the description
 * placeholders or removes the third table. Each duty found is passed to
 * AddGroupOverseerAndAssistantFromDuty, which gathers person keys into the shared personsWithPart
 * field that SaveSchedule returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using M = Spire.Doc.Documents;

namespace JW_Scheduler.ReportPrinters.Duties
{
    class CleaningSchedulePrinter
    {
        /// <summary>
        /// Source of congregation settings, duties, persons, language strings and the
        /// CurrentProgress value that SaveSchedule advances while it works.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Keys of the form "CongregationID-PersonID" for group overseers and assistants tied to
        /// printed duties; the same key can be added more than once, because nothing checks for
        /// duplicates.
        /// </summary>
        List<string> personsWithPart;

        public CleaningSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true with the gathered person keys once the file is written. On any exception it
        /// shows an error dialog and returns false with whatever keys were gathered before the
        /// failure. Dates run from startMonth.Date up to, but not including, one month after
        /// endMonth.Date.
        /// </summary>
        public (bool success, List<string> personAssignmentIDs) SaveSchedule(Month startMonth, Month endMonth, bool includeCleaningDescription, 
                                                                             string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Reset on every call, so keys from an earlier report on the same instance are not
                // carried into this one.
                personsWithPart = new List<string>();

                var monthRange = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                Spire.Doc.Document doc = new Spire.Doc.Document();

                doc.LoadFromFile(templateFilePath);
                // Header placeholders take the congregation's values and UI strings in the
                // congregation's language; the cleaning type names fill the column headings.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.CleaningSchedule, true, true);
                doc.Replace("<DATE_RANGE>", monthRange, true, true);
                doc.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                doc.Replace("<CLEANING_TYPE1>", JWSchedulerDataObject.Congregation.CleaningType1, true, true);
                doc.Replace("<CLEANING_TYPE2>", JWSchedulerDataObject.Congregation.CleaningType2, true, true);
                doc.Replace("<CLEANING_TYPE3>", JWSchedulerDataObject.Congregation.CleaningType3, true, true);
                doc.Replace("<CLEANING_TYPE4>", JWSchedulerDataObject.Congregation.CleaningType4, true, true);
                doc.Replace("<GARDEN_CARE>", JWSchedulerDataObject.CongregationLanguageUI.GardenCare, true, true);
                // The printed stamp uses the current local time in the user's DateFormat setting.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Row 0 of the table is left as the template has it. Row 1 already exists in the
                // template and is filled in place, while every later date appends a new row.
                int row = 1;

                string dateStrForCurrentTableRow = "";

                // The schedule goes into the second table of the first section; the third table
                // (index 2) holds the descriptions and is handled near the end.
                var tbl = doc.Sections[0].Tables[1] as Spire.Doc.Table;

                DateTime date;
                List<DateTime> dates = new List<DateTime>();

                // Meeting mode walks every day in the range and adds one key date per meeting. A
                // midweek meeting maps to a Monday and a weekend meeting to a Saturday, and that
                // key must match Duty.Date exactly for the lookups below.
                if (JWSchedulerDataObject.Congregation.CleaningAssignBy == (int)CleaningAssignByTypes.WeekendOrMidweekMeeting)
                {
                    date = startMonth.Date;
                    while (date < endMonth.Date.AddMonths(1))
                    {
                        if (date.DayOfWeek == JWSchedulerDataObject.Congregation.MidweekMeetingDay)
                        {
                            // The meeting day is stepped back six days before GetNextWeekday is
                            // applied, so the search starts inside the seven days ending on the
                            // meeting. With a Wednesday meeting, the start is the previous
                            // Thursday, and the first Monday from there is two days before the
                            // meeting.
                            dates.Add(HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday));
                        }
                        else if (date.DayOfWeek == JWSchedulerDataObject.Congregation.WeekendMeetingDay)
                        {
                            dates.Add(HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Saturday));
                        }
                        date = date.AddDays(1);
                    }
                }
                else
                {
                    // Any other assign-by value produces one entry per seven days, starting from
                    // the Monday that GetNextWeekday picks for the start month.
                    date = HelperMethods.GetNextWeekday(startMonth.Date, DayOfWeek.Monday);
                    while (date < endMonth.Date.AddMonths(1))
                    {
                        dates.Add(date);
                        date = date.AddDays(7);
                    }
                }

                JWSchedulerDataObject.CurrentProgress = 0;
                // Each date advances progress by an equal share, so 10 dates give 10 each and
                // reach 100. With no dates the step is infinite, but the loop never runs and
                // progress stays 0.
                var percStep = (double)100 / dates.Count();

                foreach (var dt in dates)
                {
                    JWSchedulerDataObject.CurrentProgress += percStep;

                    if (JWSchedulerDataObject.Congregation.CleaningAssignBy == (int)CleaningAssignByTypes.FixedDaysOfWeek)
                    {
                        // The fixed-week label spans Monday to Sunday (dt plus six days). A week
                        // inside one month names the month once; a week that crosses into the next
                        // month names both months.
                        if (dt.Month == dt.AddDays(6).Month)
                            dateStrForCurrentTableRow = dt.ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" +
                                                            dt.AddDays(6).ToString("dd");
                        else
                            dateStrForCurrentTableRow = dt.ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo) + "-" +
                                                            dt.AddDays(6).ToString("MMM dd", JWSchedulerDataObject.CongregationLanguageCultureInfo);
                    }
                    else
                    {
                        // Meeting-mode dates are only Mondays (midweek) or Saturdays (weekend), so
                        // the weekday tells which meeting the key stands for. The key is turned
                        // back into the real meeting date and printed in ShortDateFormat.
                        if (dt.DayOfWeek == DayOfWeek.Monday)
                            dateStrForCurrentTableRow = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(dt, JWSchedulerDataObject).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        else
                            dateStrForCurrentTableRow = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(dt, JWSchedulerDataObject.Congregation).ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                    }

                    // Each cleaning type has two slots, U1 and U2. The first duty with the exact
                    // date and type fills a slot, and any further duties with the same date and
                    // type are not printed.
                    Duty dutyType1U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType1U1);
                    Duty dutyType1U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType1U2);
                    Duty dutyType2U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType2U1);
                    Duty dutyType2U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType2U2);
                    Duty dutyType3U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType3U1);
                    Duty dutyType3U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType3U2);
                    Duty dutyType4U1 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType4U1);
                    Duty dutyType4U2 = JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Date == dt && x.Type == DutyTypes.CleaningType4U2);

                    // The cell text starts with the U1 name, and the U2 name is appended after a
                    // line break; if only U2 exists, the text begins with a line break. Names are
                    // resolved from AssignTo. Any value other than Person, FieldServiceGroup or
                    // OtherGroup is treated as a neighbour congregation and uses
                    // NeighborCongregationID instead of UserID.
                    var type1 = "";
                    if (dutyType1U1 != null)
                    {
                        // Called whatever AssignTo is, but it only records people when the duty's
                        // UserID equals a field service group ID.
                        AddGroupOverseerAndAssistantFromDuty(dutyType1U1);
                        if (dutyType1U1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type1 = JWSchedulerDataObject.GetPersonDisplayName(dutyType1U1.UserID);
                        }
                        else if (dutyType1U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type1 = JWSchedulerDataObject.GetFieldServiceGroupName(dutyType1U1.UserID);
                        }
                        else if (dutyType1U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type1 = JWSchedulerDataObject.GetOtherGroupName(dutyType1U1.UserID);
                        }
                        else
                        {
                            type1 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType1U1.NeighborCongregationID);
                        }
                    }
                    if (dutyType1U2 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType1U2);
                        if (dutyType1U2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type1 += Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(dutyType1U2.UserID);
                        }
                        else if (dutyType1U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type1 += Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(dutyType1U2.UserID);
                        }
                        else if (dutyType1U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type1 += Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(dutyType1U2.UserID);
                        }
                        else
                        {
                            type1 += Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType1U2.NeighborCongregationID);
                        }
                    }

                    // Same two-slot pattern as type 1, for the second cleaning column.
                    var type2 = "";
                    if (dutyType2U1 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType2U1);
                        if (dutyType2U1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type2 = JWSchedulerDataObject.GetPersonDisplayName(dutyType2U1.UserID);
                        }
                        else if (dutyType2U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type2 = JWSchedulerDataObject.GetFieldServiceGroupName(dutyType2U1.UserID);
                        }
                        else if (dutyType2U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type2 = JWSchedulerDataObject.GetOtherGroupName(dutyType2U1.UserID);
                        }
                        else
                        {
                            type2 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType2U1.NeighborCongregationID);
                        }
                    }
                    if (dutyType2U2 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType2U2);
                        if (dutyType2U2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type2 += Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(dutyType2U2.UserID);
                        }
                        else if (dutyType2U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type2 += Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(dutyType2U2.UserID);
                        }
                        else if (dutyType2U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type2 += Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(dutyType2U2.UserID);
                        }
                        else
                        {
                            type2 += Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType2U2.NeighborCongregationID);
                        }
                    }

                    // Same two-slot pattern, for the third cleaning column.
                    var type3 = "";
                    if (dutyType3U1 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType3U1);
                        if (dutyType3U1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type3 = JWSchedulerDataObject.GetPersonDisplayName(dutyType3U1.UserID);
                        }
                        else if (dutyType3U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type3 = JWSchedulerDataObject.GetFieldServiceGroupName(dutyType3U1.UserID);
                        }
                        else if (dutyType3U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type3 = JWSchedulerDataObject.GetOtherGroupName(dutyType3U1.UserID);
                        }
                        else
                        {
                            type3 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType3U1.NeighborCongregationID);
                        }
                    }
                    if (dutyType3U2 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType3U2);
                        if (dutyType3U2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type3 += Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(dutyType3U2.UserID);
                        }
                        else if (dutyType3U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type3 += Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(dutyType3U2.UserID);
                        }
                        else if (dutyType3U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type3 += Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(dutyType3U2.UserID);
                        }
                        else
                        {
                            type3 += Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType3U2.NeighborCongregationID);
                        }
                    }

                    // Same two-slot pattern, for the fourth cleaning column.
                    var type4 = "";
                    if (dutyType4U1 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType4U1);
                        if (dutyType4U1.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type4 = JWSchedulerDataObject.GetPersonDisplayName(dutyType4U1.UserID);
                        }
                        else if (dutyType4U1.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type4 = JWSchedulerDataObject.GetFieldServiceGroupName(dutyType4U1.UserID);
                        }
                        else if (dutyType4U1.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type4 = JWSchedulerDataObject.GetOtherGroupName(dutyType4U1.UserID);
                        }
                        else
                        {
                            type4 = JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType4U1.NeighborCongregationID);
                        }
                    }
                    if (dutyType4U2 != null)
                    {
                        AddGroupOverseerAndAssistantFromDuty(dutyType4U2);
                        if (dutyType4U2.AssignTo == DutyAssignedToTypes.Person)
                        {
                            type4 += Environment.NewLine + JWSchedulerDataObject.GetPersonDisplayName(dutyType4U2.UserID);
                        }
                        else if (dutyType4U2.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
                        {
                            type4 += Environment.NewLine + JWSchedulerDataObject.GetFieldServiceGroupName(dutyType4U2.UserID);
                        }
                        else if (dutyType4U2.AssignTo == DutyAssignedToTypes.OtherGroup)
                        {
                            type4 += Environment.NewLine + JWSchedulerDataObject.GetOtherGroupName(dutyType4U2.UserID);
                        }
                        else
                        {
                            type4 += Environment.NewLine + JWSchedulerDataObject.GetPublicSpeakerCongregationName(dutyType4U2.NeighborCongregationID);
                        }
                    }

                    if (row == 1)
                    {
                        // The template's existing row keeps its own formatting, so only the text
                        // of each cell's first paragraph is replaced.
                        tbl.Rows[row].Cells[0].Paragraphs[0].Text = dateStrForCurrentTableRow;
                        tbl.Rows[row].Cells[1].Paragraphs[0].Text = type1;
                        tbl.Rows[row].Cells[2].Paragraphs[0].Text = type2;
                        tbl.Rows[row].Cells[3].Paragraphs[0].Text = type3;
                        tbl.Rows[row].Cells[4].Paragraphs[0].Text = type4;
                    }
                    else
                    {
                        // Later rows are appended with the copy-format flag. Each cell then gets a
                        // new paragraph with explicit alignment: the date is right-aligned and the
                        // names are left-aligned.
                        tbl.AddRow(true);

                        M.Paragraph paraDate = tbl.Rows[row].Cells[0].AddParagraph();
                        paraDate.Text = dateStrForCurrentTableRow;
                        paraDate.Format.HorizontalAlignment = M.HorizontalAlignment.Right;

                        M.Paragraph paraType1 = tbl.Rows[row].Cells[1].AddParagraph();
                        paraType1.Text = type1;
                        paraType1.Format.HorizontalAlignment = M.HorizontalAlignment.Left;

                        M.Paragraph paraType2 = tbl.Rows[row].Cells[2].AddParagraph();
                        paraType2.Text = type2;
                        paraType2.Format.HorizontalAlignment = M.HorizontalAlignment.Left;

                        M.Paragraph paraType3 = tbl.Rows[row].Cells[3].AddParagraph();
                        paraType3.Text = type3;
                        paraType3.Format.HorizontalAlignment = M.HorizontalAlignment.Left;

                        M.Paragraph paraType4 = tbl.Rows[row].Cells[4].AddParagraph();
                        paraType4.Text = type4;
                        paraType4.Format.HorizontalAlignment = M.HorizontalAlignment.Left;
                    }
                    row++;
                }

                // Columns for blank cleaning types are removed from the highest index down (4,
                // then 3, then 2). This order keeps each index pointing at its own column.
                // Removing column 2 first would shift types 3 and 4 left, so a later RemoveAt(4)
                // would hit the wrong cell or go out of range. Column 1 is never removed, and
                // header rows lose the column too.
                if (String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CleaningType4))
                {
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        tbl.Rows[i].Cells.RemoveAt(4);
                    }
                }

                if (String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CleaningType3))
                {
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        tbl.Rows[i].Cells.RemoveAt(3);
                    }
                }

                if (String.IsNullOrWhiteSpace(JWSchedulerDataObject.Congregation.CleaningType2))
                {
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        tbl.Rows[i].Cells.RemoveAt(2);
                    }
                }

                // Description placeholders are filled only when requested; otherwise the whole
                // description table is dropped.
                if (includeCleaningDescription)
                {
                    doc.Replace("<CLEANING_TYPE1_DESCRIPTION>", JWSchedulerDataObject.Congregation.CleaningType1Description, true, true);
                    doc.Replace("<CLEANING_TYPE2_DESCRIPTION>", JWSchedulerDataObject.Congregation.CleaningType2Description, true, true);
                    doc.Replace("<CLEANING_TYPE3_DESCRIPTION>", JWSchedulerDataObject.Congregation.CleaningType3Description, true, true);
                    doc.Replace("<CLEANING_TYPE4_DESCRIPTION>", JWSchedulerDataObject.Congregation.CleaningType4Description, true, true);
                }
                else
                {
                    // remove last table
                    doc.Sections[0].Tables.RemoveAt(2);
                }

                // A fileFormat outside these four writes no file, yet the method still returns
                // true.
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
                    // Only page 0 is rendered, so the image output shows just the first page of
                    // the document.
                    var images = doc.SaveToImages(0, M.ImageType.Metafile);
                    images.Save(outputFile, ImageFormat.Png);
                }
                doc.Close();

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    var errorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    errorView.Owner = Application.Current.MainWindow;
                    errorView.DataContext = this;
                    errorView.ShowDialog();
                });
                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // Frames run from the throw point out to this method, so the last frame is
                // SaveSchedule itself, and its line number is where the failure surfaced here. The
                // number is 0 when no debug symbols are available.
                StackTrace trace = new StackTrace(ex, true);
                int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    // The full exception text follows the line number so the whole chain of calls
                    // is visible in the dialog.
                    var errorView = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString());
                    errorView.Owner = Application.Current.MainWindow;
                    errorView.DataContext = this;
                    errorView.ShowDialog();
                });
                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Looks up the field service group whose ID equals duty.UserID; nothing is added if there
        /// is none. It then adds the first member marked Overseer or Servant and the first member
        /// marked Assistant. Keys join the congregation ID and person ID with a dash, so
        /// congregation 12 and person 345 give "12-345".
        /// </summary>
        private void AddGroupOverseerAndAssistantFromDuty(Duty duty)
        {
            var group = JWSchedulerDataObject.FieldServiceGroups.FirstOrDefault(x => x.ID == duty.UserID);
            if (group != null)
            {
                var groupOverseer = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                var groupAssistant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && x.GroupResponsibility == GroupResponsibilities.Assistant);
                if (groupOverseer != null)
                {
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseer.PersonID);
                }
                if (groupAssistant != null)
                {
                    personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupAssistant.PersonID);
                }
            }
        }
    }
}
