/*
 * Fills a Word template with each person's details and saves the result as Word, PDF, XPS or a PNG
 * image. SaveSchedule walks the list of persons. For each one it loads or appends the template,
 * replaces its angle-bracket tags with labels and values, and strips any tag left unfilled. Labels
 * come from the shared data object's language strings; values are built from the person, their
 * family and their emergency contacts. The three private helpers build the multi-line blocks for
 * family members and emergency contacts. Progress is reported through the shared object's
 * CurrentProgress while the loop runs.
 */
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.UI_Objects;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc.Documents;
using Spire.Doc;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using static JW_Scheduler.Helpers.HelperMethods;

namespace JW_Scheduler.ReportPrinters.Persons;
/// <summary>
/// Report printer that turns persons into filled copies of a tag-based document template.
/// </summary>
internal class PersonInformationCheckPrinter
{
	/// <summary>
	/// Shared application state. It supplies the language strings, settings, congregation,
	/// families, persons and emergency contacts, and it receives progress updates.
	/// </summary>
	private readonly JWSchedulerDataObject JWSchedulerDataObject;

	#region Constructors

	public PersonInformationCheckPrinter(JWSchedulerDataObject jwSchedulerDataObject)
	{
		JWSchedulerDataObject = jwSchedulerDataObject;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Returns true and one log entry per person on success. On any failure it shows an error
	/// dialog and returns false with the entries gathered so far. With sendIndividually, each
	/// person is saved to their own file under the attachments folder and outputFile is overwritten
	/// per person. Otherwise all copies build up in one document that is saved once to outputFile
	/// after the loop.
	/// </summary>
	public (bool, List<string>) SaveSchedule(List<Person> persons, bool sendIndividually, string templateFilePath, string outputFile, ReportFileFormats fileFormat)
	{
		List<string> attachmentsLog = [];

		try
		{
			JWSchedulerDataObject.CurrentProgress = 0;
			// Each person adds an equal share of 100, so four persons add 25 each and progress
			// ends at 100 after the last one.
			double progressIndex = 100d / persons.Count();

			Document doc = new();
			foreach (Person? person in persons)
			{
				// Progress is raised before the person is processed, so it shows the share of
				// persons that have been started.
				JWSchedulerDataObject.CurrentProgress += progressIndex;

				// The log entry is the congregation ID and the person's PersonID joined by a dash,
				// added whether or not saving later succeeds.
				attachmentsLog.Add($"{JWSchedulerDataObject.Congregation.ID}-{person.PersonID}");

				// The first person, or every person in individual mode, starts a fresh document
				// from the template. Later persons in combined mode get another copy of the
				// template appended to the same document.
				if (person == persons.FirstOrDefault() || sendIndividually)
				{
					doc = new();
					doc.LoadFromFile(templateFilePath);
				}
				else
				{
					doc.InsertTextFromFile(templateFilePath, FileFormat.Docx);
				}

				// Replace acts on the whole document, but earlier copies have already had their
				// tags filled or stripped. Only the copy just added still holds tags, so these
				// values land there.
				doc.Replace("<REPORT_NAME>", JWSchedulerDataObject.CongregationLanguageUI.PersonInformationCheck, true, true);
				doc.Replace("<CONGREGATION_NAME>", JWSchedulerDataObject.Congregation.Name, true, true);
				doc.Replace("<PLEASE_CHECK_MESSAGE>", JWSchedulerDataObject.CongregationLanguageUI.PleaseCheckInformationMessage, true, true);
				doc.Replace("<INFORMATION>", JWSchedulerDataObject.CongregationLanguageUI.Information, true, true);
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
				doc.Replace("<PRINTED_DATE>", JWSchedulerDataObject.CongregationLanguageUI.Printed + " by PRILARIX Scheduler " + DateTime.Now.ToString(JWSchedulerDataObject.Settings.DateFormat), true, true);
				// The middle name appears between first and last name only when it has
				// non-whitespace text.
				doc.Replace("<NAME_TEXT>", !string.IsNullOrWhiteSpace(person.MiddleName) ? person.FirstName + " " + person.MiddleName + " " + person.LastName : person.FirstName + " " + person.LastName, true, true);

				//<FAMILY_TEXT>, <ADDRESS_TEXT>
				string? personAddress = person.Address;
				// Family text and the family-linked address are only looked up when the person has
				// a positive FamilyID.
				if (person.FamilyID > 0)
				{
					Family? family = JWSchedulerDataObject.Families.FirstOrDefault(x => x.ID == person.FamilyID && x.ID > 0);
					if (!string.IsNullOrEmpty(family?.Name))
					{
						string? familyName = family.Name;
						if (person.FamilyHead)
						{
							// A family head's entry gets the localized family-head label in
							// brackets after the family name.
							familyName += " (" + JWSchedulerDataObject.CongregationLanguageUI.FamilyHead + ")";
						}

						if (!string.IsNullOrWhiteSpace(familyName))
						{
							doc.Replace("<FAMILY_TEXT>", familyName, true, true);
						}
					}

					// If Link Address To Family, update personAddress with family active address
					if (person.LinkAddressToFamily && !person.FamilyHead)
					{
						// A non-head member with LinkAddressToFamily shows the family head's
						// address. The person's own address is kept when the head is not found or
						// has an empty address.
						Person? familyHead = JWSchedulerDataObject.GetFamilyHead(person);
						if (!string.IsNullOrEmpty(familyHead?.Address))
						{
							personAddress = familyHead.Address;
						}
					}
				}

				if (!string.IsNullOrEmpty(personAddress))
				{
					doc.Replace("<ADDRESS_TEXT>", personAddress, true, true);
				}


				//<EMAIL_TEXT>
				string? emailAddresses = person.Email;
				if (!string.IsNullOrWhiteSpace(person.Email2))
				{
					// Both addresses are shown joined by an ampersand when the second one is
					// present.
					emailAddresses += " & " + person.Email2;
				}

				if (!string.IsNullOrEmpty(emailAddresses))
				{
					doc.Replace("<EMAIL_TEXT>", emailAddresses, true, true);
				}


				//<PHONE_TEXT>
				string phoneText = "";
				// Phone lines appear in the order home, mobile, work, each with its localized
				// label.
				if (person.PhoneHome != "")
				{
					phoneText += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + person.PhoneHome + Environment.NewLine;
				}
				if (person.PhoneCell != "")
				{
					phoneText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + person.PhoneCell + Environment.NewLine;
				}
				if (person.PhoneWork != "")
				{
					phoneText += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + person.PhoneWork;
				}

				if (!string.IsNullOrEmpty(phoneText))
				{
					doc.Replace("<PHONE_TEXT>", phoneText, true, true);
				}

				doc.Replace("<DATE_OF_BIRTH_TEXT>", person.DOB is not null ? person.DOB.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);

				// Any gender value other than Female gets the Male label.
				doc.Replace("<GENDER_TEXT>", person.Gender == Gender.Female ? JWSchedulerDataObject.CongregationLanguageUI.Female : JWSchedulerDataObject.CongregationLanguageUI.Male, true, true);

				//<OTHER_TEXT>
				string otherText = "";
				// Only the CustomInformation1 flag feeds the Other field, with the congregation's
				// custom text.
				if (person.CustomInformation1)
				{
					otherText += JWSchedulerDataObject.Congregation.CustomPersonInformation1;
				}

				if (!string.IsNullOrEmpty(otherText))
				{
					doc.Replace("<OTHER_TEXT>", otherText, true, true);
				}

				doc.Replace("<DATE_IMMERSED_TEXT>", person.DateOfBaptism is not null ? person.DateOfBaptism.Value.ToString(JWSchedulerDataObject.Settings.DateFormat) : "", true, true);

				string clmText = "";
				if (person.CLMStudent)
				{
					clmText = JWSchedulerDataObject.CongregationLanguageUI.Yes;
					// AllowedHall 0, 1 and 2 add the all-schools, main-only and aux-only suffixes.
					// Any other value leaves just the Yes label.
					if (person.AllowedHall == 0)
					{
						clmText += " (" + JWSchedulerDataObject.CongregationLanguageUI.AllSchools + ")";
					}
					else if (person.AllowedHall == 1)
					{
						clmText += " (" + JWSchedulerDataObject.CongregationLanguageUI.MainOnly + ")";
					}
					else if (person.AllowedHall == 2)
					{
						clmText += " (" + JWSchedulerDataObject.CongregationLanguageUI.AuxOnly + ")";
					}
				}
				else
				{
					clmText = JWSchedulerDataObject.CongregationLanguageUI.No;
				}

				doc.Replace("<CLM_STUDENT_TEXT>", clmText, true, true);
				doc.Replace("<ANOINTED_TEXT>", person.Anointed ? JWSchedulerDataObject.CongregationLanguageUI.Yes : JWSchedulerDataObject.CongregationLanguageUI.No, true, true);

				string ldcText = "";
				if (person.LDCVolunteer)
				{
					ldcText = JWSchedulerDataObject.CongregationLanguageUI.Yes;
					if (person.LDCVolunteerDate.HasValue)
					{
						// The volunteer date is added in brackets only when it has a value.
						ldcText += " (" + person.LDCVolunteerDate?.ToString(JWSchedulerDataObject.Settings.DateFormat) + ")";
					}
				}
				else
				{
					ldcText = JWSchedulerDataObject.CongregationLanguageUI.No;
				}

				doc.Replace("<LDC_VOLUNTEER_TEXT>", ldcText, true, true);
				doc.Replace("<BELIEVING_FAMILY_MEMBERS_LIVING_WITH_YOU>", JWSchedulerDataObject.CongregationLanguageUI.BelievingFamilyMembersLivingWithYou, true, true);

				// Members share the person's positive FamilyID and exclude the person by ID.
				// Ordering by the FamilyHead flag puts non-heads first and the head last. Only the
				// first six fill the template slots.
				List<Person> familyMembers = JWSchedulerDataObject.Persons.Where(x => x.FamilyID > 0 && x.FamilyID == person.FamilyID && x.ID != person.ID).OrderBy(x => x.FamilyHead).ToList();
				if (familyMembers.Count > 0)
				{
					doc.Replace("<FAMILY_MEMBER1>", GetFamilyPersonText(familyMembers[0]), true, true);
				}

				if (familyMembers.Count > 1)
				{
					doc.Replace("<FAMILY_MEMBER2>", GetFamilyPersonText(familyMembers[1]), true, true);
				}

				if (familyMembers.Count > 2)
				{
					doc.Replace("<FAMILY_MEMBER3>", GetFamilyPersonText(familyMembers[2]), true, true);
				}

				if (familyMembers.Count > 3)
				{
					doc.Replace("<FAMILY_MEMBER4>", GetFamilyPersonText(familyMembers[3]), true, true);
				}

				if (familyMembers.Count > 4)
				{
					doc.Replace("<FAMILY_MEMBER5>", GetFamilyPersonText(familyMembers[4]), true, true);
				}

				if (familyMembers.Count > 5)
				{
					doc.Replace("<FAMILY_MEMBER6>", GetFamilyPersonText(familyMembers[5]), true, true);
				}

				// Contacts are sorted by their Order value, and only the first three fill slots.
				// Each slot gets the name line, a line break, then the detail block.
				List<EmergencyContact> emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.PersonID == person.PersonID).OrderBy(x => x.Order).ToList();
				if (emergencyContacts.Count > 0)
				{
					doc.Replace("<EMERGENCY_CONTACT1>", GetEmergencyContactName(emergencyContacts[0]) + Environment.NewLine + GetEmergencyContactText(emergencyContacts[0]), true, true);
				}

				if (emergencyContacts.Count > 1)
				{
					doc.Replace("<EMERGENCY_CONTACT2>", GetEmergencyContactName(emergencyContacts[1]) + Environment.NewLine + GetEmergencyContactText(emergencyContacts[1]), true, true);
				}

				if (emergencyContacts.Count > 2)
				{
					doc.Replace("<EMERGENCY_CONTACT3>", GetEmergencyContactName(emergencyContacts[2]) + Environment.NewLine + GetEmergencyContactText(emergencyContacts[2]), true, true);
				}

				// Remove leftover placeholder tags
				Regex regex = new Regex("<.*?>");
				doc.Replace(regex, "");

				if (sendIndividually)
				{
					// The file name combines the person's ID, display name, the localized report
					// name and the extension for the chosen format.
					outputFile = ProgramConstants.ATTACHMENTS_FOLDER + person.ID + "_" + person.DisplayName + " " + JWSchedulerDataObject.CongregationLanguageUI.PersonInformationCheck + HelperMethods.GetAttachmentExtension(fileFormat);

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
						// For the image format, only the first page is rendered, and it is saved
						// as PNG.
						doc.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
					}

					// The document is closed after each individual save. The next person starts
					// from a fresh one anyway.
					doc.Close();
				}
			}

			// In combined mode the single accumulated document is written once, after all persons
			// are appended.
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
					doc.SaveToImages(0, ImageType.Bitmap).Save(outputFile, ImageFormat.Png);
				}

				doc.Close();
			}

			return (true, attachmentsLog);
		}
		catch (IOException)
		{
			// The dialog is shown through the application dispatcher so it runs on the UI thread.
			// Invoke waits until the modal dialog is closed before false is returned.
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				CustomErrorView messageDialog = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
				{
					Owner = Application.Current.MainWindow,
					DataContext = this
				};
				messageDialog.ShowDialog();
			}));
			return (false, attachmentsLog);
		}
		catch (Exception e)
		{
			StackTrace st = new StackTrace(e, true);
			// Takes the line number from the last frame of the exception's stack trace and shows
			// it, with the full exception text, in the large error dialog.
			int line = st.GetFrame(st.FrameCount - 1).GetFileLineNumber();

			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				CustomErrorLargeView messageDialog = new CustomErrorLargeView(("SaveSchedule() - Line: " + line + Environment.NewLine + e.ToString()))
				{
					Owner = Application.Current.MainWindow,
					DataContext = this
				};
				messageDialog.ShowDialog();
			}));
			return (false, attachmentsLog);
		}
	}

	/// <summary>
	/// Builds one family member's block: the name, then date of birth in the short date format,
	/// phones and emails, each on its own line. Trailing line breaks are trimmed so the block ends
	/// on its last filled line.
	/// </summary>
	private string GetFamilyPersonText(Person person)
	{
		string familyPersonText = person.FullNameReverseComma + Environment.NewLine;
		if (person.DOB is not null)
		{
			familyPersonText += JWSchedulerDataObject.CongregationLanguageUI.DateOfBirth + ": " + person.DOB.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
		}

		if (person.PhoneHome != "")
		{
			familyPersonText += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + person.PhoneHome + Environment.NewLine;
		}
		if (person.PhoneCell != "")
		{
			familyPersonText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + person.PhoneCell + Environment.NewLine;
		}
		if (person.PhoneWork != "")
		{
			familyPersonText += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + person.PhoneWork + Environment.NewLine;
		}
		string? email = person.Email;
		if (!string.IsNullOrWhiteSpace(person.Email2))
		{
			email += " & " + person.Email2;
		}
		if (!string.IsNullOrWhiteSpace(email))
		{
			familyPersonText += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + email + Environment.NewLine;
		}

		// Each line is added with a trailing line break, so trimming removes the one left after
		// the last line.
		return familyPersonText.TrimEnd('\r', '\n');
	}

	/// <summary>
	/// A contact linked to a congregation person shows that person's name. An unlinked contact
	/// shows its own stored name. Either form is followed by the relationship in brackets. It
	/// returns an empty string when the linked person is not in PersonsListHere.
	/// </summary>
	private string GetEmergencyContactName(EmergencyContact emergencyContact)
	{
		if (emergencyContact.CongregationPersonID != 0)
		{
			Person? contactPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);
			if (contactPerson is not null)
			{
				return contactPerson.FullNameReverseComma + " (" + emergencyContact.Relationship + ")";
			}
		}
		else
		{
			return emergencyContact.Name + " (" + emergencyContact.Relationship + ")";
		}

		return "";
	}

	/// <summary>
	/// Builds the detail block from the linked person's address, phones and emails when
	/// CongregationPersonID is non-zero. Otherwise it uses the contact's own fields. The contact's
	/// notes come last in both cases.
	/// </summary>
	private string GetEmergencyContactText(EmergencyContact emergencyContact)
	{
		string emergencyContactText = "";
		if (emergencyContact.CongregationPersonID != 0)
		{
			// An unmatched link leaves the block empty, including the notes.
			Person? contactPerson = JWSchedulerDataObject.PersonsListHere.FirstOrDefault(x => x.PersonID == emergencyContact.CongregationPersonID);
			if (contactPerson is not null)
			{
				if (contactPerson.Address != "")
				{
					// Line breaks inside the address are replaced by spaces so the address takes
					// one line of the block.
					emergencyContactText += contactPerson.Address.Replace(Environment.NewLine, " ") + Environment.NewLine;
				}

				if (contactPerson.PhoneHome != "")
				{
					emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + contactPerson.PhoneHome + Environment.NewLine;
				}
				if (contactPerson.PhoneCell != "")
				{
					emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + contactPerson.PhoneCell + Environment.NewLine;
				}
				if (contactPerson.PhoneWork != "")
				{
					emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Work + ": " + contactPerson.PhoneWork + Environment.NewLine;
				}
				string? email = contactPerson.Email;
				if (!string.IsNullOrWhiteSpace(contactPerson.Email2))
				{
					email += " & " + contactPerson.Email2;
				}
				if (!string.IsNullOrWhiteSpace(email))
				{
					emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + email + Environment.NewLine;
				}

				if (emergencyContact.Notes != "")
				{
					emergencyContactText += emergencyContact.Notes;
				}
			}
		}
		else
		{
			if (emergencyContact.Address != "")
			{
				emergencyContactText += emergencyContact.Address.Replace(Environment.NewLine, " ") + Environment.NewLine;
			}

			if (emergencyContact.Phone != "")
			{
				// The unlinked contact's single Phone field is shown under the Home label.
				emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Home + ": " + emergencyContact.Phone + Environment.NewLine;
			}
			if (emergencyContact.Mobile != "")
			{
				emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Mobile + ": " + emergencyContact.Mobile + Environment.NewLine;
			}
			if (emergencyContact.Email != "")
			{
				emergencyContactText += JWSchedulerDataObject.CongregationLanguageUI.Email + ": " + emergencyContact.Email + Environment.NewLine;
			}

			if (emergencyContact.Notes != "")
			{
				emergencyContactText += emergencyContact.Notes;
			}
		}

		// Trailing line breaks are trimmed, so a block with no notes does not end in an empty
		// line.
		return emergencyContactText.TrimEnd('\r', '\n');
	}
	#endregion
}
