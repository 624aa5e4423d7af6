/*
 * Builds a per-person spiritual summary report from a Word template with Spire.Doc and saves it as
 * Word, PDF, XPS or a PNG image. SaveSchedule either works on one pseudo-group named by the filter
 * text or on every field service group. For each group it orders the persons, optionally putting
 * family members after their head, fills the template's placeholders and writes one table row per
 * person. The private Get…String and Get…Color helpers supply each cell's localized text and its
 * color. Combined output stacks one template copy per printed group in a single file, while
 * individual output saves one file per group overseer and returns their attachment keys.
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
using System.IO;
using System.Linq;
using System.Windows;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;

namespace JW_Scheduler.ReportPrinters.Persons
{
    /// <summary>
    /// Keeps no state of its own beyond the injected data object, so every report run reads that
    /// object's current lists and labels at the time of the call.
    /// </summary>
    internal class PersonsSpiritualSummaryPrinter
    {
        /// <summary>
        /// Read for localized labels, date formats, group and person lists and publisher reports;
        /// CurrentProgress is the only value this class writes to it.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        /// <summary>
        /// Stores the reference without checks; a null object fails at the first access inside
        /// SaveSchedule's try block, where the general catch shows it.
        /// </summary>
        public PersonsSpiritualSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns (true, keys) after saving, or (false, keys gathered so far) after showing an
        /// error dialog. In individual mode the outputFile argument is replaced by a path built per
        /// overseer, and filterText only matters when separateByGroup is false.
        /// </summary>
        public (bool, List<string>) SaveSchedule(List<Person> persons, string filterText, bool separateByGroup, bool groupByFamily, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Gets one key per group overseer, and only when separating by group; it is also
            // returned on failure, holding whatever was added before the error.
            List<string> attachments = new();

            try
            {
                // Reset before any work so a previous run's value does not carry over.
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each printed person adds this step, so 40 persons give 2.5 per row and 100 after
                // the last. Persons outside every listed group are never printed, so the bar can
                // stop short of 100. An empty list makes the step infinite, but then no row is
                // written and it is never added.
                double progressBarStep = 100.0 / persons.Count();

                Document document = new();

                // Without group separation the loop runs once over this single placeholder group;
                // its ID -100 is never compared, and its Name puts the filter text into <FILTER>.
                List<FieldServiceGroup> fsgList = new List<FieldServiceGroup> { new FieldServiceGroup {
                    ID = -100,
                    Name = filterText
                } };

                if (separateByGroup)
                {
                    // Replaces the placeholder list; each group in it becomes its own table
                    // section only when it has persons to print.
                    fsgList = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                // loadDocument marks that the template has not been loaded yet; fsgIndex counts
                // the groups already written into the current document and so picks the section
                // whose table is filled.
                bool loadDocument = true;
                int fsgIndex = 0;
                foreach (var group in fsgList)
                {
                    var personsInGroup = new List<Person>();

                    Person fsgOverseer = null;

                    if (separateByGroup)
                    {
                        // Takes the first person in the full person list, not only the passed
                        // persons, who is in this group with Overseer or Servant responsibility; a
                        // Servant listed earlier is chosen over a later Overseer.
                        fsgOverseer = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID &&
                            (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

                        if (fsgOverseer != null && (!sendIndividually || persons.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            // The attachment key is the congregation ID joined to the overseer's
                            // PersonID, e.g. congregation 12 and person 345 give "12-345". With
                            // individual files, an overseer whose group has no listed members
                            // gets no entry.
                            attachments.Add(JWSchedulerDataObject.Congregation.ID + "-" + fsgOverseer.PersonID);
                        }

                        // Only the passed persons of this group, sorted by FullNameReverse; in the
                        // other branch the caller's order is kept as given.
                        personsInGroup = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        personsInGroup = persons;
                    }

                    // Groups with nobody to print are skipped whole, with no template copy, no
                    // file and no fsgIndex increment, so sections are numbered by printed groups
                    // only.
                    if (personsInGroup.Any())
                    {
                        // Print order for this group; each PersonID is added at most once, so
                        // duplicate entries in the input appear once.
                        var personSummaryList = new List<Person>();

                        foreach (var person in personsInGroup)
                        {
                            if (!personSummaryList.Any(x => x.PersonID == person.PersonID))
                            {
                                // A family head is followed by every member of the family in this
                                // group, sorted by DOB ascending. A member whose head is also in
                                // the group is skipped at its own turn because the head adds it,
                                // even when the member comes first. A person with no family
                                // (FamilyID <= 0), or whose head is not in this group, is printed
                                // alone at its turn. Example: A, H, B with head H gives H, then A
                                // and B by DOB.
                                if (groupByFamily)
                                {
                                    if (person.FamilyHead)
                                    {
                                        personSummaryList.Add(person);

                                        // The query also matches the head itself, which the
                                        // PersonID check below skips; FamilyID > 0 stops a head
                                        // without a family from pulling in other family-less
                                        // persons.
                                        foreach (var familyPerson in personsInGroup.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID).OrderBy(x => x.DOB))
                                        {
                                            if (!personSummaryList.Any(x => x.PersonID == familyPerson.PersonID))
                                            {
                                                personSummaryList.Add(familyPerson);
                                            }
                                        }
                                    }
                                    else if (person.FamilyID <= 0)
                                    {
                                        personSummaryList.Add(person);
                                    }
                                    else if (person.FamilyID > 0 && !personsInGroup.Any(x => x.FamilyHead && x.FamilyID == person.FamilyID))
                                    {
                                        personSummaryList.Add(person);
                                    }
                                }
                                else
                                {
                                    personSummaryList.Add(person);
                                }
                            }
                        }

                        // The template is loaded for the first printed group, and in individual
                        // mode for every group because each group's document is closed after its
                        // turn. Loading resets fsgIndex so the table is taken from section 0.
                        if (loadDocument || sendIndividually)
                        {
                            document.LoadFromFile(templateFilePath);
                            fsgIndex = 0;
                            loadDocument = false;
                        }
                        else if (fsgIndex != 0)
                        {
                            // In combined mode each later group appends another copy of the
                            // template, and the fill below expects that copy at
                            // Sections[fsgIndex].
                            document.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        }

                        // Placeholders replaced in earlier copies no longer match, so each
                        // case-sensitive, whole-word Replace fills only the newest copy, and
                        // <FILTER> shows each group's own name.
                        document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PersonsSpiritualSummary, true, true);
                        document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        document.Replace("<FILTER>", group.Name, true, true);
                        document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                        document.Replace("<PRIVILEGE>", JWSchedulerDataObject.CongregationLanguageUI.Privilege, true, true);
                        document.Replace("<STATUS>", JWSchedulerDataObject.CongregationLanguageUI.Status, true, true);
                        document.Replace("<PIONEER>", JWSchedulerDataObject.CongregationLanguageUI.Pioneer, true, true);
                        document.Replace("<BAPTISM>", JWSchedulerDataObject.CongregationLanguageUI.BaptismDate, true, true);
                        document.Replace("<YEARS>", JWSchedulerDataObject.CongregationLanguageUI.Years, true, true);
                        document.Replace("<CLM_STUDENT>", JWSchedulerDataObject.CongregationLanguageUI.CLMStudent, true, true);
                        document.Replace("<ANOINTED>", JWSchedulerDataObject.CongregationLanguageUI.Anointed, true, true);
                        document.Replace("<OTHER>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
                        // The field service heading spans two lines, the label and then the
                        // six-month-average note in parentheses, which fits the averages
                        // GetFieldServiceString produces.
                        document.Replace("<FIELD_SERVICE>", JWSchedulerDataObject.CongregationLanguageUI.FieldService + Environment.NewLine + "(" + JWSchedulerDataObject.CongregationLanguageUI.SixMonthAvg + ")", true, true);
                        document.Replace("<DATE>", JWSchedulerDataObject.CongregationLanguageUI.Date, true, true);
                        // The print stamp uses the current local time in the general DateFormat,
                        // while the dates in the cells use ShortDateFormat.
                        document.Replace("<PRINTED_DATE>", string.Format("{0} {1}", JWSchedulerDataObject.CongregationLanguageUI.Printed, DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)), true, true);

                        // Tables[1] is the second table in the current group's section; row 0 is
                        // never touched here and persons start at row 1.
                        var table = document.Sections[fsgIndex].Tables[1] as Table;

                        // personIndex is both the row number and the first-row switch: row 1
                        // already exists in the template and is filled in place, and later rows
                        // are added.
                        int personIndex = 1;
                        foreach (var person in personSummaryList)
                        {
                            // Advanced per printed row, not per passed person.
                            JWSchedulerDataObject.CurrentProgress += progressBarStep;

                            // Row 1 keeps the template's own paragraphs: text is set on, or
                            // appended to, each cell's first paragraph, and no alignment is set
                            // here.
                            if (personIndex == 1)
                            {
                                TableCell cell = table.Rows[personIndex].Cells[0];
                                cell.Paragraphs[0].Text = person.DisplayName;

                                cell = table.Rows[personIndex].Cells[1];
                                ((ParagraphBase)cell.Paragraphs[0].AppendText(GetPrivilegeString(person))).CharacterFormat.TextColor = GetPrivilegeColor(person);

                                cell = table.Rows[personIndex].Cells[2];
                                ((ParagraphBase)cell.Paragraphs[0].AppendText(GetActiveString(person))).CharacterFormat.TextColor = GetActiveColor(person);

                                cell = table.Rows[personIndex].Cells[3];
                                if (person.DateOfBaptism != null)
                                {
                                    Paragraph paragraph = cell.Paragraphs[0];
                                    // Shows the baptism date and, below it, the years since then
                                    // to one decimal using 365.25-day years: 3653 days gives
                                    // 10.0013, shown as (10.0). Without a baptism date the cell is
                                    // left untouched.
                                    paragraph.Text = person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine + "(" + ((DateTime.Now.Subtract(person.DateOfBaptism.Value).Days / 365.25).ToString("0.0")) + ")";
                                }

                                cell = table.Rows[personIndex].Cells[4];
                                ((ParagraphBase)cell.Paragraphs[0].AppendText(GetPioneerString(person))).CharacterFormat.TextColor = GetPioneerColor(person);

                                cell = table.Rows[personIndex].Cells[5];
                                ((ParagraphBase)cell.Paragraphs[0].AppendText(GetCLMString(person))).CharacterFormat.TextColor = GetCLMColor(person);

                                cell = table.Rows[personIndex].Cells[6];
                                // Anyone not marked Anointed is shown with the OtherSheep label.
                                cell.Paragraphs[0].Text = person.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep;

                                cell = table.Rows[personIndex].Cells[7];
                                cell.Paragraphs[0].Text = GetFieldServiceString(person);

                                cell = table.Rows[personIndex].Cells[8];
                                cell.Paragraphs[0].Text = GetOtherSpiritualString(person);
                            }
                            else
                            {
                                // AddRow(true) appends a row copying the existing row formatting.
                                // Each cell then gets a new paragraph with explicit alignment:
                                // left for the name and the other-details column, centered for the
                                // rest.
                                table.AddRow(true);

                                Paragraph paragraph = table.Rows[personIndex].Cells[0].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.Text = person.FullName;

                                paragraph = table.Rows[personIndex].Cells[1].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                ((ParagraphBase)paragraph.AppendText(GetPrivilegeString(person))).CharacterFormat.TextColor = GetPrivilegeColor(person);

                                paragraph = table.Rows[personIndex].Cells[2].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                ((ParagraphBase)paragraph.AppendText(GetActiveString(person))).CharacterFormat.TextColor = GetActiveColor(person);

                                paragraph = table.Rows[personIndex].Cells[3].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                if (person.DateOfBaptism != null)
                                {
                                    paragraph.Text = person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine + "(" + ((DateTime.Now.Subtract(person.DateOfBaptism.Value).Days / 365.25).ToString("0.0")) + ")";
                                }

                                paragraph = table.Rows[personIndex].Cells[4].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                ((ParagraphBase)paragraph.AppendText(GetPioneerString(person))).CharacterFormat.TextColor = GetPioneerColor(person);

                                paragraph = table.Rows[personIndex].Cells[5].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                ((ParagraphBase)paragraph.AppendText(GetCLMString(person))).CharacterFormat.TextColor = GetCLMColor(person);

                                paragraph = table.Rows[personIndex].Cells[6].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                paragraph.Text = person.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep;

                                paragraph = table.Rows[personIndex].Cells[7].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                paragraph.Text = GetFieldServiceString(person);

                                paragraph = table.Rows[personIndex].Cells[8].AddParagraph();
                                paragraph.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                paragraph.Text = GetOtherSpiritualString(person);
                            }

                            personIndex++;
                        }

                        if (sendIndividually)
                        {
                            // Without an overseer the group's document is built but not saved, and
                            // no attachment key was added for it either.
                            if (fsgOverseer != null)
                            {
                                // The file name starts with the overseer's ID, e.g. ID 7 in group
                                // "North" gives ATTACHMENTS_FOLDER + "7_North " + report name +
                                // the extension from GetAttachmentExtension.
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + $"{fsgOverseer.ID}_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.PersonsSpiritualSummary + HelperMethods.GetAttachmentExtension(fileFormat);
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
                                    // Only page 0 is rendered, so a multi-page report yields a PNG
                                    // of its first page; the bitmap render is written in PNG
                                    // format.
                                    document.SaveToImages(0, ImageType.Bitmap).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                                }
                            }

                            // Closed after every group in individual mode, whether saved or not;
                            // the next printed group reloads the template.
                            document.Close();
                        }

                        // Counts only printed groups; in combined mode it selects the section of
                        // the next appended copy.
                        fsgIndex++;
                    }
                }

                // Combined mode saves once to the caller's outputFile after all groups; a format
                // other than the four handled writes nothing but still returns true.
                if (!sendIndividually)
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
                        // As in individual mode, only the first page becomes the PNG.
                        document.SaveToImages(0, ImageType.Bitmap).Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                    }

                    document.Close();
                }

                return (true, attachments);
            }
            catch (IOException)
            {
                // An IOException shows the message asking to close the file. The dialog is raised
                // through the dispatcher so it is created on the UI thread even when this method
                // runs elsewhere, and ShowDialog blocks until it is closed.
                Application.Current.Dispatcher.Invoke(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                {
                    Owner = Application.Current.MainWindow,
                    DataContext = this
                }.ShowDialog());

                return (false, attachments);
            }
            catch (Exception ex)
            {
                // For a caught exception the last frame of its trace is the outermost one, this
                // method, so the number is the line in SaveSchedule where the failing call was
                // made; it is 0 when no symbol file is available.
                var line = new StackTrace(ex, true).GetFrame(new StackTrace(ex, true).FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog());
                return (false, attachments);
            }
        }

        /// <summary>
        /// Maps the four privilege values to localized labels; any other value gives an empty cell
        /// text.
        /// </summary>
        private string GetPrivilegeString(Person person)
        {
            if (person.Privilege == Privilege.E)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Elder;
            }
            else if (person.Privilege == Privilege.MS)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.MinisterialServant;
            }
            else if (person.Privilege == Privilege.PUB)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Publisher;
            }
            else if (person.Privilege == Privilege.UBP)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisher;
            }

            return "";
        }

        /// <summary>
        /// Builds up to three lines: the pioneer label with its number, then the appointment date,
        /// then the last pioneer school date. Detail lines are added only for a status other than
        /// None, and None shows the No label. Example: RegularPioneer with RPNumber "77" and
        /// DateOfRP set gives "&lt;RegularPioneer&gt; (&lt;Number&gt;: 77)" followed by a
        /// "&lt;Date&gt;: …" line.
        /// </summary>
        private string GetPioneerString(Person person)
        {
            string text = "";

            if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneer;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.RegularPioneer;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneer;
            }
            else
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.No;
            }

            // An RPNumber equal to the empty string adds no number in parentheses.
            if (person.PioneerStatus != PioneerStatusTypes.None && person.RPNumber != "")
            {
                text += " (" + JWSchedulerDataObject.CongregationLanguageUI.Number + ": " + person.RPNumber + ")";
            }

            if (person.PioneerStatus != PioneerStatusTypes.None)
            {
                if (person.DateOfRP != null)
                {
                    text += Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Date + ": " + person.DateOfRP.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                }
            }

            if (person.PioneerStatus != PioneerStatusTypes.None)
            {
                if (person.DateOfPioneerSchool != null)
                {
                    text += Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.LastPioneerSchool + ": " + person.DateOfPioneerSchool.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                }
            }

            return text;
        }

        /// <summary>
        /// Inactive takes precedence over irregular, so a person who is both shows Inactive.
        /// </summary>
        private string GetActiveString(Person person)
        {
            if (!person.Active)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Inactive;
            }
            else if (!person.Regular)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Irregular;
            }

            return JWSchedulerDataObject.CongregationLanguageUI.Active;
        }

        /// <summary>
        /// A CLM student gets Yes plus a second line for AllowedHall 0, 1 or 2; any other
        /// AllowedHall value shows Yes alone.
        /// </summary>
        private string GetCLMString(Person person)
        {
            string text = "";

            if (person.CLMStudent)
            {
                text = JWSchedulerDataObject.CongregationLanguageUI.Yes;

                if (person.AllowedHall == 0)
                {
                    text += Environment.NewLine + "(" + JWSchedulerDataObject.CongregationLanguageUI.AllSchools + ")";
                }
                else if (person.AllowedHall == 1)
                {
                    text += Environment.NewLine + "(" + JWSchedulerDataObject.CongregationLanguageUI.MainOnly + ")";
                }
                else if (person.AllowedHall == 2)
                {
                    text += Environment.NewLine + "(" + JWSchedulerDataObject.CongregationLanguageUI.AuxOnly + ")";
                }
            }
            else
            {
                text = JWSchedulerDataObject.CongregationLanguageUI.No;
            }

            return text;
        }

        /// <summary>
        /// Averages the latest six reports by Date that have positive Hours. Reports with null or
        /// zero Hours are dropped before Take(6), so they neither lower the averages nor use up one
        /// of the six places. Null counts in a kept report count as 0. Example: hours 10, 12 and 8
        /// give h:10.0.
        /// </summary>
        private string GetFieldServiceString(Person person)
        {
            var reports = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Hours > 0).OrderByDescending(x => x.Date).Take(6).ToList();

            if (!reports.Any())
            {
                // Zero is formatted with the same current culture as the averages, so the decimal
                // separator matches in both paths.
                string zero = 0.0.ToString("0.0");
                return $"pl:{zero} v:{zero} h:{zero} rv:{zero} bs:{zero} cr:0";
            }

            string placements = reports.Average(x => x.Placements ?? 0).ToString("0.0");
            string videoShowings = reports.Average(x => x.VideoShowings ?? 0).ToString("0.0");
            string hours = reports.Average(x => x.Hours ?? 0).ToString("0.0");
            string returnVisits = reports.Average(x => x.ReturnVisits ?? 0).ToString("0.0");
            string bibleStudies = reports.Average(x => x.BibleStudies ?? 0).ToString("0.0");
            // Credit is rounded to a whole number, unlike the other averages.
            string credit = reports.Average(x => x.Credit ?? 0).ToString("0");

            return $"pl:{placements} v:{videoShowings} h:{hours} rv:{returnVisits} bs:{bibleStudies} cr:{credit}";
        }

        /// <summary>
        /// Adds one line per flag that is set, in a fixed order: LDC volunteer, hall key, then six
        /// congregation-defined items whose labels come from the Congregation rather than the
        /// language strings. LDC and custom items 1 to 3 add a date, while the hall key and items 4
        /// to 6 add text. Either kind appears in parentheses only when present.
        /// </summary>
        private string GetOtherSpiritualString(Person person)
        {
            string text = "";

            if (person.LDCVolunteer)
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.LDCVolunteer;
                if (person.LDCVolunteerDate != null)
                {
                    text += " (" + person.LDCVolunteerDate.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }
                text += Environment.NewLine;
            }
            if (person.KingdomHallKey)
            {
                text += JWSchedulerDataObject.CongregationLanguageUI.KingdomHallKey;
                if (!string.IsNullOrWhiteSpace(person.KHKeyNumber))
                {
                    text += " (" + person.KHKeyNumber + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual1)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual1;
                if (person.CustomSpiritual1Date != null)
                {
                    text += " (" + person.CustomSpiritual1Date.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual2)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual2;
                if (person.CustomSpiritual2Date != null)
                {
                    text += " (" + person.CustomSpiritual2Date.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual3)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual3;
                if (person.CustomSpiritual3Date != null)
                {
                    text += " (" + person.CustomSpiritual3Date.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual4)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual4;
                if (!string.IsNullOrWhiteSpace(person.CustomSpiritual4Text))
                {
                    text += " (" + person.CustomSpiritual4Text + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual5)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual5;
                if (!string.IsNullOrWhiteSpace(person.CustomSpiritual5Text))
                {
                    text += " (" + person.CustomSpiritual5Text + ")";
                }
                text += Environment.NewLine;
            }
            if (person.CustomSpiritual6)
            {
                text += JWSchedulerDataObject.Congregation.CustomPersonSpiritual6;
                if (!string.IsNullOrWhiteSpace(person.CustomSpiritual6Text))
                {
                    text += " (" + person.CustomSpiritual6Text + ")";
                }
                text += Environment.NewLine;
            }

            // Removes the line break after the last item; with no flags set the result is empty.
            return text.Trim(new char[] { '\r', '\n' });
        }

        /// <summary>
        /// UBP has no case here, so it shares gray with privilege values that print no label.
        /// </summary>
        private System.Drawing.Color GetPrivilegeColor(Person person)
        {
            if (person.Privilege == Privilege.E)
            {
                return System.Drawing.Color.Blue;
            }
            else if (person.Privilege == Privilege.MS)
            {
                return System.Drawing.Color.DeepSkyBlue;
            }
            else if (person.Privilege == Privilege.PUB)
            {
                return System.Drawing.Color.Black;
            }
            else
            {
                return System.Drawing.Color.Gray;
            }
        }

        /// <summary>
        /// Checks the same conditions in the same order as GetActiveString, so each label always
        /// gets its own color: red Inactive, dark orange Irregular, dark green Active.
        /// </summary>
        private System.Drawing.Color GetActiveColor(Person person)
        {
            if (!person.Active)
            {
                return System.Drawing.Color.Red;
            }
            else if (!person.Regular)
            {
                return System.Drawing.Color.DarkOrange;
            }

            return System.Drawing.Color.DarkGreen;
        }

        /// <summary>
        /// Special and regular pioneers share dark green, and None stays black next to the No label
        /// from GetPioneerString.
        /// </summary>
        private System.Drawing.Color GetPioneerColor(Person person)
        {
            if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer || person.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                return System.Drawing.Color.DarkGreen;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                return System.Drawing.Color.Green;
            }

            return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Only the student flag affects the color; AllowedHall does not.
        /// </summary>
        private System.Drawing.Color GetCLMColor(Person person)
        {
            if (person.CLMStudent)
            {
                return System.Drawing.Color.DarkGreen;
            }

            return System.Drawing.Color.Black;
        }
    }
}
