/*
 * Produces a single-placeholder name list from a template. People are sorted by reversed name, or
 * by family with heads first when the family filter is selected. Each person is written as a line,
 * optionally followed by privilege and pioneer abbreviations from GetPersonTags. All lines are
 * joined into one string that replaces <MEMBERS_LIST>, and the document is saved in the requested
 * format. Errors are reported through modal dialogs on the UI thread, and the method returns
 * false.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Persons
{
    internal class PersonListPrinter
    {
        #region Pass in Threading

        /// <summary>
        /// Supplies the selected filter, language strings, settings and the progress value that
        /// SaveSchedule updates.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        public PersonListPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        #endregion Pass in Threading

        public bool SaveSchedule(List<Person> persons, string filterText, bool includePrivilegeTags, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Progress step per person; for 20 persons each adds 5. With zero persons it is
                // positive infinity.
                double reportProgressPercent = 100d / persons.Count();

                // Load the doc template.
                Document doc = new Document();
                doc.LoadFromFile(templateFilePath);
                // The report title is the localized label for the currently selected filter index.
                doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.PersonsViewFiltersCongregationUI[JWSchedulerDataObject.SelectedFilter], true, true);
                doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                doc.Replace("<FILTER>", filterText, true, true);
                doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                string personsNames = "";

                // Filter index 1 is the family view.
                if (JWSchedulerDataObject.SelectedFilter == 1)
                {
                    // View by Family - Need to sort by family ID and display the "family head" first
                    persons = persons.OrderBy(x => x.FamilyID).ThenByDescending(x => x.FamilyHead).ThenBy(x => x.FullNameReverse).ToList();
                }
                else
                {
                    persons = persons.OrderBy(x => x.FullNameReverse).ToList();
                }

                foreach (Person person in persons)
                {
                    JWSchedulerDataObject.CurrentProgress += reportProgressPercent;
                    // In the family view every non-head is indented by three spaces, including
                    // people who belong to no family.
                    if (JWSchedulerDataObject.SelectedFilter == 1 && !person.FamilyHead)
                    {
                        personsNames = personsNames + "   " + person.DisplayName;
                    }
                    else
                    {
                        personsNames = personsNames + person.DisplayName;
                    }

                    if (includePrivilegeTags)
                    {
                        personsNames = personsNames + " " + GetPersonTags(person) + "\u000B";
                    }
                    else
                    {
                        personsNames = personsNames + "\u000B";
                    }
                }

                // One replacement inserts the whole accumulated list at once.
                doc.Replace("<MEMBERS_LIST>", personsNames, true, true);

                if (fileFormat == ReportFileFormats.Word)
                {
                    doc.SaveToFile(outputFile, FileFormat.Docx2010);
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
                    // The image format renders only the first page.
                    System.Drawing.Image bmp = doc.SaveToImages(0, ImageType.Bitmap);
                    bmp.Save(outputFile, ImageFormat.Png);
                }
                doc.Close();
                return true;
            }
            catch (IOException)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                StackTrace st = new StackTrace(ex, true);
                int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    }.ShowDialog();
                });
                return false;
            }
        }

        /// <summary>
        /// Returns the privilege tag followed by the pioneer tag, for example "(&lt;elder&gt;)
        /// (&lt;regular pioneer&gt;)". The result is empty when neither value matches. It starts
        /// with a space when only a pioneer status applies, because the pioneer tag has a leading
        /// space.
        /// </summary>
        private string GetPersonTags(Person person)
        {
            string names = "";
            if (person.Privilege == Privilege.E)
            {
                names = names + "(" + JWSchedulerDataObject.CongregationLanguageUI.ElderAbbreviation + ")";
            }
            else if (person.Privilege == Privilege.MS)
            {
                names = names + "(" + JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation + ")";
            }
            else if (person.Privilege == Privilege.P)
            {
                names = names + "(" + JWSchedulerDataObject.CongregationLanguageUI.PublisherAbbreviation + ")";
            }
            else if (person.Privilege == Privilege.UBP)
            {
                names = names + "(" + JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisherAbbreviation + ")";
            }

            if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
            {
                names = names + " (" + JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneerAbbreviation + ")";
            }
            else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer)
            {
                names = names + " (" + JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerAbbreviation + ")";
            }
            else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
            {
                names = names + " (" + JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneerAbbreviation + ")";
            }
            return names;
        }
    }
}
