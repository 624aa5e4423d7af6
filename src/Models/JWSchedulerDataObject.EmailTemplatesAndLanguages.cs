/*
 * Keeps the shared data object's email templates, custom tasks, per-language meeting lists and the
 * selected languages, and tells bound views when they change. Load methods read from FileReader,
 * drop stale records, attach change handlers and add items through the application dispatcher.
 * Add, update, remove and per-item change handlers share one sequence: mutate the collection,
 * queue a SharedData record when congregation sharing applies, set the matching saving flag, call
 * StartResetSaveTimer, then raise notifications for the collection and its derived lists. Loaders
 * report failure as a (false, message) tuple instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using JW_Scheduler.DataConnection;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using ProgramConstants = JW_Scheduler.UI_Objects.ProgramConstants;

namespace JW_Scheduler.Models;

public partial class JWSchedulerDataObject : ObservableObject
{
    /// <summary>
    /// DefaultEmailTemplates and CustomEmailTemplates are computed from this collection on every
    /// read, so the setter raises their notifications too, or bound views of those lists would keep
    /// showing the old collection.
    /// </summary>
    public ObservableCollection<EmailTemplate> EmailTemplates
    {
        get => _emailTemplates;
        set
        {
            // A reference comparison, so assigning the same collection instance raises no
            // notifications at all.
            if (_emailTemplates == value) return;
            
            _emailTemplates = value;
            
            RaisePropertyChanged(nameof(EmailTemplates));
            RaisePropertyChanged(nameof(DefaultEmailTemplates));
            RaisePropertyChanged(nameof(CustomEmailTemplates));
        }
    }
   
    /// <summary>
    /// Builds a new list on each get, so callers never hold a live view; ordering by ID keeps the
    /// display order stable however items were inserted.
    /// </summary>
    public List<EmailTemplate> DefaultEmailTemplates
    {
        get
        {
            return [.. EmailTemplates.Where(x => x.Custom == false).OrderBy(x => x.ID)];
        }
    }

    public List<EmailTemplate> CustomEmailTemplates
    {
        get
        {
            return [.. EmailTemplates.Where(x => x.Custom).OrderBy(x => x.ID)];
        }
    }

    /// <summary>
    /// Rebuilds the template set: custom templates from the user's data folder first, then the core
    /// templates for Congregation.LanguageCode. Any exception becomes a (false, message) result
    /// that includes the exception text.
    /// </summary>
    public (bool, string) LoadEmailTemplates()
    {
        try
        {
            // The clear runs directly, while each add below goes through the dispatcher.
            EmailTemplates.Clear();

            //LOAD CUSTOM EMAIL TEMPLATES
            foreach (EmailTemplate emailTemplate in FileReader.LoadCustomEmailTemplates(ProgramConstants.MY_DATA_FOLDER))
            {
                // Custom templates with IDs under 100100 are never added; setting the saving flag
                // means the stored set is treated as changed once they are dropped. The same
                // 100100 floor is what EmailTemplatesNextID draws from.
                if (emailTemplate.ID < 100100)
                {
                    _savingEmailTemplates = true;
                    StartResetSaveTimer();
                }
                else
                {
                    // Only custom templates get a change handler here; core templates are added
                    // without one, so edits to them do not reach the sharing queue by this path.
                    emailTemplate.PropertyChanged += _emailTemplateChangedEventHandler;
                    // Forcing Custom to true puts every template from the data folder into
                    // CustomEmailTemplates, whatever the stored flag was.
                    emailTemplate.Custom = true;
                    
                    Application.Current.Dispatcher.Invoke(
                        delegate { EmailTemplates.Add(emailTemplate); });
                }
            }

            //LOAD CORE EMAIL TEMPLATES
            foreach (EmailTemplate emailTemplate in FileReader.LoadDefaultEmailTemplates(Congregation.LanguageCode))
            {
                Application.Current.Dispatcher.Invoke(
                    delegate { EmailTemplates.Add(emailTemplate); });
            }

            // Items were added through the dispatcher one at a time, so the derived lists are
            // announced once at the end rather than per item.
            RaisePropertyChanged(nameof(EmailTemplates));
            RaisePropertyChanged(nameof(DefaultEmailTemplates));
            RaisePropertyChanged(nameof(CustomEmailTemplates));
            return (true, "");
        }
        catch (Exception e)
        {
            return (false, "LoadEmailTemplates Error: " + e);
        }
    }

    /// <summary>
    /// Replaces the template with the same ID in place, keeping its position, or appends it when no
    /// match exists. fromSharing is true when the change came in from sharing, so it is not queued
    /// to be sent again.
    /// </summary>
    public void AddUpdateEmailTemplate(EmailTemplate emailTemplate, bool fromSharing = false)
    {
        emailTemplate.PropertyChanged += _emailTemplateChangedEventHandler;
        
        EmailTemplate existingRecord = EmailTemplates.FirstOrDefault(x => x.ID == emailTemplate.ID);
        // When nothing matches, existingRecord is null and IndexOf returns -1, which selects the
        // append branch.
        int index = EmailTemplates.IndexOf(existingRecord);

        if (index != -1)
            Application.Current.Dispatcher.Invoke(
                delegate { EmailTemplates[index] = emailTemplate; });
        else
            Application.Current.Dispatcher.Invoke(
                delegate { EmailTemplates.Add(emailTemplate); });
            
        // Only custom templates are shared; core templates are still stored and saved, but nothing
        // is queued for them.
        if (Congregation.CongregationSharingEnabled && !fromSharing && emailTemplate.Custom)
        {
            // The UTC time formatted as yyyyMMddHHmmss and parsed as a long gives a 14-digit
            // number with the year first, so a later time always compares greater as a plain
            // integer. The same value goes to LastUpdatedRecord and to the template.
            LastUpdatedRecord.EmailTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            emailTemplate.Timestamp = LastUpdatedRecord.EmailTemplatesTimestamp;

            // FieldsChanged holds the upper-cased localised Created text instead of a property
            // name, which marks the record as a whole-item create or replace.
            AddSharedDataToSend(new SharedData
            {
                DataID = emailTemplate.ID.ToString(), Type = SharedDataTypes.EmailTemplate,
                Action = SharedDataActions.Changed, FieldsChanged = ProgramUI.Created.ToUpper(),
                SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                 ProgramConstants.BUILD_VERSION
            });
        }

        _savingEmailTemplates = true;
        StartResetSaveTimer();
        RaisePropertyChanged(nameof(EmailTemplates));
        RaisePropertyChanged(nameof(DefaultEmailTemplates));
        RaisePropertyChanged(nameof(CustomEmailTemplates));
    }

    /// <summary>
    /// Handles PropertyChanged from a template. Each changed property queues its own record with
    /// that property's name in FieldsChanged, so editing three fields queues three records.
    /// </summary>
    private void EmailTemplateChanged(object sender, PropertyChangedEventArgs e)
    {
        var emailTemplate = (EmailTemplate)sender;

        // Unlike AddUpdateEmailTemplate there is no fromSharing check, so any change raised on a
        // custom template while sharing is enabled is queued.
        if (Congregation.CongregationSharingEnabled && emailTemplate.Custom)
        {
            LastUpdatedRecord.EmailTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            emailTemplate.Timestamp = LastUpdatedRecord.EmailTemplatesTimestamp;

            AddSharedDataToSend(new SharedData
            {
                DataID = emailTemplate.ID.ToString(), Type = SharedDataTypes.EmailTemplate,
                Action = SharedDataActions.Changed, FieldsChanged = e.PropertyName,
                SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                 ProgramConstants.BUILD_VERSION
            });
        }

        // Only the saving flag and timer are touched; the derived template lists are not
        // re-announced for per-field edits.
        _savingEmailTemplates = true;
        StartResetSaveTimer();
    }

    /// <summary>
    /// An ID with no match is silently ignored: nothing is removed, queued or flagged for saving.
    /// </summary>
    public void RemoveEmailTemplate(int id, bool fromSharing = false)
    {
        EmailTemplate emailTemplate = EmailTemplates.FirstOrDefault(x => x.ID == id);

        if (emailTemplate != null)
        {
            Application.Current.Dispatcher.Invoke(
                delegate { EmailTemplates.Remove(emailTemplate); });

            if (Congregation.CongregationSharingEnabled && !fromSharing && emailTemplate.Custom)
            {
                LastUpdatedRecord.EmailTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                // A deletion sends the template's name in DeletedName instead of a field list, and
                // no timestamp is written to the removed template.
                AddSharedDataToSend(new SharedData
                {
                    DataID = emailTemplate.ID.ToString(), Type = SharedDataTypes.EmailTemplate,
                    Action = SharedDataActions.Deleted, DeletedName = emailTemplate.Name,
                    SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                     ProgramConstants.BUILD_VERSION
                });
            }

            _savingEmailTemplates = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(EmailTemplates));
            RaisePropertyChanged(nameof(DefaultEmailTemplates));
            RaisePropertyChanged(nameof(CustomEmailTemplates));
        }
    }

    /// <summary>
    /// Gives every custom template the same fresh timestamp, also stored in LastUpdatedRecord, so
    /// all of them compare as changed at that moment.
    /// </summary>
    public void UpdateAllEmailTemplatesTimestamp()
    {
        LastUpdatedRecord.EmailTemplatesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        foreach (EmailTemplate emailTemplate in CustomEmailTemplates.ToList())
            emailTemplate.Timestamp = LastUpdatedRecord.EmailTemplatesTimestamp;
    }

    /// <summary>
    /// Resetting the timestamp to 0 makes the cleared set older than any value the yyyyMMddHHmmss
    /// stamps can produce. No sharing record is queued, and the derived lists are not re-announced.
    /// </summary>
    public void ClearAllEmailTemplates()
    {
        EmailTemplates.Clear();
        LastUpdatedRecord.EmailTemplatesTimestamp = 0;
        _savingEmailTemplates = true;
        StartResetSaveTimer();
    }

    /// <summary>
    /// Draws random IDs from 100100 upward and returns the first one not in use, trying up to 10000
    /// times. If every attempt collides, one more unchecked draw is returned, which may duplicate
    /// an existing ID.
    /// </summary>
    public int EmailTemplatesNextID()
    {
        for (int i = 0; i < 10000; i++)
        {
            int newTip = Random.Next(100100, 999999);

            if (!EmailTemplates.Any(x => x.ID == newTip))
                return newTip;
        }

        return Random.Next(100100, 999999);
    }

    /// <summary>
    /// Matches on the string form of the ID, so "100250" finds template 100250, while a value with
    /// leading zeros or spaces finds nothing and yields "NO NAME".
    /// </summary>
    public string GetEmailTemplateName(string id)
    {
        EmailTemplate emailTemplate = EmailTemplates.FirstOrDefault(x => x.ID.ToString() == id);
        return emailTemplate != null ? emailTemplate.Name : "NO NAME";
    }

    /// <summary>
    /// CustomTaskList and MyTasks are computed from this collection, so replacing it announces them
    /// too.
    /// </summary>
    public ObservableCollection<CustomTask> CustomTasks
    {
        get => _customTasks;
        set
        {
            if (_customTasks == value) return;
            
            _customTasks = value;
            
            RaisePropertyChanged(nameof(CustomTasks));
            RaisePropertyChanged(nameof(CustomTaskList));
            RaisePropertyChanged(nameof(MyTasks));
        }
    }
    
    /// <summary>
    /// false sorts before true, so open tasks come first, each group ordered by due date. A new
    /// list is built on every read.
    /// </summary>
    public List<CustomTask> CustomTaskList => [.. CustomTasks.OrderBy(x => x.Completed).ThenBy(x => x.DueDate)];

    /// <summary>
    /// Filters the sorted list to tasks whose PersonID equals Settings.SharedPersonID, keeping the
    /// open-first, due-date order.
    /// </summary>
    public List<CustomTask> MyTasks => [.. CustomTaskList.Where(x => x.PersonID == Settings.SharedPersonID)];

    /// <summary>
    /// Appends tasks from the data folder to the existing collection without clearing it first,
    /// unlike LoadEmailTemplates.
    /// </summary>
    public (bool, string) LoadCustomTasks()
    {
        try
        {
            foreach (CustomTask customTask in FileReader.LoadCustomTasks(ProgramConstants.MY_DATA_FOLDER))
            {
                // Drops tasks finished more than a month ago, and unfinished tasks whose due date
                // is more than a month past. A task due five weeks ago with no CompletedDate is
                // dropped; one completed three weeks ago is kept whatever its due date.
                if ((customTask.CompletedDate.HasValue && customTask.CompletedDate.Value < DateTime.Now.AddMonths(-1)) || (customTask.CompletedDate == null && customTask.DueDate < DateTime.Now.AddMonths(-1)))
                {
                    // Pruned tasks are never added, and the saving flag marks the stored set as
                    // changed.
                    _savingCustomTasks = true;
                    StartResetSaveTimer();
                }
                else
                {
                    customTask.PropertyChanged += _customTaskChangedEventHandler;
                   
                    Application.Current.Dispatcher.Invoke(
                        delegate { CustomTasks.Add(customTask); });
                }
            }

            RaisePropertyChanged(nameof(CustomTasks));
            RaisePropertyChanged(nameof(CustomTaskList));
            RaisePropertyChanged(nameof(MyTasks));
            return (true, "");
        }
        catch (Exception e)
        {
            return (false, "LoadCustomTasks Error: " + e);
        }
    }

    /// <summary>
    /// Same replace-or-append rule as AddUpdateEmailTemplate, keyed on ID. Only UserCreated tasks
    /// are shared, and not when the call came from sharing.
    /// </summary>
    public void AddUpdateCustomTask(CustomTask customTask, bool fromSharing = false)
    {
        customTask.PropertyChanged += _customTaskChangedEventHandler;

        CustomTask existingRecord = CustomTasks.FirstOrDefault(x => x.ID == customTask.ID);
        int index = CustomTasks.IndexOf(existingRecord);

        if (index != -1)
            Application.Current.Dispatcher.Invoke(
                delegate { CustomTasks[index] = customTask; });
        else
            Application.Current.Dispatcher.Invoke(
                delegate { CustomTasks.Add(customTask); });

        if (Congregation.CongregationSharingEnabled && !fromSharing && customTask.Type == CustomTaskTypes.UserCreated)
        {
            LastUpdatedRecord.CustomTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            customTask.Timestamp = LastUpdatedRecord.CustomTasksTimestamp;

            AddSharedDataToSend(new SharedData
            {
                DataID = customTask.ID.ToString(), Type = SharedDataTypes.CustomTask,
                Action = SharedDataActions.Changed, FieldsChanged = ProgramUI.Created.ToUpper(),
                SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                 ProgramConstants.BUILD_VERSION
            });
        }

        _savingCustomTasks = true;
        StartResetSaveTimer();
        RaisePropertyChanged(nameof(CustomTasks));
        RaisePropertyChanged(nameof(CustomTaskList));
        RaisePropertyChanged(nameof(MyTasks));
    }

    /// <summary>
    /// Queues one sharing record per changed property of a UserCreated task. Unlike
    /// EmailTemplateChanged, it also re-announces CustomTaskList and MyTasks, because a change to
    /// Completed or DueDate can move the task in their ordering.
    /// </summary>
    private void CustomTaskChanged(object sender, PropertyChangedEventArgs e)
    {
        var customTask = (CustomTask)sender;

        if (Congregation.CongregationSharingEnabled && customTask.Type == CustomTaskTypes.UserCreated)
        {
            LastUpdatedRecord.CustomTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
            customTask.Timestamp = LastUpdatedRecord.CustomTasksTimestamp;

            AddSharedDataToSend(new SharedData
            {
                DataID = customTask.ID.ToString(), Type = SharedDataTypes.CustomTask,
                Action = SharedDataActions.Changed, FieldsChanged = e.PropertyName,
                SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                 ProgramConstants.BUILD_VERSION
            });
        }

        _savingCustomTasks = true;
        StartResetSaveTimer();
        RaisePropertyChanged(nameof(CustomTasks));
        RaisePropertyChanged(nameof(CustomTaskList));
        RaisePropertyChanged(nameof(MyTasks));
    }

    /// <summary>
    /// An unknown ID does nothing. A deleted UserCreated task is shared with its name in
    /// DeletedName.
    /// </summary>
    public void RemoveCustomTask(int id, bool fromSharing = false)
    {
        CustomTask customTask = CustomTasks.FirstOrDefault(x => x.ID == id);

        if (customTask != null)
        {
            Application.Current.Dispatcher.Invoke(
                delegate { CustomTasks.Remove(customTask); });

            if (Congregation.CongregationSharingEnabled && !fromSharing && customTask.Type == CustomTaskTypes.UserCreated)
            {
                LastUpdatedRecord.CustomTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

                AddSharedDataToSend(new SharedData
                {
                    DataID = customTask.ID.ToString(), Type = SharedDataTypes.CustomTask,
                    Action = SharedDataActions.Deleted, DeletedName = customTask.Name,
                    SharedPersonID = Settings.SharedPersonID, LogTimestamp = DateTime.Now,
                    ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" +
                                     ProgramConstants.BUILD_VERSION
                });
            }

            _savingCustomTasks = true;
            StartResetSaveTimer();
            RaisePropertyChanged(nameof(CustomTasks));
            RaisePropertyChanged(nameof(CustomTaskList));
            RaisePropertyChanged(nameof(MyTasks));
        }
    }

    /// <summary>
    /// Stamps only UserCreated tasks, iterating the live collection, so the collection must not
    /// change during the loop.
    /// </summary>
    public void UpdateAllCustomTasksTimestamp()
    {
        LastUpdatedRecord.CustomTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        foreach (CustomTask customTask in CustomTasks.Where(x => x.Type == CustomTaskTypes.UserCreated))
            customTask.Timestamp = LastUpdatedRecord.CustomTasksTimestamp;
    }

    public void ClearAllCustomTasks()
    {
        CustomTasks.Clear();
        LastUpdatedRecord.CustomTasksTimestamp = 0;
        _savingCustomTasks = true;
        StartResetSaveTimer();
    }

    /// <summary>
    /// Draws IDs from 100000 upward with at most 1000 attempts, then returns one unchecked draw,
    /// which may duplicate an existing ID. The floor differs from email templates, which start at
    /// 100100.
    /// </summary>
    public int CustomTasksNextID()
    {
        for (int i = 0; i < 1000; i++)
        {
            int newTip = Random.Next(100000, 999999);

            if (!CustomTasks.Any(x => x.ID == newTip))
                return newTip;
        }

        return Random.Next(100000, 999999);
    }

    /// <summary>
    /// Returns an empty string for an unknown ID, while GetEmailTemplateName returns "NO NAME".
    /// </summary>
    public string GetCustomTaskName(int id)
    {
        CustomTask customTask = CustomTasks.FirstOrDefault(x => x.ID == id);
        return customTask == null ? "" : customTask.Name;
    }

    /// <summary>
    /// Meetings loaded for ProgramLanguage by LoadMeetingsProgramLanguage; the setter compares
    /// references only.
    /// </summary>
    public List<Meeting> MeetingsProgramLanguage
    {
        get => _meetingsProgramLanguage;
        set
        {
            if (_meetingsProgramLanguage == value) return;
            _meetingsProgramLanguage = value;
            RaisePropertyChanged(nameof(MeetingsProgramLanguage));
        }
    }

    public List<Meeting> MeetingsCongregationLanguage
    {
        get => _meetingsCongregationLanguage;
        set
        {
            if (_meetingsCongregationLanguage == value) return;
            _meetingsCongregationLanguage = value;
            RaisePropertyChanged(nameof(MeetingsCongregationLanguage));
        }
    }

    /// <summary>
    /// Needs ProgramLanguage to be set first, normally by LoadLanguages. The result from FileReader
    /// is assigned before the null check, so a failed load still leaves the property null.
    /// </summary>
    public (bool, string) LoadMeetingsProgramLanguage()
    {
        try
        {
            if (ProgramLanguage != null)
            {
                MeetingsProgramLanguage = FileReader.LoadMeetings(ProgramLanguage.Code);

                if (MeetingsProgramLanguage == null)
                    return (false,
                        "LoadMeetingsProgramLanguage Error - MeetingsProgramLanguage is null. ProgramLanguage.Code: " +
                        ProgramLanguage.Code);

                return (true, "");
            }
            
            return (false, "LoadMeetingsProgramLanguage Error: ProgramLanguage is Null");
        }
        catch (Exception e)
        {
            return (false, "LoadMeetingsProgramLanguage Error: " + e);
        }
    }

    /// <summary>
    /// Mirrors LoadMeetingsProgramLanguage, but uses CongregationLanguage, which nothing here sets.
    /// </summary>
    public (bool, string) LoadMeetingsCongregationLanguage()
    {
        try
        {
            if (CongregationLanguage != null)
            {
                MeetingsCongregationLanguage = FileReader.LoadMeetings(CongregationLanguage.Code);

                if (MeetingsCongregationLanguage == null)
                    return (false,
                        "Error LoadMeetingsCongregationLanguage - MeetingsCongregationLanguage is null. CongregationLanguage.Code: " +
                        CongregationLanguage.Code);

                return (true, "");
            }
           
            return (false, "LoadMeetingsCongregationLanguage Error - CongregationLanguage is null");
        }
        catch (Exception e)
        {
            return (false, "LoadMeetingsCongregationLanguage Error: " + e);
        }
    }

    /// <summary>
    /// Each property below follows the same pattern: skip when the value is unchanged, otherwise
    /// store it and raise a notification for that property alone.
    /// </summary>
    public UserInterface UI
    {
        get => _ui;
        set
        {
            if (_ui == value) return;
            _ui = value;
            RaisePropertyChanged(nameof(UI));
        }
    }

    public List<Language> Languages
    {
        get => _languages;
        set
        {
            if (_languages == value) return;
            _languages = value;
            RaisePropertyChanged(nameof(Languages));
        }
    }

    public List<Template> Templates
    {
        get => _templates;
        set
        {
            if (_templates == value) return;
            _templates = value;
            RaisePropertyChanged(nameof(Templates));
        }
    }
    
// ProgramUI
    public ProgramUI ProgramUI
    {
        get => _programUI;
        set
        {
            if (_programUI == value) return;
            _programUI = value;
            RaisePropertyChanged(nameof(ProgramUI));
        }
    }
    
    /// <summary>
    /// Holds a second ProgramUI alongside ProgramUI, for the congregation language.
    /// </summary>
    public ProgramUI CongregationLanguageUI
    {
        get => _congregationLanguageUI;
        set
        {
            if (_congregationLanguageUI == value) return;
            _congregationLanguageUI = value;
            RaisePropertyChanged(nameof(CongregationLanguageUI));
        }
    }
    
    /// <summary>
    /// Set by LoadLanguages from Settings.ProgramLanguageCode, with "E" as the fallback code.
    /// </summary>
    public Language ProgramLanguage
    {
        get => _programLanguage;
        set
        {
            if (_programLanguage == value) return;
            _programLanguage = value;
            RaisePropertyChanged(nameof(ProgramLanguage));
        }
    }

    /// <summary>
    /// Built by LoadLanguages from ProgramLanguage.CultureInfoCode.
    /// </summary>
    public CultureInfo ProgramLanguageCultureInfo
    {
        get => _programLanguageCultureInfo;
        set
        {
            if (_programLanguageCultureInfo == value) return;
            _programLanguageCultureInfo = value;
            RaisePropertyChanged(nameof(ProgramLanguageCultureInfo));
        }
    }

    public Language CongregationLanguage
    {
        get => _congregationLanguage;
        set
        {
            if (_congregationLanguage == value) return;
            _congregationLanguage = value;
            RaisePropertyChanged(nameof(CongregationLanguage));
        }
    }

    public CultureInfo CongregationLanguageCultureInfo
    {
        get => _congregationLanguageCultureInfo;
        set
        {
            if (_congregationLanguageCultureInfo == value) return;
            _congregationLanguageCultureInfo = value;
            RaisePropertyChanged(nameof(CongregationLanguageCultureInfo));
        }
    }

    public List<StudyNumber> ProgramLanguageStudyNumbers
    {
        get => _programLanguageStudyNumbers;
        set
        {
            if (_programLanguageStudyNumbers == value) return;
            _programLanguageStudyNumbers = value;
            RaisePropertyChanged(nameof(ProgramLanguageStudyNumbers));
        }
    }

    public List<StudyNumber> CongregationLanguageStudyNumbers
    {
        get => _congregationLanguageStudyNumbers;
        set
        {
            if (_congregationLanguageStudyNumbers == value) return;
            _congregationLanguageStudyNumbers = value;
            RaisePropertyChanged(nameof(CongregationLanguageStudyNumbers));
        }
    }

    public List<Outline> ProgramLanguageOutlines
    {
        get => _programLanguageOutlines;
        set
        {
            if (_programLanguageOutlines == value) return;
            _programLanguageOutlines = value;
            RaisePropertyChanged(nameof(ProgramLanguageOutlines));
        }
    }

    public List<Outline> CongregationLanguageOutlines
    {
        get => _congregationLanguageOutlines;
        set
        {
            if (_congregationLanguageOutlines == value) return;
            _congregationLanguageOutlines = value;
            RaisePropertyChanged(nameof(CongregationLanguageOutlines));
        }
    }

    public Tip SelectedTip
    {
        get => _selectedTip;
        set
        {
            if (_selectedTip == value) return;
            _selectedTip = value;
            RaisePropertyChanged(nameof(SelectedTip));
        }
    }

    /// <summary>
    /// PasswordValid, PasswordWaiting and PasswordIncorrect are separate flags; nothing here keeps
    /// them mutually exclusive.
    /// </summary>
    public bool PasswordValid
    {
        get => _passwordValid;
        set
        {
            if (_passwordValid == value) return;
            _passwordValid = value;
            RaisePropertyChanged(nameof(PasswordValid));
        }
    }

    public bool PasswordWaiting
    {
        get => _passwordWaiting;
        set
        {
            if (_passwordWaiting == value) return;
            _passwordWaiting = value;
            RaisePropertyChanged(nameof(PasswordWaiting));
        }
    }

    public bool PasswordIncorrect
    {
        get => _passwordIncorrect;
        set
        {
            if (_passwordIncorrect == value) return;
            _passwordIncorrect = value;
            RaisePropertyChanged(nameof(PasswordIncorrect));
        }
    }

    /// <summary>
    /// Loads the language list, then picks the program language and its culture. It needs Settings
    /// to be set already, and it must run before LoadMeetingsProgramLanguage, which reads
    /// ProgramLanguage.
    /// </summary>
    public (bool, string) LoadLanguages()
    {
        try
        {
            var (successful, status, loadedLanguages) = FileReader.LoadLanguages();
            // The list is assigned before success is checked, so on failure Languages holds
            // whatever FileReader returned.
            Languages = loadedLanguages;

            if (!successful)
                return (false, "LoadLanguages Error - " + status);

            if (Languages == null)
                return (false, "LoadLanguages Error - Languages is null");

            if (Settings != null)
            {
                // Falls back to the language with code "E" when the stored code is missing from
                // the list; only when both lookups fail is the call reported as failed.
                ProgramLanguage = Languages.FirstOrDefault(x => x.Code == Settings.ProgramLanguageCode);

                if (ProgramLanguage == null)
                    ProgramLanguage = Languages.FirstOrDefault(x => x.Code == "E");

                if (ProgramLanguage == null)
                    return (false, "LoadLanguages Error - ProgramLanguage is null. Language Code: " +
                                   Settings.ProgramLanguageCode);

                // The CultureInfo constructor throws for an unrecognised culture name, so a bad
                // CultureInfoCode ends in the catch block below.
                ProgramLanguageCultureInfo = new CultureInfo(ProgramLanguage.CultureInfoCode);

                if (ProgramLanguageCultureInfo == null)
                    return (false, "LoadLanguages Error - ProgramLanguageCultureInfo is null. ProgramLanguage.CultureInfoCode: " + ProgramLanguage.CultureInfoCode);
            }
            else
                return (false, "LoadLanguages Error - Settings is null");

            return (true, "");
        }
        catch (Exception e)
        {
            // Records which values were already set when the exception occurred, for example
            // "Languages is not null - Settings is not null - ", showing how far loading got
            // before the message and exception text are returned.
            string currentStatus = "";

            if (Languages != null)
                currentStatus += "Languages is not null - ";

            if (Settings != null)
                currentStatus += "Settings is not null - ";

            if (ProgramLanguage != null)
                currentStatus += "ProgramLanguage is not null: " + ProgramLanguage.Name + " - ";

            if (ProgramLanguageCultureInfo != null)
                currentStatus += "ProgramLanguageCultureInfo is not null: " + ProgramLanguageCultureInfo.Name;

            return (false, "LoadLanguages Error - currentStatus: " + currentStatus + Environment.NewLine + e);
        }
    }
}
