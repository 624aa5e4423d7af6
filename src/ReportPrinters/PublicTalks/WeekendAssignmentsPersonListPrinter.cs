/*
 * Fills a Word template with localized headings and with five lists of active persons, grouped by
 * weekend role: chairman, local speaker, away speaker, Watchtower reader and hospitality. It then
 * saves the document as Word, PDF, XPS or a PNG image. Each list is built with the same loop from
 * PersonsListActive, and its placeholder is replaced by newline-separated display names, alongside
 * a count placeholder. Failures show a dialog on the UI thread and return false.
 */
using JW_Scheduler.Views.OtherViews;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
    class WeekendAssignmentsPersonListPrinter
    {
        readonly JWSchedulerDataObject JWSchedulerDataObject;

        public WeekendAssignmentsPersonListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file is saved; it returns false after showing an error dialog.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document document = new();
                document.LoadFromFile(templateFilePath);

                // Spire's Replace uses case-sensitive, whole-word matching, so template
                // placeholders must match these strings exactly.
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<SCHEDULE_NAME>", JWSchedulerDataObject.CongregationLanguageUI.WeekendAssignmentsPersonList, true, true);
                document.Replace("<CHAIRMAN>", JWSchedulerDataObject.CongregationLanguageUI.Chairman, true, true);
                document.Replace("<LOCAL_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.LocalPublicSpeaker, true, true);
                document.Replace("<AWAY_PUBLIC_SPEAKER>", JWSchedulerDataObject.CongregationLanguageUI.AwayPublicSpeaker, true, true);
                document.Replace("<WT_READER>", JWSchedulerDataObject.CongregationLanguageUI.WatchtowerReader, true, true);
                document.Replace("<HOSPITALITY>", JWSchedulerDataObject.CongregationLanguageUI.Hospitality, true, true);
                // This report uses Settings.DateFormat for the printed date, where the speakers
                // report uses ShortDateFormat.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                //build list text
                string listText = "";
                // Persons flagged for the chairman role, in PersonsListActive order.
                List<Person> persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWeekendChairman).ToList();
                foreach (Person person in persons) 
                {
                    listText += person.DisplayName;
                    
                    // A newline is added after every name except the last, so three persons give
                    // "A", newline, "B", newline, "C". An empty list gives an empty string and a
                    // count of "0".
                    if(person != persons.Last()) 
                    {
                        listText += Environment.NewLine;
                    }
                }
                document.Replace("<CHAIRMAN_LIST>", listText, true, true);
                document.Replace("<CHAIRMAN_COUNT>", persons.Count().ToString(), true, true);

                // listText and persons are reset and reused for each role, so every block must
                // clear listText before it appends.
                listText = "";
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicTalksLocal).ToList();
                foreach (Person person in persons)
                {
                    listText += person.DisplayName;

                    if (person != persons.Last())
                    {
                        listText += Environment.NewLine;
                    }
                }
                document.Replace("<LOCAL_PUBLIC_SPEAKER_LIST>", listText, true, true);
                document.Replace("<LOCAL_PUBLIC_SPEAKER_COUNT>", persons.Count().ToString(), true, true);

                listText = "";
                // Away speakers are filtered by their own flag, so a person can appear in both the
                // local and the away lists.
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicTalksAway).ToList();
                foreach (Person person in persons)
                {
                    listText += person.DisplayName;

                    if (person != persons.Last())
                    {
                        listText += Environment.NewLine;
                    }
                }
                document.Replace("<AWAY_PUBLIC_SPEAKER_LIST>", listText, true, true);
                document.Replace("<AWAY_PUBLIC_SPEAKER_COUNT>", persons.Count().ToString(), true, true);

                listText = "";
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForWatchtowerReader).ToList();
                foreach (Person person in persons)
                {
                    listText += person.DisplayName;

                    if (person != persons.Last())
                    {
                        listText += Environment.NewLine;
                    }
                }
                document.Replace("<WT_READER_LIST>", listText, true, true);
                document.Replace("<WT_READER_COUNT>", persons.Count().ToString(), true, true);

                listText = "";
                // The hospitality block is the last role list; after it, no placeholders remain to
                // be replaced before saving.
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForHospitality).ToList();
                foreach (Person person in persons)
                {
                    listText += person.DisplayName;

                    if (person != persons.Last())
                    {
                        listText += Environment.NewLine;
                    }
                }
                document.Replace("<HOSPITALITY_LIST>", listText, true, true);
                document.Replace("<HOSPITALITY_COUNT>", persons.Count().ToString(), true, true);


                switch (fileFormat)
                {
                    case ReportFileFormats.Word:
                        document.SaveToFile(outputFile, FileFormat.Docx);
                        break;
                    case ReportFileFormats.PDF:
                        document.SaveToFile(outputFile, FileFormat.PDF);
                        break;
                    case ReportFileFormats.XPS:
                        document.SaveToFile(outputFile, FileFormat.XPS);
                        break;
                    case ReportFileFormats.Image:
                        // Only page 0 is rendered, as a metafile, and saved to outputFile in PNG
                        // format.
                        document.SaveToImages(0, ImageType.Metafile).Save(outputFile, ImageFormat.Png);
                        break;
                }

                // Close releases the document after saving; the exception paths skip this call.
                document.Close();

                return true;
            }
            catch (System.IO.IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return false;
            }
            catch (Exception ex)
            {
                StackTrace stackTrace = new StackTrace(ex, true);
                // The last stack frame is this method's, so the reported line is where the failure
                // surfaced in SaveSchedule; without debug symbols, it is 0.
                var line = stackTrace.GetFrame(stackTrace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                return false;
            }
        }
    }
}
