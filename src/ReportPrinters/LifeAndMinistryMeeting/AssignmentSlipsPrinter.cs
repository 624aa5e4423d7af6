/*
 * Fills a Word template with midweek meeting assignment slips for the selected weeks and saves
 * them as Word, PDF, XPS or a PNG image, either as one combined file or as one file per slip.
 * SaveSchedule picks the language group, its UI strings, culture and meetings, then works through
 * each selected week twice: first for non-student parts, then for student and assistant parts.
 * Each slip fills numbered placeholder tags and ticks boxes in nested tables through the checkbox
 * helpers, which use the shared templateDocument and tickStyle fields. Slips fill a page's slots
 * in turn, and a fresh copy of the template is appended when the slots run out. The method returns
 * whether it saved, together with a "congregationID-personID" key for each slip written.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.ViewModels;
using JW_Scheduler.Views.OtherViews;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using JW_Scheduler.Properties;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Interface;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// The fields are shared state for a single SaveSchedule run. They are reset or replaced at its
    /// start and whenever a new document is begun, so an instance should not run two saves at the
    /// same time.
    /// </summary>
    class AssignmentSlipsPrinter
    {
        /// <summary>
        /// Data source for meetings, assignments, persons, settings, events and progress reporting.
        /// It is set once in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Document currently being filled. It is replaced by a fresh load whenever a new output
        /// document starts, and the checkbox helpers write into tables found inside it.
        /// </summary>
        private Document templateDocument;
        /// <summary>
        /// Paragraph style with the Wingdings font, registered in the current document.
        /// AddAssignmentCheckBoxes and AddHallCheckBoxes apply it by name, so it must be recreated
        /// for each newly loaded document before any boxes are added.
        /// </summary>
        private ParagraphStyle tickStyle;
        /// <summary>
        /// Collects one "congregationID-personID" key for each slip written. A person with several
        /// parts appears several times, because nothing removes duplicates.
        /// </summary>
        private List<string> personsWithParts;
        /// <summary>
        /// Group whose assignments and meetings are printed. It is resolved at the start of
        /// SaveSchedule and also used for the event lookup and assignment filtering.
        /// </summary>
        OtherGroup LanguageGroup;


        public AssignmentSlipsPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }

        /// <summary>
        /// Returns (false, empty list) when no meeting falls on any given week, (false, null) after
        /// an error it has already shown to the user, and otherwise (true, keys). Callers must
        /// handle a null list. With sendIndividually, each finished page goes to its own file under
        /// the attachments folder and outputFile is overwritten with that path; otherwise
        /// everything is saved to outputFile at the end.
        /// </summary>
        public (bool saveSuccess, List<string> partsWithStudents) SaveSchedule(OtherGroup selectedLanguageGroup, List<Week> weeks, SlipOptions selectedSlipOption, bool showContactDetails, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            // Reset here so keys from an earlier run do not leak into this one's result.
            personsWithParts = new List<string>();

            // With no group selected, this falls back to the first midweek language group. The
            // code below reads its ID directly, so that list must not be empty in that case.
            LanguageGroup = selectedLanguageGroup ?? JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

            ProgramUI languageUI = JWSchedulerDataObject.CongregationLanguageUI;
            CultureInfo languageCultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;
            List<Meeting> languageMidweekMeetings = JWSchedulerDataObject.MeetingsCongregationLanguage;
            // Only positive group IDs switch to the group's own UI, culture and meeting list. Zero
            // or negative IDs keep the congregation language defaults.
            if (LanguageGroup.ID > 0)
            {
                languageUI = LanguageGroup.LanguageUI;
                languageCultureInfo = LanguageGroup.LanguageCultureInfo;
                languageMidweekMeetings = LanguageGroup.LanguageMidweekMeetings;
            }

            // Checks against all weeks passed in, not only the selected ones. An empty weeks list
            // also returns here, which keeps the progress division below away from a zero count.
            if (!languageMidweekMeetings.Any(x => weeks.Any(y => y.Date == x.Date)))
                return (false, personsWithParts);


            try
            {
                // An initial load, so templateDocument is never null later. The first slip reloads
                // it anyway, because documentIndex starts at 0.
                templateDocument = new Document();
                templateDocument.LoadFromFile(templateFilePath);

                // The pattern is non-greedy, so it removes each "<...>" tag on its own rather than
                // everything between the first "<" and the last ">". It clears placeholders left
                // unused once a page is finished.
                Regex regex = new Regex("<.*?>");

                // A template whose path contains "_1" holds one slip per section and uses
                // top-level tables. Any other template is read as a 2x2 grid of four slips per
                // section.
                bool oneSlipPerPage = false;
                if (templateFilePath.Contains("_1")) oneSlipPerPage = true;

                // documentIndex counts the slips written in this run. documentPartCounter is the
                // index of the section being filled. partCounter is the slot (1-4) whose numbered
                // tags and tables the next slip uses.
                int documentIndex = 0;
                int documentPartCounter = 0;
                int partCounter = 1;

                JWSchedulerDataObject.CurrentProgress = 0;
                // The step divides 100 by the number of all weeks passed in, and each selected
                // week adds one step. For example, 4 weeks give 25 per selected week.
                double progressIncrement = 100d / weeks.Count();


                foreach (Week week in weeks.Where(x => x.IsSelected).ToList())
                {

                    JWSchedulerDataObject.CurrentProgress += progressIncrement;

                    // Dates are compared without their time part, so a week matches a meeting on
                    // the same calendar day.
                    Meeting meeting = languageMidweekMeetings.FirstOrDefault(x => x.Date.Date == week.Date.Date);

                    if (meeting != null)
                    {
                        // This is the congregation's default meeting time for the week. An event
                        // for the week, or the group's own schedule, can override it just below.
                        DateTime date = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(meeting.Date, JWSchedulerDataObject);
                        CongregationEvent congregationEvent = JWSchedulerDataObject.GetEventThisMidweek(meeting.Date, LanguageGroup.ID);
                        if (congregationEvent != null)
                        {
                            // A cancelled program places the slip date one day after the meeting's
                            // stored date. A day change uses the event's start date, but only when
                            // it has one.
                            if (congregationEvent.Type == EventTypes.ProgramCancelled)
                            {
                                date = meeting.Date.AddDays(1);
                            }
                            else if (congregationEvent.Type == EventTypes.MeetingDayChange)
                            {
                                if (congregationEvent.StartDate != null) date = congregationEvent.StartDate.GetValueOrDefault();
                            }
                        }
                        else
                        {
                            // Without an event, every group except ID -2 takes its own meeting day
                            // and time.
                            if (LanguageGroup.ID != -2) date = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(meeting.Date, LanguageGroup);
                        }


                        // Non-student slips are made for the NonStudent and All options. Student
                        // slips follow in the block after this one.
                        if (selectedSlipOption is SlipOptions.NonStudent or SlipOptions.All)
                        {

                            // Only assigned parts (PersonID > 0) of this week and group, and only
                            // the listed non-student part types, get a slip.
                            foreach (CLMAssignment cLMAssignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == week.Date.Date && x.PersonID > 0 && x.LanguageGroupID == LanguageGroup.ID &&
                                      (x.PartType == PartTypes.ChairmanCLM ||
                                       x.PartType == PartTypes.OpeningPrayer ||
                                       x.PartType == PartTypes.ClosingPrayer ||
                                       x.PartType == PartTypes.TreasuresTalk ||
                                       x.PartType == PartTypes.Gems ||
                                       x.PartType == PartTypes.Living1 ||
                                       x.PartType == PartTypes.Living2 ||
                                       x.PartType == PartTypes.CBS ||
                                       x.PartType == PartTypes.CBSReader)
                                       ))
                            {
                                Person person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignment.PersonID);
                                if (person != null)
                                {
                                    // The key is added before any document work. If a later step
                                    // throws, the catch returns null instead of this list.
                                    personsWithParts.Add(JWSchedulerDataObject.Congregation.ID + "-" + person.PersonID.ToString());

                                    // A new document is started for every slip when sending
                                    // individually, and for the first slip otherwise. This resets
                                    // the slot and section counters and rebuilds tickStyle for
                                    // that document. In combined mode a further template copy is
                                    // appended when the one-per-page template is used, or after
                                    // every fourth slip. For example, slips 0-3 fill slots 1-4 of
                                    // section 0, and slip 4 (4 % 4 == 0) appends a copy and
                                    // restarts at slot 1 of section 1.
                                    if (sendIndividually || documentIndex == 0)
                                    {
                                        templateDocument = new Document();
                                        templateDocument.LoadFromFile(templateFilePath);

                                        tickStyle = new ParagraphStyle(templateDocument);
                                        tickStyle.Name = "tickStyle";
                                        tickStyle.CharacterFormat.FontName = "Wingdings";
                                        tickStyle.CharacterFormat.FontSize = 10;
                                        templateDocument.Styles.Add(tickStyle);

                                        ReplaceLabelText(templateDocument, languageUI);
                                        partCounter = 1;
                                        documentPartCounter = 0;
                                    }
                                    else if (oneSlipPerPage || documentIndex % 4 == 0)
                                    {
                                        // The appended copy brings fresh label tags, so
                                        // ReplaceLabelText must run again. Its slot tags are
                                        // numbered 1-4 again, which is why partCounter restarts.
                                        templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                                        ReplaceLabelText(templateDocument, languageUI);
                                        partCounter = 1;
                                    }


                                    // The replacements are case-sensitive and whole-word, and they
                                    // target only this slot's numbered tags. Earlier slots already
                                    // had their tags replaced, so the first remaining match is
                                    // this slip's.
                                    templateDocument.Replace("<NAME_TEXT" + partCounter + ">", person.DisplayName, true, true);
                                    templateDocument.Replace("<DATE_TEXT" + partCounter + ">", date.ToString(JWSchedulerDataObject.Settings.DateFormat, languageCultureInfo), true, true);
                                    // The part name is followed by its theme in parentheses when
                                    // the theme is not blank, e.g. "Talk (Theme)".
                                    string additionalPartText = JWSchedulerDataObject.GetCLMPartName(cLMAssignment);
                                    if (!string.IsNullOrWhiteSpace(JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment))) additionalPartText += " (" + JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment) + ")";
                                    templateDocument.Replace("<ADDITIONAL_TEXT" + partCounter + ">", additionalPartText, true, true);



                                    // With one slip per page, the assignment and hall tables are
                                    // the section's third and fourth tables. In the grid layout,
                                    // Tables[0] is a 2x2 grid and the slot selects its cell: 1
                                    // gives (0,0), 2 gives (0,1), 3 gives (1,0) and 4 gives (1,1).
                                    // The cell is then searched for its own third and fourth
                                    // tables. A template with a different table order breaks these
                                    // indexes.
                                    ITable table;
                                    if (oneSlipPerPage) table = templateDocument.Sections[documentPartCounter].Tables[2];
                                    else if (partCounter == 1) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[0]).Tables[2];
                                    else if (partCounter == 2) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[1]).Tables[2];
                                    else if (partCounter == 3) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[0]).Tables[2];
                                    else table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[1]).Tables[2];
                                    AddAssignmentCheckBoxes(table, cLMAssignment);

                                    // The same slot-to-cell mapping, now picking the fourth table,
                                    // which holds the hall or classroom boxes.
                                    if (oneSlipPerPage) table = templateDocument.Sections[documentPartCounter].Tables[3];
                                    else if (partCounter == 1) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[0]).Tables[3];
                                    else if (partCounter == 2) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[1]).Tables[3];
                                    else if (partCounter == 3) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[0]).Tables[3];
                                    else table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[1]).Tables[3];
                                    AddHallCheckBoxes(table, cLMAssignment.School);


                                    // The page is finished once its fourth slot is filled, or
                                    // after every slip in one-per-page mode. At that point all
                                    // leftover tags in the whole document are stripped, which only
                                    // affects this page because earlier pages were already
                                    // cleared.
                                    if (partCounter == 4 || oneSlipPerPage)
                                    {
                                        templateDocument.Replace(regex, "");
                                        if (sendIndividually)
                                        {                                         
                                            // The attachment name combines the person's ID,
                                            // display name, the localized "Assignment" word, the
                                            // running slip index and the extension for the format.
                                            // The index keeps several slips for the same person
                                            // from colliding.
                                            string attachmentName = HelperMethods.CleanFileName(person.ID + "_" +person.DisplayName + " " + languageUI.Assignment + " " + documentIndex.ToString() + HelperMethods.GetAttachmentExtension(fileFormat));
                                            outputFile = ProgramConstants.ATTACHMENTS_FOLDER + attachmentName;
                                            if (fileFormat == ReportFileFormats.Word) templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                                            else if (fileFormat == ReportFileFormats.PDF) templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                                            else if (fileFormat == ReportFileFormats.XPS) templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                                            else if (fileFormat == ReportFileFormats.Image) templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                                            templateDocument.Close();
                                        }
                                        // Moves to the next section, which the next appended
                                        // template copy will occupy.
                                        documentPartCounter++;
                                    }
                                    // These advance after every slip, including individual ones.
                                    // With sendIndividually the next slip resets partCounter to 1
                                    // anyway.
                                    partCounter++;
                                    documentIndex++;
                                }
                            }



                        }

                        // Student slips are made for every option except NonStudent.
                        if (selectedSlipOption != SlipOptions.NonStudent)
                        {

                            List<CLMAssignment> filteredAssignments;
                            // Assistant parts are included only when assistants also get slips.
                            // The other branch keeps only the students' own parts.
                            if (selectedSlipOption is SlipOptions.StudentAndAssistant or SlipOptions.All)
                            {
                                filteredAssignments = JWSchedulerDataObject.CLMAssignments.Where(x =>
                                    x.Date.Date == week.Date.Date && x.PersonID > 0 && x.LanguageGroupID == LanguageGroup.ID &&
                                    (x.PartType == PartTypes.BibleReading ||
                                     x.PartType == PartTypes.Apply1 ||
                                     x.PartType == PartTypes.Apply2 ||
                                     x.PartType == PartTypes.Apply3 ||
                                     x.PartType == PartTypes.Apply4 ||
                                     x.PartType == PartTypes.Apply1Assistant ||
                                     x.PartType == PartTypes.Apply2Assistant ||
                                     x.PartType == PartTypes.Apply3Assistant ||
                                     x.PartType == PartTypes.Apply4Assistant)
                                ).ToList();
                            }
                            else
                            {
                                filteredAssignments = JWSchedulerDataObject.CLMAssignments.Where(x =>
                                    x.Date.Date == week.Date.Date && x.PersonID > 0 && x.LanguageGroupID == LanguageGroup.ID &&
                                    (x.PartType == PartTypes.BibleReading ||
                                     x.PartType == PartTypes.Apply1 ||
                                     x.PartType == PartTypes.Apply2 ||
                                     x.PartType == PartTypes.Apply3 ||
                                     x.PartType == PartTypes.Apply4)
                                ).ToList();
                            }

                            // Video parts are skipped, so they never get a slip.
                            foreach (CLMAssignment cLMAssignment in filteredAssignments.Where(x => x.SchoolPartType != SchoolPartTypes.Video))
                            {
                                Person person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == cLMAssignment.PersonID);
                                if (person != null)
                                {
                                    personsWithParts.Add(JWSchedulerDataObject.Congregation.ID + "-" + person.PersonID.ToString());
                                    // Maps each apply part to its partner: a student part to its
                                    // assistant part and the reverse. Bible reading has no
                                    // partner, so it stays Unknown and normally finds no partner
                                    // assignment.
                                    PartTypes assistantPartType = PartTypes.Unknown;
                                    if (cLMAssignment.PartType is PartTypes.Apply1) assistantPartType = PartTypes.Apply1Assistant;
                                    else if (cLMAssignment.PartType is PartTypes.Apply2) assistantPartType = PartTypes.Apply2Assistant;
                                    else if (cLMAssignment.PartType is PartTypes.Apply3) assistantPartType = PartTypes.Apply3Assistant;
                                    else if (cLMAssignment.PartType is PartTypes.Apply4) assistantPartType = PartTypes.Apply4Assistant;
                                    else if (cLMAssignment.PartType is PartTypes.Apply1Assistant) assistantPartType = PartTypes.Apply1;
                                    else if (cLMAssignment.PartType is PartTypes.Apply2Assistant) assistantPartType = PartTypes.Apply2;
                                    else if (cLMAssignment.PartType is PartTypes.Apply3Assistant) assistantPartType = PartTypes.Apply3;
                                    else if (cLMAssignment.PartType is PartTypes.Apply4Assistant) assistantPartType = PartTypes.Apply4;

                                    Person assistant = null;
                                    // The partner must share the date, school (hall) and language
                                    // group. For an assistant's slip, "assistant" here is actually
                                    // the student being helped.
                                    CLMAssignment assistantAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == cLMAssignment.Date.Date && x.PartType == assistantPartType && x.School == cLMAssignment.School && x.LanguageGroupID == cLMAssignment.LanguageGroupID);
                                    if (assistantAssignment != null)
                                    {
                                        assistant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == assistantAssignment.PersonID);
                                    }
                                    // Same document and slot handling as for the non-student slips
                                    // above. It uses the same counters, so student slips continue
                                    // filling the page that non-student slips started.
                                    if (sendIndividually || documentIndex == 0)
                                    {
                                        templateDocument = new Document();
                                        templateDocument.LoadFromFile(templateFilePath);

                                        tickStyle = new ParagraphStyle(templateDocument);
                                        tickStyle.Name = "tickStyle";
                                        tickStyle.CharacterFormat.FontName = "Wingdings";
                                        tickStyle.CharacterFormat.FontSize = 10;
                                        templateDocument.Styles.Add(tickStyle);

                                        ReplaceLabelText(templateDocument, languageUI);
                                        partCounter = 1;
                                        documentPartCounter = 0;
                                    }
                                    else if (oneSlipPerPage || documentIndex % 4 == 0)
                                    {
                                        templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                                        ReplaceLabelText(templateDocument, languageUI);
                                        partCounter = 1;
                                    }


                                    templateDocument.Replace("<DATE_TEXT" + partCounter + ">", date.ToString(JWSchedulerDataObject.Settings.DateFormat, languageCultureInfo), true, true);
                                    string additionalPartText = "";
                                    // Assistant slips also fill the OTHER_TEXT tag with the
                                    // localized assistant label, and all branches place the part
                                    // theme in ADDITIONAL_TEXT.
                                    if (cLMAssignment.SchoolPartType == SchoolPartTypes.Assistant)
                                    {
                                        additionalPartText = JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment);
                                        templateDocument.Replace("<OTHER_TEXT" + partCounter + ">", languageUI.AssistantCLM, true, true);
                                    }
                                    else if (cLMAssignment.PartType == PartTypes.AuxiliaryCounselor)
                                    {
                                        additionalPartText = "(" + JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment) + ")";
                                    }
                                    else if (cLMAssignment.SchoolPartType == SchoolPartTypes.ApplyTalk)
                                    {
                                        additionalPartText = JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment);
                                    }
                                    else
                                    {
                                        additionalPartText = JWSchedulerDataObject.GetCLMPartTheme(cLMAssignment);
                                    }
                                    templateDocument.Replace("<ADDITIONAL_TEXT" + partCounter + ">", additionalPartText, true, true);


                                    // Same slot-to-table lookup as the non-student branch:
                                    // one-per-page uses section tables directly, and otherwise the
                                    // slot selects the grid cell.
                                    ITable table;
                                    if (oneSlipPerPage) table = templateDocument.Sections[documentPartCounter].Tables[2];
                                    else if (partCounter == 1) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[0]).Tables[2];
                                    else if (partCounter == 2) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[1]).Tables[2];
                                    else if (partCounter == 3) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[0]).Tables[2];
                                    else table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[1]).Tables[2];
                                    AddAssignmentCheckBoxes(table, cLMAssignment);

                                    if (oneSlipPerPage) table = templateDocument.Sections[documentPartCounter].Tables[3];
                                    else if (partCounter == 1) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[0]).Tables[3];
                                    else if (partCounter == 2) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[0].Cells[1]).Tables[3];
                                    else if (partCounter == 3) table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[0]).Tables[3];
                                    else table = ((Body)templateDocument.Sections[documentPartCounter].Tables[0].Rows[1].Cells[1]).Tables[3];
                                    AddHallCheckBoxes(table, cLMAssignment.School);

                                    // The slip owner's name gets "  *" only when assistants also
                                    // receive slips, so readers can tell whose slip it is. The
                                    // partner's contact details are added only on request. For
                                    // example, a partner with home phone and email but no cell
                                    // becomes "Name (home email)", because the cell number wins
                                    // over the home number when both are set.
                                    if (cLMAssignment.SchoolPartType == SchoolPartTypes.IC
                                        || cLMAssignment.SchoolPartType == SchoolPartTypes.RV1
                                        || cLMAssignment.SchoolPartType == SchoolPartTypes.RV2
                                        || cLMAssignment.SchoolPartType == SchoolPartTypes.RV3
                                        || cLMAssignment.SchoolPartType == SchoolPartTypes.BS)
                                    {
                                        string name = person.DisplayName;
                                        if (selectedSlipOption is SlipOptions.StudentAndAssistant or SlipOptions.All)
                                        {
                                            name = name + "  *";
                                        }
                                        templateDocument.Replace("<NAME_TEXT" + partCounter + ">", name, true, true);

                                        if (assistant != null)
                                        {
                                            string assistantName = assistant.DisplayName;
                                            if (showContactDetails)
                                            {
                                                if (!string.IsNullOrWhiteSpace(assistant.PhoneCell)) assistantName = assistantName + " (" + assistant.PhoneCell;
                                                else if (!string.IsNullOrWhiteSpace(assistant.PhoneHome)) assistantName = assistantName + " (" + assistant.PhoneHome;
                                                if (!string.IsNullOrWhiteSpace(assistant.Email)) assistantName = assistantName + " " + assistant.Email;
                                                assistantName = assistantName + ")";
                                            }
                                            templateDocument.Replace("<ASSISTANT_TEXT" + partCounter + ">", assistantName, true, true);
                                        }
                                    }
                                    else if (cLMAssignment.SchoolPartType == SchoolPartTypes.Assistant)
                                    {
                                        // On an assistant's slip, the name line shows the student
                                        // being helped (with contact details if requested). The
                                        // assistant's own name, marked with "  *", goes on the
                                        // assistant line. With no partner found, NAME_TEXT stays a
                                        // tag until the page is stripped.
                                        if (assistant != null)
                                        {
                                            string assistantName = assistant.DisplayName;
                                            if (showContactDetails)
                                            {
                                                if (!string.IsNullOrWhiteSpace(assistant.PhoneCell)) assistantName = assistantName + " (" + assistant.PhoneCell;
                                                else if (!string.IsNullOrWhiteSpace(assistant.PhoneHome)) assistantName = assistantName + " (" + assistant.PhoneHome;
                                                if (!string.IsNullOrWhiteSpace(assistant.Email)) assistantName = assistantName + " " + assistant.Email;
                                                assistantName = assistantName + ")";
                                            }
                                            templateDocument.Replace("<NAME_TEXT" + partCounter + ">", assistantName, true, true);
                                        }

                                        string name = person.DisplayName + "  *";
                                        templateDocument.Replace("<ASSISTANT_TEXT" + partCounter + ">", name, true, true);
                                    }
                                    else if (cLMAssignment.SchoolPartType == SchoolPartTypes.BR
                                        || cLMAssignment.SchoolPartType == SchoolPartTypes.StudentTalk)
                                    {
                                        // Bible reading and student talk slips show only the
                                        // student's name, and their ASSISTANT_TEXT tag is left to
                                        // be stripped.
                                        string studentName = person.DisplayName;
                                        templateDocument.Replace("<NAME_TEXT" + partCounter + ">", studentName, true, true);
                                        
                                    }
                                    else
                                    {
                                        templateDocument.Replace("<NAME_TEXT" + partCounter + ">", person.DisplayName, true, true);
                                    }



                                    // Same page-completion step as the non-student branch. Here
                                    // the attachment name also includes the assignment date as
                                    // yyyyMMdd.
                                    if (partCounter == 4 || oneSlipPerPage)
                                    {
                                        templateDocument.Replace(regex, "");
                                        if (sendIndividually)
                                        {
                                            string attachmentName = HelperMethods.CleanFileName(person.ID + "_" + cLMAssignment.Date.ToString("yyyyMMdd") + "_" + person.DisplayName + " " + languageUI.Assignment + " " + documentIndex.ToString() + HelperMethods.GetAttachmentExtension(fileFormat));
                                            outputFile = ProgramConstants.ATTACHMENTS_FOLDER + attachmentName;
                                            if (fileFormat == ReportFileFormats.Word) templateDocument.SaveToFile(outputFile, FileFormat.Docx);                                           
                                            else if (fileFormat == ReportFileFormats.PDF) templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                                            else if (fileFormat == ReportFileFormats.XPS) templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                                            else if (fileFormat == ReportFileFormats.Image) templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                                            templateDocument.Close();
                                        }
                                        documentPartCounter++;
                                    }
                                    partCounter++;
                                    documentIndex++;
                                    
                                    
                                }
                            }

                        }


                    }
                }
                // Clears the tags of any empty slots on the last, partly filled grid page. In
                // one-per-page mode every page was already cleared when it was completed.
                if (templateDocument != null && !oneSlipPerPage) templateDocument.Replace(regex, "");



                // In combined mode the whole document goes to outputFile once. For the Image
                // format only the first page is rendered and saved as PNG.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word) templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                    else if (fileFormat == ReportFileFormats.PDF) templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                    else if (fileFormat == ReportFileFormats.XPS) templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                    else if (fileFormat == ReportFileFormats.Image) templateDocument.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
                }

                return (true, personsWithParts);

            }
            catch (IOException)
            {
                // An IOException, such as the output file being open elsewhere, shows a dialog
                // through the UI dispatcher so it works when this runs off the UI thread. The
                // result then carries a null list.
                Application.Current.Dispatcher.Invoke(() => { new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return (false,null);
            }
            catch (Exception ex)
            {
                // Takes the last frame of the exception's trace, which is the frame in this
                // method, so the reported line points into SaveSchedule. The line is 0 when no
                // symbol file is available.
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() => { new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog(); });
                return (false, null);
            }

        }





        /// <summary>
        /// Replaces the fixed label tags of the template with the language's UI strings. It must
        /// run on each freshly loaded or appended template copy, because each copy brings its own
        /// tags. The heading joins its two lines with a newline. "&lt;S-89&gt;" and
        /// "&lt;FORM_DATE&gt;" are filled with fixed text rather than localized strings.
        /// </summary>
        private void ReplaceLabelText(Document templateDocument, ProgramUI languageUI)
        {
            templateDocument.Replace("<S-89_OUR_CHRISTIAN_LIFE_AND_MINISTRY_MEETING_ASSIGNMENT>", languageUI.S89HeadingLine1 + Environment.NewLine + languageUI.S89HeadingLine2, true, true);
            templateDocument.Replace("<NAME>", languageUI.Name, true, true);
            templateDocument.Replace("<ASSISTANT>", languageUI.AssistantCLM, true, true);
            templateDocument.Replace("<DATE>", languageUI.Date, true, true);
            templateDocument.Replace("<ASSIGNMENT>", languageUI.Assignment, true, true);
            templateDocument.Replace("<BIBLE_READING>", languageUI.BibleReading, true, true);
            templateDocument.Replace("<INITIAL_CALL>", languageUI.InitialCall, true, true);
            templateDocument.Replace("<RETURN_VISIT>", languageUI.ReturnVisit, true, true);
            templateDocument.Replace("<BIBLE_STUDY>", languageUI.BibleStudy, true, true);            
            templateDocument.Replace("<TALK>", languageUI.Talk, true, true);
            templateDocument.Replace("<OTHER>", languageUI.Other, true, true);            
            templateDocument.Replace("<TO_BE_GIVEN_IN>", languageUI.ToBeGivenIn, true, true); 
            templateDocument.Replace("<MAIN_HALL>", languageUI.MainHall, true, true);
            templateDocument.Replace("<AUXILIARY_CLASSROOM_1>", languageUI.AuxiliaryClassroom1, true, true);
            templateDocument.Replace("<AUXILIARY_CLASSROOM_2>", languageUI.AuxiliaryClassroom2, true, true);
            templateDocument.Replace("<S-89_NOTE_TO_STUDENT>", languageUI.S89NoteToStudent, true, true);
            templateDocument.Replace("<S-89_NOTE_TO_STUDENT_TEXT>", languageUI.S89NoteToStudentText, true, true);
            templateDocument.Replace("<S-89>", "S-89", true, true);
            templateDocument.Replace("<FORM_DATE>", "11/20", true, true); 
        }

        /// <summary>
        /// Ticks one of six boxes in a 3-row table. Indexes 0-2 are rows 0-2 of column 0, and
        /// indexes 3-5 are rows 0-2 of column 2. For example, BS maps to 3 and so ticks column 2,
        /// row 0. Each cell's first paragraph gets 'þ' if it is the chosen box and '¨' otherwise,
        /// styled with tickStyle.
        /// </summary>
        void AddAssignmentCheckBoxes(ITable table, CLMAssignment cLMAssignment )
        {
            string checkboxText;
            for (int i = 0; i <= 2; i++)
            {
                if (i == PartTypetoCheckBox(cLMAssignment.SchoolPartType)) checkboxText = 'þ'.ToString();
                else checkboxText = '¨'.ToString();
                
                ((Body)table[i, 0]).Paragraphs[0].AppendText(checkboxText);
                ((Body)table[i, 0]).Paragraphs[0].ApplyStyle(tickStyle.Name);
            }
            // Column 2 holds indexes 3-5, so i + 3 is compared with the mapped index.
            for (int i = 0; i <= 2; i++)
            {
                if (i + 3 == PartTypetoCheckBox(cLMAssignment.SchoolPartType)) checkboxText = 'þ'.ToString();
                else checkboxText = '¨'.ToString();

                ((Body)table[i, 2]).Paragraphs[0].AppendText(checkboxText);
                ((Body)table[i, 2]).Paragraphs[0].ApplyStyle(tickStyle.Name);
            }
        }

        /// <summary>
        /// Ticks the row for school number 1-3: number 1 ticks row 0 and number 3 ticks row 2. Any
        /// other number leaves all three boxes unticked. It appends to each cell's first paragraph
        /// and relies on tickStyle existing in the current document.
        /// </summary>
        void AddHallCheckBoxes(ITable table, int schoolNumber)
        {
            {
                {
                    for (int i = 0; i <= 2; i++)
                    {                        
                        string checkboxText;
                        if (i + 1 == schoolNumber)  checkboxText = 'þ'.ToString() ;
                        else checkboxText = '¨'.ToString();
                        
                        ((Body)table[i, 0]).Paragraphs[0].AppendText(checkboxText);
                        ((Body)table[i, 0]).Paragraphs[0].ApplyStyle(tickStyle.Name);
                    }
                }
            }
        }


        /// <summary>
        /// Maps a school part type to a box index for AddAssignmentCheckBoxes. All three return
        /// visit types share index 2. Assistant and any unlisted type, including those on
        /// non-student parts, fall to 5, the last box in column 2.
        /// </summary>
        int PartTypetoCheckBox(SchoolPartTypes partType)
        {
            if (partType ==  SchoolPartTypes.BR) return 0;
            else if (partType ==  SchoolPartTypes.IC) return 1;
            else if (partType ==  SchoolPartTypes.RV1) return 2;
            else if (partType == SchoolPartTypes.RV2) return 2;
            else if (partType == SchoolPartTypes.RV3) return 2;
            else if (partType ==  SchoolPartTypes.BS) return 3;
            else if (partType ==  SchoolPartTypes.StudentTalk) return 4;
            else if (partType ==  SchoolPartTypes.Assistant) return 5;
            else return 5;
        }
    }
}
