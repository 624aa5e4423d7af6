/*
 * Holds one publisher report: the person and sender IDs, a date, nullable activity counts and
 * hours, flags and remarks, bindable through ObservableObject with notifications only on real
 * changes. DateShort and IsSelected are excluded from JSON. Setting Date also notifies DateShort
 * because that text is derived from it. The SetLateTickedDate command stamps or clears
 * LateTickedDate according to whatever Late holds when the command runs.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace JW_Scheduler.Models
{
  public class PublisherReportOLD : ObservableObject
  {

    long _id;
    int _personID;
    int _senderID;
    DateTime _date;
    /// <summary>
    /// The counts and hours are nullable, so null stays distinct from 0; != on a nullable treats
    /// null and a value as unequal, so clearing a value raises a notification.
    /// </summary>
    int? _placements;
    int? _videoShowings;
    float? _hours;
    int? _returnVisits;
    int? _bibleStudies;
    int? _credit;
    bool _AP;
    bool _late;
    /// <summary>
    /// DateTime.MinValue means no late date is set, and SetLateTickedDateExecute writes this same
    /// value back when Late is false.
    /// </summary>
    DateTime _lateTickedDate = DateTime.MinValue;
    string _remarks = "";
    bool _keep;
    bool _isSelected;

    public long ID
    {
      get { return _id; }
      set
      {
        if (_id != value)
        {
          _id = value;
          RaisePropertyChanged("ID");
        }
      }
    }
    public int PersonID
    {
      get { return _personID; }
      set
      {
        if (_personID != value)
        {
          _personID = value;
          RaisePropertyChanged("PersonID");
        }
      }
    }
    public int SenderID
    {
      get { return _senderID; }
      set
      {
        if (_senderID != value)
        {
          _senderID = value;
          RaisePropertyChanged("SenderID");
        }
      }
    }
    public DateTime Date
    {
      get { return _date; }
      set
      {
        if (_date != value)
        {
          _date = value;
          RaisePropertyChanged("Date");
          RaisePropertyChanged("DateShort");
        }
      }
    }

    [JsonIgnore]
    public string DateShort
    {
      // Uses the pattern yyyy-MM-dd, a four-digit year, two-digit month and two-digit day joined
      // by hyphens; it is computed on each read and not serialized.
      get { return Date.ToString("yyyy-MM-dd"); }
    }
    public int? Placements
    {
      get { return _placements; }
      set
      {
        if (_placements != value)
        {
          _placements = value;
          RaisePropertyChanged("Placements");
        }
      }
    }
    public int? VideoShowings
    {
      get { return _videoShowings; }
      set
      {
        if (_videoShowings != value)
        {
          _videoShowings = value;
          RaisePropertyChanged("VideoShowings");
        }
      }
    }
    public float? Hours
    {
      get { return _hours; }
      set
      {
        if (_hours != value)
        {
          _hours = value;
          RaisePropertyChanged("Hours");
        }
      }
    }
    public int? ReturnVisits
    {
      get { return _returnVisits; }
      set
      {
        if (_returnVisits != value)
        {
          _returnVisits = value;
          RaisePropertyChanged("ReturnVisits");
        }
      }
    }
    public int? BibleStudies
    {
      get { return _bibleStudies; }
      set
      {
        if (_bibleStudies != value)
        {
          _bibleStudies = value;
          RaisePropertyChanged("BibleStudies");
        }
      }
    }
    public int? Credit
    {
      get { return _credit; }
      set
      {
        if (_credit != value)
        {
          _credit = value;
          RaisePropertyChanged("Credit");
        }
      }
    }
    public bool AP
    {
      get { return _AP; }
      set
      {
        if (_AP != value)
        {
          _AP = value;
          RaisePropertyChanged("AP");
        }
      }
    }
    public bool Late
    {
      get { return _late; }
      set
      {
        if (_late != value)
        {
          _late = value;
          RaisePropertyChanged("Late");
        }
      }
    }
    public DateTime LateTickedDate
    {
      get { return _lateTickedDate; }
      set
      {
        if (_lateTickedDate != value)
        {
          _lateTickedDate = value;
          RaisePropertyChanged("LateTickedDate");
        }
      }
    }
    [DefaultValue("")]
    public string Remarks
    {
      get { return _remarks; }
      set
      {
        if (_remarks != value)
        {
          _remarks = value;
          RaisePropertyChanged("Remarks");
        }
      }
    }
    public bool Keep
    {
      get { return _keep; }
      set
      {
        if (_keep != value)
        {
          _keep = value;
          RaisePropertyChanged("Keep");
        }
      }
    }
    [JsonIgnore]
    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        if (_isSelected != value)
        {
          _isSelected = value;
          RaisePropertyChanged("IsSelected");
        }
      }
    }
    /// <summary>
    /// Each read builds a new RelayCommand around SetLateTickedDateExecute, so two reads return two
    /// distinct command objects.
    /// </summary>
    public ICommand SetLateTickedDate
    {
      get { return new RelayCommand(SetLateTickedDateExecute); }
    }
    /// <summary>
    /// Reads Late at execution time. If Late is true, LateTickedDate becomes DateTime.Now, time of
    /// day included; if false, it resets to DateTime.MinValue. Setting Late alone does not run
    /// this.
    /// </summary>
    void SetLateTickedDateExecute()
    {
      if (Late)
      {
        LateTickedDate = DateTime.Now;
      }
      else
      {
        LateTickedDate = DateTime.MinValue;
      }
    }
  }
}
