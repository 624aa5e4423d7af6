/*
 * Records one speaker request between two congregations: when it was sent, the date requested, the
 * speaker (as both SpeakerID and PersonID), the outline number, a status and a text log. Each
 * property raises a change notification under its own name only when the new value differs from
 * the stored one.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using System;

namespace JW_Scheduler.Models
{
  public class PublicSpeakerRequestOLD : ObservableObject
  {
    /// <summary>
    /// Only _circuitID is initialized. The other string fields start null, the int fields 0, the
    /// DateTime fields DateTime.MinValue, and _status the enum's zero value.
    /// </summary>
    int _id;
    DateTime _dateRequestSent;
    DateTime _dateRequested;
    string _requesterCongregationID;
    string _requestedCongregationID;
    string _circuitID = "";
    /// <summary>
    /// SpeakerID and PersonID are kept as separate properties, and setting one does not update the
    /// other.
    /// </summary>
    string _speakerID;
    int _personID;
    int _outlineNumber;
    PublicSpeakerRequestStatus _status;
    string _log;
    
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
    public DateTime DateRequestSent
    {
      get { return _dateRequestSent; }
      set
      {
        if (_dateRequestSent != value)
        {
          _dateRequestSent = value;
          RaisePropertyChanged("DateRequestSent");
        }
      }
    }
    public DateTime DateRequested
    {
      get { return _dateRequested; }
      set
      {
        if (_dateRequested != value)
        {
          _dateRequested = value;
          RaisePropertyChanged("DateRequested");
        }
      }
    }
    public string RequesterCongregationID
    {
      get { return _requesterCongregationID; }
      set
      {
        if (_requesterCongregationID != value)
        {
          _requesterCongregationID = value;
          RaisePropertyChanged("RequesterCongregationID");
        }
      }
    }
    public string RequestedCongregationID
    {
      get { return _requestedCongregationID; }
      set
      {
        if (_requestedCongregationID != value)
        {
          _requestedCongregationID = value;
          RaisePropertyChanged("RequestedCongregationID");
        }
      }
    }
    public string SpeakerID 
    {
      get { return _speakerID; }
      set
      {
        if (_speakerID != value)
        {
          _speakerID = value;
          RaisePropertyChanged("SpeakerID");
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
    public int OutlineNumber
    {
      get { return _outlineNumber; }
      set
      {
        if (_outlineNumber != value)
        {
          _outlineNumber = value;
          RaisePropertyChanged("OutlineNumber");
        }
      }
    }
    /// <summary>
    /// Enum values are compared, so assigning the current status again raises no notification.
    /// </summary>
    public PublicSpeakerRequestStatus Status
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
    /// <summary>
    /// String != compares content, so assigning an equal string raises nothing; to add text, the
    /// whole new combined string has to be assigned for the notification to fire.
    /// </summary>
    public string Log
    {
      get { return _log; }
      set
      {
        if (_log != value)
        {
          _log = value;
          RaisePropertyChanged("Log");
        }
      }
    }
  }
}
