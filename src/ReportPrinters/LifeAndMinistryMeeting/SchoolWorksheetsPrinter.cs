/*
 * Fills a Word template with Spire.Doc to produce midweek-meeting school worksheets, one per
 * school per selected week, and saves them either as one combined document or as one file per
 * counselor. SaveSchedule picks the texts, culture, meetings and study numbers of the chosen
 * language group or of the congregation. For each usable week it loads or appends the template,
 * removes tables for parts that are not school parts, replaces tokens with themes, study points,
 * start times and assigned names, then strips any tokens left over. GetPersonName,
 * GetSchoolPartType and GetNumberOfSchools read the shared CLMAssignments list and depend on the
 * LanguageGroup field, so SaveSchedule sets that field first. Errors are shown in dialogs on the
 * UI dispatcher.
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
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FileFormat = Spire.Doc.FileFormat;

namespace JW_Scheduler.ReportPrinters.LifeAndMinistryMeeting
{
    /// <summary>
    /// Each SaveSchedule call resets or overwrites the fields below, so an instance holds the state
    /// of one run at a time.
    /// </summary>
    class SchoolWorksheetsPrinter
    {
        #region Fields

        /// <summary>
        /// Source of language texts, meetings, assignments, persons, settings and the shared
        /// CurrentProgress value.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// The document being built. In combined mode it gathers one section per school per week
        /// across the whole run. In individual mode it is reloaded for every school and closed
        /// after that school's worksheet.
        /// </summary>
        private Document templateDocument;
        /// <summary>
        /// Keys of the form "congregationID-personID" for each counselor found, e.g. congregation
        /// 12 and person 305 give "12-305". One entry is added per worksheet, so a person
        /// counseling in several weeks appears several times.
        /// </summary>
        private List<string> personsWithPart;
        /// <summary>
        /// Group whose ID filters the assignment lookups in the helper methods. It must be set
        /// before they run.
        /// </summary>
        private OtherGroup LanguageGroup;

        #endregion

        #region Constructors

        public SchoolWorksheetsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only weeks with IsSelected set are printed. With sendIndividually, outputFile is
        /// replaced by a generated path for each counselor. Returns false with the collected keys
        /// when no meeting matches any week or when an exception is caught. Otherwise it returns
        /// true.
        /// </summary>
        public (bool, List<string>) SaveSchedule(OtherGroup selectedLanguageGroup, List<Week> weeks, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            personsWithPart = new List<string>();

            // A null selection falls back to the first midweek language group.
            LanguageGroup = selectedLanguageGroup ?? JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

            var languageUI = JWSchedulerDataObject.CongregationLanguageUI;
            var cultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;
            var meetings = JWSchedulerDataObject.MeetingsCongregationLanguage;
            var studyNumbers = JWSchedulerDataObject.CongregationLanguageStudyNumbers;
            // A group ID above 0 switches the texts, culture, meetings and study numbers to the
            // group's language. Otherwise the congregation language is used. These values are read
            // from LanguageGroup, so a null selection uses the fallback group's values.
            if (LanguageGroup.ID > 0)
            {
                languageUI = LanguageGroup.LanguageUI;
                cultureInfo = LanguageGroup.LanguageCultureInfo;
                meetings = LanguageGroup.LanguageMidweekMeetings;
                studyNumbers = LanguageGroup.LanguageStudyNumbers;
            }

            // The progress step is based on all weeks, but only selected weeks add to it. For
            // example, with 4 weeks of which 2 are selected, each adds 25 and progress ends at 50.
            // With zero weeks the step is infinity, but the check below returns false before it is
            // used.
            JWSchedulerDataObject.CurrentProgress = 0;

            var progressToAdd = (double)100 / weeks.Count();

            // The check looks at all weeks, selected or not. If no meeting date matches, nothing
            // is loaded or saved.
            if (!meetings.Any(x => weeks.Any(y => y.Date == x.Date)))
            {
                return (false, personsWithPart);
            }

            try
            {
                // Counts the sections already in the combined document. 0 means no document has
                // been started yet. It stays 0 in individual mode, so every school loads a fresh
                // template there.
                int m = 0;
                foreach (var week in weeks.Where(x => x.IsSelected).ToList())
                {
                    JWSchedulerDataObject.CurrentProgress += progressToAdd;

                    var meeting = meetings.FirstOrDefault(x => x.Date == week.Date);
                    if (meeting != null)
                    {
                        var eventThisMidweek = JWSchedulerDataObject.GetEventThisMidweek(meeting.Date, LanguageGroup.ID);
                        // Weeks with an assembly, the Memorial or no meeting get no worksheet. Any
                        // other event, or no event at all, goes on.
                        if (eventThisMidweek == null || (eventThisMidweek.Type != EventTypes.Assembly && eventThisMidweek.Type != EventTypes.Memorial && eventThisMidweek.Type != EventTypes.NoMeeting))
                        {
                            // Date shown on the worksheet. The congregation's weekday is the
                            // default. A circuit overseer visit moves it to the day after
                            // meeting.Date. A meeting-day change uses its StartDate when one is
                            // set. With no event, any group ID other than -2 uses the group's
                            // weekday instead.
                            var mondayNormalDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(meeting.Date, JWSchedulerDataObject);

                            if (eventThisMidweek != null)
                            {
                                if (eventThisMidweek.Type == EventTypes.CircuitOverseerVisit)
                                {
                                    mondayNormalDate = meeting.Date.AddDays(1);
                                }
                                else if (eventThisMidweek.Type == EventTypes.MeetingDayChange)
                                {
                                    if (eventThisMidweek.StartDate.HasValue)
                                    {
                                        mondayNormalDate = eventThisMidweek.StartDate.Value;
                                    }
                                }
                            }
                            else if (LanguageGroup.ID != -2)
                            {
                                mondayNormalDate = HelperMethods.MondayDateToGroupMidweekMeetingDateTime(meeting.Date, LanguageGroup);
                            }

                            Section section;

                            // The limit is evaluated again on every pass. Each school gets its own
                            // worksheet and section.
                            for (int school = 1; school <= GetNumberOfSchools(meeting.Date); school++)
                            {
                                // The first worksheet of a combined run, or every worksheet in
                                // individual mode, starts from a freshly loaded template.
                                if (m == 0 || sendIndividually)
                                {
                                    templateDocument = new Document();
                                    templateDocument.LoadFromFile(templateFilePath);
                                    section = templateDocument.Sections[0];
                                }
                                else
                                {
                                    // Appends the template's content to the combined document.
                                    // Indexing the new section by m assumes each append adds
                                    // exactly one section. Earlier sections already had their
                                    // tokens replaced and stripped, so the document-wide Replace
                                    // calls below only affect this newest section.
                                    templateDocument.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                                    section = templateDocument.Sections[m];
                                }

                                // Table 5 is removed before table 4, so index 4 still points at
                                // the intended table. The other order would shift the tables and
                                // remove the wrong one. The template section must hold at least
                                // six tables.
                                if (meeting.Apply4Type == SchoolPartTypes.NonSchool)
                                {
                                    section.Tables.RemoveAt(5);
                                }

                                if (meeting.Apply3Type == SchoolPartTypes.NonSchool)
                                {
                                    section.Tables.RemoveAt(4);
                                }

                                templateDocument.Replace("<REPORT_NAME>", languageUI.SchoolWorksheets, true, true);

                                // A positive group ID prints the group's name in place of the
                                // congregation name, matching the language switch above.
                                if (LanguageGroup.ID > 0)
                                {
                                    templateDocument.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
                                }
                                else
                                {
                                    templateDocument.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                                }

                                templateDocument.Replace("<DATE>", mondayNormalDate.ToString(JWSchedulerDataObject.Settings.DateFormat, cultureInfo), true, true);

                                templateDocument.Replace("<SCHOOL_LABEL>", languageUI.School, true, true);
                                // The printed stamp uses the current time and the settings' short
                                // date format, without the language culture chosen above.
                                templateDocument.Replace("<PRINTED_DATE>", languageUI.PrintedBy + " PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), true, true);
                                templateDocument.Replace("<COUNSELOR>", languageUI.Counselor, true, true);
                                templateDocument.Replace("<READING>", languageUI.BibleReading, true, true);
                                templateDocument.Replace("<TIMING>", languageUI.Timing, true, true);

                                templateDocument.Replace("<READING_THEME>", meeting.BibleReadingTheme, true, true);
                                templateDocument.Replace("<AP1_THEME>", meeting.Apply1Theme, true, true);
                                templateDocument.Replace("<AP2_THEME>", meeting.Apply2Theme, true, true);
                                templateDocument.Replace("<AP3_THEME>", meeting.Apply3Theme, true, true);
                                templateDocument.Replace("<AP4_THEME>", meeting.Apply4Theme, true, true);

                                // Study numbers are 1-based indexes into studyNumbers, and 0 means
                                // none. For example, study 7 reads studyNumbers[6]. When the
                                // number is 0 the counsel token is left and later removed by the
                                // regex.
                                var bibleReading = meeting.BibleReadingStudyNumber;
                                var apply1 = meeting.Apply1StudyNumber;
                                var apply2 = meeting.Apply2StudyNumber;
                                var apply3 = meeting.Apply3StudyNumber;
                                var apply4 = meeting.Apply4StudyNumber;

                                if (bibleReading != 0)
                                {
                                    templateDocument.Replace("<READING_COUNSEL>", languageUI.Study + " " + studyNumbers[bibleReading - 1].Number + " - " + studyNumbers[bibleReading - 1].Title, true, true);
                                }

                                if (apply1 != 0)
                                {
                                    templateDocument.Replace("<AP1_COUNSEL>", languageUI.Study + " " + studyNumbers[apply1 - 1].Number + " - " + studyNumbers[apply1 - 1].Title, true, true);
                                }

                                if (apply2 != 0)
                                {
                                    templateDocument.Replace("<AP2_COUNSEL>", languageUI.Study + " " + studyNumbers[apply2 - 1].Number + " - " + studyNumbers[apply2 - 1].Title, true, true);
                                }

                                if (apply3 != 0)
                                {
                                    templateDocument.Replace("<AP3_COUNSEL>", languageUI.Study + " " + studyNumbers[apply3 - 1].Number + " - " + studyNumbers[apply3 - 1].Title, true, true);
                                }

                                if (apply4 != 0)
                                {
                                    templateDocument.Replace("<AP4_COUNSEL>", languageUI.Study + " " + studyNumbers[apply4 - 1].Number + " - " + studyNumbers[apply4 - 1].Title, true, true);
                                }

                                // Start times chain from the congregation's meeting time, adding
                                // one minute between items. For example, with 19:00, 26 minutes
                                // gives <TE> 19:26. A reading of 4 gives <TF> 19:31. Parts of 3, 4
                                // and 5 give <TG> 19:35, <TH> 19:40 and <TI> 19:46. Apply4Length
                                // is not used. The congregation's time is the base even for a
                                // language group or a moved meeting day.
                                var openingSongDateTime = JWSchedulerDataObject.Congregation.MidweekMeetingTime;
                                var songDateTime = openingSongDateTime.AddMinutes(1 + 25);
                                var readingDateTime = songDateTime.AddMinutes(1 + meeting.BibleReadingLength);
                                var apply1DateTime = readingDateTime.AddMinutes(1 + meeting.Apply1Length);
                                var apply2DateTime = apply1DateTime.AddMinutes(1 + meeting.Apply2Length);
                                var apply3DateTime = apply2DateTime.AddMinutes(1 + meeting.Apply3Length);

                                templateDocument.Replace("<TE>", songDateTime.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                                templateDocument.Replace("<TF>", readingDateTime.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                                templateDocument.Replace("<TG>", apply1DateTime.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                                templateDocument.Replace("<TH>", apply2DateTime.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);
                                templateDocument.Replace("<TI>", apply3DateTime.ToString(JWSchedulerDataObject.Settings.TimeFormatShort), true, true);

                                // The counselor of this school. It names the individual file, and
                                // when it stays null no individual file is saved for this school.
                                Person member = null;

                                if (school == 1)
                                {
                                    templateDocument.Replace("<SCHOOL>", languageUI.Main, true, true);

                                    // In the main school the counselor shown is the chairman.
                                    templateDocument.Replace("<COUNSELOR_MEM>", GetPersonName(meeting.Date, PartTypes.Chairman, school), true, true);

                                    // The counselor lookup here matches on the date part only.
                                    // GetPersonName, by contrast, matches the exact DateTime, so
                                    // the two can pick different assignments.
                                    var chairmanAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == meeting.Date.Date && x.PartType == PartTypes.Chairman && x.School == 1 && x.LanguageGroupID == LanguageGroup.ID);
                                    if (chairmanAssignment != null)
                                    {
                                        member = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == chairmanAssignment.PersonID);
                                        if (member != null)
                                        {
                                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + member.PersonID);
                                        }
                                    }
                                }
                                else if (school == 2)
                                {
                                    templateDocument.Replace("<SCHOOL>", languageUI.Auxiliary1Short, true, true);

                                    templateDocument.Replace("<COUNSELOR_MEM>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);

                                    // The auxiliary counselor lookups match on date part and
                                    // school number but not on the language group, unlike the
                                    // chairman lookup for school 1.
                                    var auxiliaryCounselorAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == meeting.Date.Date && x.PartType == PartTypes.AuxiliaryCounselor && x.School == 2);
                                    if (auxiliaryCounselorAssignment != null)
                                    {
                                        member = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == auxiliaryCounselorAssignment.PersonID);
                                        if (member != null)
                                        {
                                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + member.PersonID);
                                        }
                                    }
                                }
                                else
                                {
                                    templateDocument.Replace("<SCHOOL>", languageUI.Auxiliary2Short, true, true);

                                    templateDocument.Replace("<COUNSELOR_MEM>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);

                                    var auxiliaryCounselorAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date.Date == meeting.Date.Date && x.PartType == PartTypes.AuxiliaryCounselor && x.School == 3);
                                    if (auxiliaryCounselorAssignment != null)
                                    {
                                        member = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == auxiliaryCounselorAssignment.PersonID);
                                        if (member != null)
                                        {
                                            personsWithPart.Add(JWSchedulerDataObject.Congregation.ID + "-" + member.PersonID);
                                        }
                                    }
                                }

                                // Names are looked up with the exact meeting DateTime, the part,
                                // this school and the current group.
                                templateDocument.Replace("<READING_MEM>", GetPersonName(meeting.Date, PartTypes.BibleReading, school), true, true);

                                // A student talk shows one name. A video shows this school's
                                // auxiliary counselor. Any other type, including NonSchool
                                // returned when no assignment exists, shows "student & assistant",
                                // which becomes " & " when both names are empty.
                                if (GetSchoolPartType(meeting.Date, PartTypes.Apply1, school) == SchoolPartTypes.StudentTalk)
                                {
                                    templateDocument.Replace("<AP1_MEMS>", GetPersonName(meeting.Date, PartTypes.Apply1, school), true, true);
                                }
                                else if (GetSchoolPartType(meeting.Date, PartTypes.Apply1, school) == SchoolPartTypes.Video)
                                {
                                    templateDocument.Replace("<AP1_MEMS>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);
                                }
                                else
                                {
                                    var ap1 = GetPersonName(meeting.Date, PartTypes.Apply1, school) + " & " + GetPersonName(meeting.Date, PartTypes.Apply1Assistant, school);
                                    templateDocument.Replace("<AP1_MEMS>", ap1, true, true);
                                }

                                if (GetSchoolPartType(meeting.Date, PartTypes.Apply2, school) == SchoolPartTypes.StudentTalk)
                                {
                                    templateDocument.Replace("<AP2_MEMS>", GetPersonName(meeting.Date, PartTypes.Apply2, school), true, true);
                                }
                                else if (GetSchoolPartType(meeting.Date, PartTypes.Apply2, school) == SchoolPartTypes.Video)
                                {
                                    templateDocument.Replace("<AP2_MEMS>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);
                                }
                                else
                                {
                                    var ap2 = GetPersonName(meeting.Date, PartTypes.Apply2, school) + " & " + GetPersonName(meeting.Date, PartTypes.Apply2Assistant, school);
                                    templateDocument.Replace("<AP2_MEMS>", ap2, true, true);
                                }

                                if (GetSchoolPartType(meeting.Date, PartTypes.Apply3, school) == SchoolPartTypes.StudentTalk)
                                {
                                    templateDocument.Replace("<AP3_MEMS>", GetPersonName(meeting.Date, PartTypes.Apply3, school), true, true);
                                }
                                else if (GetSchoolPartType(meeting.Date, PartTypes.Apply3, school) == SchoolPartTypes.Video)
                                {
                                    templateDocument.Replace("<AP3_MEMS>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);
                                }
                                else
                                {
                                    var ap3 = GetPersonName(meeting.Date, PartTypes.Apply3, school) + " & " + GetPersonName(meeting.Date, PartTypes.Apply3Assistant, school);
                                    templateDocument.Replace("<AP3_MEMS>", ap3, true, true);
                                }

                                if (GetSchoolPartType(meeting.Date, PartTypes.Apply4, school) == SchoolPartTypes.StudentTalk)
                                {
                                    templateDocument.Replace("<AP4_MEMS>", GetPersonName(meeting.Date, PartTypes.Apply4, school), true, true);
                                }
                                else if (GetSchoolPartType(meeting.Date, PartTypes.Apply4, school) == SchoolPartTypes.Video)
                                {
                                    templateDocument.Replace("<AP4_MEMS>", GetPersonName(meeting.Date, PartTypes.AuxiliaryCounselor, school), true, true);
                                }
                                else
                                {
                                    var ap4 = GetPersonName(meeting.Date, PartTypes.Apply4, school) + " & " + GetPersonName(meeting.Date, PartTypes.Apply4Assistant, school);
                                    templateDocument.Replace("<AP4_MEMS>", ap4, true, true);
                                }

                                // The non-greedy pattern removes each remaining token on its own,
                                // such as counsel tokens for parts with study number 0. It also
                                // removes any other angle-bracketed text in the template.
                                Regex regex = new Regex("<.*?>");
                                templateDocument.Replace(regex, "");

                                // In individual mode each school's worksheet is saved on its own
                                // under the attachments folder. The name is built from member.ID,
                                // the shown date as yyyyMMdd, the display name and the report
                                // name, plus the extension for the chosen format.
                                if (sendIndividually)
                                {
                                    if (member != null)
                                    {
                                        outputFile = ProgramConstants.ATTACHMENTS_FOLDER + member.ID + "_" + mondayNormalDate.ToString("yyyyMMdd") + "_" + member.DisplayName + " " + languageUI.SchoolWorksheets + HelperMethods.GetAttachmentExtension(fileFormat);
                                        if (fileFormat == ReportFileFormats.Word)
                                        {
                                            templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                                        }
                                        else if (fileFormat == ReportFileFormats.PDF)
                                        {
                                            templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                                        }
                                        else if (fileFormat == ReportFileFormats.XPS)
                                        {
                                            templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                                        }
                                        else if (fileFormat == ReportFileFormats.Image)
                                        {
                                            // For images only the first page is rendered, and it
                                            // is saved as PNG.
                                            var image = templateDocument.SaveToImages(0, ImageType.Bitmap);
                                            image.Save(outputFile, ImageFormat.Png);
                                        }
                                    }

                                    // The document is closed after every school, whether or not a
                                    // file was written.
                                    templateDocument.Close();
                                }
                                else
                                {
                                    // Counts the section just filled, so the next append uses the
                                    // next section index.
                                    m++;
                                }
                            }
                        }
                    }
                }

                // In combined mode the single document is written once, after all weeks, to the
                // caller's outputFile.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        templateDocument.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        var image = templateDocument.SaveToImages(0, ImageType.Bitmap);
                        image.Save(outputFile, ImageFormat.Png);
                    }

                    templateDocument.Close();
                }

                return (true, personsWithPart);
            }
            catch (IOException)
            {
                // Dispatcher.Invoke runs the dialog on the UI thread and waits until it is closed
                // before returning false.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose);
                    view.Owner = System.Windows.Application.Current.MainWindow;
                    view.DataContext = this;
                    view.ShowDialog();
                }));

                return (false, personsWithPart);
            }
            catch (Exception ex)
            {
                // The last frame of an exception's stack trace is the outermost one, this method,
                // so line points at the statement in SaveSchedule that failed. It is 0 when no
                // debug symbols are available.
                StackTrace stackTrace = new StackTrace(ex, true);
                int line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                {
                    var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString());
                    view.Owner = System.Windows.Application.Current.MainWindow;
                    view.DataContext = this;
                    view.ShowDialog();
                }));

                return (false, personsWithPart);
            }
        }

        /// <summary>
        /// Returns the display name of the first assignment matching the exact DateTime, part,
        /// school and current language group. Returns an empty string when there is no assignment
        /// or the person is not in PersonsListHere.
        /// </summary>
        private string GetPersonName(DateTime date, PartTypes partType, int school)
        {
            Person member = null;
            var CLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);
            if (CLMAssignment != null)
            {
                member = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == CLMAssignment.PersonID);
            }

            if (member != null)
            {
                return member.DisplayName;
            }

            return "";
        }

        /// <summary>
        /// Uses the same match as GetPersonName. A missing assignment returns NonSchool, which
        /// SaveSchedule treats like a part with an assistant.
        /// </summary>
        private SchoolPartTypes GetSchoolPartType(DateTime date, PartTypes partType, int school)
        {
            var CLMAssignment = JWSchedulerDataObject.CLMAssignments.FirstOrDefault(x => x.Date == date && x.PartType == partType && x.School == school && x.LanguageGroupID == LanguageGroup.ID);
            if (CLMAssignment != null)
            {
                return CLMAssignment.SchoolPartType;
            }

            return SchoolPartTypes.NonSchool;
        }

        /// <summary>
        /// Language groups with a positive ID always get one school. Otherwise the highest school
        /// number with any assignment on that exact date wins, in any language group. For example,
        /// assignments only in schools 1 and 3 give 3, so school 2 still gets a worksheet.
        /// </summary>
        private int GetNumberOfSchools(DateTime date)
        {
            if (LanguageGroup.ID > 0)
            {
                return 1;
            }

            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 3))
            {
                return 3;
            }

            if (JWSchedulerDataObject.CLMAssignments.Any(x => x.Date == date && x.School == 2))
            {
                return 2;
            }

            return 1;
        }

        #endregion
    }
}
