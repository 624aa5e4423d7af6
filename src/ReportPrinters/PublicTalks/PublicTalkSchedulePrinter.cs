/*
 * Builds a weekend public-talk schedule from a Word template with Spire.Doc and saves it as Word,
 * PDF, XPS or a PNG of the first page. Both public methods resolve a language group and pick its
 * interface text, culture and outlines. They fill the template's placeholders, then walk each
 * Saturday from the start month through the end month, gathering that week's talk, chairman,
 * reader, custom, hospitality and away-talk entries from the shared data object. SaveSchedule
 * writes one table row per week and then drops unused columns; SaveAlternateSchedule clones a
 * prototype table per week and drops empty rows. Each call overwrites the LanguageGroup field that
 * the per-week queries read, and any exception is shown in a dialog and turns into a false return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using JW_Scheduler.Helpers;
using JW_Scheduler.Models;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Views.OtherViews;
using Spire.Doc;
using Spire.Doc.Documents;
using Spire.Doc.Interface;
using FileFormat = Spire.Doc.FileFormat;
using HorizontalAlignment = Spire.Doc.Documents.HorizontalAlignment;
using MessageBox = System.Windows.MessageBox;

namespace JW_Scheduler.ReportPrinters.PublicTalks
{
  /// <summary>
  /// Holds nothing between calls apart from the injected data object and the language group most
  /// recently chosen by a Save call.
  /// </summary>
  class PublicTalkSchedulePrinter
  {
    /// <summary>
    /// Source of congregation details, settings, assignments, duties and name lookups; SaveSchedule
    /// also writes progress into it.
    /// </summary>
    private readonly JWSchedulerDataObject JWSchedulerDataObject;
    /// <summary>
    /// Assigned at the start of each Save call and read by the assignment filters inside the week
    /// loop, so it must be set before that loop runs.
    /// </summary>
    private OtherGroup LanguageGroup;

    public PublicTalkSchedulePrinter(JWSchedulerDataObject jwSchedulerDataObject)
    {
      this.JWSchedulerDataObject = jwSchedulerDataObject;
    }

    /// <summary>
    /// Fills a grid template with one row per Saturday and writes the file, returning true on
    /// success and false after showing an error dialog. The grid is the second table of the first
    /// section, with headers in row 0 and the first data row in row 1. It needs at least nine
    /// columns, because cells 0 to 8 are written and columns 8 down to 5 may be removed.
    /// </summary>
    public bool SaveSchedule(
      OtherGroup selectedLanguageGroup,
      Month startMonth,
      Month endMonth, 
      bool showOutlineNumbers,
      bool includeHospitality, 
      bool includeAwaySpeakers, 
      string templateFilePath, 
      string outputFile,
      ReportFileFormats fileFormat)
    {
      try
      {
        // A null selection falls back to the first midweek language group; if that list is empty
        // too, LanguageGroup stays null and the next ID read throws, which the general catch
        // reports.
        LanguageGroup = selectedLanguageGroup != null ? selectedLanguageGroup : JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

        // Defaults are the congregation's own language; they are replaced below only for a group
        // with a positive ID.
        var programUI = JWSchedulerDataObject.CongregationLanguageUI;
        var cultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;
        var outlines = JWSchedulerDataObject.CongregationLanguageOutlines;

        if (LanguageGroup.ID > 0)
        {
          programUI = LanguageGroup.LanguageUI;
          cultureInfo = LanguageGroup.LanguageCultureInfo;
          outlines = LanguageGroup.LanguageOutlines;
        }

        // Built with the chosen culture, so month names follow the group's language.
        var monthRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, cultureInfo);

        // Open template
        var printDoc = new Document();
        // An IOException from loading here or saving below lands in the first catch and shows the
        // file-in-use message.
        printDoc.LoadFromFile(templateFilePath);

        if (LanguageGroup.ID > 0)
        {
          // The two boolean arguments make Spire's Replace case-sensitive and whole-word; each
          // placeholder is replaced wherever it occurs in the document.
          printDoc.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
        }
        else
        {
          printDoc.Replace("<CONGREGATION_NAME>", this.JWSchedulerDataObject.Congregation.Name, true, true);
        }

        printDoc.Replace("<REPORT_NAME>",        programUI.PublicTalkSchedule, true, true);
        printDoc.Replace("<DATE_RANGE>",         monthRangeString, true, true);
        printDoc.Replace("<DATE>",               programUI.Date, true, true); 
        printDoc.Replace("<PUBLIC_TALK>",        programUI.PublicTalk, true, true);
        printDoc.Replace("<PUBLIC_SPEAKER>",     programUI.PublicSpeaker, true, true);
        printDoc.Replace("<CHAIRMAN>",           programUI.Chairman, true, true);
        printDoc.Replace("<READER>",             programUI.Reader, true, true);
        // The custom column headings come from congregation settings, not from the translated UI
        // text, so they keep the congregation's wording for every language group.
        printDoc.Replace("<CUSTOM1>",            this.JWSchedulerDataObject.Congregation.CustomPublicTalksLocal1, true, true); 
        printDoc.Replace("<CUSTOM2>",            this.JWSchedulerDataObject.Congregation.CustomPublicTalksLocal2, true, true); 
        printDoc.Replace("<HOSPITALITY>",        programUI.Hospitality, true, true); 
        printDoc.Replace("<AWAY>",               programUI.Away, true, true);
        // The print stamp uses ShortDateFormat, while the week dates below use DateFormat.
        printDoc.Replace("<PRINTED_DATE>",       $"{programUI.Printed} {DateTime.Now.ToString(this.JWSchedulerDataObject.Settings.ShortDateFormat)}", true, true);

        // Index 1 is the second table of the first section; a template with a single table fails
        // here.
        var table            = printDoc.Sections[0].Tables[1] as Table;
        // isFirstDate selects the in-place fill of template row 1; tableIndex is the index the
        // next appended row will get, starting at 2 because rows 0 and 1 already exist.
        var isFirstDate      = true;
        var tableIndex       = 2;
        // Both has flags start false and flip when any week has a matching custom assignment;
        // after the loop they decide whether columns 5 and 6 survive.
        var hasChairman      = false;
        var hasAwaySpeakers  = false;

        // The helper's result is the first week's Saturday; each later date is seven days on.
        var startDate = HelperMethods.GetNextWeekday(startMonth.Date, DayOfWeek.Saturday);

        // The loop stops before endMonth's date plus one month; with month dates on the first,
        // March to April yields Saturdays before 1 May. If endMonth precedes startMonth the list
        // is empty.
        var meetingDates = new List<DateTime>();
        for (var date = startDate; date < endMonth.Date.AddMonths(1); date = date.AddDays(7))
          meetingDates.Add(date);
        
        // Progress rises toward 100 in equal steps, one per week. With no dates the double
        // division gives infinity instead of throwing, and the loop never adds it.
        JWSchedulerDataObject.CurrentProgress = 0;
        var progressIncrease = (double)100 / meetingDates.Count();

        foreach (var date in meetingDates)
        {
          JWSchedulerDataObject.CurrentProgress += progressIncrease;

          // The event lookup takes the group ID, so events are resolved per language group.
          var specialEvent           = this.JWSchedulerDataObject.GetEventThisWeekend(date, this.LanguageGroup.ID);
          // A talk scheduled without a request, or with a pending or approved one, for this
          // language group counts as the week's public talk. If several match, only the first is
          // printed.
          var publicTalkAssignment   = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.PublicTalk && x.Date.Date == date.Date && (x.Status == PublicSpeakerRequestStatus.NotRequested || x.Status == PublicSpeakerRequestStatus.Pending || x.Status == PublicSpeakerRequestStatus.Approved) && x.LanguageGroupID == this.LanguageGroup.ID);
          // Other roles take the first assignment of their type for that date and group, whatever
          // its status.
          var chairmanAssignment     = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Chairman && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var readerAssignment       = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.WatchtowerReader && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID );
          var customAssignment1      = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom1 && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var customAssignment2      = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom2 && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          // Hospitality and away talks match on date and type only, with no language-group filter,
          // so every group's report shows the same entries.
          var hospitalityAssignment  = this.JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Hospitality && x.Date.Date == date.Date);
          // Where is deferred: the query runs again each time it is enumerated or Last() is called
          // on it below.
          var awayPublicTalks        = this.JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.AwayPublicTalk);

          // hasChairman follows Custom1 and hasAwaySpeakers follows Custom2; they control removal
          // of columns 5 and 6 after the loop.
          if (customAssignment1 != null)
            hasChairman      = true;

          if (customAssignment2 != null)
            hasAwaySpeakers  = true;

          var titleText          = "";
          var publicSpeakerTalk  = "";
          var dateString         = "";
          var hospitalityText    = "";

          // Title precedence: an event with no talk shows the event name; a talk during an event
          // whose type is not None also shows the event name; otherwise the outline from the
          // language's list, then the name stored on the assignment. With none of these the title
          // stays empty.
          if (publicTalkAssignment == null && specialEvent != null)
          {
            titleText = specialEvent.Name;
          }
          else if (publicTalkAssignment != null)
          {
            var outline = outlines.FirstOrDefault(x => x.Number == publicTalkAssignment.OutlineNumber);

            if (specialEvent == null || specialEvent.Type == EventTypes.None)
            {
              if (outline != null)
              {
                // showOutlineNumbers only chooses between the outline's DisplayName and its Title.
                if (showOutlineNumbers)
                  titleText = outline.DisplayName;

                else
                  titleText = outline.Title;
              }
              else if (!string.IsNullOrEmpty(publicTalkAssignment.OutlineName))
              {
                titleText = publicTalkAssignment.OutlineName;
              }
            }
            else
            {
              titleText = specialEvent.Name;
            }

            // Song 0 counts as no song. With the localized song word S, title X and song 12 become
            // "X (S 12)".
            if (publicTalkAssignment.Song != null && publicTalkAssignment.Song != 0)
              titleText += " (" + programUI.Song + " " + publicTalkAssignment.Song + ")";

            // The service-talk line is appended only for an event of type None that has a theme,
            // and comes after any song suffix.
            if (specialEvent != null && specialEvent.Type == EventTypes.None && !string.IsNullOrEmpty(specialEvent.WeekendServiceTalkTheme))
              titleText
                += Environment.NewLine
                   + programUI.ServiceTalk + ": " + specialEvent.WeekendServiceTalkTheme + " (" + programUI.ClosingSong + " " + specialEvent.WeekendClosingSong + ")";


            var publicSpeakerName = "";

            // Speakers from this congregation resolve through the person list, visitors through
            // the speaker records. An empty name leaves the speaker cell blank, and the bracketed
            // congregation is dropped with it.
            if (publicTalkAssignment.PublicSpeakerCongregationID == this.JWSchedulerDataObject.Congregation.ID)
            {
              var personName = this.JWSchedulerDataObject.GetPersonDisplayName(publicTalkAssignment.PersonID);

              if (!string.IsNullOrEmpty(personName))
                publicSpeakerName = personName + Environment.NewLine + "(" + this.JWSchedulerDataObject.Congregation.Name + ")";
            }
            else
            {
              var name = this.JWSchedulerDataObject.GetPublicSpeakerFullName(publicTalkAssignment.SpeakerID, publicTalkAssignment);

              if (!string.IsNullOrEmpty(name))
                publicSpeakerName = name + Environment.NewLine 
                                         + "(" + this.JWSchedulerDataObject.GetPublicSpeakerCongregationName(publicTalkAssignment.PublicSpeakerCongregationID, publicTalkAssignment) + ")";
            }

            publicSpeakerTalk = publicSpeakerName;
          }

          // Converts the week's Saturday to the congregation's weekend meeting date and time
          // before formatting.
          var dateTime = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date.Date, this.JWSchedulerDataObject.Congregation);
          dateString = dateTime.ToString(this.JWSchedulerDataObject.Settings.DateFormat);

          // These names feed the appended rows; the first-row branch looks the names up again
          // directly.
          var chairmanName  = chairmanAssignment != null ? this.JWSchedulerDataObject.GetPersonDisplayName(chairmanAssignment.PersonID) : "";
          var readerName    = readerAssignment != null ? this.JWSchedulerDataObject.GetPersonDisplayName(readerAssignment.PersonID) : "";
          var customName1   = customAssignment1 != null ? this.JWSchedulerDataObject.GetAssignmentPersonName(customAssignment1) : "";
          var customName2   = customAssignment2 != null ? this.JWSchedulerDataObject.GetAssignmentPersonName(customAssignment2) : "";

          hospitalityText = "";

          // AssignTo decides what UserID refers to: a field service group, another group, or
          // otherwise a person.
          if (hospitalityAssignment != null)
          {
            if (hospitalityAssignment.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
            {
              hospitalityText = this.JWSchedulerDataObject.GetFieldServiceGroupName(hospitalityAssignment.UserID);
            }
            else if (hospitalityAssignment.AssignTo == DutyAssignedToTypes.OtherGroup)
            {
              hospitalityText = this.JWSchedulerDataObject.GetOtherGroupName(hospitalityAssignment.UserID);
            }
            else
            {
              hospitalityText = this.JWSchedulerDataObject.GetPersonDisplayName(hospitalityAssignment.UserID);
            }
          }

          // Fill table row
          if (isFirstDate)
          {
            // The first week reuses the template's own data row, writing into the paragraph each
            // cell already holds, so the template's cell formatting carries over.
            table.Rows[1].Cells[0].Paragraphs[0].Text = dateString;
            table.Rows[1].Cells[1].Paragraphs[0].Text = titleText;

            var theme2Paragraph               = table.Rows[1].Cells[2].Paragraphs[0];
            theme2Paragraph.Text              = publicSpeakerTalk;
            theme2Paragraph.Format.HorizontalAlignment        = HorizontalAlignment.Center;

            // When a role has no assignment, its cell keeps whatever the template row held; the
            // column may still be removed after the loop.
            if (chairmanAssignment != null)
            {
              var chairmanParagraph = table.Rows[1].Cells[3].Paragraphs[0];
              chairmanParagraph.Text = this.JWSchedulerDataObject.GetPersonDisplayName(chairmanAssignment.PersonID);
              chairmanParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (readerAssignment != null)
            {
              var readerParagraph = table.Rows[1].Cells[4].Paragraphs[0];
              readerParagraph.Text = this.JWSchedulerDataObject.GetPersonDisplayName(readerAssignment.PersonID);
              readerParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (customAssignment1 != null)
            {
              var customParagraph = table.Rows[1].Cells[5].Paragraphs[0];
              customParagraph.Text = this.JWSchedulerDataObject.GetAssignmentPersonName(customAssignment1);
              customParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (customAssignment2 != null)
            {
              var customParagraph = table.Rows[1].Cells[6].Paragraphs[0];
              customParagraph.Text = this.JWSchedulerDataObject.GetAssignmentPersonName(customAssignment2);
              customParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Hospitality and away cells are written whenever their option is on, even when the
            // text is empty.
            if (includeHospitality)
            {
              var hospitalityParagraph = table.Rows[1].Cells[7].Paragraphs[0];
              hospitalityParagraph.Text = hospitalityText;
              hospitalityParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (includeAwaySpeakers)
            {
              string awayText = "";

              // Each away talk becomes two lines, "name #outline" then "(congregation
              // meeting-time)", with a line break between entries but none after the last. The
              // boolean passed is true when the talk's year is the year after the current one.
              foreach (var row in awayPublicTalks)
              {
                awayText += this.JWSchedulerDataObject.GetPersonDisplayName(row.PersonID) + " #" + row.OutlineNumber + Environment.NewLine +
                            "(" + this.JWSchedulerDataObject.GetPublicSpeakerCongregationName(row.OutgoingTalkCongregationID, row) + " " + this.JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(row.OutgoingTalkCongregationID, (row.Date.Year == DateTime.Now.Year + 1)) + ")";

                if (row != awayPublicTalks.Last())
                  awayText += Environment.NewLine;
              }

              var awayParagraph = table.Rows[1].Cells[8].Paragraphs[0];
              awayParagraph.Text = awayText;
              awayParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Cleared so every later week takes the append branch.
            isFirstDate = false;

          }
          else
          {
            // Later weeks get a new row at index tableIndex with height 29, and each cell receives
            // a new paragraph for its text.
            table.AddRow();
            table.Rows[tableIndex].Height = 29f;

            table.Rows[tableIndex].Cells[0].AddParagraph().Text = dateString;
            table.Rows[tableIndex].Cells[1].AddParagraph().Text = titleText;

            var talkParagraph = table.Rows[tableIndex].Cells[2].AddParagraph();
            talkParagraph.Text = publicSpeakerTalk;
            talkParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;

            if (chairmanAssignment != null)
            {
              var chairmanParagraph = table.Rows[tableIndex].Cells[3].AddParagraph();
              chairmanParagraph.Text = chairmanName;
              chairmanParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (readerAssignment != null)
            {
              var readerParagraph = table.Rows[tableIndex].Cells[4].AddParagraph();
              readerParagraph.Text = readerName;
              readerParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (customAssignment1 != null)
            {
              var customParagraph = table.Rows[tableIndex].Cells[5].AddParagraph();
              customParagraph.Text = customName1;
              customParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (customAssignment2 != null)
            {
              var customParagraph = table.Rows[tableIndex].Cells[6].AddParagraph();
              customParagraph.Text = customName2;
              customParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (includeHospitality)
            {
              var hospitalityParagraph = table.Rows[tableIndex].Cells[7].AddParagraph();
              hospitalityParagraph.Text = hospitalityText;
              hospitalityParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            if (includeAwaySpeakers)
            {
              string awayText = "";

              foreach (var row in awayPublicTalks)
              {
                awayText += this.JWSchedulerDataObject.GetPersonDisplayName(row.PersonID) + " #" + row.OutlineNumber + Environment.NewLine +
                            "(" + this.JWSchedulerDataObject.GetPublicSpeakerCongregationName(row.OutgoingTalkCongregationID, row) + " " + this.JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(row.OutgoingTalkCongregationID, (row.Date.Year == DateTime.Now.Year + 1)) + ")";

                if (row != awayPublicTalks.Last())
                  awayText += Environment.NewLine;
              }

              var awayParagraph = table.Rows[tableIndex].Cells[8].AddParagraph();
              awayParagraph.Text = awayText;
              awayParagraph.Format.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Keeps tableIndex one past the row just added, so it matches the next row AddRow
            // creates.
            tableIndex += 1;
          }
        }

        // Columns go from the highest index down (8, 7, 6, 5) so each RemoveAt still hits the
        // intended column after earlier removals; every row, header included, loses the same cell.
        if (!includeAwaySpeakers)
        {
          for (var i = 0; i < table.Rows.Count; i++)
            table.Rows[i].Cells.RemoveAt(8);
        }

        if (!includeHospitality)
        {
          for (var i = 0; i < table.Rows.Count; i++)
            table.Rows[i].Cells.RemoveAt(7);
        }

        // Column 6 is dropped when no week had a Custom2 assignment, column 5 below when none had
        // Custom1.
        if (!hasAwaySpeakers)
        {
          for (var i = 0; i < table.Rows.Count; i++)
            table.Rows[i].Cells.RemoveAt(6);
        }

        if (!hasChairman)
        {
          for (var i = 0; i < table.Rows.Count; i++)
            table.Rows[i].Cells.RemoveAt(5);
        }



        // A format value outside these four writes no file.
        if (fileFormat == ReportFileFormats.Word)
          printDoc.SaveToFile(outputFile, FileFormat.Docx);

        else if (fileFormat == ReportFileFormats.PDF)
          printDoc.SaveToFile(outputFile, FileFormat.PDF);

        else if (fileFormat == ReportFileFormats.XPS)
          printDoc.SaveToFile(outputFile, FileFormat.XPS);

        else if (fileFormat == ReportFileFormats.Image)
        {
          // SaveToImages with page index 0 renders only the first page, which is saved as PNG
          // whatever the page count.
          var images = printDoc.SaveToImages(0, ImageType.Bitmap);
          images.Save(outputFile, ImageFormat.Png);
        }

        // Releases the Spire document; an exception thrown earlier skips this call.
        printDoc.Close();

        return true;
      }
      catch (IOException)
      {
        // Dispatcher.Invoke runs the dialog on the UI thread and waits for it to close, so the
        // method can be called from a background thread.
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
          {
            Owner = Application.Current.MainWindow,
            DataContext = this
          };
          view.ShowDialog();
        }));

        return false;
      }
      catch (Exception ex)
      {
        // Takes the file line number from the last frame of the exception's stack trace; it is 0
        // when no symbol information is available.
        var st = new StackTrace(ex, true);
        var frame = st.GetFrame(st.FrameCount - 1);
        var line = frame.GetFileLineNumber();

        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          // The full exception text follows the line number so the dialog shows type, message and
          // trace.
          var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
          {
            Owner = Application.Current.MainWindow,
            DataContext = this
          };
          view.ShowDialog();
        }));

        return false;
      }
    }



    /// <summary>
    /// Card layout: the template's first table is a prototype that is cloned once per Saturday,
    /// filled, trimmed of empty rows, and finally removed. Parameters, return value and error
    /// handling match SaveSchedule.
    /// </summary>
    public bool SaveAlternateSchedule(
      OtherGroup selectedLanguageGroup,
      Month startMonth,
      Month endMonth,
      bool showOutlineNumbers,
      bool includeHospitality,
      bool includeAwaySpeakers,
      string templateFilePath,
      string outputFile,
      ReportFileFormats fileFormat)
    {
      try
      {
        LanguageGroup = selectedLanguageGroup != null ? selectedLanguageGroup : JWSchedulerDataObject.LanguageGroupsMidweekMeeting.FirstOrDefault();

        var programUI = JWSchedulerDataObject.CongregationLanguageUI;
        var cultureInfo = JWSchedulerDataObject.CongregationLanguageCultureInfo;
        var outlines = JWSchedulerDataObject.CongregationLanguageOutlines;

        if (LanguageGroup.ID > 0)
        {
          // Here the group's UI text and outlines are loaded from language files by code; if no
          // language matches the code, the congregation defaults stay.
          var language = JWSchedulerDataObject.Languages.FirstOrDefault(x => x.Code == LanguageGroup.LanguageCode);
          
          if (language != null)
          {
            // Only the third item of the tuple returned by LoadProgramUI is used.
            programUI = DataConnection.FileReader.LoadProgramUI(LanguageGroup.LanguageCode).Item3;
            cultureInfo = new CultureInfo(language.CultureInfoCode);
            outlines = DataConnection.FileReader.LoadOutlines(LanguageGroup.LanguageCode);
          }
        }

        var monthRangeString = HelperMethods.GetMonthRangeString(startMonth, endMonth, cultureInfo);

        // Open template
        var printDoc = new Document();
        printDoc.LoadFromFile(templateFilePath);

        if (LanguageGroup.ID > 0)
        {
          printDoc.Replace("<CONGREGATION_NAME>", LanguageGroup.Name, true, true);
        }
        else
        {
          printDoc.Replace("<CONGREGATION_NAME>", this.JWSchedulerDataObject.Congregation.Name, true, true);
        }

        printDoc.Replace("<REPORT_NAME>",        programUI.PublicTalkSchedule, true, true);
        printDoc.Replace("<DATE_RANGE>",         monthRangeString, true, true);
        // This print stamp uses DateFormat rather than ShortDateFormat.
        printDoc.Replace("<PRINTED_DATE>",       $"{programUI.Printed} {DateTime.Now.ToString(this.JWSchedulerDataObject.Settings.DateFormat)}", true, true);

        // The prototype must hold rows 0 to 7, since rows 7 down to 1 may be removed from each
        // clone.
        var table     = printDoc.Sections[0].Tables[0] as Table;
        var isFirst   = true;

        var startDate = HelperMethods.GetNextWeekday(startMonth.Date, DayOfWeek.Saturday);

        var meetingDates = new List<DateTime>();
        for (var date = startDate; date < endMonth.Date.AddMonths(1); date = date.AddDays(7))
          meetingDates.Add(date);

        // A 6-point paragraph style used for the spacer paragraphs between week tables.
        var fontStyle = new ParagraphStyle(printDoc);
        fontStyle.Name = "FontStyle";
        fontStyle.CharacterFormat.FontSize = 6f;
        printDoc.Styles.Add(fontStyle);

        JWSchedulerDataObject.CurrentProgress = 0;
        var progressIncrease = (double)100 / meetingDates.Count();

        foreach (var date in meetingDates)
        {
          // A spacer paragraph goes before every table except the first, keeping a small 6-point
          // gap between consecutive week tables.
          if (isFirst)
          {
            isFirst = false;
          }
          else
          {
            var p = printDoc.Sections[0].AddParagraph();
            p.ApplyStyle(fontStyle.Name);
          }

          // Cloning keeps the prototype's placeholders intact, and the copy is appended after
          // everything added so far.
          var t = table.Clone();
          printDoc.Sections[0].Tables.Add(t);

          // Heading placeholders are replaced inside the clone only, so the prototype still has
          // them for the next week.
          t.Replace("<PUBLIC_SPEAKER>",           programUI.PublicSpeaker, true, true);
          t.Replace("<CHAIRMAN>",                 programUI.Chairman, true, true);
          t.Replace("<WATCHTOWER READER>",        programUI.Reader, true, true); 
          t.Replace("<CUSTOM1>",                  this.JWSchedulerDataObject.Congregation.CustomPublicTalksLocal1, true, true); 
          t.Replace("<CUSTOM2>",                  this.JWSchedulerDataObject.Congregation.CustomPublicTalksLocal2, true, true); 
          t.Replace("<HOSPITALITY>",              programUI.Hospitality, true, true); 
          t.Replace("<AWAY>",                     programUI.Away, true, true);

          var title             = "";
          var publicSpeaker     = "";
          var chairman          = "";
          var watchtowerReader  = "";
          var custom1           = "";
          var custom2           = "";
          var hospitality       = "";
          var awayPublicSpeakers = "";

          var theEvent                = this.JWSchedulerDataObject.GetEventThisWeekend(date, this.LanguageGroup.ID);
          var publicTalkAssignment    = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.PublicTalk && x.Date.Date == date.Date && (x.Status == PublicSpeakerRequestStatus.NotRequested || x.Status == PublicSpeakerRequestStatus.Pending || x.Status == PublicSpeakerRequestStatus.Approved) && x.LanguageGroupID == this.LanguageGroup.ID);
          var chairmanAssignment      = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Chairman && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var watchtowerAssignment    = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.WatchtowerReader && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var custom1Assignment       = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom1 && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var custom2Assignment       = this.JWSchedulerDataObject.Assignments.FirstOrDefault(x => x.Type == AssignmentTypes.Custom2 && x.Date.Date == date.Date && x.LanguageGroupID == this.LanguageGroup.ID);
          var hospitalityAssignment   = this.JWSchedulerDataObject.Duties.FirstOrDefault(x => x.Type == DutyTypes.Hospitality && x.Date.Date == date.Date);
          var awayPublicTalks         = this.JWSchedulerDataObject.Assignments.Where(x => x.Date.Date == date.Date && x.Type == AssignmentTypes.AwayPublicTalk);

          var hospitalityName = "";

          if (hospitalityAssignment != null)
          {
            if (hospitalityAssignment.AssignTo == DutyAssignedToTypes.FieldServiceGroup)
            {
              hospitalityName = this.JWSchedulerDataObject.GetFieldServiceGroupName(hospitalityAssignment.UserID);
            }
            else if (hospitalityAssignment.AssignTo == DutyAssignedToTypes.OtherGroup)
            {
              hospitalityName = this.JWSchedulerDataObject.GetOtherGroupName(hospitalityAssignment.UserID);
            }
            else
            {
              hospitalityName = this.JWSchedulerDataObject.GetPersonDisplayName(hospitalityAssignment.UserID);
            }
          }

          // Same title precedence as SaveSchedule, plus a null check on the event name before
          // using it for a week with no talk.
          if (publicTalkAssignment == null && theEvent != null && theEvent.Name != null)
          {
            title = theEvent.Name;
          }
          else if (publicTalkAssignment != null)
          {
            var outline = outlines.FirstOrDefault(x => x.Number == publicTalkAssignment.OutlineNumber);

            if (theEvent == null || theEvent.Type == EventTypes.None)
            {
              if (outline != null)
              {
                if (showOutlineNumbers)
                  title = outline.DisplayName;
                else
                  title = outline.Title;
              }
              else if (!string.IsNullOrEmpty(publicTalkAssignment.OutlineName))
              {
                title = publicTalkAssignment.OutlineName;
              }
            }
            else
            {
              title = theEvent.Name;
            }

            if (publicTalkAssignment.Song != null && publicTalkAssignment.Song != 0)
              title += " (" + programUI.Song + " " + publicTalkAssignment.Song + ")";

            if (theEvent != null && theEvent.Type == EventTypes.None)
              if (!string.IsNullOrEmpty(theEvent.WeekendServiceTalkTheme))
                title
                  += Environment.NewLine
                     + programUI.ServiceTalk + ": " + theEvent.WeekendServiceTalkTheme + " (" + programUI.ClosingSong + " " + theEvent.WeekendClosingSong + ")";


            // Speaker name and bracketed congregation are joined with no line break or space here,
            // giving "name(Congregation)".
            if(publicTalkAssignment.PublicSpeakerCongregationID == this.JWSchedulerDataObject.Congregation.ID)
            {
              var name = this.JWSchedulerDataObject.GetPersonDisplayName(publicTalkAssignment.PersonID);

              if(!string.IsNullOrEmpty(name))
                publicSpeaker = name + "(" + this.JWSchedulerDataObject.Congregation.Name + ")";
            }
            else
            {
              var name = this.JWSchedulerDataObject.GetPublicSpeakerFullName(publicTalkAssignment.SpeakerID, publicTalkAssignment);
              if(!string.IsNullOrEmpty(name))
                publicSpeaker     = name + "(" + this.JWSchedulerDataObject.GetPublicSpeakerCongregationName(publicTalkAssignment.PublicSpeakerCongregationID, publicTalkAssignment) + ")";
            }
          }

          if(chairmanAssignment != null)
            chairman = this.JWSchedulerDataObject.GetPersonDisplayName(chairmanAssignment.PersonID);

          if(watchtowerAssignment != null)
            watchtowerReader = this.JWSchedulerDataObject.GetPersonDisplayName(watchtowerAssignment.PersonID);

          if(custom1Assignment != null)
            custom1 = this.JWSchedulerDataObject.GetAssignmentPersonName(custom1Assignment);

          if(custom2Assignment != null)
            custom2 = this.JWSchedulerDataObject.GetAssignmentPersonName(custom2Assignment);

          // When the option is off this text stays empty, and the hospitality row is removed below
          // regardless.
          if (includeHospitality)
            hospitality = hospitalityName;

          // Away talks use the same two-line format as SaveSchedule, joined by line breaks.
          if (includeAwaySpeakers)
          {
            foreach (var row in awayPublicTalks)
            {
              awayPublicSpeakers += this.JWSchedulerDataObject.GetPersonDisplayName(row.PersonID) + " #" + row.OutlineNumber + Environment.NewLine +
                          "(" + this.JWSchedulerDataObject.GetPublicSpeakerCongregationName(row.OutgoingTalkCongregationID, row) + " " + this.JWSchedulerDataObject.GetPublicSpeakerCongregationMeetingDayTime(row.OutgoingTalkCongregationID, (row.Date.Year == DateTime.Now.Year + 1)) + ")";

              if (row != awayPublicTalks.Last())
                awayPublicSpeakers += Environment.NewLine;
            }
          }

          var dateTime = HelperMethods.SaturdayDateToCongregationWeekendMeetingDateTime(date.Date, this.JWSchedulerDataObject.Congregation);
          var dateString = dateTime.ToString(this.JWSchedulerDataObject.Settings.DateFormat);

          // For an event whose type is not None the date cell shows the event's dates instead:
          // "start - end" for a multi-day event with an end date, else the start date alone;
          // StartDate must have a value here.
          if (theEvent != null && theEvent.Type != EventTypes.None)
          {
            if(theEvent.OneDayOnly == false && theEvent.EndDate.HasValue)
              dateString = theEvent.StartDate.Value.ToString(this.JWSchedulerDataObject.Settings.DateFormat) + " - " + theEvent.EndDate.Value.ToString(this.JWSchedulerDataObject.Settings.DateFormat);
            else
              dateString = theEvent.StartDate.Value.ToString(this.JWSchedulerDataObject.Settings.DateFormat);
          }

          // Member placeholders are filled before any rows are removed, so removals act on rows
          // already holding their final text.
          t.Replace("<DATE>",                       dateString, true, true);
          t.Replace("<TITLE>",                      title, true, true);
          t.Replace("<PUBLIC_SPEAKER_MEMBER>",      publicSpeaker, true, true);
          t.Replace("<CHAIRMAN_MEMBER>",            chairman, true, true);
          t.Replace("<WATCHTOWER_READER_MEMBER>",   watchtowerReader, true, true);
          t.Replace("<CUSTOM1_MEMBER>",             custom1, true, true);
          t.Replace("<CUSTOM2_MEMBER>",             custom2, true, true);
          t.Replace("<HOSPITALITY_MEMBER>",         hospitality, true, true);
          t.Replace("<AWAY_MEMBERS>",               awayPublicSpeakers, true, true);

          // Rows go from index 7 down to 1 so each RemoveAt still targets its intended row. Rows 7
          // and 6 follow the options; rows 5 to 1 go when their text is empty, so a week with no
          // speaker loses the speaker row. Row 0 always stays.
          if (!includeAwaySpeakers)
          {
            t.Rows.RemoveAt(7);
          }

          if (!includeHospitality)
          {
            t.Rows.RemoveAt(6);
          }

          if (custom2 == "")
          {
            t.Rows.RemoveAt(5);
          }

          if (custom1 == "")
          {
            t.Rows.RemoveAt(4);
          }

          if (watchtowerReader == "")
          {
            t.Rows.RemoveAt(3);
          }

          if (chairman == "")
          {
            t.Rows.RemoveAt(2);
          }

          if (publicSpeaker == "")
          {
            t.Rows.RemoveAt(1);
          }
        }

        // The unfilled prototype is removed last; the clones stay in the order they were added.
        printDoc.Sections[0].Tables.Remove(table);


        if (fileFormat == ReportFileFormats.Word)
          printDoc.SaveToFile(outputFile, FileFormat.Docx);

        else if (fileFormat == ReportFileFormats.PDF)
          printDoc.SaveToFile(outputFile, FileFormat.PDF);

        else if (fileFormat == ReportFileFormats.XPS)
          printDoc.SaveToFile(outputFile, FileFormat.XPS);

        else if (fileFormat == ReportFileFormats.Image)
        {
          var images = printDoc.SaveToImages(0, ImageType.Bitmap);
          images.Save(outputFile, ImageFormat.Png);
        }

        printDoc.Close();

        return true;
      }
      catch (IOException)
      {
        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          var view = new CustomErrorView(JWSchedulerDataObject.ProgramUI.FileAlreadyExistsPleaseClose)
          {
            Owner = Application.Current.MainWindow,
            DataContext = this
          };
          view.ShowDialog();
        }));

        return false;
      }
      catch (Exception ex)
      {
        var st = new StackTrace(ex, true);
        var frame = st.GetFrame(st.FrameCount - 1);
        var line = frame.GetFileLineNumber();

        Application.Current.Dispatcher.Invoke(new Action(() =>
        {
          var view = new CustomErrorLargeView("SaveSchedule() - Line: " + line + Environment.NewLine + ex.ToString())
          {
            Owner = Application.Current.MainWindow,
            DataContext = this
          };
          view.ShowDialog();
        }));

        return false;
      }
    }
  }
}
