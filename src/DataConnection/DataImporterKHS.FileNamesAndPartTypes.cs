/*
 * Holds the fixed CSV file names the KHS importer looks for and turns meeting part types into
 * short localized labels. The names are bare file names with no folder part, written in the exact
 * case shown. GetPartType reads every label from ProgramUI on the passed data object, so the text
 * follows whatever language that object currently holds. Paired part types share one label: both
 * prayers give the prayer text, and each Apply type and its assistant give the same School label
 * with its number appended. An assistant therefore cannot be told apart by label alone, and any
 * unlisted part type yields an empty string.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    public static partial class DataImporterKHS
    {
        /// <summary>
        /// File names the importer expects in the export folder; changing one means files with the
        /// old name are no longer matched.
        /// </summary>
        static readonly string CONGREGATIONS_FILENAME = "congregations.csv";
        /// <summary>
        /// Being static readonly rather than const, these values are read from the type's static
        /// fields at run time instead of being copied into the code that uses them.
        /// </summary>
        static readonly string DAY_TIMES_FILENAME = "daytimes.csv";
        /// <summary>
        /// This is the only name here that starts with a capital letter; changing its case changes
        /// the exact string every lookup uses.
        /// </summary>
        static readonly string FIELD_SERVICE_GROUPS_FILENAME = "Fsgroups.csv";
        static readonly string NAMES_FILENAME = "names.csv";
        static readonly string FIELD_SERVICE_FILENAME = "field_service.csv";
        static readonly string CLM_FILENAME = "oclm.csv";
        static readonly string SPEAKERS_FILENAME = "speakers.csv";
        static readonly string TALKLIST_FILENAME = "talklist.csv";
        static readonly string SCHEDULE_FILENAME = "schedule.csv";
        static readonly string OUTGOING_FILENAME = "outgoing.csv";
        static readonly string SOUND_FILENAME = "sound.csv";
        static readonly string CLEANING_FILENAME = "khcleaning.csv";
        static readonly string MEETING_ATTENDANCE_FILENAME = "meeting_attendance.csv";
        /// <summary>
        /// Every name in this group is distinct, so a file name can equal at most one of these
        /// constants.
        /// </summary>
        static readonly string MAPS_FILENAME = "maps.csv";

        /// <summary>
        /// Maps a meeting part type to the localized label from ProgramUI, so labels follow the
        /// current UI language.
        /// </summary>
        private static string GetPartType(JWSchedulerDataObject jWSchedulerDataObject, PartTypes partType)
        {
            // Unlisted part types fall through to an empty string rather than throwing, so callers
            // must handle an empty label.
            if (partType == PartTypes.Chairman)
                return jWSchedulerDataObject.ProgramUI.Chairman;
            else if (partType == PartTypes.OpeningPrayer || partType == PartTypes.ClosingPrayer)
                return jWSchedulerDataObject.ProgramUI.Prayer;
            else if (partType == PartTypes.TreasuresTalk)
                return jWSchedulerDataObject.ProgramUI.TreasuresFromGodsWordShort;
            else if (partType == PartTypes.Gems)
                return jWSchedulerDataObject.ProgramUI.DiggingForSpiritualGemsShort;
            else if (partType == PartTypes.AuxiliaryCounselor)
                return jWSchedulerDataObject.ProgramUI.AuxiliaryCounselor;
            else if (partType == PartTypes.BibleReading)
                return jWSchedulerDataObject.ProgramUI.BibleReading;
            else if (partType == PartTypes.Apply1 || partType == PartTypes.Apply1Assistant)
                return jWSchedulerDataObject.ProgramUI.School + " 1";
            else if (partType == PartTypes.Apply2 || partType == PartTypes.Apply2Assistant)
                return jWSchedulerDataObject.ProgramUI.School + " 2";
            else if (partType == PartTypes.Apply3 || partType == PartTypes.Apply3Assistant)
                return jWSchedulerDataObject.ProgramUI.School + " 3";
            else if (partType == PartTypes.Apply4 || partType == PartTypes.Apply4Assistant)
                return jWSchedulerDataObject.ProgramUI.School + " 4";
            else if (partType == PartTypes.Living1)
                return jWSchedulerDataObject.ProgramUI.LivingAsChristiansShort + " 1";
            else if (partType == PartTypes.Living2)
                return jWSchedulerDataObject.ProgramUI.LivingAsChristiansShort + " 2";
            else if (partType == PartTypes.CBS)
                return jWSchedulerDataObject.ProgramUI.CongregationBibleStudyAbbreviation;
            else if (partType == PartTypes.CBSReader)
                return jWSchedulerDataObject.ProgramUI.CongregationBibleStudyAbbreviation + jWSchedulerDataObject.ProgramUI.SPACECHAR + jWSchedulerDataObject.ProgramUI.Reader;
            else
                return "";
        }
    }
}
