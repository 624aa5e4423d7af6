using JW_Scheduler.DataConnection;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Xunit;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Tests.Schedules
{
    public class MeetingSchedulesTests
    {
        /// <summary>
        /// Choosing a meeting offers each of its parts once to assign: the stored assignment where
        /// there is one, the apply parts the workbook gives a type (an assistant only where the
        /// type has one), and the Bible reading, apply parts and a counselor again for the second
        /// school.
        /// </summary>
        [Fact]
        public void CLMMeeting_OffersEachPartToAssign()
        {
            var monday = new DateTime(2026, 12, 14);
            var chairman = new CLMAssignment { ID = 500001, Date = monday, PartType = PartTypes.Chairman, PersonID = 7 };
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Congregation = new Congregation();
            data.OtherGroups = new ObservableCollection<OtherGroup>();
            data.CLMAssignments = new ObservableCollection<CLMAssignment> { chairman };
            data.MeetingsCongregationLanguage = new List<Meeting> { new Meeting { Date = monday, Apply1Type = SchoolPartTypes.IC, Apply2Type = SchoolPartTypes.StudentTalk, Apply3Type = SchoolPartTypes.None, Apply4Type = SchoolPartTypes.None } };
            var clmViewModel = new CLMViewModel(data);

            clmViewModel.SelectedMeeting = new CLMSchedule { Date = monday, SchoolsThisWeek = 2 };

            Assert.Same(chairman, clmViewModel.Parts.Single(x => x.PartType == PartTypes.Chairman));
            Assert.All(clmViewModel.Parts.Where(x => x != chairman), x => Assert.Equal(0, x.ID));
            Assert.Equal(new[] { 1, 2 }, clmViewModel.Parts.Where(x => x.PartType == PartTypes.Apply1Assistant).Select(x => x.School));
            Assert.Equal(SchoolPartTypes.StudentTalk, clmViewModel.Parts.First(x => x.PartType == PartTypes.Apply2).SchoolPartType);
            Assert.DoesNotContain(clmViewModel.Parts, x => x.PartType == PartTypes.Apply2Assistant || x.PartType == PartTypes.Apply3);
            Assert.Equal(new[] { 2 }, clmViewModel.Parts.Where(x => x.PartType == PartTypes.AuxiliaryCounselor).Select(x => x.School));
            Assert.Equal(18, clmViewModel.Parts.Count);
        }

        /// <summary>
        /// With the same apply part in two schools on one day, a student's assistant is the one of
        /// the student's own school, both the person and the part.
        /// </summary>
        [Fact]
        public void CLMAssistant_IsTheOneOfTheSameSchool()
        {
            var monday = new DateTime(2026, 12, 14);
            var data = (JWSchedulerDataObject)FormatterServices.GetUninitializedObject(typeof(JWSchedulerDataObject));
            data.Persons = new ObservableCollection<Person> { new Person { PersonID = 11, FirstName = "Ann" }, new Person { PersonID = 12, FirstName = "Bea" } };
            var student = new CLMAssignment { ID = 3, Date = monday, PartType = PartTypes.Apply1, School = 2, PersonID = 7 };
            data.CLMAssignments = new ObservableCollection<CLMAssignment>
            {
                new CLMAssignment { ID = 1, Date = monday, PartType = PartTypes.Apply1Assistant, School = 1, PersonID = 11 },
                new CLMAssignment { ID = 2, Date = monday, PartType = PartTypes.Apply1Assistant, School = 2, PersonID = 12 },
                student,
            };

            Assert.Equal(12, data.GetAssistantID(student));
            Assert.Equal(2, data.GetAssistantPartID(student));
        }

        /// <summary>
        /// The talk outlines the public talk pickers list and the study numbers the school
        /// worksheets use are read from the shipped files as numbered entries with titles
        /// (the reader answers an empty list for a file it cannot parse).
        /// </summary>
        [Fact]
        public void ShippedOutlinesAndStudyNumbers_ReadAsNumberedEntries()
        {
            Assert.Contains(FileReader.LoadOutlines("E"), x => x.Number == 1 && x.DisplayName == "1 - Public talk 1");
            Assert.Contains(new FileReader(null).LoadStudyNumbers("E"), x => x.Number == 1 && x.Title == "Study 1");
        }
    }
}
