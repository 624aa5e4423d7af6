using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Keeps no state between calls besides the injected data object and the growing error text.
    /// Each public method opens the path it is given and builds fresh result lists.
    /// GetKHSPublicSpeakers and AddKHSSpeakerOutlines change the Member objects passed in, and
    /// GetKHSMembers writes role holder IDs onto the shared Congregation, so callers see side
    /// effects beyond the returned tuples.
    /// </summary>
    public class DataImporterKHSDetailed
    {
        /// <summary>
        /// Shared application data. It supplies the current Congregation, whose ID stamps every
        /// local member, and the NextID generators used for new members, emergency contacts and
        /// assignments. It also holds the member and meeting lists that the assignment readers
        /// search. The readers both read from this object and write to its Congregation.
        /// </summary>
        readonly JWSchedulerDataObject _jWSchedulerDataObject;

        /// <summary>
        /// Line feed and carriage return. Every reader checks whether the first line ends in CR and
        /// then splits the text on one of these two characters.
        /// </summary>
        const char LF = '\n';
        const char CR = '\r';

        /// <summary>
        /// Grows across calls. Each catch block appends a banner and the exception message, and
        /// nothing resets the field, so a second import on the same instance also returns the first
        /// import's errors.
        /// </summary>
        string errorLog = "";

        /// <summary>
        /// Only stores the reference. No file is read until one of the Get or Add methods is
        /// called.
        /// </summary>
        public DataImporterKHSDetailed(JWSchedulerDataObject jWSchedulerDataObject)
        {
            _jWSchedulerDataObject = jWSchedulerDataObject;
        }

        /// <summary>
        /// Reads a congregation list and splits it into the one local congregation (its ID, name
        /// and hall address) and a list of all other congregations with their talk coordinator
        /// contact details. IDs come back already shifted by 100000. The returned MyCongregationID
        /// is the value that GetKHSPublicSpeakers and GetKHSAssignments compare their own shifted
        /// congregation numbers against. If no row is marked local, the ID stays 0 and the name and
        /// address stay empty.
        /// </summary>
        public (string ErrorLog, int MyCongregationID, string MyCongregationName, string MyCongregationKHAddress, List<PublicSpeakerCongregation> PublicSpeakerCongregations) GetKHSCongregations(string fileName)
        {
            // CR is the record separator unless the check below finds that the first line has no
            // trailing CR.
            char EOL = CR;

            // The whole file is read at once. A missing or locked file throws here, outside the
            // per-row try blocks, so the exception reaches the caller and no partial result is
            // returned.
            string textIn = File.ReadAllText(fileName);

            // Splitting on LF isolates the first line together with any CR it carries. Example:
            // "ID;NAME\r\n1;A" gives "ID;NAME\r", so that file is treated as CR-separated.
            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                // A first line without a trailing CR means LF ends the records; for example,
                // "ID;NAME\n1;A" gives "ID;NAME". In a file that is split on CR, every later line
                // keeps a leading LF. The Trim calls and integer parsing below accept that leading
                // whitespace.
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    // In an LF-ended file, each CRLF pair is first collapsed to a lone CR. A CRLF
                    // that sits inside a field then no longer ends the record when the text is
                    // split on LF.
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            // Each element is one record, and the first element is the header row. A separator at
            // the very end of the file yields a last empty element, which parses to no ID and is
            // skipped.
            string[] lines = textIn.Split(EOL);

            // Every column index starts at 0. A header that is missing from the file therefore
            // maps that field to the first column.
            int idIndex = 0;
            int congregationNameIndex = 0;
            int localCongregationIndex = 0;
            int coordinatorIndex = 0;
            int ePhoneIndex = 0;
            int eCellPhoneIndex = 0;
            int eMailIndex = 0;
            int addressIndex = 0;

            // Split always returns at least one element, so the first element is always read as
            // the header row.
            if (lines[0] != null)
            {
                // Header cells are separated by ';', the same as data cells.
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    // A header cell may carry extra comma-separated details after its name, and
                    // only the text before the first comma is matched. Example: "EMAIL,C,40"
                    // yields "EMAIL", while a bare "EMAIL" is used as it is.
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    // Matching is exact and case-sensitive against the names as the file writes
                    // them, including shortened ones such as "CONGREGATI" and "COORDINATO".
                    // Unknown headers are ignored. If a name appears twice, the later column wins
                    // because the loop keeps overwriting the index.
                    if (headerText == "ID")
                        idIndex = i;
                    else if (headerText == "CONGREGATI")
                        congregationNameIndex = i;
                    else if (headerText == "LOCALCONGR")
                        localCongregationIndex = i;
                    else if (headerText == "COORDINATO")
                        coordinatorIndex = i;
                    else if (headerText == "EPHONE")
                        ePhoneIndex = i;
                    else if (headerText == "ECELLPHONE")
                        eCellPhoneIndex = i;
                    else if (headerText == "EMAIL")
                        eMailIndex = i;
                    else if (headerText == "ADDRESS")
                        addressIndex = i;
                }
            }

            // The non-local congregations are collected in file order. The local congregation's
            // fields start at 0 and empty strings, and each local row found overwrites them.
            List<PublicSpeakerCongregation> publicSpeakerCongregations = new List<PublicSpeakerCongregation>();
            int myCongregationID = 0;
            string myCongregationName = "";
            string myCongregationAddress = "";

            // The header row is not skipped. Its ID cell holds header text, which does not parse
            // as an integer, so that row drops out at the ID test.
            foreach (string line in lines)
            {
                // A row that throws is logged and the loop moves on. Rows already added stay in
                // the list.
                try
                {
                    // Fields are cut at every ';'. Quote characters are not treated specially
                    // here.
                    string[] lineArray = line.Split(';');

                    // These defaults are kept when a column lies past the end of a short row.
                    int congregationID = 0;
                    string congregationName = "";
                    bool isLocal = false;
                    string coordinatorName = "";
                    string ePhone = "";
                    string eCellPhone = "";
                    string eMail = "";
                    string address = "";

                    // Each read checks the row length first, so a short row keeps the defaults
                    // instead of throwing. A non-numeric ID leaves congregationID at 0.
                    if (idIndex < lineArray.Length)
                        int.TryParse(lineArray[idIndex], out congregationID);
                    if (congregationNameIndex < lineArray.Length)
                        congregationName = lineArray[congregationNameIndex].Trim();
                    if (localCongregationIndex < lineArray.Length)
                    {
                        // Only "1" or "TRUE" mark the local congregation. The comparison is
                        // case-sensitive, so "true" or "yes" count as not local.
                        if (lineArray[localCongregationIndex].Trim() == "1" || lineArray[localCongregationIndex].Trim() == "TRUE")
                            isLocal = true;
                    }
                    if (coordinatorIndex < lineArray.Length)
                        coordinatorName = lineArray[coordinatorIndex].Trim();
                    if (ePhoneIndex < lineArray.Length)
                        ePhone = lineArray[ePhoneIndex].Trim();
                    if (eCellPhoneIndex < lineArray.Length)
                        eCellPhone = lineArray[eCellPhoneIndex].Trim();
                    if (eMailIndex < lineArray.Length)
                        eMail = lineArray[eMailIndex].Trim();
                    if (addressIndex < lineArray.Length)
                        address = lineArray[addressIndex].Trim();

                    // The landline number is preferred. The mobile number is used only when the
                    // landline is empty or whitespace; for example, EPHONE "" with ECELLPHONE
                    // "0100 200" gives "0100 200".
                    string phoneNum = ePhone;

                    if (string.IsNullOrWhiteSpace(phoneNum))
                        phoneNum = eCellPhone;

                    // A row needs both a non-zero numeric ID and a non-blank name. The header row
                    // and blank trailing lines stop here.
                    if (congregationID != 0 && !string.IsNullOrWhiteSpace(congregationName))
                    {
                        // The file ID is shifted into the range the other readers use: 57 becomes
                        // 100057. GetKHSPublicSpeakers and GetKHSAssignments produce the same
                        // value when they shift congregation number 57.
                        congregationID += 100000;

                        // More than one local row can exist. Each one overwrites the previous, so
                        // the last local row in the file is the one returned. The local
                        // congregation is never added to the list.
                        if (isLocal)
                        {
                            myCongregationID = congregationID;
                            myCongregationName = congregationName.Trim();
                            myCongregationAddress = address;
                        }
                        else
                        {
                            // ID holds the shifted number as text, for example "100057". The phone
                            // chosen above, landline or mobile fallback, becomes PTCPhone.
                            publicSpeakerCongregations.Add(new PublicSpeakerCongregation
                            {
                                ID = congregationID.ToString(),
                                Name = congregationName.Trim(),
                                PTCName = coordinatorName.Trim(),
                                PTCPhone = phoneNum.Trim(),
                                PTCEmail = eMail.Trim(),
                                KingdomHallAddress = address
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Appends to the shared errorLog field and goes on with the next row.
                    errorLog += "*** Get Congregations Error ***" + Environment.NewLine + ex.Message;
                }
            }

            // errorLog is returned as it stands, so it may also hold text from earlier calls on
            // this instance.
            return (errorLog, myCongregationID, myCongregationName, myCongregationAddress, publicSpeakerCongregations);
        }

        /// <summary>
        /// Reads a speaker list and sorts each speaker by congregation. Speakers whose shifted
        /// congregation number equals myCongregationID are merged into the members list passed in,
        /// and all others become new Member objects in the returned PublicSpeakers list.
        /// myCongregationID must already be shifted, as GetKHSCongregations returns it. The members
        /// list is changed in place and also returned.
        /// </summary>
        public (string ErrorLog, List<Member> PublicSpeakers, List<Member> Members) GetKHSPublicSpeakers(string fileName, int myCongregationID, List<Member> members)
        {
            // Record separator detection works as in GetKHSCongregations: CR unless the first line
            // lacks a trailing CR.
            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    // CRLF pairs become lone CRs before an LF split, so they do not break a record
                    // in two.
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            // Columns not named in the header fall back to position 0.
            int speakerIDIndex = 0;
            int firstNameIndex = 0;
            int lastNameIndex = 0;
            int ePhoneIndex = 0;
            int eCellPhoneIndex = 0;
            int eMailIndex = 0;
            int elderIndex = 0;
            int congregationIndex = 0;

            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    // Only the part before the first comma of each header cell is compared, as in
                    // the other readers.
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    if (headerText == "SPEAKER_ID")
                        speakerIDIndex = i;
                    else if (headerText == "FIRSTNAME")
                        firstNameIndex = i;
                    else if (headerText == "LASTNAME")
                        lastNameIndex = i;
                    else if (headerText == "EPHONE")
                        ePhoneIndex = i;
                    else if (headerText == "ECELLPHONE")
                        eCellPhoneIndex = i;
                    else if (headerText == "EMAIL")
                        eMailIndex = i;
                    else if (headerText == "ELDER")
                        elderIndex = i;
                    else if (headerText == "CONGREGATI")
                        congregationIndex = i;
                }
            }

            // Only speakers from other congregations are collected here. Local speakers are merged
            // into members instead.
            List<Member> publicSpeakers = new List<Member>();

            // The header row is visited too. Its SPEAKER_ID and CONGREGATI cells are text, so both
            // numbers stay 0 and the row is skipped.
            foreach (string line in lines)
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    int speakerID = 0;
                    string firstName = "";
                    string lastName = "";
                    string ePhone = "";
                    string eCellPhone = "";
                    string eMail = "";
                    bool elder = false;
                    int congregationID = 0;

                    if (speakerIDIndex < lineArray.Length)
                        int.TryParse(lineArray[speakerIDIndex], out speakerID);
                    if (firstNameIndex < lineArray.Length)
                        firstName = lineArray[firstNameIndex].Trim();
                    if (lastNameIndex < lineArray.Length)
                        lastName = lineArray[lastNameIndex].Trim();
                    if (ePhoneIndex < lineArray.Length)
                        ePhone = lineArray[ePhoneIndex].Trim();
                    if (eCellPhoneIndex < lineArray.Length)
                        eCellPhone = lineArray[eCellPhoneIndex].Trim();
                    if (eMailIndex < lineArray.Length)
                        eMail = lineArray[eMailIndex].Trim();
                    if (elderIndex < lineArray.Length)
                    {
                        // ELDER must be "1" or "TRUE". Anything else, including blank, makes the
                        // speaker a ministerial servant below.
                        if (lineArray[elderIndex].Trim() == "1" || lineArray[elderIndex].Trim() == "TRUE")
                            elder = true;
                    }
                    // This column holds the congregation's number, not its name. A non-numeric
                    // cell leaves 0 and drops the row.
                    if (congregationIndex < lineArray.Length)
                        int.TryParse(lineArray[congregationIndex], out congregationID);

                    // Both numbers must be non-zero before the shift. After the shift they can
                    // never be 0.
                    if (speakerID != 0 && congregationID != 0)
                    {
                        // Both IDs are shifted by 100000 so they match the IDs made by
                        // GetKHSCongregations and looked up by AddKHSSpeakerOutlines. Speaker 12
                        // of congregation 57 becomes speaker 100012 in congregation 100057.
                        speakerID += 100000;
                        congregationID += 100000;

                        // Local speakers are recognised only if myCongregationID was shifted the
                        // same way. Passing an unshifted number sends every speaker to the remote
                        // list.
                        if (congregationID == myCongregationID)
                        {
                            // A local member is matched by the current Congregation.ID plus first
                            // and last name. The stored names are trimmed here, and the file names
                            // were trimmed when read. The comparison is exact and case-sensitive,
                            // and the first match is taken when several members share a name.
                            Member dbMember = members.FirstOrDefault(x => x.CongregationID == _jWSchedulerDataObject.Congregation.ID && x.FirstName.Trim() == firstName && x.LastName.Trim() == lastName);
                            if (dbMember != null)
                            {
                                // An existing member keeps all its other fields. Only the speaker
                                // link and the away-talks flag are set, which lets
                                // AddKHSSpeakerOutlines and GetKHSAssignments find this member
                                // later by SpeakerID.
                                dbMember.SpeakerID = speakerID;
                                dbMember.UseForPublicTalksAway = true;
                            }
                            else
                            {
                                // With no name match, a new member is created with a fresh
                                // MemberID from MembersNextID and added to the list passed in.
                                // Gender is set to male, and the privilege is elder or ministerial
                                // servant according to the ELDER column.
                                members.Add(new Member
                                {
                                    CongregationID = _jWSchedulerDataObject.Congregation.ID,
                                    MemberID = _jWSchedulerDataObject.MembersNextID(),
                                    SpeakerID = speakerID,
                                    FirstName = firstName.Trim(),
                                    LastName = lastName.Trim(),
                                    PhoneHome = ePhone.Trim(),
                                    PhoneCell = eCellPhone.Trim(),
                                    Email = eMail.Trim(),
                                    Privilege = elder ? Privilege.E : Privilege.MS,
                                    Gender = Gender.Male,
                                    UseForPublicTalksAway = true
                                });
                            }
                        }
                        else
                        {
                            // Remote speakers use the shifted speaker number as their MemberID,
                            // for example 100012; AddKHSSpeakerOutlines searches for exactly that
                            // value. CongregationID holds the shifted congregation number as text.
                            // No Gender is set here.
                            publicSpeakers.Add(new Member
                            {
                                MemberID = speakerID,
                                CongregationID = congregationID.ToString(),
                                FirstName = firstName.Trim(),
                                LastName = lastName.Trim(),
                                PhoneHome = ePhone.Trim(),
                                PhoneCell = eCellPhone.Trim(),
                                Email = eMail.Trim(),
                                Privilege = elder ? Privilege.E : Privilege.MS,
                                UseForPublicTalksAway = true
                            });
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text under its own banner; the loop continues.
                    errorLog += "*** Get Neighbor Members Error ***" + Environment.NewLine + ex.Message;
                }
            }

            // members is the same list object the caller passed in, now possibly longer and with
            // some entries updated.
            return (errorLog, publicSpeakers, members);
        }

        /// <summary>
        /// Builds a new Member for every row with a non-zero ID, each stamped with the current
        /// Congregation.ID, plus up to two EmergencyContact records per member. Alongside the
        /// returned lists, it writes the member IDs of role holders from the CBOE, SECRETARY,
        /// SERVICEOVE, WTCONDUCTO, PTCOORDINA and LM_OVERSEE columns onto
        /// _jWSchedulerDataObject.Congregation. Members marked as moved are left out of those
        /// roles.
        /// </summary>
        public (string ErrorLog, List<Member> Members, List<EmergencyContact> EmergencyContacts) GetKHSMembers(string fileName)
        {
            List<Member> members = new List<Member>();
            List<EmergencyContact> emergencyContacts = new List<EmergencyContact>();

            // Every index stays 0 when its header is missing. Unlike the other readers, most reads
            // below also require a non-zero index, so a missing column is skipped rather than read
            // from the first column. The same test also ignores a field whose real position is
            // column 0. First name has no such test and is read from column 0 when no FIRSTNAME
            // header exists.
            int memberIDIndex = 0;
            int lastNameIndex = 0;
            int firstNameIndex = 0;
            int addressIndex = 0;
            int ePhoneIndex = 0;
            int eCellPhoneIndex = 0;
            int eWorkPhoneIndex = 0;
            int eMailIndex = 0;
            int chairmanIndex = 0;
            int readerIndex = 0;
            int outgoingIndex = 0;
            int elderIndex = 0;
            int servantIndex = 0;
            int baptizedIndex = 0;
            int childIndex = 0;
            int ubpIndex = 0;
            int pioneerIndex = 0;
            int pioneerNoIndex = 0;
            int pioneerDtIndex = 0;
            int prayerIndex = 0;
            int hostIndex = 0;
            int baptizedOnIndex = 0;
            int emgContactIndex = 0;
            int emgContact2Index = 0;
            int notesIndex = 0;
            int speakerIndex = 0;
            int fsGroupIDIndex = 0;
            // fsOversee and assistant hold column positions like the Index variables around them.
            int fsOversee = 0;
            int assistant = 0;
            int conductorIndex = 0;
            int bsReaderIndex = 0;
            int genderIndex = 0;
            int attendantIndex = 0;
            int soundIndex = 0;
            int micsIndex = 0;
            int stageIndex = 0;
            int dobIndex = 0;
            int anointedIndex = 0;
            int moveDateIndex = 0;
            int cboeIndex = 0;
            int secretaryIndex = 0;
            int serviceOverseerIndex = 0;
            int wtConductorIndex = 0;
            int ptCoordinatorIndex = 0;
            int infirmedIndex = 0;
            int sPioneerIndex = 0;
            int missionaryIndex = 0;
            int lmOverseerIndex = 0;
            int lmAuxOverseerIndex = 0;
            int lmChairmanIndex = 0;
            int lmTalkIndex = 0;
            int lmGemsIndex = 0;
            int lmBibleReadingIndex = 0;
            int lmIndependentCounselorIndex = 0;
            int lmReturnVisitIndex = 0;
            int lmBibleStudyIndex = 0;
            int lmAssistantIndex = 0;
            int lmMainHallOnlyIndex = 0;
            int lmAuxHallOnlyIndex = 0;
            int lmPartsIndex = 0;
            int cartIndex = 0;
            int kingdomHallKeyIndex = 0;
            int kingKeyCodeIndex = 0;

            // The record separator is chosen the same way as in the other readers.
            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            // The header row is mapped to positions before any member row is parsed.
            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    // Header names must appear exactly as written here, including short forms such
                    // as "LM_AUX_ASS", "SERVICEOVE" and "PTCOORDINA". "LM_AUX_ASS" feeds the
                    // auxiliary counselor flag below.
                    if (headerText == "ID")
                        memberIDIndex = i;
                    else if (headerText == "LASTNAME")
                        lastNameIndex = i;
                    else if (headerText == "FIRSTNAME")
                        firstNameIndex = i;
                    else if (headerText == "ADDRESS")
                        addressIndex = i;
                    else if (headerText == "EPHONE")
                        ePhoneIndex = i;
                    else if (headerText == "ECELLPHONE")
                        eCellPhoneIndex = i;
                    else if (headerText == "EWORKPHONE")
                        eWorkPhoneIndex = i;
                    else if (headerText == "EMAIL")
                        eMailIndex = i;
                    else if (headerText == "CHAIRMAN")
                        chairmanIndex = i;
                    else if (headerText == "READER")
                        readerIndex = i;
                    else if (headerText == "OUTGOING")
                        outgoingIndex = i;
                    else if (headerText == "ELDER")
                        elderIndex = i;
                    else if (headerText == "SERVANT")
                        servantIndex = i;
                    else if (headerText == "BAPTIZED")
                        baptizedIndex = i;
                    else if (headerText == "CHILD")
                        childIndex = i;
                    else if (headerText == "UBP")
                        ubpIndex = i;
                    else if (headerText == "PIONEER")
                        pioneerIndex = i;
                    else if (headerText == "PIONEERNO")
                        pioneerNoIndex = i;
                    else if (headerText == "PIONEERDT")
                        pioneerDtIndex = i;
                    else if (headerText == "PRAYER")
                        prayerIndex = i;
                    else if (headerText == "HOST")
                        hostIndex = i;
                    else if (headerText == "BAPTIZEDON")
                        baptizedOnIndex = i;
                    else if (headerText == "EMGCONTACT")
                        emgContactIndex = i;
                    else if (headerText == "EMGCONTAC2")
                        emgContact2Index = i;
                    else if (headerText == "NOTES")
                        notesIndex = i;
                    else if (headerText == "SPEAKER")
                        speakerIndex = i;
                    else if (headerText == "FSGROUP_ID")
                        fsGroupIDIndex = i;
                    else if (headerText == "FS_OVERSEE")
                        fsOversee = i;
                    else if (headerText == "ASSISTANT")
                        assistant = i;
                    else if (headerText == "CONDUCTOR")
                        conductorIndex = i;
                    else if (headerText == "BSREADER")
                        bsReaderIndex = i;
                    else if (headerText == "GENDER")
                        genderIndex = i;
                    else if (headerText == "ATTENDANT")
                        attendantIndex = i;
                    else if (headerText == "SOUND")
                        soundIndex = i;
                    else if (headerText == "MICS")
                        micsIndex = i;
                    else if (headerText == "STAGE")
                        stageIndex = i;
                    else if (headerText == "DOB")
                        dobIndex = i;
                    else if (headerText == "ANOINTED")
                        anointedIndex = i;
                    else if (headerText == "MOVE_DATE")
                        moveDateIndex = i;
                    else if (headerText == "CBOE")
                        cboeIndex = i;
                    else if (headerText == "SECRETARY")
                        secretaryIndex = i;
                    else if (headerText == "SERVICEOVE")
                        serviceOverseerIndex = i;
                    else if (headerText == "WTCONDUCTO")
                        wtConductorIndex = i;
                    else if (headerText == "PTCOORDINA")
                        ptCoordinatorIndex = i;
                    else if (headerText == "INFIRMED")
                        infirmedIndex = i;

                    else if (headerText == "S_PIONEER")
                        sPioneerIndex = i;
                    else if (headerText == "MISSIONARY")
                        missionaryIndex = i;
                    else if (headerText == "LM_OVERSEE")
                        lmOverseerIndex = i;
                    else if (headerText == "LM_AUX_ASS")
                        lmAuxOverseerIndex = i;
                    else if (headerText == "LM_CHAIRMA")
                        lmChairmanIndex = i;
                    else if (headerText == "LM_TALK")
                        lmTalkIndex = i;
                    else if (headerText == "LM_GEMS")
                        lmGemsIndex = i;
                    else if (headerText == "LM_BIBLERE")
                        lmBibleReadingIndex = i;
                    else if (headerText == "LM_IC")
                        lmIndependentCounselorIndex = i;
                    else if (headerText == "LM_RV")
                        lmReturnVisitIndex = i;
                    else if (headerText == "LM_BS")
                        lmBibleStudyIndex = i;
                    else if (headerText == "LM_ASSISTA")
                        lmAssistantIndex = i;
                    else if (headerText == "LM_MAIN_ON")
                        lmMainHallOnlyIndex = i;
                    else if (headerText == "LM_AUX_ONL")
                        lmAuxHallOnlyIndex = i;
                    else if (headerText == "LM_PARTS")
                        lmPartsIndex = i;
                    else if (headerText == "CART")
                        cartIndex = i;
                    else if (headerText == "KEYS")
                        kingdomHallKeyIndex = i;
                    else if (headerText == "KEYCODES")
                        kingKeyCodeIndex = i;
                }
            }

            // The header row is visited as well. Its ID cell does not parse as an integer, so that
            // row is skipped.
            foreach (string line in lines)
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    int kHID = 0;

                    // The ID cell is trimmed before parsing. A non-numeric or zero ID skips the
                    // row entirely, so it yields no emergency contacts and no role IDs either.
                    if (memberIDIndex < lineArray.Length)
                        int.TryParse(lineArray[memberIDIndex].Trim(), out kHID);

                    if (kHID != 0)
                    {
                        // MemberID uses the same shift as the other readers: row ID 42 becomes
                        // 100042, the value the assignment readers produce from 42. CongregationID
                        // ties the member to the current congregation.
                        Member newMember = new Member
                        {
                            CongregationID = _jWSchedulerDataObject.Congregation.ID,
                            MemberID = kHID + 100000
                        };

                        // There is no non-zero index test here, so without a FIRSTNAME header the
                        // first column's text becomes the first name.
                        if (firstNameIndex < lineArray.Length)
                            newMember.FirstName = lineArray[firstNameIndex].Trim();
                        if (lastNameIndex != 0 && lastNameIndex < lineArray.Length)
                            newMember.LastName = lineArray[lastNameIndex].Trim();
                        // Double quotes are removed everywhere in the address, not only at its
                        // ends.
                        if (addressIndex != 0 && addressIndex < lineArray.Length)
                            newMember.Address = lineArray[addressIndex].Replace("\"", "").Trim();
                        if (ePhoneIndex != 0 && ePhoneIndex < lineArray.Length)
                            newMember.PhoneHome = lineArray[ePhoneIndex].Trim();
                        if (eCellPhoneIndex != 0 && eCellPhoneIndex < lineArray.Length)
                            newMember.PhoneCell = lineArray[eCellPhoneIndex].Trim();
                        if (eWorkPhoneIndex != 0 && eWorkPhoneIndex < lineArray.Length)
                            newMember.PhoneWork = lineArray[eWorkPhoneIndex].Trim();
                        if (eMailIndex != 0 && eMailIndex < lineArray.Length)
                            newMember.Email = lineArray[eMailIndex].Trim();
                        // Only "1" means male. Any other value, including blank, sets female.
                        // Without a GENDER column the property keeps the Member default.
                        if (genderIndex != 0 && genderIndex < lineArray.Length)
                            newMember.Gender = lineArray[genderIndex].Trim() == "1" ? Gender.Male : Gender.Female;

                        // hasPrivilege records whether BAPTIZED or UBP was true. The four columns
                        // below run in order, and each later true flag overwrites the earlier
                        // privilege: baptized gives PUB, then elder gives E, servant gives MS and
                        // UBP is applied last.
                        bool hasPrivilege = false;

                        if (baptizedIndex != 0 && baptizedIndex < lineArray.Length)
                        {
                            if (lineArray[baptizedIndex].Trim() == "TRUE" || lineArray[baptizedIndex].Trim() == "1")
                            {
                                hasPrivilege = true;
                                newMember.Privilege = Privilege.PUB;
                            }
                        }
                        // Elder and servant flags do not set hasPrivilege. Example: ELDER "1" with
                        // BAPTIZED "0" and UBP "0" sets E here, and the check further down then
                        // resets it to No.
                        if (elderIndex != 0 && elderIndex < lineArray.Length)
                        {
                            if (lineArray[elderIndex].Trim() == "TRUE" || lineArray[elderIndex].Trim() == "1")
                            {
                                newMember.Privilege = Privilege.E;
                            }
                        }
                        // A row with both ELDER and SERVANT true ends as MS, because this check
                        // runs after the elder one.
                        if (servantIndex != 0 && servantIndex < lineArray.Length)
                        {
                            if (lineArray[servantIndex].Trim() == "TRUE" || lineArray[servantIndex].Trim() == "1")
                            {
                                newMember.Privilege = Privilege.MS;
                            }
                        }
                        // UBP is applied last and replaces any earlier privilege, including E and
                        // MS.
                        if (ubpIndex != 0 && ubpIndex < lineArray.Length)
                        {
                            if (lineArray[ubpIndex].Trim() == "TRUE" || lineArray[ubpIndex].Trim() == "1")
                            {
                                newMember.Privilege = Privilege.UBP;
                                hasPrivilege = true;
                            }
                        }
                        // When neither baptized nor UBP was true, the privilege is set to No
                        // whatever the elder or servant columns said.
                        if (!hasPrivilege)
                        {
                            newMember.Privilege = Privilege.No;
                        }
                        if (childIndex != 0 && childIndex < lineArray.Length)
                        {
                            if (lineArray[childIndex].Trim() == "TRUE" || lineArray[childIndex].Trim() == "1")
                            {
                                newMember.Child = true;
                            }
                        }
                        // The pioneer columns are applied in order, and a later true flag
                        // overwrites an earlier one. S_PIONEER and MISSIONARY both set
                        // SpecialPioneer and so override a regular pioneer flag.
                        if (pioneerIndex != 0 && pioneerIndex < lineArray.Length)
                        {
                            if (lineArray[pioneerIndex].Trim() == "TRUE" || lineArray[pioneerIndex].Trim() == "1")
                            {
                                newMember.PioneerStatus = PioneerStatusTypes.RegularPioneer;
                            }
                        }
                        if (sPioneerIndex != 0 && sPioneerIndex < lineArray.Length)
                        {
                            if (lineArray[sPioneerIndex].Trim() == "TRUE" || lineArray[sPioneerIndex].Trim() == "1")
                            {
                                newMember.PioneerStatus = PioneerStatusTypes.SpecialPioneer;
                            }
                        }
                        if (missionaryIndex != 0 && missionaryIndex < lineArray.Length)
                        {
                            if (lineArray[missionaryIndex].Trim() == "TRUE" || lineArray[missionaryIndex].Trim() == "1")
                            {
                                newMember.PioneerStatus = PioneerStatusTypes.SpecialPioneer;
                            }
                        }
                        // This value is copied untrimmed, unlike the other text fields.
                        if (pioneerNoIndex != 0 && pioneerNoIndex < lineArray.Length)
                        {
                            newMember.RPNumber = lineArray[pioneerNoIndex];
                        }
                        // DateTime.TryParse uses the current culture and gives MinValue on
                        // failure. The MinValue test leaves DateOfRP unset for blank or unreadable
                        // dates.
                        if (pioneerDtIndex != 0 && pioneerDtIndex < lineArray.Length)
                        {
                            DateTime.TryParse(lineArray[pioneerDtIndex], out DateTime dateTime);

                            if (dateTime != DateTime.MinValue)
                            {
                                newMember.DateOfRP = dateTime;
                            }
                        }
                        // The group number is shifted by 10000, the same offset
                        // GetKHSFieldServiceGroups adds, so group 3 becomes 10003 on both sides. A
                        // zero or non-numeric cell leaves the member without a group.
                        if (fsGroupIDIndex != 0 && fsGroupIDIndex < lineArray.Length)
                        {
                            _ = int.TryParse(lineArray[fsGroupIDIndex], out int fsGroupID);

                            if (fsGroupID != 0)
                            {
                                newMember.FieldServiceGroupID = fsGroupID + 10000;
                            }
                        }
                        if (notesIndex != 0 && notesIndex < lineArray.Length)
                        {
                            newMember.Notes = lineArray[notesIndex].Trim();
                        }
                        // A readable baptism date is stored and also turns the privilege into PUB,
                        // unless it is No, MS or E. Example: a UBP row with a baptism date ends as
                        // PUB, and a row already set to No stays No.
                        if (baptizedOnIndex != 0 && baptizedOnIndex < lineArray.Length)
                        {
                            DateTime.TryParse(lineArray[baptizedOnIndex], out DateTime dateTime);

                            if (dateTime != DateTime.MinValue)
                            {
                                newMember.DateOfBaptism = dateTime;
                                if (newMember.Privilege != Privilege.No && newMember.Privilege != Privilege.MS && newMember.Privilege != Privilege.E)
                                {
                                    newMember.Privilege = Privilege.PUB;
                                }
                            }
                        }
                        // The birth date uses the same culture-dependent parse and MinValue rule
                        // as the other dates.
                        if (dobIndex != 0 && dobIndex < lineArray.Length)
                        {
                            DateTime.TryParse(lineArray[dobIndex], out DateTime dateTime);

                            if (dateTime != DateTime.MinValue)
                            {
                                newMember.DOB = dateTime;
                            }
                        }
                        // A non-blank EMGCONTACT value becomes emergency contact number 1 for this
                        // member. Its ID comes from EmergencyContactsNextID, which is called only
                        // when a contact is actually created.
                        if (emgContactIndex != 0 && emgContactIndex < lineArray.Length)
                        {
                            string emergencyInfo = lineArray[emgContactIndex].Trim();

                            if (!string.IsNullOrWhiteSpace(emergencyInfo))
                            {
                                EmergencyContact emergencyContact = new EmergencyContact
                                {
                                    ID = _jWSchedulerDataObject.EmergencyContactsNextID(),
                                    MemberID = newMember.MemberID,
                                    Order = 1
                                };

                                // Surrounding double quotes are trimmed, then the text is cut once
                                // at the first LF or CR. "\"Name\nStreet 1\"" gives the name
                                // "Name" and the address "Street 1". A single-line value sets only
                                // the name.
                                string[] infoSplit = emergencyInfo.Trim('\"').Split(new char[] { LF, CR }, 2);

                                emergencyContact.Name = infoSplit.FirstOrDefault();

                                if (infoSplit.Count() > 1)
                                {
                                    emergencyContact.Address = infoSplit.LastOrDefault();
                                }

                                // Contacts go into their own list. MemberID links each one to the
                                // shifted member ID.
                                emergencyContacts.Add(emergencyContact);
                            }
                        }
                        // The second emergency contact is parsed the same way and stored with
                        // Order 2.
                        if (emgContact2Index != 0 && emgContact2Index < lineArray.Length)
                        {
                            string emergencyInfo = lineArray[emgContact2Index].Trim();

                            if (!string.IsNullOrWhiteSpace(emergencyInfo))
                            {
                                EmergencyContact emergencyContact = new EmergencyContact
                                {
                                    ID = _jWSchedulerDataObject.EmergencyContactsNextID(),
                                    MemberID = newMember.MemberID,
                                    Order = 2
                                };

                                string[] infoSplit = emergencyInfo.Trim('\"').Split(new char[] { LF, CR }, 2);

                                emergencyContact.Name = infoSplit.FirstOrDefault();

                                if (infoSplit.Count() > 1)
                                {
                                    emergencyContact.Address = infoSplit.LastOrDefault();
                                }

                                emergencyContacts.Add(emergencyContact);
                            }
                        }
                        // Each of these flags becomes true for "TRUE" or "1" and false otherwise.
                        // Unlike the privilege columns, a present column always writes its flag,
                        // even when the result is false.
                        if (anointedIndex != 0 && anointedIndex < lineArray.Length)
                        {
                            newMember.Anointed = lineArray[anointedIndex].Trim() == "TRUE" || lineArray[anointedIndex].Trim() == "1";
                        }
                        if (infirmedIndex != 0 && infirmedIndex < lineArray.Length)
                        {
                            newMember.ElderlyInfirm = lineArray[infirmedIndex].Trim() == "TRUE" || lineArray[infirmedIndex].Trim() == "1";
                        }
                        if (prayerIndex != 0 && prayerIndex < lineArray.Length)
                        {
                            newMember.UseForPrayers = lineArray[prayerIndex].Trim() == "TRUE" || lineArray[prayerIndex].Trim() == "1";
                        }
                        if (attendantIndex != 0 && attendantIndex < lineArray.Length)
                        {
                            newMember.UseForAttendant = lineArray[attendantIndex].Trim() == "TRUE" || lineArray[attendantIndex].Trim() == "1";
                        }
                        if (soundIndex != 0 && soundIndex < lineArray.Length)
                        {
                            // The SOUND column is stored in UseForCustomDuty1, and STAGE is stored
                            // in UseForCustomDuty3 below.
                            newMember.UseForCustomDuty1 = lineArray[soundIndex].Trim() == "TRUE" || lineArray[soundIndex].Trim() == "1";
                        }
                        if (micsIndex != 0 && micsIndex < lineArray.Length)
                        {
                            newMember.UseForMicrophone = lineArray[micsIndex].Trim() == "TRUE" || lineArray[micsIndex].Trim() == "1";
                        }
                        if (stageIndex != 0 && stageIndex < lineArray.Length)
                        {
                            newMember.UseForCustomDuty3 = lineArray[stageIndex].Trim() == "TRUE" || lineArray[stageIndex].Trim() == "1";
                        }
                        if (speakerIndex != 0 && speakerIndex < lineArray.Length)
                        {
                            newMember.UseForPublicTalksLocal = lineArray[speakerIndex].Trim() == "TRUE" || lineArray[speakerIndex].Trim() == "1";
                        }
                        if (outgoingIndex != 0 && outgoingIndex < lineArray.Length)
                        {
                            newMember.UseForPublicTalksAway = lineArray[outgoingIndex].Trim() == "TRUE" || lineArray[outgoingIndex].Trim() == "1";
                        }
                        if (chairmanIndex != 0 && chairmanIndex < lineArray.Length)
                        {
                            newMember.UseForWeekendChairman = lineArray[chairmanIndex].Trim() == "TRUE" || lineArray[chairmanIndex].Trim() == "1";
                        }
                        if (readerIndex != 0 && readerIndex < lineArray.Length)
                        {
                            newMember.UseForWatchtowerReader = lineArray[readerIndex].Trim() == "TRUE" || lineArray[readerIndex].Trim() == "1";
                        }
                        if (hostIndex != 0 && hostIndex < lineArray.Length)
                        {
                            newMember.UseForHospitality = lineArray[hostIndex].Trim() == "TRUE" || lineArray[hostIndex].Trim() == "1";
                        }
                        if (lmChairmanIndex != 0 && lmChairmanIndex < lineArray.Length)
                        {
                            newMember.UseForChairman = lineArray[lmChairmanIndex].Trim() == "TRUE" || lineArray[lmChairmanIndex].Trim() == "1";
                        }
                        if (lmTalkIndex != 0 && lmTalkIndex < lineArray.Length)
                        {
                            newMember.UseForTreasuresTalk = lineArray[lmTalkIndex].Trim() == "TRUE" || lineArray[lmTalkIndex].Trim() == "1";
                        }
                        if (lmGemsIndex != 0 && lmGemsIndex < lineArray.Length)
                        {
                            newMember.UseForTreasuresGems = lineArray[lmGemsIndex].Trim() == "TRUE" || lineArray[lmGemsIndex].Trim() == "1";
                        }
                        if (lmBibleReadingIndex != 0 && lmBibleReadingIndex < lineArray.Length)
                        {
                            newMember.UseForTreasuresBR = lineArray[lmBibleReadingIndex].Trim() == "TRUE" || lineArray[lmBibleReadingIndex].Trim() == "1";
                        }
                        if (lmIndependentCounselorIndex != 0 && lmIndependentCounselorIndex < lineArray.Length)
                        {
                            newMember.UseForApplyIC = lineArray[lmIndependentCounselorIndex].Trim() == "TRUE" || lineArray[lmIndependentCounselorIndex].Trim() == "1";
                        }
                        if (lmReturnVisitIndex != 0 && lmReturnVisitIndex < lineArray.Length)
                        {
                            newMember.UseForApplyRV = lineArray[lmReturnVisitIndex].Trim() == "TRUE" || lineArray[lmReturnVisitIndex].Trim() == "1";
                        }
                        if (lmBibleStudyIndex != 0 && lmBibleStudyIndex < lineArray.Length)
                        {
                            newMember.UseForApplyBS = lineArray[lmBibleStudyIndex].Trim() == "TRUE" || lineArray[lmBibleStudyIndex].Trim() == "1";
                        }
                        if (lmAssistantIndex != 0 && lmAssistantIndex < lineArray.Length)
                        {
                            newMember.UseForApplyAssistant = lineArray[lmAssistantIndex].Trim() == "TRUE" || lineArray[lmAssistantIndex].Trim() == "1";
                        }
                        if (lmAuxOverseerIndex != 0 && lmAuxOverseerIndex < lineArray.Length)
                        {
                            // LM_AUX_ASS feeds UseForAuxiliaryCounselor.
                            newMember.UseForAuxiliaryCounselor = lineArray[lmAuxOverseerIndex].Trim() == "TRUE" || lineArray[lmAuxOverseerIndex].Trim() == "1";
                        }
                        if (lmPartsIndex != 0 && lmPartsIndex < lineArray.Length)
                        {
                            newMember.UseForLivingParts = lineArray[lmPartsIndex].Trim() == "TRUE" || lineArray[lmPartsIndex].Trim() == "1";
                        }
                        if (conductorIndex != 0 && conductorIndex < lineArray.Length)
                        {
                            newMember.UseForCBS = lineArray[conductorIndex].Trim() == "TRUE" || lineArray[conductorIndex].Trim() == "1";
                        }
                        if (bsReaderIndex != 0 && bsReaderIndex < lineArray.Length)
                        {
                            newMember.UseForCBSReader = lineArray[bsReaderIndex].Trim() == "TRUE" || lineArray[bsReaderIndex].Trim() == "1";
                        }
                        // This is derived only after all the student part flags are read. Any one
                        // of the reading, IC, RV, BS or assistant flags marks the member a CLM
                        // student. Placed above those reads, the test would always see false.
                        if (newMember.UseForTreasuresBR || newMember.UseForApplyIC || newMember.UseForApplyRV || newMember.UseForApplyBS || newMember.UseForApplyAssistant)
                        {
                            newMember.CLMStudent = true;
                        }
                        if (cartIndex != 0 && cartIndex < lineArray.Length)
                        {
                            newMember.UseForPublicWitnessing = lineArray[cartIndex].Trim() == "TRUE" || lineArray[cartIndex].Trim() == "1";
                        }
                        // KEYS sets a yes/no flag, and KEYCODES, read next, sets the key number
                        // text.
                        if (kingdomHallKeyIndex != 0 && kingdomHallKeyIndex < lineArray.Length)
                        {
                            newMember.KingdomHallKey = lineArray[kingdomHallKeyIndex].Trim() == "TRUE" || lineArray[kingdomHallKeyIndex].Trim() == "1";
                        }
                        if (kingKeyCodeIndex != 0 && kingKeyCodeIndex < lineArray.Length)
                        {
                            newMember.KHKeyNumber = lineArray[kingKeyCodeIndex].Trim();
                        }
                        // Main-hall-only is tested first. The aux-only column is read only when
                        // main-only is not true, so a row with both flags ends as MainOnly.
                        if (lmMainHallOnlyIndex != 0 && lmMainHallOnlyIndex < lineArray.Length && (lineArray[lmMainHallOnlyIndex].Trim() == "TRUE" || lineArray[lmMainHallOnlyIndex].Trim() == "1"))
                        {
                            newMember.AllowedHall = HallTypes.MainOnly;
                        }
                        else if (lmAuxHallOnlyIndex != 0 && lmAuxHallOnlyIndex < lineArray.Length)
                        {
                            if (lineArray[lmAuxHallOnlyIndex].Trim() == "TRUE" || lineArray[lmAuxHallOnlyIndex].Trim() == "1")
                            {
                                newMember.AllowedHall = HallTypes.AuxOnly;
                            }
                        }
                        if (fsOversee != 0 && fsOversee < lineArray.Length)
                        {
                            if (lineArray[fsOversee].Trim() == "TRUE" || lineArray[fsOversee].Trim() == "1")
                            {
                                newMember.GroupResponsibility = GroupResponsibilities.Overseer;
                            }
                        }
                        // ASSISTANT is applied after FS_OVERSEE, so a row with both flags ends as
                        // Assistant.
                        if (assistant != 0 && assistant < lineArray.Length)
                        {
                            if (lineArray[assistant].Trim() == "TRUE" || lineArray[assistant].Trim() == "1")
                            {
                                newMember.GroupResponsibility = GroupResponsibilities.Assistant;
                            }
                        }
                        // Any MOVE_DATE value other than blank or "0" marks the member as moved.
                        // The value itself is not parsed as a date.
                        if (moveDateIndex != 0 && moveDateIndex < lineArray.Length)
                        {
                            if (lineArray[moveDateIndex].Trim() != "0" && lineArray[moveDateIndex].Trim() != "")
                            {
                                newMember.Moved = true;
                            }
                        }
                        // Role columns write straight onto the shared Congregation object, and
                        // only for members not marked as moved. Each true row overwrites the
                        // previous holder, so the last matching row in the file wins. A role with
                        // no true row keeps whatever the Congregation already held.
                        if (!newMember.Moved)
                        {
                            if (cboeIndex != 0 && cboeIndex < lineArray.Length)
                            {
                                if (lineArray[cboeIndex].Trim() == "TRUE" || lineArray[cboeIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.COBEMemberID = newMember.MemberID;
                                }
                            }
                            if (secretaryIndex != 0 && secretaryIndex < lineArray.Length)
                            {
                                if (lineArray[secretaryIndex].Trim() == "TRUE" || lineArray[secretaryIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.SecretaryMemberID = newMember.MemberID;
                                }
                            }
                            if (serviceOverseerIndex != 0 && serviceOverseerIndex < lineArray.Length)
                            {
                                if (lineArray[serviceOverseerIndex].Trim() == "TRUE" || lineArray[serviceOverseerIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.ServiceOverseerMemberID = newMember.MemberID;
                                }
                            }
                            if (wtConductorIndex != 0 && wtConductorIndex < lineArray.Length)
                            {
                                if (lineArray[wtConductorIndex].Trim() == "TRUE" || lineArray[wtConductorIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.WatchtowerStudyConductorMemberID = newMember.MemberID;
                                }
                            }
                            if (ptCoordinatorIndex != 0 && ptCoordinatorIndex < lineArray.Length)
                            {
                                if (lineArray[ptCoordinatorIndex].Trim() == "TRUE" || lineArray[ptCoordinatorIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.PublicTalkCoordinatorMemberID = newMember.MemberID;
                                }
                            }
                            if (lmOverseerIndex != 0 && lmOverseerIndex < lineArray.Length)
                            {
                                if (lineArray[lmOverseerIndex].Trim() == "TRUE" || lineArray[lmOverseerIndex].Trim() == "1")
                                {
                                    _jWSchedulerDataObject.Congregation.LMMOMemberID = newMember.MemberID;
                                }
                            }
                        }

                        // The member is added only after all its fields are set, so a row that
                        // throws partway through is not added.
                        members.Add(newMember);
                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text; the loop goes on with the next row.
                    errorLog += "*** Get Members ERROR ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, members, emergencyContacts);
        }

        /// <summary>
        /// Reads speaker–outline pairs, one pair per row, and appends each outline number to the
        /// matching speaker's PublicTalksCanGive text as "N,". It searches publicSpeakers by
        /// MemberID first and then members by SpeakerID, so it needs the lists GetKHSPublicSpeakers
        /// filled. It returns its own log of every outline added plus any row errors and leaves the
        /// errorLog field alone.
        /// </summary>
        public string AddKHSSpeakerOutlines(string fileName, List<Member> publicSpeakers, List<Member> members)
        {
            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            // Only two columns are needed. Both fall back to column 0 when their header is
            // missing.
            int speakerIDIndex = 0;
            int outlineIndex = 0;

            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    if (headerText == "SPEAKER_ID")
                        speakerIDIndex = i;
                    else if (headerText == "OUTLINE")
                        outlineIndex = i;
                }
            }

            // This log belongs to this method only. Each successful append adds one line to it.
            string log = "";

            // The header row is skipped here, unlike in the congregation, speaker and member
            // readers.
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    int speakerID = 0;
                    int outline = 0;

                    if (speakerIDIndex < lineArray.Length)
                        int.TryParse(lineArray[speakerIDIndex], out speakerID);
                    if (outlineIndex < lineArray.Length)
                        int.TryParse(lineArray[outlineIndex], out outline);

                    // Both numbers must be non-zero, so rows with a blank or non-numeric outline
                    // are ignored.
                    if (speakerID != 0 && outline != 0)
                    {
                        // The speaker number is shifted as in GetKHSPublicSpeakers: speaker 12
                        // becomes 100012, which is the MemberID of a remote speaker and the
                        // SpeakerID of a local one.
                        speakerID += 100000;
                        Member dbMember = publicSpeakers.FirstOrDefault(x => x.MemberID == speakerID);
                        if (dbMember != null)
                        {
                            // Outlines build up as a comma-terminated list: rows for outlines 12
                            // and 45 give "12,45," when the text started empty. A repeated row
                            // appends the same number again. The log line shows the Member's ID
                            // property.
                            dbMember.PublicTalksCanGive += (outline.ToString() + ",");
                            log += ("Adding Outline to Public Speaker ID: " + dbMember.ID + ", Outline: " + outline.ToString() + Environment.NewLine);
                        }
                        else
                        {
                            // A speaker not found among the remote speakers is looked up among
                            // local members by the SpeakerID that GetKHSPublicSpeakers set. A
                            // speaker found in neither list is skipped without a log entry.
                            Member localMember = members.FirstOrDefault(x => x.SpeakerID == speakerID);
                            if (localMember != null)
                            {
                                localMember.PublicTalksCanGive += (outline.ToString() + ",");
                                log += ("Adding Outline to Local Public Speaker ID: " + localMember.ID + ", Outline: " + outline.ToString() + Environment.NewLine);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors go into the returned log, mixed in with the progress lines.
                    log += "*** Add Speaker Outlines Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return log;
        }

        /// <summary>
        /// Reads field service groups from fixed columns: the first holds the group number and the
        /// second its name. Groups numbered 0 or 1 are not imported. The others get ID number +
        /// 10000, which matches the FieldServiceGroupID that GetKHSMembers gives members.
        /// </summary>
        public (string ErrorLog, List<FieldServiceGroup> FieldServiceGroups) GetKHSFieldServiceGroups(string fileName)
        {
            List<FieldServiceGroup> fieldServiceGroups = new List<FieldServiceGroup>();

            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            // The header row is skipped, and header names are not read at all in this method.
            foreach (string line in textIn.Split(EOL).Skip(1))
            {
                try
                {
                    // Fixed position: column 0 holds the group number.
                    int idIndex = 0;

                    string[] lineArray = line.Split(';');

                    if (idIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[idIndex], out int fieldServiceGroupNum);

                        // Example: number 3 becomes group ID 10003, while numbers 0 and 1 produce
                        // nothing. A non-numeric cell parses to 0 and is skipped as well.
                        if (fieldServiceGroupNum != 0 && fieldServiceGroupNum != 1)
                        {
                            FieldServiceGroup fieldServiceGroup = new FieldServiceGroup
                            {
                                ID = fieldServiceGroupNum + 10000
                            };

                            // Fixed position: column 1 holds the name. A row without that column
                            // still adds the group, with no name set.
                            int nameIndex = 1;

                            if (nameIndex < lineArray.Length)
                            {
                                fieldServiceGroup.Name = lineArray[nameIndex].Trim();
                            }

                            fieldServiceGroups.Add(fieldServiceGroup);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text; the remaining rows are still read.
                    errorLog += "*** Get FieldServiceGroups Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, fieldServiceGroups);
        }

        /// <summary>
        /// Reads one monthly report per row from fixed column positions and ignores header names.
        /// Each report is keyed by the shifted member ID and dated on the first day of its month.
        /// Rows with an unreadable or future month are dropped.
        /// </summary>
        public (string ErrorLog, List<PublisherReport> PublisherReports) GetKHSPublisherReports(string fileName)
        {
            List<PublisherReport> publisherReports = new List<PublisherReport>();

            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            foreach (string line in textIn.Split(EOL).Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    // Column positions in this file are fixed: 0 member ID, 2 year and month, 4
                    // hours, 5 return visits, 6 Bible studies, 7 remarks, 8 publisher type, 11
                    // placements, 12 video showings.
                    int idIndex = 0;

                    if (idIndex < lineArray.Length)
                    {
                        // The ID cell is trimmed before parsing. A zero or unreadable ID skips the
                        // row.
                        int.TryParse(lineArray[idIndex].Trim(), out int id);

                        if (id != 0)
                        {
                            // Same member shift as GetKHSMembers: row ID 42 reports for member
                            // 100042.
                            id += 100000;

                            // MinValue stands for "no month read" and stays set when the month
                            // column is missing or unreadable.
                            DateTime reportDate = DateTime.MinValue;

                            int yearMonthIndex = 2;

                            if (yearMonthIndex < lineArray.Length)
                            {
                                // The month must be exactly six digits, four for the year and then
                                // two for the month. Any other text leaves MinValue.
                                DateTime.TryParseExact(lineArray[yearMonthIndex].Trim(), "yyyyMM", CultureInfo.InvariantCulture, DateTimeStyles.None, out reportDate);
                            }

                            // A parsed month lands on its first day at midnight. The current month
                            // therefore already lies before DateTime.Now and is kept, while any
                            // later month is dropped.
                            if (reportDate != DateTime.MinValue && reportDate < DateTime.Now)
                            {
                                // The new report's Date is rebuilt from year and month, so it is
                                // always day 1.
                                PublisherReport newReport = new PublisherReport
                                {
                                    MemberID = id,
                                    Date = new DateTime(reportDate.Year, reportDate.Month, 1)
                                };

                                int hoursIndex = 4;

                                if (hoursIndex < lineArray.Length)
                                {
                                    // A decimal comma is turned into a point first. Example: "7,5"
                                    // becomes "7.5". The float parse then uses the invariant
                                    // culture, and a failed parse stores 0 hours.
                                    _ = float.TryParse(lineArray[hoursIndex].Replace(',', '.').Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float hoursInput);
                                    newReport.Hours = hoursInput;
                                }

                                int rvsIndex = 5;

                                if (rvsIndex < lineArray.Length)
                                {
                                    // Counts fall back to 0 when the cell is blank or not an
                                    // integer.
                                    int.TryParse(lineArray[rvsIndex].Trim(), out int rvs);
                                    newReport.ReturnVisits = rvs;
                                }

                                int bsIndex = 6;

                                if (bsIndex < lineArray.Length)
                                {
                                    int.TryParse(lineArray[bsIndex].Trim(), out int bs);
                                    newReport.BibleStudies = bs;
                                }

                                int placementsIndex = 11;

                                if (placementsIndex < lineArray.Length)
                                {
                                    int.TryParse(lineArray[placementsIndex].Trim(), out int placements);
                                    newReport.Placements = placements;
                                }

                                int videoShowingsIndex = 12;

                                if (videoShowingsIndex < lineArray.Length)
                                {
                                    int.TryParse(lineArray[videoShowingsIndex].Trim(), out int videoShowings);
                                    newReport.VideoShowings = videoShowings;
                                }

                                int remarksIndex = 7;

                                if (remarksIndex < lineArray.Length)
                                {
                                    // Remarks are copied as trimmed text.
                                    newReport.Remarks = lineArray[remarksIndex].Trim();
                                }

                                int ppIndex = 8;

                                if (ppIndex < lineArray.Length)
                                {
                                    int.TryParse(lineArray[ppIndex].Trim(), out int authorizedPublisher);

                                    // Only the value 2 marks the report as AP. Any other number,
                                    // blank or text leaves AP at its default.
                                    if (authorizedPublisher == 2)
                                    {
                                        newReport.AP = true;
                                    }
                                }

                                // Rows are not merged: two rows for the same member and month give
                                // two reports.
                                publisherReports.Add(newReport);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text; other rows are still imported.
                    errorLog += "*** Get Publisher Reports Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, publisherReports);
        }

        /// <summary>
        /// Turns each week row of midweek meeting assignments into one CLMAssignment per filled
        /// part. Each part is dated on the meeting found in MeetingsCongregationLanguage for that
        /// week, and a week with no meeting there produces nothing. Cells hold unshifted member
        /// numbers, which are shifted by 100000 here to match GetKHSMembers. The first set of
        /// student columns goes to School 1, and the set with names ending in 2 goes to School 2.
        /// </summary>
        public (string ErrorLog, List<CLMAssignment> CLMAssignments) GetKHSCLMAssignments(string fileName)
        {
            int weekIndex = 0;
            int chairmanIndex = 0;
            int prayer1Index = 0;
            int prayer2Index = 0;
            int treasuresTalkIDIndex = 0;
            int gemsIndex = 0;
            int counselor1Index = 0;
            int bibleReading1Index = 0;
            int icIndex1 = 0;
            int icAssistantIndex1 = 0;
            int rvIndex1 = 0;
            int rvAssistantIndex1 = 0;
            int bsIndex1 = 0;
            int bsAssistantIndex1 = 0;
            int foIndex1 = 0;
            int foAssistantIndex1 = 0;
            int bibleReading2Index = 0;
            int icIndex2 = 0;
            int icAssistantIndex2 = 0;
            int rvIndex2 = 0;
            int rvAssistantIndex2 = 0;
            int bsIndex2 = 0;
            int bsAssistantIndex2 = 0;
            int foIndex2 = 0;
            int foAssistantIndex2 = 0;
            int name1Index = 0;
            int name2Index = 0;
            int cbsConductorIndex = 0;
            int cbsReaderIndex = 0;

            // The separator is a named constant here, but it is the same ';' the other readers
            // split on.
            const char CSV_SEPARATOR = ';';

            char EOL = CR;

            List<CLMAssignment> cLMAssignments = new List<CLMAssignment>();

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            // The lines are split the same way as in the other readers, with the header first.
            string[] lines = textIn.Split(EOL);

            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(CSV_SEPARATOR);
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    // Column names are matched exactly, for example "CBS_CONDUC" and "NAME1_ID".
                    // NAME1_ID and NAME2_ID feed the two Living parts.
                    if (headerText == "DATE")
                        weekIndex = i;
                    else if (headerText == "CHAIRMAN")
                        chairmanIndex = i;
                    else if (headerText == "PRAYER1")
                        prayer1Index = i;
                    else if (headerText == "PRAYER2")
                        prayer2Index = i;
                    else if (headerText == "TALK_ID")
                        treasuresTalkIDIndex = i;
                    else if (headerText == "GEMS")
                        gemsIndex = i;
                    else if (headerText == "COUNSELOR1")
                        counselor1Index = i;
                    else if (headerText == "BR1")
                        bibleReading1Index = i;
                    else if (headerText == "IC1")
                        icIndex1 = i;
                    else if (headerText == "IC_ASST1")
                        icAssistantIndex1 = i;
                    else if (headerText == "RV1")
                        rvIndex1 = i;
                    else if (headerText == "RV_ASST1")
                        rvAssistantIndex1 = i;
                    else if (headerText == "BS1")
                        bsIndex1 = i;
                    else if (headerText == "BS_ASST1")
                        bsAssistantIndex1 = i;
                    else if (headerText == "FO1")
                        foIndex1 = i;
                    else if (headerText == "FO_ASST1")
                        foAssistantIndex1 = i;
                    else if (headerText == "BR2")
                        bibleReading2Index = i;
                    else if (headerText == "IC2")
                        icIndex2 = i;
                    else if (headerText == "IC_ASST2")
                        icAssistantIndex2 = i;
                    else if (headerText == "RV2")
                        rvIndex2 = i;
                    else if (headerText == "RV_ASST2")
                        rvAssistantIndex2 = i;
                    else if (headerText == "BS2")
                        bsIndex2 = i;
                    else if (headerText == "BS_ASST2")
                        bsAssistantIndex2 = i;
                    else if (headerText == "FO2")
                        foIndex2 = i;
                    else if (headerText == "FO_ASST2")
                        foAssistantIndex2 = i;
                    else if (headerText == "NAME1_ID")
                        name1Index = i;
                    else if (headerText == "NAME2_ID")
                        name2Index = i;
                    else if (headerText == "CBS_CONDUC")
                        cbsConductorIndex = i;
                    else if (headerText == "CBS_READER")
                        cbsReaderIndex = i;
                }
            }

            // The header row is skipped.
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(CSV_SEPARATOR);

                    // MinValue doubles as "no date yet": each format below is tried only while the
                    // earlier attempts have left MinValue.
                    DateTime weekDate = DateTime.MinValue;

                    if (weekIndex < lineArray.Length && lineArray[weekIndex].Trim() != "")
                    {
                        // Formats are tried in a fixed order, and the first one that fits wins.
                        // Compact "yyyyMMdd" comes first, then day-first before month-first for
                        // each separator and year length. So "12/05/24" is 12 May, while
                        // "05/13/24" fails dd/MM because there is no month 13 and is then read as
                        // 13 May by MM/dd.
                        DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            // As a last resort, any remaining text is parsed by the current
                            // culture. If that also fails, the row is skipped.
                            DateTime.TryParse(lineArray[weekIndex].Trim(), out weekDate);
                        }
                    }

                    if (weekDate != DateTime.MinValue)
                    {
                        // The row date is moved back six days, and GetNextWeekday then gives a
                        // Monday. That Monday is both the key for the meeting lookup and the Date
                        // of every assignment made from this row.
                        DateTime thisMeetingDate = HelperMethods.GetNextWeekday(weekDate.AddDays(-6), DayOfWeek.Monday);

                        // The date must exactly match a meeting already on the data object, so
                        // meetings have to exist before this import. Without a match the row adds
                        // nothing.
                        Meeting thisMeeting = _jWSchedulerDataObject.MeetingsCongregationLanguage.FirstOrDefault(x => x.Date == thisMeetingDate);

                        if (thisMeeting != null)
                        {
                            if (chairmanIndex < lineArray.Length)
                            {
                                // The chairman and the other non-student parts (prayers, treasures
                                // talk, gems, living parts, CBS and counselor) are read only when
                                // the NAME1_ID cell is not "0". The student parts further down
                                // have no such test.
                                if (lineArray[chairmanIndex].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[chairmanIndex].Trim(), out int chairmanID);

                                    if (chairmanID != 0)
                                    {
                                        // Each assignment takes a new ID from CLMAssignmentNextID,
                                        // which is called only when a part is actually created. It
                                        // stores the shifted member number, so cell 42 gives
                                        // MemberID 100042.
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = chairmanID + 100000,
                                            PartType = PartTypes.Chairman
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (prayer1Index < lineArray.Length)
                            {
                                if (lineArray[prayer1Index].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[prayer1Index].Trim(), out int prayer1ID);

                                    if (prayer1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = prayer1ID + 100000,
                                            PartType = PartTypes.OpeningPrayer
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }

                            if (treasuresTalkIDIndex < lineArray.Length)
                            {
                                if (lineArray[treasuresTalkIDIndex].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[treasuresTalkIDIndex].Trim(), out int treasureTalkID);

                                    if (treasureTalkID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = treasureTalkID + 100000,
                                            PartType = PartTypes.TreasuresTalk
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (gemsIndex < lineArray.Length)
                            {
                                if (lineArray[gemsIndex].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[gemsIndex].Trim(), out int gemsID);

                                    if (gemsID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = gemsID + 100000,
                                            PartType = PartTypes.Gems
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            // NAME1_ID becomes the first Living part here, and NAME2_ID the second
                            // one below.
                            if (name1Index < lineArray.Length)
                            {
                                if (lineArray[name1Index].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[name1Index].Trim(), out int talk1ID);

                                    if (talk1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = talk1ID + 100000,
                                            PartType = PartTypes.Living1
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (name2Index < lineArray.Length)
                            {
                                if (lineArray[name2Index].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[name2Index].Trim(), out int talk2ID);

                                    if (talk2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = talk2ID + 100000,
                                            PartType = PartTypes.Living2
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (cbsConductorIndex < lineArray.Length)
                            {
                                if (lineArray[cbsConductorIndex].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[cbsConductorIndex].Trim(), out int cbs);

                                    if (cbs != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = cbs + 100000,
                                            PartType = PartTypes.CBS
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (cbsReaderIndex < lineArray.Length)
                            {
                                if (lineArray[cbsReaderIndex].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[cbsReaderIndex].Trim(), out int cbsReader);

                                    if (cbsReader != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = cbsReader + 100000,
                                            PartType = PartTypes.CBSReader
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (prayer2Index < lineArray.Length)
                            {
                                if (lineArray[prayer2Index].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[prayer2Index].Trim(), out int prayer2ID);

                                    if (prayer2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = prayer2ID + 100000,
                                            PartType = PartTypes.ClosingPrayer
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (counselor1Index < lineArray.Length)
                            {
                                if (lineArray[counselor1Index].Trim() != "" && lineArray[name1Index].Trim() != "0")
                                {
                                    int.TryParse(lineArray[counselor1Index].Trim(), out int counselor1);

                                    if (counselor1 != 0)
                                    {
                                        // The counselor goes to School 2 with the auxiliary
                                        // counselor part type.
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = counselor1 + 100000,
                                            PartType = PartTypes.AuxiliaryCounselor,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.AuxiliaryCounselor
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }

                            // The student parts start here. From this point only a blank cell or a
                            // zero number skips a part.
                            if (bibleReading1Index < lineArray.Length)
                            {
                                if (lineArray[bibleReading1Index].Trim() != "")
                                {
                                    int.TryParse(lineArray[bibleReading1Index].Trim(), out int bibleMtPart1);

                                    if (bibleMtPart1 != 0)
                                    {
                                        // BR1 is the Bible reading in School 1; BR2 further down
                                        // is the same part in School 2.
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bibleMtPart1 + 100000,
                                            PartType = PartTypes.BibleReading,
                                            School = 1,
                                            SchoolPartType = SchoolPartTypes.BR
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (icIndex1 < lineArray.Length)
                            {
                                if (lineArray[icIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[icIndex1].Trim(), out int icIndex1ID);

                                    if (icIndex1ID != 0)
                                    {
                                        // The part type of each student slot comes from the
                                        // meeting itself, Apply1Type to Apply4Type, so the same
                                        // column can give a different kind of assignment from week
                                        // to week. The column names IC, RV, BS and FO only fix the
                                        // slot number.
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = icIndex1ID + 100000,
                                            PartType = PartTypes.Apply1,
                                            School = 1,
                                            SchoolPartType = thisMeeting.Apply1Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (icAssistantIndex1 < lineArray.Length)
                            {
                                if (lineArray[icAssistantIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[icAssistantIndex1].Trim(), out int icAssistantIndex1ID);

                                    if (icAssistantIndex1ID != 0)
                                    {
                                        // Assistants always get SchoolPartTypes.Assistant and
                                        // their slot's assistant PartType, whatever part types the
                                        // meeting holds.
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = icAssistantIndex1ID + 100000,
                                            PartType = PartTypes.Apply1Assistant,
                                            School = 1,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (rvIndex1 < lineArray.Length)
                            {
                                if (lineArray[rvIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[rvIndex1].Trim(), out int rvIndex1ID);

                                    if (rvIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = rvIndex1ID + 100000,
                                            PartType = PartTypes.Apply2,
                                            School = 1,
                                            SchoolPartType = thisMeeting.Apply2Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (rvAssistantIndex1 < lineArray.Length)
                            {
                                if (lineArray[rvAssistantIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[rvAssistantIndex1].Trim(), out int rvAssistantIndex1ID);

                                    if (rvAssistantIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = rvAssistantIndex1ID + 100000,
                                            PartType = PartTypes.Apply2Assistant,
                                            School = 1,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (bsIndex1 < lineArray.Length)
                            {
                                if (lineArray[bsIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[bsIndex1].Trim(), out int bsIndex1ID);

                                    if (bsIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bsIndex1ID + 100000,
                                            PartType = PartTypes.Apply3,
                                            School = 1,
                                            SchoolPartType = thisMeeting.Apply3Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (bsAssistantIndex1 < lineArray.Length)
                            {
                                if (lineArray[bsAssistantIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[bsAssistantIndex1].Trim(), out int bsAssistantIndex1ID);

                                    if (bsAssistantIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bsAssistantIndex1ID + 100000,
                                            PartType = PartTypes.Apply3Assistant,
                                            School = 1,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (foIndex1 < lineArray.Length)
                            {
                                if (lineArray[foIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[foIndex1].Trim(), out int foIndex1ID);

                                    if (foIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = foIndex1ID + 100000,
                                            PartType = PartTypes.Apply4,
                                            School = 1,
                                            SchoolPartType = thisMeeting.Apply4Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (foAssistantIndex1 < lineArray.Length)
                            {
                                if (lineArray[foAssistantIndex1].Trim() != "")
                                {
                                    int.TryParse(lineArray[foAssistantIndex1].Trim(), out int foAssistantIndex1ID);

                                    if (foAssistantIndex1ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = foAssistantIndex1ID + 100000,
                                            PartType = PartTypes.Apply4Assistant,
                                            School = 1,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            // The second school starts here: the same parts as above, with School
                            // 2.
                            if (bibleReading2Index < lineArray.Length)
                            {
                                if (lineArray[bibleReading2Index].Trim() != "")
                                {
                                    int.TryParse(lineArray[bibleReading2Index].Trim(), out int bibleMtPart2);

                                    if (bibleMtPart2 != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bibleMtPart2 + 100000,
                                            PartType = PartTypes.BibleReading,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.BR
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (icIndex2 < lineArray.Length)
                            {
                                if (lineArray[icIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[icIndex2].Trim(), out int icIndex2ID);

                                    if (icIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = icIndex2ID + 100000,
                                            PartType = PartTypes.Apply1,
                                            School = 2,
                                            SchoolPartType = thisMeeting.Apply1Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (icAssistantIndex2 < lineArray.Length)
                            {
                                if (lineArray[icAssistantIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[icAssistantIndex2].Trim(), out int icAssistantIndex2ID);

                                    if (icAssistantIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = icAssistantIndex2ID + 100000,
                                            PartType = PartTypes.Apply1Assistant,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (rvIndex2 < lineArray.Length)
                            {
                                if (lineArray[rvIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[rvIndex2].Trim(), out int rvIndex2ID);

                                    if (rvIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = rvIndex2ID + 100000,
                                            PartType = PartTypes.Apply2,
                                            School = 2,
                                            SchoolPartType = thisMeeting.Apply2Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (rvAssistantIndex2 < lineArray.Length)
                            {
                                if (lineArray[rvAssistantIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[rvAssistantIndex2].Trim(), out int rvAssistantIndex2ID);

                                    if (rvAssistantIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = rvAssistantIndex2ID + 100000,
                                            PartType = PartTypes.Apply2Assistant,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (bsIndex2 < lineArray.Length)
                            {
                                if (lineArray[bsIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[bsIndex2].Trim(), out int bsIndex2ID);

                                    if (bsIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bsIndex2ID + 100000,
                                            PartType = PartTypes.Apply3,
                                            School = 2,
                                            SchoolPartType = thisMeeting.Apply3Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (bsAssistantIndex2 < lineArray.Length)
                            {
                                if (lineArray[bsAssistantIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[bsAssistantIndex2].Trim(), out int bsAssistantIndex2ID);

                                    if (bsAssistantIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = bsAssistantIndex2ID + 100000,
                                            PartType = PartTypes.Apply3Assistant,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (foIndex2 < lineArray.Length)
                            {
                                if (lineArray[foIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[foIndex2].Trim(), out int foIndex2ID);

                                    if (foIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = foIndex2ID + 100000,
                                            PartType = PartTypes.Apply4,
                                            School = 2,
                                            SchoolPartType = thisMeeting.Apply4Type
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                            if (foAssistantIndex2 < lineArray.Length)
                            {
                                if (lineArray[foAssistantIndex2].Trim() != "")
                                {
                                    int.TryParse(lineArray[foAssistantIndex2].Trim(), out int foAssistantIndex2ID);

                                    if (foAssistantIndex2ID != 0)
                                    {
                                        CLMAssignment newAssignment = new CLMAssignment
                                        {
                                            ID = _jWSchedulerDataObject.CLMAssignmentNextID(),
                                            Date = thisMeetingDate,
                                            MemberID = foAssistantIndex2ID + 100000,
                                            PartType = PartTypes.Apply4Assistant,
                                            School = 2,
                                            SchoolPartType = SchoolPartTypes.Assistant
                                        };
                                        cLMAssignments.Add(newAssignment);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure stops the rest of that row. Parts already added from it stay in
                    // the list.
                    errorLog += "*** Get CLM Assignments Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, cLMAssignments);
        }

        /// <summary>
        /// Reads weekend meeting rows and creates chairman, Watchtower reader and public talk
        /// assignments, each dated on a Saturday derived from the row's date. Speakers from the
        /// local congregation are looked up in MembersListHere by SpeakerID. Visiting speakers are
        /// stored with their shifted speaker and congregation numbers. No meeting lookup is made,
        /// so assignments are created for any readable date.
        /// </summary>
        public (string ErrorLog, List<Assignment> Assignments) GetKHSAssignments(string fileName, int myCongregationID)
        {
            char EOL = CR;

            int weekIndex = 0;
            int outlineIndex = 0;
            int chairmanIndex = 0;
            int readerIndex = 0;
            int speakerIndex = 0;
            int congregationNumIndex = 0;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    if (headerText == "DATE")
                        weekIndex = i;
                    else if (headerText == "OUTLINE")
                        outlineIndex = i;
                    else if (headerText == "CHAIRMAN")
                        chairmanIndex = i;
                    else if (headerText == "READER")
                        readerIndex = i;
                    else if (headerText == "SPEAKER_ID")
                        speakerIndex = i;
                    else if (headerText == "CONGREGATI")
                        congregationNumIndex = i;
                }
            }

            // Assignments are collected in row order, with the chairman and reader before the talk
            // for each row.
            List<Assignment> assignments = new List<Assignment>();

            // The header row is skipped.
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    DateTime weekDate = DateTime.MinValue;

                    if (weekIndex < lineArray.Length && lineArray[weekIndex].Trim() != "")
                    {
                        // The format order is day-first, the same as GetKHSCLMAssignments, so
                        // "03/04/24" is read as 3 April.
                        DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParse(lineArray[weekIndex].Trim(), out weekDate);
                        }
                    }

                    // These cells are read even when the date proves unreadable. Such a row then
                    // produces nothing.
                    int outlineNum = 0;
                    if (outlineIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[outlineIndex].Trim(), out outlineNum);
                    }

                    int chairmanID = 0;
                    if (chairmanIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[chairmanIndex].Trim(), out chairmanID);
                    }

                    int watchtowerReader = 0;
                    if (readerIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[readerIndex].Trim(), out watchtowerReader);
                    }

                    int speakerID = 0;
                    if (speakerIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[speakerIndex].Trim(), out speakerID);
                    }

                    int speakerCongregationID = 0;
                    if (congregationNumIndex < lineArray.Length)
                    {
                        int.TryParse(lineArray[congregationNumIndex].Trim(), out speakerCongregationID);
                    }
                    // The shift is unconditional, so a blank congregation cell gives 100000. With
                    // a non-zero speaker, that talk is recorded as a visiting one with
                    // congregation "100000".
                    speakerCongregationID += 100000;

                    if (weekDate != DateTime.MinValue)
                    {
                        // The date is moved back six days and GetNextWeekday picks a Saturday.
                        // That Saturday is the Date of every assignment from this row.
                        DateTime weekendMeetingDate = HelperMethods.GetNextWeekday(weekDate.AddDays(-6), DayOfWeek.Saturday);

                        // The chairman number is shifted inline, so 42 becomes 100042.
                        if (chairmanID != 0)
                        {
                            Assignment newAssignment = new Assignment
                            {
                                ID = _jWSchedulerDataObject.AssignmentNextID(),
                                Date = weekendMeetingDate,
                                MemberID = chairmanID + 100000,
                                Type = AssignmentTypes.Chairman
                            };
                            assignments.Add(newAssignment);
                        }
                        if (watchtowerReader != 0)
                        {
                            // The reader number is shifted in place with the same offset before it
                            // is used.
                            watchtowerReader += 100000;

                            Assignment newAssignment = new Assignment
                            {
                                ID = _jWSchedulerDataObject.AssignmentNextID(),
                                Date = weekendMeetingDate,
                                MemberID = watchtowerReader,
                                Type = AssignmentTypes.WatchtowerReader
                            };
                            assignments.Add(newAssignment);
                        }

                        // Local speakers are recognised only if myCongregationID is the shifted
                        // value from GetKHSCongregations. With 0, every speaker is treated as
                        // visiting.
                        if (speakerID != 0 && myCongregationID == speakerCongregationID)
                        {
                            speakerID += 100000;

                            // Local speakers are found through the SpeakerID that
                            // GetKHSPublicSpeakers set. If no member has that SpeakerID, the row
                            // gets no talk assignment. The assignment uses the member's own
                            // MemberID, not the speaker number.
                            Member dbMember = _jWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.SpeakerID == speakerID);

                            if (dbMember != null)
                            {
                                Assignment newAssignment = new Assignment
                                {
                                    ID = _jWSchedulerDataObject.AssignmentNextID(),
                                    Date = weekendMeetingDate,
                                    MemberID = dbMember.MemberID,
                                    Type = AssignmentTypes.LocalPublicTalk,
                                    PublicSpeakerCongregationID = _jWSchedulerDataObject.Congregation.ID,
                                    OutlineNumber = outlineNum
                                };
                                assignments.Add(newAssignment);
                            }
                        }
                        else if (speakerID != 0)
                        {
                            // A visiting speaker's MemberID is the shifted speaker number, the
                            // same value GetKHSPublicSpeakers used as the MemberID of remote
                            // speakers. Type is still LocalPublicTalk, and the congregation is
                            // stored as the shifted number in text.
                            speakerID += 100000;

                            Assignment newAssignment = new Assignment
                            {
                                ID = _jWSchedulerDataObject.AssignmentNextID(),
                                Date = weekendMeetingDate,
                                MemberID = speakerID,
                                Type = AssignmentTypes.LocalPublicTalk,
                                PublicSpeakerCongregationID = speakerCongregationID.ToString(),
                                OutlineNumber = outlineNum
                            };
                            assignments.Add(newAssignment);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text; the remaining rows are still read.
                    errorLog += "*** Get Assignments Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, assignments);
        }

        /// <summary>
        /// Reads outgoing talk rows and creates AwayPublicTalk assignments for speakers found in
        /// _jWSchedulerDataObject.Members by SpeakerID. A row needs a readable date, a speaker
        /// number and a congregation number. Rows for unknown speakers are dropped without a log
        /// entry.
        /// </summary>
        public (string ErrorLog, List<Assignment> Assignments) GetKHSAwayPublicTalks(string fileName)
        {
            char EOL = CR;

            int weekIndex = 0;
            int outlineIndex = 0;
            int speakerIndex = 0;
            int congregationNumIndex = 0;
            // Position of the CONFIRMED column.
            int confirmedDateIndex = 0;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            if (lines[0] != null)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    // The speaker column header here is "SPEAKER", not "SPEAKER_ID" as in
                    // GetKHSAssignments.
                    if (headerText == "DATE")
                        weekIndex = i;
                    else if (headerText == "OUTLINE")
                        outlineIndex = i;
                    else if (headerText == "SPEAKER")
                        speakerIndex = i;
                    else if (headerText == "CONGREGATI")
                        congregationNumIndex = i;
                    else if (headerText == "CONFIRMED")
                        confirmedDateIndex = i;
                }
            }

            // Each accepted row adds exactly one assignment.
            List<Assignment> assignments = new List<Assignment>();

            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    DateTime weekDate = DateTime.MinValue;

                    if (weekIndex < lineArray.Length && lineArray[weekIndex].Trim() != "")
                    {
                        // Dates use the same format order as the other assignment readers, ending
                        // with a culture-dependent parse.
                        DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParseExact(lineArray[weekIndex].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out weekDate);
                        }

                        if (weekDate == DateTime.MinValue)
                        {
                            DateTime.TryParse(lineArray[weekIndex].Trim(), out weekDate);
                        }
                    }

                    if (weekDate != DateTime.MinValue)
                    {
                        // Same Saturday derivation as GetKHSAssignments.
                        DateTime weekendMeetingDate = HelperMethods.GetNextWeekday(weekDate.AddDays(-6), DayOfWeek.Saturday);

                        int outlineNum = 0;

                        // Blank and "0" cells are skipped before parsing; either way the value
                        // stays 0.
                        if (outlineIndex < lineArray.Length && lineArray[outlineIndex].Trim() != "" && lineArray[outlineIndex].Trim() != "0")
                        {
                            int.TryParse(lineArray[outlineIndex].Trim(), out outlineNum);
                        }

                        int speakerID = 0;

                        if (speakerIndex < lineArray.Length && lineArray[speakerIndex].Trim() != "" && lineArray[speakerIndex].Trim() != "0")
                        {
                            int.TryParse(lineArray[speakerIndex].Trim(), out speakerID);
                        }

                        int congregationNumber = 0;

                        if (congregationNumIndex < lineArray.Length && lineArray[congregationNumIndex].Trim() != "" && lineArray[congregationNumIndex].Trim() != "0")
                        {
                            int.TryParse(lineArray[congregationNumIndex].Trim(), out congregationNumber);
                        }

                        bool speakerConfirmed = false;
                        // Confirmation needs the exact text "TRUE", so "1" or "true" leave it
                        // false. The blank and "0" tests are already covered by the equality test.
                        if (confirmedDateIndex < lineArray.Length && lineArray[confirmedDateIndex].Trim() != "" && lineArray[confirmedDateIndex].Trim() != "0" && lineArray[confirmedDateIndex].Trim() == "TRUE")
                        {
                            speakerConfirmed = true;
                        }

                        // Both numbers must be non-zero. A talk with no outline is still imported,
                        // with OutlineNumber 0.
                        if (speakerID != 0 && congregationNumber != 0)
                        {
                            speakerID += 100000;
                            congregationNumber += 100000;

                            // The search runs over Members, not MembersListHere as in
                            // GetKHSAssignments. SpeakerID must already be set there, for example
                            // by GetKHSPublicSpeakers.
                            Member dbMember = _jWSchedulerDataObject.Members.FirstOrDefault(x => x.SpeakerID == speakerID);

                            if (dbMember != null)
                            {
                                // PublicSpeakerCongregationID holds the host congregation's
                                // shifted number as text, for example "100057" for 57.
                                Assignment newAssignment = new Assignment
                                {
                                    ID = _jWSchedulerDataObject.AssignmentNextID(),
                                    Date = weekendMeetingDate,
                                    MemberID = dbMember.MemberID,
                                    PublicSpeakerCongregationID = congregationNumber.ToString(),
                                    OutlineNumber = outlineNum,
                                    SpeakerConfirmed = speakerConfirmed,
                                    Type = AssignmentTypes.AwayPublicTalk
                                };
                                assignments.Add(newAssignment);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logged to the shared error text; the loop continues.
                    errorLog += "*** Get AwayPublicTalks Error ***" + Environment.NewLine + ex.Message;
                }
            }

            return (errorLog, assignments);
        }

        /// <summary>
        /// Builds one MeetingAttendanceRecord per month, combining a midweek row and a weekend row
        /// for the same month. Each row supplies up to five weekly counts. Its TMS flag decides
        /// whether they go to the midweek or the weekend fields.
        /// </summary>
        public (string ErrorLog, List<MeetingAttendanceRecord> MeetingAttendanceRecords) GetKHSMeetingAttendance(string fileName)
        {
            List<MeetingAttendanceRecord> meetingAttendanceRecords = new List<MeetingAttendanceRecord>();

            int yearMonthIndex = 0;
            int tmsIndex = 0;
            int week1Index = 0;
            int week2Index = 0;
            int week3Index = 0;
            int week4Index = 0;
            int week5Index = 0;

            char EOL = CR;

            string textIn = File.ReadAllText(fileName);

            string firstLine = textIn.Split(LF).FirstOrDefault();
            if (firstLine != null)
            {
                if (!firstLine.EndsWith(CR.ToString()))
                {
                    textIn = textIn.Replace(CR.ToString() + LF.ToString(), CR.ToString());
                    EOL = LF;
                }
            }

            string[] lines = textIn.Split(EOL);

            // Split always returns at least one element, so the header is read whenever the file
            // could be read.
            if (lines.Length > 0)
            {
                string[] firstLineSplit = lines[0].Split(';');
                for (int i = 0; i < firstLineSplit.Length; i++)
                {
                    string headerText = firstLineSplit[i].Split(',').FirstOrDefault();

                    if (headerText == "YEARMONTH")
                        yearMonthIndex = i;
                    else if (headerText == "TMS")
                        tmsIndex = i;
                    else if (headerText == "WEEK1")
                        week1Index = i;
                    else if (headerText == "WEEK2")
                        week2Index = i;
                    else if (headerText == "WEEK3")
                        week3Index = i;
                    else if (headerText == "WEEK4")
                        week4Index = i;
                    else if (headerText == "WEEK5")
                        week5Index = i;
                }
            }

            // The header row is skipped.
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] lineArray = line.Split(';');

                    // MinValue marks a row whose month could not be read; such rows are ignored.
                    DateTime recordDate = DateTime.MinValue;

                    if (yearMonthIndex < lineArray.Length)
                    {
                        // Six digits for year and month are parsed with a null provider, which
                        // means the current culture. The result is the first day of that month.
                        DateTime.TryParseExact(lineArray[yearMonthIndex].Trim(), "yyyyMM", null, DateTimeStyles.None, out recordDate);
                    }

                    if (recordDate != DateTime.MinValue)
                    {

                        // An existing record for the month is reused. A row with TMS true and a
                        // row with TMS false for the same month therefore fill the midweek and
                        // weekend fields of one record.
                        MeetingAttendanceRecord thisRecord = meetingAttendanceRecords.FirstOrDefault(x => x.Date == new DateTime(recordDate.Year, recordDate.Month, 1));
                        if (thisRecord == null)
                        {
                            thisRecord = new MeetingAttendanceRecord
                            {
                                Date = new DateTime(recordDate.Year, recordDate.Month, 1)
                            };
                            meetingAttendanceRecords.Add(thisRecord);
                        }

                        bool isMidweek = false;

                        // TMS "TRUE" or "1" sends the counts to the midweek fields. Anything else,
                        // including a missing column, sends them to the weekend fields.
                        if (tmsIndex < lineArray.Length)
                        {
                            if (lineArray[tmsIndex].Trim() == "TRUE" || lineArray[tmsIndex].Trim() == "1")
                            {
                                isMidweek = true;
                            }
                        }

                        if (week1Index < lineArray.Length)
                        {
                            int.TryParse(lineArray[week1Index].Trim(), out int num);
                            // A zero or unreadable count does not overwrite. A later row for the
                            // same month and meeting type with a non-zero count replaces the
                            // earlier value.
                            if (num != 0)
                            {
                                if (isMidweek)
                                {
                                    thisRecord.Week1Midweek = num;
                                }
                                else
                                {
                                    thisRecord.Week1Weekend = num;
                                }
                            }
                        }
                        if (week2Index < lineArray.Length)
                        {
                            int.TryParse(lineArray[week2Index].Trim(), out int num);
                            if (num != 0)
                            {
                                if (isMidweek)
                                {
                                    thisRecord.Week2Midweek = num;
                                }
                                else
                                {
                                    thisRecord.Week2Weekend = num;
                                }
                            }
                        }
                        if (week3Index < lineArray.Length)
                        {
                            int.TryParse(lineArray[week3Index].Trim(), out int num);
                            if (num != 0)
                            {
                                if (isMidweek)
                                {
                                    thisRecord.Week3Midweek = num;
                                }
                                else
                                {
                                    thisRecord.Week3Weekend = num;
                                }
                            }
                        }
                        if (week4Index < lineArray.Length)
                        {
                            int.TryParse(lineArray[week4Index].Trim(), out int num);
                            if (num != 0)
                            {
                                if (isMidweek)
                                {
                                    thisRecord.Week4Midweek = num;
                                }
                                else
                                {
                                    thisRecord.Week4Weekend = num;
                                }
                            }
                        }
                        if (week5Index < lineArray.Length)
                        {
                            int.TryParse(lineArray[week5Index].Trim(), out int num);
                            if (num != 0)
                            {
                                if (isMidweek)
                                {
                                    thisRecord.Week5Midweek = num;
                                }
                                else
                                {
                                    thisRecord.Week5Weekend = num;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorLog += "*** Get Meeting Attendance Records Error ***" + Environment.NewLine + ex.Message;
                }
            }

            // Records are in the order their months first appeared in the file.
            return (errorLog, meetingAttendanceRecords);
        }
    }
}
