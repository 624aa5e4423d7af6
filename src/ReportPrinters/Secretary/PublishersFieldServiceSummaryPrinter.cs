/*
 * Builds a localized field service summary for a range of months by filling a Word template with
 * Spire.Doc, either once for the whole selected list or once per field service group. SaveSchedule
 * drives the whole flow. For each group it loads or appends the template, replaces the text
 * placeholders, writes one row per person into the template's second table, and writes category
 * totals into the third table. It then saves one combined file, or one file per group overseer.
 * The private helpers turn a person's privilege, pioneer status and activity into localized labels
 * and text colours for the person rows. The method returns a success flag and the attachment keys
 * it collected. On failure it shows an error dialog on the UI thread.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;

namespace JW_Scheduler.ReportPrinters.Secretary
{
    /// <summary>
    /// Stateless apart from the shared data object, so one instance can print several reports one
    /// after another. Each call to SaveSchedule builds and closes its own Spire document.
    /// </summary>
    internal class PublishersFieldServiceSummaryPrinter
    {
        /// <summary>
        /// Shared application data read throughout the report: persons, publisher reports, field
        /// service groups, congregation details, localized UI strings and settings. It also
        /// receives the progress value written during printing.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PublishersFieldServiceSummaryPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns (true, keys) on success and (false, keys collected so far) on any exception. The
        /// persons list decides who can appear. filterText is the heading used when groups are not
        /// separated. When sendIndividually is true, outputFile is ignored and each overseer's file
        /// is written under the attachments folder instead.
        /// </summary>
        public (bool, List<string>) SaveSchedule(Month startMonth, Month endMonth, List<Person> persons, string filterText, bool includeAverages, bool separateByGroup, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Collects one "congregationID-personID" key per group overseer. The caller receives
            // it even when the method fails part way.
            List<string> attachments = new List<string>();
            try
            {
                // Built once and reused both for the <DATE> placeholder and in the per-overseer
                // file names.
                string monthRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, JWSchedulerDataObject.CongregationLanguageCultureInfo);

                // Progress starts at 0 and grows by percentinc for each printed person, so it
                // reaches 100 only when every selected person is printed. Example: 4 persons give
                // steps of 25.0. Persons with Privilege.No, or in groups that are never visited,
                // leave it short of 100.
                JWSchedulerDataObject.CurrentProgress = 0;
                double percentinc = 100.0 / persons.Count();

                //create a new word document
                Document worddocument = new Document();
                // Temporary style. It is recreated after every template load so that the style
                // added to the document belongs to the document currently loaded.
                ParagraphStyle style = new ParagraphStyle(worddocument) { Name = "textStyle" };

                // Default single pseudo-group used when groups are not separated. Its ID of -100
                // only serves as a marker, and its name fills the <FILTER> placeholder.
                List<FieldServiceGroup> groups = new List<FieldServiceGroup>()
                {
                    new FieldServiceGroup()
                    {
                        ID = -100,
                        Name = filterText
                    }
                };
                if (separateByGroup)
                {
                    // Replaces the pseudo-group with every real group plus the list the data
                    // object provides for unassigned persons, so each group can get its own
                    // section.
                    groups = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;
                }

                //only load the template once
                bool first = true;

                // Index of the document section being filled. It is reset to 0 whenever the
                // template is freshly loaded and advanced after each printed group, so it always
                // points at the template copy added most recently.
                int currentsection = 0;

                // Each group that has at least one selected person produces one filled copy of the
                // template. Empty groups produce nothing.
                foreach (FieldServiceGroup group in groups)
                {
                    List<Person> fieldGroup = new List<Person>();
                    Person groupOverseer = null;
                    if (separateByGroup)
                    {
                        // The overseer is looked up in the full persons list, not only in the
                        // selected persons. The first person in the group marked Overseer or
                        // Servant wins, whichever of the two comes first in list order.
                        groupOverseer = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));
                        // In combined mode every group with an overseer adds a key, even a group
                        // whose selected list is empty. When sending individually, a key is added
                        // only if the group has at least one selected person, because only then is
                        // a file written for that overseer.
                        if (groupOverseer != null && (!sendIndividually || persons.Any(x => x.FieldServiceGroupID == group.ID)))
                        {
                            attachments.Add(JWSchedulerDataObject.Congregation.ID + "-" + groupOverseer.PersonID);
                        }
                        // Selected members of this group, sorted by FullNameReverse. An ordinary
                        // persons list can thus be printed per group without pre-sorting.
                        fieldGroup = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        // Without separation the caller's list is used as given, unsorted.
                        fieldGroup = persons;
                    }

                    // Skipping here means no template copy, no section index advance and no saved
                    // file for this group.
                    if (fieldGroup.Count == 0)
                    {
                        continue;
                    }

                    // A fresh load is needed for the first printed group. It is needed for every
                    // group when sending individually, because each group's document is saved and
                    // closed on its own. LoadFromFile replaces whatever the document held before.
                    if (first || sendIndividually)
                    {
                        //load the template document
                        worddocument.LoadFromFile(templateFilePath);
                        style = new ParagraphStyle(worddocument) { Name = "textStyle" };
                        style.ParagraphFormat.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Center;
                        worddocument.Styles.Add(style);
                        currentsection = 0;
                        first = false;
                    }
                    else
                    {
                        // In combined mode each later group appends another copy of the template
                        // to the same document. The code then addresses it as
                        // Sections[currentsection], so the template is expected to contribute
                        // exactly one section.
                        if (currentsection != 0)
                        {
                            worddocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                        }
                    }

                    //replace variables
                    worddocument.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceSummary, true, true);
                    // Replace works on the whole document. Earlier sections already had their
                    // placeholders replaced, so only the newly added template copy is affected.
                    // The two true arguments make the match case-sensitive and whole-word.
                    worddocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    worddocument.Replace("<DATE>", monthRangeString, true, true);
                    // Gets the real group name when separating by group, otherwise the caller's
                    // filterText.
                    worddocument.Replace("<FILTER>", group.Name, true, true);
                    worddocument.Replace("<PLACEMENTS>", JWSchedulerDataObject.CongregationLanguageUI.Placements, true, true);
                    worddocument.Replace("<VIDEOS>", JWSchedulerDataObject.CongregationLanguageUI.VideoShowings, true, true);
                    worddocument.Replace("<HOURS>", JWSchedulerDataObject.CongregationLanguageUI.Hours, true, true);
                    worddocument.Replace("<RETURN_VISITS>", JWSchedulerDataObject.CongregationLanguageUI.ReturnVisits, true, true);
                    worddocument.Replace("<BIBLE_STUDIES>", JWSchedulerDataObject.CongregationLanguageUI.BibleStudies, true, true);
                    worddocument.Replace("<CREDIT>", JWSchedulerDataObject.CongregationLanguageUI.Credit, true, true);
                    worddocument.Replace("<REMARKS>", JWSchedulerDataObject.CongregationLanguageUI.Remarks, true, true);
                    worddocument.Replace("<SUMMARY>", JWSchedulerDataObject.CongregationLanguageUI.Summary, true, true);
                    worddocument.Replace("<TOTALS>", JWSchedulerDataObject.CongregationLanguageUI.Totals, true, true);
                    worddocument.Replace("<PUBLISHERS>", JWSchedulerDataObject.CongregationLanguageUI.Publishers, true, true);
                    worddocument.Replace("<AUXILIARY_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers, true, true);
                    worddocument.Replace("<REGULAR_PIONEERS>", JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers, true, true);
                    // Stamped with the current local time in the date format from the user's
                    // settings.
                    worddocument.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    // Per-group running totals for the publishers category. These and the
                    // auxiliary and regular pioneer totals below are reset for every group, so
                    // each section's totals table covers only its own persons.
                    int PUB_total_count = 0;
                    int PUB_total_placements = 0;
                    int PUB_total_videos = 0;
                    double PUB_total_hours = 0;
                    int PUB_total_returnvisits = 0;
                    int PUB_total_biblestudies = 0;
                    int PUB_total_credit = 0;

                    // Auxiliary pioneer totals, filled by the first branch of the category check
                    // after each person row.
                    int AP_total_count = 0;
                    int AP_total_placements = 0;
                    int AP_total_videos = 0;
                    double AP_total_hours = 0;
                    int AP_total_returnvisits = 0;
                    int AP_total_biblestudies = 0;
                    int AP_total_credit = 0;

                    // Regular pioneer totals. Some are named differently from the other two sets
                    // but hold the same figures.
                    int RP_total_count = 0;
                    int RP_total_placements = 0;
                    int TotalRPVideoShowings = 0;
                    double TotalRPHours = 0;
                    int TotalRPReturnVisits = 0;
                    int BibleStudyTotal = 0;
                    int RP_total_credit = 0;

                    //add all the fillin data for the persons
                    Table table = worddocument.Sections[currentsection].Tables[1] as Table;
                    // Row index in the person table, which is the template's second table (index
                    // 1). Row 0 is treated as the header. Row 1 already exists in the template and
                    // is filled in place, and each later person appends a new row.
                    int i = 1;
                    foreach (Person person in fieldGroup)
                    {
                        // Persons with Privilege.No get no row, no progress step and no share of
                        // any total, and they do not advance the row index.
                        if (person.Privilege == Privilege.No)
                        {
                            continue;
                        }

                        JWSchedulerDataObject.CurrentProgress += percentinc;

                        int personPlacements = 0;
                        int personVideoShowings = 0;
                        // Nullable so that "no hours reported at all" stays distinct from a real
                        // total of zero. The difference decides whether the hours cell shows a
                        // number or a highlighted dash.
                        float? personHours = null;
                        int personReturnVisits = 0;
                        int personBibleStudies = 0;
                        int personCredit = 0;
                        string personRemarks = "";

                        // Reports whose date, compared by date part only, falls inclusively
                        // between the start and end month dates. They are kept in the order of the
                        // shared reports list, so First() below means first in that order.
                        List<PublisherReport> reports = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date.Date >= startMonth.Date.Date && x.Date.Date <= endMonth.Date.Date).ToList();

                        foreach (PublisherReport publisherReport in reports)
                        {
                            personPlacements += publisherReport.Placements??0;
                            personVideoShowings += publisherReport.VideoShowings ?? 0;
                            // Example: reports with hours null, 5 and 3 give 8. If every report
                            // has null hours, personHours stays null and the cell shows the dash.
                            if (publisherReport.Hours != null)
                            {
                                if (personHours == null)
                                {
                                    personHours = publisherReport.Hours;
                                }
                                else
                                {
                                    personHours += publisherReport.Hours;
                                }
                            }
                            personReturnVisits += publisherReport.ReturnVisits ?? 0;
                            personBibleStudies += publisherReport.BibleStudies ?? 0;
                            personCredit += publisherReport.Credit ?? 0;
                            // Every report adds its remark plus a space, empty or not, and the
                            // Trim below removes the extra spaces at the ends. Example: "a", null,
                            // "b" become "a  b" after trimming, with two spaces kept in the
                            // middle.
                            personRemarks += publisherReport.Remarks + " ";
                        }
                        personRemarks = personRemarks.Trim();

                        // Per-person averages divide by the number of reports found, not by the
                        // number of months in the range. Example: 12 placements over 3 reports
                        // give 4.0. With no reports the division is 0f/0, which yields NaN instead
                        // of throwing.
                        float averagePlacements = (float)personPlacements / reports.Count;
                        float averageVideoShowings = (float)personVideoShowings / reports.Count;
                        // Left at 0 when no hours exist. The hours average is only printed inside
                        // the branch where personHours has a value.
                        float averageHours = 0;
                        if (personHours != null)
                        {
                            averageHours = (float)personHours / reports.Count;
                        }
                        float averageReturnVisits = (float)personReturnVisits / reports.Count;
                        float averageBibleStudies = (float)personBibleStudies / reports.Count;
                        float averageCredit = (float)personCredit / reports.Count;

                        string personName = person.DisplayName;
                        string privilegeString = GetPrivilegeString(person);
                        string personActive = GetActiveString(person);
                        // The reports are passed along because the pioneer label can depend on how
                        // many reports there are and on the first report's AP flag and date.
                        string pioneerString = GetPioneerString(person, reports);
                        string placements = personPlacements.ToString();
                        // With averages on, each figure cell gets a second line holding the
                        // average to one decimal. Example: "12", then "(4.0)" on the next line.
                        if (includeAverages)
                        {
                            placements += Environment.NewLine + "(" + averagePlacements.ToString("0.0") + ")";
                        }
                        string videos = personVideoShowings.ToString();
                        if (includeAverages)
                        {
                            videos += Environment.NewLine + "(" + averageVideoShowings.ToString("0.0") + ")";
                        }
                        // Em dash shown when the person reported no hours at all. The same literal
                        // is compared below to decide the yellow highlight, so the two must stay
                        // identical.
                        string hours = "—";
                        if (personHours != null)
                        {
                            // Uses the float's default formatting, so fractional hours show
                            // unrounded, unlike the totals table, which rounds to one decimal.
                            hours = personHours.ToString();
                            if (includeAverages)
                            {
                                hours += Environment.NewLine + "(" + averageHours.ToString("0.0") + ")";
                            }
                        }
                        string returnvisits = personReturnVisits.ToString();
                        if (includeAverages)
                        {
                            returnvisits += Environment.NewLine + "(" + averageReturnVisits.ToString("0.0") + ")";
                        }
                        string biblestudies = personBibleStudies.ToString();
                        if (includeAverages)
                        {
                            biblestudies += Environment.NewLine + "(" + averageBibleStudies.ToString("0.0") + ")";
                        }
                        string credit = personCredit.ToString();
                        if (includeAverages)
                        {
                            credit += Environment.NewLine + "(" + averageCredit.ToString("0.0") + ")";
                        }

                        // Column layout in both branches: 0 name, 1 privilege, 2 activity, 3
                        // pioneer label, 4 placements, 5 video showings, 6 hours, 7 return visits,
                        // 8 Bible studies, 9 credit, 10 remarks. The first row reuses the
                        // template's existing paragraphs. Name and pioneer label are set through
                        // Text rather than appended with the centred style.
                        if (i == 1)
                        {
                            //set person data
                            table.Rows[i].Cells[0].Paragraphs[0].Text = personName;
                            TextRange range = table.Rows[i].Cells[1].Paragraphs[0].AppendText(privilegeString);
                            // Privilege abbreviations are coloured by rank, as chosen by
                            // GetPrivilegeColor.
                            range.CharacterFormat.TextColor = GetPrivilegeColor(person);
                            Paragraph activeParagraph = table.Rows[i].Cells[2].Paragraphs[0];
                            activeParagraph.ApplyStyle(style.Name);
                            range = activeParagraph.AppendText(personActive);
                            range.CharacterFormat.TextColor = GetActiveColor(person);
                            table.Rows[i].Cells[3].Paragraphs[0].Text = pioneerString;
                            Paragraph placementsParagraph = table.Rows[i].Cells[4].Paragraphs[0];
                            placementsParagraph.ApplyStyle(style.Name);
                            range = placementsParagraph.AppendText(placements);
                            Paragraph videosParagraph = table.Rows[i].Cells[5].Paragraphs[0];
                            videosParagraph.ApplyStyle(style.Name);
                            range = videosParagraph.AppendText(videos);
                            Paragraph hoursParagraph = table.Rows[i].Cells[6].Paragraphs[0];
                            hoursParagraph.ApplyStyle(style.Name);
                            range = hoursParagraph.AppendText(hours);
                            // Highlights missing hours so they stand out in the printed list.
                            if (hours == "—")
                            {
                                range.CharacterFormat.HighlightColor = Color.Yellow;
                            }
                            Paragraph returnVisitsParagraph = table.Rows[i].Cells[7].Paragraphs[0];
                            returnVisitsParagraph.ApplyStyle(style.Name);
                            range = returnVisitsParagraph.AppendText(returnvisits);
                            Paragraph bibleStudiesParagraph = table.Rows[i].Cells[8].Paragraphs[0];
                            bibleStudiesParagraph.ApplyStyle(style.Name);
                            range = bibleStudiesParagraph.AppendText(biblestudies);
                            Paragraph creditParagraph = table.Rows[i].Cells[9].Paragraphs[0];
                            creditParagraph.ApplyStyle(style.Name);
                            range = creditParagraph.AppendText(credit);
                            Paragraph remarksParagraph = table.Rows[i].Cells[10].Paragraphs[0];
                            remarksParagraph.ApplyStyle(style.Name);
                            range = remarksParagraph.AppendText(personRemarks);
                        }
                        else
                        {
                            // Appends a new row with the formatting of the existing row copied
                            // (the true argument). Each cell then receives a fresh paragraph that
                            // is styled and filled the same way as row 1.
                            table.AddRow(true);

                            //set person data
                            table.Rows[i].Cells[0].AddParagraph().Text = personName;
                            Paragraph para = table.Rows[i].Cells[1].AddParagraph();
                            para.ApplyStyle(style.Name);
                            TextRange range = para.AppendText(privilegeString);
                            range.CharacterFormat.TextColor = GetPrivilegeColor(person);
                            Paragraph activeParagraph = table.Rows[i].Cells[2].AddParagraph();
                            activeParagraph.ApplyStyle(style.Name);
                            range = activeParagraph.AppendText(personActive);
                            range.CharacterFormat.TextColor = GetActiveColor(person);
                            Paragraph pioneerParagraph = table.Rows[i].Cells[3].AddParagraph();
                            pioneerParagraph.ApplyStyle(style.Name);
                            range = pioneerParagraph.AppendText(pioneerString);
                            Paragraph placementsParagraph = table.Rows[i].Cells[4].AddParagraph();
                            placementsParagraph.ApplyStyle(style.Name);
                            range = placementsParagraph.AppendText(placements);
                            Paragraph videosParagraph = table.Rows[i].Cells[5].AddParagraph();
                            videosParagraph.ApplyStyle(style.Name);
                            range = videosParagraph.AppendText(videos);
                            Paragraph hoursParagraph = table.Rows[i].Cells[6].AddParagraph();
                            hoursParagraph.ApplyStyle(style.Name);
                            range = hoursParagraph.AppendText(hours);
                            // Same missing-hours highlight as for the first row.
                            if (hours == "—")
                            {
                                range.CharacterFormat.HighlightColor = Color.Yellow;
                            }
                            Paragraph returnVisitsParagraph = table.Rows[i].Cells[7].AddParagraph();
                            returnVisitsParagraph.ApplyStyle(style.Name);
                            range = returnVisitsParagraph.AppendText(returnvisits);
                            Paragraph bibleStudiesParagraph = table.Rows[i].Cells[8].AddParagraph();
                            bibleStudiesParagraph.ApplyStyle(style.Name);
                            range = bibleStudiesParagraph.AppendText(biblestudies);
                            Paragraph creditParagraph = table.Rows[i].Cells[9].AddParagraph();
                            creditParagraph.ApplyStyle(style.Name);
                            range = creditParagraph.AppendText(credit);
                            Paragraph remarksParagraph = table.Rows[i].Cells[10].AddParagraph();
                            remarksParagraph.ApplyStyle(style.Name);
                            range = remarksParagraph.AppendText(personRemarks);
                        }
                        
                        // Each printed person lands in at most one total. Auxiliary is checked
                        // first: either the AP status, or exactly one report in range flagged AP.
                        // Regular pioneers count as such only with more than one report, no start
                        // date, or a start date on or before the first report's date. Otherwise
                        // they fall through to publishers. Example: a regular pioneer whose start
                        // date is after the single report's date is counted as a publisher.
                        if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || (reports.Count == 1 && reports.First().AP))
                        {
                            AP_total_count += 1;
                            AP_total_placements += personPlacements;
                            AP_total_videos += personVideoShowings;
                            AP_total_hours += personHours ?? 0;
                            AP_total_returnvisits += personReturnVisits;
                            AP_total_biblestudies += personBibleStudies;
                            AP_total_credit += personCredit;
                        }
                        else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer && (reports.Count > 1 || person.DateOfRP == null || (reports.Count > 0 && person.DateOfRP.Value.Date <= reports.First().Date.Date)))
                        {
                            RP_total_count += 1;
                            RP_total_placements += personPlacements;
                            TotalRPVideoShowings += personVideoShowings;
                            TotalRPHours += personHours ?? 0;
                            TotalRPReturnVisits += personReturnVisits;
                            BibleStudyTotal += personBibleStudies;
                            RP_total_credit += personCredit;
                        }
                        else if (person.PioneerStatus != PioneerStatusTypes.SpecialPioneer) // exclude special pioneers from the rest.
                        {
                            PUB_total_count += 1;
                            PUB_total_placements += personPlacements;
                            PUB_total_videos += personVideoShowings;
                            PUB_total_hours += personHours ?? 0;
                            PUB_total_returnvisits += personReturnVisits;
                            PUB_total_biblestudies += personBibleStudies;
                            PUB_total_credit += personCredit;
                        }
                        // Only advanced for printed persons, so rows stay contiguous even when
                        // Privilege.No persons are skipped.
                        i++;
                    }

                    //add the totals
                    table = worddocument.Sections[currentsection].Tables[2] as Table;
                    // The totals go into the template's third table (index 2) in the same section.
                    // Count values are plain integers.
                    string publisherCount = PUB_total_count.ToString();
                    string publisherPlacements = PUB_total_placements.ToString();
                    string publisherVideos = PUB_total_videos.ToString();
                    // Hour totals are rounded to one decimal. Example: 37.46 prints as 37.5.
                    string publisherHours = Math.Round(PUB_total_hours, 1).ToString();
                    string publisherReturnVisits = PUB_total_returnvisits.ToString();
                    string publisherBibleStudies = PUB_total_biblestudies.ToString();
                    string publisherCredit = PUB_total_credit.ToString();
                    string auxiliaryPioneerCount = AP_total_count.ToString();
                    string auxiliaryPioneerPlacements = AP_total_placements.ToString();
                    string auxiliaryPioneerVideos = AP_total_videos.ToString();
                    string auxiliaryPioneerHours = Math.Round(AP_total_hours, 1).ToString();
                    string auxiliaryPioneerReturnVisits = AP_total_returnvisits.ToString();
                    string auxiliaryPioneerBibleStudies = AP_total_biblestudies.ToString();
                    string auxiliaryPioneerCredit = AP_total_credit.ToString();
                    string regularPioneerCount = RP_total_count.ToString();
                    string regularPioneerPlacements = RP_total_placements.ToString();
                    string regularPioneerVideoShowings = TotalRPVideoShowings.ToString();
                    string regularPioneerHours = Math.Round(TotalRPHours, 1).ToString();
                    string regularPioneerReturnVisits = TotalRPReturnVisits.ToString();
                    string regularPioneerBibleStudies = BibleStudyTotal.ToString();
                    string regularPioneerCredit = RP_total_credit.ToString();
                    // Summary figures are the sum of the three categories, so special pioneers are
                    // excluded here as well.
                    string summaryCount = (PUB_total_count + AP_total_count + RP_total_count).ToString();
                    string summaryPlacements = (PUB_total_placements + AP_total_placements + RP_total_placements).ToString();
                    string summaryVideos = (PUB_total_videos + AP_total_videos + TotalRPVideoShowings).ToString();
                    string summaryHours = Math.Round(PUB_total_hours + AP_total_hours + TotalRPHours, 1).ToString();
                    string summaryReturnVisits = (PUB_total_returnvisits + AP_total_returnvisits + TotalRPReturnVisits).ToString();
                    string summaryBibleStudies = (PUB_total_biblestudies + AP_total_biblestudies + BibleStudyTotal).ToString();
                    string summaryCredit = (PUB_total_credit + AP_total_credit + RP_total_credit).ToString();

                    if (includeAverages)
                    {
                        // Number of months in the range, counting both ends. Example: September of
                        // one year to August of the next gives (Y+1)*12+8 − Y*12−9 + 1 = 12.
                        int months = endMonth.Date.Year * 12 + endMonth.Date.Month - startMonth.Date.Year * 12 - startMonth.Date.Month + 1;
                        // Category averages are per person per month: total ÷ (months × persons).
                        // Example: 45 placements by 3 publishers over 3 months give 5.0. The count
                        // check avoids dividing by zero for an empty category.
                        if (PUB_total_count > 0)
                        {
                            publisherPlacements += Environment.NewLine + "(" + ((float)PUB_total_placements / (months * PUB_total_count)).ToString("0.0") + ")";
                            publisherVideos += Environment.NewLine + "(" + ((float)PUB_total_videos / (months * PUB_total_count)).ToString("0.0") + ")";
                            // The double hour total is narrowed to float before dividing, matching
                            // the other averages' formatting.
                            publisherHours += Environment.NewLine + "(" + ((float)PUB_total_hours / (months * PUB_total_count)).ToString("0.0") + ")";
                            publisherReturnVisits += Environment.NewLine + "(" + ((float)PUB_total_returnvisits / (months * PUB_total_count)).ToString("0.0") + ")";
                            publisherBibleStudies += Environment.NewLine + "(" + ((float)PUB_total_biblestudies / (months * PUB_total_count)).ToString("0.0") + ")";
                            publisherCredit += Environment.NewLine + "(" + ((float)PUB_total_credit / (months * PUB_total_count)).ToString("0.0") + ")";
                        }
                        if (AP_total_count > 0)
                        {
                            auxiliaryPioneerPlacements += Environment.NewLine + "(" + ((float)AP_total_placements / (months * AP_total_count)).ToString("0.0") + ")";
                            auxiliaryPioneerVideos += Environment.NewLine + "(" + ((float)AP_total_videos / (months * AP_total_count)).ToString("0.0") + ")";
                            auxiliaryPioneerHours += Environment.NewLine + "(" + ((float)AP_total_hours / (months * AP_total_count)).ToString("0.0") + ")";
                            auxiliaryPioneerReturnVisits += Environment.NewLine + "(" + ((float)AP_total_returnvisits / (months * AP_total_count)).ToString("0.0") + ")";
                            auxiliaryPioneerBibleStudies += Environment.NewLine + "(" + ((float)AP_total_biblestudies / (months * AP_total_count)).ToString("0.0") + ")";
                            auxiliaryPioneerCredit += Environment.NewLine + "(" + ((float)AP_total_credit / (months * AP_total_count)).ToString("0.0") + ")";
                        }

                        if (RP_total_count > 0)
                        {
                            regularPioneerPlacements += Environment.NewLine + "(" + ((float)RP_total_placements / (months * RP_total_count)).ToString("0.0") + ")";
                            regularPioneerVideoShowings += Environment.NewLine + "(" + ((float)TotalRPVideoShowings / (months * RP_total_count)).ToString("0.0") + ")";
                            regularPioneerHours += Environment.NewLine + "(" + ((float)TotalRPHours / (months * RP_total_count)).ToString("0.0") + ")";
                            regularPioneerReturnVisits += Environment.NewLine + "(" + ((float)TotalRPReturnVisits / (months * RP_total_count)).ToString("0.0") + ")";
                            regularPioneerBibleStudies += Environment.NewLine + "(" + ((float)BibleStudyTotal / (months * RP_total_count)).ToString("0.0") + ")";
                            regularPioneerCredit += Environment.NewLine + "(" + ((float)RP_total_credit / (months * RP_total_count)).ToString("0.0") + ")";
                        }

                        // The summary average divides the combined total by months times all
                        // counted persons. Example: 90 hours by 6 persons over 3 months gives 5.0.
                        if (PUB_total_count + AP_total_count + RP_total_count > 0)
                        {
                            summaryPlacements += Environment.NewLine + "(" + ((float)(PUB_total_placements + AP_total_placements + RP_total_placements) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                            summaryVideos += Environment.NewLine + "(" + ((float)(PUB_total_videos + AP_total_videos + TotalRPVideoShowings) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                            summaryHours += Environment.NewLine + "(" + ((float)(PUB_total_hours + AP_total_hours + TotalRPHours) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                            summaryReturnVisits += Environment.NewLine + "(" + ((float)(PUB_total_returnvisits + AP_total_returnvisits + TotalRPReturnVisits) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                            summaryBibleStudies += Environment.NewLine + "(" + ((float)(PUB_total_biblestudies + AP_total_biblestudies + BibleStudyTotal) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                            summaryCredit += Environment.NewLine + "(" + ((float)(PUB_total_credit + AP_total_credit + RP_total_credit) / (months * (PUB_total_count + AP_total_count + RP_total_count))).ToString("0.0") + ")";
                        }
                    }

                    // Totals table layout: row 1 publishers, row 2 auxiliary pioneers, row 3
                    // regular pioneers, row 4 summary. Column 2 holds the count and columns 3 to 8
                    // hold placements, videos, hours, return visits, Bible studies and credit. The
                    // existing paragraphs' text is overwritten.
                    table.Rows[1].Cells[2].Paragraphs[0].Text = publisherCount;
                    table.Rows[1].Cells[3].Paragraphs[0].Text = publisherPlacements;
                    table.Rows[1].Cells[4].Paragraphs[0].Text = publisherVideos;
                    table.Rows[1].Cells[5].Paragraphs[0].Text = publisherHours;
                    table.Rows[1].Cells[6].Paragraphs[0].Text = publisherReturnVisits;
                    table.Rows[1].Cells[7].Paragraphs[0].Text = publisherBibleStudies;
                    table.Rows[1].Cells[8].Paragraphs[0].Text = publisherCredit;

                    table.Rows[2].Cells[2].Paragraphs[0].Text = auxiliaryPioneerCount;
                    table.Rows[2].Cells[3].Paragraphs[0].Text = auxiliaryPioneerPlacements;
                    table.Rows[2].Cells[4].Paragraphs[0].Text = auxiliaryPioneerVideos;
                    table.Rows[2].Cells[5].Paragraphs[0].Text = auxiliaryPioneerHours;
                    table.Rows[2].Cells[6].Paragraphs[0].Text = auxiliaryPioneerReturnVisits;
                    table.Rows[2].Cells[7].Paragraphs[0].Text = auxiliaryPioneerBibleStudies;
                    table.Rows[2].Cells[8].Paragraphs[0].Text = auxiliaryPioneerCredit;

                    table.Rows[3].Cells[2].Paragraphs[0].Text = regularPioneerCount;
                    table.Rows[3].Cells[3].Paragraphs[0].Text = regularPioneerPlacements;
                    table.Rows[3].Cells[4].Paragraphs[0].Text = regularPioneerVideoShowings;
                    table.Rows[3].Cells[5].Paragraphs[0].Text = regularPioneerHours;
                    table.Rows[3].Cells[6].Paragraphs[0].Text = regularPioneerReturnVisits;
                    table.Rows[3].Cells[7].Paragraphs[0].Text = regularPioneerBibleStudies;
                    table.Rows[3].Cells[8].Paragraphs[0].Text = regularPioneerCredit;

                    table.Rows[4].Cells[2].Paragraphs[0].Text = summaryCount;
                    table.Rows[4].Cells[3].Paragraphs[0].Text = summaryPlacements;
                    table.Rows[4].Cells[4].Paragraphs[0].Text = summaryVideos;
                    table.Rows[4].Cells[5].Paragraphs[0].Text = summaryHours;
                    table.Rows[4].Cells[6].Paragraphs[0].Text = summaryReturnVisits;
                    table.Rows[4].Cells[7].Paragraphs[0].Text = summaryBibleStudies;
                    table.Rows[4].Cells[8].Paragraphs[0].Text = summaryCredit;

                    // Inactive persons are taken from the full persons list rather than the
                    // selection, limited to this group's ID. Disfellowshipped persons and those
                    // with Privilege.No are left out.
                    var inactive = JWSchedulerDataObject.PersonsListHere.Where(x => !x.Disfellowshipped && x.FieldServiceGroupID == group.ID && !x.Active && x.Privilege != Privilege.No);
                    // The query is deferred, so Count(), the loop and Last() each evaluate it
                    // again over the persons list.
                    if (inactive.Count() > 0)
                    {
                        string inactiveString = "";
                        foreach (var person in inactive)
                        {
                            // Each entry shows the display name with the last service year on
                            // record in parentheses. Entries are joined by newlines with no
                            // trailing one, because the last element gets no separator. Example:
                            // "A (2022)", newline, "B (2023)".
                            inactiveString += person.DisplayName + " (" + person.LastPublisherRecordServiceYear + ")";
                            if (person != inactive.Last())
                            {
                                inactiveString += Environment.NewLine;
                            }
                        }
                        worddocument.Replace("<INACTIVE>", JWSchedulerDataObject.CongregationLanguageUI.Inactive, true, true);
                        worddocument.Replace("<INACTIVE_LIST>", inactiveString, true, true);
                    }
                    else
                    {
                        // Both placeholders are cleared when nobody is inactive, so neither a
                        // heading nor a raw placeholder is left in the section.
                        worddocument.Replace("<INACTIVE>", "", true, true);
                        worddocument.Replace("<INACTIVE_LIST>", "", true, true);
                    }

                    // In individual mode each group's document is saved and closed before the next
                    // group reloads the template.
                    if (sendIndividually)
                    {
                        if (groupOverseer != null)
                        {
                            // The path joins the attachments folder, the overseer's ID, the month
                            // range, the group name, the localized report title and the extension
                            // for the chosen format. Groups without an overseer are filled but
                            // never saved.
                            outputFile = ProgramConstants.ATTACHMENTS_FOLDER + groupOverseer.ID + "_" + monthRangeString + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.PublishersFieldServiceSummary + " " + HelperMethods.GetAttachmentExtension(fileFormat);
                            if (fileFormat == ReportFileFormats.Word)
                            {
                                worddocument.SaveToFile(outputFile, FileFormat.Docx);
                            }
                            else if (fileFormat == ReportFileFormats.PDF)
                            {
                                worddocument.SaveToFile(outputFile, FileFormat.PDF);
                            }
                            else if (fileFormat == ReportFileFormats.XPS)
                            {
                                worddocument.SaveToFile(outputFile, FileFormat.XPS);

                            }
                            else if (fileFormat == ReportFileFormats.Image)
                            {
                                // The Image format renders only the first page (page index 0) as a
                                // bitmap and stores it as PNG. Later pages of a long group are not
                                // included.
                                Image image = worddocument.SaveToImages(0, ImageType.Bitmap);
                                image.Save(outputFile, ImageFormat.Png);
                            }
                        }

                        // Runs whether or not a file was saved, so the next LoadFromFile starts
                        // from an empty document.
                        worddocument.Close();
                    }
                    // In combined mode this points the next group at the template copy about to be
                    // appended. In individual mode it is reset by the next load anyway.
                    currentsection++;
                }

                // Combined mode writes one file containing one section per printed group. If no
                // group had selected persons, the document saved is the empty one created at the
                // start.
                if (!sendIndividually)
                {
                    //save the file
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        worddocument.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        worddocument.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        worddocument.SaveToFile(outputFile, FileFormat.XPS);

                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        // As in individual mode, the Image format keeps only the first page of the
                        // combined document.
                        Image image = worddocument.SaveToImages(0, ImageType.Bitmap);
                        image.Save(outputFile, ImageFormat.Png);
                    }

                    worddocument.Close();
                }

                // On success the keys collected for every qualifying group overseer are returned.
                return (true, attachments);
            }
            catch (IOException)
            {
                // An IOException is reported to the user with the localized "file already exists,
                // please close it" message. Dispatcher.Invoke puts the modal dialog on the UI
                // thread, so this also works when SaveSchedule runs on a background thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                }));
                // Any files already written for earlier groups stay on disk, and the partial key
                // list is returned with the false flag.
                return (false, attachments);
            }
            catch (Exception ex)
            {
                // The last frame of the exception's trace is the outermost one, which is this
                // method where it was caught. The reported number is therefore a line in
                // SaveSchedule, or 0 when no debug symbols are available.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                // Unexpected errors show the method name, the line and the full exception text in
                // a large error view, again on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorLargeView customErrorView = new CustomErrorLargeView("PublishersFieldServiceSummaryPrinter SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                }));
                return (false, attachments);
            }
        }

        /// <summary>
        /// Maps the four known privileges (E, MS, Publisher, UBP) to localized abbreviations. Any
        /// other value, including Privilege.No, yields an empty string.
        /// </summary>
        private string GetPrivilegeString(Person person)
        {
            if (person.Privilege == Privilege.E)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.ElderAbbreviation;
            }
            else if (person.Privilege == Privilege.MS)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation;
            }
            else if (person.Privilege == Privilege.Publisher)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.PublisherAbbreviation;
            }
            else if (person.Privilege == Privilege.UBP)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisherAbbreviation;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Checks in order: special pioneer, then regular pioneer with more than one report, then
        /// regular pioneer with no start date or a start date on or before the first report's date,
        /// then auxiliary by status or by a single report flagged AP. The first match wins. A
        /// regular pioneer whose start date falls after the first report in range gets no regular
        /// label.
        /// </summary>
        private string GetPioneerString(Person person, List<PublisherReport> publisherReports)
        {
            if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneerAbbreviation;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer && publisherReports.Count > 1)
            {
                return JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerAbbreviation;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer && (person.DateOfRP == null || (publisherReports.Count > 0 && person.DateOfRP.Value.Date <= (publisherReports.First().Date.Date))))
            {
                return JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerAbbreviation;
            }
            else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer || (publisherReports.Count == 1 && publisherReports.First().AP))
            {
                return JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneerAbbreviation;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Inactive takes precedence over irregular, so a person who is both is labelled Inactive.
        /// Only active, regular persons get the Active label.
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
            else
            {
                return JWSchedulerDataObject.CongregationLanguageUI.Active;
            }
        }

        /// <summary>
        /// Gives the privilege abbreviation its text colour. Every privilege other than E, MS and
        /// Publisher, including unbaptised publishers, is shown in gray.
        /// </summary>
        private Color GetPrivilegeColor(Person person)
        {
            if (person.Privilege == Privilege.E)
            {
                return Color.Blue;
            }
            else if (person.Privilege == Privilege.MS)
            {
                return Color.DeepSkyBlue;
            }
            else if (person.Privilege == Privilege.Publisher)
            {
                return Color.Black;
            }
            else
            {
                return Color.Gray;
            }
        }

        /// <summary>
        /// Uses the same precedence as GetActiveString, so the colour always matches the label: red
        /// for inactive, dark orange for irregular, dark green for active.
        /// </summary>
        private Color GetActiveColor(Person person)
        {
            if (!person.Active)
            {
                return Color.Red;
            }
            else if (!person.Regular)
            {
                return Color.DarkOrange;
            }
            else
            {
                return Color.DarkGreen;
            }
        }
    }
}
