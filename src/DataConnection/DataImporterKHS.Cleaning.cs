/*
 * Reads a KHS cleaning CSV and turns each record with a usable date into up to two cleaning duties
 * for field service groups. Problems are gathered into a text result rather than thrown. Both
 * duties from one record share a date derived from the record's date.
 */
using System;
using System.Collections.Generic;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System.IO;
using JW_Scheduler.Helpers;
using System.Windows.Documents;
using JW_Scheduler.UI_Objects;

namespace JW_Scheduler.DataConnection
{
	public static partial class DataImporterKHS
	{
		/// <summary>
		/// Returns the collected warnings together with the duties built so far; after an
		/// exception, duties created before the failure are still returned.
		/// </summary>
		private static (string resultString, List<Duty> newDutys) ImportCleaning(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
		{
			string resultString = "";
			List<Duty> newDutys = new List<Duty>();

			try
			{
				var dataRows = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));

				int recordCount = 1;
				foreach (dynamic record in dataRows)
				{
					// MinValue means no usable date: the field was missing or GetKHSDate could not
					// parse it.
					DateTime date = DateTime.MinValue;
					if (HelperMethods.HasProperty(record, "date"))
					{
						string resultString2 = "";
						(date, resultString2) = HelperMethods.GetKHSDate((string)record.date, dateFormat);
						if (!string.IsNullOrWhiteSpace(resultString2))
						{
							resultString += resultString2;
						}
					}
					else
					{
						resultString += $" - Warning. Could not import record number: {recordCount}. No 'date' field found.{Environment.NewLine}";
					}

					if (date != DateTime.MinValue)
					{
						date = HelperMethods.GetNextWeekday(date.AddDays(-6), DayOfWeek.Monday);

						int FG1 = 0;
						int FG2 = 0;
						if (HelperMethods.HasProperty(record, "fsgroup_id"))
						{
							// TryParse leaves 0 on failure, so a bad or missing group id yields no
							// duty.
							int.TryParse(record.fsgroup_id, out FG1);
						}
						if (HelperMethods.HasProperty(record, "fsgroup2_id"))
						{
							int.TryParse(record.fsgroup2_id, out FG2);
						}

						// Only group ids above 1 create a duty; the user id is the group id plus
						// 40000, so group 3 becomes 40003.
						if (FG1 > 1)
						{
							newDutys.Add(new Duty
							{
								ID = jWSchedulerDataObject.DutyNextID(),
								Date = date,
								UserID = FG1 + 40000,
								Type = DutyTypes.CleaningType1U1,
								AssignTo = DutyAssignedToTypes.FieldServiceGroup
							});
						}
						if (FG2 > 1)
						{
							newDutys.Add(new Duty
							{
								ID = jWSchedulerDataObject.DutyNextID(),
								Date = date,
								UserID = FG2 + 40000,
								Type = DutyTypes.CleaningType1U2,
								AssignTo = DutyAssignedToTypes.FieldServiceGroup
							});
						}
					}
					else
					{
						// A missing field was already reported above, so each record gets at most
						// one date warning.
						if (HelperMethods.HasProperty(record, "date"))
						{
							resultString += $" - Warning. Could not import record {recordCount}. Could not parse date using any known Date Format. Date String: {(string)record.date}{Environment.NewLine}";
						};
					}

					recordCount++;
				}

			}
			catch (IOException e)
			{
				// File access errors also include the UI's file-already-open message.
				resultString += "ImportCleaning() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + e.ToString();
			}
			catch (Exception e)
			{
				resultString += "ImportCleaning() Error: " + e.ToString();
			}

			return (resultString, newDutys);
		}
	}
}
