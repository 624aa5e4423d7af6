/*
 * Holds one congregation's name, weekend meeting day and time, hall address and public talk
 * contact as bindable properties on an ObservableObject. Each property with a backing field
 * compares the new value with its field. It raises a change notification under its own name only
 * when the value differs, so assigning the same value again is silent. PublicTalkContact is
 * read-only and is assembled from two of those properties on every read.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
  public class NeighborCongregation : ObservableObject
  {
    /// <summary>
    /// Defaults to 0 like any int field, and no range is checked, so any integer is stored as
    /// given.
    /// </summary>
    int _weekendMeetingDayIndex;
    DateTime? _weekendMeetingTime;
    string _name = "";
    string _kingdomHallAddress = "";
    string _publicTalkContactName = "";
    string _publicTalkContactDetails = "";
    string _publicTalkContactEmail = "";
    string _publicTalkNotes = "";

    /// <summary>
    /// ID and IsMyCongregation are plain auto-properties, so setting them raises no change
    /// notification.
    /// </summary>
    public int ID { get; set; }
    public bool IsMyCongregation { get; set; }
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
        if (_weekendMeetingTime != value)
        {
          _weekendMeetingTime = value;
          RaisePropertyChanged("WeekendMeetingTime");
        }
      }
    }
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
    public string PublicTalkContactName
    {
      get { return _publicTalkContactName; }
      set
      {
        if (_publicTalkContactName != value)
        {
          _publicTalkContactName = value;
          RaisePropertyChanged("PublicTalkContactName");
        }
      }
    }
    public string PublicTalkContactDetails
    {
      get { return _publicTalkContactDetails; }
      set
      {
        if (_publicTalkContactDetails != value)
        {
          _publicTalkContactDetails = value;
          RaisePropertyChanged("PublicTalkContactDetails");
        }
      }
    }
    public string PublicTalkContactEmail
    {
      get { return _publicTalkContactEmail; }
      set
      {
        if (_publicTalkContactEmail != value)
        {
          _publicTalkContactEmail = value;
          RaisePropertyChanged("PublicTalkContactEmail");
        }
      }
    }
    public string PublicTalkNotes
    {
      get { return _publicTalkNotes; }
      set
      {
        if (_publicTalkNotes != value)
        {
          _publicTalkNotes = value;
          RaisePropertyChanged("PublicTalkNotes");
        }
      }
    }
    /// <summary>
    /// Joins name and details with one space and is never stored; for example "X" and "Y" give "X
    /// Y", and two empty strings give a single space.
    /// </summary>
    public string PublicTalkContact
    {
      get { return PublicTalkContactName + " " + PublicTalkContactDetails; }
    }
  }
}
