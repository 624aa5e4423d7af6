/*
 * Reads field-service rows from a CSV file and turns each row that has both a first and last name
 * into a PublisherRecordCSV. Optional columns are copied only when present, and numbers that fail
 * to parse become null. Rows are gathered into one list that is returned together with an error
 * string. Any exception stops the loop, but the rows added before it are still returned.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    internal static partial class DataImporterCSV
    {
        /// <summary>
        /// The first tuple item stays an empty string on success, so callers can test it for
        /// emptiness to detect failure.
        /// </summary>
        public static (string, List<PublisherRecordCSV>) ImportFieldServiceFromCSV(string fileName)
        {
            string error = "";
            List<PublisherRecordCSV> records = new List<PublisherRecordCSV>();
            try
            {
                IEnumerable<dynamic> splitrows = HelperMethods.GetCSVRecords(fileName, false);

                foreach (dynamic row in splitrows)
                {

                    // Echoes each raw row to the console as JSON, which shows the exact column
                    // names the reader produced.
                    Console.WriteLine("record: " + JsonConvert.SerializeObject(row));

                    string firstname = "";
                    string lastname = "";
                    // Each column is probed by its lower-case name before reading, so a file
                    // without that column leaves the field unset.
                    if (HelperMethods.HasProperty(row, "firstname"))
                    {
                        firstname = row.firstname;
                    }
                    if (HelperMethods.HasProperty(row, "lastname"))
                    {
                        lastname = row.lastname;
                    }
                    // Rows missing either name, such as blank lines, are skipped without any
                    // error.
                    if (!string.IsNullOrWhiteSpace(firstname) && !string.IsNullOrWhiteSpace(lastname))
                    {
                        PublisherRecordCSV record = new PublisherRecordCSV();
                        record.FirstName = firstname;
                        record.LastName = lastname;
                        if (HelperMethods.HasProperty(row, "placements"))
                        {
                            // A value such as "12" gives 12, while "abc" or an empty cell gives
                            // null instead of failing the row.
                            record.Placements = int.TryParse(row.placements, out int placements) ? placements : (int?)null;
                        }
                        if (HelperMethods.HasProperty(row, "videos"))
                        {
                            record.Videos = int.TryParse(row.videos, out int videos) ? videos : (int?)null;
                        }
                        if (HelperMethods.HasProperty(row, "hours"))
                        {
                            // float.TryParse uses the current culture, so "7.5" parses only where
                            // '.' is the decimal separator.
                            record.Hours = float.TryParse(row.hours, out float hours) ? hours : (float?)null;
                        }
                        if (HelperMethods.HasProperty(row, "returnvisits"))
                        {
                            record.ReturnVisits = int.TryParse(row.returnvisits, out int returnvisits) ? returnvisits : (int?)null;
                        }
                        if (HelperMethods.HasProperty(row, "biblestudies"))
                        {
                            record.BibleStudies = int.TryParse(row.biblestudies, out int biblestudies) ? biblestudies : (int?)null;
                        }
                        if (HelperMethods.HasProperty(row, "credit"))
                        {
                            record.Credit = int.TryParse(row.credit, out int credit) ? credit : (int?)null;
                        }
                        if (HelperMethods.HasProperty(row, "ap"))
                        {
                            string input = row.ap;
                            // The value counts as true only when its first letter is T, so "true"
                            // or "t" give true, and "yes" or an empty cell give false.
                            record.AP = input.ToUpper().FirstOrDefault() == 'T';
                        }
                        if (HelperMethods.HasProperty(row, "remarks"))
                        {
                            record.Remarks = row.remarks;
                        }
                        records.Add(record);
                    }
                }
            }
            catch (IOException)
            {
                // Every IOException gets this message, on the assumption that the file is locked
                // by another program.
                error = error + Environment.NewLine + "DataImporterCSV - Import FieldService from CSV - IOERROR"
                    + Environment.NewLine + "CSV File already open. Please close before Importing.";
            }
            catch (Exception x)
            {
                // Any other exception adds its full text, including the stack trace.
                error = error + "DataImporterCSV - ImportFieldServiceFromCSV()" + Environment.NewLine + x.ToString();
            }
            return (error, records);
        }
    }
}
