/*
 * Runs the report-host side of the CRM: it shows modal pickers for mailings, areas, company
 * mailings and categories, reads the user's choices back from the picker view models and opens the
 * matching report as a docked document. The "not in" reports run two picker passes in sequence.
 * The first pass picks the current mailing or area and the second picks the past ones, and both
 * results go into one ReportHostViewModel. Picker view models, views and flags such as
 * m_show_reps_second_time, m_show_tags_cond, m_report_unformatted and m_selected_index are
 * controller fields, so each dialog reads and changes state that later calls see. Every report
 * ends in CreateReportDocument, which swaps any same-titled tab for a new WinFormReportHost tab
 * and activates it.
 */
namespace VELNOZO.CRM.Controllers
{
    #region Namespace Declarations

    using AvalonDock;
    using Common.Base.Controllers;
    using Domain;
    using Presentation.View;
    using Presentation.View.Controls;
    using Presentation.View.Reports;
    using Presentation.ViewModel.Controllers;
    using Presentation.ViewModel.Reports;
    using Service.Contracts;
    using Service.Contracts.DTO;
    using Spaxsys.Controls;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using VELNOZO.CRM.Utils;

    #endregion

    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        /// <summary>
        /// Builds the Not In By Mailing report from two dialog passes. The first pass gives rep,
        /// team, tags and the checked current mailing. The second pass, shown for the first pass's
        /// publication, gives the past mailing ids. The report is created only when both dialogs
        /// return OK and at least one mailing is checked.
        /// </summary>
        private void ShowNotInByMailingReport()
        {
            // The user level and user id are captured before any dialog opens; both are reused
            // after the second pass.
            int mdi_version, log_id;

            mdi_version = profileController.CurrentUserProfile.UserDetails.mdiversion;
            log_id = profileController.CurrentUserProfile.UserDetails.id;

            // The flag is true for the first dialog and false for the second. It is set back to
            // true only after the second dialog returns OK, so a cancel there returns with it
            // still false.
            m_show_reps_second_time = true;
            
            ShowMailingListPickerView(false, true, null, false, true, false);
            

            // The first dialog's result is read from the shared mailingListPickerViewModel field.
            if (mailingListPickerViewModel.DialogResult == DialogResult.OK)
            {
                int repid = -1;
                // A rep id of 0 from the picker becomes -1 in the report model; for example 0
                // gives -1 and 17 stays 17.
                if (mailingListPickerViewModel.SelectedSalesRepId == 0)
                {
                    repid = -1;
                }
                else
                {
                    repid = mailingListPickerViewModel.SelectedSalesRepId;
                }
                int teamid = mailingListPickerViewModel.SelectedTeam.ID;
                // The rep and tag selections are copied now because the second picker call below
                // works on the same view-model field.
                string repsids = mailingListPickerViewModel.RepsIds;
                
                string tagsids = mailingListPickerViewModel.TagsIds;
                string tagsnames = mailingListPickerViewModel.TagsNames;

                string teamname = "";

                // Team id -99 gets the label "No Selected" instead of the team's FullName.
                if (teamid == -99)
                {
                    teamname = "No Selected";
                }
                else
                {
                    teamname = mailingListPickerViewModel.SelectedTeam.FullName;
                }
                // Only the first checked mailing is used. Its MailingGroupId, formatted with the
                // invariant culture, becomes the current-mailing id string; for example group 305
                // gives "305".
                MailingDto mailing_dto = mailingListPickerViewModel.GetSeletectedMailings().FirstOrDefault(p => p.IsChecked);
                if (mailing_dto != null)
                {
                    string current_ids = mailing_dto.MailingGroupId.ToString(CultureInfo.InvariantCulture);

                    m_show_reps_second_time = false;

                    publication publ = null;
                    if (mailingListPickerViewModel != null)
                    {
                        publ = mailingListPickerViewModel.SelectedPubl;
                    }
                    // m_show_tags_cond is false only around the second picker call and is restored
                    // right after, whatever the dialog result.
                    m_show_tags_cond = false;

                    ShowMailingListPickerView(false, false, publ, false, true, false);

                    m_show_tags_cond = true;

                    // If the second dialog is cancelled, no report document is created.
                    if (mailingListPickerViewModel.DialogResult != DialogResult.OK)
                    {
                        return;
                    }

                    m_show_reps_second_time = true;

                    // The past ids come from the second dialog, so they are read only after it
                    // closes.
                    string past_ids = mailingListPickerViewModel.MailingListIds;

                    // At user level 1 the rep filter is always the logged-in user, which overrides
                    // the picker's choice.
                    if (mdi_version == 1)
                        repid = log_id;

                    notInMailingGeneralReportViewModel = new ReportHostViewModel(this)
                    {
                        Model =
                            {
                                ReportType = ReportTypes.NotInByMailingReport,
                                CurrentMailingIds = current_ids,
                                PastMailingIds = past_ids,
                                RepId = repid,
                                TeamID = teamid,
                                RepsIds = repsids,
                                TagsIds = tagsids,
                                TagsNames = tagsnames,
                                TeamName = teamname
                            }
                    };

                    // Any open tab already titled "Not In By Mailing" is closed by
                    // CreateReportDocument before the new one opens.
                    CreateReportDocument("Not In By Mailing", ReportTypes.NotInByMailingReport,
                                         notInMailingGeneralReportViewModel);
                }
            }
        }

        /// <summary>
        /// Builds the Not In By Area report from two area-picker passes, first the current areas
        /// and then the past areas. The second pass reuses the first pass's view model, so year,
        /// publication and filter carry over. The report model keeps RepId at -1, and the chosen
        /// rep goes only to the m_area_rep_id field.
        /// </summary>
        private void ShowNotInByAreaReport()
        {
            ShowAreaPickerView(false, true, "Select Current Area");
            if (areaPickerViewModel.DialogResult == DialogResult.OK)
            {
                string current_area_ids, past_area_ids;
                past_area_ids = string.Empty;
                int repid = -1;
                // Only checked grid rows count; GetReleaseAreaIdString turns them into the id
                // string stored in the model.
                List<ReleaseDto> selected = areaPickerViewModel.GridList.Where(p => p.IsChecked).ToList();
                current_area_ids = GetReleaseAreaIdString(selected);

                // With no rep selected, m_area_rep_id is 0 rather than -1.
                if (areaPickerViewModel.SelectedRep == null)
                {
                    m_area_rep_id = 0;
                }
                else
                {
                    m_area_rep_id = areaPickerViewModel.SelectedRep.ID;
                }

                // remember=true keeps the existing areaPickerViewModel, and is_reps=false hides
                // the rep controls for the past-area pass.
                ShowAreaPickerView(true, false, "Select Past Area");

                // Cancelling the past-area dialog leaves no report, although m_area_rep_id has
                // already been set.
                if (areaPickerViewModel.DialogResult == DialogResult.OK)
                {
                    selected = areaPickerViewModel.GridList.Where(p => p.IsChecked).ToList();
                    past_area_ids = GetReleaseAreaIdString(selected);
                    generalNotInAreaReportViewModel = new ReportHostViewModel(this)
                    {
                        Model =
                            {
                                ReportType = ReportTypes.NotInByAreaReport,
                                CurrentAreaIds  = current_area_ids,
                                PastAreaIds = past_area_ids,
                                RepId = repid
                            }
                    };

                    CreateReportDocument("Not in area Report", ReportTypes.NotInByAreaReport,
                                         generalNotInAreaReportViewModel);
                }
            }
        }

        /// <summary>
        /// Builds a new picker view model and view on every call and sets control visibility from
        /// the arguments, the user level (mdiversion) and the sendmsg flag. It then fills the user
        /// combo, wires view events to controller handlers and blocks in ShowDialog until the user
        /// closes the picker.
        /// </summary>
        private void ShowAdvancedMailingListPicker(bool isSignoffEnabled = true, bool isPaymentTypeEnabled = true, bool IsRepSelection = true,
            bool IsPayMethod = true)
        {
            int mdiVersion, logId;

            mdiVersion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            logId = profileController.CurrentUserProfile.UserDetails.id;

            // The view model gets the user id, user level, m_is_team and the mailing year list at
            // construction.
            mailingListPickerViewModel = new MailingListPickerViewModel(this, logId, mdiVersion, m_is_team) { MailingYear = GetMailingYearList() };

            if (IsPayMethod)
                mailingListPickerViewModel.IsPayMethod = Visibility.Visible;
            else
                mailingListPickerViewModel.IsPayMethod = Visibility.Collapsed;

            // Level 1 users and users with sendmsg "Y" lose the regular and extra user options.
            // The two controller flags are cleared before the rep branch below reads them.
            if ((profileController.CurrentUserProfile.UserDetails.mdiversion == 1) || (profileController.CurrentUserProfile.UserDetails.sendmsg == "Y"))
            {
                m_show_regUsers = false;
                m_show_extraUsers = false;
                mailingListPickerViewModel.RBVisibility = Visibility.Hidden;
            }

            // Without rep selection, the control stack is hidden and only the
            // reps-for-sales-per-mailing control may show, unless sendmsg is "Y".
            if (IsRepSelection == false)
            {
                mailingListPickerViewModel.ControlsStackVislibility = Visibility.Hidden;

                if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Visible;
                }
                else
                {
                    mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Hidden;
                }
            }
            else
            {
                mailingListPickerViewModel.IsRepsForSalesPerMailingVisible = Visibility.Hidden;
                mailingListPickerViewModel.ControlsStackVislibility = Visibility.Visible;
                if (IsRepSelection == true)
                {
                    // Each user-type control is visible only when its flag is set and sendmsg is
                    // not "Y".
                    if (m_show_regUsers == true)
                    {
                        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                        {
                            mailingListPickerViewModel.IsRegularUsersVisible = Visibility.Visible;
                        }
                        else
                        {
                            mailingListPickerViewModel.IsRegularUsersVisible = Visibility.Hidden;
                        }
                    }
                    else
                        mailingListPickerViewModel.IsRegularUsersVisible = Visibility.Hidden;
                    if (m_show_extraUsers == true)
                    {
                        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                        {
                            mailingListPickerViewModel.IsExtraUsersVisible = Visibility.Visible;
                        }
                        else
                        {
                            mailingListPickerViewModel.IsExtraUsersVisible = Visibility.Hidden;
                        }
                    }
                    else
                        mailingListPickerViewModel.IsExtraUsersVisible = Visibility.Hidden;
                }
            }

            if (isSignoffEnabled == false)
            {
                mailingListPickerViewModel.IsSignOffVisible = Visibility.Hidden;
            }

            // When payment types are enabled, IsAllPaymentTypes starts as false.
            if (isPaymentTypeEnabled == false)
            {
                mailingListPickerViewModel.IsPaymentTypeVisible = Visibility.Hidden;
            }
            else
            {
                mailingListPickerViewModel.IsPaymentTypeVisible = Visibility.Visible;
                mailingListPickerViewModel.IsAllPaymentTypes = false;
            }

            mailingListPickerView = new MailingListPickerView
            {
                Owner = mailingListPickerViewModel.MainWindow,
                DataContext = mailingListPickerViewModel
            };

            // IsTeam defaults to false and becomes true only for a supervisor who has reports.
            mailingListPickerView.IsTeam = false;

            List<user> users_list = GetUsersList();
            
            // At user level 4 the list narrows to users whose supervisorId is the logged-in id. If
            // there are none, the full list stays and IsTeam stays false.
            if (mdiVersion == 4)
            {
                List<user> supervisor_list = users_list.Where(p => p.supervisorId == logId).ToList();
                if (supervisor_list != null && supervisor_list.Count > 0)
                {
                    users_list = supervisor_list;
                    mailingListPickerView.IsTeam = true;
                }
            }
            
            // The list is sorted by FullName, ignoring case. Dictionary.Add throws
            // ArgumentException if two users share an id.
            users_list.Sort((p1, p2) => { return string.Compare(p1.FullName, p2.FullName, true); });
            Dictionary<int, string> users_dict = new Dictionary<int, string>();
            for (int i = 0; i < users_list.Count; i++)
            {
                users_dict.Add(users_list[i].id, users_list[i].FullName);
            }
            
            mailingListPickerView.UsersDict = users_dict;
            mailingListPickerView.MDI = mdiVersion;
            mailingListPickerView.LogID = logId;
            // FillUsersCombo(false) fills from the user dictionary; FillCoords passes true when
            // coordinators are used instead.
            mailingListPickerView.FillUsersCombo(false);

            mailingListPickerView.YearsList = GetMailingYearList();
            mailingListPickerView.FillMultiYearCombo();
            mailingListPickerView.MakeUnformattedRepVisible(false);
            mailingListPickerView.MakeContractsVisible(false);

            int mdi_ver = profileController.CurrentUserProfile.UserDetails.mdiversion;

            mailingListPickerView.EnableAll(mdi_ver);

            // Each handler is detached before it is attached, so a handler is never registered
            // twice on the view.
            if (m_show_combo == true)
            {
                mailingListPickerView.MakeContractsVisible(true);
                mailingListPickerView.OnContractChanged -= ShowChanged;
                mailingListPickerView.OnContractChanged += ShowChanged;
            }
            else
            {
                mailingListPickerView.MakeContractsVisible(false);
                mailingListPickerView.OnContractChanged -= ShowChanged;
            }

            if (m_show_formatted == true)
            {
                // For user levels 0, 4 and 5 the unformatted-report option shows unless sendmsg is
                // "Y". m_report_unformatted takes the view's setting before the dialog opens, and
                // OnformattedRep keeps it current afterwards.
                switch (profileController.CurrentUserProfile.UserDetails.mdiversion)
                {
                    case 0:
                    case 5:
                    case 4:
                        if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                        {
                            mailingListPickerView.MakeUnformattedRepVisible(true);
                        }
                        else
                        {
                            mailingListPickerView.MakeUnformattedRepVisible(false);
                        }

                        m_report_unformatted = mailingListPickerView.IsReportUnFormatted();
                        mailingListPickerView.OnUnformattedRep -= OnformattedRep;
                        mailingListPickerView.OnUnformattedRep += OnformattedRep;
                        mailingListPickerView.OnMultiYearChanged -= OnMultiYearChanged;
                        mailingListPickerView.OnMultiYearChanged += OnMultiYearChanged;
                        break;
                    default:
                        mailingListPickerView.OnMultiYearChanged -= OnMultiYearChanged;
                        mailingListPickerView.OnUnformattedRep -= OnformattedRep;
                        mailingListPickerView.MakeUnformattedRepVisible(false);
                        break;
                }
            }

            // When the contracts combo shows, the starting index comes from the view and
            // ShowChanged updates it while the dialog is open; otherwise the index is 0.
            if (m_show_combo == true)
            {
                m_selected_index = mailingListPickerView.SelectedIndex();
            }
            else
            {
                m_selected_index = 0;
            }

            mailingListPickerView.CustomizeSelectedUnits();
            mailingListPickerView.ShowDialog();
        }


        /// <summary>
        /// Loads the coordinator id-to-name map through a new SQLUtils built on connectionString.
        /// </summary>
        private Dictionary<int, string> GetCoords()
        {
            SQLUtils utils = new SQLUtils(connectionString);
           
            return utils.GetCoords(); 
        }

        /// <summary>
        /// Refills the picker's user combo from one of two sources: coordinators when
        /// IsRepsAsCoords is true, otherwise all users sorted by name without regard to case. It
        /// uses the current picker view and view model, so those must already exist.
        /// </summary>
        public void FillCoords()
        {
            Dictionary<int, string> users_dict = null;
            if (mailingListPickerViewModel.IsRepsAsCoords == true)
            {
                users_dict = GetCoords();
            }
            else
            {
                List<user> users_list = GetUsersList();
                users_list.Sort((p1, p2) => { return string.Compare(p1.FullName, p2.FullName, true); });
                users_dict = new Dictionary<int, string>();
                for (int i = 0; i < users_list.Count; i++)
                {
                    users_dict.Add(users_list[i].id, users_list[i].FullName);
                }

                
            }
            mailingListPickerView.UsersDict = users_dict;
            mailingListPickerView.FillUsersCombo(mailingListPickerViewModel.IsRepsAsCoords);
        }

        /// <summary>
        /// Handles the view's unformatted toggle. A true value shows the multi-year selector and
        /// collapses the single-year one; false does the reverse.
        /// </summary>
        private void OnformattedRep(bool b)
        {
            m_report_unformatted = b;

            if (b == true)
            {
                mailingListPickerViewModel.IsMultiYearVisible = Visibility.Visible;
                mailingListPickerViewModel.IsRegularYearVisible = Visibility.Collapsed;
            }
            else
            {
                mailingListPickerViewModel.IsMultiYearVisible = Visibility.Collapsed;
                mailingListPickerViewModel.IsRegularYearVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles a multi-year change by reloading the picker grid for the chosen years and
        /// publication.
        /// </summary>
        private void OnMultiYearChanged(string year_list, int publ_id)
        {
            // An empty year list shows a warning and leaves the grid as it was. Null is not equal
            // to string.Empty, so only an empty string takes this branch.
            if (year_list == string.Empty)
            {
                System.Windows.MessageBox.Show("Please select years", "", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            

            mailingListPickerViewModel.GridList = GetMailingListData1(year_list, publ_id);
        }

        /// <summary>
        /// Records the contracts combo index chosen in the picker.
        /// </summary>
        private void ShowChanged(int index)
        {
            m_selected_index = index;
        }

        /// <summary>
        /// Opens the company-mailing picker with the current mailing year from SQLUtils.GetCurrYear
        /// and the company list.
        /// </summary>
        private void ShowCompanyMailingPickerDialog()
        {
            int mdiVersion, logId;

            mdiVersion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            logId = profileController.CurrentUserProfile.UserDetails.id;

            companyMailingPickerViewModel = new MailingListPickerViewModel(this, logId, mdiVersion, m_is_team) { MailingYear = GetMailingYearList(), SelectedMailingYear = new SQLUtils(connectionString).GetCurrYear(), CompaniesList = GetCompaniesList() };
            companyMailingPickerViewModel.ControlsStackVislibility = Visibility.Visible ;
            
            int year = companyMailingPickerViewModel.SelectedMailingYear;
            // If the mailing year is not the current calendar year, both the start date and the
            // end date become 1 January of that year.
            if (year != DateTime.Now.Year)
            {
                DateTime dt = new DateTime(year, 1, 1);
                companyMailingPickerViewModel.StartDate = dt;
                companyMailingPickerViewModel.EndDate = dt;
            }
            mailingCompanyPickerView = new MailingCompanyPickerView
            {
                Owner = companyMailingPickerViewModel.MainWindow,
                DataContext = companyMailingPickerViewModel
            };

            mailingCompanyPickerView.ShowDialog();
        }

        /// <summary>
        /// Shows the category picker as CategoryPickerView content inside a generic DialogWindow,
        /// bound to a new CategoryPickerViewModel.
        /// </summary>
        private void ShowCategoryPickerView()
        {
            categoryPickerView = new DialogWindow();
            categoryPickerViewModel = new CategoryPickerViewModel(this);
            categoryPickerView.Title = "Categroy Picker";
            categoryPickerView.Content = new CategoryPickerView();
            categoryPickerView.DataContext = categoryPickerViewModel;
            categoryPickerView.ShowDialog();
        }

        /// <summary>
        /// Shows the area picker modally. With remember true, the existing view model is kept, so
        /// it must already exist, and its year, publication, all-publications flag and filter are
        /// applied again. With remember false, a new view model with the year list replaces it and
        /// earlier choices are dropped.
        /// </summary>
        private void ShowAreaPickerView(bool remember, bool is_reps, string title = "")
        {
            int year = 0;
            PublicationsDTO publ = null;
            bool is_all_publs = false;
            string area_filter = "";
            if (remember == true)
            {
                year = areaPickerViewModel.SelectedMailingYear;
                publ = areaPickerViewModel.SelectedPubl;
                is_all_publs = areaPickerViewModel.IsAllPubl;
                area_filter = areaPickerViewModel.AreaFilter;
            }

            if (remember == true)
            {
                areaPickerViewModel.SelectedMailingYear = year;
                areaPickerViewModel.SelectedPubl = publ;
                areaPickerViewModel.IsAllPubl = is_all_publs;
                areaPickerViewModel.AreaFilter = area_filter;
            }
            else
            {
                areaPickerViewModel = new AreaPickerViewModel(this) { MailingYear = GetMailingYearList() };
            }

            if (is_reps == true)
            {
                areaPickerViewModel.IsReps = Visibility.Visible;
                // At user level 1 both rep controls are disabled and the selection is fixed to the
                // logged-in user's entry; it is null if that id is not in RepsList.
                if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
                {
                    areaPickerViewModel.IsAllRepsEnbl = false;
                    areaPickerViewModel.IsRepsEnbl = false;
                    areaPickerViewModel.SelectedRep = areaPickerViewModel.RepsList.Where(p => p.ID == profileController.CurrentUserProfile.UserDetails.id).FirstOrDefault();
                }
                else if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    areaPickerViewModel.IsAllRepsEnbl = true;
                    areaPickerViewModel.IsRepsEnbl = true;
                }
                else
                {
                    areaPickerViewModel.IsAllRepsEnbl = false;
                    areaPickerViewModel.IsRepsEnbl = false;
                }

            }
            else
            {
                areaPickerViewModel.IsReps = Visibility.Hidden;
            }

            areaPickerView = new AreaPickerView
            {
                Owner = areaPickerViewModel.MainWindow,
                DataContext = areaPickerViewModel
            };

            // The title changes only when a non-empty one is passed; otherwise the view model
            // keeps its own title.
            if (!string.IsNullOrEmpty(title))
                areaPickerViewModel.Title = title;

            areaPickerView.ShowDialog();

            // selectedMailingId changes only when a mailing was selected, so the previous value
            // survives a dialog with no selection.
            if (areaPickerViewModel.SelectedMailing != null)
            {
                selectedMailingId = areaPickerViewModel.SelectedMailing.ReleaseId;
            }
        }

        /// <summary>
        /// Passes the year straight to the service and returns its release list.
        /// </summary>
        public List<ReleaseDto> GetAreaInformation(int selectedYear)
        {
            return service.GetReleaseListByMailingYear(selectedYear);
        }

        /// <summary>
        /// Opens a report as a docked tab. The order of steps matters. The first tab with the same
        /// title is closed. m_report_view_model is set before InitilizeReportView runs for the
        /// report type. The new host tab is added and made both active document and active content.
        /// Finally, pending Windows Forms messages are processed before ReportViewerControl.m_e is
        /// checked.
        /// </summary>
        private void CreateReportDocument(string title, ReportTypes type, ReportHostViewModel viewModel)
        {

            DocumentContent contentToClose = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
            if (contentToClose != null)
                contentToClose.Close();
            DocumentContent content = new DocumentContent();

            // InitilizeReportView runs after this assignment, so it sees the new view model rather
            // than the previous report's.
            m_report_view_model = viewModel;
            InitilizeReportView(type);
            WinFormReportHost host = new WinFormReportHost
                {
                    DataContext = viewModel
                };

            content.Content = host;
            content.Title = title;
            // NewDocumentClosed is attached to each new tab before it joins DocumentsList.
            content.Closed += NewDocumentClosed;

            DocumentsList.Add(content);

            DockManager.ActiveDocument = content;
            DockManager.ActiveContent = content;

            // Application.DoEvents processes queued Windows Forms messages, and only then is
            // ReportViewerControl.m_e checked and, if it is not null, passed to LoadEventHandler.
            System.Windows.Forms.Application.DoEvents();
            if (ReportViewerControl.m_e != null)
                viewModel.LoadEventHandler(ReportViewerControl.m_e);
        }

    }
}
