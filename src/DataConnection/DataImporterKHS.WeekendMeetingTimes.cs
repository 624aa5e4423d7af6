/*
 * Reads weekend meeting days and times from a CSV file and stores them on the local congregation
 * or on public speaker congregations, split into this year and next year. Each record needs a
 * non-zero id, a non-zero year and a desc of a day name followed by a time. Records that fail
 * these checks are skipped without a log line. An id of 1 updates the local congregation only when
 * no list is passed in; any other record is matched by offset ID against the passed list or the
 * data object's own list. A text log of the changes made, or of the error, is returned.
 */
using CsvHelper;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// Passing publicSpeakerCongregations switches the lookup to that list and turns off local
        /// congregation updates, so a record with id 1 is then treated as a public speaker
        /// congregation.
        /// </summary>
        private static string ImportCongregationWeekendMeetingTimes(JWSchedulerDataObject jWSchedulerDataObject, string fileName, List<PublicSpeakerCongregation> publicSpeakerCongregations = null)
        {
            string transferStatus = "";          

            try
            {

                var csv = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true)); // Retrieve CSV Records and Clean Them
                foreach (var record in csv)
                {
                    int congregationID = 0;
                    int year = 0;
                    string desc = "";

                    // HasProperty guards each column, so a file lacking a column leaves the
                    // default in place rather than failing.
                    if (HelperMethods.HasProperty(record, "id"))
                    {
                        // A failed TryParse leaves 0, which is also the "missing" marker checked
                        // below, so an unparsable id or year drops the record.
                        int.TryParse(record.id, out congregationID);
                    }
                    if (HelperMethods.HasProperty(record, "year"))
                    {
                        int.TryParse(record.year, out year);
                    }
                    if (HelperMethods.HasProperty(record, "desc"))
                    {
                        desc = (string)record.desc;
                    }

                    if (congregationID != 0 && year != 0 && !string.IsNullOrWhiteSpace(desc))
                    {
                        // The count of 2 keeps the time and its AM/PM marker together, e.g.
                        // "Sunday 10:00 AM" gives "Sunday" and "10:00 AM".
                        string[] parts = desc.Split(new char[] { ' ' }, 2);

                        if (parts.Length > 1)
                        {
                            // Enum.Parse throws on an unknown day name; the general catch below
                            // then ends the import, and records after it are not read.
                            DayOfWeek dayOfWeek = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), parts[0]);
                            DateTime time = DateTime.MinValue;
                            // The pattern with invariant culture accepts 12-hour text such as
                            // "9:30 AM". Since no date is given, the current date is used. On
                            // failure time stays MinValue, and the record is dropped by the check
                            // below.
                            DateTime.TryParseExact(parts[1], "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);

                            if (time != DateTime.MinValue)
                            {
                                if (congregationID == 1 && publicSpeakerCongregations == null)
                                {
                                    // Update Local Congregation

                                    if (year == DateTime.Now.Year)
                                    {
                                        jWSchedulerDataObject.Congregation.WeekendMeetingTime = time;
                                        jWSchedulerDataObject.Congregation.WeekendMeetingDay = dayOfWeek;
                                        transferStatus += " - Adding This Year Weekend Meeting Time to: Local Congregation" + Environment.NewLine;
                                    }
                                    else if (year == DateTime.Now.Year + 1)
                                    {
                                        jWSchedulerDataObject.Congregation.WeekendMeetingTimeNextYear = time;
                                        jWSchedulerDataObject.Congregation.WeekendMeetingDayNextYear = dayOfWeek;
                                        transferStatus += " - Adding Next Year Weekend Meeting Time to: Local Congregation" + Environment.NewLine;
                                    }
                                }
                                else
                                {
                                    // Update Public Speaker Congregation

                                    PublicSpeakerCongregation psCongregation;

                                    if (publicSpeakerCongregations != null)
                                    {
                                        // IDs are compared as strings, so the offset sum is
                                        // converted before matching.
                                        psCongregation = publicSpeakerCongregations.FirstOrDefault(x => x.ID == (congregationID + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString()); // We recorded an ID of 1 as Local Congregation. Public Speaker Congregations start at 200001. So we will use the CSV ID value + 200000 for the ID.
                                    }
                                    else
                                    {

                                        psCongregation = jWSchedulerDataObject.PublicSpeakerCongregations.FirstOrDefault(x => x.ID == (congregationID + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString()); // We recorded an ID of 1 as Local Congregation. Public Speaker Congregations start at 200001. So we will use the CSV ID value + 200000 for the ID.
                                    }

                                    // A record whose congregation is not found is skipped
                                    // silently.
                                    if (psCongregation != null)
                                    {
                                        if (year == DateTime.Now.Year)
                                        {
                                            psCongregation.WeekendMeetingTime = time;
                                            psCongregation.WeekendMeetingDay = dayOfWeek;
                                            transferStatus += " - Adding This Year Weekend Meeting Time to: " + psCongregation.Name + Environment.NewLine;
                                        }
                                        else if (year == DateTime.Now.Year + 1)
                                        {
                                            psCongregation.WeekendMeetingTimeNextYear = time;
                                            psCongregation.WeekendMeetingDayNextYear = dayOfWeek;
                                            transferStatus += " - Adding Next Year Weekend Meeting Time to: " + psCongregation.Name + Environment.NewLine;
                                        }                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (IOException e)
            {
                // An IOException adds the program's "file already open" text ahead of the
                // exception details.
                transferStatus += "ImportCongregationWeekendMeetingTimes() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + e.ToString();
            }
            catch (Exception e2)
            {
                transferStatus += "ImportCongregationWeekendMeetingTimes() Error: " + e2.ToString();
            }

            // An empty string means no record changed anything and no error occurred.
            return transferStatus;
        }
    }
}
