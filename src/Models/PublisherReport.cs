/*
 * Holds one person's monthly field service report, serialized to JSON with single-letter property
 * names. Every stored setter raises a change notice only when the value actually changes. Setters
 * that feed the derived ID and DateShort strings also notify those. The Late flag and
 * LateTickedDate are linked through a command that stamps or clears the date.
 */
using JW_Scheduler.Helpers;
using MicroMvvm;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace JW_Scheduler.Models
{
	public class PublisherReport : ObservableObject
	{

		#region Properties

		[JsonIgnore]
		public string ID
		{
			// Key made of the year and month plus the person, so two reports for one person in the
			// same month share an ID.
			get => Date.ToString("yyyyMM") + "-" + PersonID.ToString();
		}


		/// <summary>
		/// Serialized as "ts" but raises no change notice when set.
		/// </summary>
		[JsonProperty(PropertyName = "ts")]
		public long Timestamp { get; set; }

		private int _personID;
		[JsonProperty(PropertyName = "a")]
		public int PersonID
		{
			get => _personID;
			set
			{
				if (_personID != value)
				{
					_personID = value;
					RaisePropertyChanged("PersonID");
					// ID includes PersonID, so it is notified too.
					RaisePropertyChanged("ID");
				}
			}
		}

		private int _senderID;
		[JsonProperty(PropertyName = "b")]
		public int SenderID
		{
			get => _senderID;
			set
			{
				if (_senderID != value)
				{
					_senderID = value;
					RaisePropertyChanged("SenderID");
				}
			}
		}

		private DateTime _date;
		[JsonProperty(PropertyName = "c")]
		public DateTime Date
		{
			get => _date;
			set
			{
				if (_date != value)
				{
					_date = value;
					RaisePropertyChanged("Date");
					// DateShort and ID both derive from Date and need refreshing with it.
					RaisePropertyChanged("DateShort");
					RaisePropertyChanged("ID");
				}
			}
		}

		[JsonIgnore]
		public string DateShort
		{
			get => Date.ToString("yyyy-MM-dd");
		}

		private int? _placements;
		[JsonProperty(PropertyName = "d")]
		public int? Placements
		{
			get => _placements;
			set
			{
				if (_placements != value)
				{
					_placements = value;
					RaisePropertyChanged("Placements");
				}
			}
		}

		private int? _videoShowings;
		[JsonProperty(PropertyName = "e")]
		public int? VideoShowings
		{
			get => _videoShowings;
			set
			{
				if (_videoShowings != value)
				{
					_videoShowings = value;
					RaisePropertyChanged("VideoShowings");
				}
			}
		}

		/// <summary>
		/// The only fractional count, so partial hours can be stored.
		/// </summary>
		private float? _hours;
		[JsonProperty(PropertyName = "f")]
		public float? Hours
		{
			get => _hours;
			set
			{
				if (_hours != value)
				{
					_hours = value;
					RaisePropertyChanged("Hours");
				}
			}
		}

		private int? _returnVisits;
		[JsonProperty(PropertyName = "g")]
		public int? ReturnVisits
		{
			get => _returnVisits;
			set
			{
				if (_returnVisits != value)
				{
					_returnVisits = value;
					RaisePropertyChanged("ReturnVisits");
				}
			}
		}

		private int? _bibleStudies;
		[JsonProperty(PropertyName = "h")]
		public int? BibleStudies
		{
			get => _bibleStudies;
			set
			{
				if (_bibleStudies != value)
				{
					_bibleStudies = value;
					RaisePropertyChanged("BibleStudies");
				}
			}
		}

		private int? _credit;
		[JsonProperty(PropertyName = "i")]
		public int? Credit
		{
			get => _credit;
			set
			{
				if (_credit != value)
				{
					_credit = value;
					RaisePropertyChanged("Credit");
				}
			}
		}

		private bool _AP;
		[JsonProperty(PropertyName = "j")]
		public bool AP
		{
			get => _AP;
			set
			{
				if (_AP != value)
				{
					_AP = value;
					RaisePropertyChanged("AP");
				}
			}
		}

		private bool _late;
		[JsonProperty(PropertyName = "k")]
		public bool Late
		{
			get => _late;
			set
			{
				if (_late != value)
				{
					_late = value;
					RaisePropertyChanged("Late");
				}
			}
		}

		/// <summary>
		/// DateTime.MinValue stands for "not ticked"; the command below resets to it when Late is
		/// cleared.
		/// </summary>
		private DateTime _lateTickedDate = DateTime.MinValue;
		[JsonProperty(PropertyName = "l")]
		public DateTime LateTickedDate
		{
			get => _lateTickedDate;
			set
			{
				if (_lateTickedDate != value)
				{
					_lateTickedDate = value;
					RaisePropertyChanged("LateTickedDate");
				}
			}
		}

		private string _remarks = "";
		[DefaultValue("")]
		[JsonProperty(PropertyName = "m")]
		public string Remarks
		{
			get => _remarks;
			set
			{
				if (_remarks != value)
				{
					_remarks = value;
					RaisePropertyChanged("Remarks");
				}
			}
		}

		private bool _isSelected;
		[JsonIgnore]
		public bool IsSelected
		{
			get => _isSelected;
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
		/// A new RelayCommand is created on every read of this property.
		/// </summary>
		[JsonIgnore]
		public ICommand SetLateTickedDate => new RelayCommand(SetLateTickedDateExecute);
		/// <summary>
		/// Not serialized and raises no change notice.
		/// </summary>
		[JsonIgnore]
		public string ImportFromAppLog { get; set; }

		/// <summary>
		/// Reads Late after it has changed: if ticked, the current local time is stamped; if
		/// cleared, the date goes back to MinValue.
		/// </summary>
		private void SetLateTickedDateExecute()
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

		#endregion Properties

	}
}
