/*
 * Builds a detailed information report for a list of persons by filling a Word template once per
 * person and saving the combined document as Word, PDF, XPS or an image. SaveSchedule drives the
 * work: for each person it loads or appends the template, fills the caption placeholders with
 * localized text from the shared data object, then fills the value placeholders from the person,
 * their family, their emergency contacts and, when asked, their spiritual and assignment details.
 * It blanks any tags left over before moving to the next person. GetFamilyPersonText and
 * GetEmergencyContactInformation build the multi-line text for family members and emergency
 * contacts. Progress is written to the data object's CurrentProgress, and any failure is shown in
 * a dialog and returned as false.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace JW_Scheduler.ReportPrinters.Persons
{
    /// <summary>
    /// Holds only the shared data object and one tag pattern, so SaveSchedule keeps no state of its
    /// own from one call to the next; progress is written back to the data object.
    /// </summary>
    class PersonDetailedInformationPrinter
    {
        /// <summary>
        /// Source of localized captions, settings, congregation-wide labels and the shared lists
        /// (families, persons, emergency contacts) that the formatting reads; it also receives
        /// progress updates.
        /// </summary>
        private JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Lazy pattern that matches the shortest run from a '&lt;' to the next '&gt;', so
        /// "&lt;A&gt; x &lt;B&gt;" gives two matches rather than one span covering both tags; it is
        /// used to blank every placeholder that no data filled.
        /// </summary>
        private Regex regex = new Regex("<.*?>");

        public PersonDetailedInformationPrinter(JWSchedulerDataObject jwSchedulerDataObject)
        {
            JWSchedulerDataObject = jwSchedulerDataObject;
        }


        /// <summary>
        /// Renders one template copy per person, in list order, into a single document and writes
        /// it to outputFile in fileFormat. includeSpiritual and includeAssign decide whether those
        /// sections are filled. Returns true after saving, or false after showing an error dialog
        /// if anything throws. Tables are addressed by index and section i is treated as person i's
        /// copy, so the template must keep its tables in a fixed order and each appended copy must
        /// add exactly one section.
        /// </summary>
        public bool SaveSchedule(List<Person> persons, bool includeSpiritual, bool includeAssign, string templateFilePath,
            string outputFile, ReportFileFormats fileFormat)
        {
            try
            {
                // Progress starts at zero and rises by an equal share per person; with three
                // persons each step adds about 33.3, so it reaches 100 when the last person
                // starts, before the file is saved.
                JWSchedulerDataObject.CurrentProgress = 0;
                // This is floating-point division, so an empty list gives infinity rather than
                // throwing; the loop then never runs and the blank Document created below is what
                // gets saved.
                double progressPerPerson = 100.0 / persons.Count();

                // On the first pass this is replaced by a document loaded from the template; it
                // stays as created only when the list is empty.
                Document document = new Document();
                int i = 0;
                foreach (Person person in persons)
                {
                    JWSchedulerDataObject.CurrentProgress += progressPerPerson;
                    // The first person gets a fresh document loaded from the template, and every
                    // later person gets another copy of the template appended, so all persons end
                    // up in one output file.
                    if (i == 0)
                    {
                        document = new Document();
                        document.LoadFromFile(templateFilePath);
                    }
                    else
                    {
                        // The appended copy brings a fresh set of placeholders. Replace works on
                        // the whole document, but only these new placeholders are still present,
                        // because the previous pass filled or stripped all of its own.
                        document.InsertTextFromFile(templateFilePath, Spire.Doc.FileFormat.Docx);
                    }

                    // Header and caption placeholders take localized text from
                    // CongregationLanguageUI; the two true arguments ask Spire.Doc for
                    // case-sensitive, whole-word matching.
                    document.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PersonDetailedInformation, true, true);
                    document.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
                    // The printed line joins the localized word, a fixed product label and the
                    // current local time, formatted with the DateFormat setting.
                    document.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

                    document.Replace("<INFORMATION>", JWSchedulerDataObject.CongregationLanguageUI.Information, true, true);
                    document.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
                    document.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
                    document.Replace("<EMAIL>", JWSchedulerDataObject.CongregationLanguageUI.Email, true, true);
                    document.Replace("<GENDER>", JWSchedulerDataObject.CongregationLanguageUI.Gender, true, true);
                    document.Replace("<NOTES>", JWSchedulerDataObject.CongregationLanguageUI.Notes, true, true);
                    document.Replace("<FAMILY>", JWSchedulerDataObject.CongregationLanguageUI.Family, true, true);
                    document.Replace("<PHONE>", JWSchedulerDataObject.CongregationLanguageUI.Phone, true, true);
                    document.Replace("<DATE_OF_BIRTH>", JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth, true, true);
                    document.Replace("<OTHER>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
                    document.Replace("<BELIEVING_FAMILY_MEMBERS>", JWSchedulerDataObject.CongregationLanguageUI.BelievingFamilyMembers, true, true);
                    document.Replace("<EMERGENCY_CONTACTS>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContacts, true, true);

                    // Spiritual captions are filled only when requested; otherwise the whole
                    // spiritual table is dropped, so its captions never appear.
                    if (includeSpiritual)
                    {
                        document.Replace("<SPIRITUAL>", JWSchedulerDataObject.CongregationLanguageUI.Spiritual, true, true);
                        document.Replace("<GROUP>", JWSchedulerDataObject.CongregationLanguageUI.Group, true, true);
                        document.Replace("<PRIVILEGE>", JWSchedulerDataObject.CongregationLanguageUI.Privilege, true, true);
                        document.Replace("<DATE_IMMERSED>", JWSchedulerDataObject.CongregationLanguageUI.DateImmersed, true, true);
                        document.Replace("<FIRST_REPORT>", JWSchedulerDataObject.CongregationLanguageUI.DateFirstStartedPreaching, true, true);
                        document.Replace("<PIONEER>", JWSchedulerDataObject.CongregationLanguageUI.Pioneer, true, true);
                        document.Replace("<ACTIVE>", JWSchedulerDataObject.CongregationLanguageUI.Active, true, true);
                        document.Replace("<CLM_STUDENT>", JWSchedulerDataObject.CongregationLanguageUI.CLMStudent, true, true);
                        document.Replace("<ANOINTED>", JWSchedulerDataObject.CongregationLanguageUI.Anointed, true, true);
                        document.Replace("<OTHER_SPIRITUAL>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
                    }
                    else
                    {
                        // Table 4 of this person's section is taken to be the spiritual table. It
                        // is removed before the family table at index 2 may be removed further
                        // down; in that order index 2 still points at the same table, whereas
                        // removing index 2 first would shift the spiritual table to index 3.
                        document.Sections[i].Tables.RemoveAt(4);
                    }
                    // When assignments are left out, their captions are not filled here and are
                    // blanked by the regex pass at the end of the loop, so the assignment table
                    // stays in the output with empty text.
                    if (includeAssign)
                    {
                        document.Replace("<ASSIGN>", JWSchedulerDataObject.CongregationLanguageUI.Assign, true, true);
                        document.Replace("<TREASURES>", JWSchedulerDataObject.CongregationLanguageUI.TreasuresFromGodsWord, true, true);
                        document.Replace("<APPLY>", JWSchedulerDataObject.CongregationLanguageUI.ApplyYourselfToTheFieldMinistry, true, true);
                        document.Replace("<LIVING>", JWSchedulerDataObject.CongregationLanguageUI.LivingAsChristians, true, true);
                        document.Replace("<FIELD_SERVICE>", JWSchedulerDataObject.CongregationLanguageUI.FieldService, true, true);
                        document.Replace("<PUBLIC_TALKS>", JWSchedulerDataObject.CongregationLanguageUI.PublicTalks, true, true);
                        document.Replace("<DUTIES>", JWSchedulerDataObject.CongregationLanguageUI.Duties, true, true);
                    }


                    // The middle name is used only when it has visible characters: an empty middle
                    // name gives "First Last", and a filled one gives "First Middle Last".
                    document.Replace("<NAME_TEXT>", string.IsNullOrWhiteSpace(person.MiddleName) ?
                        person.FirstName + " " + person.LastName : person.FirstName + " " + person.MiddleName + " " + person.LastName, true, true);

                    // Starts from the person's own address; it may be replaced by the family
                    // head's address below.
                    string address = person.Address;
                    if (person.FamilyID > 0)
                    {
                        // The family name is looked up in the shared Families list; when nothing
                        // matches or the name is empty, <FAMILY_TEXT> stays and is blanked at the
                        // end of the pass.
                        Family family = JWSchedulerDataObject.Families.FirstOrDefault(x => x.ID == person.FamilyID && x.ID > 0);
                        if (!string.IsNullOrEmpty(family?.Name))
                        {
                            string familyName = family.Name;
                            // A family head gets the localized head caption in parentheses, so
                            // family name N becomes "N (head caption)".
                            if (person.FamilyHead)
                            {
                                familyName = familyName + " (" + JWSchedulerDataObject.CongregationLanguageUI.FamilyHead + ")";
                            }

                            if (!string.IsNullOrWhiteSpace(familyName))
                            {
                                document.Replace("<FAMILY_TEXT>", familyName, true, true);
                            }
                        }
                        // A member whose address is linked to the family shows the head's address
                        // instead, but only if GetFamilyHead returns someone with a non-empty
                        // address; otherwise the member's own address stays. A head always shows
                        // their own address.
                        if (person.LinkAddressToFamily && !person.FamilyHead)
                        {
                            Person familyHead = JWSchedulerDataObject.GetFamilyHead(person);
                            if (!string.IsNullOrEmpty(familyHead?.Address))
                            {
                                address = familyHead.Address;
                            }
                        }
                    }

                    // An empty address leaves the tag for the final regex pass to blank.
                    if (!string.IsNullOrEmpty(address))
                    {
                        document.Replace("<ADDRESS_TEXT>", address, true, true);
                    }

                    // When the second email is filled, the two are joined as "first & second".
                    string email = person.Email;
                    if (!string.IsNullOrWhiteSpace(person.Email2))
                    {
                        email = email + " & " + person.Email2;
                    }
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        document.Replace("<EMAIL_TEXT>", email, true, true);
                    }

                    // Each phone that is not the empty string gets its localized label. Home and
                    // Mobile end with a line break and Work comes last without one, so with only
                    // Home set the value is "Home: n" followed by a break.
                    string phone = "";
                    if (person.PhoneHome != "")
                    {
                        phone = phone + JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + person.PhoneHome + Environment.NewLine;
                    }
                    if (person.PhoneCell != "")
                    {
                        phone = phone + JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + person.PhoneCell + Environment.NewLine;
                    }
                    if (person.PhoneWork != "")
                    {
                        phone = phone + JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + person.PhoneWork;
                    }
                    if (!string.IsNullOrWhiteSpace(phone))
                    {
                        document.Replace("<PHONE_TEXT>", phone, true, true);
                    }

                    // A missing birth date is replaced with an empty string directly instead of
                    // being left for the regex pass; either way the cell ends up blank.
                    document.Replace("<DATE_OF_BIRTH_TEXT>", person.DOB.HasValue ? person.DOB.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);
                    // Only Gender.Female shows the female caption; every other value shows the
                    // male caption.
                    document.Replace("<GENDER_TEXT>", person.Gender == Gender.Female ? JWSchedulerDataObject.CongregationLanguageUI.Female : JWSchedulerDataObject.CongregationLanguageUI.Male, true, true);

                    // Elderly/infirm takes precedence over child, so a person flagged as both
                    // shows only the elderly caption.
                    string other = "";
                    if (person.ElderlyInfirm)
                    {
                        other = other + JWSchedulerDataObject.CongregationLanguageUI.Elderly;
                    }
                    else if (person.Child)
                    {
                        other = other + JWSchedulerDataObject.CongregationLanguageUI.Child;
                    }
                    
                    // The congregation's custom information label is added when the person has
                    // that flag, and goes on its own line only if other already holds text, so no
                    // leading blank line appears.
                    if (person.CustomInformation1 && other == "")
                    {
                        other = other + JWSchedulerDataObject.Congregation.CustomPersonInformation1;
                    }
                    else if (person.CustomInformation1)
                    {
                        other = other + Environment.NewLine + JWSchedulerDataObject.Congregation.CustomPersonInformation1;
                    }
                    document.Replace("<OTHER_TEXT>", other, true, true);

                    // Empty or whitespace-only notes leave the tag for the regex pass.
                    if (!string.IsNullOrWhiteSpace(person.Notes))
                    {
                        document.Replace("<NOTES_TEXT>", person.Notes, true, true);
                    }

                    // Table 2 of this person's section holds the family members; row removal below
                    // acts on this reference.
                    Spire.Doc.Table table = document.Sections[i].Tables[2] as Spire.Doc.Table;
                    // Members are every other person who shares this person's positive FamilyID; a
                    // person whose FamilyID is 0 or below has none, because the first condition
                    // then fails for everyone.
                    List<Person> familyMembers = JWSchedulerDataObject.Persons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID && x.ID != person.ID).ToList();    //Remove person himself
                    for (int j = 0; j < familyMembers.Count; j++)
                    {
                        // Members fill the numbered placeholders in list order: the first goes to
                        // <FAMILY_MEMBER1>, the second to <FAMILY_MEMBER2>, and so on. A member
                        // with no matching placeholder in the template finds nothing to replace,
                        // and unused numbered tags are blanked at the end.
                        document.Replace("<FAMILY_MEMBER" + (j + 1) + ">", GetFamilyPersonText(familyMembers[j]), true, true);
                    }
                    // With no members the whole family table is removed; with one to three members
                    // its second row is removed, so that row is kept only when there are four or
                    // more members.
                    if (familyMembers.Count == 0)
                    {
                        document.Sections[i].Tables.RemoveAt(2);
                    }
                    else if (familyMembers.Count < 4)
                    {
                        table.Rows.RemoveAt(1);
                    }

                    // Contacts are matched on PersonID and keep the order of the shared list; at
                    // most the first three are printed, each with its own pair of tags.
                    List<EmergencyContact> emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).ToList();
                    if (emergencyContacts.Count > 0)
                    {
                        // The updated text is the localized prefix and a space, then either the
                        // stamp in ShortDateFormat or the unknown caption when the stamp still
                        // holds DateTime.MinValue, the default of an unset DateTime.
                        string Updated = JWSchedulerDataObject.CongregationLanguageUI.LastCheckedUpdated + " ";
                        if (emergencyContacts[0].TimestampDate != DateTime.MinValue)
                        {
                            Updated = Updated + emergencyContacts[0].TimestampDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else
                        {
                            Updated = Updated + JWSchedulerDataObject.CongregationLanguageUI.Unknown;
                        }
                        document.Replace("<EMERGENCY_CONTACT1>", GetEmergencyContactInformation(emergencyContacts[0]), true, true);
                        document.Replace("<EMERGENCY_CONTACT1_UPDATED>", Updated, true, true);
                    }
                    // Same formatting for the second contact; with only one contact, the second
                    // and third tags stay and are blanked at the end.
                    if (emergencyContacts.Count > 1)
                    {
                        string Updated = JWSchedulerDataObject.CongregationLanguageUI.LastCheckedUpdated + " ";
                        if (emergencyContacts[1].TimestampDate != DateTime.MinValue)
                        {
                            Updated = Updated + emergencyContacts[1].TimestampDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else
                        {
                            Updated = Updated + JWSchedulerDataObject.CongregationLanguageUI.Unknown;
                        }
                        document.Replace("<EMERGENCY_CONTACT2>", GetEmergencyContactInformation(emergencyContacts[1]), true, true);
                        document.Replace("<EMERGENCY_CONTACT2_UPDATED>", Updated, true, true);
                    }
                    // Third and last contact slot; any further contacts for the person are not
                    // printed.
                    if (emergencyContacts.Count > 2)
                    {
                        string Updated = JWSchedulerDataObject.CongregationLanguageUI.LastCheckedUpdated + " ";
                        if (emergencyContacts[2].TimestampDate != DateTime.MinValue)
                        {
                            Updated = Updated + emergencyContacts[2].TimestampDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat);
                        }
                        else
                        {
                            Updated = Updated + JWSchedulerDataObject.CongregationLanguageUI.Unknown;
                        }
                        document.Replace("<EMERGENCY_CONTACT3>", GetEmergencyContactInformation(emergencyContacts[2]), true, true);
                        document.Replace("<EMERGENCY_CONTACT3_UPDATED>", Updated, true, true);
                    }


                    // Spiritual values are filled only when the captions and the table were kept
                    // above.
                    if (includeSpiritual)
                    {
                        // The group name gets the responsibility in parentheses for overseer,
                        // servant or assistant, so group G with Servant becomes "G (servant
                        // caption)"; any other responsibility leaves the bare name.
                        string groupName = JWSchedulerDataObject.GetFieldServiceGroupName(person.FieldServiceGroupID);
                        if (person.GroupResponsibility == GroupResponsibilities.Overseer)
                        {
                            groupName = groupName + " (" + JWSchedulerDataObject.CongregationLanguageUI.Overseer + ")";
                        }
                        else if (person.GroupResponsibility == GroupResponsibilities.Servant)
                        {
                            groupName = groupName + " (" + JWSchedulerDataObject.CongregationLanguageUI.Servant + ")";
                        }
                        else if (person.GroupResponsibility == GroupResponsibilities.Assistant)
                        {
                            groupName = groupName + " (" + JWSchedulerDataObject.CongregationLanguageUI.Assistant + ")";
                        }
                        document.Replace("<GROUP_TEXT>", groupName, true, true);

                        // Each listed privilege maps to its caption; any value not listed falls
                        // through to the None caption.
                        string privilege = "";
                        if (person.Privilege == Privilege.E)
                        {
                            privilege = JWSchedulerDataObject.CongregationLanguageUI.Elder;
                        }
                        else if (person.Privilege == Privilege.MS)
                        {
                            privilege = JWSchedulerDataObject.CongregationLanguageUI.MinisterialServant;
                        }
                        else if (person.Privilege == Privilege.Publisher)
                        {
                            privilege = JWSchedulerDataObject.CongregationLanguageUI.Publisher;
                        }
                        else if (person.Privilege == Privilege.UBP)
                        {
                            privilege = JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisher;
                        }
                        else
                        {
                            privilege = JWSchedulerDataObject.CongregationLanguageUI.None;
                        }
                        document.Replace("<PRIVILEGE_TEXT>", privilege, true, true);


                        document.Replace("<DATE_IMMERSED_TEXT>", person.DateOfBaptism.HasValue ? person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);
                        // The first report uses a fixed year-month pattern that ignores the
                        // DateFormat setting: a four-digit year, a dash and a two-digit month.
                        document.Replace("<FIRST_REPORT_TEXT>", person.DateOfFirstMonth.HasValue ? person.DateOfFirstMonth.Value.ToString("yyyy-MM") : "", true, true);

                        // The pioneer text starts with the status caption, or with the No caption
                        // for None or any value not listed.
                        string pioneer = "";
                        if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
                        {
                            pioneer =  pioneer + JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneer;
                        }
                        else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer)
                        {
                            pioneer =  pioneer + JWSchedulerDataObject.CongregationLanguageUI.RegularPioneer;
                        }
                        else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
                        {
                            pioneer =  pioneer + JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneer;
                        }
                        else
                        {
                            pioneer =  pioneer + JWSchedulerDataObject.CongregationLanguageUI.No;
                        }
                        // The number, the appointment date and the last pioneer school are added
                        // only for a status other than None. The number is skipped when RPNumber
                        // is empty, and each date is skipped when unset. A regular pioneer with
                        // number 5 and an appointment date gives the status caption, " (Number:
                        // 5)", then the date on a new line.
                        if (person.PioneerStatus != PioneerStatusTypes.None && person.RPNumber != "")
                        {
                            pioneer = pioneer + " (" + JWSchedulerDataObject.CongregationLanguageUI.Number + ": " + person.RPNumber + ")";
                        }
                        if (person.PioneerStatus != PioneerStatusTypes.None)
                        {
                            if (person.DateOfRP.HasValue)
                            {
                                pioneer = pioneer + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.Date + ": " +
                                    person.DateOfRP.Value.ToString(JWSchedulerDataObject.Settings.DateFormat);
                            }
                        }
                        if (person.PioneerStatus != PioneerStatusTypes.None)
                        {
                            if (person.DateOfPioneerSchool.HasValue)
                            {
                                pioneer = pioneer + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.LastPioneerSchool + ": " +
                                    person.DateOfPioneerSchool.Value.ToString(JWSchedulerDataObject.Settings.DateFormat);
                            }
                        }
                        document.Replace("<PIONEER_TEXT>", pioneer, true, true);

                        // Inactive overrides the regular flag; an active person gets " - " and
                        // Regular or Irregular, for example "Active - Regular".
                        string active = JWSchedulerDataObject.CongregationLanguageUI.Active;
                        if (person.Active == false)
                        {
                            active = JWSchedulerDataObject.CongregationLanguageUI.Inactive;
                        }
                        else if (person.Regular)
                        {
                        active = active + " - " + JWSchedulerDataObject.CongregationLanguageUI.Regular;
                        }
                        else
                        {
                        active = active + " - " + JWSchedulerDataObject.CongregationLanguageUI.Irregular;
                        }
                        document.Replace("<ACTIVE_TEXT>", active, true, true);

                        string clmStudent = "";
                        if (person.CLMStudent)
                        {
                            clmStudent = JWSchedulerDataObject.CongregationLanguageUI.Yes;
                            // AllowedHall 0, 1 and 2 add all schools, main only and auxiliary
                            // only; any other value leaves just the yes caption.
                            if (person.AllowedHall == 0)
                            {
                                clmStudent = clmStudent + " (" + JWSchedulerDataObject.CongregationLanguageUI.AllSchools + ")";
                            }
                            else if (person.AllowedHall == 1)
                            {
                                clmStudent = clmStudent + " (" + JWSchedulerDataObject.CongregationLanguageUI.MainOnly + ")";
                            }
                            else if (person.AllowedHall == 2)
                            {
                                clmStudent = clmStudent + " (" + JWSchedulerDataObject.CongregationLanguageUI.AuxOnly + ")";
                            }
                        }
                        else
                        {
                            clmStudent = JWSchedulerDataObject.CongregationLanguageUI.No;
                        }
                        document.Replace("<CLM_STUDENT_TEXT>", clmStudent, true, true);

                        // Anointed persons show the anointed caption, all others the other sheep
                        // caption.
                        document.Replace("<ANOINTED_TEXT>", person.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Anointed : JWSchedulerDataObject.CongregationLanguageUI.OtherSheep, true, true);

                        // Each applicable item is added with a line break after it, so every item
                        // sits on its own line; a date or text detail goes in parentheses when
                        // present.
                        string spiritualOther = "";
                        if (person.LDCVolunteer)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.CongregationLanguageUI.LDCVolunteer;
                            if (person.LDCVolunteerDate.HasValue)
                            {
                                spiritualOther = spiritualOther + " (" + person.LDCVolunteerDate.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.KingdomHallKey)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.CongregationLanguageUI.KingdomHallKey;
                            if (!string.IsNullOrWhiteSpace(person.KHKeyNumber))
                            {
                                spiritualOther = spiritualOther + " (" + person.KHKeyNumber + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual1)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual1;
                            if (person.CustomSpiritual1Date.HasValue)
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual1Date.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual2)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual2;
                            if (person.CustomSpiritual2Date.HasValue)
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual2Date.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual3)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual3;
                            if (person.CustomSpiritual3Date.HasValue)
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual3Date.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual4)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual4;
                            if (!string.IsNullOrWhiteSpace(person.CustomSpiritual4Text))
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual4Text + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual5)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual5;
                            if (!string.IsNullOrWhiteSpace(person.CustomSpiritual5Text))
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual5Text + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.CustomSpiritual6)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.Congregation.CustomPersonSpiritual6;
                            if (!string.IsNullOrWhiteSpace(person.CustomSpiritual6Text))
                            {
                                spiritualOther = spiritualOther + " (" + person.CustomSpiritual6Text + ")";
                            }
                            spiritualOther = spiritualOther + Environment.NewLine;
                        }
                        if (person.DoesNotReportHere)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.CongregationLanguageUI.ReportsDirectlyToBranch + Environment.NewLine;
                        }
                        // Disfellowshipped is the only item added without a trailing break.
                        if (person.Disfellowshipped)
                        {
                            spiritualOther = spiritualOther + JWSchedulerDataObject.CongregationLanguageUI.Disfellowshipped;
                        }
                        // Trimming CR and LF from both ends removes the break left by the last
                        // item, and the result is empty when no item applied.
                        spiritualOther = spiritualOther.Trim(new char[] { '\r', '\n' });
                        document.Replace("<OTHER_SPIRITUAL_TEXT>", spiritualOther, true, true);
                    }

                    // Each assignment cell is built the same way: one caption per enabled flag,
                    // each followed by a break, then trimmed so that the last line has no trailing
                    // break and a person with no flags gets an empty cell.
                    if (includeAssign)
                    {
                        // Chairman, auxiliary counselor and prayers share the treasures cell with
                        // the treasures parts, in the fixed order of these checks.
                        string treasuresAssignments = "";
                        if (person.UseForChairman)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.Chairman + Environment.NewLine;
                        }
                        if (person.UseForAuxiliaryCounselor)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryClassroomCounselor + Environment.NewLine;
                        }
                        if (person.UseForPrayers)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.Prayers + Environment.NewLine;
                        }
                        if (person.UseForTreasuresTalk)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.Talk + Environment.NewLine;
                        }
                        if (person.UseForTreasuresGems)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.DiggingForSpiritualGemsShort + Environment.NewLine;
                        }
                        if (person.UseForTreasuresBR)
                        {
                            treasuresAssignments = treasuresAssignments + JWSchedulerDataObject.CongregationLanguageUI.BibleReading + Environment.NewLine;
                        }
                        treasuresAssignments = treasuresAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<TREASURES_TEXT>", treasuresAssignments, true, true);

                        string applyAssignments = "";
                        if (person.UseForApplyIC)
                        {
                            applyAssignments = applyAssignments + JWSchedulerDataObject.CongregationLanguageUI.InitialCall + Environment.NewLine;
                        }
                        if (person.UseForApplyRV)
                        {
                            applyAssignments = applyAssignments + JWSchedulerDataObject.CongregationLanguageUI.ReturnVisit + Environment.NewLine;
                        }
                        if (person.UseForApplyBS)
                        {
                            applyAssignments = applyAssignments + JWSchedulerDataObject.CongregationLanguageUI.BibleStudy + Environment.NewLine;
                        }
                        if (person.UseForApplyAssistant)
                        {
                            applyAssignments = applyAssignments + JWSchedulerDataObject.CongregationLanguageUI.Assistant + Environment.NewLine;
                        }
                        if (person.UseForApplyStudentTalk)
                        {
                            applyAssignments = applyAssignments + JWSchedulerDataObject.CongregationLanguageUI.Talk + Environment.NewLine;
                        }
                        applyAssignments = applyAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<APPLY_TEXT>", applyAssignments, true, true);

                        string livingAssignments = "";
                        if (person.UseForLivingParts)
                        {
                            livingAssignments = livingAssignments + JWSchedulerDataObject.CongregationLanguageUI.LivingParts + Environment.NewLine;
                        }
                        if (person.UseForCBS)
                        {
                            livingAssignments = livingAssignments + JWSchedulerDataObject.CongregationLanguageUI.CongregationBibleStudy + Environment.NewLine;
                        }
                        if (person.UseForCBSReader)
                        {
                            livingAssignments = livingAssignments + JWSchedulerDataObject.CongregationLanguageUI.Reader + Environment.NewLine;
                        }
                        livingAssignments = livingAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<LIVING_TEXT>", livingAssignments, true, true);

                        string fieldServiceAssignments = "";
                        if (person.UseForPublicWitnessing)
                        {
                            fieldServiceAssignments = fieldServiceAssignments + JWSchedulerDataObject.CongregationLanguageUI.PublicWitnessing + Environment.NewLine;
                        }
                        if (person.UseForConductFSGroups)
                        {
                            fieldServiceAssignments = fieldServiceAssignments + JWSchedulerDataObject.CongregationLanguageUI.ConductFieldServiceMeetings + Environment.NewLine;
                        }
                        fieldServiceAssignments = fieldServiceAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<FIELD_SERVICE_TEXT>", fieldServiceAssignments, true, true);

                        string publicTalksAssignments = "";
                        if (person.UseForPublicTalksLocal)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.CongregationLanguageUI.LocalPublicSpeaker + Environment.NewLine;
                        }
                        // Away speakers also list the outlines they can give, taken from
                        // PublicTalksCanGive as stored, so a field holding "1, 5" prints "away
                        // caption (Outlines: 1, 5)".
                        if (person.UseForPublicTalksAway)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.CongregationLanguageUI.AwayPublicSpeaker +  " (" 
                                + JWSchedulerDataObject.CongregationLanguageUI.Outlines + ": " + person.PublicTalksCanGive + ")" + Environment.NewLine;
                        }
                        if (person.UseForWeekendChairman)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.CongregationLanguageUI.Chairman + Environment.NewLine;
                        }
                        if (person.UseForWatchtowerReader)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.CongregationLanguageUI.WatchtowerReader + Environment.NewLine;
                        }
                        // Custom labels come from the congregation settings rather than the
                        // localized captions, so they print exactly as the congregation named
                        // them.
                        if (person.UseForCustomPublicTalksLocal1)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.Congregation.CustomPublicTalksLocal1 + Environment.NewLine;
                        }
                        if (person.UseForCustomPublicTalksLocal2)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.Congregation.CustomPublicTalksLocal2 + Environment.NewLine;
                        }
                        if (person.UseForHospitality)
                        {
                            publicTalksAssignments = publicTalksAssignments + JWSchedulerDataObject.CongregationLanguageUI.Hospitality + Environment.NewLine;
                        }
                        publicTalksAssignments = publicTalksAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<PUBLIC_TALKS_TEXT>", publicTalksAssignments, true, true);

                        // Each of the eight duty flags is paired with the congregation's name for
                        // that duty.
                        string dutiesAssignments = "";
                        if (person.UseForDuty1)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty1Name + Environment.NewLine;
                        }
                        if (person.UseForDuty2)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty2Name + Environment.NewLine;
                        }
                        if (person.UseForDuty3)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty3Name + Environment.NewLine;
                        }
                        if (person.UseForDuty4)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty4Name + Environment.NewLine;
                        }
                        if (person.UseForDuty5)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty5Name + Environment.NewLine;
                        }
                        if (person.UseForDuty6)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty6Name + Environment.NewLine;
                        }
                        if (person.UseForDuty7)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty7Name + Environment.NewLine;
                        }
                        if (person.UseForDuty8)
                        {
                            dutiesAssignments = dutiesAssignments + JWSchedulerDataObject.Congregation.Duty8Name + Environment.NewLine;
                        }
                        dutiesAssignments = dutiesAssignments.Trim(new char[] { '\r', '\n' });
                        document.Replace("<DUTIES_TEXT>", dutiesAssignments, true, true);
                    }

                    // Blanks every placeholder still left in the document. This must run before
                    // the next template copy is appended; otherwise a tag this person left
                    // unfilled, such as <NOTES_TEXT> for someone without notes, would receive the
                    // next person's value on the next pass.
                    document.Replace(regex, "");        //Remove any unused tags
                    i++;
                }

                // The report format chooses the Spire.Doc save target; Word maps to Docx.
                if (fileFormat == ReportFileFormats.Word)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.Docx);
                }
                else if (fileFormat == ReportFileFormats.PDF)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.PDF);
                }
                else if (fileFormat == ReportFileFormats.XPS)
                {
                    document.SaveToFile(outputFile, Spire.Doc.FileFormat.XPS);
                }
                else if (fileFormat == ReportFileFormats.Image)
                {
                    // Image output renders only page 0 as a bitmap and saves it as PNG, so later
                    // pages, and any persons on them, are not in the image.
                    System.Drawing.Image image = document.SaveToImages(0, ImageType.Bitmap);
                    image.Save(outputFile, ImageFormat.Png);
                }
                // Closes the document once the file is written; this is reached only on success.
                document.Close();
                return true;
            }
            catch (IOException)
            {
                // An I/O failure shows a short message dialog. Dispatcher.Invoke runs it on the UI
                // thread and blocks until the modal dialog closes, so it works whether or not the
                // caller is on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    CustomErrorView window = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    window.ShowDialog();
                });
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception is reported in full. The last frame of the exception's stack
                // trace belongs to this method, where the exception was caught, so line is the
                // line in SaveSchedule whose call failed, or 0 when no debug symbols are
                // available.
                var st = new StackTrace(ex, true);
                var line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The message starts with the method name and that line, then ex.ToString()
                    // with the type, message and stack trace.
                    CustomErrorLargeView window = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
                    {
                        Owner = System.Windows.Application.Current.MainWindow,
                        DataContext = this
                    };
                    window.ShowDialog();
                });
                return false;
            }
        }


        /// <summary>
        /// Formats one family member as up to four lines: FullNameReverseComma, the birth date in
        /// ShortDateFormat if known, a phone line, and an email line if there is any address.
        /// Trailing line breaks are trimmed so the table cell ends on text.
        /// </summary>
        private string GetFamilyPersonText(Person person)
        {
            string text = "";

            text = person.FullNameReverseComma + Environment.NewLine;
            if (person.DOB.HasValue)
            {
                text = text + JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth + ": " + person.DOB.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
            }

            // All phones share one line, each written as abbreviation, space, number and space.
            // The phone line is always added, so a member with no phones still has an empty line
            // before the email.
            string phone = "";
            if (!string.IsNullOrWhiteSpace(person.PhoneHome))
            {
                phone = phone + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + " " + person.PhoneHome + " ";
            }
            if (!string.IsNullOrWhiteSpace(person.PhoneCell))
            {
                phone = phone + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + " " + person.PhoneCell + " ";
            }
            if (!string.IsNullOrWhiteSpace(person.PhoneWork))
            {
                phone = phone + JWSchedulerDataObject.CongregationLanguageUI.WorkPhoneAbbreviation + " " + person.PhoneWork;
            }
            text = text + phone + Environment.NewLine;

            string email = person.Email;
            if (!string.IsNullOrWhiteSpace(person.Email2))
            {
                email = email + " & " + person.Email2;
            }
            if (!string.IsNullOrWhiteSpace(email))
            {
                text = text + JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + email + Environment.NewLine;
            }

            // TrimEnd strips breaks only at the end; an empty phone line in the middle stays.
            return text.TrimEnd(new char[] { '\r', '\n' });
        }


        /// <summary>
        /// Builds an emergency contact's text, each part on its own line: name and relationship,
        /// then contact details, then notes. A contact linked to a congregation person takes
        /// address, phones and email from that person's record; an unlinked contact uses the
        /// details entered on the contact itself.
        /// </summary>
        private string GetEmergencyContactInformation(EmergencyContact emergencyContact)
        {
            string text = emergencyContact.Name;
            if (emergencyContact.Relationship != "")
            {
                text = text + " (" + emergencyContact.Relationship + ")";
            }

            // A nonzero CongregationPersonID links the contact to a person in PersonsListHere; if
            // no such person is found, only the name, relationship and notes are printed.
            if (emergencyContact.CongregationPersonID != 0)
            {
                Person person = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);
                if (person != null)
                {
                    // A person with a linked address shows the address of the person whose
                    // PersonID equals their AddressID, and nothing if that person is missing or
                    // has no address; they do not fall back to their own address here.
                    if (person.LinkAddressToFamily)
                    {
                        Person familyHead = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == person.AddressID);
                        if (familyHead != null && !string.IsNullOrWhiteSpace(familyHead.Address))
                        {
                            text = text + Environment.NewLine + familyHead.Address;
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(person.Address))
                    {
                        text = text + Environment.NewLine + person.Address;
                    }

                    // Only home and mobile phones are listed. The phone line is added even when
                    // both are empty, which leaves an empty line.
                    string phone = "";
                    if (!string.IsNullOrWhiteSpace(person.PhoneHome))
                    {
                        phone = phone + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + " " + person.PhoneHome + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(person.PhoneCell))
                    {
                        phone = phone + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + " " + person.PhoneCell;
                    }
                    text = text + Environment.NewLine + phone;

                    string email = person.Email;
                    if (!string.IsNullOrWhiteSpace(person.Email2))
                    {
                        email = email + " & " + person.Email2;
                    }
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        text = text + Environment.NewLine + email;
                    }
                }
            }
            else
            {
                // Unlinked contacts list address, email, mobile and phone in that order, skipping
                // each one that equals the empty string.
                if (emergencyContact.Address != "")
                {
                    text = text + Environment.NewLine + emergencyContact.Address;
                }
                if (emergencyContact.Email != "")
                {
                    text = text + Environment.NewLine + emergencyContact.Email;
                }
                if (emergencyContact.Mobile != "")
                {
                    text = text + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.MobilePhoneAbbreviation + emergencyContact.Mobile;
                }
                if (emergencyContact.Phone != "")
                {
                    text = text + Environment.NewLine + JWSchedulerDataObject.CongregationLanguageUI.HomePhoneAbbreviation + emergencyContact.Phone;
                }
            }
            // Notes come last for both linked and unlinked contacts.
            if (emergencyContact.Notes != "")
            {
                text = text + Environment.NewLine + emergencyContact.Notes;
            }
            // Unlike the family member text, this result is not trimmed.
            return text;
        }
    }
}
