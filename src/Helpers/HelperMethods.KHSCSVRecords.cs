/*
 * Converts spreadsheet rows, each a sequence of heading/value pairs, into new dynamic records with
 * fixed lower-case member names. Each heading is upper-cased, so matching ignores case, and is
 * then tested by prefix against two separate if chains. Each chain sets at most one member per
 * heading. Headings that neither chain matches are dropped. Values are copied as read, with no
 * type conversion.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Dynamic;

namespace JW_Scheduler.Helpers
{
    /// <summary>
    /// Static helpers for turning imported spreadsheet rows into records. The one method returns
    /// one ExpandoObject per input row, in input order, and only reads the rows. An empty list
    /// returns an empty list. A null list, or a null row, throws NullReferenceException at its
    /// foreach. Each row must enumerate as KeyValuePair&lt;string, object&gt; items, because the
    /// typed foreach casts every element and throws InvalidCastException otherwise.
    /// </summary>
    public static partial class HelperMethods
    {
        // Maps CSV record fields to lower-case member names
        public static List<dynamic> Clean_KHS_CSV_Records(List<dynamic> records)
        {
            // Each output record only gains members for headings that matched. If a row had no
            // HOURS column, for example, reading record.hours throws RuntimeBinderException rather
            // than returning null. Code that mixes sheets with different columns has to test for a
            // member through IDictionary<string, object> first.
            var cleanedList = new List<dynamic>();

            // Run list of dynamic records
            foreach (dynamic record in records)
            {
                // Use ExpandoObject to create dynamic object for assigning fields
                dynamic cleanedRecord = new ExpandoObject();

                // Treat record as a sequence of key/value pairs for easier iteration
                var recordDict = (IEnumerable)record;

                // Iterate through field key/value pairs
                foreach (KeyValuePair<string, object> field in recordDict)
                {
                    // Within this chain the first branch whose test passes wins, so the branch
                    // order and the Contains guards decide which member a heading reaches. For
                    // example, FSGROUP2_ID starts with FSGROUP, but the FSGROUP2_I guard refuses
                    // it, and the later FSGROUP2_I branch sets fsgroup2_id. PIONEERNO is steered
                    // past PIONEER to pioneerno in the same way. Short prefixes such as ID and PO
                    // claim every heading that starts with them before any later branch is tried.
                    // When two headings in one row reach the same member, the later column's value
                    // replaces the earlier one.
                    if (field.Key.ToUpper().StartsWith("ID"))
                        cleanedRecord.id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONGREGATI"))
                        cleanedRecord.congregation = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LOCALCONGR"))
                        cleanedRecord.localcongregation = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CIRCUIT"))
                        cleanedRecord.circuit = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ADDRESS"))
                        cleanedRecord.address = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PO"))
                        cleanedRecord.po = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COORDINATO"))
                        cleanedRecord.coordinator = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEAR") && !field.Key.ToUpper().Contains("YEARMONTH"))
                        cleanedRecord.year = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DESC"))
                        cleanedRecord.desc = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP") && !field.Key.ToUpper().Contains("FSGROUP_ID") && !field.Key.ToUpper().Contains("FSGROUP2_I"))
                        cleanedRecord.fsgroup = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP2_I"))
                        cleanedRecord.fsgroup2_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TERRITORY"))
                        cleanedRecord.territory = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PUBLISHER"))
                        cleanedRecord.publisher = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE_OUT"))
                        cleanedRecord.date_out = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE_IN"))
                        cleanedRecord.date_in = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LASTNAME"))
                        cleanedRecord.lastname = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FIRSTNAME"))
                        cleanedRecord.firstname = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ADDRESS"))
                        cleanedRecord.address = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EPHONE"))
                        cleanedRecord.ephone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ECELLPHONE"))
                        cleanedRecord.ecellphone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EWORKPHONE"))
                        cleanedRecord.eworkphone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMAIL") && !field.Key.ToUpper().Contains("EMAILS_FSR"))
                        cleanedRecord.email = field.Value;
                    else if (field.Key.ToUpper().StartsWith("GENDER"))
                        cleanedRecord.gender = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DOB"))
                        cleanedRecord.dob = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CHILD"))
                        cleanedRecord.child = field.Value;
                    else if (field.Key.ToUpper().StartsWith("INFIRMED"))
                        cleanedRecord.infirmed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DEAF"))
                        cleanedRecord.deaf = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BLIND"))
                        cleanedRecord.blind = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NOTES"))
                        cleanedRecord.notes = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DECEASED"))
                        cleanedRecord.deceased = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HEADOFHOUS"))
                        cleanedRecord.headofhouse = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FHID"))
                        cleanedRecord.fhid = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BAPTIZED") && !field.Key.ToUpper().Contains("BAPTIZEDON"))
                        cleanedRecord.baptized = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ELDER"))
                        cleanedRecord.elder = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SERVANT"))
                        cleanedRecord.servant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("UBP"))
                        cleanedRecord.ubp = field.Value;
                    else if (field.Key.ToUpper().StartsWith("APPOINTED"))
                        cleanedRecord.appointed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STATUS"))
                        cleanedRecord.status = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MOVE_DATE"))
                        cleanedRecord.move_date = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BAPTIZEDON"))
                        cleanedRecord.baptizedon = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ANOINTED"))
                        cleanedRecord.anointed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("KEYS"))
                        cleanedRecord.keys = field.Value;
                    else if (field.Key.ToUpper().StartsWith("KEYCODES"))
                        cleanedRecord.keycodes = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RBC"))
                        cleanedRecord.rbc = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEER") && !field.Key.ToUpper().Contains("PIONEERNO") && !field.Key.ToUpper().Contains("PIONEERDT"))
                        cleanedRecord.pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEERNO"))
                        cleanedRecord.pioneerno = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEERDT"))
                        cleanedRecord.pioneerdt = field.Value;
                    else if (field.Key.ToUpper().StartsWith("AUX_PIONEE"))
                        cleanedRecord.aux_pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("S_PIONEER"))
                        cleanedRecord.s_pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MISSIONARY"))
                        cleanedRecord.missionary = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP_ID"))
                        cleanedRecord.fsgroup_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FS_OVERSEE"))
                        cleanedRecord.fs_overseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FS_SERVANT"))
                        cleanedRecord.fs_servant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ASSISTANT"))
                        cleanedRecord.assistant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER"))
                        cleanedRecord.prayer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT"))
                        cleanedRecord.attendant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DOOR"))
                        cleanedRecord.door = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MICS"))
                        cleanedRecord.mics = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SOUND") && !field.Key.ToUpper().Contains("SOUND_"))
                        cleanedRecord.sound = field.Value;
                    else if (field.Key.ToUpper().StartsWith("VIDEOASST") && !field.Key.ToUpper().Contains("VIDEOASST_"))
                        cleanedRecord.videoasst = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STAGE") && !field.Key.ToUpper().Contains("STAGE_"))
                        cleanedRecord.stage = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER") && !field.Key.ToUpper().Contains("SPEAKER_"))
                        cleanedRecord.speaker = field.Value;
                    else if (field.Key.ToUpper().StartsWith("OUTGOING"))
                        cleanedRecord.outgoing = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CHAIRMAN") && !field.Key.ToUpper().Contains("CHAIRMAN_"))
                        cleanedRecord.chairman = field.Value;
                    else if (field.Key.ToUpper().StartsWith("READER"))
                        cleanedRecord.reader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HOST"))
                        cleanedRecord.host = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_CHAIRMA"))
                        cleanedRecord.lm_chairman = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_AUX_ASS"))
                        cleanedRecord.lm_aux_asst = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_TALK") && !field.Key.ToUpper().Contains("LM_TALKBYB"))
                        cleanedRecord.lm_talk = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_GEMS"))
                        cleanedRecord.lm_gems = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_BIBLERE"))
                        cleanedRecord.lm_biblereading = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_IC"))
                        cleanedRecord.lm_ic = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_RV"))
                        cleanedRecord.lm_rv = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_BS"))
                        cleanedRecord.lm_bs = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_ASSISTA"))
                        cleanedRecord.lm_assistant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_TALKBYB"))
                        cleanedRecord.lm_talkbybro = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_MAIN_ON"))
                        cleanedRecord.lm_main_only = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_AUX_ONL"))
                        cleanedRecord.lm_aux_only = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_PARTS"))
                        cleanedRecord.lm_parts = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONDUCTOR"))
                        cleanedRecord.conductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BSREADER"))
                        cleanedRecord.bsreader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CART"))
                        cleanedRecord.cart = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBOE"))
                        cleanedRecord.cboe = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SECRETARY"))
                        cleanedRecord.secretary = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SERVICEOVE"))
                        cleanedRecord.serviceoverseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WTCONDUCTO"))
                        cleanedRecord.wtconductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PTCOORDINA"))
                        cleanedRecord.ptcoordinator = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_OVERSEE"))
                        cleanedRecord.lm_overseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMGCONTACT"))
                        cleanedRecord.emgcontact1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMGCONTAC2"))
                        cleanedRecord.emgcontact2 = field.Value;

                    // This starts a new if chain, not another else if, so every heading is tested
                    // again here no matter what the first chain did. One heading can therefore set
                    // two members. ATTENDANT1 sets attendant above and attendant1 here. PRAYER1
                    // sets prayer and prayer1. PRAYER1_EM sets only prayer, because the PRAYER1
                    // guard keeps it out of this chain. The DATE guard excludes DATE_OUT and
                    // DATE_IN, so those stay only in date_out and date_in. SPEAKER_ID is refused
                    // by both SPEAKER branches and lands in speaker_id. Guards such as BR1_,
                    // IC_ASST1_ or MIC1_ keep suffixed headings out, and those headings match
                    // nothing in this chain. PAR claims any heading that starts with PAR.
                    if (field.Key.ToUpper().StartsWith("NAMES_ID"))
                        cleanedRecord.names_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEARMONTH"))
                        cleanedRecord.yearmonth = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HOURS"))
                        cleanedRecord.hours = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RVS"))
                        cleanedRecord.rvs = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STUDIES"))
                        cleanedRecord.studies = field.Value;
                    else if (field.Key.ToUpper().StartsWith("REMARKS"))
                        cleanedRecord.remarks = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PAR"))
                        cleanedRecord.par = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PLACEMENTS"))
                        cleanedRecord.placements = field.Value;
                    else if (field.Key.ToUpper().StartsWith("VIDEOS"))
                        cleanedRecord.videos = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEARMONTH"))
                        cleanedRecord.yearmonth = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TMS"))
                        cleanedRecord.tms = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK1"))
                        cleanedRecord.week1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK2"))
                        cleanedRecord.week2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK3"))
                        cleanedRecord.week3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK4"))
                        cleanedRecord.week4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK5"))
                        cleanedRecord.week5 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE") && !field.Key.ToUpper().Contains("DATE_OUT") && !field.Key.ToUpper().Contains("DATE_IN"))
                        cleanedRecord.date = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPECIAL"))
                        cleanedRecord.special = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SONG3"))
                        cleanedRecord.song3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER1") && !field.Key.ToUpper().Contains("PRAYER1_EM") && !field.Key.ToUpper().Contains("PRAYER1_TE"))
                        cleanedRecord.prayer1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER2") && !field.Key.ToUpper().Contains("PRAYER2_EM") && !field.Key.ToUpper().Contains("PRAYER2_TE"))
                        cleanedRecord.prayer2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TALK_ID"))
                        cleanedRecord.talk_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("GEMS") && !field.Key.ToUpper().Contains("GEMS_EMAIL") && !field.Key.ToUpper().Contains("GEMS_TEXT"))
                        cleanedRecord.gems = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NAME1_ID"))
                        cleanedRecord.name1_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NAME2_ID"))
                        cleanedRecord.name2_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBS_CONDUC"))
                        cleanedRecord.cbs_conductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBS_READER"))
                        cleanedRecord.cbs_reader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR1"))
                        cleanedRecord.counselor1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR2"))
                        cleanedRecord.counselor2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BR1") && !field.Key.ToUpper().Contains("BR1_"))
                        cleanedRecord.br1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BR2") && !field.Key.ToUpper().Contains("BR2_"))
                        cleanedRecord.br2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC1") && !field.Key.ToUpper().Contains("IC1_"))
                        cleanedRecord.ic1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC2") && !field.Key.ToUpper().Contains("IC2_"))
                        cleanedRecord.ic2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC_ASST1") && !field.Key.ToUpper().Contains("IC_ASST1_"))
                        cleanedRecord.ic_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC_ASST2") && !field.Key.ToUpper().Contains("IC_ASST2_"))
                        cleanedRecord.ic_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV1") && !field.Key.ToUpper().Contains("RV1_"))
                        cleanedRecord.rv1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV2") && !field.Key.ToUpper().Contains("RV2_"))
                        cleanedRecord.rv2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV_ASST1") && !field.Key.ToUpper().Contains("RV_ASST1_"))
                        cleanedRecord.rv_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV_ASST2") && !field.Key.ToUpper().Contains("RV_ASST2_"))
                        cleanedRecord.rv_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS1") && !field.Key.ToUpper().Contains("BS1_"))
                        cleanedRecord.bs1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS2") && !field.Key.ToUpper().Contains("BS2_"))
                        cleanedRecord.bs2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS_ASST1") && !field.Key.ToUpper().Contains("BS_ASST1_"))
                        cleanedRecord.bs_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS_ASST2") && !field.Key.ToUpper().Contains("BS_ASST2_"))
                        cleanedRecord.bs_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO1") && !field.Key.ToUpper().Contains("FO1_"))
                        cleanedRecord.fo1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO2") && !field.Key.ToUpper().Contains("FO2_"))
                        cleanedRecord.fo2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO_ASST1") && !field.Key.ToUpper().Contains("FO_ASST1_"))
                        cleanedRecord.fo_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO_ASST2") && !field.Key.ToUpper().Contains("FO_ASST2_"))
                        cleanedRecord.fo_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("OUTLINE"))
                        cleanedRecord.outline = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER") && !field.Key.ToUpper().Contains("SPEAKER_"))
                        cleanedRecord.speaker = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR1"))
                        cleanedRecord.counselor1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR2"))
                        cleanedRecord.counselor2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER_ID"))
                        cleanedRecord.speaker_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TITLE"))
                        cleanedRecord.title = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONFIRMED"))
                        cleanedRecord.confirmed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COVISIT"))
                        cleanedRecord.covisit = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COMMENTS"))
                        cleanedRecord.comments = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT1"))
                        cleanedRecord.attendant1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT2"))
                        cleanedRecord.attendant2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT3"))
                        cleanedRecord.attendant3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT4"))
                        cleanedRecord.attendant4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC1") && !field.Key.ToUpper().Contains("MIC1_"))
                        cleanedRecord.mic1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC2") && !field.Key.ToUpper().Contains("MIC2_"))
                        cleanedRecord.mic2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC3") && !field.Key.ToUpper().Contains("MIC3_"))
                        cleanedRecord.mic3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC4") && !field.Key.ToUpper().Contains("MIC4_"))
                        cleanedRecord.mic4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("APPROVED"))
                        cleanedRecord.approved = field.Value;
                }
                // The record is added even when no heading matched and it has no members. This
                // keeps each output position equal to its input row's position.
                cleanedList.Add(cleanedRecord);
            }

            // The list is always a new list, and it holds exactly as many entries as the input.
            return cleanedList;
        }
    }
}
