/*
 * Imports midweek meeting workbooks from an EPUB file. The archive is unpacked into the updates
 * folder, and its week pages are scanned. Each week becomes a Meeting that is merged into a
 * per-language list and written to disk. For language "E", English headings are first located to
 * build MidweekMeetingDataStructure records, which hold each week's date, page file name and the
 * paragraph numbers where sections start. These records are saved with earlier ones.
 * CreateMeetings reads every record's page by file name, so other languages reuse the layout found
 * in an English import.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Views.OtherViews;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    internal static class EPUBToMeetingDataConvertor
    {
        /// <summary>
        /// Returns (true, merged meetings for languageCode) when some layout is dated selectedDate;
        /// otherwise it shows a warning and returns (false, null). For "E",
        /// midweekMeetingDataStructures is the caller's own list and is extended in place before it
        /// is saved. The updates folder is emptied again on both return paths.
        /// </summary>
        public static (bool, List<Meeting>) ConvertEPUBToMeetingData(JWSchedulerDataObject JWSchedulerDataObject, DateTime selectedDate, List<MidweekMeetingDataStructure> midweekMeetingDataStructures, DateTime month, string languageCode, string filePath)
        {
            FileWriter fileWriter = new FileWriter(null);
            // Clearing first keeps pages from an earlier extraction out of the scans below, which
            // enumerate the whole OEBPS folder.
            fileWriter.ClearUpdatesFolder();

            // 7-Zip extracts into the updates folder, and -aoa overwrites existing files without
            // prompting. It runs as a separate process, and this waits for it to exit.
            System.Diagnostics.Process.Start(ProgramConstants.SEVEN_ZIP, " x \"" + filePath + "\" -o\"" + ProgramConstants.UPDATES_FOLDER + "\" -aoa").WaitForExit();
            // A fixed three-second pause follows before the folder is read.
            System.Threading.Thread.Sleep(3000);

            // The date this returns for month is given to the first week page found. Each later
            // page gets seven more days.
            DateTime prevMonday = HelperMethods.GetNextWeekday(month, DayOfWeek.Monday);

            // Layouts are built only for "E", because the page scan matches English phrases such
            // as "Opening Comments". Any other language code relies on layouts already in the
            // list.
            if (languageCode == "E")
            {
                List<MidweekMeetingDataStructure> meetingDataForSave = CreateMidweekMeetingDataStructures(prevMonday);
                // New layouts are appended to the caller's list, which is then saved in full.
                // Dates already in the list are kept as they are and not added a second time.
                midweekMeetingDataStructures.AddRange(meetingDataForSave.Where(m => !midweekMeetingDataStructures.Any(x => x.Date.Date == m.Date.Date)).ToList());
                fileWriter.WriteImportedMidweekMeetingDataStructures(midweekMeetingDataStructures);
            }

            // This check runs after the optional merge. For a non-English import, the selected
            // week must therefore already have a layout from an earlier English import.
            if (!midweekMeetingDataStructures.Any(x => x.Date.Date == selectedDate.Date))
            {
                fileWriter.ClearUpdatesFolder();
                // The dialog is created through the application dispatcher so that it runs on the
                // UI thread. Invoke does not return until the modal dialog is closed.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate {
                    CustomWarningInformationView customWarningInformationView = new CustomWarningInformationView(JWSchedulerDataObject.ProgramUI.ImportMeetingWorkbookEPUBNotContainSelectedWeek);
                    customWarningInformationView.Owner = System.Windows.Application.Current.MainWindow;
                    customWarningInformationView.ShowDialog();
                });                
                return (false, null);
            }

            List<Meeting> meetings;
            // Reuses the in-memory list for the program or congregation language. Any other code
            // loads its saved meetings from file.
            if(languageCode == JWSchedulerDataObject.ProgramLanguage.Code)
            {
                meetings = JWSchedulerDataObject.MeetingsProgramLanguage;
            }
            else if(languageCode == JWSchedulerDataObject.CongregationLanguage.Code)
            {
                meetings = JWSchedulerDataObject.MeetingsCongregationLanguage;
            }
            else
            {
                meetings = FileReader.LoadMeetings(languageCode);
            }

            // Builds meetings for every stored layout whose page file exists in this extraction,
            // not only the new ones. The filter below then keeps only dates the list lacks, so a
            // week already present is never replaced.
            List<Meeting> meetingData = CreateMeetings(midweekMeetingDataStructures, languageCode);
            meetings.AddRange(meetingData.Where(m => !meetings.Any(x => x.Date.Date == m.Date.Date)).ToList());
            fileWriter.WriteImportedMeetings(meetings, languageCode);
            fileWriter.ClearUpdatesFolder();

            return (true, meetings);
        }

        /// <summary>
        /// A candidate is any OEBPS file whose name begins with "20" and whose path does not
        /// contain "extracted". A candidate counts as a week page only if its text contains
        /// "Opening Comments", and a page without that phrase takes no date. Dates follow the order
        /// Directory.GetFiles returns: three week pages get firstMeetingDate, +7 and +14 days.
        /// </summary>
        private static List<MidweekMeetingDataStructure> CreateMidweekMeetingDataStructures(DateTime firstMeetingDate)
        {
            List<MidweekMeetingDataStructure> meetingStructures = new List<MidweekMeetingDataStructure>();
            foreach (string fileName in Directory.GetFiles(ProgramConstants.UPDATES_FOLDER + "\\OEBPS\\").Where(x => !x.Contains("extracted") && Path.GetFileNameWithoutExtension(x).Substring(0, 2) == "20"))
            {
                string text = File.ReadAllText(fileName);
                if (text.Contains("Opening Comments"))
                {
                    MidweekMeetingDataStructure meetingStructure = new MidweekMeetingDataStructure();
                    meetingStructure.Date = firstMeetingDate;
                    meetingStructure.FileName = Path.GetFileName(fileName);
                    string[] lines = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

                    PopulateMidweekMeetingDataStructure(meetingStructure, lines);
                    meetingStructures.Add(meetingStructure);
                    firstMeetingDate = firstMeetingDate.AddDays(7);
                }
            }

            return meetingStructures;
        }

        /// <summary>
        /// Makes two passes over the same lines. The first pass records the paragraph number of
        /// each section heading. The second pass finds the student and living parts at fixed
        /// offsets from ApplyLine and LivingAsChristiansLine, so both numbers must be known before
        /// it starts. A heading that is never found leaves its field unchanged.
        /// </summary>
        private static void PopulateMidweekMeetingDataStructure(MidweekMeetingDataStructure meetingStructure, string[] lines)
        {
            foreach (string line in lines)
            {
                if (line.Contains("Spiritual Gems:"))
                {
                    meetingStructure.SpiritualGemsLine = GetP(line);
                }
                if (line.Contains("Bible Reading:"))
                {
                    meetingStructure.BibleReadingLine = GetP(line);
                    // The length is the number between the last "(" before the final " min." and
                    // that marker: "Bible Reading (4 min.)" yields "(4" and so 4. The study number
                    // joins every digit between the first "study" and the last "</a>)".
                    meetingStructure.BibleReadingLength = ToNumber(TrimStringReverse(line, "(", " min."));
                    meetingStructure.BibleReadingStudyNumber = ToNumber(TrimString(line, "study", "</a>)"));
                }
                if (line.Contains("APPLY YOURSELF TO THE FIELD MINISTRY"))
                {
                    meetingStructure.ApplyLine = GetP(line);
                }
                if (line.Contains("LIVING AS CHRISTIANS"))
                {
                    meetingStructure.LivingAsChristiansLine = GetP(line);
                }
                if (line.Contains("Congregation Bible Study:"))
                {
                    meetingStructure.CBSLine = GetP(line);
                }
            }
            // Apply1 to Apply4 are the four paragraphs after the APPLY heading. The living parts
            // are the second and third paragraphs after the LIVING heading; the first one is the
            // song that CreateMeetingDataFromEPUB reads as Song2.
            foreach (string line in lines)
            {
                // The closing quote in the search text keeps p2, for instance, from also matching
                // p20 to p29.
                if (line.Contains("id=\"p" + (meetingStructure.ApplyLine + 1).ToString() + "\""))
                {
                    meetingStructure.Apply1Type = GetSchoolPartType(line);
                    meetingStructure.Apply1Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    string t = "";
                    // The study reference is the text after the third "(" if there is one,
                    // otherwise after the second, with "(" put back and tags removed. "Part (3
                    // min.) text (ref 5)" splits into "Part ", "3 min.) text " and "ref 5)", so
                    // piece 2 gives "(ref 5)" and 5. With fewer than two "(", t stays empty and
                    // the number is 0.
                    string[] lineItems = line.Split(new char[] { '(' });
                    if (lineItems.Count() > 3)
                    {
                        t = "(" + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        t = "(" + StripTags(lineItems[2]).Trim();
                    }
                    meetingStructure.Apply1StudyNumber = ToNumber(t);
                }
                if (line.Contains("id=\"p" + (meetingStructure.ApplyLine + 2).ToString() + "\""))
                {
                    meetingStructure.Apply2Type = GetSchoolPartType(line);
                    meetingStructure.Apply2Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    string t = "";
                    string[] lineItems = line.Split(new char[] { '(' });
                    if (lineItems.Count() > 3)
                    {
                        t = "(" + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        t = "(" + StripTags(lineItems[2]).Trim();
                    }
                    meetingStructure.Apply2StudyNumber = ToNumber(t);
                }
                // The third and fourth slots are accepted only when the line reads as a student
                // part. In a week with fewer parts, the heading or paragraph that follows is
                // therefore not recorded as a part.
                if (line.Contains("id=\"p" + (meetingStructure.ApplyLine + 3).ToString() + "\"") && GetSchoolPartType(line) != SchoolPartTypes.NonSchool)
                {
                    meetingStructure.Apply3Type = GetSchoolPartType(line);
                    meetingStructure.Apply3Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    string t = "";
                    string[] lineItems = line.Split(new char[] { '(' });
                    if (lineItems.Count() > 3)
                    {
                        t = "(" + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        t = "(" + StripTags(lineItems[2]).Trim();
                    }
                    meetingStructure.Apply3StudyNumber = ToNumber(t);
                }
                if (line.Contains("id=\"p" + (meetingStructure.ApplyLine + 4).ToString() + "\"") && GetSchoolPartType(line) != SchoolPartTypes.NonSchool)
                {
                    meetingStructure.Apply4Type = GetSchoolPartType(line);
                    meetingStructure.Apply4Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    string t = "";
                    string[] lineItems = line.Split(new char[] { '(' });
                    if (lineItems.Count() > 3)
                    {
                        t = "(" + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        t = "(" + StripTags(lineItems[2]).Trim();
                    }
                    meetingStructure.Apply4StudyNumber = ToNumber(t);
                }
                // A living part whose line contains "Local Needs" is marked both elder-only and
                // local-needs.
                if (line.Contains("id=\"p" + (meetingStructure.LivingAsChristiansLine + 2).ToString() + "\""))
                {
                    meetingStructure.Living1Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    if (line.Contains("Local Needs"))
                    {
                        meetingStructure.Living1ElderOnly = true;
                        meetingStructure.Living1LocalNeeds = true;
                    }
                }
                // The second living part must be a bold paragraph and must not be the Congregation
                // Bible Study line, which can sit in this slot when the section has only one part.
                if (line.Contains("id=\"p" + (meetingStructure.LivingAsChristiansLine + 3).ToString() + "\"") && line.Contains("<strong>") && !line.Contains("Congregation Bible Study"))
                {
                    meetingStructure.Living2Length = ToNumber(TrimStringReverse(line, "(", " min."));
                    if (line.Contains("Local Needs"))
                    {
                        meetingStructure.Living2ElderOnly = true;
                        meetingStructure.Living2LocalNeeds = true;
                    }
                }
            }
        }

        /// <summary>
        /// Layouts whose page file is missing from the current extraction are skipped, so the
        /// result can hold fewer meetings than there are layouts.
        /// </summary>
        private static List<Meeting> CreateMeetings(List<MidweekMeetingDataStructure> meetingStructures, string languageCode)
        {
            List<Meeting> meetings = new List<Meeting>();
            foreach (MidweekMeetingDataStructure meetingStructure in meetingStructures)
            {
                string fileName = ProgramConstants.UPDATES_FOLDER + "\\OEBPS\\" + meetingStructure.FileName;
                if (File.Exists(fileName))
                {
                    string[] lines = File.ReadAllLines(fileName);                  
                    meetings.Add(CreateMeetingDataFromEPUB(meetingStructure, lines, languageCode));
                }
            }
            return meetings;
        }

        /// <summary>
        /// Fills one Meeting from a week page by matching each paragraph id against fixed ids (p1
        /// to p4 and p6) and against the numbers stored in the layout. Lengths, study numbers, part
        /// types and flags are copied from the layout, while texts come from this page. This lets a
        /// page in another language use numbers read from the English one.
        /// </summary>
        private static Meeting CreateMeetingDataFromEPUB(MidweekMeetingDataStructure meetingStructure, string[] lines, string languageCode)
        {
            Meeting meeting = new Meeting();
            meeting.Date = meetingStructure.Date;

            string bracketOpen;
            string bracketClose;

            // CHS and CH use full-width brackets, and every other code, including E, uses ASCII
            // ones. Only the first character of each bracket string is used when splitting.
            switch (languageCode)
            {
                case "E":
                    bracketOpen = "(";
                    bracketClose = ")";
                    break;
                case "CHS":
                    bracketOpen = "（";
                    bracketClose = "）";
                    break;
                case "CH":
                    bracketOpen = "（";
                    bracketClose = "）";
                    break;
                default:
                    bracketOpen = "(";
                    bracketClose = ")";
                    break;
            }

            foreach (string rowA in lines)
            {
                // The &lrm; entity is removed before any matching, so it never reaches the
                // extracted texts.
                string row = rowA.Replace("&lrm;", "");

                if (row.Contains("id=\"p1\""))
                {
                    // Takes the text from the first <strong> to the last </strong> on the line,
                    // then removes any tags left inside it.
                    meeting.Title = StripTags((TrimString(row, "<strong>", "</strong>"))).Trim();
                }
                if (row.Contains("id=\"p2\""))
                {
                    meeting.DiggingTalkTheme = StripTags((TrimString(row, "<strong>", "</strong>"))).Trim();
                }
                if (row.Contains("id=\"p3\""))
                {
                    meeting.Song1 = ToNumber(StripTags(row));
                }
                if (row.Contains("id=\"p4\""))
                {
                    meeting.OpeningCommentsText = StripTags(row).Trim();
                }
                if (row.Contains("id=\"p6\""))
                {
                    meeting.TreasuresTalkTheme = StripTags(row).Trim();
                }
                if (row.Contains("id=\"p" + meetingStructure.SpiritualGemsLine.ToString() + "\""))
                {
                    meeting.DiggingTalkText = StripTags(row).Trim().Trim(':');
                }
                if (row.Contains("id=\"p" + meetingStructure.BibleReadingLine.ToString() + "\""))
                {
                    // The short theme is the text up to the first closing bracket, with that
                    // bracket added back: "Reading (4 min.) text" becomes "Reading (4 min.)". The
                    // long theme keeps the whole line without tags.
                    meeting.BibleReadingTheme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.BibleReadingThemeLong = StripTags(row).Trim();
                    meeting.BibleReadingLength = meetingStructure.BibleReadingLength;
                    meeting.BibleReadingStudyNumber = meetingStructure.BibleReadingStudyNumber;
                    // Study text follows the same third-or-second-piece rule as
                    // PopulateMidweekMeetingDataStructure, but splits on this language's opening
                    // bracket and keeps it in front. With fewer than two such brackets the field
                    // is left unset.
                    string[] lineItems = row.Split(new char[] { bracketOpen[0] });
                    if (lineItems.Count() > 3)
                    {
                        meeting.BibleReadingStudyText = bracketOpen + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        meeting.BibleReadingStudyText = bracketOpen + StripTags(lineItems[2]).Trim();
                    }
                }
                if (row.Contains("id=\"p" + (meetingStructure.ApplyLine + 1).ToString() + "\""))
                {
                    meeting.Apply1Theme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.Apply1ThemeLong = StripTags(row).Trim();
                    meeting.Apply1Type = meetingStructure.Apply1Type;
                    meeting.Apply1Length = meetingStructure.Apply1Length;
                    meeting.Apply1StudyNumber = meetingStructure.Apply1StudyNumber;
                    string[] lineItems = row.Split(new char[] { bracketOpen[0] });
                    if (lineItems.Count() > 3)
                    {
                        meeting.Apply1StudyText = bracketOpen + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        meeting.Apply1StudyText = bracketOpen + StripTags(lineItems[2]).Trim();
                    }
                }
                if (row.Contains("id=\"p" + (meetingStructure.ApplyLine + 2).ToString() + "\""))
                {
                    meeting.Apply2Theme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.Apply2ThemeLong = StripTags(row).Trim();
                    meeting.Apply2Type = meetingStructure.Apply2Type;
                    meeting.Apply2Length = meetingStructure.Apply2Length;
                    meeting.Apply2StudyNumber = meetingStructure.Apply2StudyNumber;
                    string[] lineItems = row.Split(new char[] { bracketOpen[0] });
                    if (lineItems.Count() > 3)
                    {
                        meeting.Apply2StudyText = bracketOpen + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        meeting.Apply2StudyText = bracketOpen + StripTags(lineItems[2]).Trim();
                    }
                }
                // Guarded by the type stored in the layout, matching the NonSchool check applied
                // when the layout was built.
                if (row.Contains("id=\"p" + (meetingStructure.ApplyLine + 3).ToString() + "\"") && meetingStructure.Apply3Type != SchoolPartTypes.NonSchool)
                {
                    meeting.Apply3Theme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.Apply3ThemeLong = StripTags(row).Trim();
                    meeting.Apply3Type = meetingStructure.Apply3Type;
                    meeting.Apply3Length = meetingStructure.Apply3Length;
                    meeting.Apply3StudyNumber = meetingStructure.Apply3StudyNumber;
                    string[] lineItems = row.Split(new char[] { bracketOpen[0] });
                    if (lineItems.Count() > 3)
                    {
                        meeting.Apply3StudyText = bracketOpen + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        meeting.Apply3StudyText = bracketOpen + StripTags(lineItems[2]).Trim();
                    }
                }
                if (row.Contains("id=\"p" + (meetingStructure.ApplyLine + 4).ToString() + "\"") && meetingStructure.Apply4Type != SchoolPartTypes.NonSchool)
                {
                    meeting.Apply4Theme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.Apply4ThemeLong = StripTags(row).Trim();
                    meeting.Apply4Type = meetingStructure.Apply4Type;
                    meeting.Apply4Length = meetingStructure.Apply4Length;
                    meeting.Apply4StudyNumber = meetingStructure.Apply4StudyNumber;
                    string[] lineItems = row.Split(new char[] { bracketOpen[0] });
                    if (lineItems.Count() > 3)
                    {
                        meeting.Apply4StudyText = bracketOpen + StripTags(lineItems[3]).Trim();
                    }
                    else if (lineItems.Count() > 2)
                    {
                        meeting.Apply4StudyText = bracketOpen + StripTags(lineItems[2]).Trim();
                    }
                }
                if (row.Contains("id=\"p" + (meetingStructure.LivingAsChristiansLine + 1).ToString() + "\""))
                {
                    meeting.Song2 = ToNumber(StripTags(row));
                }
                if (row.Contains("id=\"p" + meetingStructure.Living1Line.ToString() + "\""))
                {
                    // A living theme is the text before the first opening bracket, with every
                    // colon removed.
                    meeting.Living1Theme = StripTags(row.Split(bracketOpen[0])[0]).Trim().Replace(":", string.Empty);
                    meeting.Living1Length = meetingStructure.Living1Length;
                    meeting.Living1ElderOnly = meetingStructure.Living1ElderOnly;
                    meeting.Living1LocalNeeds = meetingStructure.Living1LocalNeeds;
                }
                if (row.Contains("id=\"p" + meetingStructure.Living2Line.ToString() + "\""))
                {
                    meeting.Living2Theme = StripTags(row.Split(bracketOpen[0])[0]).Trim().Replace(":", string.Empty);
                    meeting.Living2Length = meetingStructure.Living2Length;
                    meeting.Living2ElderOnly = meetingStructure.Living2ElderOnly;
                    meeting.Living2LocalNeeds = meetingStructure.Living2LocalNeeds;
                }
                if (row.Contains("id=\"p" + meetingStructure.CBSLine.ToString() + "\""))
                {
                    meeting.CBSTheme = StripTags(row.Split(bracketClose[0])[0]).Trim() + bracketClose;
                    meeting.CBSThemeLong = StripTags(row).Trim();
                }
                // The two paragraphs after the Congregation Bible Study line are read into
                // ReviewText and then Song3.
                if (row.Contains("id=\"p" + (meetingStructure.CBSLine + 1).ToString() + "\""))
                {
                    meeting.ReviewText = StripTags(row).Trim();
                }
                if (row.Contains("id=\"p" + (meetingStructure.CBSLine + 2).ToString() + "\""))
                {
                    meeting.Song3 = ToNumber(StripTags(row));
                }
            }

            return meeting;
        }

        /// <summary>
        /// Keyword tests run in order and the first hit wins. A line with both "Video" and
        /// "Discussion" is Video, and one with "Bible Study" and "Talk" is BS. Memorial invitations
        /// count as initial calls, and a return visit without First, Second or Third counts as the
        /// first. A line matching no phrase is NonSchool, which the third and fourth slots use as
        /// their stop test.
        /// </summary>
        private static SchoolPartTypes GetSchoolPartType(string line)
        {
            if(line.Contains("Video"))
            {
                return SchoolPartTypes.Video;
            }
            if(line.Contains("Discussion"))
            {
                return SchoolPartTypes.Discussion;
            }
            if (line.Contains("Initial Call"))
            {
                return SchoolPartTypes.IC;
            }
            if (line.Contains("Memorial Invitation"))
            {
                return SchoolPartTypes.IC;
            }
            if (line.Contains("Return Visit") && line.Contains("First"))
            {
                return SchoolPartTypes.RV1;
            }
            if (line.Contains("Return Visit") && line.Contains("Second"))
            {
                return SchoolPartTypes.RV2;
            }
            if (line.Contains("Return Visit") && line.Contains("Third"))
            {
                return SchoolPartTypes.RV3;
            }
            if (line.Contains("Return Visit"))
            {
                return SchoolPartTypes.RV1;
            }
            if (line.Contains("Bible Study"))
            {
                return SchoolPartTypes.BS;
            }
            if (line.Contains("Talk"))
            {
                return SchoolPartTypes.StudentTalk;
            }
            if (line.Contains("Apply Yourself to Reading and Teaching"))
            {
                return SchoolPartTypes.ApplyTalk;
            }
            else
            {
                return SchoolPartTypes.NonSchool;
            }
        }

        /// <summary>
        /// Reads the paragraph number from the two characters after the first data-pid=" in the
        /// line. data-pid="14" gives 14, and data-pid="7" gives 7 because the closing quote is not
        /// a digit. Results therefore stay within 0 to 99.
        /// </summary>
        private static int GetP(string line)
        {
            return ToNumber(TrimString(line, "data-pid=\"", "").Substring(0, 2));
        }

        /// <summary>
        /// Returns the text from the end of the first start to the beginning of the last end. It
        /// returns "" when source is empty, when either marker is absent, or when the last end
        /// precedes the first start (Substring throws and the exception is caught). Source
        /// "a&lt;b&gt;x&lt;/b&gt;y&lt;/b&gt;" with "&lt;b&gt;" and "&lt;/b&gt;" gives
        /// "x&lt;/b&gt;y".
        /// </summary>
        private static string TrimString(string source, string start, string end)
        {
            if (source == "")
            {
                return "";
            }

            if (source.IndexOf(start) == -1)
            {
                return "";
            }

            if (source.LastIndexOf(end) == -1)
            {
                return "";
            }
            int t = source.IndexOf(start) + start.Length;
            int p = source.LastIndexOf(end);
            try
            {
                return source.Substring(t, p - t);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Unlike TrimString, the result begins at the start marker itself and uses the latest
        /// start that lies before the last end. In "Talk (2 min.) (ref 5)", the "(" positions are 5
        /// and 14 and " min." is at 7, so 5 is chosen and "(2" is returned. If every start lies
        /// after the end, t keeps the last match, Substring throws and "" results.
        /// </summary>
        private static string TrimStringReverse(string sourceString, string startString, string endString)
        {
            if (string.IsNullOrWhiteSpace(sourceString))
            {
                return "";
            }

            if (sourceString.IndexOf(startString) == -1)
            {
                return "";
            }

            if (sourceString.LastIndexOf(endString) == -1)
            {
                return "";
            }

            var matchIndexes = System.Text.RegularExpressions.Regex.Matches(sourceString, System.Text.RegularExpressions.Regex.Escape(startString)).Cast<System.Text.RegularExpressions.Match>().Select(m => m.Index);
            int t = matchIndexes.LastOrDefault();
            int p = sourceString.LastIndexOf(endString);
            foreach (int startStringIndex in matchIndexes.OrderBy(x => x))
            {
                if (startStringIndex < p)
                {
                    t = startStringIndex;
                }
            }            
            try
            {
                return sourceString.Substring(t, p - t);
            }
            catch (Exception)
            {
                return "";
            }
        }

        private static string StripTags(string text)
        {
            // Removes each "<...>" span, matching lazily up to the nearest ">", so the text
            // between tags is kept.
            return System.Text.RegularExpressions.Regex.Replace(text, @"<.*?>", "");
        }

        private static string StripBrackets(string text, string openBracket, string closeBracket)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, @"(\" + openBracket + ".*?\\" + closeBracket + ")", "");
        }

        /// <summary>
        /// All digit runs are joined before parsing, so "Song 12 and 3" gives 123. With no digits,
        /// or too many digits for an int, TryParse fails and 0 is returned.
        /// </summary>
        private static int ToNumber(string value)
        {
            string tempValue = string.Empty;
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(value, @"\d+"))
            {
                tempValue += m.ToString();
            }
            try
            {
                if (int.TryParse(tempValue, out int result))
                {
                    return result;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
