/*
 * Fills a JWSchedulerDataObject with a complete, randomly generated sample congregation in one
 * long sequential pass, raising CurrentProgress as it goes. It first sets congregation details,
 * events, announcements and field service groups, then adds circuits with visiting speakers,
 * attendance figures, members, families and emergency contacts. Only after members exist does it
 * pick office holders and schedule talks, field service meetings, public witnessing, territories,
 * maintenance duties and the circuit overseer's week. Later steps index into collections filled by
 * earlier ones (FieldServiceGroups, Families, Persons, PublicSpeakers, FieldServiceLocations,
 * CongregationEvents), so the order of the sections matters. The IDs it sets come from the data
 * object's NextID counters, numeric randomness uses the data object's shared Random, and names and
 * places come from the name-generator library.
 */
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using RandomNameGeneratorLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Holds no state apart from its four readonly sizing fields, so each call to
    /// ProcessSampleCongregation just adds another set of sample records to the data object it is
    /// given.
    /// </summary>
    class SampleCongregationGenerator
    {
        /// <summary>
        /// Number of members generated. The member loop slices indexes 0–99 into fixed bands with
        /// hard-coded bounds such as 16, 40, 92 and 96, so changing this value alone does not
        /// rescale those bands. It also sets the progress added per member: 100 / 400.0 = 0.25, or
        /// 25 points over the whole loop.
        /// </summary>
        readonly int MEMBERS_COUNT = 100;
        /// <summary>
        /// Used with &lt;= in both places it appears. The group loop therefore runs 0..8 and
        /// creates 9 groups, and members 0..8 become the 9 elders, one per group.
        /// </summary>
        readonly int GROUPS_COUNT = 8;
        /// <summary>
        /// Count of visiting-speaker congregations. Because the circuit test is i &lt; 12, loop
        /// indexes 1–11 (11 congregations) go to the first circuit and indexes 12–16 (5
        /// congregations) go to the second.
        /// </summary>
        readonly int PUBLIC_SPEAKER_CONGREGATIONS = 16;
        /// <summary>
        /// Speakers generated for each visiting congregation, giving 16 × 8 = 128 public speakers
        /// in all.
        /// </summary>
        readonly int PUBLIC_SPEAKERS_PER_CONGREGATION = 8;

        /// <summary>
        /// Runs every generation step in order against the given data object and returns true once
        /// they all finish. No shown path returns false, so a failure surfaces as an exception from
        /// one of the steps. Progress is reset to 0 and ends 76 points higher (10 + 25 + 10 + 10 +
        /// 10 + 5 + 3 + 3).
        /// </summary>
        public bool ProcessSampleCongregation(JWSchedulerDataObject JWSchedulerDataObject)
        {

            // Two generators are shared for the whole run: rng supplies person names, and pac
            // supplies place names for the congregation, groups, speaker congregations, addresses
            // and territory areas.
            PersonNameGenerator rng = new PersonNameGenerator();
            PlaceNameGenerator pac = new PlaceNameGenerator();

            // Progress restarts at 0 on each call. The increments below are plain additions to
            // this value, not fractions of the remaining work.
            JWSchedulerDataObject.CurrentProgress = 0;

            // Create Congregation
            JWSchedulerDataObject.Congregation.Name = pac.GenerateRandomPlaceName();
            // Both meeting times use the same fixed date part and differ only in the hour: 19:30
            // for midweek and 9:30 for the weekend.
            JWSchedulerDataObject.Congregation.MidweekMeetingTime = new DateTime(2020, 01, 01, 19, 30, 0);
            JWSchedulerDataObject.Congregation.WeekendMeetingTime = new DateTime(2020, 01, 01, 9, 30, 0);
            JWSchedulerDataObject.Congregation.CircuitOverseerName = rng.GenerateRandomMaleFirstAndLastName();
            // Random.Next(0, 9999) yields 0..9998 without zero padding, so contact numbers range
            // from "555-0" to "555-9998". The same pattern recurs for every generated phone below.
            JWSchedulerDataObject.Congregation.CircuitOverseerContact = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
            // GardenCareAssignByPeriod is set to 1 for the sample congregation.
            JWSchedulerDataObject.Congregation.GardenCareAssignByPeriod = 1;

            // Add congregation events (COs visits)
            DateTime startDate = DateTime.UtcNow.Date;
            // The visit starts on the Tuesday that GetNextWeekday returns for a date one month
            // ahead. The next line ends it on the Sunday found from that Tuesday, and the visit
            // activities at the end of the method use day offsets 0–5 from this start.
            startDate = Helpers.HelperMethods.GetNextWeekday(startDate.AddMonths(1), DayOfWeek.Tuesday);
            DateTime endDate = Helpers.HelperMethods.GetNextWeekday(startDate, DayOfWeek.Sunday);
            // The visit-activity section later finds this event by looking up the first
            // CircuitOverseer event. It therefore has to be added before that lookup runs, or the
            // lookup comes back empty.
            JWSchedulerDataObject.AddUpdateCongregationEvent(new CongregationEvent
            {
                ID = JWSchedulerDataObject.CongregationEventsNextID(),
                Type = Enums.EventTypes.CircuitOverseer,
                StartDate = startDate,
                EndDate = endDate,
                Name = JWSchedulerDataObject.ProgramUI.CircuitOverseer,
            });

            // The assembly event has only a StartDate, a Sunday about two months out. Its name is
            // the current year number, then the assembly label, then the overseer abbreviation in
            // parentheses.
            JWSchedulerDataObject.AddUpdateCongregationEvent(new CongregationEvent
            {
                ID = JWSchedulerDataObject.CongregationEventsNextID(),
                Type = Enums.EventTypes.Assembly,
                StartDate = Helpers.HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(2), DayOfWeek.Sunday),
                Name = DateTime.Now.Year.ToString() + " " + JWSchedulerDataObject.ProgramUI.CircuitAssembly + " (" + JWSchedulerDataObject.ProgramUI.CircuitOverseerAbbreviation + ")",
            });

            // add congregation announcements
            JWSchedulerDataObject.AddUpdateCongregationAnnouncement(new CongregationAnnouncement
            {
                ID = JWSchedulerDataObject.CongregationAnnouncementsNextID(),
                ExpiryDate = DateTime.Now.AddDays(14),
                Title = "This is a sample Announcement 1",
                Announcement = "This is the sample announcement 1 text",
                Link = "www.announcements.example"

            });
            // The two announcements expire 14 and 30 days from now, so the sample has one
            // shorter-lived and one longer-lived entry.
            JWSchedulerDataObject.AddUpdateCongregationAnnouncement(new CongregationAnnouncement
            {
                ID = JWSchedulerDataObject.CongregationAnnouncementsNextID(),
                ExpiryDate = DateTime.Now.AddDays(30),
                Title = "This is a sample Announcement 2",
                Announcement = "This is the sample announcement 2 text",
                Link = "www.announcements.example"

            });

            // Adding Field Service Groups
            for (int i = 0; i <= GROUPS_COUNT; i++)
            {
                // Groups are later read back by position: elder i takes FieldServiceGroups[i] and
                // servant i takes FieldServiceGroups[i - 8]. That pairing relies on these 9 groups
                // sitting at positions 0–8 of the collection.
                JWSchedulerDataObject.AddUpdateFieldServiceGroup(new FieldServiceGroup
                {
                    ID = JWSchedulerDataObject.FieldServiceGroupsNextID(),
                    Name = pac.GenerateRandomPlaceName(),
                });
            }

            // First progress step: 10 points once the congregation, events, announcements and
            // groups exist.
            JWSchedulerDataObject.CurrentProgress += 10;

            // Adding Circuits and Cong
            var cid1 = JWSchedulerDataObject.CircuitNextID();
            // Both circuit IDs are drawn before either circuit is added, so cid1 and cid2 are
            // consecutive counter values and can be referenced freely below.
            var cid2 = JWSchedulerDataObject.CircuitNextID();
            JWSchedulerDataObject.AddUpdateCircuit(new Circuit
            {
                ID = cid1,
                Name = "A-1"
            });
            JWSchedulerDataObject.AddUpdateCircuit(new Circuit
            {
                ID = cid2,
                Name = "A-2"
            });
            // The home congregation belongs to circuit A-1, along with the first 11 visiting
            // congregations.
            JWSchedulerDataObject.Congregation.CircuitID = cid1;
            // Creates each visiting congregation and then its 8 speakers. The speakers point back
            // to the congregation through pscid, so the congregation ID must be drawn before the
            // inner loop.
            for (int i = 1; i <= PUBLIC_SPEAKER_CONGREGATIONS; i++)
            {
                // Create Public Speaker Congregation
                var pscid = JWSchedulerDataObject.PublicSpeakerCongregationNextID();
                // Each visiting congregation meets on Sunday at 09:30. That time is parsed from a
                // time-only string, so Convert.ToDateTime attaches today's date. The COBE and PTC
                // fields get random names, phones and emails, and since the emails are just a
                // first name at a fixed domain, duplicates can occur.
                JWSchedulerDataObject.AddUpdatePublicSpeakerCongregation(new PublicSpeakerCongregation
                {
                    ID = pscid,
                    CircuitID = i < 12 ? cid1 : cid2,
                    Name = pac.GenerateRandomPlaceName(),
                    WeekendMeetingDay = DayOfWeek.Sunday,
                    WeekendMeetingTime = Convert.ToDateTime("09:30:00"),
                    COBEName = rng.GenerateRandomMaleFirstAndLastName(),
                    COBEPhone = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString(),
                    COBEEmail = rng.GenerateRandomMaleFirstName() + "@gmail.com",
                    PTCName = rng.GenerateRandomMaleFirstAndLastName(),
                    PTCPhone = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString(),
                    PTCEmail = rng.GenerateRandomMaleFirstName() + "@gmail.com"
                });

                // Add Public Speakers
                for (int j = 1; j <= PUBLIC_SPEAKERS_PER_CONGREGATION; j++)
                {
                    // Speaker records belong to the visiting congregation through pscid. They are
                    // stored in PublicSpeakers with their own ID counter, separate from the
                    // members' Persons collection.
                    Person person = new Person();
                    person.PersonID = JWSchedulerDataObject.PublicSpeakersNextID();
                    person.CongregationID = pscid;
                    person.FirstName = rng.GenerateRandomMaleFirstName();
                    person.LastName = rng.GenerateRandomLastName();
                    person.PhoneHome = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
                    person.PhoneCell = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
                    person.Email = rng.GenerateRandomLastName() + JWSchedulerDataObject.Random.Next(100, 999).ToString() + "@gmail.com";
                    // Builds four talk numbers, one from each band: 1–49, 51–89, 91–139 and
                    // 141–189, since the upper bounds are exclusive. They are joined with commas,
                    // for example "12,60,100,150".
                    person.PublicTalksCanGive = JWSchedulerDataObject.Random.Next(1, 50).ToString() + "," + JWSchedulerDataObject.Random.Next(51, 90).ToString() + "," + JWSchedulerDataObject.Random.Next(91, 140).ToString() + "," + JWSchedulerDataObject.Random.Next(141, 190).ToString();
                    // Next(2) returns 0 or 1, so this coin flip makes about half the speakers MS
                    // and half E.
                    if (JWSchedulerDataObject.Random.Next(2) == 1)
                    {
                        person.Privilege = Privilege.MS;
                    }
                    else
                    {
                        person.Privilege = Privilege.E;
                    }
                    // Speakers go through AddUpdatePublicSpeaker rather than AddUpdatePerson. That
                    // is why the elders and msms lookups and the speaker lists built later from
                    // Persons never include them.
                    JWSchedulerDataObject.AddUpdatePublicSpeaker(person);
                }
            }

            // Set Attendance

            foreach (MeetingAttendanceRecord m in JWSchedulerDataObject.MeetingAttendanceRecords.Where(x => x.Date < DateTime.Now && x.Date >= DateTime.Now.AddMonths(-37)))
            {
                // Only records dated within the last 37 months and before now are changed; others
                // keep their values, and an empty collection means nothing happens. Each of the
                // five weeks gets a midweek figure of 80–99 and a weekend figure of 90–119.
                m.Week1Midweek = JWSchedulerDataObject.Random.Next(80, 100);
                m.Week1Weekend = JWSchedulerDataObject.Random.Next(90, 120);

                m.Week2Midweek = JWSchedulerDataObject.Random.Next(80, 100);
                m.Week2Weekend = JWSchedulerDataObject.Random.Next(90, 120);

                m.Week3Midweek = JWSchedulerDataObject.Random.Next(80, 100);
                m.Week3Weekend = JWSchedulerDataObject.Random.Next(90, 120);

                m.Week4Midweek = JWSchedulerDataObject.Random.Next(80, 100);
                m.Week4Weekend = JWSchedulerDataObject.Random.Next(90, 120);

                m.Week5Midweek = JWSchedulerDataObject.Random.Next(80, 100);
                m.Week5Weekend = JWSchedulerDataObject.Random.Next(90, 120);
            }

            // Add Members
            for (int i = 0; i < MEMBERS_COUNT; i++)
            {
                // Adds 0.25 per member (100 / 400.0). The double literal stops the division from
                // truncating to 0, which integer division would do.
                JWSchedulerDataObject.CurrentProgress += MEMBERS_COUNT / 400.0;

                Person person = new Person();
                // Every member belongs to the home congregation through Congregation.ID. Visiting
                // speakers use their own congregation IDs instead.
                person.CongregationID = JWSchedulerDataObject.Congregation.ID;
                person.PersonID = JWSchedulerDataObject.PersonsNextID();
                person.LastName = rng.GenerateRandomLastName();
                person.PhoneHome = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
                person.PhoneCell = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
                person.PhoneWork = "555-" + JWSchedulerDataObject.Random.Next(0, 9999).ToString();
                // The PIN comes from the data object's own generator rather than from Random, so
                // its format and uniqueness follow that method.
                person.PIN = JWSchedulerDataObject.PersonsGeneratePIN();
                // Address pattern: a house number from 1–998, a place name plus " Street, ", a
                // second place name as the town, and a five-digit code from 10000–99998.
                person.Address = JWSchedulerDataObject.Random.Next(1, 999).ToString() + " " + pac.GenerateRandomPlaceName() + " Street, " + pac.GenerateRandomPlaceName() + " " + JWSchedulerDataObject.Random.Next(10000, 99999).ToString();
                // The email is DisplayName with spaces removed and lower-cased, taken at this
                // point in the loop. FirstName is only assigned later, in the band branches, so
                // moving that assignment earlier would change the generated address.
                person.Email = person.DisplayName.Replace(" ", "").ToLower() + "@gmail.com";
                // DOB year is this year minus 25–69, the month is 1–11 and the day is 1–27.
                // Capping the day at 27 keeps every month valid, including February.
                person.DOB = new DateTime(DateTime.Now.Year - JWSchedulerDataObject.Random.Next(25, 70), JWSchedulerDataObject.Random.Next(1, 12), JWSchedulerDataObject.Random.Next(1, 28));
                // Baptism follows DOB by 18–29 years, 1–11 months and 1–29 days. For example, 10
                // March with +20y +3m +5d gives 15 June twenty years later.
                person.DateOfBaptism = person.DOB.Value.AddYears(JWSchedulerDataObject.Random.Next(18, 30)).AddMonths(JWSchedulerDataObject.Random.Next(1, 12)).AddDays(JWSchedulerDataObject.Random.Next(1, 30));
                // DateOfFirstMonth starts equal to baptism. The UBP bands later null only
                // DateOfBaptism and keep this value, while the non-publisher bands null both.
                person.DateOfFirstMonth = person.DateOfBaptism;

                // Adding field service data and optionally setting pioneer status
                JWSchedulerDataObject.AddUpdatePerson(person);

                // Every sixth member (0, 6, 12 … 96, 17 people in all) becomes a regular pioneer,
                // whatever band the index falls in. This runs before the band code so the bands
                // can test PioneerStatus and leave the pioneer reports written here untouched.
                if (i % 6 == 0)
                {
                    person.PioneerStatus = Enums.PioneerStatusTypes.RegularPioneer;
                    person.UseForPublicWitnessing = true;
                    // DateOfRP is baptism plus 1–4 years and 1–11 months. It is computed before
                    // any band nulls DateOfBaptism, so .Value is still set at this point for every
                    // member.
                    person.DateOfRP = person.DateOfBaptism.Value.AddYears(JWSchedulerDataObject.Random.Next(1, 5)).AddMonths(JWSchedulerDataObject.Random.Next(1, 12));
                    // RPNumber is a six-digit value from 100000–999998.
                    person.RPNumber = JWSchedulerDataObject.Random.Next(100000, 999999).ToString();
                    // Only reports at least a month old are filled, so the current month stays
                    // blank. The query is lazy and is evaluated when the foreach enumerates it.
                    var PublisherReportPioneers = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date <= DateTime.Now.AddMonths(-1));
                    foreach (PublisherReport report in PublisherReportPioneers)
                    {
                        // Pioneer ranges, with exclusive upper bounds: placements 5–19, video
                        // showings 5–14, hours 50–89, return visits 10–19 and Bible studies 2–5.
                        report.Placements = JWSchedulerDataObject.Random.Next(5, 20);
                        report.VideoShowings = JWSchedulerDataObject.Random.Next(5, 15);
                        report.Hours = JWSchedulerDataObject.Random.Next(50, 90);
                        report.ReturnVisits = JWSchedulerDataObject.Random.Next(10, 20);
                        report.BibleStudies = JWSchedulerDataObject.Random.Next(2, 6);
                        // Next(3) == 1 gives about one report in three a credit of 10–19 with a
                        // fixed remark.
                        if (JWSchedulerDataObject.Random.Next(3) == 1)
                        {
                            report.Credit = JWSchedulerDataObject.Random.Next(10, 20);
                            report.Remarks = "Bethel Remote Work";
                        }
                    }
                }
                // CustomInformation1 is set for every member, whatever band they fall in.
                person.CustomInformation1 = true;

                // Members 0–8 (9 people, since the test is <=) are elders and overseers of group
                // i. Each one heads a new family named "LastName (FirstName)".
                if (i <= GROUPS_COUNT)
                {
                    person.FirstName = rng.GenerateRandomMaleFirstName();
                    person.Gender = Gender.Male;
                    person.Privilege = Privilege.E;
                    // Uses index i directly, so elder 0 gets the group at position 0 and elder 8
                    // the group at position 8.
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[i].ID;
                    person.GroupResponsibility = GroupResponsibilities.Overseer;
                    person.FamilyHead = true;
                    // The family takes this person as head and copies its ID and name back onto
                    // the person. Families must exist before the later members pick random
                    // families to join.
                    Family family = new Family
                    {
                        ID = JWSchedulerDataObject.FamiliesNextID(),
                        FamilyHeadID = person.PersonID,
                        Name = person.LastName + " (" + person.FirstName + ")",
                    };
                    JWSchedulerDataObject.AddUpdateFamily(family);
                    person.FamilyID = family.ID;
                    person.FamilyName = family.Name;
                    // Chained assignment sets every listed flag to true. Among members, only
                    // elders get UseForPublicTalksLocal, UseForPublicTalksAway and UseForCBS here,
                    // so the local and away speaker lists built later contain just these 9 people.
                    person.KingdomHallKey = person.UseForChairman = person.UseForAuxiliaryCounselor = person.UseForPrayers = person.UseForTreasuresTalk = person.UseForLivingParts = person.UseForCBS = person.UseForWeekendChairman = person.UseForWatchtowerReader = person.UseForPublicTalksLocal = person.UseForPublicTalksAway = person.UseForHospitality = person.UseForPublicWitnessing = person.UseForConductFSGroups = person.UseForDuty1 = true;
                    person.PublicTalksCanGive = JWSchedulerDataObject.Random.Next(1, 50).ToString() + "," + JWSchedulerDataObject.Random.Next(51, 90).ToString() + "," + JWSchedulerDataObject.Random.Next(91, 140).ToString() + "," + JWSchedulerDataObject.Random.Next(141, 190).ToString();
                    // Elders who are already pioneers (indexes 0 and 6) skip this block, so their
                    // pioneer figures stay in place.
                    if (person.PioneerStatus != Enums.PioneerStatusTypes.RegularPioneer)
                    {
                        var PublisherReportOverseers = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date <= DateTime.Now.AddMonths(-1));
                        foreach (PublisherReport report in PublisherReportOverseers)
                        {
                            // Ranges for publishers who are not pioneers: placements 2–14, video
                            // showings 2–9, return visits 2–14 and Bible studies 0–2.
                            report.Placements = JWSchedulerDataObject.Random.Next(2, 15);
                            report.VideoShowings = JWSchedulerDataObject.Random.Next(2, 10);
                            // Next(1, 10) returns 1–9, so the value 5 (about one report in nine)
                            // sets AP with 50–59 hours. Otherwise hours are 5–19.
                            if (JWSchedulerDataObject.Random.Next(1, 10) == 5)
                            {
                                report.AP = true;
                                report.Hours = JWSchedulerDataObject.Random.Next(50, 60);
                            }
                            else
                            {
                                report.Hours = JWSchedulerDataObject.Random.Next(5, 20);
                            }
                            report.ReturnVisits = JWSchedulerDataObject.Random.Next(2, 15);
                            report.BibleStudies = JWSchedulerDataObject.Random.Next(0, 3);
                            // Next(10) == 1 puts the "Construction" remark on about one report in
                            // ten.
                            if (JWSchedulerDataObject.Random.Next(10) == 1)
                            {
                                report.Remarks = "Construction";
                            }
                        }
                    }
                }
                else if (i <= 16)
                {
                    // Members 9–16 (8 people) are MS and group assistants. The group index i − 8
                    // gives positions 1–8, which pairs each servant with the group at that
                    // position.
                    person.FirstName = rng.GenerateRandomMaleFirstName();
                    person.Gender = Gender.Male;
                    person.Privilege = Privilege.MS;
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[i - GROUPS_COUNT].ID;
                    person.GroupResponsibility = GroupResponsibilities.Assistant;
                    // Servants get a different flag set from elders: readers, gems, hospitality
                    // and several duty flags, but none of the public-talk flags.
                    person.KingdomHallKey = person.UseForPrayers = person.UseForTreasuresGems = person.UseForLivingParts = person.UseForCBSReader = person.UseForWeekendChairman = person.UseForWatchtowerReader = person.UseForHospitality = person.UseForPublicWitnessing = person.UseForConductFSGroups = person.UseForDuty1 = person.UseForDuty2 = person.UseForDuty3 = person.UseForDuty5 = person.UseForDuty6 = person.UseForDuty7 = true;
                    // Like elders, each servant heads a new family, so 17 families exist before
                    // the next band starts.
                    person.FamilyHead = true;
                    Family family = new Family
                    {
                        ID = JWSchedulerDataObject.FamiliesNextID(),
                        FamilyHeadID = person.PersonID,
                        Name = person.LastName + " (" + person.FirstName + ")",
                    };
                    JWSchedulerDataObject.AddUpdateFamily(family);
                    person.FamilyID = family.ID;
                    person.FamilyName = family.Name;
                    // Index 12 is the pioneer in this band and keeps its pioneer figures.
                    if (person.PioneerStatus != Enums.PioneerStatusTypes.RegularPioneer)
                    {
                        var PublisherReportMinisterials = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date <= DateTime.Now.AddMonths(-1));
                        foreach (PublisherReport report in PublisherReportMinisterials)
                        {
                            report.Placements = JWSchedulerDataObject.Random.Next(2, 15);
                            report.VideoShowings = JWSchedulerDataObject.Random.Next(2, 10);
                            if (JWSchedulerDataObject.Random.Next(1, 10) == 5)
                            {
                                report.AP = true;
                                report.Hours = JWSchedulerDataObject.Random.Next(50, 60);
                            }
                            else
                            {
                                report.Hours = JWSchedulerDataObject.Random.Next(5, 20);
                            }
                            report.ReturnVisits = JWSchedulerDataObject.Random.Next(2, 15);
                            report.BibleStudies = JWSchedulerDataObject.Random.Next(0, 3);
                            if (JWSchedulerDataObject.Random.Next(10) == 1)
                            {
                                report.Remarks = "Construction";
                            }
                        }
                    }
                }
                else if (i <= 40)
                {
                    // Members 17–40 (24 people) are brothers. Indexes 37–40 get UBP and lose
                    // DateOfBaptism. Indexes 17–36 are PUB with duty 8, and on a coin flip they
                    // also get duties 1, 2, 3, 5 and 6.
                    person.FirstName = rng.GenerateRandomMaleFirstName();
                    person.Gender = Gender.Male;
                    if (i > 36)
                    {
                        person.Privilege = Privilege.UBP;
                        person.DateOfBaptism = null;
                    }
                    else
                    {
                        person.Privilege = Privilege.PUB;
                        person.UseForDuty8 = true;
                        if (JWSchedulerDataObject.Random.Next(2) == 1)
                        {
                            person.UseForDuty1 = person.UseForDuty2 = person.UseForDuty3 = person.UseForDuty5 = person.UseForDuty6 = true;
                        }
                    }
                    // The group is chosen uniformly from all 9 groups, because Next(Count) returns
                    // 0..Count − 1.
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceGroups.Count())].ID;

                    // Next(1, 6) gives 1–5, and any value above 1 (four chances in five) makes the
                    // person a student.
                    if (JWSchedulerDataObject.Random.Next(1, 6) > 1)
                    {
                        person.CLMStudent = true;
                    }
                    else
                    {
                        person.CLMStudent = false;
                    }

                    // Add assignment groups for students
                    if (person.CLMStudent)
                    {
                        // Brother students get Bible reading, student talk, every apply part and
                        // hospitality.
                        person.UseForTreasuresBR = person.UseForApplyStudentTalk = person.UseForApplyIC = person.UseForApplyRV = person.UseForApplyBS = person.UseForApplyAssistant = person.UseForHospitality = true;

                        // Filter by meeting
                        int decision = JWSchedulerDataObject.Random.Next(1, 5);

                        if (decision == 3)
                        {
                            person.AllowedHall = (int)HallTypes.MainOnly;
                        }
                        else if (decision == 4)
                        {
                            person.AllowedHall = (int)HallTypes.AuxOnly;
                        }

                    }

                    // Half the brothers start their own family and the rest join a random existing
                    // family. That draw needs Families to be non-empty, which holds by now because
                    // elders and servants added 17 families.
                    if (JWSchedulerDataObject.Random.Next(2) == 1)
                    {
                        person.FamilyHead = true;
                        Family family = new Family
                        {
                            ID = JWSchedulerDataObject.FamiliesNextID(),
                            FamilyHeadID = person.PersonID,
                            Name = person.LastName + " (" + person.FirstName + ")",
                        };
                        JWSchedulerDataObject.AddUpdateFamily(family);
                        person.FamilyID = family.ID;
                        person.FamilyName = family.Name;
                    }
                    else
                    {
                        // Next(0, Count) picks any family, including ones created for earlier
                        // brothers in this band.
                        var family = JWSchedulerDataObject.Families[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Families.Count())];
                        person.FamilyID = family.ID;
                        person.FamilyName = family.Name;
                    }

                    // Indexes 18, 24, 30 and 36 are the pioneers in this band and are skipped
                    // here.
                    if (person.PioneerStatus != Enums.PioneerStatusTypes.RegularPioneer)
                    {
                        var PublisherReportPublisherMales = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date <= DateTime.Now.AddMonths(-1));
                        foreach (PublisherReport report in PublisherReportPublisherMales)
                        {
                            report.Placements = JWSchedulerDataObject.Random.Next(2, 15);
                            report.VideoShowings = JWSchedulerDataObject.Random.Next(2, 10);
                            if (JWSchedulerDataObject.Random.Next(1, 10) == 5)
                            {
                                report.AP = true;
                                report.Hours = JWSchedulerDataObject.Random.Next(50, 60);
                            }
                            else
                            {
                                report.Hours = JWSchedulerDataObject.Random.Next(5, 20);
                            }
                            report.ReturnVisits = JWSchedulerDataObject.Random.Next(2, 15);
                            report.BibleStudies = JWSchedulerDataObject.Random.Next(0, 3);
                            if (JWSchedulerDataObject.Random.Next(10) == 1)
                            {
                                report.Remarks = "Construction";
                            }
                        }
                    }
                }
                else if (i <= 92)
                {
                    // Members 41–92 (52 people) are sisters. Indexes 89–92 get UBP and lose
                    // DateOfBaptism, and 41–88 are PUB. They never start a family and always join
                    // a random existing one.
                    person.FirstName = rng.GenerateRandomFemaleFirstName();
                    person.Gender = Gender.Female;
                    if (i > 88)
                    {
                        person.Privilege = Privilege.UBP;
                        person.DateOfBaptism = null;
                    }
                    else
                    {
                        person.Privilege = Privilege.PUB;
                    }
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceGroups.Count())].ID;

                    if (JWSchedulerDataObject.Random.Next(1, 6) > 1)
                    {
                        person.CLMStudent = true;
                    }
                    else
                    {
                        person.CLMStudent = false;
                    }

                    // Add assignment groups for students
                    if (person.CLMStudent)
                    { 
                        // Sister students get hospitality and the UseForApplyIC, UseForApplyRV,
                        // UseForApplyBS and UseForApplyAssistant parts. Unlike the brothers, they
                        // get no Bible-reading or student-talk flags.
                        person.UseForHospitality = person.UseForApplyIC = person.UseForApplyRV = person.UseForApplyBS = person.UseForApplyAssistant = true;
                        
                        // Filter by meeting
                        int decision = JWSchedulerDataObject.Random.Next(1, 5);

                        if (decision == 3 )
                        {
                            person.AllowedHall = (int)HallTypes.MainOnly;
                        }
                        else if (decision == 4)
                        {
                            person.AllowedHall = (int)HallTypes.AuxOnly;
                        }
                    }

                    // Sisters join a random existing family. Families at this point include all 17
                    // made for office holders plus those started by brothers.
                    var family = JWSchedulerDataObject.Families[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Families.Count())];
                    person.FamilyID = family.ID;
                    person.FamilyName = family.Name;

                    // Pioneers in this band (42, 48 … 90) keep the figures written in the pioneer
                    // block.
                    if (person.PioneerStatus != Enums.PioneerStatusTypes.RegularPioneer)
                    {
                        var PublisherReportPublisherFemales = JWSchedulerDataObject.PublisherReports.Where(x => x.PersonID == person.PersonID && x.Date <= DateTime.Now.AddMonths(-1));
                        foreach (PublisherReport report in PublisherReportPublisherFemales)
                        {
                            report.Placements = JWSchedulerDataObject.Random.Next(2, 15);
                            report.VideoShowings = JWSchedulerDataObject.Random.Next(2, 10);
                            if (JWSchedulerDataObject.Random.Next(1, 10) == 5)
                            {
                                report.AP = true;
                                report.Hours = JWSchedulerDataObject.Random.Next(50, 60);
                            }
                            else
                            {
                                report.Hours = JWSchedulerDataObject.Random.Next(5, 20);
                            }
                            report.ReturnVisits = JWSchedulerDataObject.Random.Next(2, 15);
                            report.BibleStudies = JWSchedulerDataObject.Random.Next(0, 3);
                            if (JWSchedulerDataObject.Random.Next(10) == 1)
                            {
                                report.Remarks = "Construction";
                            }
                        }
                    }
                }
                else if (i <= 96)
                {
                    // Members 93–96 (4 people) are male non-publishers with both dates cleared,
                    // half of them marked as children. Only index 96 gets report figures, from the
                    // pioneer block.
                    person.FirstName = rng.GenerateRandomMaleFirstName();
                    person.Gender = Gender.Male;
                    person.Privilege = Privilege.No;
                    person.DateOfBaptism = null;
                    person.DateOfFirstMonth = null;
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceGroups.Count())].ID;
                    if (JWSchedulerDataObject.Random.Next(2) == 1)
                    {
                        person.Child = true;
                    }
                    else
                    {
                        person.Child = false;
                    }
                    var family = JWSchedulerDataObject.Families[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Families.Count())];
                    person.FamilyID = family.ID;
                    person.FamilyName = family.Name;
                }
                else
                {
                    // The remaining members 97–99 (3 people) are female non-publishers and follow
                    // the same rules as the previous band.
                    person.FirstName = rng.GenerateRandomFemaleFirstName();
                    person.Gender = Gender.Female;
                    person.Privilege = Privilege.No;
                    person.DateOfBaptism = null;
                    person.DateOfFirstMonth = null;
                    person.FieldServiceGroupID = JWSchedulerDataObject.FieldServiceGroups[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceGroups.Count())].ID;
                    if (JWSchedulerDataObject.Random.Next(2) == 1)
                    {
                        person.Child = true;
                    }
                    else
                    {
                        person.Child = false;
                    }
                    var family = JWSchedulerDataObject.Families[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Families.Count())];
                    person.FamilyID = family.ID;
                    person.FamilyName = family.Name;
                }

            }

            // Add Emergency Contacts
            JWSchedulerDataObject.CurrentProgress += 10;
            // Every person gets two emergency contacts: a fellow member labelled "Spouse" with
            // order 0, and an outside name labelled "Friend" with order 1.
            foreach (Person p in JWSchedulerDataObject.Persons)
            {
                // The candidates are all persons whose ID differs from p's, so the array holds
                // Count − 1 entries. Next(0, Count − 1) yields 0..Count − 2, which matches its
                // valid indexes; with 100 members that is 0–98 over 99 others. A collection with a
                // single person would leave the array empty and the index would throw.
                var person = JWSchedulerDataObject.Persons.Where(x => x.ID != p.ID).ToArray()[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Persons.Count - 1)];
                JWSchedulerDataObject.AddUpdateEmergencyContact(new EmergencyContact
                {
                    ID = JWSchedulerDataObject.EmergencyContactsNextID(),
                    PersonID = p.PersonID,
                    Order = 0,
                    Name = person.DisplayName,
                    CongregationPersonID = person.PersonID,
                    Relationship = "Spouse"
                });
                // The outside contact's phone is "555-" then two unpadded numbers from 0–998
                // joined by "-", for example "555-7-412".
                JWSchedulerDataObject.AddUpdateEmergencyContact(new EmergencyContact
                {
                    ID = JWSchedulerDataObject.EmergencyContactsNextID(),
                    PersonID = p.PersonID,
                    Order = 1,
                    Name = rng.GenerateRandomFirstAndLastName(),
                    Phone = "555-" + JWSchedulerDataObject.Random.Next(0, 999).ToString() + "-" + JWSchedulerDataObject.Random.Next(0, 999).ToString(),
                    Relationship = "Friend"
                });
            }
            // Add Overseers
            var elders = JWSchedulerDataObject.Persons.Where(x => x.Privilege == Enums.Privilege.E).ToArray();
            // elders and msms hold only persons whose Privilege is E or MS, which from the member
            // bands means 9 and 8 people. Both must be non-empty, and each role below is an
            // independent draw, so one person can hold several roles.
            var msms = JWSchedulerDataObject.Persons.Where(x => x.Privilege == Enums.Privilege.MS).ToArray();
            // Elder roles are each filled by a uniform draw over the elders array.
            JWSchedulerDataObject.Congregation.COBEPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.COBEAssistant1PersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.SecretaryPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.ServiceOverseerPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.LMMOPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.WatchtowerStudyConductorPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.AuxiliaryCounselorPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.PublicTalkCoordinatorPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            JWSchedulerDataObject.Congregation.MaintenanceCoordinatorPersonID = elders[JWSchedulerDataObject.Random.Next(elders.Count())].PersonID;
            // Servant roles are each filled by a uniform draw over the msms array.
            JWSchedulerDataObject.Congregation.AttendantsServantPersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.AttendantsServantAssistant1PersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.SoundAndVideoServantPersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.TerritoryServantPersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.AccountsServantPersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.PublicTalkCoordinatorAssistant1PersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.MaintenanceCoordinatorAssistant1PersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            JWSchedulerDataObject.Congregation.CleaningCoordinatorPersonID = msms[JWSchedulerDataObject.Random.Next(msms.Count())].PersonID;
            //Add Local Speaker Assignments

            JWSchedulerDataObject.CurrentProgress += 10;
            // Only elders have UseForPublicTalksLocal set by the member loop, so this list holds 9
            // people. It must be non-empty, or the first local assignment indexes past its end.
            List<Person> publictalksuserlocal = JWSchedulerDataObject.Persons.Where(x => x.UseForPublicTalksLocal).ToList();
            bool assignLocalSpeaker = true;
            int localSpeakerIndex = 0;

            // Loops over Saturdays from about 48 months back to 6 months ahead, alternating a home
            // speaker and a visiting speaker, starting with home. With 9 home speakers the order
            // is local[0], visitor, local[1], visitor … local[8], visitor, local[0], so each home
            // speaker recurs every 18 weeks.
            for (DateTime talkDate = Helpers.HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-48), DayOfWeek.Saturday); talkDate <= DateTime.Now.AddMonths(6); talkDate = talkDate.AddDays(7))
            {
                // Toggle assignment between congregational and public speaker
                if (localSpeakerIndex == publictalksuserlocal.Count())
                {
                    // The wrap check runs before the list is indexed, so after local[8] the index
                    // reaches 9 and is reset to 0 on the next home week.
                    localSpeakerIndex = 0;
                }

                if (assignLocalSpeaker)
                {
                    assignLocalSpeaker = false;
                    // OutlineNumber is a random 0-based index below the outline count, not a
                    // number taken from the speaker's own talk list. The trailing true is passed
                    // through to AddUpdateAssignment.
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment
                    {
                        ID = JWSchedulerDataObject.AssignmentNextID(),
                        Date = talkDate,
                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                        PersonID = publictalksuserlocal[localSpeakerIndex].PersonID,
                        PublicSpeakerCongregationID = JWSchedulerDataObject.Congregation.ID,
                        OutlineNumber = JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.ProgramLanguageOutlines.Count()),
                        OutlineName = "",
                    },
                    true);
                    localSpeakerIndex++;
                }
                else
                {
                    assignLocalSpeaker = true;
                    // Visiting weeks pick a random speaker from PublicSpeakers and tag the
                    // assignment with that speaker's own congregation ID.
                    Person person = JWSchedulerDataObject.PublicSpeakers[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.PublicSpeakers.Count())];
                    JWSchedulerDataObject.AddUpdateAssignment(new Assignment
                    {
                        ID = JWSchedulerDataObject.AssignmentNextID(),
                        Date = talkDate,
                        Type = Enums.AssignmentTypes.LocalPublicTalk,
                        PersonID = person.PersonID,
                        PublicSpeakerCongregationID = person.CongregationID,
                        OutlineNumber = JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.ProgramLanguageOutlines.Count()),
                        OutlineName = "",
                    },
                    true);
                }
            }

            //Add Away Speaker Assignments
            JWSchedulerDataObject.CurrentProgress += 10;
            // Away talks draw from members flagged UseForPublicTalksAway, which the member loop
            // sets only for the 9 elders.
            var publictalksuseraway = JWSchedulerDataObject.Persons.Where(x => x.UseForPublicTalksAway).ToArray();
            // Loops over Saturdays from 12 months back to one year ahead, adding one away talk per
            // week with a random speaker sent to a random visiting congregation.
            for (DateTime talkDate = Helpers.HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-12), DayOfWeek.Saturday); talkDate <= DateTime.Now.AddYears(1); talkDate = talkDate.AddDays(7))
            {
                Person person = publictalksuseraway[JWSchedulerDataObject.Random.Next(publictalksuseraway.Count())];
                // OutlineNumber is picked from the speaker's PublicTalkNumbersCanGive, so that
                // collection must be non-empty for every away speaker.
                JWSchedulerDataObject.AddUpdateAssignment(new Assignment
                {
                    ID = JWSchedulerDataObject.AssignmentNextID(),
                    Date = talkDate,
                    Type = Enums.AssignmentTypes.AwayPublicTalk,
                    PersonID = person.PersonID,
                    PublicSpeakerCongregationID = JWSchedulerDataObject.Congregation.ID,
                    OutgoingTalkCongregationID = JWSchedulerDataObject.PublicSpeakerCongregations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.PublicSpeakerCongregations.Count())].ID,
                    OutlineNumber = person.PublicTalkNumbersCanGive[JWSchedulerDataObject.Random.Next(person.PublicTalkNumbersCanGive.Count())],
                });
            }

            // Add Field Service Locations
            for (int i = 0; i < 10; i++)
            {
                // Adds ten home locations, each named after a random member's last name plus "'s
                // Home", with a generated street address. Names can repeat because the member draw
                // can repeat.
                JWSchedulerDataObject.AddUpdateFieldServiceLocation(new FieldServiceLocation
                {
                    ID = JWSchedulerDataObject.FieldServiceLocationsNextID(),
                    Name = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.Persons.Count)].LastName + "'s Home",
                    Address = JWSchedulerDataObject.Random.Next(1, 999).ToString() + " " + pac.GenerateRandomPlaceName() + " Street, " + pac.GenerateRandomPlaceName() + " " + JWSchedulerDataObject.Random.Next(10000, 99999).ToString()
                });
            }

            // Add Fieldservice meetings
            var congElders = JWSchedulerDataObject.Persons.Where(x => x.UseForConductFSGroups).ToList();
            // UseForConductFSGroups is set for the 9 elders and 8 servants, giving 17 candidate
            // conductors. Weeks start on the Monday GetNextWeekday finds from one month back and
            // run to one month ahead. Each week adds ten meetings at fixed day offsets from that
            // Monday: two on day 0, one on day 1, three on day 2, one each on days 3 and 4, one on
            // day 5 and one on day 6.
            for (DateTime fsgDate = Helpers.HelperMethods.GetNextWeekday(DateTime.UtcNow.Date.AddMonths(-1), DayOfWeek.Monday); fsgDate <= DateTime.Now.AddMonths(1); fsgDate = fsgDate.AddDays(7))
            {
                // Time always takes its year, month and day from fsgDate, so only its hour and
                // minute differ between meetings, while Date carries the day offset. Conductor and
                // location are uniform random picks, and the location can be any of the 10 homes
                // added above.
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate,
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 9, 30, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate,
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 13, 30, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                // Day 1 has a single evening meeting at 19:00.
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(1),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 19, 00, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                // Day 2 has three meetings, at 7:00, 10:00 and 13:15.
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(2),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 7, 00, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(2),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 10, 00, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(2),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 13, 15, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(3),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 9, 30, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(4),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 9, 30, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
                // This day-5 entry sets only an ID and Date, with no Time, conductor or location.
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(5)
                }, false);
                // Day 6 has a single meeting at 14:00.
                JWSchedulerDataObject.AddUpdateFieldServiceMeeting(new FieldServiceMeeting
                {
                    ID = JWSchedulerDataObject.FieldServiceMeetingsNextID(),
                    Date = fsgDate.AddDays(6),
                    Time = new DateTime(fsgDate.Year, fsgDate.Month, fsgDate.Day, 14, 00, 0),
                    ConductorID = congElders[JWSchedulerDataObject.Random.Next(0, congElders.Count())].PersonID,
                    LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                }, false);
            }

            // Add Locations for public witnessing
            var location1 = JWSchedulerDataObject.FieldServiceLocationsNextID();
            // The three public witnessing sites are stored as ordinary FieldServiceLocations.
            // Their IDs are drawn before they are added and are linked to the cart records below
            // through LocationID.
            var location2 = JWSchedulerDataObject.FieldServiceLocationsNextID();
            var location3 = JWSchedulerDataObject.FieldServiceLocationsNextID();
            JWSchedulerDataObject.AddUpdateFieldServiceLocation(new FieldServiceLocation
            {
                ID = location1,
                Name = "Central Park"
            }, false);
            JWSchedulerDataObject.AddUpdateFieldServiceLocation(new FieldServiceLocation
            {
                ID = location2,
                Name = "West Station"
            }, false);
            JWSchedulerDataObject.AddUpdateFieldServiceLocation(new FieldServiceLocation
            {
                ID = location3,
                Name = "City University - South Gate"
            }, false);

            // Public witnessing IDs all come from the location ID draw. The first three go to
            // loc1id, loc2id and loc3id, and the following six go to shifts. The three locations
            // added below use loc1id, loc2id and loc3id.
            var loc1id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc2id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc3id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc1shift1id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc1shift2id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc2shift1id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc2shift2id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc3shift1id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();
            var loc3shift2id = JWSchedulerDataObject.PublicWitnessingLocationsNextID();

            // Location 1 has two Monday shifts, 9:00–10:30 and 10:30–12:00, with two persons each.
            // Start and end times share one fixed date, so only the time of day varies.
            ObservableCollection<PublicWitnessingShift> loc1shifts = new ObservableCollection<PublicWitnessingShift>
            {
                new PublicWitnessingShift
                {
                    ID = loc1shift1id,
                    DayOfWeek = (int)DayOfWeek.Monday,
                    PublicWitnessingLocationID = loc1id,
                    StartTime = new DateTime(2000, 1, 1, 9, 0, 0),
                    EndTime = new DateTime(2000, 1, 1, 10, 30, 0),
                    MaxPersons = 2,
                },
                new PublicWitnessingShift
                {
                    ID = loc1shift2id,
                    DayOfWeek = (int)DayOfWeek.Monday,
                    PublicWitnessingLocationID = loc1id,
                    StartTime = new DateTime(2000, 1, 1, 10, 30, 0),
                    EndTime = new DateTime(2000, 1, 1, 12, 0, 0),
                    MaxPersons = 2,
                },
            };

            // Location 2 has a Tuesday 7:00–9:00 shift and a Wednesday 6:30–7:30 shift, with up to
            // three persons each.
            ObservableCollection<PublicWitnessingShift> loc2shifts = new ObservableCollection<PublicWitnessingShift>
            {
                new PublicWitnessingShift
                {
                    ID = loc2shift1id,
                    DayOfWeek = (int)DayOfWeek.Tuesday,
                    PublicWitnessingLocationID = loc2id,
                    StartTime = new DateTime(2000, 1, 1, 7, 0, 0),
                    EndTime = new DateTime(2000, 1, 1, 9, 0, 0),
                    MaxPersons = 3,
                },
                new PublicWitnessingShift
                {
                    ID = loc2shift2id,
                    DayOfWeek = (int)DayOfWeek.Wednesday,
                    PublicWitnessingLocationID = loc2id,
                    StartTime = new DateTime(2000, 1, 1, 6, 30, 0),
                    EndTime = new DateTime(2000, 1, 1, 7, 30, 0),
                    MaxPersons = 3,
                }
            };

            // Location 3 has a Friday 10:00–11:00 shift and a Saturday 14:30–15:30 shift, with up
            // to two persons each.
            ObservableCollection<PublicWitnessingShift> loc3shifts = new ObservableCollection<PublicWitnessingShift>
            {
                new PublicWitnessingShift
                {
                    ID = loc3shift1id,
                    DayOfWeek = (int)DayOfWeek.Friday,
                    PublicWitnessingLocationID = loc3id,
                    StartTime = new DateTime(2000, 1, 1, 10, 00, 0),
                    EndTime = new DateTime(2000, 1, 1, 11, 00, 0),
                    MaxPersons = 2,
                },
                new PublicWitnessingShift
                {
                    ID = loc3shift2id,
                    DayOfWeek = (int)DayOfWeek.Saturday,
                    PublicWitnessingLocationID = loc3id,
                    StartTime = new DateTime(2000, 1, 1, 14, 30, 0),
                    EndTime = new DateTime(2000, 1, 1, 15, 30, 0),
                    MaxPersons = 2,
                }
            };

            // Add Locations 
            JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(new PublicWitnessingLocation
            {
                ID = loc1id,
                CartNumber = "1",
                LocationID = location1,
                PublicWitnessingShifts = loc1shifts
            }, false);
            // Each cart record ties its ID to a FieldServiceLocation and carries its shift
            // collection, and the shifts' PublicWitnessingLocationID already points back to that
            // ID. CartNumber is free text, so a value such as "2 and 3" is allowed.
            JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(new PublicWitnessingLocation
            {
                ID = loc2id,
                CartNumber = "2 and 3",
                LocationID = location2,
                PublicWitnessingShifts = loc2shifts
            }, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingLocation(new PublicWitnessingLocation
            {
                ID = loc3id,
                CartNumber = "4",
                LocationID = location3,
                PublicWitnessingShifts = loc3shifts
            }, false);

            // Add Reservations
            var rshift1 = Helpers.HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday);
            // Each reservation date is the requested weekday as GetNextWeekday finds it from six
            // days ago, which places all five dates near the current week. Each date matches its
            // shifts' DayOfWeek: Monday for location 1, Tuesday and Wednesday for location 2,
            // Friday and Saturday for location 3.
            var rshift2 = Helpers.HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Tuesday);
            var rshift3 = Helpers.HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Wednesday);
            var rshift4 = Helpers.HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Friday);
            var rshift5 = Helpers.HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Saturday);
            // The two location-1 shifts each get two reservations, matching their MaxPersons of 2,
            // and every other shift gets one. People are random picks from
            // PersonsListPublicWitnessing and can repeat, even within a shift. These reservations
            // set no ID.
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift1,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc1shift1id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift1,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc1shift1id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift1,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc1shift2id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift1,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc1shift2id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift2,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc2shift1id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift3,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc2shift2id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift4,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc3shift1id
            }, false, false);
            JWSchedulerDataObject.AddUpdatePublicWitnessingReservation(new PublicWitnessingReservation
            {
                Date = rshift5,
                PersonID = JWSchedulerDataObject.PersonsListPublicWitnessing[JWSchedulerDataObject.Random.Next(0, JWSchedulerDataObject.PersonsListPublicWitnessing.Count())].PersonID,
                ShiftID = loc3shift2id
            }, false, false);

            // Add Territory Areas and Territories
            JWSchedulerDataObject.CurrentProgress += 5;
            // Adds ten territory areas with random place names.
            for (int i = 0; i < 10; i++)
            {
                JWSchedulerDataObject.AddUpdateTerritoryArea(new TerritoryArea
                {
                    ID = JWSchedulerDataObject.TerritoryAreasNextID(),
                    Name = pac.GenerateRandomPlaceName()
                });
            }

            // The loop runs 1..89, giving 89 territories numbered 1–89, each placed in a random
            // area.
            for (int i = 1; i < 90; i++)
            {
                JWSchedulerDataObject.AddUpdateTerritory(new Territory
                {
                    ID = JWSchedulerDataObject.TerritoriesNextID(),
                    AreaID = JWSchedulerDataObject.TerritoryAreas[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.TerritoryAreas.Count())].ID,
                    Number = i,
                });
            }

            // Add Territory Assignments
            for (DateTime tDate = DateTime.UtcNow.Date.AddMonths(-12); tDate <= DateTime.Now; tDate = tDate.AddDays(4))
            {
                // Creates an assignment every 4 days from 12 months ago up to now, about 92 in
                // all, each completed 7 days after it was assigned, so consecutive assignments
                // overlap. Publisher and territory are independent random picks.
                JWSchedulerDataObject.AddUpdateTerritoryAssignment(new TerritoryAssignment
                {
                    ID = JWSchedulerDataObject.TerritoryAssignmentsNextID(),
                    DateAssigned = tDate,
                    DateCompleted = tDate.AddDays(7),
                    PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                    TerritoryID = JWSchedulerDataObject.Territories[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Territories.Count)].ID,
                });
            }

            // Add Maintenance Tasks
            JWSchedulerDataObject.CurrentProgress += 3;
            // Both category IDs are drawn before either category is added so the tasks below can
            // reference them.
            var mtc1 = JWSchedulerDataObject.MaintenanceTaskCategoriesNextID();
            var mtc2 = JWSchedulerDataObject.MaintenanceTaskCategoriesNextID();
            JWSchedulerDataObject.AddUpdateMaintenanceTaskCategory(new MaintenanceTaskCategory
            {
                ID = mtc1,
                Name = "BUILDING MAINTENANCE"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTaskCategory(new MaintenanceTaskCategory
            {
                ID = mtc2,
                Name = "CIVIL MAINTENANCE "
            });
            // fsp, fsr and fsm are month-start completion dates for three tasks: fsp is 6 and 3
            // months ago plus this month, fsr is 5, 3 and 1 months ago, and fsm is 2 months ago
            // plus this month. The duties further down use the same month starts for the same
            // tasks.
            List<DateTime> fsp = new List<DateTime>
            {
                new DateTime(DateTime.Now.AddMonths(-6).Year, DateTime.Now.AddMonths(-6).Month,1),
                new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month,1),
                new DateTime(DateTime.Now.Year, DateTime.Now.Month,1)
            };
            List<DateTime> fsr = new List<DateTime>
            {
                new DateTime(DateTime.Now.AddMonths(-5).Year, DateTime.Now.AddMonths(-5).Month, 1),
                new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1),
                new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1),
            };
            List<DateTime> fsm = new List<DateTime>
            {
                new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 1),
                new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            };

            // The IDs for the three tasks with a history are drawn first, so they are the first
            // three counter values. B-01 and B-02 take the first two, and C-1 takes the third even
            // though it is added after B-03 to B-10, whose IDs come later.
            var mt31Id = JWSchedulerDataObject.MaintenanceTasksNextID();
            var mt32Id = JWSchedulerDataObject.MaintenanceTasksNextID();
            var mt33Id = JWSchedulerDataObject.MaintenanceTasksNextID();

            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = mt31Id,
                CategoryID = mtc1,
                Name = "B-01 Building Exterior",
                DatesCompleted = fsp
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = mt32Id,
                CategoryID = mtc1,
                Name = "B-02 Building Interior",
                DatesCompleted = fsr
            });
            // Tasks without DatesCompleted get their IDs inline, in the order they are added.
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-03 Roof Inspection "
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-04 Gutters & Downpipes"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-05 Doors - Interior & Exterior"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-06 Entry & Exit Mats"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-07 Furniture"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-08 Stairs & Attic Access Ladders"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-09 Structural Inspection"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc1,
                Name = "B-10 Windows & Coverings"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = mt33Id,
                CategoryID = mtc2,
                Name = "C-1 Storm Water System",
                DatesCompleted = fsm
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-2 Green Areas"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-3 Irrigation System"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-4 Fences & Landscape Structures"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-5 Gates"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-6 Concrete Carpark & Paths"
            });
            JWSchedulerDataObject.AddUpdateMaintenanceTask(new MaintenanceTask
            {
                ID = JWSchedulerDataObject.MaintenanceTasksNextID(),
                CategoryID = mtc2,
                Name = "C-7 Septic Tank System"
            });

            // Duties for B-01 (mt31Id) mirror fsp: U1 and U2 six months ago, U1 and U2 three
            // months ago, and U1 alone this month. Each assignee is an independent random member.
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt31Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-6).Year, DateTime.Now.AddMonths(-6).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU2,
                MaintenanceTaskID = mt31Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-6).Year, DateTime.Now.AddMonths(-6).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt31Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU2,
                MaintenanceTaskID = mt31Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt31Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            });

            // Duties for B-02 (mt32Id) mirror fsr, with one U1 duty for each completion month: 5,
            // 3 and 1 months ago.
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt32Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-5).Year, DateTime.Now.AddMonths(-5).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt32Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-3).Year, DateTime.Now.AddMonths(-3).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt32Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1),
            });
            // Duties for C-1 (mt33Id) mirror fsm: U1 and U2 two months ago, and U1 this month.
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt33Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU2,
                MaintenanceTaskID = mt33Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.AddMonths(-2).Year, DateTime.Now.AddMonths(-2).Month, 1),
            });
            JWSchedulerDataObject.AddUpdateDuty(new Duty
            {
                ID = JWSchedulerDataObject.DutyNextID(),
                Type = Enums.DutyTypes.MaintenanceTaskU1,
                MaintenanceTaskID = mt33Id,
                AssignTo = Enums.DutyAssignedToTypes.Person,
                UserID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                Date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1),
            });

            // Add Cong Overseer Visit Activities
            JWSchedulerDataObject.CurrentProgress += 3;
            // Get the circuit overseer visit event
            CongregationEvent kevent = JWSchedulerDataObject.CongregationEvents.FirstOrDefault(x => x.Type == Enums.EventTypes.CircuitOverseer);

            // kevent is the first circuit overseer event in CongregationEvents, which may be an
            // older one if the collection already held one. If none existed, FirstOrDefault would
            // return null and these accesses would throw. The activities run from StartDate (day
            // 0) through day 5, which is the visit's Sunday when StartDate is the Tuesday
            // requested above.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value,
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meeting,
                MeetingType = Enums.COVisitMeetingTypes.LifeAndMinistryMeeting,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 19, 30, 00),
                TimeCategory = Enums.COVisitTimeCategories.Evening,
            });

            // Each activity's Time takes its year, month and day from StartDate, so only its hour
            // and minute vary, while Date carries the day offset. Location and partner IDs are
            // independent random picks, so the same person can appear in more than one slot.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(1),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Morning,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 9, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 1 meal at 12:30, hosted by a random member through PublisherID.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(1),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meal,
                TimeCategory = Enums.COVisitTimeCategories.Lunch,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 12, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 1 afternoon field service, with the same partner fields as the morning slot.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(1),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 1, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 2 repeats the day-1 pattern of morning field service, lunch and afternoon field
            // service.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(2),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Morning,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 9, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(2),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meal,
                TimeCategory = Enums.COVisitTimeCategories.Lunch,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 12, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(2),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 1, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 2 shepherding sets COPartner1ID and PublisherID but no wife partner.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(2),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Shepherding,
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 3, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 3 follows the same pattern, with its morning slot at 10:00 instead of 9:30.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(3),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Morning,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 10, 00, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(3),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meal,
                TimeCategory = Enums.COVisitTimeCategories.Lunch,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 12, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(3),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 1, 30, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 3 shepherding follows the same field layout as the day-2 visit.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(3),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Shepherding,
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 4, 00, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                PublisherID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Day 3 ends with the elders and servants meeting at 19:00.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(3),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meeting,
                MeetingType = Enums.COVisitMeetingTypes.EldersAndServants,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 19, 00, 0),
                TimeCategory = Enums.COVisitTimeCategories.Evening,
            });

            // Day 4 morning field service is the only slot with two CO partners and two wife
            // partners.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(4),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.FieldService,
                TimeCategory = Enums.COVisitTimeCategories.Morning,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 9, 0, 0),
                LocationID = JWSchedulerDataObject.FieldServiceLocations[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.FieldServiceLocations.Count())].ID,
                COPartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COPartner2ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner1ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
                COWifePartner2ID = JWSchedulerDataObject.Persons[JWSchedulerDataObject.Random.Next(JWSchedulerDataObject.Persons.Count)].PersonID,
            });

            // Lunch on day 4 is recorded with NoArrangements and has no Type, Time or location.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(4),
                EventID = kevent.ID,
                TimeCategory = Enums.COVisitTimeCategories.Lunch,
                NoArrangements = true,
            });

            // Day 4 afternoon holds the pioneer meeting.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(4),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meeting,
                MeetingType = Enums.COVisitMeetingTypes.Pioneer,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 2, 00, 0),
                TimeCategory = Enums.COVisitTimeCategories.Afternoon,
            });

            // Day 5 holds the weekend meeting, which closes the visit week.
            JWSchedulerDataObject.AddUpdateCOVisitActivity(new COVisitActivity()
            {
                ID = JWSchedulerDataObject.COVisitActivitiesNextID(),
                Date = kevent.StartDate.Value.AddDays(5),
                EventID = kevent.ID,
                Type = Enums.COVisitActivities.Meeting,
                MeetingType = Enums.COVisitMeetingTypes.WeekendMeeting,
                Time = new DateTime(kevent.StartDate.Value.Year, kevent.StartDate.Value.Month, kevent.StartDate.Value.Day, 10, 00, 0),
                TimeCategory = Enums.COVisitTimeCategories.Morning,
            });
            // Returns true unconditionally once every section has run.
            return true;

        }
    }
}
