/*
 * Reads a KHS-style CSV of weekend meeting rows and turns each row into public talk, chairman and
 * reader assignments, hospitality duties and congregation events, returned together with a text
 * log. The rows pass through HelperMethods' cleaning, then each row's date is parsed with the
 * given format and moved to the start of its week, and every other field is read only when the
 * dynamic record actually has it. Each new object draws its ID from jWSchedulerDataObject, which
 * is also searched to match speakers in Persons and PublicSpeakers; the built objects are only
 * returned in lists here. An exception ends the loop, but the caller still gets whatever was built
 * plus the error text in the log.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Enums = JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// Returns a tuple rather than throwing, so callers read failures from outputLog and may
        /// still receive partial lists.
        /// </summary>
        private static (string outputLog, List<Assignment> assignments, List<Duty> duties, List<CongregationEvent> events) ImportPublicTalksAssignments(JWSchedulerDataObject jWSchedulerDataObject, string fileName, string dateFormat)
        {
            // Log lines are appended by concatenation; an empty string on return means no warnings
            // or errors were produced.
            var outputLog = "";

            // The three lists live outside the try block so items built before an exception are
            // still returned.
            var assignments = new List<Assignment>();
            var duties = new List<Duty>();
            var events = new List<CongregationEvent>();

            try
            {
                // Records come back as dynamic objects, so each field access below is resolved at
                // run time and guarded by HasProperty.
                var records = HelperMethods.Clean_KHS_CSV_Records(HelperMethods.GetCSVRecords(fileName, true));

                // One-based counter used only in warning messages; it advances for every record,
                // including skipped ones, so numbers match row order.
                int recordNumber = 1;

                foreach (dynamic record in records)
                {
                    // MinValue doubles as the "no usable date" marker tested further down.
                    var sheduleDate = DateTime.MinValue;

                    if (HelperMethods.HasProperty(record, "date"))
                    {
                        // Any message from the date helper is passed straight into the log,
                        // separate from the warnings written here.
                        var outputInfo = "";
                        (sheduleDate, outputInfo) = HelperMethods.GetKHSDate((string)record.date, dateFormat);

                        if (!string.IsNullOrWhiteSpace(outputInfo))
                        {
                            outputLog += outputInfo;
                        }
                    }
                    else
                    {
                        // A record without a date keeps sheduleDate at MinValue, so it skips all
                        // processing, and the warning at the bottom is not repeated because it
                        // also checks for "date".
                        outputLog += " - Warning. Could not import record number: " + recordNumber + ". No 'date' field found." + Environment.NewLine;
                    }

                    if (sheduleDate != DateTime.MinValue)
                    {
                        // The six-day step back runs before any other date arithmetic, so every
                        // assignment, duty and event below is dated from the shifted value, not
                        // the raw CSV date.
                        sheduleDate = HelperMethods.GetNextWeekday(sheduleDate.AddDays(-6), DayOfWeek.Saturday);
                        // Move date to start of week. Typically this is the preceding Saturday for weekend meetings. 

                        var speakerID = 0;
                        // Used only when no matching speaker record is found, so the talk still
                        // carries a name.
                        var visitingSpeakerName = "";

                        var congregationID = 0;
                        // 0 is assumed unknown, but 1 is the congregation importing the CSV data.

                        var outlineNumber = 0;
                        var outlineName = ""; // Or Name of Public Talk Outline or Discussion or Song Name, etc.
                        // Stays empty throughout this method, so it never changes the outline name
                        // or the gate below.
                        var defaultOutlineName = "";

                        // Defaults to false, so a missing or differently spelled "confirmed" value
                        // leaves the talk unconfirmed.
                        var speakerConfirmed = false;

                        if (HelperMethods.HasProperty(record, "speaker_id"))
                        {
                            // A failed or missing parse leaves 0, which the gate below treats the
                            // same as "no speaker".
                            _ = int.TryParse(record.speaker_id, out speakerID);
                        }

                        if (HelperMethods.HasProperty(record, "speaker"))
                        {
                            // Stored even when a speaker ID is also present; it is only written to
                            // an assignment when no speaker match is found.
                            visitingSpeakerName = record.speaker;
                        }

                        if (HelperMethods.HasProperty(record, "congregation"))
                        {
                            // Zero means unknown; 1 selects the local Persons lookup, any other
                            // value the PublicSpeakers lookup.
                            _ = int.TryParse(record.congregation, out congregationID);
                        }

                        if (HelperMethods.HasProperty(record, "outline"))
                        {
                            // Non-numeric outline text such as an empty cell leaves 0, which keeps
                            // the title or comments as the outline name.
                            _ = int.TryParse(record.outline, out outlineNumber);
                        }

                        if (HelperMethods.HasProperty(record, "title"))
                        {
                            outlineName = record.title;
                        }

                        if (HelperMethods.HasProperty(record, "comments"))
                        {
                            // Runs after the title, so when both columns exist the comments text
                            // wins.
                            outlineName = record.comments;
                        }

                        // Only the exact text "TRUE" counts; "true" or "Yes" leave the talk
                        // unconfirmed.
                        if (HelperMethods.HasProperty(record, "confirmed") && record.confirmed == "TRUE")
                        {
                            speakerConfirmed = true;
                        }

                        // A row with none of these values gets no talk assignment, but its
                        // chairman, reader, host and event fields are still processed.
                        if ((speakerID != 0) || (congregationID != 0) || (outlineNumber != 0) || !string.IsNullOrWhiteSpace(outlineName) || !string.IsNullOrWhiteSpace(defaultOutlineName))
                        {
                            if (outlineNumber > 0) // Only use regular, numbered, talk outlines. Not circuit special talks.
                            { 
                                // For example outline "25" with title "Love" stores number 25 and
                                // an empty name; outline blank with comments "Circuit Assembly"
                                // keeps the text, which the event checks further down depend on.
                                outlineName = ""; 
                            }
                            else if (string.IsNullOrWhiteSpace(outlineName)) 
                            { 
                                // Since the default is empty, an unnumbered row without title or
                                // comments keeps an empty name.
                                outlineName = defaultOutlineName; 
                            }

                            if (congregationID == 1)
                            {
                                // Matches on SpeakerID only, taking the first person found if
                                // several share it.
                                var person = jWSchedulerDataObject.Persons.FirstOrDefault(x => x.SpeakerID == speakerID);

                                if (person != null)
                                {
                                    assignments.Add(new Assignment()
                                    {
                                        ID = jWSchedulerDataObject.AssignmentNextID(),
                                        Date = sheduleDate,
                                        PersonID = person.PersonID,
                                        PublicSpeakerCongregationID = person.CongregationID,
                                        OutlineNumber = outlineNumber,
                                        OutlineName = outlineName,
                                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                                        SpeakerConfirmed = speakerConfirmed
                                    });
                                }
                                else
                                {
                                    // No local match: the talk is kept as a visiting-name talk
                                    // tagged with this congregation's own ID.
                                    assignments.Add(new Assignment()
                                    {
                                        ID = jWSchedulerDataObject.AssignmentNextID(),
                                        Date = sheduleDate,
                                        VisitingSpeakerName = visitingSpeakerName,
                                        PublicSpeakerCongregationID = jWSchedulerDataObject.Congregation.ID,
                                        OutlineNumber = outlineNumber,
                                        OutlineName = outlineName,
                                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                                        SpeakerConfirmed = speakerConfirmed
                                    });
                                }
                            }
                            else
                            {
                                // The CSV congregation number is shifted by the public speaker
                                // offset and turned into a string because PublicSpeakers stores
                                // congregation IDs as text; both congregation and speaker ID must
                                // match.
                                var person = jWSchedulerDataObject.PublicSpeakers.FirstOrDefault(x => x.CongregationID == (congregationID + HelperMethods.PersonIDOffset_200000_PublicSpeakers).ToString() && x.SpeakerID == speakerID);

                                if (person != null)
                                {
                                    assignments.Add(new Assignment()
                                    {
                                        ID = jWSchedulerDataObject.AssignmentNextID(),
                                        Date = sheduleDate,
                                        PersonID = person.PersonID,
                                        PublicSpeakerCongregationID = person.CongregationID,
                                        OutlineNumber = outlineNumber,
                                        OutlineName = outlineName,
                                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                                        SpeakerConfirmed = speakerConfirmed
                                    });
                                }
                                else
                                {
                                    // Unlike the local branch, no PublicSpeakerCongregationID is
                                    // set when the visiting speaker is not found, so only the
                                    // typed name identifies the speaker.
                                    assignments.Add(new Assignment()
                                    {
                                        ID = jWSchedulerDataObject.AssignmentNextID(),
                                        Date = sheduleDate,
                                        VisitingSpeakerName = visitingSpeakerName,
                                        OutlineNumber = outlineNumber,
                                        OutlineName = outlineName,
                                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                                        SpeakerConfirmed = speakerConfirmed
                                    });
                                }
                            }
                        }

                        // The following code only works correctly if this congregation is importing their own data.
                        if (HelperMethods.HasProperty(record, "chairman"))
                        {
                            // A fresh 0 per field means an unparsable value is silently skipped
                            // rather than logged.
                            var chairmanID = 0;
                            _ = int.TryParse(record.chairman, out chairmanID);
                            if (chairmanID != 0)
                            {
                                // The CSV person number is shifted by the persons offset to reach
                                // this program's PersonID range; no check is made that such a
                                // person exists.
                                assignments.Add(new Assignment()
                                {
                                    ID = jWSchedulerDataObject.AssignmentNextID(),
                                    Date = sheduleDate,
                                    PersonID = chairmanID + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = Enums.AssignmentTypes.Chairman
                                });
                            }
                        }

                        // The following code only works correctly if this congregation is importing their own data.
                        if (HelperMethods.HasProperty(record, "reader"))
                        {
                            // Same pattern as the chairman: 0 or unparsable text adds nothing.
                            var readerID = 0;
                            _ = int.TryParse(record.reader, out readerID);
                            if (readerID != 0)
                            {
                                // The reader's PersonID uses the same offset as the chairman's, so
                                // both must come from the same numbering.
                                assignments.Add(new Assignment()
                                {
                                    ID = jWSchedulerDataObject.AssignmentNextID(),
                                    Date = sheduleDate,
                                    PersonID = readerID + HelperMethods.PersonIDOffset_300000_Persons,
                                    Type = Enums.AssignmentTypes.WatchtowerReader
                                });
                            }
                        }
                        
                        // The following code only works correctly if this congregation is importing their own data.
                        if (HelperMethods.HasProperty(record, "host"))
                        {
                            // Zero or unparsable host values add no duty.
                            var hostID = 0;
                            _ = int.TryParse(record.host, out hostID);
                            if (hostID != 0)
                            {
                                // The host number becomes a UserID by adding 40000, for example
                                // host 3 gives UserID 40003, and the duty is assigned to a field
                                // service group rather than a person.
                                duties.Add(new Duty()
                                {
                                    ID = jWSchedulerDataObject.DutyNextID(),
                                    Date = sheduleDate,
                                    Type = Enums.DutyTypes.Hospitality,
                                    UserID = hostID + 40000,
                                    AssignTo = Enums.DutyAssignedToTypes.FieldServiceGroup
                                });
                            }
                        }                  

                        // Events are only created for rows flagged "special" with the exact text
                        // "TRUE".
                        if (HelperMethods.HasProperty(record, "special"))
                        {
                            if (record.special == "TRUE")
                            {
                                // A circuit overseer visit takes priority; when covisit is "TRUE"
                                // the assembly, convention and memorial keywords are not checked
                                // at all.
                                if (HelperMethods.HasProperty(record, "covisit") && record.covisit == "TRUE")
                                {
                                    // Start is found from six days before the already shifted week
                                    // date, and the end is one day after it, so the event spans
                                    // that meeting week.
                                    var circuitOverseerEvent = new CongregationEvent()
                                    {
                                        ID = jWSchedulerDataObject.CongregationEventsNextID(),
                                        Type = JW_Scheduler.UI_Objects.Enums.EventTypes.CircuitOverseer,
                                        StartDate = HelperMethods.GetNextWeekday(sheduleDate.AddDays(-6), DayOfWeek.Tuesday),
                                        EndDate = sheduleDate.AddDays(1),
                                        Name = jWSchedulerDataObject.CongregationLanguageUI.CircuitOverseer
                                    };

                                    if (HelperMethods.HasProperty(record, "comments"))
                                    {
                                        // Uses the raw comments field, not outlineName, so the
                                        // theme survives even when a numbered outline cleared the
                                        // name.
                                        circuitOverseerEvent.WeekendServiceTalkTheme = record.comments;
                                    }

                                    events.Add(circuitOverseerEvent);
                                }
                                else
                                {
                                    // Contains is case-sensitive, and a name cleared by a numbered
                                    // outline never matches, so keyword events need an unnumbered
                                    // row whose title or comments hold the exact phrase.
                                    if (outlineName.Contains("Circuit Assembly"))
                                    {
                                        // Start is the shifted week date itself, marked as a
                                        // single day with no end date.
                                        events.Add(new CongregationEvent()
                                        {
                                            ID = jWSchedulerDataObject.CongregationEventsNextID(),
                                            Type = JW_Scheduler.UI_Objects.Enums.EventTypes.Assembly,
                                            StartDate = sheduleDate,
                                            OneDayOnly = true,
                                            Name = jWSchedulerDataObject.CongregationLanguageUI.CircuitAssembly
                                        });
                                    }

                                    // These checks are independent ifs, so a name holding two
                                    // phrases yields two events.
                                    if (outlineName.Contains("Regional Convention"))
                                    {
                                        // Spans one day either side of the shifted date, for
                                        // example a Saturday week date gives Friday through
                                        // Sunday.
                                        events.Add(new CongregationEvent()
                                        {
                                            ID = jWSchedulerDataObject.CongregationEventsNextID(),
                                            Type = JW_Scheduler.UI_Objects.Enums.EventTypes.Convention,
                                            StartDate = sheduleDate.AddDays(-1),
                                            EndDate = sheduleDate.AddDays(1),
                                            Name = jWSchedulerDataObject.CongregationLanguageUI.Convention
                                        });
                                    }

                                    if (outlineName.Contains("Memorial"))
                                    {
                                        // Like the assembly, this is a one-day event on the
                                        // shifted week date.
                                        events.Add(new CongregationEvent()
                                        {
                                            ID = jWSchedulerDataObject.CongregationEventsNextID(),
                                            Type = JW_Scheduler.UI_Objects.Enums.EventTypes.Memorial,
                                            StartDate = sheduleDate,
                                            OneDayOnly = true,
                                            Name = jWSchedulerDataObject.CongregationLanguageUI.Memorial
                                        });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Only a record that had a date field reaches this warning; records
                        // without one were already logged above.
                        if (HelperMethods.HasProperty(record, "date"))
                        {
                            // The raw date text is included so the user can see which value failed
                            // to parse.
                            outputLog += " - Warning. Could not import record " + recordNumber + ". Could not parse date using any known Date Format. Date String: " + record.date + Environment.NewLine;
                        }
                    }

                    // Incremented at the end so every record, imported or not, keeps its position
                    // in the log messages.
                    recordNumber += 1;
                }
            }
            catch (IOException error)
            {
                // IOException is caught before the general handler because the more specific catch
                // must come first; it adds the UI text for a CSV already open in another program
                // along with the exception.
                outputLog += $"ImportPublicTalksAssignments() Error: {jWSchedulerDataObject.ProgramUI.CSVFileAlreadyOpen}{Environment.NewLine}{Environment.NewLine}{error}";
            }
            catch (Exception error)
            {
                // Any other failure is logged with its full exception text, and the lists built so
                // far are still returned.
                outputLog += $"ImportPublicTalksAssignments() Error: {error}";
            }

            // Both successful and failed runs return through this line, so callers always check
            // the log and the lists together.
            return (outputLog, assignments, duties, events);
        }
    }
}
