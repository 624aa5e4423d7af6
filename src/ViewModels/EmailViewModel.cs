using Google.Apis.Auth.OAuth2;
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// The email screen: the recipients, the attachments and the subject and message taken from
    /// an email template. Quick steps and the print screen fill it through AddQuickStepEmails,
    /// AddEmail and AddEmailAttachments.
    /// </summary>
    internal class EmailViewModel : ObservableObject
    {
        private string _emailSubject = "";
        private string _emailMessage = "";
        private bool _emailTemplatesCustomSelected;
        private EmailTemplate _selectedCustomEmailTemplate;
        private EmailTemplate _selectedDefaultEmailTemplate;
        private int _selectedEmailFilterPeriod;
        private int _selectedSpecialEmailFilter;

        public EmailViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;

            // One period a week, Monday to Sunday, from four weeks back to six months ahead. The
            // current week is selected.
            for (DateTime date = HelperMethods.GetPreviousWeekday(DateTime.Now.Date, DayOfWeek.Monday).AddDays(-28); date <= DateTime.Now.AddMonths(6); date = date.AddDays(7))
            {
                EmailFilterPeriods.Add(new Week { Date = date, DisplayDate = HelperMethods.GetDateRangeString(date, date.AddDays(6), JWSchedulerDataObject.Settings.DateRangeFormat, JWSchedulerDataObject.ProgramLanguageCultureInfo, false, false) });
            }
            _selectedEmailFilterPeriod = 4;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        /// <summary>
        /// One entry per recipient, with the send type held in SendCc and SendBcc.
        /// </summary>
        public ObservableCollection<Email> Emails { get; } = new ObservableCollection<Email>();

        /// <summary>
        /// The persons the last AddQuickStepEmails gathered, in the order found.
        /// </summary>
        public List<Person> PersonsToEmail { get; private set; } = new List<Person>();

        public ObservableCollection<EmailAttachment> EmailAttachments { get; } = new ObservableCollection<EmailAttachment>();

        public string EmailSubject
        {
            get { return _emailSubject; }
            set
            {
                if (_emailSubject != value)
                {
                    _emailSubject = value;
                    RaisePropertyChanged("EmailSubject");
                }
            }
        }

        public string EmailMessage
        {
            get { return _emailMessage; }
            set
            {
                if (_emailMessage != value)
                {
                    _emailMessage = value;
                    RaisePropertyChanged("EmailMessage");
                }
            }
        }

        /// <summary>
        /// True when the template is taken from the custom templates, false for the default ones.
        /// </summary>
        public bool EmailTemplatesCustomSelected
        {
            get { return _emailTemplatesCustomSelected; }
            set
            {
                if (_emailTemplatesCustomSelected != value)
                {
                    _emailTemplatesCustomSelected = value;
                    RaisePropertyChanged("EmailTemplatesCustomSelected");
                }
            }
        }

        public EmailTemplate SelectedCustomEmailTemplate
        {
            get { return _selectedCustomEmailTemplate; }
            set
            {
                if (_selectedCustomEmailTemplate != value)
                {
                    _selectedCustomEmailTemplate = value;
                    RaisePropertyChanged("SelectedCustomEmailTemplate");
                }
            }
        }

        public EmailTemplate SelectedDefaultEmailTemplate
        {
            get { return _selectedDefaultEmailTemplate; }
            set
            {
                if (_selectedDefaultEmailTemplate != value)
                {
                    _selectedDefaultEmailTemplate = value;
                    RaisePropertyChanged("SelectedDefaultEmailTemplate");
                }
            }
        }

        /// <summary>
        /// The weeks the assignment filters can be limited to; each Date is the week's Monday.
        /// </summary>
        public List<Week> EmailFilterPeriods { get; } = new List<Week>();

        /// <summary>
        /// Index into EmailFilterPeriods; an index outside the list (such as -1) means every
        /// assignment from today on.
        /// </summary>
        public int SelectedEmailFilterPeriod
        {
            get { return _selectedEmailFilterPeriod; }
            set
            {
                if (_selectedEmailFilterPeriod != value)
                {
                    _selectedEmailFilterPeriod = value;
                    RaisePropertyChanged("SelectedEmailFilterPeriod");
                }
            }
        }

        /// <summary>
        /// An EmailSpecialFilterTypes value: who AddQuickStepEmails gathers.
        /// </summary>
        public int SelectedSpecialEmailFilter
        {
            get { return _selectedSpecialEmailFilter; }
            set
            {
                if (_selectedSpecialEmailFilter != value)
                {
                    _selectedSpecialEmailFilter = value;
                    RaisePropertyChanged("SelectedSpecialEmailFilter");
                }
            }
        }

        #region Methods

        /// <summary>
        /// Adds the person's address with the given send type. A person without an address, or
        /// whose address is already listed, is not added again.
        /// </summary>
        public void AddEmail(Person person, EmailSendTypes emailSendType)
        {
            if (person == null || string.IsNullOrWhiteSpace(person.Email) || Emails.Any(x => x.EmailAddress == person.Email))
                return;

            Emails.Add(new Email
            {
                PersonID = person.ID,
                Name = person.DisplayName,
                EmailAddress = person.Email,
                SendCc = emailSendType == EmailSendTypes.CC,
                SendBcc = emailSendType == EmailSendTypes.BCC
            });
        }

        public void AddEmailAttachments(EmailAttachment emailAttachment)
        {
            EmailAttachments.Add(emailAttachment);
        }

        /// <summary>
        /// Removes every recipient and attachment, so a new email starts empty.
        /// </summary>
        public void ClearExistingEmails()
        {
            Emails.Clear();
            PersonsToEmail = new List<Person>();
            EmailAttachments.Clear();
        }

        /// <summary>
        /// Gathers the persons the special filter names, within the selected field service group
        /// (ID -1 for every group) and, for assignments and duties, the selected period, and makes
        /// them the To recipients in place of those of the last email.
        /// </summary>
        public void AddQuickStepEmails()
        {
            Emails.Clear();
            Week period = EmailFilterPeriods.ElementAtOrDefault(SelectedEmailFilterPeriod);
            DateTime startDate = period?.Date.Date ?? DateTime.Now.Date;
            DateTime endDate = period?.Date.Date.AddDays(6) ?? DateTime.MaxValue.Date;
            Func<DateTime, bool> inPeriod = date => date.Date >= startDate && date.Date <= endDate;

            int groupID = JWSchedulerDataObject.SelectedFieldServiceGroup?.ID ?? -1;
            List<Person> persons = JWSchedulerDataObject.Persons.Where(x => !x.Moved && (groupID == -1 || x.FieldServiceGroupID == groupID)).ToList();

            List<int> clmPersonIDs = JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID != 0 && inPeriod(x.Date)).Select(x => x.PersonID).ToList();
            List<int> clmSchoolPersonIDs = JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID != 0 && x.IsSchoolPart && inPeriod(x.Date)).Select(x => x.PersonID).ToList();
            List<int> weekendPersonIDs = JWSchedulerDataObject.Assignments.Where(x => x.PersonID != 0 && x.Type != AssignmentTypes.FieldServiceConductor && x.Type != AssignmentTypes.CustomFieldService && inPeriod(x.Date)).Select(x => x.PersonID).ToList();
            List<int> fieldServicePersonIDs = JWSchedulerDataObject.Assignments.Where(x => x.PersonID != 0 && (x.Type == AssignmentTypes.FieldServiceConductor || x.Type == AssignmentTypes.CustomFieldService) && inPeriod(x.Date)).Select(x => x.PersonID).ToList();
            List<int> dutyPersonIDs = JWSchedulerDataObject.Duties.Where(x => x.UserID != 0 && x.AssignTo == DutyAssignedToTypes.Person && inPeriod(x.Date)).Select(x => x.UserID).ToList();

            // Each printer keeps a "congregationID-personID" key for every person its report names.
            List<Person> personsInReport = JWSchedulerDataObject.Persons.Concat(JWSchedulerDataObject.PublicSpeakers).Where(x => JWSchedulerDataObject.PersonsWithPart.Contains(x.ID)).GroupBy(x => x.ID).Select(x => x.First()).ToList();

            List<Person> personsToEmail;
            switch ((EmailSpecialFilterTypes)SelectedSpecialEmailFilter)
            {
                case EmailSpecialFilterTypes.Everyone:
                    // The persons the persons view's filter chooses (elders, group overseers, ...),
                    // whatever assignment filter was left set.
                    personsToEmail = JWSchedulerDataObject.PersonsFilter;
                    break;
                case EmailSpecialFilterTypes.EveryoneInReport:
                    personsToEmail = personsInReport;
                    break;
                case EmailSpecialFilterTypes.AllPersonsWithChairmanOrAuxiliaryCounselorAssignments:
                    personsToEmail = persons.Where(x => JWSchedulerDataObject.CLMAssignments.Any(y => y.PersonID == x.PersonID && (y.PartType == PartTypes.Chairman || y.PartType == PartTypes.AuxiliaryCounselor) && inPeriod(y.Date))).ToList();
                    break;
                case EmailSpecialFilterTypes.AllPersonsWithCBSConductors:
                    personsToEmail = persons.Where(x => JWSchedulerDataObject.CLMAssignments.Any(y => y.PersonID == x.PersonID && y.PartType == PartTypes.CBS && inPeriod(y.Date))).ToList();
                    break;
                case EmailSpecialFilterTypes.AllPersonsWithWatchtowerStudyConductors:
                    // The conductor and the assistants the congregation's responsibilities name.
                    Congregation congregation = JWSchedulerDataObject.Congregation;
                    personsToEmail = persons.Where(x => new[] { congregation.WatchtowerStudyConductorPersonID, congregation.WatchtowerStudyConductorAssistant1PersonID, congregation.WatchtowerStudyConductorAssistant2PersonID }.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithCLMAssignmentsAll:
                    personsToEmail = persons.Where(x => clmPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithCLMAssignmentsSchool:
                    personsToEmail = persons.Where(x => clmSchoolPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithCLMAssignmentsNonSchool:
                    personsToEmail = persons.Where(x => clmPersonIDs.Contains(x.PersonID) && !clmSchoolPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithWeekendAssignments:
                    personsToEmail = persons.Where(x => weekendPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithFieldServiceAssignments:
                    personsToEmail = persons.Where(x => fieldServicePersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithDuties:
                    personsToEmail = persons.Where(x => dutyPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.EveryoneWithAnyAssignmentsDuties:
                    personsToEmail = persons.Where(x => clmPersonIDs.Contains(x.PersonID) || weekendPersonIDs.Contains(x.PersonID) || fieldServicePersonIDs.Contains(x.PersonID) || dutyPersonIDs.Contains(x.PersonID)).ToList();
                    break;
                case EmailSpecialFilterTypes.PublicSpeaker:
                    // The speakers of the local public talks, whether of this congregation or
                    // visiting.
                    List<string> speakerIDs = JWSchedulerDataObject.Assignments.Where(x => x.Type == AssignmentTypes.LocalPublicTalk && !string.IsNullOrWhiteSpace(x.SpeakerID) && inPeriod(x.Date)).Select(x => x.SpeakerID).ToList();
                    personsToEmail = JWSchedulerDataObject.Persons.Concat(JWSchedulerDataObject.PublicSpeakers).Where(x => speakerIDs.Contains(x.ID)).GroupBy(x => x.ID).Select(x => x.First()).ToList();
                    break;
                case EmailSpecialFilterTypes.PublicTalkCoordinators:
                    // A coordinator is no person of this congregation, so each is carried in a
                    // Person that exists only for the address.
                    personsToEmail = JWSchedulerDataObject.PublicSpeakerCongregations.Where(x => !string.IsNullOrWhiteSpace(x.PTCEmail)).Select(x => new Person { CongregationID = x.ID, FirstName = x.PTCName, Email = x.PTCEmail }).ToList();
                    break;
                case EmailSpecialFilterTypes.PublicTalkCoordinatorsInReport:
                    // The coordinator of each speaker in the report, carried under the speaker's
                    // key so that the speaker's own file reaches the coordinator.
                    personsToEmail = personsInReport.Select(x => new { Speaker = x, Congregation = JWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(y => y.ID == x.CongregationID) })
                        .Where(x => x.Congregation != null && !string.IsNullOrWhiteSpace(x.Congregation.PTCEmail))
                        .Select(x => new Person { CongregationID = x.Speaker.CongregationID, PersonID = x.Speaker.PersonID, FirstName = x.Congregation.PTCName, Email = x.Congregation.PTCEmail }).ToList();
                    break;
                case EmailSpecialFilterTypes.FieldServiceReportNotReceived:
                    // Last month's report counts as not received while its hours are empty.
                    DateTime lastMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                    personsToEmail = persons.Where(x => x.Active && !x.DoesNotReportHere && JWSchedulerDataObject.PublisherReports.Any(y => y.PersonID == x.PersonID && y.Date.Date == lastMonth.Date && y.Hours == null)).ToList();
                    break;
                case EmailSpecialFilterTypes.SharedPersonsNotConnected:
                    personsToEmail = persons.Where(x => JWSchedulerDataObject.SharedPersons.Any(y => y.ID == x.PersonID && y.LastConnected == default(DateTime))).ToList();
                    break;
                case EmailSpecialFilterTypes.AppPersonsNotConnected:
                    personsToEmail = persons.Where(x => x.IsAppPerson && !x.IsAppConnected && !x.DisableAppAccess).ToList();
                    break;
                default:
                    personsToEmail = persons;
                    break;
            }

            PersonsToEmail = personsToEmail;
            foreach (Person person in personsToEmail)
            {
                AddEmail(person, EmailSendTypes.To);
            }
        }

        /// <summary>
        /// The attachments one recipient gets. A report made one file per person leaves its files
        /// in the attachment's folder, each named "&lt;person ID&gt;_&lt;name&gt;": the recipient
        /// gets those of the persons gathered under the recipient's address.
        /// </summary>
        public List<EmailAttachment> AttachmentsFor(Email email)
        {
            List<string> personIDs = PersonsToEmail.Where(x => x.Email == email.EmailAddress).Select(x => x.ID).Concat(new[] { email.PersonID }).ToList();
            return EmailAttachments.SelectMany(x => !x.MultiplePersons ? new[] { x } : Directory.GetFiles(x.FilePath)
                .Where(y => personIDs.Contains(Path.GetFileName(y).Split('_')[0]))
                .Select(y => new EmailAttachment { Name = Path.GetFileName(y).Substring(Path.GetFileName(y).IndexOf('_') + 1), FilePath = y }).ToArray()).ToList();
        }

        public ICommand AddEmails { get { return new RelayCommand(AddQuickStepEmails); } }

        public ICommand LoadEmailTemplate { get { return new RelayCommand(LoadEmailTemplateExecute); } }

        /// <summary>
        /// Copies the subject and message of the selected template, custom or default as
        /// EmailTemplatesCustomSelected says. No template leaves them as they are.
        /// </summary>
        public void LoadEmailTemplateExecute()
        {
            EmailTemplate emailTemplate = EmailTemplatesCustomSelected ? SelectedCustomEmailTemplate : SelectedDefaultEmailTemplate;
            if (emailTemplate != null)
            {
                EmailSubject = emailTemplate.Subject;
                EmailMessage = emailTemplate.Message;
            }
        }

        /// <summary>
        /// Sends the subject, message and attachments to each To recipient, with the Cc and Bcc
        /// recipients copied in: through Gmail when the settings say SendFromGmail, otherwise
        /// through the SMTP server of the settings. Each Email's Result shows the outcome, and
        /// each send is added to the email log. The attachments, once sent, are cleared, so that
        /// the next email starts without them.
        /// </summary>
        public ICommand SendEmails { get { return new RelayCommand(SendEmailsExecuteAsync); } }
        private async void SendEmailsExecuteAsync()
        {
            Settings settings = JWSchedulerDataObject.Settings;
            List<Email> copies = Emails.Where(x => x.SendCc || x.SendBcc).ToList();
            List<string> ccEmails = copies.Where(x => x.SendCc).Select(x => x.EmailAddress).ToList();
            List<string> bccEmails = copies.Where(x => x.SendBcc).Select(x => x.EmailAddress).ToList();
            UserCredential userCredential = settings.SendFromGmail ? await GoogleAccessConnector.AuthenticateGoogle(settings.SenderEmail) : null;

            foreach (Email email in Emails.Except(copies).ToList())
            {
                email.Result = EmailResultTypes.Sending;
                SMTPEmailResult result = await Task.Run(() => settings.SendFromGmail
                    ? GoogleEmailer.SendEmail(userCredential, settings.SenderEmail, settings.SenderName, email.EmailAddress, ccEmails, bccEmails, EmailSubject, EmailMessage, AttachmentsFor(email))
                    : SMTPEmailer.SendEmail(settings.SenderName, settings.SenderEmail, settings.SMTPServer, settings.SMTPPort, settings.SMTPUsername, settings.SMTPPassword, email.EmailAddress, ccEmails, bccEmails, EmailSubject, EmailMessage, AttachmentsFor(email)));
                email.Result = result.ResultType;
                // The copied recipients share the outcome of the message that carried them.
                copies.ForEach(x => x.Result = result.ResultType);
                JWSchedulerDataObject.EmailLog += "[" + DateTime.Now.ToString(settings.ShortDateFormat) + " " + DateTime.Now.ToString(settings.TimeFormat) + "]" + " " + result.ResultType + " => " + email.EmailAddress + " " + result.ErrorMessage + Environment.NewLine;
            }
            JWSchedulerDataObject.EmailLogChanged();
            EmailAttachments.Clear();
        }
        #endregion
    }
}
