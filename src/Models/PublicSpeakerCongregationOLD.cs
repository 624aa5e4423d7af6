/*
 * Holds a congregation record with circuit, two sets of weekend meeting day and time (one plain,
 * one suffixed NextYear), hall address, two sets of contact name, phone and email, notes and a
 * status, all bindable through ObservableObject. Every property with a backing field raises a
 * change notification under its own name only when the assigned value differs from the stored one.
 * ID, IsMyCongregation and NextYear are auto-properties and raise nothing when set. Field
 * initializers supply non-null strings and preset meeting times, so a new instance has usable
 * values before any are loaded.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
  public class PublicSpeakerCongregationOLD : ObservableObject
  {

    string _name = "";
    /// <summary>
    /// CircuitID starts as the literal "0000-0000", so a new instance's CircuitID is not an empty
    /// string, and unlike the other strings it carries no [DefaultValue("")].
    /// </summary>
    string _circuitID = "0000-0000";
    string _circuitName = "";
    int _weekendMeetingDayIndex;
    /// <summary>
    /// Convert.ToDateTime parses a time-only string as that time on the current date, using the
    /// current culture, so both meeting times hold 09:30 on the day the instance was created.
    /// </summary>
    DateTime? _weekendMeetingTime = Convert.ToDateTime("09:30:00");
    int _weekendMeetingDayIndexNextYear;
    DateTime? _weekendMeetingTimeNextYear = Convert.ToDateTime("09:30:00");
    string _kingdomHallAddress = "";
    string _cobeName = "";
    string _cobePhone = "";
    string _cobeEmail = "";
    string _ptcName = "";
    string _ptcPhone = "";
    string _ptcEmail = "";
    string _notes = "";
    /// <summary>
    /// Status starts as CircuitStatus.Guest; setting Status does not touch StatusUpdatedBy or
    /// LastUpdated, and each of them is assigned separately.
    /// </summary>
    CircuitStatus _status = CircuitStatus.Guest;
    string _statusUpdatedBy = "";
    /// <summary>
    /// Left unset, LastUpdated is DateTime.MinValue, the default of a non-nullable DateTime.
    /// </summary>
    DateTime _lastUpdated;
    bool _shared;

    public string ID { get; set; }
    public bool IsMyCongregation { get; set; }
    /// <summary>
    /// Name and the other string properties marked [DefaultValue("")] declare an empty string as
    /// their default value through System.ComponentModel, matching their field initializers.
    /// </summary>
    [DefaultValue("")]
    public string Name
    {
      get { return _name; }
      set
      {
        if (_name != value)
        {
          _name = value;
          RaisePropertyChanged("Name");
        }
      }
    }
    public string CircuitID
    {
      get { return _circuitID; }
      set
      {
        if (_circuitID != value)
        {
          _circuitID = value;
          RaisePropertyChanged("CircuitID");
        }
      }
    }
    [DefaultValue("")]
    public string CircuitName
    {
      get { return _circuitName; }
      set
      {
        if (_circuitName != value)
        {
          _circuitName = value;
          RaisePropertyChanged("CircuitName");
        }
      }
    }
    public int WeekendMeetingDayIndex
    {
      get { return _weekendMeetingDayIndex; }
      set
      {
        if (_weekendMeetingDayIndex != value)
        {
          _weekendMeetingDayIndex = value;
          RaisePropertyChanged("WeekendMeetingDayIndex");
        }
      }
    }
    public DateTime? WeekendMeetingTime
    {
      get { return _weekendMeetingTime; }
      set
      {
        // With DateTime?, != treats null as differing from any value, so switching between null
        // and a time raises the notification, while two equal values, date included, do not.
        if (_weekendMeetingTime != value)
        {
          _weekendMeetingTime = value;
          RaisePropertyChanged("WeekendMeetingTime");
        }
      }
    }
    /// <summary>
    /// NextYear has no backing field or notification; it is stored as given, and nothing here ties
    /// it to the NextYear day and time properties.
    /// </summary>
    public int NextYear { get; set; }
    public int WeekendMeetingDayIndexNextYear
    {
      get { return _weekendMeetingDayIndexNextYear; }
      set
      {
        if (_weekendMeetingDayIndexNextYear != value)
        {
          _weekendMeetingDayIndexNextYear = value;
          RaisePropertyChanged("WeekendMeetingDayIndexNextYear");
        }
      }
    }
    public DateTime? WeekendMeetingTimeNextYear
    {
      get { return _weekendMeetingTimeNextYear; }
      set
      {
        if (_weekendMeetingTimeNextYear != value)
        {
          _weekendMeetingTimeNextYear = value;
          RaisePropertyChanged("WeekendMeetingTimeNextYear");
        }
      }
    }
    [DefaultValue("")]
    public string KingdomHallAddress
    {
      get { return _kingdomHallAddress; }
      set
      {
        if (_kingdomHallAddress != value)
        {
          _kingdomHallAddress = value;
          RaisePropertyChanged("KingdomHallAddress");
        }
      }
    }
    [DefaultValue("")]
    public string COBEName
    {
      get { return _cobeName; }
      set
      {
        if (_cobeName != value)
        {
          _cobeName = value;
          RaisePropertyChanged("COBEName");
        }
      }
    }
    [DefaultValue("")]
    public string COBEPhone
    {
      get { return _cobePhone; }
      set
      {
        if (_cobePhone != value)
        {
          _cobePhone = value;
          RaisePropertyChanged("COBEPhone");
        }
      }
    }
    [DefaultValue("")]
    public string COBEEmail
    {
      get { return _cobeEmail; }
      set
      {
        if (_cobeEmail != value)
        {
          _cobeEmail = value;
          RaisePropertyChanged("COBEEmail");
        }
      }
    }
    [DefaultValue("")]
    public string PTCName
    {
      get { return _ptcName; }
      set
      {
        if (_ptcName != value)
        {
          _ptcName = value;
          RaisePropertyChanged("PTCName");
        }
      }
    }
    [DefaultValue("")]
    public string PTCPhone
    {
      get { return _ptcPhone; }
      set
      {
        if (_ptcPhone != value)
        {
          _ptcPhone = value;
          RaisePropertyChanged("PTCPhone");
        }
      }
    }
    [DefaultValue("")]
    public string PTCEmail
    {
      get { return _ptcEmail; }
      set
      {
        if (_ptcEmail != value)
        {
          _ptcEmail = value;
          RaisePropertyChanged("PTCEmail");
        }
      }
    }
    [DefaultValue("")]
    public string Notes
    {
      get { return _notes; }
      set
      {
        if (_notes != value)
        {
          _notes = value;
          RaisePropertyChanged("Notes");
        }
      }
    }
    public CircuitStatus Status
    {
      get { return _status; }
      set
      {
        if (_status != value)
        {
          _status = value;
          RaisePropertyChanged("Status");
        }
      }
    }
    [DefaultValue("")]
    public string StatusUpdatedBy
    {
      get { return _statusUpdatedBy; }
      set
      {
        if (_statusUpdatedBy != value)
        {
          _statusUpdatedBy = value;
          RaisePropertyChanged("StatusUpdatedBy");
        }
      }
    }
    public DateTime LastUpdated
    {
      get { return _lastUpdated; }
      set
      {
        if (_lastUpdated != value)
        {
          _lastUpdated = value;
          RaisePropertyChanged("LastUpdated");
        }
      }
    }
    public bool Shared
    {
      get { return _shared; }
      set
      {
        if (_shared != value)
        {
          _shared = value;
          RaisePropertyChanged("Shared");
        }
      }
    }
  }
}
