/*
 * Holds one period during which a person is unavailable, keyed by PersonID, with from and to dates
 * and a type. Each property raises a change notification only when its value changes.
 */
using MicroMvvm;
using System;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.Models
{
  public class UnavailablePeriodOLD : ObservableObject
  {
    int _id;
    int _personID;
    DateTime _fromDate;
    DateTime _toDate;
    UnavailablePeriodTypes _type;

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
    /// <summary>
    /// FromDate and ToDate are set separately, and no check keeps FromDate at or before ToDate.
    /// Unset, both are DateTime.MinValue.
    /// </summary>
    public DateTime FromDate
    {
      get { return _fromDate; }
      set
      {
        if (_fromDate != value)
        {
          _fromDate = value;
          RaisePropertyChanged("FromDate");
        }
      }
    }
    public DateTime ToDate
    {
      get { return _toDate; }
      set
      {
        if (_toDate != value)
        {
          _toDate = value;
          RaisePropertyChanged("ToDate");
        }
      }
    }
    /// <summary>
    /// Type starts as the enum's zero value until it is assigned.
    /// </summary>
    public UnavailablePeriodTypes Type
    {
      get { return _type; }
      set
      {
        if (_type != value)
        {
          _type = value;
          RaisePropertyChanged("Type");
        }
      }
    }
  }
}
