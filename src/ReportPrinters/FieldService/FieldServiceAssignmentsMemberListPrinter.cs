/*
 * Fills a Word template with a congregation's field service assignment lists and writes it as
 * Word, PDF, XPS or a PNG image. SaveSchedule loads the template with Spire.Doc and replaces
 * header tokens with the congregation name, localized labels and a printed date. For public
 * witnessing, field service prayers and conducting groups, it builds a newline-separated list of
 * matching active persons plus a count. Values come only from the JWSchedulerDataObject passed to
 * the constructor. Any exception is shown in a modal dialog on the UI thread and makes the method
 * return false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;

namespace JW_Scheduler.ReportPrinters.FieldService
{
    internal class FieldServiceAssignmentsMemberListPrinter
    {
        /// <summary>
        /// Supplies the congregation name, localized labels, the date format setting and
        /// PersonsListActive. It is assigned once, in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public FieldServiceAssignmentsMemberListPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }


        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // Both true flags request a case-sensitive, whole-word match. Because each token
                // includes its closing '>', <PUBLIC_WITNESSING> does not match inside
                // <PUBLIC_WITNESSING_LIST>.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceAssignmentsMemberList, true, true);

                doc.Replace("<PUBLIC_WITNESSING>", JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessing, true, true);
                doc.Replace("<FIELD_SERVICE_PRAYERS>", JWSchedulerDataObject.CongregationLanguageUI.FieldServicePrayers, true, true);
                doc.Replace("<CONDUCT_FIELD_SERVICE_GROUPS>", JWSchedulerDataObject.CongregationLanguageUI.ConductFieldServiceMeetings, true, true);

                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                string list = "";
                // Selects active persons flagged for public witnessing, keeping the order of
                // PersonsListActive. A newline follows every name except the last, so two matches
                // X and Y give "X", newline, "Y". When nothing matches, the list is empty and the
                // count is 0.
                var tempList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForPublicWitnessing).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<PUBLIC_WITNESSING_LIST>", list, true, true);
                doc.Replace("<PUBLIC_WITNESSING_COUNT>", tempList.Count().ToString(), true, true);


                // list is cleared before reuse so that the prayer list does not start with the
                // witnessing names.
                list = "";
                tempList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForFSPrayers).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<FIELD_SERVICE_PRAYERS_LIST>", list, true, true);
                doc.Replace("<FIELD_SERVICE_PRAYERS_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.PersonsListActive.Where(x => x.UseForConductFSGroups).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<CONDUCT_FIELD_SERVICE_GROUPS_LIST>", list, true, true);
                doc.Replace("<CONDUCT_FIELD_SERVICE_GROUPS_COUNT>", tempList.Count().ToString(), true, true);



                // For a format outside these four branches, no file is written, yet true is still
                // returned.
                if (fileFormat == ReportFileFormats.Word)
                {
                    doc.SaveToFile(outputFile, FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    doc.SaveToFile(outputFile, FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    doc.SaveToFile(outputFile, FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Only the first page (index 0) is rendered, and that metafile is saved with
                    // PNG encoding.
                    System.Drawing.Image image = doc.SaveToImages(0, ImageType.Metafile);
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // Dispatcher.Invoke shows the modal dialog on the UI thread and waits for it to
                // close before false is returned.
                Application.Current.Dispatcher.Invoke(new Action(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;
            }
            catch (Exception e)
            {
                // The final frame of a caught exception's trace is this method, so line points
                // into SaveSchedule. Without debug symbols it is 0.
                StackTrace st = new StackTrace(e, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;
            }
        }
    }
}
