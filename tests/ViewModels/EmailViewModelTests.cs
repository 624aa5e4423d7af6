using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Linq;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.ViewModels
{
    public class EmailViewModelTests
    {
        /// <summary>
        /// A quick step that mails everyone with duties adds, once each, only the persons holding
        /// a duty in the selected week (the current one by default).
        /// </summary>
        [Fact]
        public void AddQuickStepEmails_WithDuties_AddsOnlyThoseWithDutiesThisWeek()
        {
            var data = new JWSchedulerDataObject();
            data.Persons.Add(new Person { PersonID = 1, FirstName = "Ann", Email = "ann@example.org" });
            data.Persons.Add(new Person { PersonID = 2, FirstName = "Bob", Email = "bob@example.org" });
            data.Persons.Add(new Person { PersonID = 3, FirstName = "Cy", Email = "cy@example.org" });
            data.Duties.Add(new Duty { Date = DateTime.Now.Date, UserID = 1, AssignTo = DutyAssignedToTypes.Person, Type = DutyTypes.Duty1P1 });
            data.Duties.Add(new Duty { Date = DateTime.Now.Date, UserID = 1, AssignTo = DutyAssignedToTypes.Person, Type = DutyTypes.Duty1P2 });
            data.Duties.Add(new Duty { Date = DateTime.Now.Date.AddDays(21), UserID = 2, AssignTo = DutyAssignedToTypes.Person, Type = DutyTypes.Duty1P1 });

            var emailViewModel = new EmailViewModel(data);
            emailViewModel.SelectedSpecialEmailFilter = (int)EmailSpecialFilterTypes.EveryoneWithDuties;
            emailViewModel.AddQuickStepEmails();

            Assert.Equal(new[] { "ann@example.org" }, emailViewModel.Emails.Select(x => x.EmailAddress));
            Assert.False(emailViewModel.Emails[0].SendCc);
        }
    }
}
