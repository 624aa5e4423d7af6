/*
 * Holds a territory with its number, area ID, assigned publisher ID, nullable check-out and
 * check-in dates and notes, all bindable through ObservableObject. Setters raise a change
 * notification only when the value differs from the stored one.
 */
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
  public class TerritoryOLD : ObservableObject
  {
    int _id;
    int _areaID;
    int _publisherID;
    DateTime? _dateCheckedOut;
    DateTime? _dateCheckedIn;
    string _number = "";
    string _notes = "";

    public int ID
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
    
    /// <summary>
    /// Timestamp is a plain auto-property written under the JSON key "t" and raises no notification
    /// when set.
    /// </summary>
    [JsonProperty(PropertyName = "t")]
    public long Timestamp { get; set; }

    /// <summary>
    /// Number is a string, not an int, so any text is accepted, and it starts empty.
    /// </summary>
    [DefaultValue("")]
    public string Number
    {
      get { return _number; }
      set
      {
        if (_number != value)
        {
          _number = value;
          RaisePropertyChanged("Number");
        }
      }
    }
    public int AreaID
    {
      get { return _areaID; }
      set
      {
        if (_areaID != value)
        {
          _areaID = value;
          RaisePropertyChanged("AreaID");
        }
      }
    }
    public int PublisherID
    {
      get { return _publisherID; }
      set
      {
        if (_publisherID != value)
        {
          _publisherID = value;
          RaisePropertyChanged("PublisherID");
        }
      }
    }
    public DateTime? DateCheckedOut
    {
      get { return _dateCheckedOut; }
      set
      {
        if (_dateCheckedOut != value)
        {
          _dateCheckedOut = value;
          RaisePropertyChanged("DateCheckedOut");
        }
      }
    }
    public DateTime? DateCheckedIn
    {
      get { return _dateCheckedIn; }
      set
      {
        if (_dateCheckedIn != value)
        {
          _dateCheckedIn = value;
          RaisePropertyChanged("DateCheckedIn");
        }
      }
    }
    /// <summary>
    /// Notes is read from and written to the JSON key "n", so changing that PropertyName would
    /// leave notes in existing JSON unread.
    /// </summary>
    [JsonProperty(PropertyName = "n")]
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
  }
}
