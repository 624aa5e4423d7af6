/*
 * Fills a Word template with a table of people and their app status (last name, first name, PIN,
 * delegate, connection and notification setting) and saves it as Word, PDF, XPS or a PNG of the
 * first page. People are written either into one pseudo-group or, when split by field service
 * group, into one template copy per group. These copies are appended into one combined document
 * or, when sending individually, saved as one file per group for that group's overseer or servant.
 * Progress is pushed into the shared data object's CurrentProgress. The method returns a success
 * flag with the collected attachment keys, and errors are shown as dialogs on the UI thread
 * instead of being thrown.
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
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using static JW_Scheduler.Helpers.HelperMethods;
using static JW_Scheduler.Models.JWSchedulerDataObject;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;
using Image = System.Drawing.Image;

namespace JW_Scheduler.ReportPrinters.Persons
{
    internal class AppPersonsPrinter
    {
        /// <summary>
        /// Shared application state: the congregation, person lists, language strings and settings
        /// read here, and the CurrentProgress value this printer advances.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;

        #region Constructor
        public AppPersonsPrinter(JWSchedulerDataObject jWSchedulerDataObject)
        {
            JWSchedulerDataObject = jWSchedulerDataObject;
        }
        #endregion

        /// <summary>
        /// Returns false when any exception is caught, and attachments then holds whatever keys
        /// were added before the failure. outputFile is used only for the combined document; when
        /// sendIndividually is true each group file gets its own name and the passed value is
        /// overwritten.
        /// </summary>
        public (bool success, List<string> attachments) SaveSchedule(List<Person> persons, string filterText, bool separateByGroup, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
        {
            List<string> attachments = new List<string>();
            
            try
            {
                JWSchedulerDataObject.CurrentProgress = 0;
                // Each written person adds 100 / persons.Count to the progress; for example, 40
                // persons add 2.5 each.
                double iterator = 100.0 / persons.Count;
                // Stays an unloaded document until the first group with people loads the template;
                // if no group has people, this empty document is what the combined save writes.
                Document templateDocumentTemplate = new Document();
                // Without group separation a single pseudo-group is used; its ID -100 is never
                // compared in this method, and its name is filterText, so <GROUP_NAME> shows the
                // filter.
                List<FieldServiceGroup> groupsToIterate = new List<FieldServiceGroup>() { new FieldServiceGroup() { ID = -100, Name = filterText } };

                if (separateByGroup)
                    groupsToIterate = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned;

                // first records whether the template has been loaded yet; sectionCounter is the
                // index of the section whose table the current group fills.
                bool first = true;
                int sectionCounter = 0;

                foreach (var group in groupsToIterate)
                {
                    List<Person> personsList = new List<Person>();

                    Person overseerOrServant = null;
                    if (separateByGroup)
                    {
                        // The first person in the full list who is Overseer or Servant of this
                        // group; their ID names the per-group file and their PersonID forms the
                        // attachment key.
                        overseerOrServant = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.FieldServiceGroupID == group.ID
                        && (x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant));

                        // The key is congregation ID, a dash and PersonID, so congregation 123 and
                        // person 45 give 123-45. When sending individually, a key is added only if
                        // the group has at least one of the given persons, matching the groups
                        // that get a file. In combined mode every group with an overseer or
                        // servant gets a key, even one whose table stays empty.
                        if (overseerOrServant != null && (!sendIndividually || persons.Any(x => x.FieldServiceGroupID == group.ID)))
                            attachments.Add(JWSchedulerDataObject.Congregation.ID + "-" + overseerOrServant.PersonID.ToString());

                        // Only the passed persons in this group, sorted by FullNameReverse; the
                        // ungrouped branch keeps the caller's order.
                        personsList = persons.Where(x => x.FieldServiceGroupID == group.ID).OrderBy(x => x.FullNameReverse).ToList();
                    }
                    else
                    {
                        personsList = persons;
                    }

                    // Groups with no matching persons add no section and no file.
                    if (personsList.Count > 0)
                    {
                        // Sending individually loads a fresh document per group so each file holds
                        // one group; otherwise only the first non-empty group loads the template,
                        // and later groups append another copy.
                        if (first || sendIndividually)
                        {
                            templateDocumentTemplate = new Document();
                            templateDocumentTemplate.LoadFromFile(templateFilePath);
                            sectionCounter = 0;
                            first = false;
                        }
                        else
                        {
                            // The appended template lands after the existing sections;
                            // incrementing sectionCounter expects each copy to bring exactly one
                            // section, so the index points at the newest copy.
                            templateDocumentTemplate.InsertTextFromFile(templateFilePath, FileFormat.Docx);
                            sectionCounter++;
                        }

                        // Replace works over the whole document with case-sensitive whole-word
                        // matching, but earlier copies already had their placeholders replaced, so
                        // only the new copy changes; that is how each section gets its own group
                        // name.
                        templateDocumentTemplate.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                        templateDocumentTemplate.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.AppPersons, true, true);
                        templateDocumentTemplate.Replace("<CONGREGATION_ID_LABEL>", JWSchedulerDataObject.CongregationLanguageUI.Congregation + JWSchedulerDataObject.CongregationLanguageUI.SPACECHAR + JWSchedulerDataObject.CongregationLanguageUI.ID, true, true);
                        templateDocumentTemplate.Replace("<CONGREGATION_ID>", JWSchedulerDataObject.Congregation.ID, true, true);
                        templateDocumentTemplate.Replace("<CONGREGATION_PIN_LABEL>", JWSchedulerDataObject.CongregationLanguageUI.CongregationPIN, true, true);
                        templateDocumentTemplate.Replace("<CONGREGATION_PIN>", JWSchedulerDataObject.Congregation.CongregationPIN, true, true);
                        templateDocumentTemplate.Replace("<GROUP_NAME>", group.Name, true, true);
                        templateDocumentTemplate.Replace("<LAST_NAME>", JWSchedulerDataObject.CongregationLanguageUI.LastName, true, true);
                        templateDocumentTemplate.Replace("<FIRST_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FirstName, true, true);
                        templateDocumentTemplate.Replace("<PIN>", JWSchedulerDataObject.CongregationLanguageUI.PIN, true, true);
                        templateDocumentTemplate.Replace("<DELEGATE>", JWSchedulerDataObject.CongregationLanguageUI.Delegate, true, true);
                        templateDocumentTemplate.Replace("<CONNECTED>", JWSchedulerDataObject.CongregationLanguageUI.Connected, true, true);
                        templateDocumentTemplate.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                        // The third table of the current section holds the person rows; i starts
                        // at 1 because row 1 is the template's first data row and row 0 is left as
                        // it is.
                        Table t = templateDocumentTemplate.Sections[sectionCounter].Tables[2] as Table;
                        int i = 1;

                        foreach (Person person in personsList)
                        {
                            JWSchedulerDataObject.CurrentProgress += iterator;

                            string delegateName = "";
                            // DelegateID 0 means no delegate; a delegate not found in Persons also
                            // leaves the cell blank.
                            if (person.DelegateID != 0)
                            {
                                Person DelegatePerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == person.DelegateID && person.CongregationID == JWSchedulerDataObject.Congregation.ID);

                                if (DelegatePerson != null)
                                    delegateName = DelegatePerson.DisplayName;
                            }

                            // Precedence is Delegated if anyone in PersonsListHere has this person
                            // as delegate, else the reported AppVersion, else No; a person with an
                            // AppVersion who is also someone's delegate shows Delegated.
                            string connected = JWSchedulerDataObject.CongregationLanguageUI.No;
                            if (JWSchedulerDataObject.PersonsListHere.Any(x => x.DelegateID == person.PersonID))
                                connected = JWSchedulerDataObject.CongregationLanguageUI.Delegated;
                            else if (!String.IsNullOrWhiteSpace(person.AppVersion))
                                connected = person.AppVersion;

                            // Both flags give All, only the information-board flag gives
                            // Congregation, and only the assignments flag gives Schedule; with
                            // neither, the literal text Disabled is printed.
                            string notifications = "Disabled";
                            if (person.NotificationsInformationBoardAndEvents && person.NotificationsAssignmentsAndDuties)
                            {
                                notifications = JWSchedulerDataObject.CongregationLanguageUI.All;
                            }
                            else if (person.NotificationsInformationBoardAndEvents)
                            {
                                notifications = JWSchedulerDataObject.CongregationLanguageUI.Congregation;
                            }
                            else if (person.NotificationsAssignmentsAndDuties)
                            {
                                notifications = JWSchedulerDataObject.CongregationLanguageUI.Schedule;
                            }

                            // Row 1 already exists in the template with a paragraph in each cell,
                            // so its text is set in place and keeps the template's formatting.
                            if (i == 1)
                            {
                                t.Rows[i].Cells[0].Paragraphs[0].Text = person.LastName;
                                t.Rows[i].Cells[1].Paragraphs[0].Text = person.FirstName;
                                string pin = person.PIN.ToString();

                                // Only show PIN if is app user
                                if (!JWSchedulerDataObject.PersonsListApp.Any(x => x.PersonID == person.PersonID))
                                    pin = JWSchedulerDataObject.CongregationLanguageUI.NA;

                                t.Rows[i].Cells[2].Paragraphs[0].Text = pin;
                                t.Rows[i].Cells[3].Paragraphs[0].Text = delegateName;
                                t.Rows[i].Cells[4].Paragraphs[0].Text = connected;
                                t.Rows[i].Cells[5].Paragraphs[0].Text = notifications;
                            }
                            else
                            {
                                // Later rows are appended with the row format copied, and each
                                // cell gets a new paragraph with its alignment set explicitly:
                                // names left, the other columns centred.
                                t.AddRow(true);

                                Paragraph k = t.Rows[i].Cells[0].AddParagraph();
                                k.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                k.Text = person.LastName;

                                Paragraph f = t.Rows[i].Cells[1].AddParagraph();
                                f.Format.HorizontalAlignment = HorizontalAlignment.Left;
                                f.Text = person.FirstName;

                                string pin = person.PIN.ToString();

                                // Only show PIN if is app user
                                if (!JWSchedulerDataObject.PersonsListApp.Any(x => x.PersonID == person.PersonID))
                                    pin = JWSchedulerDataObject.CongregationLanguageUI.NA;

                                Paragraph p = t.Rows[i].Cells[2].AddParagraph();
                                p.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                p.Text = pin;

                                Paragraph d = t.Rows[i].Cells[3].AddParagraph();
                                d.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                d.Text = delegateName;

                                Paragraph o = t.Rows[i].Cells[4].AddParagraph();
                                o.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                o.Text = connected;

                                Paragraph n = t.Rows[i].Cells[5].AddParagraph();
                                n.Format.HorizontalAlignment = HorizontalAlignment.Center;
                                n.Text = notifications;
                            }

                            i++;
                        }

                        // Each group's document is saved and closed here before the next group
                        // loads a new one; a group without an overseer or servant is filled but
                        // never saved.
                        if (sendIndividually)
                        {
                            if (overseerOrServant != null)
                            {
                                // The name joins the attachments folder, the overseer's ID, an
                                // underscore, the group name, a space, the localised report name
                                // and the extension for the chosen format.
                                outputFile = ProgramConstants.ATTACHMENTS_FOLDER + overseerOrServant.ID + "_" + group.Name + " " + JWSchedulerDataObject.CongregationLanguageUI.AppPersons + HelperMethods.GetAttachmentExtension(fileFormat);

                                if (fileFormat == ReportFileFormats.Word)
                                {
                                    templateDocumentTemplate.SaveToFile(outputFile, FileFormat.Docx);
                                }
                                else if (fileFormat == ReportFileFormats.PDF)
                                {
                                    templateDocumentTemplate.SaveToFile(outputFile, FileFormat.PDF);
                                }
                                else if (fileFormat == ReportFileFormats.XPS)
                                {
                                    templateDocumentTemplate.SaveToFile(outputFile, FileFormat.XPS);
                                }
                                else if (fileFormat == ReportFileFormats.Image)
                                {
                                    // Only the first page is rendered to the image.
                                    Image im1 = templateDocumentTemplate.SaveToImages(0, ImageType.Bitmap);
                                    im1.Save(outputFile, ImageFormat.Png);
                                }
                            }

                            templateDocumentTemplate.Close();
                        }
                    }
                }

                // In combined mode every group shares one document, saved once to outputFile after
                // the loop.
                if (!sendIndividually)
                {
                    if (fileFormat == ReportFileFormats.Word)
                    {
                        templateDocumentTemplate.SaveToFile(outputFile, FileFormat.Docx);
                    }
                    else if (fileFormat == ReportFileFormats.PDF)
                    {
                        templateDocumentTemplate.SaveToFile(outputFile, FileFormat.PDF);
                    }
                    else if (fileFormat == ReportFileFormats.XPS)
                    {
                        templateDocumentTemplate.SaveToFile(outputFile, FileFormat.XPS);
                    }
                    else if (fileFormat == ReportFileFormats.Image)
                    {
                        Image im1 = templateDocumentTemplate.SaveToImages(0, ImageType.Bitmap);
                        im1.Save(outputFile, ImageFormat.Png);
                    }

                    templateDocumentTemplate.Close();
                }

                return (true, attachments);
            }
            catch (IOException)
            {
                // An IOException is reported as the output file being open elsewhere.
                // Dispatcher.Invoke shows the modal dialog on the UI thread whichever thread runs
                // the save, and waits until it is closed.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorView customErrorView = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorView.ShowDialog();
                }));
                return (false, attachments);
            }
            catch (Exception ex)
            {
                StackTrace lineTrace = new StackTrace(ex, true);
                // The last frame of the exception's trace is this method, so the number points at
                // where the failure left SaveSchedule; without debug symbols it is 0.
                int line = lineTrace.GetFrame(lineTrace.FrameCount - 1).GetFileLineNumber();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CustomErrorLargeView customErrorLargeView = new CustomErrorLargeView("SaveSchedule() - Line: " + line.ToString() + Environment.NewLine + ex.ToString())
                    {
                        Owner = Application.Current.MainWindow,
                        DataContext = this
                    };
                    customErrorLargeView.ShowDialog();
                }));
                return (false, attachments);
            }
        }
    }
}
