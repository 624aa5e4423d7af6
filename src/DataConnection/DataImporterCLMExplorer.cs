/*
 * Reads CSV files exported from CLM Explorer out of a folder and merges people and meeting
 * assignments into the scheduler's data object, returning a text log of every step.
 * ImportFromCLMExplorer uses the import type to choose Students.csv, Talk History.csv or both.
 * When both are read, persons go first, so that schedule rows can match people added in the same
 * run. Persons are parsed into a separate list, then each one updates a matching existing person
 * or is added as new. Schedule rows are matched to a person, to a meeting by date, and to a part
 * through GetPartType and GetSchoolPartType. Both readers add 500000 to the CSV student ID so
 * their IDs line up, and each reader catches its own exceptions and writes them into the log.
 */
using CsvHelper;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
	public static class DataImporterCLMExplorer
	{
		#region ImportCLMExplorer

		/// <summary>
		/// Imports from CLM Explorer.exe
		/// </summary>
		public static string ImportFromCLMExplorer(JWSchedulerDataObject JWSchedulerDataObject, string folderName, ImportTypes importType, string selectedDateFormat)
		{
			// The log starts with today's date, every later step appends to this one string, and
			// the string is returned at the end.
			string log = DateTime.Now.ToString("yyyy-MM-dd");
			// An import type outside these three gets no header text, but the version line below
			// is still added.
			if (importType == ImportTypes.MembersAndCLM)
				log += " Import Log (CLM Explorer - Persons and CLM Schedule) ";
			else if (importType == ImportTypes.MembersAndFieldService)
				log += " Import Log (CLM Explorer - Persons only) ";
			else if (importType == ImportTypes.CLM)
				log += " Import Log (CLM Explorer - CLM Schedule only) ";
			log += $"{ProgramConstants.PROGRAM_VERSION} {ProgramConstants.BUILD_VERSION}{Environment.NewLine}";

			if (importType == ImportTypes.MembersAndFieldService || importType == ImportTypes.MembersAndCLM)
			{
				if (File.Exists(folderName + "/Students.csv"))
				{
					log += $"Students.csv FOUND! Importing Persons...{Environment.NewLine}";

					// The reader returns its own error text plus every person parsed before any
					// failure, so a file that breaks partway still merges the rows read up to that
					// point.
					var (result, personsList) = ImportCLMExplorerPersons(folderName + "/Students.csv");
					log += result;

					log += $"Persons Found: {personsList.Count}{Environment.NewLine}";
					foreach (var person in personsList)
					{
						// In CongregationStandard status, once PersonsListHere holds 150 or more
						// entries, each remaining row is logged with the limit message and
						// skipped, even a row that would only update an existing person. The count
						// is read again for every row.
						if (JWSchedulerDataObject.ProgramStatus == ProgramStatusTypes.CongregationStandard && JWSchedulerDataObject.PersonsListHere.Count >= 150)
						{
							log += $" - Importing Person: {person.DisplayName}. {JWSchedulerDataObject.ProgramUI.FeatureExceeded150Persons}{Environment.NewLine}";
							continue;
						}
						else
							log += $" - Importing Person: {person.DisplayName}{Environment.NewLine}";

						// A person matches on PersonID (CSV student ID plus 500000) or on first
						// and last name compared trimmed and upper-cased; the first match wins.
						Person? exPerson = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == person.PersonID || (person.FirstName.Trim().ToUpper() == x.FirstName.Trim().ToUpper() && person.LastName.Trim().ToUpper() == x.LastName.Trim().ToUpper()));

						if (exPerson != null)
						{
							// An update copies only the CSV-derived fields; the existing PersonID,
							// congregation and PIN are kept.
							log += $"    - Existing Person found! Updating... PersonID: {exPerson.PersonID}{Environment.NewLine}";

							exPerson.Gender = person.Gender;
							exPerson.Active = person.Active;
							exPerson.Privilege = person.Privilege;
							exPerson.Email = person.Email;
							exPerson.PhoneCell = person.PhoneCell;
							exPerson.CLMStudent = true;

							exPerson.UseForChairman = person.UseForChairman;
							exPerson.UseForTreasuresTalk = person.UseForTreasuresTalk;
							exPerson.UseForTreasuresGems = person.UseForTreasuresGems;
							exPerson.UseForTreasuresBR = person.UseForTreasuresBR;
							// The CSV reader sets the RV, BS and IC flags together from "Demos",
							// so copying the BS value keeps all three equal.
							exPerson.UseForApplyRV = exPerson.UseForApplyBS = exPerson.UseForApplyIC = person.UseForApplyBS;
							exPerson.UseForApplyStudentTalk = person.UseForApplyStudentTalk;
							exPerson.UseForLivingParts = person.UseForLivingParts;
							exPerson.UseForCBS = person.UseForCBS;
							exPerson.UseForCBSReader = person.UseForCBSReader;
							exPerson.UseForApplyAssistant = person.UseForApplyAssistant;
							exPerson.UseForPrayers = person.UseForPrayers;
						}
						else
						{
							log += $"    - Adding New Person... PersonID: {person.PersonID}{Environment.NewLine}";

							// A new person needs the congregation ID and a freshly generated PIN
							// before it is added.
							person.CongregationID = JWSchedulerDataObject.Congregation.ID;
							person.PIN = JWSchedulerDataObject.PersonsGeneratePIN();

							JWSchedulerDataObject.AddUpdatePerson(person, false);
						}
					}
				}
				else
				{
					// A missing file is only logged, and the method goes on to the schedule step
					// if the import type asks for it.
					log += $"Students.csv NOT FOUND! Cannot import Persons.{Environment.NewLine}{Environment.NewLine}";
				}
			}

			if (importType == ImportTypes.CLM || importType == ImportTypes.MembersAndCLM)
			{
				if (File.Exists(folderName + "/Talk History.csv"))
				{
					log += $"{Environment.NewLine}{Environment.NewLine}Talk History.csv FOUND! Importing CLM Schedule...{Environment.NewLine}";

					string result = ImportCLMExplorerSchedule(JWSchedulerDataObject, folderName + "/Talk History.csv", selectedDateFormat);
					log += result;
				}
				else
				{
					log += $"{Environment.NewLine}{Environment.NewLine}Talk History.csv NOT FOUND! Cannot import CLM Schedule.{Environment.NewLine}{Environment.NewLine}";
				}
			}

			return log;
		}

		/// <summary>
		/// Imports Persons from CSV file
		/// </summary>
		private static (string, List<Person>) ImportCLMExplorerPersons(string fileName)
		{
			// Stays empty on success; it only holds text when an exception is caught.
			string result = "";
			List<Person> personsList = new();
			try
			{
				// Columns are read as dynamic properties, and every access is guarded by
				// HasProperty so a missing column leaves the default value.
				var records = HelperMethods.GetCSVRecords(fileName, false);

				foreach (dynamic record in records)
				{
					string firstName = "";
					string lastName = "";

					int recordID = 0;
					// The empty block is deliberate because TryParse fills recordID. A missing or
					// non-numeric student ID leaves 0, so the person gets PersonID 500000.
					if (HelperMethods.HasProperty(record, "studentid") && Int32.TryParse(record.studentid, out recordID)) { }

					if (HelperMethods.HasProperty(record, "firstname")) firstName = record.firstname;
					if (HelperMethods.HasProperty(record, "lastname")) lastName = record.lastname;

					// A row is dropped without any log line when both names are blank.
					if (!String.IsNullOrWhiteSpace(firstName) || !String.IsNullOrWhiteSpace(lastName))
					{
						// Student ID 42 becomes PersonID 500042, the same offset the schedule
						// reader applies when it looks people up.
						Person newPerson = new Person
						{
							PersonID = recordID + 500000,
							FirstName = firstName,
							LastName = lastName,
							CLMStudent = true
						};

						// Gender defaults to Female unless the column contains "Brother", and a
						// missing column also gives Female.
						if (HelperMethods.HasProperty(record, "gender") && record.gender.Contains("Brother"))
							newPerson.Gender = Gender.Male;
						else
							newPerson.Gender = Gender.Female;

						// Active only when the column contains a capital "Y" somewhere; the check
						// is a case-sensitive substring test.
						if (HelperMethods.HasProperty(record, "active") && record.active.Contains("Y"))
							newPerson.Active = true;
						else
							newPerson.Active = false;

						// Elder is tested before MS; any other role, or a missing column, gives
						// PUB.
						if (HelperMethods.HasProperty(record, "role") && record.role.Contains("Elder"))
							newPerson.Privilege = Privilege.E;
						else if (HelperMethods.HasProperty(record, "role") && record.role.Contains("MS"))
							newPerson.Privilege = Privilege.MS;
						else
							newPerson.Privilege = Privilege.PUB;

						// usefor is one text field scanned for tags by substring. In each test the
						// equality check is already covered by the Contains check.
						if (HelperMethods.HasProperty(record, "usefor"))
						{
							if (record.usefor == "Chair" || record.usefor.Contains("Chair"))
								newPerson.UseForChairman = true;

							if (record.usefor == "Treas. Talk" || record.usefor.Contains("Treas. Talk"))
								newPerson.UseForTreasuresTalk = true;

							if (record.usefor == "Spiritual Gems" || record.usefor.Contains("Spiritual Gems"))
								newPerson.UseForTreasuresGems = true;

							if (record.usefor == "Bible Read" || record.usefor.Contains("Bible Read"))
								newPerson.UseForTreasuresBR = true;

							if (record.usefor == "Demos" || record.usefor.Contains("Demos"))
								newPerson.UseForApplyRV = newPerson.UseForApplyBS =  newPerson.UseForApplyIC = true;

							// "Treas. Talk" is removed before searching for "Talk". For example,
							// "Treas. Talk, Demos" sets only the treasures flag, while "Treas.
							// Talk, Talk" sets both.
							if (record.usefor == "Talk" || record.usefor.Replace("Treas. Talk", "").Contains("Talk"))
								newPerson.UseForApplyStudentTalk = true;

							if (record.usefor == "Living" || record.usefor.Contains("Living"))
								newPerson.UseForLivingParts = true;

							// "CBS Reader" is removed first so that a reader tag alone does not
							// also set UseForCBS.
							if (record.usefor == "CBS" || record.usefor.Replace("CBS Reader", "").Contains("CBS"))
								newPerson.UseForCBS = true;

							if (record.usefor == "CBS Reader" || record.usefor.Contains("CBS Reader"))
								newPerson.UseForCBSReader = true;

							if (record.usefor == "Asst" || record.usefor.Contains("Asst"))
								newPerson.UseForApplyAssistant = true;

							if (record.usefor == "Pray" || record.usefor.Contains("Pray"))
								newPerson.UseForPrayers = true;
						}

						// Email and phone are copied exactly as they appear in the file.
						if (HelperMethods.HasProperty(record, "emailaddress"))
							newPerson.Email = record.emailaddress;

						if (HelperMethods.HasProperty(record, "phone"))
							newPerson.PhoneCell = record.phone;

						personsList.Add(newPerson);
					}
				}
			}
			catch (IOException)
			{
				// An IOException is reported as the file being open elsewhere; persons parsed
				// before it are still returned.
				result += $"{Environment.NewLine}ImportCLMExplorerPersons() - IOERROR{Environment.NewLine}CSV File already open. Please close before Importing.";
			}
			catch (Exception ex)
			{
				// Any other exception writes its full text into the log instead of stopping the
				// whole import.
				result += $"{Environment.NewLine}ImportCLMExplorerPersons() - ERROR{Environment.NewLine}{ex.ToString()}";
			}

			return (result, personsList);
		}

		/// <summary>
		/// Imports School Schedule from CSV File
		/// </summary>
		private static string ImportCLMExplorerSchedule(JWSchedulerDataObject JWSchedulerDataObject, string fileName, string selectedDateFormat)
		{
			string result = "";
			try
			{
				var records = HelperMethods.GetCSVRecords(fileName, false);

				// Record numbers start at 1 and are logged for every row, including rows that are
				// skipped later.
				int count = 1;
				foreach (dynamic record in records)
				{
					result += $" - Importing Record: {count}{Environment.NewLine}";
					count++;
					int personID = 0;
					string fullname = "";
					DateTime date = new DateTime();

					if (HelperMethods.HasProperty(record, "studentid"))
						Int32.TryParse(record.studentid, out personID);
					// The offset is added even when the ID is missing or fails to parse, so such
					// rows look up PersonID 500000 and then rely on the name match.
					personID += 500000;

					if (HelperMethods.HasProperty(record, "fullname"))
						fullname = record.fullname;

					// The name match compares DisplayName with the CSV fullname, trimmed and
					// upper-cased.
					Person? person = JWSchedulerDataObject.Persons.FirstOrDefault(x => x.PersonID == personID || x.DisplayName.Trim().ToUpper() == fullname.Trim().ToUpper());

					if (person == null)
					{
						result += $"   - Error. No Person found with ID: {personID}, OR with Display Name: {fullname}{Environment.NewLine}";
						continue;
					}

					// Without a talkdate column, date keeps its default value and that value is
					// used for the meeting lookup.
					if (HelperMethods.HasProperty(record, "talkdate"))
					{
						string _date = record.talkdate;
						(date, string error) = HelperMethods.GetKHSDate(_date, selectedDateFormat);
						// The error text from GetKHSDate is ignored; a default DateTime result is
						// what marks the date as unparsable.
						if (date == new DateTime())
						{
							result += $"   - Error. Cannot parse Date: {_date}{Environment.NewLine}";
							continue;
						}
					}

					// Only the date part is compared, so time-of-day differences don't prevent a
					// match.
					Meeting? meeting = JWSchedulerDataObject.MeetingsCongregationLanguage.FirstOrDefault(x => x.Date.Date == date.Date);

					if (meeting == null)
					{
						result += $"   - Skipping. Cannot find Meeting with date: {date.ToString(selectedDateFormat)}{Environment.NewLine}";
						continue;
					}

					// A row without a talk column adds no assignment and logs nothing beyond its
					// record number.
					if (HelperMethods.HasProperty(record, "talk"))
					{
						var partTypeRecord = record.talk;
						// The meeting slot and the school part type are worked out separately from
						// the same text.
						PartTypes type = GetPartType(partTypeRecord, meeting);
						SchoolPartTypes schoolType = GetSchoolPartType(partTypeRecord);

						if (type != PartTypes.Unknown)
						{
							// Every imported row takes a new assignment ID; nothing here checks
							// whether the same assignment already exists.
							CLMAssignment newMTG = new CLMAssignment()
							{
								ID = JWSchedulerDataObject.CLMAssignmentNextID(),
								Date = date,
								PersonID = person.PersonID,
								PartType = type,
								SchoolPartType = schoolType
							};
							JWSchedulerDataObject.AddUpdateCLMAssignment(newMTG, false);
							result += $"   - Importing CLM Assignment. Date: {date.ToString(selectedDateFormat)}, Part: {partTypeRecord}, Person: {person.DisplayName}{Environment.NewLine}";
						}
						else
						{
							result += $"   - Skipping. Part Type is unknown: {partTypeRecord}{Environment.NewLine}";
							continue;
						}
					}
				}
			}
			catch (IOException)
			{
				result += $"{Environment.NewLine}ImportCLMExplorerSchedule() - IOERROR{Environment.NewLine}CSV File already open. Please close before Importing.";
			}
			catch (Exception ex)
			{
				result += $"{Environment.NewLine}ImportCLMExplorerSchedule() - ERROR{Environment.NewLine}{ex.ToString()}";
			}
			return result;
		}

		/// <summary>
		/// Substring checks run in order and the first hit wins, so "Congregation Bible Study" is
		/// resolved before the later "Bible Study" check can see it. Student parts take the first
		/// Apply slot whose type matches. If no slot matches, the code falls through to later
		/// checks and usually ends with Unknown; for example, "Return Visit" in a meeting without
		/// an RV slot returns Unknown.
		/// </summary>
		private static PartTypes GetPartType(string partType, Meeting meeting)
		{
			if (partType.Contains("Chairman"))
				return PartTypes.Chairman;

			if (partType.Contains("Treasures Talk"))
				return PartTypes.TreasuresTalk;

			if (partType.Contains("Spiritual Gems"))
				return PartTypes.Gems;

			if (partType.Contains("Living as Christians"))
				return PartTypes.Living1;

			if (partType.Contains("Aux.Counselor"))
				return PartTypes.AuxiliaryCounselor;

			if (partType.Contains("Congregation Bible Study"))
				return PartTypes.CBS;

			if (partType.Contains("Bible Reading"))
				return PartTypes.BibleReading;

			if (partType.Contains("Initial Call"))
			{
				if (meeting.Apply1Type == SchoolPartTypes.IC)
					return PartTypes.Apply1;
				else if (meeting.Apply2Type == SchoolPartTypes.IC)
					return PartTypes.Apply2;
				else if (meeting.Apply3Type == SchoolPartTypes.IC)
					return PartTypes.Apply3;
				else if (meeting.Apply4Type == SchoolPartTypes.IC)
					return PartTypes.Apply4;
			}

			if (partType.Contains("Return Visit"))
			{
				// Any of the three return-visit variants counts as a match for a slot.
				if (meeting.Apply1Type == SchoolPartTypes.RV1 || meeting.Apply1Type == SchoolPartTypes.RV2 || meeting.Apply1Type == SchoolPartTypes.RV3)
					return PartTypes.Apply1;
				else if (meeting.Apply2Type == SchoolPartTypes.RV1 || meeting.Apply2Type == SchoolPartTypes.RV2 || meeting.Apply2Type == SchoolPartTypes.RV3)
					return PartTypes.Apply2;
				else if (meeting.Apply3Type == SchoolPartTypes.RV1 || meeting.Apply3Type == SchoolPartTypes.RV2 || meeting.Apply3Type == SchoolPartTypes.RV3)
					return PartTypes.Apply3;
				else if (meeting.Apply4Type == SchoolPartTypes.RV1 || meeting.Apply4Type == SchoolPartTypes.RV2 || meeting.Apply4Type == SchoolPartTypes.RV3)
					return PartTypes.Apply4;
			}

			if (partType.Contains("Bible Study"))
			{
				if (meeting.Apply1Type == SchoolPartTypes.BS)
					return PartTypes.Apply1;
				else if (meeting.Apply2Type == SchoolPartTypes.BS)
					return PartTypes.Apply2;
				else if (meeting.Apply3Type == SchoolPartTypes.BS)
					return PartTypes.Apply3;
				else if (meeting.Apply4Type == SchoolPartTypes.BS)
					return PartTypes.Apply4;
			}

			// Unlike the other checks, this one needs the exact text "Talk", not a substring.
			if (partType == "Talk")
			{
				if (meeting.Apply1Type == SchoolPartTypes.StudentTalk)
					return PartTypes.Apply1;
				else if (meeting.Apply2Type == SchoolPartTypes.StudentTalk)
					return PartTypes.Apply2;
				else if (meeting.Apply3Type == SchoolPartTypes.StudentTalk)
					return PartTypes.Apply3;
				else if (meeting.Apply4Type == SchoolPartTypes.StudentTalk)
					return PartTypes.Apply4;
			}

			return PartTypes.Unknown;
		}

		/// <summary>
		/// Maps the same part text to a school part type with its own ordered substring checks.
		/// Every return visit maps to RV1, and any text not listed, including chairman and CBS
		/// parts, gives NonSchool.
		/// </summary>
		private static SchoolPartTypes GetSchoolPartType(string schoolPartType)
		{
			if (schoolPartType.Contains("Bible Reading"))
				return SchoolPartTypes.BR;

			if (schoolPartType.Contains("Initial Call"))
				return SchoolPartTypes.IC;

			if (schoolPartType.Contains("Return Visit"))
				return SchoolPartTypes.RV1;

			// The exclusion is needed because "Congregation Bible Study" contains "Bible Study"
			// and is not caught by an earlier check here.
			if (schoolPartType.Contains("Bible Study") && !schoolPartType.Contains("Congregation Bible Study"))
				return SchoolPartTypes.BS;

			if (schoolPartType.Contains("Assistant"))
				return SchoolPartTypes.Assistant;

			return SchoolPartTypes.NonSchool;
		}

		#endregion
	}
}
