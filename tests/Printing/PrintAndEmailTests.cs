using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Printing
{
    public class PrintAndEmailTests
    {
        /// <summary>
        /// Save and Print's default template, with no remembered one, is the first of the report's
        /// templates whose name holds the paper size: "Letter" for PaperSize 0 (the default), "A4"
        /// for 1. Each report type must find one under both, and the assignment slips quick step
        /// asks for "S-89 (1 per page)", one slip a page ("_1").
        /// </summary>
        [Fact]
        public void LoadTemplates_OffersADefaultTemplateForEachPaperSize()
        {
            List<Template> templates = new FileReader(null).LoadTemplates();

            foreach (string paperSize in new[] { "Letter", "A4" })
            {
                var missing = templates.Select(x => x.Type).Distinct().Where(type => templates.Where(x => x.Type == type).FirstOrDefault(x => x.Name.Contains(paperSize)) == null);
                Assert.Empty(missing);
            }
            Assert.Contains(templates, x => x.Type == "AssignmentSlips" && x.Name == "S-89 (1 per page)" && x.FilePath.EndsWith("_1.docx"));
        }

        /// <summary>
        /// Each quick step loads its subject and message from the default e-mail template of its ID.
        /// </summary>
        [Fact]
        public void LoadDefaultEmailTemplates_FindsEachQuickStepTemplate()
        {
            List<EmailTemplate> templates = new FileReader(null).LoadDefaultEmailTemplates("E");

            int[] quickStepIDs = { 100001, 100002, 100003, 100004, 100005, 100006, 100050, 100051, 100054, 100055, 100056, 100060, 100061, 100062, 100064, 100065, 100066, 100067, 100070, 100071, 100072, 100073, 100074, 100080, 100081, 100084, 100085 };
            Assert.All(quickStepIDs, id => Assert.Contains(templates, x => x.ID == id && x.Subject != "" && x.Message.Trim() != ""));
        }

        private static T Uninitialized<T>() => (T)FormatterServices.GetUninitializedObject(typeof(T));

        private static void SetBackingField(object target, string property, object value) =>
            target.GetType().GetField("<" + property + ">k__BackingField", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

        private static EmailViewModel NewEmailViewModel(JWSchedulerDataObject data)
        {
            var emailViewModel = Uninitialized<EmailViewModel>();
            SetBackingField(emailViewModel, "JWSchedulerDataObject", data);
            SetBackingField(emailViewModel, "Emails", new ObservableCollection<JW_Scheduler.Models.Email>());
            SetBackingField(emailViewModel, "EmailAttachments", new ObservableCollection<EmailAttachment>());
            SetBackingField(emailViewModel, "EmailFilterPeriods", new List<Week>());
            SetBackingField(emailViewModel, "PersonsToEmail", new List<Person>());
            return emailViewModel;
        }

        /// <summary>
        /// A quick step that sends a report to "everyone in the report" reaches the persons the
        /// printer named (its "congregationID-personID" keys), and only them: the recipients of the
        /// step before are not kept.
        /// </summary>
        [Fact]
        public void AddQuickStepEmails_EveryoneInReport_ReachesThePersonsTheReportNamed()
        {
            var data = Uninitialized<JWSchedulerDataObject>();
            data.ProgramUI = new ProgramUI();
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
            data.Congregation = new Congregation { ID = "C" };
            data.Persons = new ObservableCollection<Person>
            {
                new Person { CongregationID = "C", PersonID = 1, FirstName = "Ann", Email = "ann@example.org" },
                new Person { CongregationID = "C", PersonID = 2, FirstName = "Ben", Email = "ben@example.org" },
            };
            data.PublicSpeakers = new ObservableCollection<Person>();
            data.CLMAssignments = new ObservableCollection<CLMAssignment>();
            data.Assignments = new ObservableCollection<Assignment>();
            data.Duties = new ObservableCollection<Duty>();
            data.PersonsWithPart = new List<string> { "C-2" };
            var emailViewModel = NewEmailViewModel(data);
            emailViewModel.Emails.Add(new JW_Scheduler.Models.Email { EmailAddress = "earlier@example.org" });

            emailViewModel.SelectedSpecialEmailFilter = (int)EmailSpecialFilterTypes.EveryoneInReport;
            emailViewModel.AddQuickStepEmails();

            Assert.Equal(new[] { "ben@example.org" }, emailViewModel.Emails.Select(x => x.EmailAddress));
        }

        /// <summary>
        /// A quick step "to all elders" sets the persons filter to elders and sends to everyone
        /// it chooses: every elder, whatever assignment filter an earlier step left set.
        /// </summary>
        [Fact]
        public void AddQuickStepEmails_Everyone_ReachesThePersonsFilterWhateverAssignmentFilterWasLeft()
        {
            var data = Uninitialized<JWSchedulerDataObject>();
            data.ProgramUI = new ProgramUI();
            data.FieldServiceGroups = new ObservableCollection<FieldServiceGroup>();
            data.Persons = new ObservableCollection<Person>
            {
                new Person { CongregationID = "C", PersonID = 1, FirstName = "Ann", Email = "ann@example.org" },
                new Person { CongregationID = "C", PersonID = 2, FirstName = "Ben", Email = "ben@example.org", Privilege = Privilege.Elder },
                new Person { CongregationID = "C", PersonID = 3, FirstName = "Carl", Email = "carl@example.org", Privilege = Privilege.Elder, UseForApplyAssistant = true },
            };
            data.PublicSpeakers = new ObservableCollection<Person>();
            data.CLMAssignments = new ObservableCollection<CLMAssignment>();
            data.Assignments = new ObservableCollection<Assignment>();
            data.Duties = new ObservableCollection<Duty>();
            data.PersonsWithPart = new List<string>();
            data.PersonSearchText = "";
            data.SelectedAssignFilter = (int)PersonsAssignFilterTypes.Assistant;
            data.SelectedFilter = (int)PersonsViewFilterTypes.Elders;
            var emailViewModel = NewEmailViewModel(data);

            emailViewModel.SelectedSpecialEmailFilter = (int)EmailSpecialFilterTypes.Everyone;
            emailViewModel.AddQuickStepEmails();

            Assert.Equal(new[] { "ben@example.org", "carl@example.org" }, emailViewModel.Emails.Select(x => x.EmailAddress).OrderBy(x => x));
        }

        /// <summary>
        /// A report sent one per person leaves a file per person in the attachments folder; each
        /// recipient gets the file made for them, under the name after the person's key.
        /// </summary>
        [Fact]
        public void AttachmentsFor_GivesEachRecipientTheFileMadeForThem()
        {
            string folder = Path.Combine(Path.GetTempPath(), "print-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + "C-1_Ann Outline.docx", "");
            File.WriteAllText(folder + "C-2_Ben Outline.docx", "");
            var emailViewModel = NewEmailViewModel(Uninitialized<JWSchedulerDataObject>());
            emailViewModel.AddEmailAttachments(new EmailAttachment { Name = "Outline", FilePath = folder, MultiplePersons = true });

            List<EmailAttachment> attachments = emailViewModel.AttachmentsFor(new JW_Scheduler.Models.Email { PersonID = "C-2", EmailAddress = "ben@example.org" });

            Assert.Equal(folder + "C-2_Ben Outline.docx", Assert.Single(attachments).FilePath);
            Assert.Equal("Ben Outline.docx", attachments[0].Name);
        }
    }
}
