/*
 * Drives the screen for members who use the app. It filters the app member list, tracks which
 * members are ticked, and turns one member's received, not yet imported data into a readable text
 * block. Commands built on RelayCommand either queue requests for the app through
 * JWSchedulerDataObject.AddAppData, or move received reports, contact details, away periods and
 * territory check-ins into the program's own data and then ask AppConnector to log and clear them.
 * All state lives in the shared JWSchedulerDataObject passed to the constructor. The selection
 * comes from the IsSelected flags of the currently filtered list, and SelectItemsCommand must run
 * after the selection changes so that SelectedMember and the display text follow it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using MicroMvvm;
using Firebase.Storage;
using JW_Scheduler.UI_Objects;
using static JW_Scheduler.UI_Objects.Enums;
using JW_Scheduler.Models;
using System.Media;
using JW_Scheduler.Helpers;

namespace JW_Scheduler.ViewModels
{
    /// <summary>
    /// View model for the app members screen. It inherits change notification from ObservableObject
    /// and raises it by property name string, so renaming a property means updating every matching
    /// RaisePropertyChanged literal in this class.
    /// </summary>
    class AppMembersViewModel: ObservableObject
    {
        /* View Model for App Members */

        public AppMembersViewModel(JWSchedulerDataObject jwSchedulerDataObject)
        {
            // The shared data object is kept for the lifetime of the view model. Every member
            // list, setting and UI string read below comes from it, and the member lists are read
            // from it on each access rather than copied here.
            JWSchedulerDataObject = jwSchedulerDataObject;
        }

        public JWSchedulerDataObject JWSchedulerDataObject { get; }

        public string SelectedMemberText
        {
            get
            {
                // SelectedMembers rebuilds the filtered list on each read, so this getter filters
                // several times. Only members that are both ticked and visible under the current
                // filter and group count. For example, two such members give the MultipleMembers
                // text.
                if (SelectedMembers != null && SelectedMembers.Count() == 1)
                {
                    return SelectedMembers.FirstOrDefault().DisplayName;
                }
                else if (SelectedMembers != null && SelectedMembers.Count() > 1)
                {
                    return JWSchedulerDataObject.ProgramUI.MultipleMembers;
                }
                // Shown when no visible member is ticked, which includes ticked members hidden by
                // the current filter or group.
                return "-";
            }
        }

        /////////////////////////
        /// START OF APP VIEW ///
        /////////////////////////

        private AppStatus _aPPStatus;
        /// <summary>
        /// Setting a different status raises its notification and then recomputes AppView.
        /// Assigning the same value does nothing, so the view is not re-evaluated even if
        /// ErrorMessage changed in the meantime.
        /// </summary>
        public AppStatus AppStatus
        {
            get
            {
                return _aPPStatus;
            }
            set
            {
                if (_aPPStatus != value)
                {
                    _aPPStatus = value;
                    RaisePropertyChanged("AppStatus");

                    //Set app view
                    SetAppView();
                }
            }
        }

        /// <summary>
        /// Starts on the main view and only moves away from it when SetAppView reacts to a status
        /// change.
        /// </summary>
        private AppViews _appView = AppViews.MainView;
        public AppViews AppView
        {
            get
            {
                return _appView;
            }
            set
            {
                if (_appView != value)
                {
                    _appView = value;
                    RaisePropertyChanged("AppView");
                }
            }
        }

        /// <summary>
        /// Starts empty rather than null because SetAppView calls ToUpper on it. A null here would
        /// make that call throw a NullReferenceException once the status becomes Error.
        /// </summary>
        private string _errorMessage = "";
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Holds an AppPersonsFilter value as an int. MemberListApp compares it against five of the
        /// enum's members, and any other value leaves the list unfiltered by status.
        /// </summary>
        private int _selectedAppMembersFilter = 0;
        public int SelectedAppMembersFilter
        {
            get { return _selectedAppMembersFilter; }
            set
            {
                if (_selectedAppMembersFilter != value)
                {
                    _selectedAppMembersFilter = value;
                    RaisePropertyChanged("SelectedAppMembersFilter");
                    // MemberListApp is computed, so the bound grid only re-reads it when told.
                    // Without this notification, a filter change would leave the old rows on
                    // screen.
                    RaisePropertyChanged("MemberListApp");
                }
            }
        }

        /// <summary>
        /// Index into FieldServiceGroupsListWithAll. Position 0 shows every group, and any other
        /// index filters by the ID of the group at that position.
        /// </summary>
        private int _selectedGroupIndex = 0;

        public int SelectedGroupIndex
        {
            get
            {
                return _selectedGroupIndex;
            }
            set
            {
                if (_selectedGroupIndex != value)
                {
                    _selectedGroupIndex = value;
                    RaisePropertyChanged("SelectedGroupIndex");
                    // The group filter also changes the computed list, so MemberListApp is
                    // notified as well.
                    RaisePropertyChanged("MemberListApp");
                }
            }
        }

        /// <summary>
        /// Builds its result on every read. The status filter is applied first, then the group
        /// filter. Because the result is rebuilt each time, selection state lives in each Member's
        /// IsSelected flag, not in this list.
        /// </summary>
        public List<Member> MemberListApp
        {
            get
            {
                // Starts from the shared app member list itself. That list is returned as is when
                // the filter value matches no branch and the group index is 0.
                List<Member> filteredList = JWSchedulerDataObject.MembersListApp;
                if (SelectedAppMembersFilter == (int)AppPersonsFilter.DataWaiting)
                {
                    // A member has data waiting if any received item points at them. Publisher
                    // reports match through SenderID, contact information and territory check-ins
                    // through MemberID or PublisherID, and away periods through the member's ID
                    // property rather than MemberID.
                    filteredList = JWSchedulerDataObject.MembersListApp.Where(x => 
                    JWSchedulerDataObject.ReceivedPublisherReports.Any(y => y.SenderID == x.MemberID) ||
                     JWSchedulerDataObject.ReceivedContactInformation.Any(y => y.MemberID == x.MemberID) ||
                    JWSchedulerDataObject.ReceivedAwayPeriods.Any(y => y.MemberID == x.ID) ||
                    JWSchedulerDataObject.ReceivedCheckedInTerritories.Any(y => y.PublisherID == x.MemberID)).ToList();
                }
                else if (SelectedAppMembersFilter == (int)AppPersonsFilter.NotConnected)
                {
                    // Only members without a delegate count as not connected. A delegated member
                    // is left out here even when IsAppConnected is false.
                    filteredList = JWSchedulerDataObject.MembersListApp.Where(x => x.IsAppConnected == false && x.DelegateID == 0).ToList();
                }
                else if (SelectedAppMembersFilter == (int)AppPersonsFilter.OldAppVersion)
                {
                    // Any version that differs from LatestAppVersion counts, so an AppVersion that
                    // is newer, empty or null also shows, as long as the member has no delegate.
                    filteredList = JWSchedulerDataObject.MembersListApp.Where(x => x.DelegateID == 0 && x.AppVersion != JWSchedulerDataObject.Settings.LatestAppVersion).ToList();
                }
                else if (SelectedAppMembersFilter == (int)AppPersonsFilter.Delegated)
                {
                    // Any nonzero DelegateID counts as delegated.
                    filteredList = JWSchedulerDataObject.MembersListApp.Where(x => x.DelegateID != 0).ToList();
                }
                else if (SelectedAppMembersFilter == (int)AppPersonsFilter.WaitingForResponse)
                {
                    filteredList = JWSchedulerDataObject.MembersListApp.Where(x => x.CheckCIWaiting).ToList();
                }

                if (SelectedGroupIndex == 0)
                {
                    return filteredList;
                }

                // Example: with SelectedGroupIndex 2, each member's FieldServiceGroupID is
                // compared with the ID of the entry at position 2 of
                // FieldServiceGroupsListWithAll.
                return filteredList.Where(x => x.FieldServiceGroupID == JWSchedulerDataObject.FieldServiceGroupsListWithAll[SelectedGroupIndex].ID).ToList();
            }
        }

        /// <summary>
        /// The working selection for every command: members ticked in the grid that are also in the
        /// current filtered list. It is recomputed as a new list on each access. A member ticked
        /// and then hidden by a filter change drops out of it, and when nothing is ticked it is an
        /// empty list.
        /// </summary>
        public List<Member> SelectedMembers
        {
            get
            {
                return MemberListApp.Where(x => x.IsSelected).ToList();
            }
        }

        private Member _selectedMember;
        /// <summary>
        /// Set by SelectItemsCommand to the one selected member when exactly one is ticked, and
        /// cleared otherwise. Commands that act on a single member read it together with a count
        /// check.
        /// </summary>
        public Member SelectedMember
        {
            get
            {
                return _selectedMember;
            }
            set
            {
                if (_selectedMember != value)
                {
                    _selectedMember = value;
                    RaisePropertyChanged("SelectedMember");
                    // The request date and the contact-check button label both derive from the
                    // selected member, so they are notified here. The delegate-related properties
                    // are notified by SelectItemsCommand and AssignRemoveDelegate instead.
                    RaisePropertyChanged("RequestSentDateString");
                    RaisePropertyChanged("CheckContactDetailsButtonString");
                }
            }
        }
        private Member _selectedFilterMember;
        /// <summary>
        /// Read by AssignRemoveDelegate after its member picker closes. That dialog gets this view
        /// model as its DataContext, and the member held here becomes the delegate.
        /// </summary>
        public Member SelectedFilterMember
        {
            get
            {
                return _selectedFilterMember;
            }
            set
            {
                if (_selectedFilterMember != value)
                {
                    _selectedFilterMember = value;
                    RaisePropertyChanged("SelectedFilterMember");
                    RaisePropertyChanged("IsFilterMemberSelected");
                }
            }
        }
        /// <summary>
        /// Shows the cancel label when the selected member's CheckCIWaiting flag is set. Otherwise,
        /// including when no member is selected, it shows the label for sending a check.
        /// </summary>
        public string CheckContactDetailsButtonString
        {
            get
            {
                if (SelectedMember == null || !SelectedMember.CheckCIWaiting)
                {
                    return JWSchedulerDataObject.ProgramUI.CheckContactDetails;
                }
                return JWSchedulerDataObject.ProgramUI.CancelRequest;
            }
        }
        public string RequestSentDateString
        {
            get
            {
                // new DateTime() equals DateTime.MinValue and serves as the no-request marker.
                // CheckContactDetailsExecute and ImportContactInformation reset to it, and that
                // value yields an empty string instead of a date.
                if (SelectedMember != null && SelectedMember.ContactInformationCheckDate != new DateTime())
                {
                    return (SelectedMember.ContactInformationCheckDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat));
                }
                else
                {
                    return "";
                }
            }
        }
        public bool IsFilterMemberSelected
        {
            get
            {
                return SelectedFilterMember != null;
            }
        }
        public string AssignDelegateButtonText
        {
            get
            {
                // Chooses between the assign and remove labels by whether DelegateID is positive,
                // the same test HasDelegate uses.
                if (SelectedMember == null || SelectedMember.DelegateID <= 0)
                {
                    return JWSchedulerDataObject.ProgramUI.AssignDelegate;
                }
                return JWSchedulerDataObject.ProgramUI.RemoveDelegate;
            }
        }
        public bool HasDelegate
        {
            get
            {
                return SelectedMember != null && SelectedMember.DelegateID > 0;
            }
        }
        public string SelectedMemberDelegateName
        {
            get
            {
                if (SelectedMember != null)
                {
                    // The delegate is looked up among MembersListHere by MemberID, not among the
                    // app members. If no member there has that ID, the name is empty.
                    Member del = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == SelectedMember.DelegateID);
                    if (del != null)
                    {
                        return del.DisplayName;
                    }
                }
                return "";
            }
        }

        public bool HasDataWaitingToImport
        {
            get
            {
                // True when the waiting-data text has visible content. This includes the
                // MultipleMembers label shown when more than one member is selected.
                return String.IsNullOrWhiteSpace(SelectedMemberDataWaitingDisplay) == false;
            }
        }
        private string _selectedMemberDataWaitingDisplay;
        /// <summary>
        /// Written only by SetSelectedMemberDataWaitingDisplay. Setting it also notifies
        /// HasDataWaitingToImport, which is derived from it.
        /// </summary>
        public string SelectedMemberDataWaitingDisplay
        {
            get
            {
                return _selectedMemberDataWaitingDisplay;
            }
            set
            {
                if (_selectedMemberDataWaitingDisplay != value)
                {
                    _selectedMemberDataWaitingDisplay = value;
                    RaisePropertyChanged("SelectedMemberDataWaitingDisplay");
                    RaisePropertyChanged("HasDataWaitingToImport");
                }
            }
        }

        /// <summary>
        /// Maps the status onto a view. The error branch looks for the phrase stream removed in
        /// ErrorMessage, compared in upper case so any casing matches, and shows the internet
        /// connection error view for it; any other error message gets the general error view.
        /// Because this runs from the AppStatus setter, ErrorMessage must already hold the new
        /// message when the status is set.
        /// </summary>
        public void SetAppView()
        {
            if (AppStatus == AppStatus.Connecting)
            {
                AppView = AppViews.ConnectingView;
            }
            else if (AppStatus == AppStatus.Error)
            {
                if (ErrorMessage.ToUpper().Contains("STREAM REMOVED"))
                {
                    AppView = AppViews.InternetConnectionErrorView;
                }
                else
                {
                    AppView = AppViews.ErrorView;
                }
            }
            else
            {
                AppView = AppViews.MainView;
            }
        }

        /// <summary>
        /// Rebuilds the waiting-data text from the received collections. With more than one member
        /// selected it shows only the multiple-members label. When SelectedMember is set, it lists
        /// that member's received reports, contact details, away periods and territory check-ins,
        /// in that order. Otherwise it clears the text. SelectedMember must be updated before this
        /// runs.
        /// </summary>
        private void SetSelectedMemberDataWaitingDisplay()
        {
            if (SelectedMembers != null && SelectedMembers.Count() > 1)
            {
                SelectedMemberDataWaitingDisplay = JWSchedulerDataObject.ProgramUI.MultipleMembers;
            }
            else if (SelectedMember != null)
            {
                String result = "";

                // Reports are picked by SenderID, so a member sees every report they sent,
                // including reports for another member. Each report's owner is then found through
                // its MemberID.
                List<PublisherReport> publisherReports = JWSchedulerDataObject.ReceivedPublisherReports.Where(x => x.SenderID == SelectedMember.MemberID).ToList();

                foreach (var publisherReport in publisherReports)
                {
                    // Falls back to the literal text UNKNOWN when the report's MemberID matches no
                    // local member.
                    Member owner = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == publisherReport.MemberID);
                    // Each report becomes one block: a heading with the report date in yyyy-MM
                    // form and the report label, then one labelled line per report field.
                    result += publisherReport.Date.ToString("yyyy-MM") + JWSchedulerDataObject.ProgramUI.SPACECHAR + JWSchedulerDataObject.ProgramUI.FieldServiceReport + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.Name + ": " + (owner != null ? owner.DisplayName : "UNKNOWN") + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.Placements + ": " + publisherReport.Placements.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.VideoShowings + ": " + publisherReport.VideoShowings.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.Hours + ": " + publisherReport.Hours.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.ReturnVisits + ": " + publisherReport.ReturnVisits.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.BibleStudies + ": " + publisherReport.BibleStudies.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.Credit + ": " + publisherReport.Credit.ToString() + Environment.NewLine +
                                JWSchedulerDataObject.ProgramUI.Remarks + ": " + publisherReport.Remarks + Environment.NewLine;

                    // A report counts as late when a congregation report with the same calendar
                    // date is already marked submitted. Only the date part of each DateTime is
                    // compared.
                    if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == publisherReport.Date.Date && x.Submitted))
                    {
                        result += "*** " + JWSchedulerDataObject.ProgramUI.Late + " ***";
                    }

                    // Puts a blank line between report blocks but not after the last one.
                    if (publisherReport != publisherReports.Last())
                    {
                        result += Environment.NewLine + Environment.NewLine;
                    }
                }

                // Only the first received contact record for the member is shown, even if more
                // than one is waiting.
                ContactInformation contactInformation = JWSchedulerDataObject.ReceivedContactInformation.FirstOrDefault(x => x.MemberID == SelectedMember.MemberID);
                if (contactInformation != null)
                {
                    //Member not found
                    String member1NotFound = "";
                    String member2NotFound = "";
                    String member3NotFound = "";

                    //Data may not match will with new congregation member yet
                    if (contactInformation.EC1CongregationMember)
                    {
                        // A congregation-member contact with EC1MemberID 0 gets the not-linked
                        // marker, and a nonzero ID gets the congregation-member note. Contacts not
                        // marked as congregation members get no suffix. Slots two and three below
                        // follow the same rule.
                        if (contactInformation.EC1MemberID == 0)
                        {
                            member1NotFound = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        else
                        {
                            member1NotFound = " (" + JWSchedulerDataObject.ProgramUI.CongregationMember + ")";
                        }
                    }

                    if (contactInformation.EC2CongregationMember)
                    {
                        if (contactInformation.EC2MemberID == 0)
                        {
                            member2NotFound = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        else
                        {
                            member2NotFound = " (" + JWSchedulerDataObject.ProgramUI.CongregationMember + ")";
                        }
                    }

                    if (contactInformation.EC3CongregationMember)
                    {
                        if (contactInformation.EC3MemberID == 0)
                        {
                            member3NotFound = " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        else
                        {
                            member3NotFound = " (" + JWSchedulerDataObject.ProgramUI.CongregationMember + ")";
                        }
                    }

                    String ec1Order = "";
                    // Order 1 reads as primary and 2 as secondary. Any other value, including 0 or
                    // 4, is labelled 3 - additional. Example: EC2Order 2 gives 2 - followed by the
                    // secondary label.
                    if (contactInformation.EC1Order == 1)
                    {
                        ec1Order = ("1 - " + JWSchedulerDataObject.ProgramUI.Primary);
                    }
                    else if (contactInformation.EC1Order == 2)
                    {
                        ec1Order = ("2 - " + JWSchedulerDataObject.ProgramUI.Secondary);
                    }
                    else
                    {
                        ec1Order = ("3 - " + JWSchedulerDataObject.ProgramUI.Additional);
                    }

                    String ec2Order = "";
                    if (contactInformation.EC2Order == 1)
                    {
                        ec2Order = ("1 - " + JWSchedulerDataObject.ProgramUI.Primary);
                    }
                    else if (contactInformation.EC2Order == 2)
                    {
                        ec2Order = ("2 - " + JWSchedulerDataObject.ProgramUI.Secondary);
                    }
                    else
                    {
                        ec2Order = ("3 - " + JWSchedulerDataObject.ProgramUI.Additional);
                    }

                    String ec3Order = "";
                    if (contactInformation.EC3Order == 1)
                    {
                        ec3Order = ("1 - " + JWSchedulerDataObject.ProgramUI.Primary);
                    }
                    else if (contactInformation.EC3Order == 2)
                    {
                        ec3Order = ("2 - " + JWSchedulerDataObject.ProgramUI.Secondary);
                    }
                    else
                    {
                        ec3Order = ("3 - " + JWSchedulerDataObject.ProgramUI.Additional);
                    }

                    // Personal details come first, then all three emergency contact blocks, each
                    // printed even when its fields are empty. Birth and baptism dates equal to
                    // DateTime.MinValue, the unset value, print as blank rather than as the
                    // minimum date.
                    result += JWSchedulerDataObject.ProgramUI.ContactInformation + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.FirstName + ": " + contactInformation.FirstName + " | " +
                            JWSchedulerDataObject.ProgramUI.MiddleName + ": " + contactInformation.MiddleName + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.LastName + ": " + contactInformation.LastName + " | " +
                            JWSchedulerDataObject.ProgramUI.HomePhone + ": " + contactInformation.PhoneHome + ", " + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.PhoneMobile + " | " +
                            JWSchedulerDataObject.ProgramUI.Work + ": " + contactInformation.PhoneWork + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.Address + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.Email + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.DateOfBirth + ": " + (contactInformation.DateOfBirth != DateTime.MinValue ? contactInformation.DateOfBirth.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "") + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.DateOfBaptism + ": " + (contactInformation.DateOfBaptism != DateTime.MinValue ? contactInformation.DateOfBaptism.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) : "") + Environment.NewLine +
                        Environment.NewLine +
                        JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + (ec1Order) + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC1Name + member1NotFound + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC1Address + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC1Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC1Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC1Email + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC1Relationship + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC1Notes + Environment.NewLine +
                        Environment.NewLine +
                        JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + (ec2Order) + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC2Name + member2NotFound + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC2Address + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC2Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC2Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC2Email + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC2Relationship + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC2Notes + Environment.NewLine +
                        Environment.NewLine +
                        JWSchedulerDataObject.ProgramUI.EmergencyContact + " " + (ec3Order) + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Name + ": " + contactInformation.EC3Name + member3NotFound + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Address + ": " + contactInformation.EC3Address + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Phone + ": " + contactInformation.EC3Phone + " | " + JWSchedulerDataObject.ProgramUI.Mobile + ": " + contactInformation.EC3Mobile + " | " + JWSchedulerDataObject.ProgramUI.Email + ": " + contactInformation.EC3Email + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Relationship + ": " + contactInformation.EC3Relationship + Environment.NewLine +
                            JWSchedulerDataObject.ProgramUI.Notes + ": " + contactInformation.EC3Notes + Environment.NewLine +
                        Environment.NewLine;
                }

                // Away periods are matched on the member's ID property, the same key the
                // data-waiting filter and CanImportDataExecute use, not on MemberID.
                List<UnavailablePeriod> awayPeriodList = JWSchedulerDataObject.ReceivedAwayPeriods.Where(x => x.MemberID == SelectedMember.ID).ToList();
                foreach (var awayPeriod in awayPeriodList)
                {
                    // Cancelled periods are still listed, with the cancelled label appended in
                    // upper case.
                    result += JWSchedulerDataObject.ProgramUI.Away + ": " + awayPeriod.FromDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + " - " + awayPeriod.ToDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + (awayPeriod.Cancelled == true ? " " + JWSchedulerDataObject.ProgramUI.Cancelled.ToUpper() : "") + Environment.NewLine;
                }

                List<Territory> terrList = JWSchedulerDataObject.ReceivedCheckedInTerritories.Where(x => x.PublisherID == SelectedMember.MemberID).ToList();
                foreach (var terr in terrList)
                {
                    // DateCheckedIn is nullable and read with .Value, so each received territory
                    // must carry a check-in date here; a missing one throws
                    // InvalidOperationException.
                    result += JWSchedulerDataObject.ProgramUI.Territory + ": " + terr.Number + ", " + JWSchedulerDataObject.ProgramUI.CheckIn + ": " + terr.DateCheckedIn.Value.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + Environment.NewLine;
                }

                // Strips the trailing line breaks left by the last section so the text ends on
                // content. An empty result makes HasDataWaitingToImport false.
                SelectedMemberDataWaitingDisplay = result.TrimEnd('\r', '\n').TrimEnd('\r', '\n');
            }
            else
            {
                // No single member is selected, so the waiting-data text is cleared.
                SelectedMemberDataWaitingDisplay = "";
            }
        }
        /// <summary>
        /// Copies one received contact record onto the matching local member and their emergency
        /// contacts. Does nothing when the record is null or no member in MembersListHere has its
        /// MemberID. ImportDataExecute calls it before removing the record from the received list.
        /// </summary>
        private void ImportContactInformation(ContactInformation contactInformation)
        {
            if (contactInformation != null)
            {
                Member member = JWSchedulerDataObject.MembersListHere.FirstOrDefault(x => x.MemberID == contactInformation.MemberID);
                if (member != null)
                {
                    // Resetting the check date to the no-request marker clears the pending
                    // contact-details request, so RequestSentDateString shows nothing for this
                    // member afterwards.
                    member.ContactInformationCheckDate = new DateTime();
                    member.FirstName = contactInformation.FirstName;
                    member.MiddleName = contactInformation.MiddleName;
                    member.LastName = contactInformation.LastName;
                    member.Address = contactInformation.Address;
                    member.PhoneHome = contactInformation.PhoneHome;
                    // The received mobile number is stored in the member's PhoneCell field.
                    member.PhoneCell = contactInformation.PhoneMobile;
                    member.PhoneWork = contactInformation.PhoneWork;
                    member.Email = contactInformation.Email;

                    // Unset dates arrive as DateTime.MinValue and are skipped, so they don't erase
                    // a date the member already has.
                    if (contactInformation.DateOfBirth != DateTime.MinValue)
                    {
                        member.DOB = contactInformation.DateOfBirth;
                    }
                    if (contactInformation.DateOfBaptism != DateTime.MinValue)
                    {
                        member.DateOfBaptism = contactInformation.DateOfBaptism;
                    }

                    // Existing contacts, sorted by Order, fill slots one to three in that order. A
                    // member with more than three keeps the extras untouched. Every existing
                    // contact gets a fresh timestamp, including those the import then leaves
                    // unchanged.
                    List<EmergencyContact> emergencyContacts = JWSchedulerDataObject.EmergencyContacts.Where(x => x.MemberID == member.MemberID).OrderBy(x => x.Order).ToList();
                    foreach (var emergencyContact in emergencyContacts)
                    {
                        // The timestamp is the current UTC time written as yyyyMMddHHmmss and
                        // parsed as a 14-digit long, so a later time is a larger number.
                        emergencyContact.Timestamp = Int64.Parse(DateTime.UtcNow.ToString("yyyyMMddHHmmss"));
                    }

                    EmergencyContact ec3 = null;
                    EmergencyContact ec2 = null;
                    EmergencyContact ec1 = null;

                    if (emergencyContacts.Count() > 0)
                    {
                        ec1 = emergencyContacts[0];
                    }
                    if (emergencyContacts.Count() > 1)
                    {
                        ec2 = emergencyContacts[1];
                    }
                    if (emergencyContacts.Count() > 2)
                    {
                        ec3 = emergencyContacts[2];
                    }

                    // The slot rule, the same for all three slots: when an existing contact fills
                    // the slot and the incoming contact is a linked congregation member, only
                    // order, relationship and notes are copied. Otherwise any incoming name other
                    // than the empty string creates the slot if needed and overwrites every field.
                    // An empty name leaves the slot as it is, so this import never deletes a
                    // contact.
                    if (ec1 != null && contactInformation.EC1CongregationMember && contactInformation.EC1MemberID != 0)
                    {
                        ec1.Order = contactInformation.EC1Order;
                        ec1.Relationship = contactInformation.EC1Relationship;
                        ec1.Notes = contactInformation.EC1Notes;
                    }
                    else if (contactInformation.EC1Name != "")
                    {
                        if (ec1 == null)
                        {
                            // A new contact takes the next ID from EmergencyContactsNextID and the
                            // member's MemberID, and is passed to AddUpdateEmergencyContact before
                            // its other fields are set.
                            ec1 = new EmergencyContact { ID = JWSchedulerDataObject.EmergencyContactsNextID(), MemberID = member.MemberID };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(ec1, false);
                        }
                        ec1.Order = contactInformation.EC1Order;
                        ec1.Name = contactInformation.EC1Name;
                        // An incoming congregation member without a linked ID keeps the received
                        // name, with a space and the not-linked label between asterisks appended.
                        if (contactInformation.EC1CongregationMember && contactInformation.EC1MemberID == 0)
                        {
                            ec1.Name += " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        ec1.Address = contactInformation.EC1Address;
                        ec1.Phone = contactInformation.EC1Phone;
                        ec1.Mobile = contactInformation.EC1Mobile;
                        ec1.Email = contactInformation.EC1Email;
                        ec1.Relationship = contactInformation.EC1Relationship;
                        ec1.Notes = contactInformation.EC1Notes;
                    }

                    // Applies the slot rule to the second incoming contact and the second existing
                    // slot.
                    if (ec2 != null && contactInformation.EC2CongregationMember && contactInformation.EC2MemberID != 0)
                    {
                        ec2.Order = contactInformation.EC2Order;
                        ec2.Relationship = contactInformation.EC2Relationship;
                        ec2.Notes = contactInformation.EC2Notes;
                    }
                    else if (contactInformation.EC2Name != "")
                    {
                        if (ec2 == null)
                        {
                            ec2 = new EmergencyContact { ID = JWSchedulerDataObject.EmergencyContactsNextID(), MemberID = member.MemberID };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(ec2, false);
                        }
                        ec2.Order = contactInformation.EC2Order;
                        ec2.Name = contactInformation.EC2Name;
                        if (contactInformation.EC2CongregationMember && contactInformation.EC2MemberID == 0)
                        {
                            ec2.Name += " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        ec2.Address = contactInformation.EC2Address;
                        ec2.Phone = contactInformation.EC2Phone;
                        ec2.Mobile = contactInformation.EC2Mobile;
                        ec2.Email = contactInformation.EC2Email;
                        ec2.Relationship = contactInformation.EC2Relationship;
                        ec2.Notes = contactInformation.EC2Notes;
                    }

                    // Applies the slot rule to the third incoming contact and the third existing
                    // slot.
                    if (ec3 != null && contactInformation.EC3CongregationMember && contactInformation.EC3MemberID != 0)
                    {
                        ec3.Order = contactInformation.EC3Order;
                        ec3.Relationship = contactInformation.EC3Relationship;
                        ec3.Notes = contactInformation.EC3Notes;
                    }                    
                    else if (contactInformation.EC3Name != "")
                    {
                        if (ec3 == null)
                        {
                            ec3 = new EmergencyContact { ID = JWSchedulerDataObject.EmergencyContactsNextID(), MemberID = member.MemberID };
                            JWSchedulerDataObject.AddUpdateEmergencyContact(ec3, false);
                        }
                        ec3.Order = contactInformation.EC3Order;
                        ec3.Name = contactInformation.EC3Name;
                        if (contactInformation.EC3CongregationMember && contactInformation.EC3MemberID == 0)
                        {
                            ec3.Name += " *" + JWSchedulerDataObject.ProgramUI.NotLinked + "*";
                        }
                        ec3.Address = contactInformation.EC3Address;
                        ec3.Phone = contactInformation.EC3Phone;
                        ec3.Mobile = contactInformation.EC3Mobile;
                        ec3.Email = contactInformation.EC3Email;
                        ec3.Relationship = contactInformation.EC3Relationship;
                        ec3.Notes = contactInformation.EC3Notes;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the SelectedMember
        /// </summary>
        public ICommand RefreshMember
        {
            get
            {
                // Each read of the property creates a new RelayCommand. CanRefreshMemberExecute
                // limits it to exactly one selected member.
                return new RelayCommand(RefreshMemberExecute, CanRefreshMemberExecute);
            }
        }
        bool CanRefreshMemberExecute()
        {
            return SelectedMembers != null && SelectedMembers.Count() == 1;
        }
        /// <summary>
        /// After confirmation, queues a refresh request for the one selected member through
        /// AddAppData and then shows the AppDoneSendAppData message. The message is shown through
        /// Dispatcher.Invoke, which runs it on the UI thread.
        /// </summary>
        void RefreshMemberExecute()
        {
            bool? dialogResult = new Views.OtherViews.CustomQuestionBigView(JWSchedulerDataObject.ProgramUI.AreYouSure, JWSchedulerDataObject.ProgramUI.RefreshCongregationAppMessage) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                // SelectedMembers is recomputed here. CanRefreshMemberExecute required exactly one
                // entry for the command to be enabled.
                JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberRefresh, MemberID = SelectedMembers.FirstOrDefault().MemberID, Description = JWSchedulerDataObject.ProgramUI.RefreshMember });
                App.Current.Dispatcher.Invoke(() =>
                {
                    new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }

        /// <summary>
        ///  Resets Selected Member PIN
        /// </summary>
        public ICommand ResetMemberPIN
        {
            get
            {
                return new RelayCommand(ResetMemberPINExecute, CanResetMemberPINExecute);
            }
        }
        bool CanResetMemberPINExecute()
        {
            // Enabled for any number of selected members above zero, unlike RefreshMember.
            return SelectedMembers != null && SelectedMembers.Count() > 0;
        }
        void ResetMemberPINExecute()
        {
            bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                foreach (Member member in SelectedMembers)
                {
                    // Each selected member gets a new PIN from MembersGeneratePIN, set locally
                    // before a refresh-action entry described as a PIN reset is queued for that
                    // member.
                    member.PIN = JWSchedulerDataObject.MembersGeneratePIN();
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberRefresh, MemberID = member.MemberID, Description = JWSchedulerDataObject.ProgramUI.ResetPIN });
                }

                App.Current.Dispatcher.Invoke(() =>
                {
                    new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }

        /// <summary>
        ///  Resets Selected Member Devices
        /// </summary>
        public ICommand ResetMemberDevices
        {
            get
            {
                return new RelayCommand(ResetMemberDevicesExecute, CanResetMemberDevicesExecute);
            }
        }
        bool CanResetMemberDevicesExecute()
        {
            return SelectedMembers != null && SelectedMembers.Count() > 0;
        }
        void ResetMemberDevicesExecute()
        {
            bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                // For each selected member, the device reset is queued first and then that
                // member's local device records are removed.
                foreach (Member member in SelectedMembers)
                {
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberResetDevices, MemberID = member.MemberID, Description = JWSchedulerDataObject.ProgramUI.ResetDevices });
                    // ToList fixes the set of matching devices before RemoveDevice runs, so the
                    // loop walks a separate list rather than the Devices collection itself.
                    foreach (Device device in JWSchedulerDataObject.Devices.Where(x => x.MemberID == member.MemberID).ToList())
                    {
                        JWSchedulerDataObject.RemoveDevice(device.ID, false);
                    }
                }

                App.Current.Dispatcher.Invoke(() =>
                {
                    new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                });
            }
        }

        /// <summary>
        /// Request Contact Details
        /// </summary>
        public ICommand CheckContactDetails
        {
            get
            {
                return new RelayCommand(CheckContactDetailsExecute, CanCheckContactDetailsExecute);
            }
        }
        bool CanCheckContactDetailsExecute()
        {
            // Enabled for several selected members, or for exactly one when that member has no
            // delegate. With several selected it stays enabled even if all are delegated, in which
            // case the loop below queues nothing.
            return SelectedMembers != null && (SelectedMembers.Count() > 1 || (SelectedMembers.Count() == 1 && SelectedMember != null && SelectedMember.DelegateID == 0));
        }
        void CheckContactDetailsExecute()
        {
            bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                // A single selected member with a pending request turns the command into a cancel.
                // The date goes back to the no-request marker, and the method returns without
                // queueing anything or showing the sent message.
                if (SelectedMembers.Count == 1 && SelectedMember != null)
                {
                    if (SelectedMember.ContactInformationCheckDate != new DateTime())
                    {
                        // Cancel Request
                        SelectedMember.ContactInformationCheckDate = new DateTime();
                        RaisePropertyChanged("CheckContactDetailsButtonString");
                        return;
                    }
                }

                // Send Request
                foreach (Member member in SelectedMembers.Where(x => x.DelegateID == 0))
                {
                    // Delegated members are skipped. The UTC send time marks each request as
                    // pending. With several members selected, a request that is already pending is
                    // sent again with a new date.
                    member.ContactInformationCheckDate = DateTime.UtcNow;
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberRequestCI, MemberID = member.MemberID, Description = JWSchedulerDataObject.ProgramUI.CheckContactDetailsRequest });
                }

                App.Current.Dispatcher.Invoke(() =>
                {
                    new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                });

                // Refreshes the button label, since the selected member's check state may have
                // changed.
                RaisePropertyChanged("CheckContactDetailsButtonString");
            }
        }

        /// <summary>
        /// Assign or Removes Delegate
        /// </summary>
        public ICommand AssignRemoveDelegate
        {
            get
            {
                return new RelayCommand(AssignRemoveDelegateExecuteAsync, CanAssignRemoveDelegateExecute);
            }
        }
        bool CanAssignRemoveDelegateExecute()
        {
            // Needs exactly one selected member and a non-null SelectedMember, because the execute
            // method uses SelectedMember without checking it again.
            return (SelectedMembers != null && SelectedMembers.Count == 1 && SelectedMember != null);
        }
        /// <summary>
        /// Toggles the delegate. A member without one gets the member picked in MemberSelectView,
        /// and a member with one loses it after confirmation. The delegate-related properties are
        /// notified at the end whether or not anything changed.
        /// </summary>
        void AssignRemoveDelegateExecuteAsync()
        {
            if (SelectedMember.DelegateID == 0)
            {
                bool? dialogResult = new Views.MembersViews.MemberSelectView { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                // The picked member is read from SelectedFilterMember. Cancelling the dialog, or
                // leaving that property null, changes nothing.
                if (dialogResult == true && SelectedFilterMember != null)
                {
                    // The queued entry below carries the delegate's MemberID, not the delegated
                    // member's.
                    SelectedMember.DelegateID = SelectedFilterMember.MemberID;

                    //Add to queue
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberDelegateChanged, MemberID = SelectedFilterMember.MemberID, Description = JWSchedulerDataObject.ProgramUI.AssignDelegate });
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                }
            }
            else
            {
                bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                if (dialogResult == true)
                {
                    //Add to queue
                    JWSchedulerDataObject.AddAppData(new AppData { Type = AppDataTypes.Member, Action = AppDataActions.MemberDelegateChanged, MemberID = SelectedMember.DelegateID, Description = JWSchedulerDataObject.ProgramUI.RemoveDelegate });

                    // The queued entry above read the current delegate's ID, so it has to be
                    // queued before this reset; after the reset that ID is gone.
                    SelectedMember.DelegateID = 0; // Reset

                    App.Current.Dispatcher.Invoke(() =>
                    {
                        new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.AppDoneSendAppData) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                    });
                }
            }

            RaisePropertyChanged("HasDelegate");
            RaisePropertyChanged("SelectedMemberDelegateName");
            RaisePropertyChanged("AssignDelegateButtonText");
        }

        /// <summary>
        /// Select All Members
        /// </summary>
        public ICommand SelectAllMembers
        {
            get
            {
                return new RelayCommand(SelectAllMembersExecuteAsync);
            }
        }
        void SelectAllMembersExecuteAsync()
        {
            // Ticks only the members in the current filtered list, and hidden members keep their
            // state. This loop does not update SelectedMember or the waiting-data text.
            foreach (Member member in MemberListApp)
            {
                member.IsSelected = true;
            }
        }

        /// <summary>
        /// Clear All Members
        /// </summary>
        public ICommand UnSelectAllMembers
        {
            get
            {
                return new RelayCommand(UnSelectAllMembersExecuteAsync);
            }
        }
        void UnSelectAllMembersExecuteAsync()
        {
            // Unticks only the members in the current filtered list, and hidden members stay
            // ticked.
            foreach (Member member in MemberListApp)
            {
                member.IsSelected = false;
            }
        }

        /// <summary>
        /// Execcutes when the selection changes in the datagrid
        /// </summary>
        public ICommand SelectItemsCommand
        {
            get
            {
                return new RelayCommand(SelectItemsCommandExecuteAsync);
            }
        }
        /// <summary>
        /// Runs when the grid selection changes. Keeps SelectedMember in step with a single
        /// selection, rebuilds the waiting-data text (which reads SelectedMember, so it must come
        /// after), then notifies the labels derived from the selection.
        /// </summary>
        void SelectItemsCommandExecuteAsync()
        {
            if (SelectedMembers != null && SelectedMembers.Count() == 1)
            {
                SelectedMember = SelectedMembers.FirstOrDefault();
            }
            else
            {
                SelectedMember = null;
            }

            SetSelectedMemberDataWaitingDisplay();
            RaisePropertyChanged("SelectedMemberText");
            RaisePropertyChanged("HasDelegate");
            RaisePropertyChanged("SelectedMemberDelegateName");
            RaisePropertyChanged("AssignDelegateButtonText");
        }

        /// <summary>
        /// Imports Member's Data
        /// </summary>
        public ICommand ImportData
        {
            get
            {
                return new RelayCommand(ImportDataExecute, CanImportDataExecute);
            }
        }
        bool CanImportDataExecute()
        {
            // Enabled when any selected member has at least one received item of any kind, using
            // the same keys as the data-waiting filter.
            return (SelectedMembers != null && (JWSchedulerDataObject.ReceivedPublisherReports.Any(x => SelectedMembers.Any(y => y.MemberID == x.SenderID))
                || JWSchedulerDataObject.ReceivedContactInformation.Any(x => SelectedMembers.Any(y => y.MemberID == x.MemberID))
                 || JWSchedulerDataObject.ReceivedAwayPeriods.Any(x => SelectedMembers.Any(y => y.ID == x.MemberID))
                || JWSchedulerDataObject.ReceivedCheckedInTerritories.Any(x => SelectedMembers.Any(y => y.MemberID == x.PublisherID))));
        }
        /// <summary>
        /// As an async void method it returns to the command at its first await. After confirmation
        /// it switches to the connecting view and moves each kind of received item into the
        /// program's data, collecting one log entry per imported item. It then sends the logs, asks
        /// AppConnector to clear the imported items, applies the resulting status and refreshes the
        /// list.
        /// </summary>
        async void ImportDataExecute()
        {

            bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                // Setting Connecting makes SetAppView show the connecting view until the final
                // status is applied below.
                AppStatus = AppStatus.Connecting;

                List<AppData> logs = new List<AppData>();

                //IMPORT PUBLISHER REPORTS
                List<PublisherReport> publisherReportsToImport = JWSchedulerDataObject.ReceivedPublisherReports.Where(x => SelectedMembers.Any(y => y.MemberID == x.SenderID)).ToList();

                // Each report is merged with any local report that has the same Date and MemberID.
                // An AP flag already set is kept, existing remarks are appended after the incoming
                // ones, and the report is marked late when the congregation report for the same
                // date is already submitted.
                foreach (var publisherReport in publisherReportsToImport)
                {
                    //Premark
                    PublisherReport prePulisherReport = JWSchedulerDataObject.PublisherReports.FirstOrDefault(x => x.Date == publisherReport.Date && x.MemberID == publisherReport.MemberID);
                    if (prePulisherReport != null && prePulisherReport.AP == true)
                    {
                        publisherReport.AP = true;
                    }

                    //Keep existing remarks
                    if (prePulisherReport != null && String.IsNullOrWhiteSpace(prePulisherReport.Remarks) == false)
                    {
                        // Example: incoming remarks A and existing remarks B give A B.
                        publisherReport.Remarks += " " + prePulisherReport.Remarks;
                    }

                    //Mark Late
                    if (JWSchedulerDataObject.CongregationFieldServiceReports.Any(x => x.Date.Date == publisherReport.Date.Date && x.Submitted == true))
                    {
                        publisherReport.Late = true;
                    }

                    // The report is stored through AddUpdatePublisherReport before it leaves the
                    // received list.
                    JWSchedulerDataObject.AddUpdatePublisherReport(publisherReport, false);
                    JWSchedulerDataObject.ReceivedPublisherReports.Remove(publisherReport);
                    // Log entries are only collected here. Nothing is sent until all four kinds of
                    // item are processed.
                    logs.Add(new AppData { Type = AppDataTypes.PublisherReport, Action = AppDataActions.Import, MemberID = publisherReport.MemberID, Description = publisherReport.Date.ToString("yyyy-MM"), SharedMemberID = JWSchedulerDataObject.Settings.SharedMemberID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                }

                //IMPORT CONTACT INFORMATION
                List<ContactInformation> contactInformationToImport = JWSchedulerDataObject.ReceivedContactInformation.Where(x => SelectedMembers.Any(y => y.MemberID == x.MemberID)).ToList();
                foreach (var contactInformation in contactInformationToImport)
                {
                    // ImportContactInformation does the field copying. The record is then dropped
                    // from the received list whether or not a matching member was found.
                    ImportContactInformation(contactInformation);
                    JWSchedulerDataObject.ReceivedContactInformation.Remove(contactInformation);
                    logs.Add(new AppData { Type = AppDataTypes.ContactInformation, Action = AppDataActions.Import, MemberID = contactInformation.MemberID, SharedMemberID = JWSchedulerDataObject.Settings.SharedMemberID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                }

                //IMPORT AWAY PERIODS
                foreach (Member member in SelectedMembers)
                {
                    // Warnings are collected per member, so one dialog lists every clash across
                    // that member's imported periods.
                    String warning = "";

                    foreach (var awayPeriod in JWSchedulerDataObject.ReceivedAwayPeriods.Where(x => x.MemberID == member.ID).ToList())
                    {
                        // Any local period with the same ID is removed first. Re-importing an
                        // edited period therefore replaces it, and a cancelled one only deletes
                        // it.
                        UnavailablePeriod toRemove = JWSchedulerDataObject.UnavailablePeriods.FirstOrDefault(x => x.ID == awayPeriod.ID);
                        if (toRemove != null)
                        {
                            JWSchedulerDataObject.RemoveUnavailablePeriod(toRemove.ID, false, true);
                        }

                        if (awayPeriod.Cancelled != true)
                        {
                            JWSchedulerDataObject.AddUpdateUnavailablePeriod(new UnavailablePeriod { ID = awayPeriod.ID, MemberID = awayPeriod.MemberID, FromDate = awayPeriod.FromDate, ToDate = awayPeriod.ToDate, Timestamp = awayPeriod.Timestamp }, false, true);
                        }

                        //Check if member is away when parts exist
                        if (awayPeriod.Cancelled != true)
                        {
                            // Cancelled periods are skipped. For the others, the helper's text
                            // about parts that fall within the away dates is appended.
                            warning += HelperMethods.GetPartsBetweenAwayDatesText(JWSchedulerDataObject, awayPeriod.FromDate, awayPeriod.ToDate, member);
                        }

                        JWSchedulerDataObject.ReceivedAwayPeriods.Remove(awayPeriod);
                        logs.Add(new AppData { Type = AppDataTypes.AwayPeriod, Action = AppDataActions.Import, MemberID = member.MemberID, Description = awayPeriod.FromDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat) + "-" + awayPeriod.ToDate.ToString(JWSchedulerDataObject.Settings.ShortDateFormat), SharedMemberID = JWSchedulerDataObject.Settings.SharedMemberID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                    }

                    //Check if member is away when parts exist
                    if (String.IsNullOrWhiteSpace(warning) == false)
                    {
                        // This dialog is modal and shown inside the loop, so the import pauses
                        // until it is closed, once for each member with a warning.
                        new Views.OtherViews.CustomWarningInformationMediumView(JWSchedulerDataObject.ProgramUI.WarningMemberHasPartsWhileAway + Environment.NewLine + Environment.NewLine + 
                            member.DisplayName + Environment.NewLine + warning) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
                    }
                }

                //IMPORT TERRITORIES
                List<Territory> territoriesToImport = JWSchedulerDataObject.ReceivedCheckedInTerritories.Where(x => SelectedMembers.Any(y => y.MemberID == x.PublisherID)).ToList();

                foreach (Territory territory in territoriesToImport)
                {
                    // The local territory is found by ID. If none exists, the check-in is not
                    // applied, but the received item is still removed and logged.
                    Territory terr = JWSchedulerDataObject.Territories.FirstOrDefault(x => x.ID == territory.ID);
                    if (terr != null)
                    {
                        JWSchedulerDataObject.ProcessAppTerritoryCheckIn(terr, territory.DateCheckedIn);
                    }
                    JWSchedulerDataObject.ReceivedCheckedInTerritories.Remove(territory);
                    logs.Add(new AppData { Type = AppDataTypes.TerritoryCheckIn, Action = AppDataActions.Import, MemberID = territory.PublisherID, Description = JWSchedulerDataObject.CongregationLanguageUI.Territory + ": " + territory.Number, SharedMemberID = JWSchedulerDataObject.Settings.SharedMemberID, LogTimestamp = DateTime.Now, ProgramVersion = ProgramConstants.PROGRAM_VERSION + " #" + ProgramConstants.BUILD_VERSION });
                }

                // Both remote calls return a status and a message. ClearImportedData always runs
                // after SendAppLogs, so its status is the one applied below.
                AppStatus aPPStatus2 = AppStatus;
                string errorMessage;
                // Logs are only sent when at least one item was imported.
                if (logs.Count > 0)
                {
                    (aPPStatus2, errorMessage) = await JWSchedulerDataObject.AppConnector.SendAppLogs(logs);
                    ErrorMessage = errorMessage;
                }

                (aPPStatus2, errorMessage) = await JWSchedulerDataObject.AppConnector.ClearImportedData(publisherReportsToImport, contactInformationToImport, territoriesToImport);
                // Away periods are not among the lists passed to ClearImportedData.
                ErrorMessage = errorMessage;

                // ErrorMessage is already set at this point, so SetAppView can choose the matching
                // error view if this status is an error.
                AppStatus = aPPStatus2;
                // The imported items are gone from the received lists, so the filtered list and
                // the waiting-data text must be recomputed.
                RaisePropertyChanged("MemberListApp");
                SetSelectedMemberDataWaitingDisplay();

                // Shown once the remote calls have returned and the list has been refreshed.
                new Views.OtherViews.CustomMessageInformationSmallView(JWSchedulerDataObject.ProgramUI.Completed) { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes Member's Data
        /// </summary>
        public ICommand DeleteData
        {
            get
            {
                return new RelayCommand(DeleteDataExecute, CanDeleteDataExecute);
            }
        }
        bool CanDeleteDataExecute()
        {
            return (SelectedMembers != null && (JWSchedulerDataObject.ReceivedPublisherReports.Any(x => SelectedMembers.Any(y => y.MemberID == x.SenderID))
                || JWSchedulerDataObject.ReceivedContactInformation.Any(x => SelectedMembers.Any(y => y.MemberID == x.MemberID))
                 || JWSchedulerDataObject.ReceivedAwayPeriods.Any(x => SelectedMembers.Any(y => y.ID == x.MemberID))
                || JWSchedulerDataObject.ReceivedCheckedInTerritories.Any(x => SelectedMembers.Any(y => y.MemberID == x.PublisherID))));
        }
        /// <summary>
        /// Discards the selected members' received items without importing them. They are removed
        /// from the received lists and AppConnector is asked to clear them. Nothing is logged, and
        /// the status is not set to Connecting during the call.
        /// </summary>
        async void DeleteDataExecute()
        {
            bool? dialogResult = new Views.OtherViews.CustomAreYouSure { Owner = App.Current.MainWindow, DataContext = this }.ShowDialog();
            if (dialogResult == true)
            {
                //PUBLISHER REPORTS
                List<PublisherReport> publisherReportsToImport = JWSchedulerDataObject.ReceivedPublisherReports.Where(x => SelectedMembers.Any(y => y.MemberID == x.SenderID)).ToList();
                foreach (var publisherReport in publisherReportsToImport)
                {
                    JWSchedulerDataObject.ReceivedPublisherReports.Remove(publisherReport);
                }

                //CONTACT INFORMATION
                List<ContactInformation> contactInformationToImport = JWSchedulerDataObject.ReceivedContactInformation.Where(x => SelectedMembers.Any(y => y.MemberID == x.MemberID)).ToList();
                foreach (var contactInformation in contactInformationToImport)
                {
                    JWSchedulerDataObject.ReceivedContactInformation.Remove(contactInformation);
                }

                //AWAY PERIODS
                List<UnavailablePeriod> awayP = JWSchedulerDataObject.ReceivedAwayPeriods.Where(x => SelectedMembers.Any(y => y.ID == x.MemberID)).ToList();
                // Away periods are matched on the member's ID, as elsewhere, and are removed
                // locally only; they are not passed to ClearImportedData.
                foreach (var awayPeriod in awayP)
                {
                    JWSchedulerDataObject.ReceivedAwayPeriods.Remove(awayPeriod);
                }

                //TERRITORIES
                List<Territory> territoriesToImport = JWSchedulerDataObject.ReceivedCheckedInTerritories.Where(x => SelectedMembers.Any(y => y.MemberID == x.PublisherID)).ToList();
                foreach (Territory territory in territoriesToImport)
                {
                    JWSchedulerDataObject.ReceivedCheckedInTerritories.Remove(territory);
                }

                // The status and message applied next both come from this clear call.
                var (aPPStatus3, errorMessage) = await JWSchedulerDataObject.AppConnector.ClearImportedData(publisherReportsToImport, contactInformationToImport, territoriesToImport);
                AppStatus = aPPStatus3;
                ErrorMessage = errorMessage;

                // Recomputes the filtered list and the waiting-data text now that the received
                // items are gone.
                RaisePropertyChanged("MemberListApp");
                SetSelectedMemberDataWaitingDisplay();
            }
        }
    }
}
