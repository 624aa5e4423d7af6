/*
 * Fills a Word template with congregation details and the rosters of active persons for four
 * field-service assignment kinds, then saves it as Word, PDF, XPS or a PNG image. The one public
 * method loads the template and replaces each placeholder in turn. It then writes the result and
 * returns true. Any exception is caught, shown to the user in a modal dialog on the UI dispatcher,
 * and turned into false. Apart from the current time, every name, label, person and setting comes
 * from the injected data object.
 */
using JW_Scheduler.Models;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace JW_Scheduler.ReportPrinters.FieldService
{
    class FieldServiceAssignmentsPersonListPrinter
    {
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public FieldServiceAssignmentsPersonListPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jWSchedulerDataObject;
        }

        /// <summary>
        /// Callers get true once the output is written, or false after an error dialog has already
        /// been shown, so they need not report the failure themselves.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, UI_Objects.Enums.ReportFileFormats fileFormat)
        {
            try
            {


                var document = new Document();
                document.LoadFromFile(templateFilePath);

                // The two true arguments make each replacement case-sensitive and whole-word, so a
                // placeholder must appear in the template exactly as spelled here.
                document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceAssignmentsPersonList, true, true);
                document.Replace("<PUBLIC_WITNESSING>", JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessing, true, true);
                document.Replace("<CONDUCT_FIELD_SERVICE_MEETINGS>", JWSchedulerDataObject.CongregationLanguageUI.ConductFieldServiceMeetings, true, true);
                document.Replace("<CUSTOM_FIELD_SERVICE>", JWSchedulerDataObject.Congregation.CustomFSAssignmentName, true, true);
                document.Replace("<FIELD_SERVICE_PRAYERS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServicePrayers, true, true);
                // The stamp is the localized "printed" label, a space, then the current local time
                // in the user's configured date format.
                document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);


                // Each roster takes the active persons with one flag set and puts their display
                // names on separate lines, with no line break after the last name. For example,
                // three persons give three lines and a count of 3. No persons give empty list text
                // and a count of 0.
                string personStr = "";
                var persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicWitnessing).ToList();
                foreach (var person in persons)
                {
                    personStr += person.DisplayName;
                    // Comparing against the last element is what leaves out the trailing newline.
                    if (person != persons.Last())
                    {
                        personStr += Environment.NewLine;
                    }
                }

                document.Replace("<PUBLIC_WITNESSING_LIST>", personStr, true, true);
                document.Replace("<PUBLIC_WITNESSING_COUNT>", persons.Count().ToString(), true, true);

                // personStr must be cleared before each roster, or the next roster would be
                // appended to the previous one.
                personStr = "";
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForConductFSGroups).ToList();
                foreach (var person in persons)
                {
                    personStr += person.DisplayName;
                    if (person != persons.Last())
                    {
                        personStr += Environment.NewLine;
                    }
                }

                document.Replace("<CONDUCT_FIELD_SERVICE_MEETINGS_LIST>", personStr, true, true);
                document.Replace("<CONDUCT_FIELD_SERVICE_MEETINGS_COUNT>", persons.Count().ToString(), true, true);


                personStr = "";
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForCustomFS).ToList();
                foreach (var person in persons)
                {
                    personStr += person.DisplayName;
                    if (person != persons.Last())
                    {
                        personStr += Environment.NewLine;
                    }
                }

                document.Replace("<CUSTOM_FIELD_SERVICE_LIST>", personStr, true, true);
                document.Replace("<CUSTOM_FIELD_SERVICE_COUNT>", persons.Count().ToString(), true, true);

                personStr = "";
                persons = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForFSPrayers).ToList();
                foreach (var person in persons)
                {
                    personStr += person.DisplayName;
                    if (person != persons.Last())
                    {
                        personStr += Environment.NewLine;
                    }
                }

                document.Replace("<FIELD_SERVICE_PRAYERS_LIST>", personStr, true, true);
                document.Replace("<FIELD_SERVICE_PRAYERS_COUNT>", persons.Count().ToString(), true, true);



                // Image output renders only page index 0 as a bitmap and writes it with PNG
                // encoding, so any later pages are not included.
                if (fileFormat == UI_Objects.Enums.ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == UI_Objects.Enums.ReportFileFormats.Image)
                {
                    var image = document.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                document.Close();

                return true;

            }
            catch (IOException)
            {
                // An IOException, such as one raised when the output file is open in another
                // program, shows the short "please close the file" message. Dispatcher.Invoke
                // creates the modal dialog on the UI thread, whichever thread runs this method.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;

            }
            catch (Exception ex)
            {
                // The last frame of an exception's trace is the outermost one, which is this
                // method. The reported line is therefore the line here whose call threw, and it is
                // 0 when no debug symbols are available.
                var st = new StackTrace(ex, true);
                var frame = st.GetFrame(st.FrameCount - 1);
                var line = frame.GetFileLineNumber();

                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString()) { Owner = System.Windows.Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;
            }
        }

      
    }
}
