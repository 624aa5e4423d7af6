/*
 * Fills a Word template with each listed member's personal, family and emergency-contact details,
 * then saves the result as Word, PDF, XPS or a PNG of the first page. SaveSchedule drives the
 * loop. For each member it either starts a fresh document or appends another copy of the template
 * into one shared document, then fills the placeholders and strips any left unfilled. The three
 * private helpers build the multi-line text blocks for family members and emergency contacts from
 * the same shared data object. Progress is written to that object's CurrentProgress, and caught
 * exceptions are shown in dialogs on the UI thread instead of being rethrown.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace JW_Scheduler.ReportPrinters.Members
{
	internal class MemberInformationCheckPrinter
	{
		#region Constructors
		/// <summary>
		/// The printer keeps no state of its own beyond this reference, so one instance can be
		/// reused for several calls.
		/// </summary>
		public MemberInformationCheckPrinter(JWSchedulerDataObject jwSchedulerDataObject)
		{
			JWSchedulerDataObject = jwSchedulerDataObject;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Supplies the congregation, the translated labels, the date formats and the member,
		/// family and emergency-contact lists read below; CurrentProgress on it is written as a
		/// side effect of SaveSchedule.
		/// </summary>
		private readonly JWSchedulerDataObject JWSchedulerDataObject;
		#endregion

		#region Methods
		/// <summary>
		/// Returns whether saving finished, plus one ID per member attempted. With sendIndividually
		/// each member gets their own file in the attachments folder and outputFile is ignored;
		/// otherwise every member ends up in one document saved to outputFile.
		/// </summary>
		public (bool success, List<string> savedFileIDs) SaveSchedule(List<Member> members, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
		{
			List<string> savedFileIDs = new List<string>();
			try
			{
				// Progress is reset and then advanced before each member is processed, so with 4
				// members it reads 25, 50, 75 and finally 100 once the last member starts.
				JWSchedulerDataObject.CurrentProgress = 0;
				// An empty list gives an infinite step, but the loop then never runs; without
				// sendIndividually the empty Document created next is still saved.
				double percentage = 100.0 / members.Count();
				Document doc = new Document();
				foreach (Member member in members)
				{
					JWSchedulerDataObject.CurrentProgress += percentage;
					// The ID is added before the member is processed, so on failure the returned
					// list includes the member that failed, e.g. "12-345" for congregation 12,
					// member 345.
					savedFileIDs.Add($"{JWSchedulerDataObject.Congregation.ID}-{member.MemberID.ToString()}");
					// The first member, or every member when sending individually, gets a newly
					// loaded template. Later members in combined mode have another copy of the
					// template appended to the same document, and only that copy still holds
					// unfilled placeholders.
					if (member == members.FirstOrDefault() || sendIndividually)
					{
						doc = new Document();
						doc.LoadFromFile(templateFilePath);
					}
					else
					{
						doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
					}

					// TITLE
					doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.MemberInformationCheck, true, true);

					// HEADER
					doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
					// Replace matches whole words with case sensitivity, and it acts on the whole
					// document, which is why earlier members' copies must contain no placeholders
					// by the time the next copy is filled.
					doc.Replace("<PLEASE_CHECK_MESSAGE>", JWSchedulerDataObject.CongregationLanguageUI.PleaseCheckInformationMessage, true, true);

					// BODY
					doc.Replace("<INFORMATION>", JWSchedulerDataObject.CongregationLanguageUI.Information, true, true);
					// These label placeholders are filled with translated captions, while the
					// matching *_TEXT placeholders further down carry the member's data.
					doc.Replace("<NAME>", JWSchedulerDataObject.CongregationLanguageUI.Name, true, true);
					doc.Replace("<FAMILY>", JWSchedulerDataObject.CongregationLanguageUI.Family, true, true);
					doc.Replace("<ADDRESS>", JWSchedulerDataObject.CongregationLanguageUI.Address, true, true);
					doc.Replace("<EMAIL>", JWSchedulerDataObject.CongregationLanguageUI.Email, true, true);
					doc.Replace("<PHONE>", JWSchedulerDataObject.CongregationLanguageUI.Phone, true, true);
					doc.Replace("<DATE_OF_BIRTH>", JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth, true, true);
					doc.Replace("<GENDER>", JWSchedulerDataObject.CongregationLanguageUI.Gender, true, true);
					doc.Replace("<OTHER>", JWSchedulerDataObject.CongregationLanguageUI.Other, true, true);
					doc.Replace("<EMERGENCY_CONTACTS>", JWSchedulerDataObject.CongregationLanguageUI.EmergencyContacts, true, true);
					doc.Replace("<DATE_IMMERSED>", JWSchedulerDataObject.CongregationLanguageUI.DateImmersed, true, true);
					doc.Replace("<CLM_STUDENT>", JWSchedulerDataObject.CongregationLanguageUI.CLMStudent, true, true);
					doc.Replace("<ANOINTED>", JWSchedulerDataObject.CongregationLanguageUI.Anointed, true, true);
					doc.Replace("<LDC_VOLUNTEER>", JWSchedulerDataObject.CongregationLanguageUI.LDCVolunteer, true, true);
					doc.Replace("<NOTES_SPECIAL_NEEDS>", JWSchedulerDataObject.CongregationLanguageUI.NotesSpecialNeeds, true, true);

					// FOOTER
					doc.Replace("<PRINTED_DATE>", $"{JWSchedulerDataObject.CongregationLanguageUI.Printed} by JW Scheduler {DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat)}", true, true);

					// GET INFORMATION
					// Name
					doc.Replace("<NAME_TEXT>", !string.IsNullOrWhiteSpace(member.MiddleName) ? $"{member.FirstName} {member.MiddleName} {member.LastName}" : $"{member.FirstName} {member.LastName}", true, true);

					// Address/Family
					string address = member.Address;

					// If this member is a family member, then look into the family and correct name and address
					if (member.FamilyID > 0)
					{
						// The extra ID check means a family with ID 0 or below is never matched,
						// so FAMILY_TEXT is left for the regex cleanup to remove.
						Family family = JWSchedulerDataObject.Families.FirstOrDefault(x => x.ID == member.FamilyID && x.ID > 0);

						if (!string.IsNullOrEmpty(family?.Name))
						{
							string familyTxt = family.Name;

							// A family head sees the family name followed by the translated head
							// label in brackets, e.g. "Smith (Family Head)".
							if (member.FamilyHead)
							{
								familyTxt += $" ({JWSchedulerDataObject.CongregationLanguageUI.FamilyHead})";
							}

							if (!string.IsNullOrWhiteSpace(familyTxt))
							{
								doc.Replace("<FAMILY_TEXT>", familyTxt, true, true);
							}
						}

						// Common address?
						if (member.LinkAddressToFamily && !member.FamilyHead)
						{
							// Members linked to the family address show the head's address instead
							// of their own, but only when the head is found and has a non-empty
							// address; otherwise the member's own address stays.
							Member familyHead = JWSchedulerDataObject.GetFamilyHead(member);

							if (!string.IsNullOrEmpty(familyHead?.Address))
							{
								address = familyHead.Address;
							}
						}
					}

					// Data placeholders left unreplaced here and below are blanked by the regex
					// cleanup at the end of the iteration rather than printed as raw tags.
					if (!string.IsNullOrEmpty(address))
					{
						doc.Replace("<ADDRESS_TEXT>", address, true, true);
					}

					// Email
					string email = member.Email;

					if (!string.IsNullOrWhiteSpace(member.Email2))
					{
						email += " & " + member.Email2;
					}

					if (!string.IsNullOrEmpty(email))
					{
						doc.Replace("<EMAIL_TEXT>", email, true, true);
					}

					// Phone
					string phone = "";
					// Each non-empty number gets its own labelled line in home, mobile, work
					// order; the work line is last and has no trailing newline.
					if (member.PhoneHome != "")
					{
						phone += $"{JWSchedulerDataObject.CongregationLanguageUI.Home}: {member.PhoneHome}{Environment.NewLine}";
					}
					if (member.PhoneCell != "")
					{
						phone += $"{JWSchedulerDataObject.CongregationLanguageUI.Mobile}: {member.PhoneCell}{Environment.NewLine}";
					}
					if (member.PhoneWork != "")
					{
						phone += $"{JWSchedulerDataObject.CongregationLanguageUI.Work}: {member.PhoneWork}";
					}

					if (!string.IsNullOrEmpty(phone))
					{
						doc.Replace("<PHONE_TEXT>", phone, true, true);
					}

					// Date of Birth
					doc.Replace("<DATE_OF_BIRTH_TEXT>", member.DOB.HasValue ? member.DOB.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);

					// Gender
					doc.Replace("<GENDER_TEXT>", member.Gender == Gender.Female ? JWSchedulerDataObject.CongregationLanguageUI.Female : JWSchedulerDataObject.CongregationLanguageUI.Male, true, true);

					// Other
					string other = "";
					// Only the congregation's first custom information caption is shown, and only
					// when the member has that flag set.
					if (member.CustomInformation1)
					{
						other += JWSchedulerDataObject.Congregation.CustomMemberInformation1;
					}

					if (!string.IsNullOrEmpty(other))
					{
						doc.Replace("<OTHER_TEXT>", other, true, true);
					}

					// Date Immersed
					doc.Replace("<DATE_IMMERSED_TEXT>", member.DateOfBaptism.HasValue ? member.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);

					// CLM Student
					string clmStudent = "";

					// A student shows Yes followed by the hall scope in brackets; any AllowedHall
					// value other than the three tested leaves plain Yes.
					if (member.CLMStudent)
					{
						clmStudent = JWSchedulerDataObject.CongregationLanguageUI.Yes;

						if (member.AllowedHall == HallTypes.Both)
						{
							clmStudent += $" ({JWSchedulerDataObject.CongregationLanguageUI.AllSchools})";
						}
						else if (member.AllowedHall == HallTypes.MainOnly)
						{
							clmStudent += $" ({JWSchedulerDataObject.CongregationLanguageUI.MainOnly})";
						}
						else if (member.AllowedHall == HallTypes.AuxOnly)
						{
							clmStudent += $" ({JWSchedulerDataObject.CongregationLanguageUI.AuxOnly})";
						}
					}
					else
					{
						clmStudent = JWSchedulerDataObject.CongregationLanguageUI.No;
					}

					doc.Replace("<CLM_STUDENT_TEXT>", clmStudent, true, true);

					// Anointed
					doc.Replace("<ANOINTED_TEXT>", member.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Yes : JWSchedulerDataObject.CongregationLanguageUI.No, true, true);

					// LDC Volunteer
					string ldcVolunteer = "";

					if (member.LDCVolunteer)
					{
						ldcVolunteer = JWSchedulerDataObject.CongregationLanguageUI.Yes;

						if (member.LDCVolunteerDate.HasValue)
						{
							ldcVolunteer += $" ({member.LDCVolunteerDate.Value.ToString(JWSchedulerDataObject.Settings.DateFormat)})";
						}
					}
					else
					{
						ldcVolunteer = JWSchedulerDataObject.CongregationLanguageUI.No;
					}

					doc.Replace("<LDC_VOLUNTEER_TEXT>", ldcVolunteer, true, true);

					// Believing Family Members Living With You
					doc.Replace("<BELIEVING_FAMILY_MEMBERS_LIVING_WITH_YOU>", JWSchedulerDataObject.CongregationLanguageUI.BelievingFamilyMembersLivingWithYou, true, true);

					// Selects the other members sharing a positive family ID. Ordering by the
					// boolean FamilyHead puts non-heads first and the head last, so in a larger
					// family the head can be one of those left out.
					List<Member> familyMembers = JWSchedulerDataObject.Members.Where(x => x.FamilyID > 0 && x.FamilyID == member.FamilyID && x.ID != member.ID).OrderBy(x => x.FamilyHead).ToList();

					// The template has six family slots; members beyond the sixth are not printed
					// and unused slots are removed by the cleanup.
					if (familyMembers.Count > 0)
					{
						doc.Replace("<FAMILY_MEMBER1>", GetFamilyMemberText(familyMembers[0]), true, true);
					}

					if (familyMembers.Count > 1)
					{
						doc.Replace("<FAMILY_MEMBER2>", GetFamilyMemberText(familyMembers[1]), true, true);
					}

					if (familyMembers.Count > 2)
					{
						doc.Replace("<FAMILY_MEMBER3>", GetFamilyMemberText(familyMembers[2]), true, true);
					}

					if (familyMembers.Count > 3)
					{
						doc.Replace("<FAMILY_MEMBER4>", GetFamilyMemberText(familyMembers[3]), true, true);
					}

					if (familyMembers.Count > 4)
					{
						doc.Replace("<FAMILY_MEMBER5>", GetFamilyMemberText(familyMembers[4]), true, true);
					}

					if (familyMembers.Count > 5)
					{
						doc.Replace("<FAMILY_MEMBER6>", GetFamilyMemberText(familyMembers[5]), true, true);
					}

					// Contacts in Case of Emergency
					List<EmergencyContact> emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.MemberID == member.MemberID).OrderBy(x => x.Order).ToList();

					// Contacts are matched on MemberID, not ID, and placed in their stored Order.
					// Each slot shows the name line above the detail lines, and only the first
					// three contacts have slots.
					if (emergencyContacts.Count > 0)
					{
						doc.Replace("<EMERGENCY_CONTACT1>", $"{GetEmergencyContactName(emergencyContacts[0])}{Environment.NewLine}{GetEmergencyContactText(emergencyContacts[0])}", true, true);
					}

					if (emergencyContacts.Count > 1)
					{
						doc.Replace("<EMERGENCY_CONTACT2>", $"{GetEmergencyContactName(emergencyContacts[1])}{Environment.NewLine}{GetEmergencyContactText(emergencyContacts[1])}", true, true);
					}

					if (emergencyContacts.Count > 2)
					{
						doc.Replace("<EMERGENCY_CONTACT3>", $"{GetEmergencyContactName(emergencyContacts[2])}{Environment.NewLine}{GetEmergencyContactText(emergencyContacts[2])}", true, true);
					}

					// Remove any remaining matches to text within < and >
					Regex regex = new Regex("<.*?>");
					// This runs for every member, not once at the end. Otherwise, in combined
					// mode, a placeholder left empty for one member would be filled with the next
					// member's data by the whole-document Replace. The non-greedy pattern would
					// also strip any angle-bracketed text that came from member data.
					doc.Replace(regex, "");

					if (sendIndividually)
					{
						// The file name joins the member's ID, display name and the translated
						// report title, so two members with the same display name still get
						// separate files.
						outputFile = $"{ProgramConstants.ATTACHMENTS_FOLDER}{member.ID}_{member.DisplayName} {JWSchedulerDataObject.CongregationLanguageUI.MemberInformationCheck}{HelperMethods.GetAttachmentExtension(fileFormat)}";

						if (fileFormat == ReportFileFormats.Word)
						{
							doc.SaveToFile(outputFile, FileFormat.Docx);
						}
						else if (fileFormat == ReportFileFormats.PDF)
						{
							doc.SaveToFile(outputFile, FileFormat.PDF);
						}
						else if (fileFormat == ReportFileFormats.XPS)
						{
							doc.SaveToFile(outputFile, FileFormat.XPS);
						}
						else if (fileFormat == ReportFileFormats.Image)
						{
							// Image output renders only the first page (index 0) and writes it as
							// PNG, even though the page is rendered as a bitmap.
							doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
						}

						doc.Close();
					}
				}

				// In combined mode the single accumulated document is saved once after the loop. A
				// format that matches none of the branches writes no file, yet the method still
				// reports success.
				if (!sendIndividually)
				{
					if (fileFormat == ReportFileFormats.Word)
					{
						doc.SaveToFile(outputFile, FileFormat.Docx);
					}
					else if (fileFormat == ReportFileFormats.PDF)
					{
						doc.SaveToFile(outputFile, FileFormat.PDF);
					}
					else if (fileFormat == ReportFileFormats.XPS)
					{
						doc.SaveToFile(outputFile, FileFormat.XPS);
					}
					else if (fileFormat == ReportFileFormats.Image)
					{
						doc.SaveToImages(0, Spire.Doc.Documents.ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
					}

					doc.Close();
				}

				return (true, savedFileIDs);
			}
			catch (IOException)
			{
				// The dialog is marshalled to the UI thread, and Invoke blocks until it is closed
				// before false is returned.
				Application.Current.Dispatcher.Invoke(delegate
				{
					CustomErrorView view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
					{
						Owner = Application.Current.MainWindow,
						DataContext = this
					};

					view.ShowDialog();
				});

				return (false, savedFileIDs);
			}
			catch (Exception ex)
			{
				// The last frame of the exception's trace is this method's own frame, so the line
				// reported points inside SaveSchedule; it is 0 when no debug symbols are
				// available.
				StackTrace trace = new StackTrace(ex, true);
				int line = trace.GetFrame(trace.FrameCount - 1).GetFileLineNumber();

				Application.Current.Dispatcher.Invoke(delegate
				{
					CustomErrorLargeView view = new CustomErrorLargeView($"SaveSchedule() - Line: {line.ToString()}{Environment.NewLine}{ex.ToString()}")
					{
						Owner = Application.Current.MainWindow,
						DataContext = this
					};

					view.ShowDialog();
				});

				return (false, savedFileIDs);
			}
		}
		/// <summary>
		/// Builds a family member's block: reversed full name, then the date of birth in the short
		/// date format, the labelled phone numbers and the emails, each on its own line.
		/// </summary>
		private string GetFamilyMemberText(Member member)
		{
			// Name
			string familyMemberText = member.FullNameReverseComma + Environment.NewLine;

			// DOB
			if (member.DOB.HasValue)
			{
				familyMemberText += $"{JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth}: {member.DOB.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat)}{Environment.NewLine}";
			}

			// Phone
			if (member.PhoneHome != "")
			{
				familyMemberText += $"{JWSchedulerDataObject.CongregationLanguageUI.Home}: {member.PhoneHome}{Environment.NewLine}";
			}

			if (member.PhoneCell != "")
			{
				familyMemberText += $"{JWSchedulerDataObject.CongregationLanguageUI.Mobile}: {member.PhoneCell}{Environment.NewLine}";
			}

			if (member.PhoneWork != "")
			{
				familyMemberText += $"{JWSchedulerDataObject.CongregationLanguageUI.Work}: {member.PhoneWork}{Environment.NewLine}";
			}

			string email = member.Email;

			if (!string.IsNullOrWhiteSpace(member.Email2))
			{
				email += " & " + member.Email2;
			}

			if (!string.IsNullOrWhiteSpace(email))
			{
				familyMemberText += $"{JWSchedulerDataObject.CongregationLanguageUI.Email}: {email}{Environment.NewLine}";
			}

			// Trailing line breaks are trimmed so the block does not leave an empty line below it
			// in the template cell.
			return familyMemberText.TrimEnd(new[] { '\r', '\n' });
		}
		/// <summary>
		/// A contact with a non-zero CongregationMemberID takes its name from the matching member,
		/// otherwise from its own Name field; the relationship follows in brackets.
		/// </summary>
		private string GetEmergencyContactName(EmergencyContact emergencyContact)
		{
			if (emergencyContact.CongregationMemberID != 0)
			{
				Member member = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);

				if (member != null)
				{
					return $"{member.FullNameReverseComma} ({emergencyContact.Relationship})";
				}
			}
			else
			{
				return $"{emergencyContact.Name} ({emergencyContact.Relationship})";
			}

			// Reached only when the linked member is not in MembersListHere, giving an empty name
			// line above the details.
			return "";
		}
		/// <summary>
		/// Linked contacts take their address, phones and emails from the member record, while
		/// free-text contacts use their own single phone and email; both end with the contact's own
		/// notes.
		/// </summary>
		private string GetEmergencyContactText(EmergencyContact emergencyContact)
		{
			string emergencyContactText = "";

			if (emergencyContact.CongregationMemberID != 0)
			{
				Member member = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == emergencyContact.CongregationMemberID);

				if (member != null)
				{
					// Address
					if (member.Address != "")
					{
						// The address is flattened onto one line, so a two-line address becomes "1
						// Main St Springfield".
						emergencyContactText += $"{member.Address.Replace(Environment.NewLine, " ")}{Environment.NewLine}";
					}

					// Phone
					if (member.PhoneHome != "")
					{
						emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Home}: {member.PhoneHome}{Environment.NewLine}";
					}

					if (member.PhoneCell != "")
					{
						emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Mobile}: {member.PhoneCell}{Environment.NewLine}";
					}

					if (member.PhoneWork != "")
					{
						emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Work}: {member.PhoneWork}{Environment.NewLine}";
					}

					// Email
					string email = member.Email;

					if (!string.IsNullOrWhiteSpace(member.Email2))
					{
						email += " & " + member.Email2;
					}

					if (!string.IsNullOrWhiteSpace(email))
					{
						emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Email}: {email}{Environment.NewLine}";
					}

					// Notes
					if (emergencyContact.Notes != "")
					{
						// Notes are added last and without a newline, so they need no trimming.
						emergencyContactText += $"{emergencyContact.Notes}";
					}
				}
			}
			else
			{
				// Address
				if (emergencyContact.Address != "")
				{
					emergencyContactText += $"{emergencyContact.Address.Replace(Environment.NewLine, " ")}{Environment.NewLine}";
				}

				// Phone
				if (emergencyContact.Phone != "")
				{
					emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Phone}: {emergencyContact.Phone}{Environment.NewLine}";
				}

				// Email
				if (emergencyContact.Email != "")
				{
					emergencyContactText += $"{JWSchedulerDataObject.CongregationLanguageUI.Email}: {emergencyContact.Email}{Environment.NewLine}";
				}

				// Notes
				if (emergencyContact.Notes != "")
				{
					emergencyContactText += $"{emergencyContact.Notes}";
				}
			}

			// As in the family block, trailing line breaks are removed so nothing blank follows
			// the last line.
			return emergencyContactText.TrimEnd(new[] { '\r', '\n' });
		}
		#endregion
	}
}
