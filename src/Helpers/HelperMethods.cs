/*
 * Static helpers shared across the scheduler. Date helpers turn a week's Monday or Saturday key
 * date into the real meeting day and time for a congregation, a visiting speaker's congregation or
 * another group. Two text builders use those converters to list a person's other parts, either on
 * one date or across an away period. Smaller helpers fill report tables, pick file extensions,
 * format date and month ranges, and handle strings, lists, hashes and machine or location lookups.
 * Most methods keep no state; the meeting converters read the clock to decide when next-year
 * settings apply.
 */
using Google.Cloud.Firestore;
using ImageResizer;
using JW_Scheduler.UI_Objects;
using Microsoft.WindowsAPICodePack.Dialogs;
using Newtonsoft.Json.Linq;
using Spire.Doc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using DayOfWeek = System.DayOfWeek;

namespace JW_Scheduler.Helpers
{
	public static partial class HelperMethods
	{
		/// <summary>
		/// Writes one data row of a report table. Row 1 exists in the template and is filled in
		/// place; later rows are added and get new paragraphs.
		/// </summary>
		internal static void FillTableRow(Spire.Doc.Table table, int row, params string[] values)
		{
			// Rows must be written in order 1, 2, 3 and so on. Row 1 already exists under the
			// header and its cells already hold a paragraph, so that text is overwritten. Each
			// later call appends one row and then addresses it by the given index, so a skipped or
			// repeated number writes into the wrong row or goes out of range. More values than
			// cells will also fail.
			if (row == 1)
			{
				for (int i = 0; i < values.Length; i++)
				{
					table.Rows[row].Cells[i].Paragraphs[0].Text = values[i];
				}
			}
			else
			{
				table.AddRow(true);
				for (int i = 0; i < values.Length; i++)
				{
					table.Rows[row].Cells[i].AddParagraph().Text = values[i];
				}
			}
		}

		/// <summary>
		/// Added to imported IDs so public speakers (200000+) and persons (300000+) from another program
		/// do not clash with the program's own IDs.
		/// </summary>
		public const int PersonIDOffset_200000_PublicSpeakers = 200000;
		public const int PersonIDOffset_300000_Persons = 300000;

		/// <summary>
		/// Each region code goes through RegionInfo and is keyed by its Name. Codes that RegionInfo
		/// rejects are skipped by the empty catch. So is a second region with the same Name,
		/// because Dictionary.Add throws on it, so the first one wins.
		/// </summary>
		public static Dictionary<string, string> GetCountryList(List<Region> regions)
		{
			Dictionary<string, string> countries = new Dictionary<string, string>();

			foreach(Region region in regions)
			{
				try
				{
					RegionInfo regionInfo = new RegionInfo(region.CountryCode);
					countries.Add(regionInfo.Name, regionInfo.DisplayName);
				} catch{}
			}

			return countries;
		}
		/// <summary>
		/// Queries WMI for the computer system and returns the first item's manufacturer and model
		/// in lower case. If the query yields no item, both fields are empty strings.
		/// </summary>
		public static (string Manufacturer, string Model) GetMachineManufacturerModel()
		{
			using(ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
			{
				using(ManagementObjectCollection items = searcher.Get())
				{
					foreach(ManagementBaseObject item in items)
					{
						return (Manufacturer: item["Manufacturer"].ToString().ToLower(), Model: item["Model"].ToString().ToLower());
					}

					return (Manufacturer: "", Model: "");
				}
			}
		}

		/// <summary>
		/// Adding 7 before the modulo keeps the result between 0 and 6. For example, from a
		/// Wednesday (3) to Monday (1) gives (1 - 3 + 7) % 7 = 5 days. If start already falls on
		/// that day, start is returned unchanged, time of day included.
		/// </summary>
		public static DateTime GetNextWeekday(this DateTime start, DayOfWeek day)
		{
			int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;

			return start.AddDays(daysToAdd);
		}

		/// <summary>
		/// Steps back one day at a time, at most six steps, and keeps the time of day. A date
		/// already on that weekday is returned as is.
		/// </summary>
		public static DateTime GetPreviousWeekday(DateTime date, DayOfWeek day)
		{
			while(date.DayOfWeek != day)
			{
				date = date.AddDays(-1);
			}

			return date;
		}

		/// <summary>
		/// The service year starts in September and is named by the year in which it ends.
		/// September through December of year Y give Y + 1, and January through August give Y.
		/// </summary>
		public static int DateToServiceYear(this DateTime date)
		{
			if(date.Month >= 9)
			{
				return date.Year + 1;
			}
			else
			{
				return date.Year;
			}
		}

		/// <summary>
		/// The search starts at the first element, not the smallest, and returns the first value
		/// above it that is not in the sequence. For {5, 6, 8} it tries 6, which is taken, then 7,
		/// which it returns. An empty sequence starts at -1 and returns 0. Each probe re-enumerates
		/// the sequence with Contains. The method returns -1 only if the search reaches
		/// int.MaxValue.
		/// </summary>
		public static int GetNextID(this IEnumerable<int> ints)
		{
			int id = ints.Count() > 0 ? ints.First() : -1;
			while(id < int.MaxValue)
			{
				if(!ints.Contains(++id))
				{
					return id;
				}
			}

			return -1;
		}

		/// <summary>
		/// Any format other than Word, PDF or XPS, an image format included, maps to ".png".
		/// </summary>
		public static string GetAttachmentExtension(ReportFileFormats fileFormat)
		{
			return fileFormat switch
			{
				ReportFileFormats.Word => ".docx",
				ReportFileFormats.PDF => ".pdf",
				ReportFileFormats.XPS => ".xps",
				_ => ".png",
			};
		}

		/// <summary>
		/// Upper-cases the message and looks for fixed phrases from network and timeout failures,
		/// so the match ignores case. A null message throws NullReferenceException.
		/// </summary>
		public static bool IsInternetError(this string errorMessage)
		{
			return errorMessage.ToUpper().Contains("STREAM REMOVED") ||
					errorMessage.ToUpper().Contains("DNS RESOLUTION") ||
					errorMessage.ToUpper().Contains("REMOTE NAME COULD NOT BE RESOLVED") ||
					errorMessage.ToUpper().Contains("DEADLINE EXCEEDED") ||
					errorMessage.ToUpper().Contains("NO RESPONSE FROM SERVER") ||					
					errorMessage.ToUpper().Contains("FAILED TO CONNECT");
		}

		public static string ComputeSha256Hash(this string rawData)
		{
			// Create a SHA256   
			using(SHA256 sha256Hash = SHA256.Create())
			{
				// ComputeHash - returns byte array  
				byte[] bytes = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(rawData));

				// Convert byte array to a string   
				StringBuilder builder = new StringBuilder();
				// Each of the 32 digest bytes becomes two lowercase hex digits, so the result is
				// always 64 characters long.
				for(int i = 0; i < bytes.Length; i++)
				{
					builder.Append(bytes[i].ToString("x2"));
				}
				return builder.ToString();
			}
		}

		/// <summary>
		/// XORs each character with the key character at the same position, repeating the key as
		/// needed. With a 2-character key, text positions 0 to 4 use key indexes 0, 1, 0, 1, 0.
		/// Running the result through again with the same key restores the text. Null or
		/// whitespace-only text or key gives "", so whitespace-only text does not survive a round
		/// trip.
		/// </summary>
		public static string HideString(this string text, string key)
		{
			if(string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(key))
			{
				return "";
			}

			StringBuilder builder = new StringBuilder();
			for(int i = 0; i < text.Length; i++)
			{
				builder.Append((char)(text[i] ^ key[i % key.Length]));
			}
			return builder.ToString();
		}

		/// <summary>
		/// Makes a blocking web request to the configured location URL, parses the JSON body and
		/// reads its "country_name" field. Any exception gives "". A response without that field
		/// gives null, because the JObject indexer returns null for a missing key.
		/// </summary>
		public static string GetCountry()
		{
			try
			{
				// fetch the location data in JSON format
				using(WebResponse request = WebRequest.Create(ProgramConstants.GET_LOCATION_URL).GetResponse())
				using(Stream data = request.GetResponseStream())
				using(StreamReader reader = new StreamReader(data))
				{
					return (string)JObject.Parse(reader.ReadToEnd())["country_name"];
				}
			}
			catch(Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// Lazily yields consecutive chunks, each copied out with GetRange. A list of 10 with
		/// listSize 4 gives chunks of 4, 4 and 2, and an empty list yields nothing. listSize must
		/// be positive: with 0 the index never advances.
		/// </summary>
		public static IEnumerable<List<T>> SplitList<T>(List<T> list, int listSize)
		{
			for(int i = 0; i < list.Count; i += listSize)
			{
				yield return list.GetRange(i, Math.Min(listSize, list.Count - i));
			}
		}

		/// <summary>
		/// Rebuilds the value from its parts down to whole seconds and keeps Kind. Milliseconds and
		/// every smaller tick are dropped, so two times in the same second compare equal.
		/// </summary>
		public static DateTime TrimMilliseconds(this DateTime dt)
		{
			return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, 0, dt.Kind);
		}

		/// <summary>
		/// Adds a continuation that runs only when the task faults. Flatten unwraps nested
		/// AggregateExceptions, and each inner exception then gets its own modal error dialog on
		/// the UI thread. Invoke waits for each dialog to close, so the dialogs appear one after
		/// another. Reading t.Exception also marks the fault as observed.
		/// </summary>
		public static void LogExceptions(this Task task)
		{
			task.ContinueWith(
				t =>
				{
					foreach (var exception in t.Exception.Flatten().InnerExceptions)
					{
						Application.Current.Dispatcher.Invoke(() =>
						{
							new JW_Scheduler.Views.OtherViews.CustomErrorLargeView(exception.ToString()){Owner = Application.Current.MainWindow}.ShowDialog();
						});
					}
				},
				TaskContinuationOptions.OnlyOnFaulted);
		}

		/// <summary>
		/// Removes every character that Path.GetInvalidFileNameChars lists, path separators
		/// included. On Windows, "a/b:c" becomes "abc".
		/// </summary>
		public static string CleanFileName(string fileName)
		{
			return Path.GetInvalidFileNameChars()
				.Aggregate(fileName, (current, c) => 
					current.Replace(c.ToString(), string.Empty));
		}

		/// <summary>
		/// Three layouts are supported: "MMMM dd" (month first), "dd. MMMM" (day, dot, month), and
		/// any other format, which is treated as day first. shortMonth swaps the full month name
		/// for the short one. In the day-first layout it replaces the given format with "dd MMM"
		/// whatever it was. The month is written only once when both dates share it: "MMMM dd"
		/// gives "March 03-09", while the day-first layout gives "03-09 March". withYear appends
		/// only lastDate's year.
		/// </summary>
		public static string GetDateRangeString(DateTime firstDate, DateTime lastDate, string dateRangeFormat, CultureInfo cultureInfo, bool shortMonth = false, bool withYear = false)
		{
			if(dateRangeFormat == "MMMM dd")
			{
				if(shortMonth)
				{
					dateRangeFormat = "MMM dd";
				}

				if(firstDate.Month == lastDate.Month)
				{
					return firstDate.ToString(dateRangeFormat, cultureInfo) + "-" + lastDate.ToString("dd") + (withYear ? ", " + lastDate.ToString("yyyy") : "");
				}
				else
				{
					return firstDate.ToString(dateRangeFormat, cultureInfo) + "-" + lastDate.ToString(dateRangeFormat, cultureInfo) + (withYear ? ", " + lastDate.ToString("yyyy") : "");					
				}
			}
			else if(dateRangeFormat == "dd. MMMM")
			{
				if(shortMonth)
				{
					dateRangeFormat = "dd. MMM";
				}

				if(firstDate.Month == lastDate.Month)
				{
					return firstDate.ToString(dateRangeFormat, cultureInfo) + "-" + lastDate.ToString("dd.") + (withYear ? ", " + lastDate.ToString("yyyy") : "");
				}
				else
				{
					return firstDate.ToString(dateRangeFormat, cultureInfo) + "-" + lastDate.ToString(dateRangeFormat, cultureInfo) + (withYear ? ", " + lastDate.ToString("yyyy") : "");
				}
			}
			else
			{
				if(shortMonth)
				{
					dateRangeFormat = "dd MMM";
				}

				if(firstDate.Month == lastDate.Month)
				{
					return firstDate.ToString("dd") + "-" + lastDate.ToString(dateRangeFormat, cultureInfo) + (withYear ? ", " + lastDate.ToString("yyyy") : "");
				}
				else
				{
					return firstDate.ToString(dateRangeFormat, cultureInfo) + "-" + lastDate.ToString(dateRangeFormat, cultureInfo) + (withYear ? ", " + lastDate.ToString("yyyy") : "");
				}
			}
		}

		/// <summary>
		/// Returns "" if either month is null. Months that compare unequal in the same year show
		/// the year once, as "January - March yyyy". Across years each side gets its year, and an
		/// equal pair gives one "MMMM yyyy".
		/// </summary>
		public static string GetMonthRangeString(Month firstMonth, Month lastMonth, CultureInfo cultureInfo)
		{
			if(firstMonth is null || lastMonth is null)
			{
				return "";
			}

			if(firstMonth != lastMonth)
			{
				if(firstMonth.Date.Year == lastMonth.Date.Year)
				{
					return firstMonth.Date.ToString("MMMM", cultureInfo) + " - " + lastMonth.Date.ToString("MMMM yyyy", cultureInfo);
				}
				else
				{
					return firstMonth.Date.ToString("MMMM yyyy", cultureInfo) + " - " + lastMonth.Date.ToString("MMMM yyyy", cultureInfo);
				}
			}
			else
			{
				return firstMonth.Date.ToString("MMMM yyyy", cultureInfo);
			}
		}

		/// <summary>
		/// Collects one line for each other commitment the person has on the date. A Monday is
		/// checked for absence at the congregation's midweek meeting time, and a Saturday at the
		/// weekend meeting time, where the Watchtower conductor is also listed. CLM parts,
		/// assignments (field-service types excluded) and person duties on the same date follow.
		/// When duties are assigned per week, the date five days ahead is checked too: duties for a
		/// Saturday key, and assignments when isDuty is set, for example a Monday's week's
		/// Saturday. IsAway reflects only the away check, and an empty string means nothing was
		/// found.
		/// </summary>
		public static (bool IsAway, string warningText) GetWarningText(JWSchedulerDataObject JWSchedulerDataObject, DateTime date, Person person, bool isDuty = false)
		{
			string warningText = "";
			bool isAway = false;
			DateTime assignmentDate = DateTime.MinValue;

			if(date.DayOfWeek == DayOfWeek.Monday)
			{
				assignmentDate = MondayDateToCongregationMidweekMeetingDateTime(date, JWSchedulerDataObject);
			}
			else if(date.DayOfWeek == DayOfWeek.Saturday)
			{
				assignmentDate = SaturdayDateToCongregationWeekendMeetingDateTime(date, JWSchedulerDataObject.Congregation);

				if(JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID == person.PersonID)
				{
					warningText += JWSchedulerDataObject.ProgramUI.WatchtowerStudyConductor + Environment.NewLine;
				}
			}
			if(JWSchedulerDataObject.IsAway(person.ID, assignmentDate))
			{
				isAway = true;
				warningText += JWSchedulerDataObject.ProgramUI.Away + " " + assignmentDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
			}
			foreach(CLMAssignment clmAssignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.Date.Date == date.Date && x.PersonID == person.PersonID))
			{
				warningText += JWSchedulerDataObject.GetCLMPartName(clmAssignment) + Environment.NewLine;
			}
			foreach(Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == date.Date && x.PersonID == person.PersonID && x.Type != AssignmentTypes.FieldServiceConductor && x.Type != AssignmentTypes.CustomFieldService))
			{
				warningText += JWSchedulerDataObject.GetAssignmentName(assignment.Type) + Environment.NewLine;
			}
			foreach(Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date && x.AssignTo == DutyAssignedToTypes.Person && x.UserID == person.PersonID))
			{
				warningText += JWSchedulerDataObject.GetDutyName(duty.Type) + Environment.NewLine;
			}
			if(JWSchedulerDataObject.Congregation.DutiesAssignBy == (int)DutyAssignByPeriods.Week && date.DayOfWeek == DayOfWeek.Saturday)
			{
				foreach(Duty duty in JWSchedulerDataObject.Duties.Where(x => x.Date.Date == date.Date.AddDays(5) && x.AssignTo == DutyAssignedToTypes.Person && x.UserID == person.PersonID))
				{
					warningText += JWSchedulerDataObject.GetDutyName(duty.Type) + Environment.NewLine;
				}
			}
			if(JWSchedulerDataObject.Congregation.DutiesAssignBy == (int)DutyAssignByPeriods.Week && isDuty)
			{
				foreach(Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == date.Date.AddDays(5) && x.PersonID == person.PersonID))
				{
					warningText += JWSchedulerDataObject.GetAssignmentName(assignment.Type) + Environment.NewLine;
				}
			}

			return (IsAway: isAway, warningText: warningText.TrimEnd('\r', '\n'));
		}

		/// <summary>
		/// Before filtering, the start and end dates are shifted onto the Monday and Saturday keys
		/// that items are compared against. A Sunday start with a Sunday weekend meeting moves back
		/// to that Saturday. A start on or before the midweek meeting day moves to that week's
		/// Monday: Wednesday minus 5 is the previous Friday, and the next Monday after that is the
		/// same week's Monday.
		/// </summary>
		public static string GetPartsBetweenAwayDatesText(JWSchedulerDataObject JWSchedulerDataObject, DateTime startDate, DateTime endDate, Person person)
		{
			string warningText = "";

			if(startDate.DayOfWeek != DayOfWeek.Saturday)
			{
				if(startDate.DayOfWeek == DayOfWeek.Sunday)
				{
					if(JWSchedulerDataObject.Congregation.WeekendMeetingDay == DayOfWeek.Sunday)
					{
						startDate = startDate.AddDays(-1);
					}
				}
				else if(startDate.DayOfWeek <= JWSchedulerDataObject.Congregation.MidweekMeetingDay)
				{
					startDate = HelperMethods.GetNextWeekday(startDate.AddDays(-5), DayOfWeek.Monday);
				}
			}
			// An end on Saturday moves back to Friday when the weekend meeting is on Sunday, since
			// that meeting follows the away period. An end before the midweek day moves back to
			// the previous Sunday: a Tuesday end with a Wednesday meeting goes to the Thursday
			// before, then to the following Sunday, which drops this week's Monday key.
			if(endDate.DayOfWeek == DayOfWeek.Saturday)
			{
				if(JWSchedulerDataObject.Congregation.WeekendMeetingDay == DayOfWeek.Sunday)
				{
					endDate = endDate.AddDays(-1);
				}
			}
			else if(endDate.DayOfWeek != DayOfWeek.Sunday)
			{
				if(endDate.DayOfWeek < JWSchedulerDataObject.Congregation.MidweekMeetingDay)
				{
					endDate = HelperMethods.GetNextWeekday(endDate.AddDays(-5), DayOfWeek.Sunday);
				}
			}

			foreach(CLMAssignment clmAssignment in JWSchedulerDataObject.CLMAssignments.Where(x => x.PersonID == person.PersonID && x.Date.Date >= startDate.Date && x.Date.Date <= endDate.Date))
			{
				warningText += HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(clmAssignment.Date, JWSchedulerDataObject).ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ": " + JWSchedulerDataObject.GetCLMPartName(clmAssignment) + Environment.NewLine;
			}
			// Assignments and duties dated on a Monday are shown at the midweek meeting time.
			// Every other date is treated as a weekend key. Unlike the single-date method, duties
			// here are matched on UserID alone.
			foreach(Assignment assignment in JWSchedulerDataObject.Assignments.Where(x => x.PersonID == person.PersonID && x.Date.Date >= startDate.Date && x.Date.Date <= endDate.Date))
			{
				DateTime assignmentDate;
				if(assignment.Date.DayOfWeek == DayOfWeek.Monday)
				{
					assignmentDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(assignment.Date, JWSchedulerDataObject);
				}
				else
				{
					assignmentDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(assignment.Date, JWSchedulerDataObject.Congregation);
				}
				warningText += assignmentDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ": " + JWSchedulerDataObject.GetAssignmentName(assignment.Type) + Environment.NewLine;
			}
			foreach(Duty duty in JWSchedulerDataObject.Duties.Where(x => x.UserID == person.PersonID && x.Date.Date >= startDate.Date && x.Date.Date <= endDate.Date))
			{
				DateTime dutyDate;
				if(duty.Date.DayOfWeek == DayOfWeek.Monday)
				{
					dutyDate = HelperMethods.MondayDateToCongregationMidweekMeetingDateTime(duty.Date, JWSchedulerDataObject);
				}
				else
				{
					dutyDate = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(duty.Date, JWSchedulerDataObject.Congregation);
				}
				warningText += dutyDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + ": " + JWSchedulerDataObject.GetDutyName(duty.Type) + Environment.NewLine;
			}

			return warningText.TrimEnd('\r', '\n');
		}

		/// <summary>
		/// date is expected to be the Monday of the week, and (day - 1) days are added. Wednesday
		/// (3) gives +2, and Sunday (0) gives -1, the day before. Next-year settings apply when the
		/// date's year is the current clock year plus one. A Christmas-week event lying wholly
		/// within the seven days from date forces Tuesday but keeps the configured time. Only the
		/// hour, minute and second of the stored time are used.
		/// </summary>
		public static DateTime MondayDateToCongregationMidweekMeetingDateTime(DateTime date, JWSchedulerDataObject jWSchedulerDataObject)
		{
			DayOfWeek midweekDayOfWeek = jWSchedulerDataObject.Congregation.MidweekMeetingDay;
			DateTime midweekTimeOfDayLocal = jWSchedulerDataObject.Congregation.MidweekMeetingTime;

			if(date.Year == DateTime.Now.Year + 1)
			{
				midweekDayOfWeek = jWSchedulerDataObject.Congregation.MidweekMeetingDayNextYear;
				midweekTimeOfDayLocal = jWSchedulerDataObject.Congregation.MidweekMeetingTimeNextYear;
			}

			// check if the meeting is in Christmas week, in which case, the meeting moves
			if(jWSchedulerDataObject.CongregationEvents.Any(x => x.Type == EventTypes.ChristmasWeek && x.StartDate.HasValue && x.StartDate.Value.Date >= date && x.EndDate.HasValue && x.EndDate.Value <= date.AddDays(6)))
			{
				midweekDayOfWeek = DayOfWeek.Tuesday;
			}

			date = date.AddDays((int)midweekDayOfWeek - 1);

			return new DateTime(date.Year, date.Month, date.Day, midweekTimeOfDayLocal.Hour, midweekTimeOfDayLocal.Minute, midweekTimeOfDayLocal.Second);
		}

		/// <summary>
		/// Uses the same Monday-plus-(day - 1) arithmetic with the group's integer day and time.
		/// There is no next-year or Christmas-week handling.
		/// </summary>
		public static DateTime MondayDateToGroupMidweekMeetingDateTime(DateTime date, OtherGroup otherGroup)
		{
			int midweekDayOfWeek = otherGroup.MidweekMeetingDay;
			DateTime midweekTimeOfDayLocal = otherGroup.MidweekMeetingTime;

			date = date.AddDays(midweekDayOfWeek - 1);

			return new DateTime(date.Year, date.Month, date.Day, midweekTimeOfDayLocal.Hour, midweekTimeOfDayLocal.Minute, midweekTimeOfDayLocal.Second);
		}

		/// <summary>
		/// A speaker congregation's settings take precedence over the congregation's, each
		/// switching to next-year values when the date falls in next calendar year. With both null
		/// the result is the following Sunday at midnight. Relative to the Saturday, the meeting
		/// day offsets are Thursday -2 and Friday -1 through Wednesday +4, so the weekend spans
		/// Thursday to the next Wednesday.
		/// </summary>
		public static DateTime SaturdayDateToCongregationWeekendMeetingDateTime(this DateTime date, Congregation congregation, PublicSpeakerCongregation publicSpeakerCongregation = null)
		{
			DayOfWeek weekendDayOfWeek = DayOfWeek.Sunday;
			DateTime weekendTimeOfDayLocal = DateTime.MinValue;

			if(publicSpeakerCongregation != null)
			{
				weekendDayOfWeek = publicSpeakerCongregation.WeekendMeetingDay;
				weekendTimeOfDayLocal = publicSpeakerCongregation.WeekendMeetingTime;

				if(date.Year == DateTime.Now.Year + 1)
				{
					weekendDayOfWeek = publicSpeakerCongregation.WeekendMeetingDayNextYear;
					weekendTimeOfDayLocal = publicSpeakerCongregation.WeekendMeetingTimeNextYear;
				}
			}
			else if(congregation != null)
			{
				weekendDayOfWeek = congregation.WeekendMeetingDay;
				weekendTimeOfDayLocal = congregation.WeekendMeetingTime;

				if(date.Year == DateTime.Now.Year + 1)
				{
					weekendDayOfWeek = congregation.WeekendMeetingDayNextYear;
					weekendTimeOfDayLocal = congregation.WeekendMeetingTimeNextYear;
				}
			}

			if(weekendDayOfWeek == DayOfWeek.Thursday)
			{
				date = date.AddDays(-2);
			}
			else if(weekendDayOfWeek == DayOfWeek.Friday)
			{
				date = date.AddDays(-1);
			}
			else if(weekendDayOfWeek == DayOfWeek.Saturday)
			{
			}
			else if(weekendDayOfWeek == DayOfWeek.Sunday)
			{
				date = date.AddDays(1);
			}
			else if(weekendDayOfWeek == DayOfWeek.Monday)
			{
				date = date.AddDays(2);
			}
			else if(weekendDayOfWeek == DayOfWeek.Tuesday)
			{
				date = date.AddDays(3);
			}
			else if(weekendDayOfWeek == DayOfWeek.Wednesday)
			{
				date = date.AddDays(4);
			}

			return new DateTime(date.Year, date.Month, date.Day, weekendTimeOfDayLocal.Hour, weekendTimeOfDayLocal.Minute, weekendTimeOfDayLocal.Second);
		}

		/// <summary>
		/// The integer day follows DayOfWeek numbering, with 0 for Sunday through 6 for Saturday,
		/// and gets the same offsets as the congregation version. A value outside 0 to 6 leaves the
		/// Saturday unchanged.
		/// </summary>
		public static DateTime SaturdayDateToGroupWeekendMeetingDateTime(DateTime date, OtherGroup otherGroup)
		{
			int weekendDayOfWeek = otherGroup.WeekendMeetingDay;
			DateTime weekendTimeOfDayLocal = otherGroup.WeekendMeetingTime;

			if(weekendDayOfWeek == 4)
			{
				date = date.AddDays(-2);
			}
			else if(weekendDayOfWeek == 5)
			{
				date = date.AddDays(-1);
			}
			else if(weekendDayOfWeek == 6)
			{
			}
			else if(weekendDayOfWeek == 0)
			{
				date = date.AddDays(1);
			}
			else if(weekendDayOfWeek == 1)
			{
				date = date.AddDays(2);
			}
			else if(weekendDayOfWeek == 2)
			{
				date = date.AddDays(3);
			}
			else if(weekendDayOfWeek == 3)
			{
				date = date.AddDays(4);
			}

			return new DateTime(date.Year, date.Month, date.Day, weekendTimeOfDayLocal.Hour, weekendTimeOfDayLocal.Minute, weekendTimeOfDayLocal.Second);
		}

		/// <summary>
		/// An ExpandoObject's members are the entries of its IDictionary&lt;string, object&gt;
		/// view, so a key lookup tells whether a member was set. A null object gives false.
		/// </summary>
		public static bool HasProperty(ExpandoObject obj, string propertyName)
		{
			return obj != null && ((IDictionary<String, Object>) obj).ContainsKey(propertyName);
		}
	}
}
