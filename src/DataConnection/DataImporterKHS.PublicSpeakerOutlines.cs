/*
 * Reads a KHS CSV export of speaker outlines and appends each outline to the talk list of the
 * person with the matching speaker ID, returning a text log rather than throwing. Rows are read
 * and cleaned, then each is matched first against Persons and then against PublicSpeakers, and
 * every result or problem is written into the returned string.
 */
using System;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using CsvHelper;
using System.IO;
using Ionic.Zlib;
using System.Security.Policy;
using Google.Cloud.Firestore.V1;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        private static string ImportPublicSpeakerOutlines(JWSchedulerDataObject jWSchedulerDataObject, string fileName)
        {
            string result = "";

            try
            {
                var records = HelperMethods.GetCSVRecords(fileName, true);
                records = HelperMethods.Clean_KHS_CSV_Records(records);

                // Row counter, starting at 1, used only in the log messages.
                int i = 1;
                foreach (var record in records)
                {
                    // Stays 0 when the field is missing or fails to parse, so a row with ID 0 is
                    // treated as unusable.
                    int publicSpeakerID = 0;
                    string outline = "";

                    if (HelperMethods.HasProperty(record, "speaker_id"))
                    {
                        int.TryParse(record.speaker_id, out publicSpeakerID);
                    }
                    else
                    {
                        result += " - Warning. Could not import record " + i + ". speaker_id not found." + Environment.NewLine;
                    }

                    if (HelperMethods.HasProperty(record, "outline"))
                    {
                        outline = record.outline;
                    }
                    else
                    {
                        result += " - Warning. Could not import record " + i + ". outline field not found." + Environment.NewLine;
                    }

                    if (publicSpeakerID != 0 && !string.IsNullOrWhiteSpace(outline))
                    {
                        // Persons is searched before PublicSpeakers, so an ID present in both
                        // updates only the Persons entry.
                        Models.Person publicSpeaker = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.SpeakerID == publicSpeakerID) ?? jWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.SpeakerID == publicSpeakerID);
                        if (publicSpeaker != null)
                        {
                            // Appends with a trailing comma and no duplicate check, e.g. "5," plus
                            // outline "12" gives "5,12,", and importing the same file twice adds
                            // "12," again.
                            publicSpeaker.PublicTalksCanGive = publicSpeaker.PublicTalksCanGive + outline + ",";
                            result += " - Adding Outline to Public Speaker ID: " + publicSpeaker.ID + ", Outline: " + outline + Environment.NewLine;
                        }
                        else
                        {
                            result += " - Warning. Could not import record " + i + ". Public Speaker does not exist. Speaker ID: " + publicSpeakerID + Environment.NewLine;
                        }
                    }
                    else if (HelperMethods.HasProperty(record, "speaker_id") && HelperMethods.HasProperty(record, "outline"))
                    {
                        // Reached only when both fields exist but the ID parsed to 0 or the
                        // outline is blank; a missing field was already logged above.
                        result += " - Warning. Could not import record " + i + ". Speaker ID or Outline could not be converted. speaker_id: " + record.speaker_id + ", outline: " + record.outline + Environment.NewLine;
                    }

                    i++;
                }
            }
            catch (IOException ex)
            {
                // IOException is caught before the general handler so the log can add the UI's
                // message for a CSV file that is already open.
                result += "ImportPublicSpeakerOutlines() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
            }
            catch (Exception ex)
            {
                result += "ImportPublicSpeakerOutlines() Error: " + ex.ToString();
            }
            

            return result;
        }
    }
}
