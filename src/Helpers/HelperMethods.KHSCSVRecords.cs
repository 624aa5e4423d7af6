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
                dynamic fakeTerr = new ExpandoObject();

                // Treat record as a sequence of key/value pairs for easier iteration
                var recordDict = (IEnumerable)record;

                // Iterate through field key/value pairs
                foreach (KeyValuePair<string, object> field in recordDict)
                {
                    if (field.Key.ToUpper().StartsWith("ID"))
                        fakeTerr.id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONGREGATI"))
                        fakeTerr.congregation = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LOCALCONGR"))
                        fakeTerr.localcongregation = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CIRCUIT"))
                        fakeTerr.circuit = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ADDRESS"))
                        fakeTerr.address = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PO"))
                        fakeTerr.po = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COORDINATO"))
                        fakeTerr.coordinator = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEAR") && !field.Key.ToUpper().Contains("YEARMONTH"))
                        fakeTerr.year = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DESC"))
                        fakeTerr.desc = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP") && !field.Key.ToUpper().Contains("FSGROUP_ID") && !field.Key.ToUpper().Contains("FSGROUP2_I"))
                        fakeTerr.fsgroup = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP2_I"))
                        fakeTerr.fsgroup2_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TERRITORY"))
                        fakeTerr.territory = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PUBLISHER"))
                        fakeTerr.publisher = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE_OUT"))
                        fakeTerr.date_out = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE_IN"))
                        fakeTerr.date_in = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LASTNAME"))
                        fakeTerr.lastname = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FIRSTNAME"))
                        fakeTerr.firstname = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ADDRESS"))
                        fakeTerr.address = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EPHONE"))
                        fakeTerr.ephone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ECELLPHONE"))
                        fakeTerr.ecellphone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EWORKPHONE"))
                        fakeTerr.eworkphone = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMAIL") && !field.Key.ToUpper().Contains("EMAILS_FSR"))
                        fakeTerr.email = field.Value;
                    else if (field.Key.ToUpper().StartsWith("GENDER"))
                        fakeTerr.gender = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DOB"))
                        fakeTerr.dob = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CHILD"))
                        fakeTerr.child = field.Value;
                    else if (field.Key.ToUpper().StartsWith("INFIRMED"))
                        fakeTerr.infirmed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DEAF"))
                        fakeTerr.deaf = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BLIND"))
                        fakeTerr.blind = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NOTES"))
                        fakeTerr.notes = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DECEASED"))
                        fakeTerr.deceased = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HEADOFHOUS"))
                        fakeTerr.headofhouse = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FHID"))
                        fakeTerr.fhid = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BAPTIZED") && !field.Key.ToUpper().Contains("BAPTIZEDON"))
                        fakeTerr.baptized = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ELDER"))
                        fakeTerr.elder = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SERVANT"))
                        fakeTerr.servant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("UBP"))
                        fakeTerr.ubp = field.Value;
                    else if (field.Key.ToUpper().StartsWith("APPOINTED"))
                        fakeTerr.appointed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STATUS"))
                        fakeTerr.status = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MOVE_DATE"))
                        fakeTerr.move_date = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BAPTIZEDON"))
                        fakeTerr.baptizedon = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ANOINTED"))
                        fakeTerr.anointed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("KEYS"))
                        fakeTerr.keys = field.Value;
                    else if (field.Key.ToUpper().StartsWith("KEYCODES"))
                        fakeTerr.keycodes = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RBC"))
                        fakeTerr.rbc = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEER") && !field.Key.ToUpper().Contains("PIONEERNO") && !field.Key.ToUpper().Contains("PIONEERDT"))
                        fakeTerr.pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEERNO"))
                        fakeTerr.pioneerno = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PIONEERDT"))
                        fakeTerr.pioneerdt = field.Value;
                    else if (field.Key.ToUpper().StartsWith("AUX_PIONEE"))
                        fakeTerr.aux_pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("S_PIONEER"))
                        fakeTerr.s_pioneer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MISSIONARY"))
                        fakeTerr.missionary = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FSGROUP_ID"))
                        fakeTerr.fsgroup_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FS_OVERSEE"))
                        fakeTerr.fs_overseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FS_SERVANT"))
                        fakeTerr.fs_servant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ASSISTANT"))
                        fakeTerr.assistant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER"))
                        fakeTerr.prayer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT"))
                        fakeTerr.attendant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DOOR"))
                        fakeTerr.door = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MICS"))
                        fakeTerr.mics = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SOUND") && !field.Key.ToUpper().Contains("SOUND_"))
                        fakeTerr.sound = field.Value;
                    else if (field.Key.ToUpper().StartsWith("VIDEOASST") && !field.Key.ToUpper().Contains("VIDEOASST_"))
                        fakeTerr.videoasst = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STAGE") && !field.Key.ToUpper().Contains("STAGE_"))
                        fakeTerr.stage = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER") && !field.Key.ToUpper().Contains("SPEAKER_"))
                        fakeTerr.speaker = field.Value;
                    else if (field.Key.ToUpper().StartsWith("OUTGOING"))
                        fakeTerr.outgoing = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CHAIRMAN") && !field.Key.ToUpper().Contains("CHAIRMAN_"))
                        fakeTerr.chairman = field.Value;
                    else if (field.Key.ToUpper().StartsWith("READER"))
                        fakeTerr.reader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HOST"))
                        fakeTerr.host = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_CHAIRMA"))
                        fakeTerr.lm_chairman = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_AUX_ASS"))
                        fakeTerr.lm_aux_asst = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_TALK") && !field.Key.ToUpper().Contains("LM_TALKBYB"))
                        fakeTerr.lm_talk = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_GEMS"))
                        fakeTerr.lm_gems = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_BIBLERE"))
                        fakeTerr.lm_biblereading = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_IC"))
                        fakeTerr.lm_ic = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_RV"))
                        fakeTerr.lm_rv = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_BS"))
                        fakeTerr.lm_bs = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_ASSISTA"))
                        fakeTerr.lm_assistant = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_TALKBYB"))
                        fakeTerr.lm_talkbybro = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_MAIN_ON"))
                        fakeTerr.lm_main_only = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_AUX_ONL"))
                        fakeTerr.lm_aux_only = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_PARTS"))
                        fakeTerr.lm_parts = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONDUCTOR"))
                        fakeTerr.conductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BSREADER"))
                        fakeTerr.bsreader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CART"))
                        fakeTerr.cart = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBOE"))
                        fakeTerr.cboe = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SECRETARY"))
                        fakeTerr.secretary = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SERVICEOVE"))
                        fakeTerr.serviceoverseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WTCONDUCTO"))
                        fakeTerr.wtconductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PTCOORDINA"))
                        fakeTerr.ptcoordinator = field.Value;
                    else if (field.Key.ToUpper().StartsWith("LM_OVERSEE"))
                        fakeTerr.lm_overseer = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMGCONTACT"))
                        fakeTerr.emgcontact1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("EMGCONTAC2"))
                        fakeTerr.emgcontact2 = field.Value;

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
                        fakeTerr.names_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEARMONTH"))
                        fakeTerr.yearmonth = field.Value;
                    else if (field.Key.ToUpper().StartsWith("HOURS"))
                        fakeTerr.hours = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RVS"))
                        fakeTerr.rvs = field.Value;
                    else if (field.Key.ToUpper().StartsWith("STUDIES"))
                        fakeTerr.studies = field.Value;
                    else if (field.Key.ToUpper().StartsWith("REMARKS"))
                        fakeTerr.remarks = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PAR"))
                        fakeTerr.par = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PLACEMENTS"))
                        fakeTerr.placements = field.Value;
                    else if (field.Key.ToUpper().StartsWith("VIDEOS"))
                        fakeTerr.videos = field.Value;
                    else if (field.Key.ToUpper().StartsWith("YEARMONTH"))
                        fakeTerr.yearmonth = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TMS"))
                        fakeTerr.tms = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK1"))
                        fakeTerr.week1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK2"))
                        fakeTerr.week2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK3"))
                        fakeTerr.week3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK4"))
                        fakeTerr.week4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("WEEK5"))
                        fakeTerr.week5 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("DATE") && !field.Key.ToUpper().Contains("DATE_OUT") && !field.Key.ToUpper().Contains("DATE_IN"))
                        fakeTerr.date = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPECIAL"))
                        fakeTerr.special = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SONG3"))
                        fakeTerr.song3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER1") && !field.Key.ToUpper().Contains("PRAYER1_EM") && !field.Key.ToUpper().Contains("PRAYER1_TE"))
                        fakeTerr.prayer1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("PRAYER2") && !field.Key.ToUpper().Contains("PRAYER2_EM") && !field.Key.ToUpper().Contains("PRAYER2_TE"))
                        fakeTerr.prayer2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TALK_ID"))
                        fakeTerr.talk_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("GEMS") && !field.Key.ToUpper().Contains("GEMS_EMAIL") && !field.Key.ToUpper().Contains("GEMS_TEXT"))
                        fakeTerr.gems = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NAME1_ID"))
                        fakeTerr.name1_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("NAME2_ID"))
                        fakeTerr.name2_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBS_CONDUC"))
                        fakeTerr.cbs_conductor = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CBS_READER"))
                        fakeTerr.cbs_reader = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR1"))
                        fakeTerr.counselor1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR2"))
                        fakeTerr.counselor2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BR1") && !field.Key.ToUpper().Contains("BR1_"))
                        fakeTerr.br1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BR2") && !field.Key.ToUpper().Contains("BR2_"))
                        fakeTerr.br2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC1") && !field.Key.ToUpper().Contains("IC1_"))
                        fakeTerr.ic1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC2") && !field.Key.ToUpper().Contains("IC2_"))
                        fakeTerr.ic2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC_ASST1") && !field.Key.ToUpper().Contains("IC_ASST1_"))
                        fakeTerr.ic_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("IC_ASST2") && !field.Key.ToUpper().Contains("IC_ASST2_"))
                        fakeTerr.ic_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV1") && !field.Key.ToUpper().Contains("RV1_"))
                        fakeTerr.rv1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV2") && !field.Key.ToUpper().Contains("RV2_"))
                        fakeTerr.rv2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV_ASST1") && !field.Key.ToUpper().Contains("RV_ASST1_"))
                        fakeTerr.rv_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("RV_ASST2") && !field.Key.ToUpper().Contains("RV_ASST2_"))
                        fakeTerr.rv_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS1") && !field.Key.ToUpper().Contains("BS1_"))
                        fakeTerr.bs1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS2") && !field.Key.ToUpper().Contains("BS2_"))
                        fakeTerr.bs2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS_ASST1") && !field.Key.ToUpper().Contains("BS_ASST1_"))
                        fakeTerr.bs_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("BS_ASST2") && !field.Key.ToUpper().Contains("BS_ASST2_"))
                        fakeTerr.bs_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO1") && !field.Key.ToUpper().Contains("FO1_"))
                        fakeTerr.fo1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO2") && !field.Key.ToUpper().Contains("FO2_"))
                        fakeTerr.fo2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO_ASST1") && !field.Key.ToUpper().Contains("FO_ASST1_"))
                        fakeTerr.fo_asst1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("FO_ASST2") && !field.Key.ToUpper().Contains("FO_ASST2_"))
                        fakeTerr.fo_asst2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("OUTLINE"))
                        fakeTerr.outline = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER") && !field.Key.ToUpper().Contains("SPEAKER_"))
                        fakeTerr.speaker = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR1"))
                        fakeTerr.counselor1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COUNSELOR2"))
                        fakeTerr.counselor2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("SPEAKER_ID"))
                        fakeTerr.speaker_id = field.Value;
                    else if (field.Key.ToUpper().StartsWith("TITLE"))
                        fakeTerr.title = field.Value;
                    else if (field.Key.ToUpper().StartsWith("CONFIRMED"))
                        fakeTerr.confirmed = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COVISIT"))
                        fakeTerr.covisit = field.Value;
                    else if (field.Key.ToUpper().StartsWith("COMMENTS"))
                        fakeTerr.comments = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT1"))
                        fakeTerr.attendant1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT2"))
                        fakeTerr.attendant2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT3"))
                        fakeTerr.attendant3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("ATTENDANT4"))
                        fakeTerr.attendant4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC1") && !field.Key.ToUpper().Contains("MIC1_"))
                        fakeTerr.mic1 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC2") && !field.Key.ToUpper().Contains("MIC2_"))
                        fakeTerr.mic2 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC3") && !field.Key.ToUpper().Contains("MIC3_"))
                        fakeTerr.mic3 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("MIC4") && !field.Key.ToUpper().Contains("MIC4_"))
                        fakeTerr.mic4 = field.Value;
                    else if (field.Key.ToUpper().StartsWith("APPROVED"))
                        fakeTerr.approved = field.Value;
                }
                // The record is added even when no heading matched and it has no members. This
                // keeps each output position equal to its input row's position.
                cleanedList.Add(fakeTerr);
            }

            // The list is always a new list, and it holds exactly as many entries as the input.
            return cleanedList;
        }
    }
}
