/*
 * Links a territory to a publisher by their integer IDs and records nullable check-out and
 * check-in dates. Each setter raises a change notification only when the value changes.
 */
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
  public class TerritoryAssignmentOLD : ObservableObject
  {
    int _id;
    int _territoryID;
    int _publisherID;
    DateTime? _dateCheckedOut;
    DateTime? _dateCheckedIn;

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
    public int TerritoryID
    {
      get { return _territoryID; }
      set
      {
        if (_territoryID != value)
        {
          _territoryID = value;
          RaisePropertyChanged("TerritoryID");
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
    /// <summary>
    /// Both dates start null and are set independently. Nothing here requires DateCheckedIn to
    /// follow DateCheckedOut, and a change between null and a date counts as a change.
    /// </summary>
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
  }
}
