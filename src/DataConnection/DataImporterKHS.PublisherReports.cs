/*
 * Reads a KHS-style CSV export of monthly service reports into PublisherReport objects and returns
 * them with a text log of warnings and errors. HelperMethods loads and cleans the rows. Each row's
 * names_id and yearmonth then decide whether it is kept, and the optional count columns are parsed
 * one by one. An exception stops the loop, but the reports built up to that point are still
 * returned.
 */
using ImageResizer.Util;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using System;
using System.Collections.Generic;
using System.IO;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
		private static (string ResultString, List<PublisherReport> PublisherReports) ImportPublisherReports(JWSchedulerDataObject jWSchedulerDataObject, string fileName)
		{
			string strMessage = "";
			List<PublisherReport> publisherReports = new List<PublisherReport>();

			try
			{
				// Load csv file
				var csvRecords = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));

				// The counter is 1-based and counts every row, skipped ones included, so warning
				// numbers follow row order in the file.
				int recordNumber = 1;

				foreach (dynamic record in csvRecords)
				{
					// Find NamesId

					int personId = 0;
					if (HelperMethods.HasProperty(record, "names_id"))
					{
						// A failed parse leaves personId at 0, which drops the row later without a
						// warning.
						_ = int.TryParse(record.names_id, out personId);
					}
					else
					{
						strMessage += " - Warning. Could not import record " + recordNumber + ". Missing property 'names_id'" + Environment.NewLine;
					}

					DateTime yearmonth = DateTime.MinValue;
					if (HelperMethods.HasProperty(record, "yearmonth"))
					{
						// A failed parse leaves yearmonth at DateTime.MinValue, so "2023-05" is
						// dropped silently, while "202305" gives 1 May 2023.
						_ = DateTime.TryParseExact(record.yearmonth, "yyyyMM", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out yearmonth);
					}
					else
					{
						strMessage += " - Warning. Could not import record " + recordNumber + ". Missing property 'yearmonth'" + Environment.NewLine;
					}

					// Filter data to prevent out-of-range dates
					if (personId != 0 && yearmonth != DateTime.MinValue && 
						yearmonth >= ProgramConstants.PUBLISHER_RECORD_KEEP_START_DATE && 
						yearmonth <= ProgramConstants.PUBLISHER_RECORD_KEEP_END_DATE)
                    {
						PublisherReport publisherReport = new()
						{
							PersonID = personId + HelperMethods.PersonIDOffset_300000_Persons,
							Date = new DateTime(yearmonth.Year, yearmonth.Month, 1)
						};

						if (HelperMethods.HasProperty(record, "placements"))
						{
							if (int.TryParse(record.placements, out int placements))
							{
								publisherReport.Placements = placements;
							}
						}

						if (HelperMethods.HasProperty(record, "videos"))
						{
							if (int.TryParse(record.videos, out int videos))
							{
								publisherReport.VideoShowings = videos;
							}
						}

						if (HelperMethods.HasProperty(record, "hours"))
						{
							// Commas become dots so a value written as "7,5" parses as 7.5 under
							// the invariant culture.
							if (float.TryParse(((string)record.hours).Replace(',', '.').Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float hours))
							{
								publisherReport.Hours = hours;
							}
						}

						if (HelperMethods.HasProperty(record, "rvs"))
						{
							if (int.TryParse(record.rvs, out int rvs))
							{
								publisherReport.ReturnVisits = rvs;
							}
						}

						if (HelperMethods.HasProperty(record, "studies"))
						{
							if (int.TryParse(record.studies, out int studies))
							{
								publisherReport.BibleStudies = studies;
							}
						}

						// Only a par value of exactly "2" sets AP; any other value leaves it at
						// its default.
						if (HelperMethods.HasProperty(record, "par") && record.par == "2")
						{
							publisherReport.AP = true;
						}

						if (HelperMethods.HasProperty(record, "remarks"))
						{
							publisherReport.Remarks = record.remarks;
						}

						publisherReports.Add(publisherReport);
					}
					
					recordNumber += 1;
				}
			}
			catch (IOException ex)
			{
				// An IOException, such as a file held open elsewhere, gets the UI's
				// CSVFileAlreadyOpen text before the exception details.
				strMessage += "ImportPublisherReports() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
			}
			catch (Exception ex)
			{
				strMessage += "ImportPublisherReports() Error: " + ex.ToString();
			}

			// An empty message means every row had both required columns and no exception
			// occurred.
			return (strMessage, publisherReports);
		}
    }
}
