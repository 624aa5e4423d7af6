/*
 * Fills a Word template with a field service groups report using Spire.Doc, then saves it as Word,
 * PDF, XPS or a PNG of the first page. SaveSchedule filters persons from the shared data object
 * and writes one table column per group: the name in row 0, the ordered member list in row 1,
 * optional totals in row 2 and meetings from a seven-day window in row 3. When a template table
 * fills, it moves to the portrait template's second table or appends another copy of the template
 * as a new section. Afterwards it trims unused columns, rows and tables. GetPersonString,
 * GetFamilyString and HasActiveParent supply cell lines and the child filter.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using Spire.Doc;
using Spire.Doc.Documents;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Congregation
{
	/// <summary>
	/// Keeps no state besides the data object; each SaveSchedule call loads, fills and saves a new
	/// document.
	/// </summary>
	internal class FieldServiceGroupsPrinter
	{
		/// <summary>
		/// Supplies persons, groups, meetings, locations, settings and UI strings, and receives
		/// report progress through CurrentProgress.
		/// </summary>
		private readonly JWSchedulerDataObject JWSchedulerDataObject;

		public FieldServiceGroupsPrinter(JWSchedulerDataObject jwSchedulerDataObject)
		{
			JWSchedulerDataObject = jwSchedulerDataObject;
		}

		/// <summary>
		/// Returns true after saving and false after showing an error dialog. Dialogs run through
		/// Dispatcher.Invoke, so the method can run off the UI thread and waits until the user
		/// closes them.
		/// </summary>
		public bool SaveSchedule(bool groupByFamily, bool includeTotals, bool includeFieldServiceMeetings, bool includeAddresses, bool showUnassigned, bool showFamilyHeadsOnly, bool includeInactive, bool includeChildren, bool includeCLMStudents, NameFormats nameFormat, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
		{
			try
			{
				// The check counts the entries of FieldServiceGroupsListWithUnassigned; with fewer
				// than two, nothing is loaded or written.
				if (JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Count < 2)
				{
					Application.Current.Dispatcher.Invoke(delegate
					{
						new Views.OtherViews.CustomErrorView(JWSchedulerDataObject.ProgramUI.NoGroupsMessage) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
					});
					return false;
				}

				if (showFamilyHeadsOnly)
				{
					// A family-heads list prints one line per family, so family grouping, children
					// and CLM students are switched off before any of them is read.
					groupByFamily = includeChildren = includeCLMStudents = false;
				}

				// includedPersons stays a deferred LINQ query, so every later Where, Any and Count
				// runs the filter again against PersonsListHere.
				IEnumerable<Person> includedPersons;
				if (showFamilyHeadsOnly)
				{
					includedPersons = JWSchedulerDataObject.PersonsListHere.Where(x => x.Privilege != Privilege.No && x.FamilyHead && (x.Active || includeInactive));
				}
				else
				{
					// Persons with a privilege must be active unless includeInactive is set.
					// Persons with Privilege.No come in as children with an active family member
					// or as CLM students, and all of them come in when includeInactive is set.
					includedPersons = JWSchedulerDataObject.PersonsListHere.Where(x => (x.Privilege != Privilege.No && (x.Active || includeInactive)) || (x.Privilege == Privilege.No && (((includeChildren && x.Child && HasActiveParent(x)) || includeInactive) || (includeCLMStudents && x.CLMStudent))));
				}

				Document Doc = new Document();
				Doc.LoadFromFile(templateFilePath);
				// Replace acts on every occurrence in the loaded document; the same three
				// replacements run again after each appended template copy.
				Doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceGroups, true, true);
				Doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
				Doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);

				// The flag follows the file name: a template whose path contains
				// "Landscape" is laid out with 6 columns per table and one table per section, any
				// other template with 4 columns and two tables per section.
				bool isPortrait = true;
				if (templateFilePath.Contains("Landscape"))
				{
					isPortrait = false;
				}
				// Sect, col and page track where the next group goes: the section, the column in
				// the current table, and how many tables of that section are already full.
				int Sect = 0;
				int col = 0;
				int page = 0;
				// Group tables sit at index 1 of each section and, in portrait templates, also at
				// index 2.
				Table tableToUse = Doc.Sections[Sect].Tables[1] as Table;

				// Only groups with at least one included person are kept. OrderBy on x.ID == 0
				// sorts false before true, so groups B, unassigned and A come out as A, B,
				// unassigned.
				List<FieldServiceGroup> Groups = JWSchedulerDataObject.FieldServiceGroupsListWithUnassigned.Where(x => includedPersons.Any(y => y.FieldServiceGroupID == x.ID)).OrderBy(x => x.ID == 0).ThenBy(x => x.Name).ToList();
				if (!showUnassigned)
				{
					Groups.RemoveAll(x => x.ID == 0);
				}
				JWSchedulerDataObject.CurrentProgress = 0.0;
				// Each group adds an equal share, so four groups step progress by 25 up to 100.
				var Increase = 100.0 / Groups.Count();
				foreach (var group in Groups)
				{
					JWSchedulerDataObject.CurrentProgress += Increase;
					var PersonsForThisGroupInclusive = includedPersons.Where(x => x.FieldServiceGroupID == group.ID);
					// A new section starts at column 0 once the section's tables are full: one
					// table in landscape, two in portrait. The template's content is inserted
					// again and read as section Sect. The placeholders are replaced again because
					// only the new copy still holds them.
					if ((col == 0 && ((!isPortrait && page == 1) || (isPortrait && page == 2))))
					{
						Doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
						page = 0;
						Sect += 1;
						Doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.FieldServiceGroups, true, true);
						Doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
						Doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
						tableToUse = Doc.Sections[Sect].Tables[1] as Table;
					}
					else if (col == 0 && page == 1 && isPortrait)
					{
						tableToUse = Doc.Sections[Sect].Tables[2] as Table;
					}

					// Row 0 holds the group name; rows 1, 2 and 3 receive members, totals and
					// meetings.
					tableToUse.Rows[0].Cells[col].Paragraphs[0].Text = group.Name;
					string cellText = "";
					// PersonsAdded fixes the member order, and the PersonID checks keep anyone
					// from being listed twice.
					List<Person> PersonsAdded = new List<Person>();

					// Only the first overseer or servant found leads the list. With groupByFamily,
					// their family members in this group follow, ordered by DOB ascending.
					Person overseer = PersonsForThisGroupInclusive.FirstOrDefault(x => x.GroupResponsibility == GroupResponsibilities.Overseer || x.GroupResponsibility == GroupResponsibilities.Servant);
					if (overseer != null)
					{
						if (!PersonsAdded.Any(x => x.PersonID == overseer.PersonID))
						{
							PersonsAdded.Add(overseer);
							if (groupByFamily)
							{
								foreach (var familyPerson in PersonsForThisGroupInclusive.Where(x => x.FamilyID > 0 && x.FamilyID == overseer.FamilyID).OrderBy(x => x.DOB))
								{
									if (!PersonsAdded.Any(x => x.PersonID == familyPerson.PersonID))
									{
										PersonsAdded.Add(familyPerson);
									}
								}
							}
						}
					}

					// Assistants come next, each followed by their own family when groupByFamily
					// is set.
					foreach (var assistant in PersonsForThisGroupInclusive.Where(x => x.GroupResponsibility == GroupResponsibilities.Assistant))
					{
						if (!PersonsAdded.Any(x => x.PersonID == assistant.PersonID))
						{
							PersonsAdded.Add(assistant);
							if (groupByFamily)
							{
								foreach (var familyPerson in PersonsForThisGroupInclusive.Where(x => x.FamilyID > 0 && x.FamilyID == assistant.FamilyID).OrderBy(x => x.DOB))
								{
									if (!PersonsAdded.Any(x => x.PersonID == familyPerson.PersonID))
									{
										PersonsAdded.Add(familyPerson);
									}
								}
							}
						}
					}

					// Everyone else who is active or has Privilege.No is sorted by reversed full
					// name.
					IOrderedEnumerable<Person> orderedPersons = PersonsForThisGroupInclusive.Where(x => x.GroupResponsibility != GroupResponsibilities.Overseer && x.GroupResponsibility != GroupResponsibilities.Servant && x.GroupResponsibility != GroupResponsibilities.Assistant && (x.Active || x.Privilege == Privilege.No)).OrderBy(x => x.FullNameReverse);
					if (groupByFamily)
					{
						// OrderByDescending starts a new sort. Family heads and people without a
						// family (FamilyID 0 or less) come first, then the remaining family
						// members, each block sorted by name.
						orderedPersons = orderedPersons.OrderByDescending(x => x.FamilyHead || !(x.FamilyID > 0)).ThenBy(x => x.FullNameReverse);
					}
					foreach (var person in orderedPersons)
					{
						if (!PersonsAdded.Any(x => x.PersonID == person.PersonID))
						{
							if (groupByFamily)
							{
								// A family head pulls in the rest of their family from
								// orderedPersons by DOB. A member whose head is not in the list is
								// added alone when reached.
								if (person.FamilyHead)
								{
									PersonsAdded.Add(person);
									foreach (var familyPerson in orderedPersons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID).OrderBy(x => x.DOB))
									{
										if (!PersonsAdded.Any(x => x.PersonID == familyPerson.PersonID))
										{
											PersonsAdded.Add(familyPerson);
										}
									}
								}
								else
								{
									PersonsAdded.Add(person);
								}
							}
							else
							{
								PersonsAdded.Add(person);
							}
						}
					}
					// Inactive persons with a privilege are dropped here, including family members
					// pulled in above. The loop below appends them, so they always close the list.
					PersonsAdded.RemoveAll(x => !x.Active && x.Privilege != Privilege.No);
					foreach (Person person in PersonsAdded)
					{
						if (showFamilyHeadsOnly)
						{
							// Family-heads mode prints the family name with any role abbreviation
							// instead of the person's details.
							cellText += GetFamilyString(person) + Environment.NewLine;
						}
						else
						{
							cellText += GetPersonString(person, nameFormat) + Environment.NewLine;
						}
					}

					// These entries use GetPersonString in both modes, which adds the inactive
					// tag.
					foreach (Person inactive in PersonsForThisGroupInclusive.Where(x => !x.Active && !(x.Privilege == Privilege.No)))
					{
						cellText += GetPersonString(inactive, nameFormat) + Environment.NewLine;
					}
					// TrimEnd strips every trailing carriage return and line feed, so the cell
					// ends without an empty line.
					tableToUse.Rows[1].Cells[col].Paragraphs[0].Text = cellText.TrimEnd(Environment.NewLine.ToCharArray());

					if (includeTotals)
					{
						cellText = "";
						// Total counts every included person of the group, children and CLM
						// students among them; Publishers leaves out UBP and Privilege.No.
						cellText = JWSchedulerDataObject.CongregationLanguageUI.Total + ": " + PersonsForThisGroupInclusive.Count() + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.Publishers + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege != Privilege.UBP && !(x.Privilege == Privilege.No)) + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.Unbaptised + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege == Privilege.UBP) + Environment.NewLine;
						if (includeInactive)
						{
							cellText += JWSchedulerDataObject.CongregationLanguageUI.Inactive + ": " + PersonsForThisGroupInclusive.Count(x => !x.Active && x.FieldServiceGroupID == group.ID && !(x.Privilege == Privilege.No)) + Environment.NewLine;
						}
						if (includeChildren)
						{
							// Children count when an active family member exists or when
							// includeInactive is set.
							cellText += JWSchedulerDataObject.CongregationLanguageUI.Child + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege == Privilege.No && x.Child && (HasActiveParent(x) || (includeInactive && x.FieldServiceGroupID == group.ID))) + Environment.NewLine;
						}
						if (includeCLMStudents)
						{
							cellText += JWSchedulerDataObject.CongregationLanguageUI.CLMStudent + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege == Privilege.No && x.CLMStudent && x.FieldServiceGroupID == group.ID) + Environment.NewLine;
						}
						cellText += JWSchedulerDataObject.CongregationLanguageUI.Elders + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege == Privilege.E) + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.MinisterialServants + ": " + PersonsForThisGroupInclusive.Count(x => x.Privilege == Privilege.MS) + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneers + ": " + PersonsForThisGroupInclusive.Count(x => x.PioneerStatus == PioneerStatusTypes.SpecialPioneer) + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.RegularPioneers + ": " + PersonsForThisGroupInclusive.Count(x => x.PioneerStatus == PioneerStatusTypes.RegularPioneer) + Environment.NewLine;
						cellText += JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneers + ": " + PersonsForThisGroupInclusive.Count(x => x.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer);
						tableToUse.Rows[2].Cells[col].Paragraphs[0].Text = cellText.TrimEnd(Environment.NewLine.ToCharArray());
					}

					// Meetings are printed only for groups with ID above 0; the ID 0 entry, which
					// showUnassigned controls, keeps row 3 as the template has it.
					if (includeFieldServiceMeetings && group.ID > 0)
					{
						tableToUse.Rows[3].Cells[col].Paragraphs[0].Text = JWSchedulerDataObject.CongregationLanguageUI.FieldServiceMeetings;
						cellText = "";
						// The window covers seven days from the date GetNextWeekday returns for
						// six days ago and Monday. It compares dates only and keeps meetings that
						// list this group.
						DateTime thisMonday = HelperMethods.GetNextWeekday(DateTime.Now.AddDays(-6), DayOfWeek.Monday);
						var groupFieldServiceMeetings = (JWSchedulerDataObject.FieldServiceMeetings.Where(x => x.Date.Date >= thisMonday.Date && x.Date.Date < thisMonday.AddDays(7).Date && x.FieldServiceGroups.Any(d => d.ID == group.ID)).ToList());
						foreach (var groupFieldServiceMeeting in groupFieldServiceMeetings)
						{
							// Every meeting after the first is separated from the previous one by
							// a blank line.
							if (groupFieldServiceMeeting != groupFieldServiceMeetings.First())
							{
								cellText = cellText + Environment.NewLine + Environment.NewLine;
							}
							// Day names come from the congregation's culture; times use the
							// TimeFormat setting.
							cellText += JWSchedulerDataObject.CongregationLanguageCultureInfo.DateTimeFormat.GetDayName(groupFieldServiceMeeting.Date.DayOfWeek);
							if (groupFieldServiceMeeting.Time != null)
							{
								cellText = cellText + " " + ((DateTime)groupFieldServiceMeeting.Time).ToString(JWSchedulerDataObject.Settings.TimeFormat);
							}
							var FieldServiceLocation = JWSchedulerDataObject.FieldServiceLocations.FirstOrDefault(x => x.ID == groupFieldServiceMeeting.LocationID);
							if (FieldServiceLocation != null)
							{
								// Locations appear only with includeAddresses, and an empty
								// address leaves just the name.
								if (includeAddresses)
								{
									if (FieldServiceLocation.Address != "")
									{
										cellText = cellText + Environment.NewLine + FieldServiceLocation.Name + Environment.NewLine + FieldServiceLocation.Address;
									}
									else
									{
										cellText = cellText + Environment.NewLine + FieldServiceLocation.Name;
									}
								}
							}
							if (!string.IsNullOrWhiteSpace(groupFieldServiceMeeting.Notes))
							{
								cellText = cellText + Environment.NewLine + groupFieldServiceMeeting.Notes;
							}

						}
						// The heading stays in the cell's first paragraph, and the meeting text
						// goes into a new left-aligned paragraph below it.
						Paragraph p = tableToUse.Rows[3].Cells[col].AddParagraph();
						p.Format.HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment.Left;
						p.Text = cellText.TrimEnd(Environment.NewLine.ToCharArray());
					}
					col += 1;

					// Columns wrap at 6 per table, or at 4 when isPortrait is set. Example with
					// isPortrait false: groups 1-6 fill section 0, group 7 starts section 1.
					if (col >= 6 || (isPortrait && col >= 4))
					{
						page += 1;
						col = 0;
					}
				}
				// Unused trailing columns are deleted from the last table filled, highest index
				// first so earlier indexes stay valid. Example with isPortrait set and 6 groups:
				// the second table keeps 2 columns and columns 4 and 3 are removed.
				if (isPortrait)
				{
					// Each branch picks the table that received the last group; a group count that
					// is an exact multiple of 4 removes nothing.
					if (Groups.Count() <= 4)
					{
						tableToUse = Doc.Sections[0].Tables[1] as Table;
						for (int i = 4; i > Groups.Count(); i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
					else if (Groups.Count() <= 8)
					{
						tableToUse = Doc.Sections[0].Tables[2] as Table;
						for (int i = 4; i > Groups.Count() - 4; i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
					else if (Groups.Count() <= 12)
					{
						tableToUse = Doc.Sections[1].Tables[1] as Table;
						for (int i = 4; i > Groups.Count() - 8; i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
					else if (Groups.Count() <= 16)
					{
						tableToUse = Doc.Sections[1].Tables[2] as Table;
						for (int i = 4; i > Groups.Count() - 12; i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
				}
				else
				{
					if (Groups.Count() <= 6)
					{
						tableToUse = Doc.Sections[0].Tables[1] as Table;
						for (int i = 6; i > Groups.Count(); i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
					else if (Groups.Count() <= 12)
					{
						// Example with 8 groups: i runs from 6 down to 3, removing column indexes
						// 5, 4, 3 and 2, so section 1's table keeps two columns.
						tableToUse = Doc.Sections[1].Tables[1] as Table;
						for (int i = 6; i > Groups.Count() - 6; i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
					else if (Groups.Count() <= 18)
					{
						tableToUse = Doc.Sections[2].Tables[1] as Table;
						for (int i = 6; i > Groups.Count() - 12; i--)
						{
							for (int j = 0; j < tableToUse.Rows.Count; j++)
							{
								tableToUse.Rows[j].Cells.RemoveAt(i - 1);
							}
						}
					}
				}

				// Row 3 is removed before row 2 so index 2 still points at the totals row. In
				// portrait, both tables of every section get the same removal.
				for (int i = 0; i < Doc.Sections.Count; i++)
				{
					tableToUse = Doc.Sections[i].Tables[1] as Table;

					if (!includeFieldServiceMeetings)
					{
						tableToUse.Rows.RemoveAt(3);
					}

					if (!includeTotals)
					{
						tableToUse.Rows.RemoveAt(2);
					}

					if (isPortrait)
					{
						tableToUse = Doc.Sections[i].Tables[2] as Table;

						if (!includeFieldServiceMeetings)
						{
							tableToUse.Rows.RemoveAt(3);
						}

						if (!includeTotals)
						{
							tableToUse.Rows.RemoveAt(2);
						}
					}
				}

				if (isPortrait)
				{
					// The second table of the last section is deleted when only its first table
					// was used: up to 4 groups, 9 to 12, or 17 to 20.
					if (Groups.Count() <= 4)
					{
						Doc.Sections[0].Tables.RemoveAt(2);
					}
					else if (Groups.Count() > 8 && Groups.Count() <= 12)
					{
						Doc.Sections[1].Tables.RemoveAt(2);
					}
					else if (Groups.Count() > 16 && Groups.Count() <= 20)
					{
						Doc.Sections[2].Tables.RemoveAt(2);
					}
				}

				// Word, PDF and XPS save the whole document; Image renders only page 0 and writes
				// it as PNG.
				if (fileFormat == ReportFileFormats.Word)
				{
					Doc.SaveToFile(outputFile, FileFormat.Docx);
				}
				else if (fileFormat == ReportFileFormats.PDF)
				{
					Doc.SaveToFile(outputFile, FileFormat.PDF);
				}
				else if (fileFormat == ReportFileFormats.XPS)
				{
					Doc.SaveToFile(outputFile, FileFormat.XPS);
				}
				else if (fileFormat == ReportFileFormats.Image)
				{
					var image = Doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap);
					image.Save(outputFile, System.Drawing.Imaging.ImageFormat.Png);
				}
				Doc.Close();
				return true;
			}
			catch (IOException)
			{
				// An IOException, for example while the output file is open elsewhere, gets the
				// short message that asks to close the file.
				Application.Current.Dispatcher.Invoke(delegate
				{
					new Views.OtherViews.CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
				});
				return false;
			}
			catch (Exception ex)
			{
				// The last frame of the exception's stack trace is this method, so line is where
				// SaveSchedule led into the failure; it is 0 without symbol information.
				int line = (new StackTrace(ex, true)).GetFrame((new StackTrace(ex, true)).FrameCount - 1).GetFileLineNumber();
				Application.Current.Dispatcher.Invoke(delegate
				{
					new Views.OtherViews.CustomErrorLargeView("SaveSchedule() - Line: " + line + System.Environment.NewLine + ex.ToString()) { Owner = Application.Current.MainWindow, DataContext = this }.ShowDialog();
				});
				return false;
			}
		}

		//Get names
		private string GetPersonString(Person person, NameFormats nameFormat)
		{
			// Builds one line from a role abbreviation, the name in the chosen format, one
			// privilege tag, an inactive tag and a pioneer tag. Example: an active elder who is
			// overseer and regular pioneer, with FirstLastName, gives the overseer abbreviation, a
			// colon, the full name, then the elder and regular pioneer tags in parentheses.
			string output = "";

			if (person.GroupResponsibility == GroupResponsibilities.Overseer)
			{
				output += JWSchedulerDataObject.CongregationLanguageUI.GroupOverseerAbbreviation + ": ";
			} 
			else if (person.GroupResponsibility == GroupResponsibilities.Servant)
			{
				output += JWSchedulerDataObject.CongregationLanguageUI.GroupServantAbbreviation + ": ";
			} 
			else if (person.GroupResponsibility == GroupResponsibilities.Assistant)
			{
				output += JWSchedulerDataObject.CongregationLanguageUI.GroupAssistantAbbreviation + ": ";
			}

			// A nameFormat other than these three leaves the name out.
			if (nameFormat == NameFormats.FirstLastName)
			{
				output += person.FullName + " ";
			}
			else if (nameFormat == NameFormats.LastFirstMiddleName)
			{
				output += person.FullNameReverseWithMiddleComma + " ";
			}
			else if (nameFormat == NameFormats.DisplayName)
			{
				output += person.DisplayName + " ";
			}

			// Only the first matching tag is added, in the order E, MS, UBP, CLM student, child,
			// student; a child who is also a CLM student gets the CLM tag.
			if (person.Privilege == Privilege.E)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.ElderAbbreviation + ")";
			}
			else if (person.Privilege == Privilege.MS)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.MinisterialServantAbbreviation + ")";
			}
			else if (person.Privilege == Privilege.UBP)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.UnbaptisedPublisherAbbreviation + ")";
			}
			else if (person.Privilege == Privilege.No && person.CLMStudent)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.ChristianLifeMinistryAbbreviation + ")";
			}
			else if (person.Child)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.Child + ")";
			}
			else if (person.Privilege == Privilege.No && !person.CLMStudent)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.StudentAbbreviation + ")";
			}

			// Inactive is tagged only for persons with a privilege, the same rule SaveSchedule
			// uses to move them to the end.
			if (!person.Active && person.Privilege != Privilege.No)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.Inactive + ")";
			}

			if (person.PioneerStatus == PioneerStatusTypes.SpecialPioneer)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.SpecialPioneerAbbreviation + ")";
			}
			else if (person.PioneerStatus == PioneerStatusTypes.RegularPioneer)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.RegularPioneerAbbreviation + ")";
			}
			else if (person.PioneerStatus == PioneerStatusTypes.AuxiliaryPioneer)
			{
				output += "(" + JWSchedulerDataObject.CongregationLanguageUI.AuxiliaryPioneerAbbreviation + ")";
			}

			return output;
		}

		private string GetFamilyString(Person person)
		{
			// Family name followed by two spaces and the role abbreviation, when the person has a
			// group role.
			string output = person.FamilyName;
			if (person.GroupResponsibility == GroupResponsibilities.Overseer)
			{
				output += "  " + JWSchedulerDataObject.CongregationLanguageUI.GroupOverseerAbbreviation;
			}
			else if (person.GroupResponsibility == GroupResponsibilities.Servant)
			{
				output += "  " + JWSchedulerDataObject.CongregationLanguageUI.GroupServantAbbreviation;
			}
			else if (person.GroupResponsibility == GroupResponsibilities.Assistant)
			{
				output += "  " + JWSchedulerDataObject.CongregationLanguageUI.GroupAssistantAbbreviation;
			}
			return output;
		}

		private bool HasActiveParent(Person person)
		{
			// Searches Persons, not PersonsListHere. FamilyID 0 or less never matches, and an
			// active person counts as their own active family member.
			return Enumerable.Any(JWSchedulerDataObject.Persons, x => x.FamilyID > 0 && x.FamilyID == person.FamilyID && x.Active);
		}
	}
}
