/*
 * Describes a public speaker for JSON storage with Newtonsoft.Json and for data binding through
 * ObservableObject. A composite ID is built from CongregationID and PersonID and is not
 * serialized, while several properties are written under short JSON keys. Setters raise a change
 * notification only when the value actually changes. Setters that feed a computed property also
 * raise that property's name, so FirstName and LastName refresh DisplayName, and
 * PublicTalksCanGive refreshes PublicTalkNumbersCanGive. PublicTalkNumbersCanGive parses the comma
 * list on each read and falls back to an empty list on any parse failure.
 */
using static JW_Scheduler.UI_Objects.Enums;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace JW_Scheduler.Models
{
  public class PublicSpeaker : ObservableObject
  {

    string _name = "";

    #region Additional member variables

    string _firstName = "";
    string _lastName = "";
    string _phone = "";
    string _mobilePhone = "";
    string _email = "";
    /// <summary>
    /// Field initializers give new instances these values before any deserialization overwrites
    /// them: Privilege starts at Privilege.E and AwayFrequencyPeriod at 4.
    /// </summary>
    Privilege _privilege = Privilege.E;
    string _publicTalksCanGive = "";
    bool _localOnly;
    int _awayFrequencyPeriod = 4;
    int _awayFrequencyType;
    string _publicNotes = "";
    string _localNotes = "";
    /// <summary>
    /// Starts as an empty list rather than null, so UnavailablePeriods on a new speaker can be
    /// enumerated directly.
    /// </summary>
    List<UnavailablePeriod> _unavailablePeriods = new List<UnavailablePeriod>();

    #endregion

    #region NEVER CHANGE - Used to serialize

    /// <summary>
    /// Joins the two key parts with a hyphen, so CongregationID "12" and PersonID 7 give "12-7",
    /// and a null CongregationID gives "-7". JsonIgnore keeps it out of the JSON, so it is rebuilt
    /// from the stored parts on each read.
    /// </summary>
    [JsonIgnore]
    public string ID
    {
      get { return CongregationID + "-" + PersonID.ToString(); }
    }

    /// <summary>
    /// Stored under the key "t"; changing PropertyName would stop existing JSON with that key from
    /// filling this property.
    /// </summary>
    [JsonProperty(PropertyName = "t")]
    public long Timestamp { get; set; }
    public string CongregationID { get; set; }
    public int PersonID { get; set; }
    #endregion

    #region Workaround - Null values during deserialization 

    /// <summary>
    /// [DefaultValue("")] declares an empty string as the default to Newtonsoft.Json, which affects
    /// reading or writing only under a DefaultValueHandling setting that uses it.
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

    [DefaultValue("")]
    [JsonProperty(PropertyName = "fn")]
    public string FirstName
    {
      get { return _firstName; }
      set
      {
        if (_firstName != value)
        {
          _firstName = value;
          RaisePropertyChanged("FirstName");
          RaisePropertyChanged("DisplayName");
        }
      }
    }

    [DefaultValue("")]
    [JsonProperty(PropertyName = "ln")]
    public string LastName
    {
      get { return _lastName; }
      set
      {
        if (_lastName != value)
        {
          _lastName = value;
          RaisePropertyChanged("LastName");
          RaisePropertyChanged("DisplayName");
        }
      }
    }

    /// <summary>
    /// Computed on each read and excluded from JSON; "A" and "B" give "A B", and with an empty last
    /// name the result keeps a trailing space.
    /// </summary>
    [JsonIgnore]
    public string DisplayName
    {
      get { return FirstName + " " + LastName; }
    }

    [DefaultValue("")]
    public string Phone
    {
      get { return _phone; }
      set
      {
        if (_phone != value)
        {
          _phone = value;
          RaisePropertyChanged("Phone");
        }
      }
    }

    [DefaultValue("")]
    [JsonProperty(PropertyName = "mp")]
    public string MobilePhone
    {
      get { return _mobilePhone; }
      set
      {
        if (_mobilePhone != value)
        {
          _mobilePhone = value;
          RaisePropertyChanged("MobilePhone");
        }
      }
    }

    [DefaultValue("")]
    public string Email
    {
      get { return _email; }
      set
      {
        if (_email != value)
        {
          _email = value;
          RaisePropertyChanged("Email");
        }
      }
    }

    public Privilege Privilege
    {
      get { return _privilege; }
      set
      {
        if (_privilege != value)
        {
          _privilege = value;
          RaisePropertyChanged("Privilege");
        }
      }
    }

    [DefaultValue("")]
    public string PublicTalksCanGive
    {
      get { return _publicTalksCanGive; }
      set
      {
        if (_publicTalksCanGive != value)
        {
          _publicTalksCanGive = value;
          RaisePropertyChanged("PublicTalksCanGive");
          RaisePropertyChanged("PublicTalkNumbersCanGive");
        }
      }
    }

    public bool LocalOnly
    {
      get { return _localOnly; }
      set
      {
        if (_localOnly != value)
        {
          _localOnly = value;
          RaisePropertyChanged("LocalOnly");
        }
      }
    }

    /// <summary>
    /// Split drops empty entries, so "12,,15" yields [12, 15], and int.Parse accepts surrounding
    /// spaces, so "12, 15" works too. Any entry that is not an integer, such as "12,x", makes the
    /// catch return an empty list instead of the numbers parsed so far. A null PublicTalksCanGive
    /// also ends in the catch.
    /// </summary>
    [JsonIgnore]
    public List<int> PublicTalkNumbersCanGive
    {
      get
      {
        try
        {
          if (PublicTalksCanGive != "")
          {
            return Array.ConvertAll(PublicTalksCanGive.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), s => int.Parse(s)).ToList();
          }
          else
          {
            return new List<int>();
          }
        }
        catch
        {
          return new List<int>();
        }
      }
    }

    public int AwayFrequencyPeriod
    {
      get { return _awayFrequencyPeriod; }
      set
      {
        if (_awayFrequencyPeriod != value)
        {
          _awayFrequencyPeriod = value;
          RaisePropertyChanged("AwayFrequencyPeriod");
        }
      }
    }

    public int AwayFrequencyType
    {
      get { return _awayFrequencyType; }
      set
      {
        if (_awayFrequencyType != value)
        {
          _awayFrequencyType = value;
          RaisePropertyChanged("AwayFrequencyType");
        }
      }
    }

    [DefaultValue("")]
    public string PublicNotes
    {
      get { return _publicNotes; }
      set
      {
        if (_publicNotes != value)
        {
          _publicNotes = value;
          RaisePropertyChanged("PublicNotes");
        }
      }
    }

    [DefaultValue("")]
    public string LocalNotes
    {
      get { return _localNotes; }
      set
      {
        if (_localNotes != value)
        {
          _localNotes = value;
          RaisePropertyChanged("LocalNotes");
        }
      }
    }

    /// <summary>
    /// The setter compares list references, so adding to or removing from the existing list raises
    /// no notification; only assigning a different list does.
    /// </summary>
    public List<UnavailablePeriod> UnavailablePeriods
    {
      get { return _unavailablePeriods; }
      set
      {
        if (_unavailablePeriods != value)
        {
          _unavailablePeriods = value;
          RaisePropertyChanged("UnavailablePeriods");
        }
      }
    }
    #endregion
  }

}
