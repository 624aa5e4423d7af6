/*
 * Keeps the maintenance task, maintenance task category, COVisitActivity and device collections of
 * the shared data object and records every change to them. Each change finds its item by ID
 * (devices by Token) and changes the ObservableCollection through the WPF dispatcher. Unless the
 * change came in from sharing, it can then stamp a UTC timestamp on LastUpdatedRecord and queue
 * SharedData when congregation sharing is on, and AppData when the app is on. Each path ends by
 * setting its collection's _saving flag and calling StartResetSaveTimer, so saving is deferred and
 * batched. Load methods must run after CongregationEvents is filled, because COVisitActivity
 * loading filters against it.
 */
using JW_Scheduler.DataConnection;
using JW_Scheduler.Helpers;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.Models
{
  public partial class JWSchedulerDataObject : ObservableObject
  {
    /// <summary>
    /// Removes a task by ID and does nothing when no task has that ID. fromSharing true means the
    /// removal was received from sharing. In that case no SharedData is queued and linked duties
    /// are left alone, but the save is still queued.
    /// </summary>
    public void RemoveMaintenanceTask(int id, bool fromSharing = false)
    {
      MaintenanceTask maintenanceTask = this.MaintenanceTasks.FirstOrDefault<MaintenanceTask>(x => x.ID == id);
      if (maintenanceTask == null)
        return;
      // The ObservableCollection is changed through Dispatcher.Invoke so the change runs on the UI
      // thread that owns the bound collection, even when this method is called from another
      // thread.
      System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.MaintenanceTasks.Remove(maintenanceTask)));
      if (!fromSharing)
      {
        if (this.Congregation.CongregationSharingEnabled)
        {
          // The 14-digit yyyyMMddHHmmss number starts with the year, so a later UTC time always
          // gives a larger long. For example, 13:05:09 gives a value ending in 130509. Only the
          // collection stamp is set here, because the removed task is gone. The SharedData keeps
          // its name in DeletedName.
          this.LastUpdatedRecord.MaintenanceTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
          this.AddSharedDataToSend(new SharedData()
          {
            DataID = maintenanceTask.ID.ToString(),
            Type = SharedDataTypes.MaintenanceTask,
            Action = SharedDataActions.Deleted,
            DeletedName = maintenanceTask.Name,
            SharedPersonID = this.Settings.SharedPersonID,
            LogTimestamp = DateTime.Now,
            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
          });
        }
        // This selects only duties whose Type is a maintenance duty and whose MaintenanceTaskID
        // points at this task. ToList copies them first, so the loop does not enumerate Duties
        // while RemoveDuty runs.
        foreach (Duty duty in this.Duties.Where<Duty>(x =>
        {
          if (HelperMethods.IsMaintenanceDuty(x.Type))
            return x.MaintenanceTaskID == maintenanceTask.ID;
          return false;
        }).ToList<Duty>())
        {
          // The duty variable still holds its ID, type, date and UserID after removal, and the app
          // messages below read them.
          this.RemoveDuty(duty.ID, false);
          if (this.Congregation.AppEnabled)
          {
            // AssignTo picks the app message. Both group kinds send GroupDuty with UserID as
            // GroupID and a "Removed: " prefix. A person duty sends Remove with UserID as
            // PersonID. Any other AssignTo value sends nothing.
            if (duty.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
              this.AddAppData(new AppData()
              {
                Type = AppDataTypes.FieldServiceGroup,
                Action = AppDataActions.GroupDuty,
                DataID = duty.ID,
                GroupID = duty.UserID,
                Description = this.CongregationLanguageUI.Removed + ": " + this.GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(this.Settings.ShortDateFormat)
              });
            else if (duty.AssignTo == DutyAssignedToTypes.OtherGroup)
              this.AddAppData(new AppData()
              {
                Type = AppDataTypes.OtherGroup,
                Action = AppDataActions.GroupDuty,
                DataID = duty.ID,
                GroupID = duty.UserID,
                Description = this.CongregationLanguageUI.Removed + ": " + this.GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(this.Settings.ShortDateFormat)
              });
            else if (duty.AssignTo == DutyAssignedToTypes.Person)
              this.AddAppData(new AppData()
              {
                Type = AppDataTypes.Duty,
                Action = AppDataActions.Remove,
                DataID = duty.ID,
                PersonID = duty.UserID,
                Description = this.GetDutyNameCongregationLanguage(duty.Type) + " - " + duty.Date.ToString(this.Settings.ShortDateFormat)
              });
          }
        }
      }
      // This runs on every path, including removals from sharing, so the local file always catches
      // up with the collection.
      this._savingMaintenanceTasks = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("MaintenanceTasks");
      this.RaisePropertyChanged("MaintenanceTaskList");
    }

    /// <summary>
    /// Gives every task the same new stamp as the collection, so all of them match
    /// LastUpdatedRecord after the call. No SharedData is queued.
    /// </summary>
    public void UpdateAllMaintenanceTasksTimestamp()
    {
      this.LastUpdatedRecord.MaintenanceTasksTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
      foreach (MaintenanceTask maintenanceTask in this.MaintenanceTasks)
        maintenanceTask.Timestamp = this.LastUpdatedRecord.MaintenanceTasksTimestamp;
    }

    /// <summary>
    /// Empties the tasks and resets the collection stamp to zero. The save is queued, but no
    /// SharedData is sent and no property-change names are raised here.
    /// </summary>
    public void ClearAllMaintenanceTasks()
    {
      this.MaintenanceTasks.Clear();
      this.LastUpdatedRecord.MaintenanceTasksTimestamp = 0L;
      this._savingMaintenanceTasks = true;
      this.StartResetSaveTimer();
    }

    /// <summary>
    /// Clears tasks first and categories second. Each part queues its own save.
    /// </summary>
    public void ClearAllMaintenance()
    {
      this.ClearAllMaintenanceTasks();
      this.ClearAllMaintenanceTaskCategories();
    }

    /// <summary>
    /// Random.Next excludes its upper bound, so IDs fall in 100000..999998. Up to 1000 draws are
    /// tried until one is not used by any task. If all of them clash, one more draw is returned
    /// without being checked.
    /// </summary>
    public int MaintenanceTasksNextID()
    {
      for (int index = 0; index < 1000; ++index)
      {
        int num = JWSchedulerDataObject.Random.Next(100000, 999999);
        if (!this.MaintenanceTasks.Any<MaintenanceTask>(x => x.ID == num))
          return num;
      }
      return JWSchedulerDataObject.Random.Next(100000, 999999);
    }

    /// <summary>
    /// Returns an empty string when no task has the ID.
    /// </summary>
    public string GetMaintenanceTaskName(int id)
    {
      MaintenanceTask maintenanceTask = this.MaintenanceTasks.FirstOrDefault<MaintenanceTask>(x => x.ID == id);
      if (maintenanceTask == null)
        return "";
      return maintenanceTask.Name;
    }

    /// <summary>
    /// The setter compares references, so assigning the same collection raises nothing. It also
    /// raises MaintenanceTaskCategoryList, because that list is derived from this collection.
    /// </summary>
    public ObservableCollection<MaintenanceTaskCategory> MaintenanceTaskCategories
    {
      get => this._maintenanceTaskCategories;
      set
      {
        if (this._maintenanceTaskCategories == value)
          return;
        this._maintenanceTaskCategories = value;
        this.RaisePropertyChanged("MaintenanceTaskCategories");
        this.RaisePropertyChanged("MaintenanceTaskCategoryList");
      }
    }

    /// <summary>
    /// This is rebuilt on every get. Categories are sorted by Name, and Prepend adds an ID 0 entry
    /// named NoCategory after the sort so it stays first. For example, categories "B" and "A" give
    /// [NoCategory, A, B].
    /// </summary>
    public List<MaintenanceTaskCategory> MaintenanceTaskCategoryList => this.MaintenanceTaskCategories.OrderBy<MaintenanceTaskCategory, string>(x => x.Name).Prepend<MaintenanceTaskCategory>(new MaintenanceTaskCategory()
    {
      ID = 0,
      Name = this.ProgramUI.NoCategory
    }).ToList<MaintenanceTaskCategory>();

    /// <summary>
    /// Loads from MY_DATA_FOLDER and adds each category without a duplicate check. It returns
    /// (true, "") on success, or (false, message with the exception text). Categories added before
    /// an exception stay in the collection.
    /// </summary>
    public (bool, string) LoadMaintenanceTaskCategories()
    {
      try
      {
        foreach (MaintenanceTaskCategory maintenanceTaskCategory in this.FileReader.LoadMaintenanceTaskCategories(ProgramConstants.MY_DATA_FOLDER))
        {
          // The handler is attached before the add, so any later property edit on a loaded
          // category is logged and saved through MaintenanceTaskCategoryChanged.
          maintenanceTaskCategory.PropertyChanged += this._maintenanceTaskCategoryChangedEventHandler;
          System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.MaintenanceTaskCategories.Add(maintenanceTaskCategory)));
        }
        this.RaisePropertyChanged("MaintenanceTaskCategories");
        this.RaisePropertyChanged("MaintenanceTaskCategoryList");
        return (true, "");
      }
      catch (Exception ex)
      {
        return (false, "LoadMaintenanceTaskCategories Error: " + ex);
      }
    }

    /// <summary>
    /// Replaces the category with the same ID in place, keeping its position, or appends it when
    /// none matches. Sharing output is skipped when fromSharing is true.
    /// </summary>
    public void AddUpdateMaintenanceTaskCategory(
      MaintenanceTaskCategory maintenanceTaskCategory,
      bool fromSharing = false)
    {
      maintenanceTaskCategory.PropertyChanged += this._maintenanceTaskCategoryChangedEventHandler;
      // When no ID matches, FirstOrDefault gives null, and IndexOf(null) returns -1, which picks
      // the append branch.
      int index = this.MaintenanceTaskCategories.IndexOf(this.MaintenanceTaskCategories.FirstOrDefault<MaintenanceTaskCategory>(x => x.ID == maintenanceTaskCategory.ID));
      if (index != -1)
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.MaintenanceTaskCategories[index] = maintenanceTaskCategory));
      else
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.MaintenanceTaskCategories.Add(maintenanceTaskCategory)));
      // The new stamp goes both on the collection and on the category itself. FieldsChanged always
      // carries the upper-cased Created label, whether the category was replaced or appended.
      if (!fromSharing && this.Congregation.CongregationSharingEnabled)
      {
        this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        maintenanceTaskCategory.Timestamp = this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp;
        this.AddSharedDataToSend(new SharedData()
        {
          DataID = maintenanceTaskCategory.ID.ToString(),
          Type = SharedDataTypes.MaintenanceTaskCategory,
          Action = SharedDataActions.Changed,
          FieldsChanged = this.ProgramUI.Created.ToUpper(),
          SharedPersonID = this.Settings.SharedPersonID,
          LogTimestamp = DateTime.Now,
          ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
        });
      }
      this._savingMaintenanceTaskCategories = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("MaintenanceTaskCategories");
      this.RaisePropertyChanged("MaintenanceTaskCategoryList");
    }

    /// <summary>
    /// Runs for any property change on a category that has the handler attached, whatever the
    /// source. The changed property's name goes into FieldsChanged. The sender cast assumes only
    /// MaintenanceTaskCategory objects are subscribed.
    /// </summary>
    private void MaintenanceTaskCategoryChanged(object sender, PropertyChangedEventArgs e)
    {
      MaintenanceTaskCategory maintenanceTaskCategory = (MaintenanceTaskCategory) sender;
      if (this.Congregation.CongregationSharingEnabled)
      {
        this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        maintenanceTaskCategory.Timestamp = this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp;
        this.AddSharedDataToSend(new SharedData()
        {
          DataID = maintenanceTaskCategory.ID.ToString(),
          Type = SharedDataTypes.MaintenanceTaskCategory,
          Action = SharedDataActions.Changed,
          FieldsChanged = e.PropertyName,
          SharedPersonID = this.Settings.SharedPersonID,
          LogTimestamp = DateTime.Now,
          ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
        });
      }
      this._savingMaintenanceTaskCategories = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("MaintenanceTaskCategories");
      this.RaisePropertyChanged("MaintenanceTaskCategoryList");
    }

    /// <summary>
    /// Removes by ID and does nothing when no category has that ID. Tasks are not touched. When
    /// shared, the Deleted record carries the removed category's Name.
    /// </summary>
    public void RemoveMaintenanceTaskCategory(int id, bool fromSharing = false)
    {
      MaintenanceTaskCategory maintenanceTaskCategory = this.MaintenanceTaskCategories.FirstOrDefault<MaintenanceTaskCategory>(x => x.ID == id);
      if (maintenanceTaskCategory == null)
        return;
      System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.MaintenanceTaskCategories.Remove(maintenanceTaskCategory)));
      if (!fromSharing && this.Congregation.CongregationSharingEnabled)
      {
        this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        this.AddSharedDataToSend(new SharedData()
        {
          DataID = maintenanceTaskCategory.ID.ToString(),
          Type = SharedDataTypes.MaintenanceTaskCategory,
          Action = SharedDataActions.Deleted,
          DeletedName = maintenanceTaskCategory.Name,
          SharedPersonID = this.Settings.SharedPersonID,
          LogTimestamp = DateTime.Now,
          ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
        });
      }
      this._savingMaintenanceTaskCategories = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("MaintenanceTaskCategories");
      this.RaisePropertyChanged("MaintenanceTaskCategoryList");
    }

    /// <summary>
    /// Gives every category the same fresh stamp as the collection.
    /// </summary>
    public void UpdateAllMaintenanceTaskCategoriesTimestamp()
    {
      this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
      foreach (MaintenanceTaskCategory maintenanceTaskCategory in this.MaintenanceTaskCategories)
        maintenanceTaskCategory.Timestamp = this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp;
    }

    /// <summary>
    /// Empties the categories and resets their collection stamp to zero, then queues a save.
    /// </summary>
    public void ClearAllMaintenanceTaskCategories()
    {
      this.MaintenanceTaskCategories.Clear();
      this.LastUpdatedRecord.MaintenanceTaskCategoriesTimestamp = 0L;
      this._savingMaintenanceTaskCategories = true;
      this.StartResetSaveTimer();
    }

    /// <summary>
    /// Same scheme as MaintenanceTasksNextID: up to 1000 checked draws in 100000..999998, then one
    /// draw that is not checked.
    /// </summary>
    public int MaintenanceTaskCategoriesNextID()
    {
      for (int index = 0; index < 1000; ++index)
      {
        int num = JWSchedulerDataObject.Random.Next(100000, 999999);
        if (!this.MaintenanceTaskCategories.Any<MaintenanceTaskCategory>(x => x.ID == num))
          return num;
      }
      return JWSchedulerDataObject.Random.Next(100000, 999999);
    }

    /// <summary>
    /// Returns an empty string when no category has the ID. The ID 0 placeholder from
    /// MaintenanceTaskCategoryList is not in this collection, so ID 0 also gives an empty string.
    /// </summary>
    public string GetMaintenanceTaskCategoryName(int id)
    {
      MaintenanceTaskCategory maintenanceTaskCategory = this.MaintenanceTaskCategories.FirstOrDefault<MaintenanceTaskCategory>(x => x.ID == id);
      if (maintenanceTaskCategory == null)
        return "";
      return maintenanceTaskCategory.Name;
    }

    /// <summary>
    /// Unlike the category collection, this has no derived list, so only its own name is raised.
    /// </summary>
    public ObservableCollection<COVisitActivity> COVisitActivities
    {
      get => this._cOVisitActivities;
      set
      {
        if (this._cOVisitActivities == value)
          return;
        this._cOVisitActivities = value;
        this.RaisePropertyChanged("COVisitActivities");
      }
    }

    /// <summary>
    /// Each loaded activity is kept only if it passes two filters. If one is dropped, the saving
    /// flag is set so the trimmed set is written back. The result tuple follows
    /// LoadMaintenanceTaskCategories.
    /// </summary>
    public (bool, string) LoadCOVisitActivities()
    {
      try
      {
        foreach (COVisitActivity cOVisitActivity in this.FileReader.LoadCOVisitActivities(ProgramConstants.MY_DATA_FOLDER))
        {
          // Drops activities dated before the UTC date one month ago. For example, on the 15th of
          // a month, anything before the 15th of the month before is dropped.
          if (cOVisitActivity.Date < DateTime.UtcNow.Date.AddMonths(-1))
          {
            this._savingCOVisitActivities = true;
            this.StartResetSaveTimer();
          }
          else if (!this.CongregationEvents.Any<CongregationEvent>(x =>
          {
            if (x.ID == cOVisitActivity.EventID)
              return x.StartDate.HasValue;
            return false;
          }))
          {
            this._savingCOVisitActivities = true;
            this.StartResetSaveTimer();
          }
          else
          {
            cOVisitActivity.PropertyChanged += this._cOVisitActivityChangedEventHandler;
            System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.COVisitActivities.Add(cOVisitActivity)));
          }
        }
        this.RaisePropertyChanged("COVisitActivities");
        return (true, "");
      }
      catch (Exception ex)
      {
        return (false, "LoadCOVisitActivities Error: " + ex);
      }
    }

    /// <summary>
    /// Replaces the activity with the same ID in place, or appends it, as in
    /// AddUpdateMaintenanceTaskCategory. When fromSharing is true, both the SharedData and the
    /// AppData steps are skipped.
    /// </summary>
    public void AddUpdateCOVisitActivity(COVisitActivity cOVisitActivity, bool fromSharing = false)
    {
      cOVisitActivity.PropertyChanged += this._cOVisitActivityChangedEventHandler;
      int index = this.COVisitActivities.IndexOf(this.COVisitActivities.FirstOrDefault<COVisitActivity>(x => x.ID == cOVisitActivity.ID));
      if (index != -1)
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.COVisitActivities[index] = cOVisitActivity));
      else
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.COVisitActivities.Add(cOVisitActivity)));
      if (!fromSharing)
      {
        if (this.Congregation.CongregationSharingEnabled)
        {
          this.LastUpdatedRecord.COVisitActivitiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
          cOVisitActivity.Timestamp = this.LastUpdatedRecord.COVisitActivitiesTimestamp;
          // DataID is the activity's date as yyyyMMdd, not its ID, so activities are addressed by
          // day in shared data.
          this.AddSharedDataToSend(new SharedData()
          {
            DataID = cOVisitActivity.Date.ToString("yyyyMMdd"),
            Type = SharedDataTypes.COVisitActivity,
            Action = SharedDataActions.Changed,
            FieldsChanged = this.ProgramUI.Created.ToUpper(),
            SharedPersonID = this.Settings.SharedPersonID,
            LogTimestamp = DateTime.Now,
            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
          });
        }
        // An app message for the linked event is queued only when the event exists, has a
        // StartDate, and either started no more than six days ago or has an EndDate after now.
        if (this.Congregation.AppEnabled)
        {
          CongregationEvent congregationEvent = this.CongregationEvents.FirstOrDefault<CongregationEvent>(x => x.ID == cOVisitActivity.EventID && x.StartDate.HasValue);
          // With the lifted nullable comparisons, a null EndDate counts as false. For example, an
          // event that started ten days ago and ends tomorrow is sent. If it ended yesterday, it
          // is not sent.
          if (congregationEvent != null && (congregationEvent.StartDate >= DateTime.Now.AddDays(-6.0) || congregationEvent.EndDate > DateTime.Now))
            this.AddAppData(new AppData()
            {
              Type = AppDataTypes.CongregationEvent,
              Action = AppDataActions.Change,
              DataID = congregationEvent.ID,
              Description = congregationEvent.Name
            });
        }
      }
      this._savingCOVisitActivities = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("COVisitActivities");
    }

    /// <summary>
    /// Handler for property edits on subscribed activities. It logs the property name, re-sends the
    /// linked event to the app under the same six-day and EndDate rule, and queues a save. It does
    /// not raise COVisitActivities, but it sets the diagnostics flag.
    /// </summary>
    private void COVisitActivityChanged(object sender, PropertyChangedEventArgs e)
    {
      COVisitActivity cOVisitActivity = (COVisitActivity) sender;
      if (this.Congregation.CongregationSharingEnabled)
      {
        this.LastUpdatedRecord.COVisitActivitiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
        cOVisitActivity.Timestamp = this.LastUpdatedRecord.COVisitActivitiesTimestamp;
        this.AddSharedDataToSend(new SharedData()
        {
          DataID = cOVisitActivity.Date.ToString("yyyyMMdd"),
          Type = SharedDataTypes.COVisitActivity,
          Action = SharedDataActions.Changed,
          FieldsChanged = e.PropertyName,
          SharedPersonID = this.Settings.SharedPersonID,
          LogTimestamp = DateTime.Now,
          ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
        });
      }
      if (this.Congregation.AppEnabled)
      {
        CongregationEvent congregationEvent = this.CongregationEvents.FirstOrDefault<CongregationEvent>(x => x.ID == cOVisitActivity.EventID && x.StartDate.HasValue);
        if (congregationEvent != null && (congregationEvent.StartDate >= DateTime.Now.AddDays(-6.0) || congregationEvent.EndDate > DateTime.Now))
          this.AddAppData(new AppData()
          {
            Type = AppDataTypes.CongregationEvent,
            Action = AppDataActions.Change,
            DataID = congregationEvent.ID,
            Description = congregationEvent.Name
          });
      }
      this._savingCOVisitActivities = true;
      this.StartResetSaveTimer();
      this.DiagnosticsReport.COVisitActivity = new bool?(true);
    }

    /// <summary>
    /// Removes by ID and does nothing when no activity has that ID. The shared record uses the
    /// Changed action, not Deleted.
    /// </summary>
    public void RemoveCOVisitActivity(int id, bool fromSharing = false)
    {
      COVisitActivity cOVisitActivity = this.COVisitActivities.FirstOrDefault<COVisitActivity>(x => x.ID == id);
      if (cOVisitActivity == null)
        return;
      System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.COVisitActivities.Remove(cOVisitActivity)));
      if (!fromSharing)
      {
        if (this.Congregation.CongregationSharingEnabled)
        {
          this.LastUpdatedRecord.COVisitActivitiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
          // DataID is the date key, so the removal is told apart by FieldsChanged, which holds the
          // Deleted label plus the date as yyyy-MM-dd, and by Description, which holds the
          // activity ID.
          this.AddSharedDataToSend(new SharedData()
          {
            DataID = cOVisitActivity.Date.ToString("yyyyMMdd"),
            Type = SharedDataTypes.COVisitActivity,
            Action = SharedDataActions.Changed,
            FieldsChanged = this.ProgramUI.Deleted.ToUpper() + " " + cOVisitActivity.Date.ToString("yyyy-MM-dd"),
            Description = "Activity ID: " + cOVisitActivity.ID.ToString(),
            SharedPersonID = this.Settings.SharedPersonID,
            LogTimestamp = DateTime.Now,
            ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION.ToString()
          });
        }
        if (this.Congregation.AppEnabled)
        {
          // The event is looked up after the activity has left the collection. This works because
          // it needs only the captured EventID.
          CongregationEvent congregationEvent = this.CongregationEvents.FirstOrDefault<CongregationEvent>(x =>
          {
            if (x.ID == cOVisitActivity.EventID)
              return x.StartDate.HasValue;
            return false;
          });
          if (congregationEvent != null && (congregationEvent.StartDate >= DateTime.Now.AddDays(-6.0) || congregationEvent.EndDate > DateTime.Now))
            this.AddAppData(new AppData()
            {
              Type = AppDataTypes.CongregationEvent,
              Action = AppDataActions.Change,
              DataID = congregationEvent.ID,
              Description = congregationEvent.Name
            });
        }
      }
      this._savingCOVisitActivities = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("COVisitActivities");
    }

    /// <summary>
    /// Stamps a ToList copy, so the foreach does not enumerate the live collection directly.
    /// </summary>
    public void UpdateAllCOVisitActivitiesTimestamp()
    {
      this.LastUpdatedRecord.COVisitActivitiesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
      foreach (COVisitActivity cOVisitActivity in this.COVisitActivities.ToList<COVisitActivity>())
        cOVisitActivity.Timestamp = this.LastUpdatedRecord.COVisitActivitiesTimestamp;
    }

    /// <summary>
    /// Empties the activities and resets their collection stamp to zero, then queues a save without
    /// any shared record.
    /// </summary>
    public void ClearAllCOVisitActivities()
    {
      this.COVisitActivities.Clear();
      this.LastUpdatedRecord.COVisitActivitiesTimestamp = 0L;
      this._savingCOVisitActivities = true;
      this.StartResetSaveTimer();
    }

    /// <summary>
    /// Same ID range as the other generators, but it allows up to 10000 checked draws before the
    /// final unchecked one.
    /// </summary>
    public int COVisitActivitiesNextID()
    {
      for (int index = 0; index < 10000; ++index)
      {
        int num = JWSchedulerDataObject.Random.Next(100000, 999999);
        if (!this.COVisitActivities.Any<COVisitActivity>(x => x.ID == num))
          return num;
      }
      return JWSchedulerDataObject.Random.Next(100000, 999999);
    }

    /// <summary>
    /// Devices are identified by their string Token, not by a numeric ID.
    /// </summary>
    public ObservableCollection<Device> Devices
    {
      get => this._devices;
      set
      {
        if (this._devices == value)
          return;
        this._devices = value;
        this.RaisePropertyChanged("Devices");
      }
    }

    /// <summary>
    /// A device whose Token is already present is skipped, including one added earlier from the
    /// same file. That also sets the saving flag, so the file is rewritten without the duplicate.
    /// </summary>
    public (bool, string) LoadDevices()
    {
      try
      {
        foreach (Device device in this.FileReader.LoadDevices(ProgramConstants.MY_DATA_FOLDER))
        {
          if (this.Devices.Any<Device>(x => x.Token == device.Token))
          {
            this._savingDevices = true;
            this.StartResetSaveTimer();
          }
          else
            System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.Devices.Add(device)));
        }
        this.RaisePropertyChanged("Devices");
        return (true, "");
      }
      catch (Exception ex)
      {
        return (false, "LoadDevices Error: " + ex);
      }
    }

    /// <summary>
    /// Replaces the device with the same Token in place, or appends it. Devices take no part in
    /// sharing, app messages or per-item timestamps, and only a save is queued.
    /// </summary>
    public void AddUpdateDevice(Device device)
    {
      int index = this.Devices.IndexOf(this.Devices.FirstOrDefault<Device>(x => x.Token == device.Token));
      if (index != -1)
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.Devices[index] = device));
      else
        System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.Devices.Add(device)));
      this._savingDevices = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("Devices");
    }

    /// <summary>
    /// Does nothing when no device has the token. Otherwise it removes the device on the UI thread
    /// and queues a save.
    /// </summary>
    public void RemoveDevice(string token)
    {
      Device device = this.Devices.FirstOrDefault<Device>(x => x.Token == token);
      if (device == null)
        return;
      System.Windows.Application.Current.Dispatcher.Invoke((Action) (() => this.Devices.Remove(device)));
      this._savingDevices = true;
      this.StartResetSaveTimer();
      this.RaisePropertyChanged("Devices");
    }

    /// <summary>
    /// Only LastUpdatedRecord gets the stamp, because Device objects carry no timestamp here.
    /// </summary>
    public void UpdateDevicesTimestamp() => this.LastUpdatedRecord.DevicesTimestamp = long.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));

    /// <summary>
    /// Falls back to the text "NO NAME", unlike the task and category name lookups, which return an
    /// empty string.
    /// </summary>
    public string GetDeviceName(string token)
    {
      Device device = this.Devices.FirstOrDefault<Device>(x => x.Token == token);
      if (device != null)
        return device.Name;
      return "NO NAME";
    }
  }
}
