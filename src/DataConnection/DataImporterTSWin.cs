/*
 * Reads an XML export, removes characters XML does not allow, and turns the Pub entries under its
 * Active, Inactive and Non-Publishers sections into Person objects, plus monthly PublisherReport
 * objects for active entries. Each of the three import methods reads and parses the whole file on
 * its own, so they can be called in any order. The shared data object supplies the congregation
 * ID, new person IDs and, for active entries, PINs. Each method returns its lists with a text log
 * of caught exceptions and does not add them to the data object. Errors reading or parsing the
 * file are not caught and reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;

namespace JW_Scheduler.DataConnection
{
    /// <summary>
    /// Every Person this importer creates takes its CongregationID from the data object's current
    /// congregation at the moment each entry is read.
    /// </summary>
    internal class DataImporterTSWin
    {
        /// <summary>
        /// Source of the congregation ID and of the PersonsNextID and PersonsGeneratePIN generators
        /// used for each imported person.
        /// </summary>
        private JWSchedulerDataObject JWSchedulerDataObject;

        public DataImporterTSWin(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        /// <summary>
        /// Returns the log, the people and their reports; each report's PersonID is the ID given to
        /// its person here, so the two lists belong together. Each group of fields has its own try
        /// block, so a bad value loses only that group and the person is still added with whatever
        /// else was read.
        /// </summary>
        public (string, List<Person>, List<PublisherReport>) ImportActivePersons(string filePath)
        {
            string log = "";
            List<Person> personList = new List<Person>();
            List<PublisherReport> publisherReportList = new List<PublisherReport>();

            int currentYear = DateTime.Now.Year;

            // XElement.Parse rejects characters that XML forbids, such as most control characters,
            // so they are dropped first; IsXmlChar also rejects each half of a surrogate pair, so
            // characters outside the Basic Multilingual Plane are removed as well.
            var fileContent = string.Concat(File.ReadAllText(filePath).Where(ch => System.Xml.XmlConvert.IsXmlChar(ch)));

            XElement xml = XElement.Parse(fileContent);
            // Takes only Pub elements that are direct children of an Active element, wherever
            // Active sits in the tree; other children of Active are ignored.
            IEnumerable<XElement> actives =
                from active in xml.Descendants("Active").Elements()
                where active.Name == "Pub"
                select active;

            foreach (XElement element in actives)
            {
                // A new ID and PIN are drawn for every Pub element before any field is read, so
                // even an entry with no usable fields becomes a person.
                Person importPerson = new Person { CongregationID = this.JWSchedulerDataObject.Congregation.ID, PersonID = this.JWSchedulerDataObject.PersonsNextID(), PIN = JWSchedulerDataObject.PersonsGeneratePIN()};

                try
                {
                    // Casting a missing element to string gives null, and null is not equal to an
                    // empty string, so a missing fname sets FirstName to null; only an element
                    // that is present but empty leaves the property untouched.
                    if ((string)element.Element("fname") != "")
                    {
                        importPerson.FirstName = (string)element.Element("fname");
                    }

                    if ((string)element.Element("lname") != "")
                    {
                        importPerson.LastName = (string)element.Element("lname");
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons fname lname ***" + Environment.NewLine + ex.ToString();
                }
                
                try
                {
                    if ((string)element.Element("addr") != "")
                    {
                        importPerson.Address = (string)element.Element("addr");
                    }

                    if ((string)element.Element("phone") != "")
                    {
                        importPerson.PhoneHome = (string)element.Element("phone");
                    }

                    if ((string)element.Element("phone2") != "")
                    {
                        importPerson.PhoneCell = (string)element.Element("phone2");
                    }

                    if ((string)element.Element("phone3") != "")
                    {
                        importPerson.PhoneWork = (string)element.Element("phone3");
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons addr phone phone2 phone3 ***" + Environment.NewLine + ex.ToString();
                }

                try
                {
                    if ((string)element.Element("email") != "")
                    {
                        importPerson.Email = (string)element.Element("email");
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons email ***" + Environment.NewLine + ex.ToString();
                }

                try
                {
                    // ParseExact accepts only the exact year-month-day form with dashes; a missing
                    // birdate reaches ParseExact as null and throws, which the catch logs, leaving
                    // DOB unchanged.
                    if ((string)element.Element("birdate") != "")
                    {
                        importPerson.DOB = DateTime.ParseExact((string)element.Element("birdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons birdate ***" + Environment.NewLine + ex.ToString();
                }

                try
                {
                    if ((string)element.Element("bapdate") != "")
                    {
                        importPerson.DateOfBaptism = DateTime.ParseExact((string)element.Element("bapdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons bapdate ***" + Environment.NewLine + ex.ToString();
                }

                try
                {
                    // Only the exact text Male gives Male; any other value, a different letter
                    // case, or a missing element gives Female.
                    if ((string)element.Element("gender") == "Male")
                    {
                        importPerson.Gender = Gender.Male;
                    }
                    else
                    {
                        importPerson.Gender = Gender.Female;
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons gender ***" + Environment.NewLine + ex.ToString();
                }

                try
                {
                    // Privilege starts as PUB, so any svt value other than Elder or MinSvt,
                    // including none, leaves the person as PUB.
                    importPerson.Privilege = Privilege.PUB;

                    if ((string)element.Element("svt") == "Elder")
                    {
                        importPerson.Privilege = Privilege.E;
                    }

                    else if ((string)element.Element("svt") == "MinSvt")
                    {
                        importPerson.Privilege = Privilege.MS;
                    }
                }
                catch (Exception ex)
                {
                    log = log + "*** ActivePersons svt ***" + Environment.NewLine + ex.ToString();
                }

                // The person is added before the reports are read, so a failing report never drops
                // the person.
                personList.Add(importPerson);

                // Report elements are named by English month abbreviations, and a fixed en culture
                // keeps the names independent of the machine's current culture. For month 3 the
                // name is Mar, so every Mar child of the Pub is read.
                foreach (int month in Enumerable.Range(1, 12))
                {
                    CultureInfo eng = CultureInfo.CreateSpecificCulture("en");
                    string whatMonth = eng.DateTimeFormat.GetAbbreviatedMonthName(month);
                    // One Pub can hold several elements with the same month name, for example one
                    // per year, and each becomes its own report.
                    foreach (XElement reportElement in element.Elements(whatMonth))
                    {
                        int reportYear = 0;
                        
                        try
                        {
                            // The explicit conversion throws on a missing Year attribute and on
                            // non-numeric text; either way the error is logged and reportYear
                            // stays 0.
                            reportYear = (int)reportElement.Attribute("Year");
                        }
                        catch (Exception ex)
                        {
                            log = log + "*** ActivePersons Year ***" + Environment.NewLine + ex.ToString();
                        }

                        // A zero year means the Year attribute was unusable, so no report is made
                        // for that element. A Mar element whose Year is Y gives a report dated the
                        // first of March in year Y.
                        if (reportYear > 0)
                        {
                            PublisherReport importPublisherReport = new PublisherReport { PersonID = importPerson.PersonID, Date = new DateTime(reportYear, month, 1) };
                            
                            //Placements And Videos
                            try
                            {
                                int temp;
                                // TryParse returns false on null or non-numeric text without
                                // throwing, so a missing or bad count leaves the property at the
                                // PublisherReport default; a decimal hours value such as 2.5 also
                                // fails and is skipped.
                                if (int.TryParse((string)reportElement.Element("Plcmts"), out temp))
                                {
                                    importPublisherReport.Placements = temp;
                                }

                                if (int.TryParse((string)reportElement.Element("Videos"), out temp))
                                {
                                    importPublisherReport.VideoShowings = temp;
                                }

                                if (int.TryParse((string)reportElement.Element("Hours"), out temp))
                                {
                                    importPublisherReport.Hours = temp;
                                }
                            }
                            catch (Exception ex)
                            {
                                log = log + "*** ActivePersons Plcmts Videos Hours***" + Environment.NewLine + ex.ToString();
                            }

                            try
                            {
                                int temp;
                                // The names R.V.s and BiSt. contain dots, which XML names allow,
                                // so they are looked up literally.
                                if (int.TryParse((string)reportElement.Element("R.V.s"), out temp))
                                {
                                    importPublisherReport.ReturnVisits = temp;
                                }

                                if (int.TryParse((string)reportElement.Element("BiSt."), out temp))
                                {
                                    importPublisherReport.BibleStudies = temp;
                                }
                            }
                            catch (Exception ex)
                            {
                                log = log + "*** ActivePersons R.V.s BiSt. ***" + Environment.NewLine + ex.ToString();
                            }

                            try
                            {
                                // A missing Remark element sets Remarks to null rather than to an
                                // empty string.
                                importPublisherReport.Remarks = (string)reportElement.Element("Remark");
                            }
                            catch (Exception ex)
                            {
                                log = log + "*** ActivePersons Remark ***" + Environment.NewLine + ex.ToString();
                            }

                            try
                            {
                                // AP is only ever set to true here; any Pio value other than Aux,
                                // or none, leaves it at the PublisherReport default.
                                if ((string)reportElement.Element("Pio") == "Aux")
                                {
                                    importPublisherReport.AP = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                log = log + "*** ActivePersons Pio ***" + Environment.NewLine + ex.ToString();
                            }

                            publisherReportList.Add(importPublisherReport);
                        }
                    }
                }
            }

            return (log, personList, publisherReportList);
        }

        /// <summary>
        /// Reads the Pub entries under Inactive the same way, but gives them no PIN and no reports.
        /// Each person is created with Active false, CLMStudent false and Privilege PUB, and svt is
        /// not read. A single try covers the whole entry, so any failure, such as a malformed
        /// bapdate, drops that person and logs it, while later entries still import.
        /// </summary>
        public (string, List<Person>) ImportInactivePersons(string filePath, int lastID)
        {
            string log = "";
            List<Person> personList = new List<Person>();

            int currentYear = DateTime.Now.Year;

            var fileContent = string.Concat(File.ReadAllText(filePath).Where(ch => System.Xml.XmlConvert.IsXmlChar(ch)));

            XElement xml = XElement.Parse(fileContent);
            IEnumerable<XElement> inactives =
                from inactive in xml.Descendants("Inactive").Elements()
                where inactive.Name == "Pub"
                select inactive;

            foreach (XElement element in inactives)
            {
                try
                {
                    Person importPerson = new Person { CongregationID = this.JWSchedulerDataObject.Congregation.ID, PersonID = this.JWSchedulerDataObject.PersonsNextID(), Privilege = Privilege.PUB, Active = false, CLMStudent = false };
                    lastID = lastID + 1;

                    if ((string)element.Element("fname") != "")
                    {
                        importPerson.FirstName = (string)element.Element("fname");
                    }

                    if ((string)element.Element("lname") != "")
                    {
                        importPerson.LastName = (string)element.Element("lname");
                    }

                    if ((string)element.Element("addr") != "")
                    {
                        importPerson.Address = (string)element.Element("addr");
                    }

                    if ((string)element.Element("phone") != "")
                    {
                        importPerson.PhoneHome = (string)element.Element("phone");
                    }

                    if ((string)element.Element("phone2") != "")
                    {
                        importPerson.PhoneCell = (string)element.Element("phone2");
                    }

                    if ((string)element.Element("phone3") != "")
                    {
                        importPerson.PhoneWork = (string)element.Element("phone3");
                    }

                    if ((string)element.Element("email") != "")
                    {
                        importPerson.Email = (string)element.Element("email");
                    }

                    // Because one try wraps the entry, a missing birdate here throws out of the
                    // whole entry, and that person is not added.
                    if ((string)element.Element("birdate") != "")
                    {
                        importPerson.DOB = DateTime.ParseExact((string)element.Element("birdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }

                    if ((string)element.Element("bapdate") != "")
                    {
                        importPerson.DateOfBaptism = DateTime.ParseExact((string)element.Element("bapdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }

                    if ((string)element.Element("gender") == "Male")
                    {
                        importPerson.Gender = Gender.Male;
                    }
                    else
                    {
                        importPerson.Gender = Gender.Female;
                    }

                    personList.Add(importPerson);
                }
                catch (Exception ex)
                {
                    log = log + "*** InactivePersons ***" + Environment.NewLine + ex.ToString();
                }
            }

            return (log, personList);
        }

        /// <summary>
        /// Reads the Pub entries under Non-Publishers with Privilege No and CLMStudent false.
        /// Email, birth and baptism dates are not read here, and Active is not set. As with the
        /// inactive import, one try covers each entry, so an exception drops only that entry.
        /// </summary>
        public (string, List<Person>) ImportNonPublisherPersons(string filePath, int lastID)
        {
            string log = "";
            
            List<Person> personList = new List<Person>();

            var fileContent = string.Concat(File.ReadAllText(filePath).Where(ch => System.Xml.XmlConvert.IsXmlChar(ch)));

            XElement xml = XElement.Parse(fileContent);
            // The section name contains a hyphen, which XML element names allow.
            IEnumerable<XElement> nonPublishers =
                from nonpublisher in xml.Descendants("Non-Publishers").Elements()
                where nonpublisher.Name == "Pub"
                select nonpublisher;

            foreach (XElement element in nonPublishers)
            {
                try
                {
                    Person importPerson = new Person { CongregationID = this.JWSchedulerDataObject.Congregation.ID, PersonID = this.JWSchedulerDataObject.PersonsNextID(), Privilege = Privilege.No, CLMStudent = false };
                    lastID = lastID + 1;

                    if ((string)element.Element("fname") != "")
                    {
                        importPerson.FirstName = (string)element.Element("fname");
                    }

                    if ((string)element.Element("lname") != "")
                    {
                        importPerson.LastName = (string)element.Element("lname");
                    }

                    if ((string)element.Element("addr") != "")
                    {
                        importPerson.Address = (string)element.Element("addr");
                    }

                    if ((string)element.Element("phone") != "")
                    {
                        importPerson.PhoneHome = (string)element.Element("phone");
                    }

                    if ((string)element.Element("phone2") != "")
                    {
                        importPerson.PhoneCell = (string)element.Element("phone2");
                    }

                    if ((string)element.Element("phone3") != "")
                    {
                        importPerson.PhoneWork = (string)element.Element("phone3");
                    }

                    // Same rule as the other imports: anything other than the exact text Male,
                    // including a missing element, gives Female.
                    if ((string)element.Element("gender") == "Male")
                    {
                        importPerson.Gender = Gender.Male;
                    }
                    else
                    {
                        importPerson.Gender = Gender.Female;
                    }

                    personList.Add(importPerson);
                }
                catch (Exception ex)
                {
                    log = log + "*** InactivePersons ***" + Environment.NewLine + ex.ToString();
                }
            }

            return (log, personList);
        }
    }
}
