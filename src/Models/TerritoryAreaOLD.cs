/*
 * Holds a territory area's ID and name as bindable properties that raise a change notification
 * only when the assigned value differs; Name starts as an empty string.
 */
using MicroMvvm;
using System.ComponentModel;

namespace JW_Scheduler.Models
{
  public class TerritoryAreaOLD : ObservableObject
  {
    int _id;
    string _name = "";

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
  }
}
