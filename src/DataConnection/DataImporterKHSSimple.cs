/*
 * Imports congregation members and their groups from a comma-separated text file whose first line
 * holds column headers. Header names are first mapped to column indexes. The data rows are then
 * read twice: the first pass collects distinct group names into FieldServiceGroup objects, and the
 * second builds one Person per row, linking it to a group by name. Exceptions raised while reading
 * a row are appended to the error log and do not stop the import. The supplied
 * JWSchedulerDataObject must have a Congregation, because its ID is stamped on every person.
 */
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JW_Scheduler.DataConnection
{
    internal class DataImporterKHSSimple
    {
        /// <summary>
        /// Supplies the congregation ID given to each imported person.
        /// </summary>
        private readonly JWSchedulerDataObject JWSchedulerDataObject;
        /// <summary>
        /// Held as a field, so text added by earlier calls on the same instance is still present in
        /// later results.
        /// </summary>
        private string errorLog = "";

        public DataImporterKHSSimple(JWSchedulerDataObject jwSchedulerDataObject)
        {
            this.JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public (string errorLog, List<FieldServiceGroup> FieldServiceGroups, List<Person> Persons) GetKHSBasicData(string fileName)
        {
            List<Person> listPersons = new List<Person>();
            List<FieldServiceGroup> listGroups = new List<FieldServiceGroup>();

            string[] lines = System.IO.File.ReadAllLines(fileName);
            // Zero means both "not found" and "first column". Every optional field skips index 0,
            // so only firstlast can be read from the first column, and it is read from column 0
            // even when no firstlast header exists.
            int colFirstLast = 0;
            int colAddress = 0;
            int colHomePhone = 0;
            int colCellPhone = 0;
            int colMail = 0;
            int colE = 0;
            int colMS = 0;
            int colYearsBaptized = 0;
            int colGroup = 0;

            // Header matching is exact and case-sensitive, and unknown headers are ignored. If a
            // header repeats, the later position wins.
            if (lines.Length > 0 && lines[0] != null)
            {
                string[] headers = SplitCSV(lines[0]);
                for (int i = 0; i < headers.Length; i++)
                {
                    if (headers[i] == "firstlast")
                    {
                        colFirstLast = i;
                        continue;
                    }
                    else if (headers[i] == "address")
                    {
                        colAddress = i;
                        continue;
                    }
                    else if (headers[i] == "home_phone")
                    {
                        colHomePhone = i;
                        continue;
                    }
                    else if (headers[i] == "mobile_phone")
                    {
                        colCellPhone = i;
                        continue;
                    }
                    else if (headers[i] == "e_mail")
                    {
                        colMail = i;
                        continue;
                    }
                    else if (headers[i] == "e")
                    {
                        colE = i;
                        continue;
                    }
                    else if (headers[i] == "ms")
                    {
                        colMS = i;
                        continue;
                    }
                    else if (headers[i] == "yrs_baptized")
                    {
                        colYearsBaptized = i;
                        continue;
                    }
                    else if (headers[i] == "group_overseer")
                    {
                        colGroup = i;
                        continue;
                    }
                }
            }


            // Each new distinct name takes the next ID. For example, group values "A", "B", "A"
            // give A=10002 and B=10003.
            int groupIDGenerator = 10002;
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    string[] data = SplitCSV(line);
                    if (colGroup != 0 && colGroup < data.Length)
                    {
                        string name = data[colGroup].Trim();
                        if (name != "")
                        {
                            // Names are compared after trimming, so " A" and "A" count as the same
                            // group.
                            if (!listGroups.Any(x => x.Name == name))
                            {

                                listGroups.Add(new FieldServiceGroup { ID = groupIDGenerator, Name = name });
                                groupIDGenerator++;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    errorLog += "*** Get Persons ***" + Environment.NewLine + ex.Message;
                }
            }


            // The counter advances only after a person is added, so a row that throws does not use
            // up an ID.
            int personID = 1;
            foreach (string line in lines.Skip(1))
            {
                try
                {
                    // Reading Congregation.ID inside the try means a missing congregation is
                    // logged once per row.
                    Person person = new Person
                    {
                        CongregationID = JWSchedulerDataObject.Congregation.ID,
                        PersonID = personID
                    };
                    string[] data = SplitCSV(line);
                    string fullname = "";

                    // A blank line still produces a Person, because SplitCSV returns one empty
                    // field. That person has no name and gets the default Female/PUB values.
                    if (colFirstLast < data.Length)
                    {
                        fullname = data[colFirstLast].Trim();
                        if (fullname != "")
                        {
                            // Splits on single spaces. The first word becomes LastName and the
                            // second becomes FirstName, and later words are dropped. For example,
                            // "Smith John Paul" gives LastName "Smith" and FirstName "John". A
                            // single word sets only LastName.
                            string[] fullnamePart = fullname.Split(' ');
                            if (fullnamePart.Length > 1)
                            {
                                person.FirstName = fullnamePart[1];
                            }
                            person.LastName = fullnamePart[0];
                        }
                    }

                    if (colAddress != 0 && colAddress < data.Length)
                    {
                        person.Address = data[colAddress].Trim();
                    }

                    if (colMail != 0 && colMail < data.Length)
                    {
                        person.Email = data[colMail].Trim();
                    }

                    if (colCellPhone != 0 && colCellPhone < data.Length)
                    {
                        person.PhoneCell = data[colCellPhone].Trim();
                    }

                    if (colHomePhone != 0 && colHomePhone < data.Length)
                    {
                        person.PhoneHome = data[colHomePhone].Trim();
                    }

                    // The cases are checked in order. Any non-blank e value gives Male/Elder,
                    // otherwise any non-blank ms value gives Male/MS. Otherwise a yrs_baptized
                    // value of exactly "0" gives Female/No, and everything else falls back to
                    // Female/PUB.
                    if (colE != 0 && colE < data.Length && data[colE].Trim() != "")
                    {
                        person.Gender = Gender.Male;
                        person.Privilege = Privilege.Elder;
                    }
                    else if (colMS != 0 && colMS < data.Length && data[colMS].Trim() != "")
                    {
                        person.Gender = Gender.Male;
                        person.Privilege = Privilege.MS;
                    }
                    else if (colYearsBaptized != 0 && colYearsBaptized < data.Length && data[colYearsBaptized].Trim() == "0")
                    {
                        person.Gender = Gender.Female;
                        person.Privilege = Privilege.No;
                    }
                    else
                    {
                        person.Gender = Gender.Female;
                        person.Privilege = Privilege.PUB;
                    }

                    if (colGroup != 0 && colGroup < data.Length)
                    {
                        // Looks up the trimmed value among the groups built in the first pass. A
                        // blank value matches nothing, so FieldServiceGroupID is left unchanged.
                        FieldServiceGroup group = listGroups.FirstOrDefault(x => (x.Name == data[colGroup].Trim()));
                        if (group != null)
                        {
                            person.FieldServiceGroupID = group.ID;
                        }
                    }

                    listPersons.Add(person);
                    personID++;
                }
                catch (Exception ex)
                {
                    errorLog += "*** Get Persons ***" + Environment.NewLine + ex.Message;
                }
            }
            return (errorLog, listGroups, listPersons);
        }

        /// <summary>
        /// Each double-quote character flips the quoted state and is itself dropped. Commas inside
        /// quotes stay in the field. For example, a,"b,c",d gives ["a", "b,c", "d"]. A doubled
        /// quote "" flips twice and leaves no character behind.
        /// </summary>
        private string[] SplitCSV(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder currentField = new StringBuilder("");
            bool inQuotes = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\"')
                {
                    inQuotes = !inQuotes;
                }
                else if (line[i] == ',')
                {
                    if (!inQuotes)
                    {
                        fields.Add(currentField.ToString());
                        currentField.Clear();
                    }
                    else
                    {
                        currentField.Append(line[i]);
                    }
                }
                else
                {
                    currentField.Append(line[i]);
                }
            }
            // Adding the last field after the loop means every line yields at least one field. A
            // trailing comma adds a final empty field.
            fields.Add(currentField.ToString());
            return fields.ToArray();
        }
    }
}
