/*
 * Fills a Word template with a congregation's duty rosters and writes it out as Word, PDF, XPS or
 * a PNG image. SaveSchedule loads the template with Spire.Doc and replaces header tokens with the
 * congregation name, localized labels and a printed date. For each of seven duties it then builds
 * a newline-separated list of matching active members and their count, and puts them into the
 * matching _LIST and _COUNT tokens. All values are read from the JWSchedulerDataObject given to
 * the constructor. Any exception is shown in a modal dialog on the UI thread and returns false
 * instead of propagating.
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

namespace JW_Scheduler.ReportPrinters.Duties
{
    internal class DutiesMemberListPrinter
    {
        /// <summary>
        /// Source of every value in the report: congregation and duty names, localized labels, the
        /// date format setting and the active member list. It is set once, in the constructor.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public DutiesMemberListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }


        /// <summary>
        /// Returns true after the save branch runs and false if any step throws.
        /// </summary>
        public bool SaveSchedule(string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);

                // In each Replace call the two true flags ask Spire.Doc for a case-sensitive,
                // whole-word match. Each label token includes its closing '>', so <ATTENDANT>
                // cannot match inside <ATTENDANT_LIST>. This is why the label replacements can
                // safely run before the list replacements.
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<SCHEDULE_NAME>", JWSchedulerDataObject.CongregationLanguageUI.DutiesMemberList, true, true);

                doc.Replace("<ATTENDANT>", JWSchedulerDataObject.CongregationLanguageUI.Attendant, true, true);
                doc.Replace("<SECURITY>", JWSchedulerDataObject.Congregation.SecurityName, true, true);
                doc.Replace("<MICROPHONES>", JWSchedulerDataObject.CongregationLanguageUI.Microphones, true, true);

                doc.Replace("<CUSTOM_DUTY1>", JWSchedulerDataObject.Congregation.CustomDuty1Name, true, true);
                doc.Replace("<CUSTOM_DUTY2>", JWSchedulerDataObject.Congregation.CustomDuty2Name, true, true);
                doc.Replace("<CUSTOM_DUTY3>", JWSchedulerDataObject.Congregation.CustomDuty3Name, true, true);
                doc.Replace("<CUSTOM_DUTY4>", JWSchedulerDataObject.Congregation.CustomDuty4Name, true, true);

                // Joins the localized label and the current local date with one space, formatting
                // the date with the format string from Settings.DateFormat.
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                string list = "";


                // Lists only members of MembersListActive with UseForAttendant set, in that list's
                // order. The loop adds a newline after every name except the last, so names A, B,
                // C become "A", newline, "B", newline, "C", with no trailing break. When no member
                // matches, the list is an empty string and the count is 0. Each duty below follows
                // the same pattern.
                var tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForAttendant).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    // A newline is left out only for the item that compares equal to the final
                    // element of tempList.
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<ATTENDANT_LIST>", list, true, true);
                doc.Replace("<ATTENDANT_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                // list is reset before each duty so that names from the previous duty do not carry
                // over.
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForSecurity).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<SECURITY_LIST>", list, true, true);
                doc.Replace("<SECURITY_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForMicrophone).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<MICROPHONES_LIST>", list, true, true);
                doc.Replace("<MICROPHONES_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForCustomDuty1).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<CUSTOM_DUTY1_LIST>", list, true, true);
                doc.Replace("<CUSTOM_DUTY1_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForCustomDuty2).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<CUSTOM_DUTY2_LIST>", list, true, true);
                doc.Replace("<CUSTOM_DUTY2_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForCustomDuty3).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<CUSTOM_DUTY3_LIST>", list, true, true);
                doc.Replace("<CUSTOM_DUTY3_COUNT>", tempList.Count().ToString(), true, true);


                list = "";
                tempList = JWSchedulerDataObject.MembersListActive.Where(x => x.UseForCustomDuty4).ToList();
                foreach (var item in tempList)
                {
                    list += item.DisplayName;
                    if (item != tempList.Last())
                    {
                        list += Environment.NewLine;
                    }
                }

                doc.Replace("<CUSTOM_DUTY4_LIST>", list, true, true);
                doc.Replace("<CUSTOM_DUTY4_COUNT>", tempList.Count().ToString(), true, true);


                // For any ReportFileFormats value other than these four, no file is written, but
                // the method still returns true.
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
                    // Only page index 0 is rendered, as a metafile, and it is then written with
                    // PNG encoding. Later pages of a longer roster do not appear in the image.
                    System.Drawing.Image image = doc.SaveToImages(0, ImageType.Metafile);
                    image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
                }

                doc.Close();

                return true;
            }
            catch (IOException)
            {
                // An IOException shows the text from ProgramUI.FileAlreadyExistsPleaseClose.
                // Dispatcher.Invoke runs the modal dialog on the UI thread and blocks this call
                // until the user closes it.
                Application.Current.Dispatcher.Invoke(new Action(() => new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;
            }
            catch (Exception e)
            {
                // Passing true reads file and line information from debug symbols. The last frame
                // of a caught exception's trace is this method, so line is the SaveSchedule line
                // that was running. It is 0 when no symbols are available.
                StackTrace st = new StackTrace(e, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() => new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog()));
                return false;
            }
        }
    }
}
