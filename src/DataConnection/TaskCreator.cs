/*
 * Creates reminder tasks for the person in Settings.SharedPersonID, based on today's date, the
 * congregation roles that person holds, the baptism dates in PersonsListHere and the number of
 * field service groups. CreateTasks runs separate role blocks: COBE, secretary, service overseer,
 * then group overseer or servant. A person who matches several roles gets tasks from each block.
 * Each task is added through AddUpdateCustomTask only while today is inside its date window, and
 * only if CustomTasks has no task with the same type, owner and due date (and target person, where
 * one is set). So a task already in CustomTasks is not created again on a later run. Nothing here
 * removes or edits existing tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Keeps no state of its own. Everything is read from and written to the data object passed to
    /// CreateTasks.
    /// </summary>
    internal static class TaskCreator
    {
        /// <summary>
        /// Tests each rule against today's date and adds any missing task to the data object;
        /// nothing is returned. Most windows run from a start date (inclusive) to the due date
        /// (exclusive). A task therefore appears only while today is inside its window, and a run
        /// after the due date adds nothing for that period. CustomTasksNextID is called only when a
        /// task is actually being created.
        /// </summary>
        public static void CreateTasks(JWSchedulerDataObject JWSchedulerDataObject)
        {
            // Local date at midnight, so every window test below works on whole days and the time
            // of day has no effect.
            DateTime now = DateTime.Now.Date;

            // True for the COBE or either assistant. The role blocks are separate ifs, not
            // else-ifs, so one person holding several roles passes more than one block.
            if (JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.COBEPersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.COBEAssistant1PersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.COBEAssistant2PersonID)
            {
                // One Year After Baptism
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.DateOfBaptism != null && x.DateOfBaptism.Value.Date >= now.AddDays(-378).Date && x.DateOfBaptism.Value.Date < now.AddDays(-336).Date))
                {
                    // The query above keeps persons baptised 337 to 378 days ago. Example:
                    // baptised 2023-01-10, the task is created on any run from 2023-12-13 to
                    // 2024-01-23, due 2024-02-10. The existence check includes TargetID, so each
                    // baptised person gets a separate task and a rerun adds no second one.
                    if (!JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.COBEOneYearAfterBaptism && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == person.DateOfBaptism.Value.AddMonths(13).Date && x.TargetID == person.PersonID))
                    {
                        // The due date is 13 months after the baptism date. The name is the
                        // localized label, ": " and the person's display name. TargetID links the
                        // task to the baptised person.
                        JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.COBEOneYearAfterBaptism, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskCOBEOneYearAfterBaptism + ": " + JWSchedulerDataObject.GetPersonDisplayName(person.PersonID), DueDate = person.DateOfBaptism.Value.AddMonths(13), TargetID = person.PersonID });
                    }
                }

                // Arrange Audit
                DateTime date = new DateTime(now.Year, 12, 1);
                // December window. The due date is January 1 of the next year, so this is the only
                // audit window that crosses a year end. The name lists September to November of
                // the current year as "MMM" abbreviations in the program's culture.
                DateTime dueDate = new DateTime(now.Year + 1, 1, 1);
                // Name is not part of the existence check, so the quarterly audit tasks differ
                // only by their due dates.
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.COBEArrangeAudit && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.COBEArrangeAudit, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, DueDate = dueDate, Name = JWSchedulerDataObject.ProgramUI.TaskCOBEArrangeAudit + " (" + new DateTime(now.Year, 9, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + "-" + new DateTime(now.Year, 11, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + ")" });
                }
                // March window, due April 1. The name runs from December of the previous year
                // (now.Year - 1) to February.
                date = new DateTime(now.Year, 3, 1);
                dueDate = new DateTime(now.Year, 4, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.COBEArrangeAudit && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.COBEArrangeAudit, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, DueDate = dueDate, Name = JWSchedulerDataObject.ProgramUI.TaskCOBEArrangeAudit + " (" + new DateTime(now.Year - 1, 12, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + "-" + new DateTime(now.Year, 2, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + ")" });
                }
                // June window, due July 1. The name covers March to May.
                date = new DateTime(now.Year, 6, 1);
                dueDate = new DateTime(now.Year, 7, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.COBEArrangeAudit && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.COBEArrangeAudit, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, DueDate = dueDate, Name = JWSchedulerDataObject.ProgramUI.TaskCOBEArrangeAudit + " (" + new DateTime(now.Year, 3, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + "-" + new DateTime(now.Year, 5, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + ")" });
                }
                // September window, due October 1. The name covers June to August.
                date = new DateTime(now.Year, 9, 1);
                dueDate = new DateTime(now.Year, 10, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.COBEArrangeAudit && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.COBEArrangeAudit, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, DueDate = dueDate, Name = JWSchedulerDataObject.ProgramUI.TaskCOBEArrangeAudit + " (" + new DateTime(now.Year, 6, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + "-" + new DateTime(now.Year, 8, 1).ToString("MMM", JWSchedulerDataObject.ProgramLanguageCultureInfo) + ")" });
                }
                // Same window as the September audit but a different task type. The secretary and
                // service overseer blocks run the same check with the same key. A person in two of
                // these roles therefore gets a second copy only if the first is not yet in
                // CustomTasks.
                date = new DateTime(now.Year, 9, 1);
                dueDate = new DateTime(now.Year, 10, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewDisasterPreparationsPlan, DueDate = dueDate });
                }
                // Window from August 15 to September 14, due September 15. A run on August 15
                // creates the task; a run on September 15 does not.
                date = new DateTime(now.Year, 8, 15);
                dueDate = new DateTime(now.Year, 9, 15);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewRPActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewRPActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewRPActivity, DueDate = dueDate });
                }
            }
            // True for the secretary or either assistant.
            if (JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.SecretaryPersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant1PersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.SecretaryAssistant2PersonID)
            {
                // Same baptism window as the COBE block but a separate task type. A person who is
                // both COBE and secretary gets both tasks.
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.DateOfBaptism != null && x.DateOfBaptism.Value.Date >= now.AddDays(-378).Date && x.DateOfBaptism.Value.Date < now.AddDays(-336).Date))
                {
                    if (!JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.SecretaryOneYearAfterBaptism && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == person.DateOfBaptism.Value.AddMonths(13).Date && x.TargetID == person.PersonID))
                    {
                        JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.SecretaryOneYearAfterBaptism, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskSecretaryOneYearAfterBaptism + ": " + JWSchedulerDataObject.GetPersonDisplayName(person.PersonID), DueDate = person.DateOfBaptism.Value.AddMonths(13), TargetID = person.PersonID });
                    }
                }

                // Selects baptism dates from today up to 41 days ahead; past dates are excluded.
                // The task is therefore created only by a run on or before the baptism day.
                // Example: today 2024-03-01 and baptism 2024-03-10 gives a task due 2024-04-21.
                foreach (Person person in JWSchedulerDataObject.PersonsListHere.Where(x => x.DateOfBaptism != null && x.DateOfBaptism.Value.Date >= now.Date && x.DateOfBaptism.Value.Date < now.AddDays(42).Date))
                {
                    if (!JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.SecretaryDPANewlyBaptised && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == person.DateOfBaptism.Value.AddDays(42).Date && x.TargetID == person.PersonID))
                    {
                        // Due 42 days after the baptism date, keyed per baptised person through
                        // TargetID.
                        JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.SecretaryDPANewlyBaptised, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskSecretaryDPANewlyBaptised + ": " + JWSchedulerDataObject.GetPersonDisplayName(person.PersonID), DueDate = person.DateOfBaptism.Value.AddDays(42), TargetID = person.PersonID });
                    }
                }

                // Window from February 15 to March 14, due March 15. The service overseer block
                // checks the same type with the same dates, so the two roles share one key.
                DateTime date = new DateTime(now.Year, 2, 15);
                DateTime dueDate = new DateTime(now.Year, 3, 15);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.SecretaryServiceOverseerReviewRPActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.SecretaryServiceOverseerReviewRPActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskSecretaryServiceOverseerReviewRPActivity, DueDate = dueDate });
                }
                // Same window, type and key as the disaster plan check in the COBE block.
                date = new DateTime(now.Year, 9, 1);
                dueDate = new DateTime(now.Year, 10, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewDisasterPreparationsPlan, DueDate = dueDate });
                }
                // Same August 15 to September 14 window and key as in the COBE block.
                date = new DateTime(now.Year, 8, 15);
                dueDate = new DateTime(now.Year, 9, 15);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewRPActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewRPActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewRPActivity, DueDate = dueDate });
                }
            }
            // True for the service overseer or either assistant.
            if (JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.ServiceOverseerPersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant1PersonID
                || JWSchedulerDataObject.Settings.SharedPersonID == JWSchedulerDataObject.Congregation.ServiceOverseerAssistant2PersonID)
            {
                // Matches the secretary block's review task in type and due date.
                DateTime date = new DateTime(now.Year, 2, 15);
                DateTime dueDate = new DateTime(now.Year, 3, 15);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.SecretaryServiceOverseerReviewRPActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.SecretaryServiceOverseerReviewRPActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskSecretaryServiceOverseerReviewRPActivity, DueDate = dueDate });
                }
                date = new DateTime(now.Year, 9, 1);
                dueDate = new DateTime(now.Year, 10, 1);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewDisasterPreparationsPlan, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewDisasterPreparationsPlan, DueDate = dueDate });
                }
                date = new DateTime(now.Year, 8, 15);
                dueDate = new DateTime(now.Year, 9, 15);
                if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceCommitteeReviewRPActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                {
                    JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceCommitteeReviewRPActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceCommitteeReviewRPActivity, DueDate = dueDate });
                }
                // With six or more groups, a visit task can be created for every month. Otherwise
                // only the months listed below are allowed.
                if (JWSchedulerDataObject.FieldServiceGroups.Count >= 6)
                {
                    // True only in the last 13 days of the month. Example: on 2024-05-20, the
                    // first of the month plus one month minus 14 days is 2024-05-18, and 20 > 18.
                    // May 18 itself fails because the test is strict.
                    if (now > new DateTime(now.Year, now.Month, 1).AddMonths(1).AddDays(-14))
                    {
                        // Last day of the next month. For the May example this gives 2024-06-30,
                        // and the name ends in "June 2024" in the program's culture.
                        dueDate = new DateTime(now.Year, now.Month, 1).AddMonths(2).AddDays(-1);
                        // Keyed by due date, so at most one visit task per month is created,
                        // however many times this runs in those 13 days.
                        if (!JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceOverseerVisitFSGroup && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                        {
                            JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceOverseerVisitFSGroup, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceOverseerVisitFSGroup + ": " + dueDate.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo), DueDate = dueDate });
                        }
                    }
                }
                else
                {
                    // Lists the due months in which a visit task may be created. A count of 5
                    // matches none of the branches below and keeps this first list.
                    List<int> months = new List<int>() { 1, 2, 3, 4, 6, 7, 8, 9, 10, 11 };
                    if (JWSchedulerDataObject.FieldServiceGroups.Count == 4)
                    {
                        months = new List<int>() { 1, 2, 3, 4, 6, 7, 8, 9, 10, 11 };
                    }
                    else if (JWSchedulerDataObject.FieldServiceGroups.Count == 3)
                    {
                        // Three groups: two months out of each three-month block.
                        months = new List<int>() { 1, 2, 4, 5, 7, 8, 10, 11 };
                    }
                    else if (JWSchedulerDataObject.FieldServiceGroups.Count == 2)
                    {
                        // Two groups: the first month of each quarter.
                        months = new List<int>() { 1, 4, 7, 10 };
                    }
                    else if (JWSchedulerDataObject.FieldServiceGroups.Count < 2)
                    {
                        // Covers 0 or 1 groups: January and July only.
                        months = new List<int>() { 1, 7 };
                    }
                    // Same last-13-days test and end-of-next-month due date as the six-group case.
                    if (now > new DateTime(now.Year, now.Month, 1).AddMonths(1).AddDays(-14))
                    {
                        dueDate = new DateTime(now.Year, now.Month, 1).AddMonths(2).AddDays(-1);
                        // Tests the due month (next month), not the current month. Example with 2
                        // groups: on March 25 the due date is April 30 and 4 is listed, so a task
                        // is created. On April 25 the due date is May 31 and 5 is not listed, so
                        // nothing is created.
                        if (months.Contains(dueDate.Month) && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.ServiceOverseerVisitFSGroup && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                        {
                            JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.ServiceOverseerVisitFSGroup, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskServiceOverseerVisitFSGroup + ": " + dueDate.ToString("MMMM yyyy", JWSchedulerDataObject.ProgramLanguageCultureInfo), DueDate = dueDate });
                        }
                    }
                }
            }
            // Null if the shared ID matches no one in PersonsListHere, and then the group tasks
            // are skipped. The role blocks above compare IDs only and do not need the person to be
            // in the list.
            Person sharedPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID);
            if (sharedPerson != null)
            {
                // Uses the shared person's own GroupResponsibility, not a congregation role ID.
                if (sharedPerson.GroupResponsibility == GroupResponsibilities.Overseer
                    || sharedPerson.GroupResponsibility == GroupResponsibilities.Servant)
                {
                    // April window, due May 1.
                    DateTime date = new DateTime(now.Year, 4, 1);
                    DateTime dueDate = new DateTime(now.Year, 5, 1);
                    if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.GroupOverseerReviewGroupActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                    {
                        JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.GroupOverseerReviewGroupActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskGroupOverseerReviewGroupActivity, DueDate = dueDate });
                    }
                    // October window, due November 1. This uses the same type as the April task,
                    // so only the due date keeps the two apart in the existence check.
                    date = new DateTime(now.Year, 10, 1);
                    dueDate = new DateTime(now.Year, 11, 1);
                    if (now >= date && now < dueDate && !JWSchedulerDataObject.CustomTasks.Any(x => x.Type == CustomTaskTypes.GroupOverseerReviewGroupActivity && x.PersonID == JWSchedulerDataObject.Settings.SharedPersonID && x.DueDate.Date == dueDate.Date))
                    {
                        JWSchedulerDataObject.AddUpdateCustomTask(new CustomTask { ID = JWSchedulerDataObject.CustomTasksNextID(), Type = CustomTaskTypes.GroupOverseerReviewGroupActivity, PersonID = JWSchedulerDataObject.Settings.SharedPersonID, Name = JWSchedulerDataObject.ProgramUI.TaskGroupOverseerReviewGroupActivity, DueDate = dueDate });
                    }
                }
            }
        }
    }
}
