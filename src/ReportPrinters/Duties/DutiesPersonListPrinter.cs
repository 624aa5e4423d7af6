/*
 * Fills a Word template with the congregation's eight duty names and, for each duty, the active
 * persons marked for it plus their count. The result is written as Word, PDF, XPS or a PNG image
 * of the first page. The shared data object supplies every value, and the caller passes the
 * template path, output path and format to SaveSchedule. All placeholders are replaced before the
 * document is written once at the end. Failures are not thrown to the caller: a modal error window
 * is shown on the UI thread and SaveSchedule returns false.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;

namespace JW_Scheduler.ReportPrinters.Duties
{
    class DutiesPersonListPrinter
    {
        /// <summary>
        /// Source of congregation settings, localized labels, persons and error-window text, read
        /// on every SaveSchedule call.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public DutiesPersonListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns true once the file has been written. Returns false after an error window is
        /// shown and closed, when loading, filling or saving throws.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document document = new Document();
                document.LoadFromFile(templateFilePath);
                // Each Replace call swaps every case-sensitive, whole-word match of the tag for
                // the given text, so the tags in the template must use exactly this spelling and
                // case.
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.DutiesPersonList, true, true);
                document.Replace("<DUTY1>", JWSchedulerDataObject.Congregation.Duty1Name, true, true);
                document.Replace("<DUTY2>", JWSchedulerDataObject.Congregation.Duty2Name, true, true);
                document.Replace("<DUTY3>", JWSchedulerDataObject.Congregation.Duty3Name, true, true);
                document.Replace("<DUTY4>", JWSchedulerDataObject.Congregation.Duty4Name, true, true);
                document.Replace("<DUTY5>", JWSchedulerDataObject.Congregation.Duty5Name, true, true);
                document.Replace("<DUTY6>", JWSchedulerDataObject.Congregation.Duty6Name, true, true);
                document.Replace("<DUTY7>", JWSchedulerDataObject.Congregation.Duty7Name, true, true);
                document.Replace("<DUTY8>", JWSchedulerDataObject.Congregation.Duty8Name, true, true);
                // The stamp is the localized printed label, a space, then the current local time
                // formatted with the user's date format setting.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                // Get data    
                string personsList;

                // Each of the eight blocks below repeats the same steps for one duty flag: filter
                // the active persons, join their display names with line breaks, then fill that
                // duty's list and count tags. The list is reset first so names from the previous
                // duty do not carry over.
                personsList = "";
                // ToList fixes the filtered set, so the loop, the Last check and the count all see
                // the same persons in PersonsListActive order.
                var duty1s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty1).ToList();
                foreach (var person in duty1s)
                {
                    personsList += person.DisplayName;
                    // A break follows every name except the last. Names X and Y yield "X", a
                    // newline, then "Y", with no trailing break. An empty selection leaves the
                    // list empty and the count "0".
                    if (person != duty1s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY1_LIST>", personsList, true, true);
                document.Replace("<DUTY1_COUNT>", duty1s.Count().ToString(), true, true);

                personsList = "";
                var duty2s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty2).ToList();
                foreach (var person in duty2s)
                {
                    personsList += person.DisplayName;
                    if (person != duty2s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY2_LIST>", personsList, true, true);
                document.Replace("<DUTY2_COUNT>", duty2s.Count().ToString(), true, true);

                personsList = "";
                var duty3s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty3).ToList();
                foreach (var person in duty3s)
                {
                    personsList += person.DisplayName;
                    if (person != duty3s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY3_LIST>", personsList, true, true);
                document.Replace("<DUTY3_COUNT>", duty3s.Count().ToString(), true, true);

                personsList = "";
                var duty4s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty4).ToList();
                foreach (var person in duty4s)
                {
                    personsList += person.DisplayName;
                    if (person != duty4s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY4_LIST>", personsList, true, true);
                document.Replace("<DUTY4_COUNT>", duty4s.Count().ToString(), true, true);

                personsList = "";
                var duty5s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty5).ToList();
                foreach (var person in duty5s)
                {
                    personsList += person.DisplayName;
                    if (person != duty5s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY5_LIST>", personsList, true, true);
                document.Replace("<DUTY5_COUNT>", duty5s.Count().ToString(), true, true);

                personsList = "";
                var duty6s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty6).ToList();
                foreach (var person in duty6s)
                {
                    personsList += person.DisplayName;
                    if (person != duty6s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY6_LIST>", personsList, true, true);
                document.Replace("<DUTY6_COUNT>", duty6s.Count().ToString(), true, true);

                personsList = "";
                var duty7s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty7).ToList();
                foreach (var person in duty7s)
                {
                    personsList += person.DisplayName;
                    if (person != duty7s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY7_LIST>", personsList, true, true);
                document.Replace("<DUTY7_COUNT>", duty7s.Count().ToString(), true, true);

                personsList = "";
                // Last of the eight blocks; after it every duty tag has been filled and the
                // document is ready to save.
                var duty8s = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForDuty8).ToList();
                foreach (var person in duty8s)
                {
                    personsList += person.DisplayName;
                    if (person != duty8s.Last())
                    {
                        personsList += Environment.NewLine;
                    }
                }
                document.Replace("<DUTY8_LIST>", personsList, true, true);
                document.Replace("<DUTY8_COUNT>", duty8s.Count().ToString(), true, true);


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
                    // Renders only page index 0 and stores it as PNG at the output path, whatever
                    // extension that path has.
                    var stream = document.SaveToImages(0, Spire.Doc.Documents.ImageType.Metafile);
                    stream.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                // Releases the document after a successful write; the catch blocks return without
                // reaching it.
                document.Close();
                return true;
            }
            catch (System.IO.IOException)
            {
                // Any IOException, from reading the template or from writing the output, shows
                // this same localized message in a modal window owned by the main window.
                // Dispatcher.Invoke waits for the dialog to close, so false is returned only
                // afterwards.
                Application.Current.Dispatcher.Invoke(delegate {
                    new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                StackTrace trace = new StackTrace(ex, true);
                // The last frame of the exception's trace belongs to this method, where it was
                // caught, so the line reported is the line here that made the failing call. It is
                // 0 when debug symbols are not available.
                int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

                Application.Current.Dispatcher.Invoke(delegate
                {
                    // Shows that line number together with the full exception text, including its
                    // stack trace.
                    new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return false;
            }
        }
        //This approach uses marshaling to ensure that the prompt message is executed on the UI thread.
    }
    
}
