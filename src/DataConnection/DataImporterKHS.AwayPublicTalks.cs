/*
 * Reads away public talks from a KHS CSV export and turns each usable row into an AwayPublicTalk
 * Assignment for a speaker of the home congregation. Each row needs a parsable date, which is
 * moved to a Saturday, and non-zero speaker and congregation IDs. The assignments are only
 * returned with a status log, not added to the data object here.
 */
namespace JW_Scheduler.DataConnection
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;

  using JW_Scheduler.Helpers;
  using JW_Scheduler.Models;
  using JW_Scheduler.UI_Objects;
  using static JW_Scheduler.UI_Objects.Enums;

  public static partial class DataImporterKHS
  {
    private static (string, List<Assignment>) ImportAwayPublicTalks(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat = "")
    {
      string statusMessage = "";
      List<Assignment> assignments = new List<Assignment>();
      try
      {
        var records = HelperMethods.GetCSVRecords(fileName, true);
        records = HelperMethods.Clean_KHS_CSV_Records(records);  // remove empty rows.
        // The count is taken after empty rows are removed, so it can be lower than the file's row
        // count, and record numbers in warnings follow the cleaned list.
        statusMessage += " Found Records: " + records.Count().ToString() + Environment.NewLine;
        var recordNumber = 1;
        foreach (dynamic record in records)
        {
          DateTime speakerTalkDateTime = DateTime.MinValue;  // Public talk dates use the Saturday, so we will override the requested/selected weekday later.
          if (HelperMethods.HasProperty(record, "date"))
          {
            var (d, message) = HelperMethods.GetKHSDate((string)record.date, dateFormat);
            speakerTalkDateTime = d;
            if (!string.IsNullOrWhiteSpace(message))
            {
              statusMessage += message;
            }
          }
          else
          {
            statusMessage += " - Warning. Could not import record number: " + recordNumber.ToString() + ". No 'date' field found." + Environment.NewLine;
          }

          // Public talk dates use the Saturday, so we will find the Saturday for the week we found in the .csv
          if (speakerTalkDateTime != DateTime.MinValue)
          {
            // The Saturday search starts six days before the parsed date instead of at the date
            // itself.
            speakerTalkDateTime = HelperMethods.GetNextWeekday(speakerTalkDateTime.AddDays(-6), DayOfWeek.Saturday);
            var speakerID = 0;
            var outgoingCongregationID = 0;
            var outlineNumber = 0;
            if (HelperMethods.HasProperty(record, "speaker"))
            {
              // An unparsable or missing speaker or congregation leaves 0, which sends the row to
              // the warning below. A missing or bad outline just stays 0 and is still imported.
              int.TryParse(record.speaker, out speakerID);
            }

            if (HelperMethods.HasProperty(record, "congregation"))
            {
              int.TryParse(record.congregation, out outgoingCongregationID);
            }

            if (HelperMethods.HasProperty(record, "outline"))
            {
              int.TryParse(record.outline, out outlineNumber);
            }

            if (speakerID != 0 && outgoingCongregationID != 0)
            {
              // Only persons of the home congregation can match, by SpeakerID. When none matches,
              // the row is dropped without a warning.
              var speakerPerson = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.CongregationID == jWSchedulerDataObject.Congregation.ID && x.SpeakerID == speakerID);
              if (speakerPerson != null)
              {
                assignments.Add(new Assignment()
                {
                  ID = jWSchedulerDataObject.AssignmentNextID(),
                  Date = speakerTalkDateTime,
                  PersonID = speakerPerson.PersonID,
                  PublicSpeakerCongregationID = jWSchedulerDataObject.Congregation.ID,
                  OutgoingTalkCongregationID = (outgoingCongregationID + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString(),
                  OutlineNumber = outlineNumber,
                  Type = AssignmentTypes.AwayPublicTalk
                });
              }
            }
            else
            {
              statusMessage += " - Warning. Could not import record number: " + recordNumber.ToString() + ". Speaker ID or Congregation ID 0. SpeakerID: " + speakerID.ToString() + ", CongregationID: " + outgoingCongregationID.ToString() + Environment.NewLine;
            }
          }
          else
          {
            // A missing date was already warned about above, so this only reports a date field
            // that failed to parse.
            if (HelperMethods.HasProperty(record, "date"))
            {
              statusMessage += " - Warning. Could not import record " + recordNumber.ToString() + ". Could not parse date using any known Date Format. Date String: " + record.date + Environment.NewLine;
            }
          }

          recordNumber += 1;
        }
      }
      catch (System.IO.IOException ex)
      {
        // On an exception the list still holds every assignment built before it, so callers should
        // check the message.
        statusMessage += "ImportAwayPublicTalks() Error: " + jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen + Environment.NewLine + Environment.NewLine + ex.ToString();
      }
      catch (Exception ex)
      {
        statusMessage += "ImportAwayPublicTalks() Error: " + ex.ToString();
      }

      return (statusMessage, assignments);
    }
  }
}
