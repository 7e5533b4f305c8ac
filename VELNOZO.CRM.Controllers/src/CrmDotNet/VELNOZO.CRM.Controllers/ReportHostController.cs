/*
 * Builds the mailing picker dialog and fills several RDLC report models with queried data and
 * parameters. ShowFlyersRequestedPicker creates m_flyers_required_picker_model from the current
 * user's profile, sets panel visibility from its flags, loads years, publications and an optional
 * rep list, and then shows the dialog modally. OnPreSelected is attached only when preset is true;
 * it selects the grid rows that match the model's M_L list. The Initialize methods read the
 * selections held in picker models, query data through SQLUtils or SqlCommands from
 * ReportDomainService, and set the report path, parameters and data sources on a report model. A
 * flag repeated in three methods, allow_send_mail, is true only when service.IsFRVer() is true and
 * the user's sendmsg is "Y"; it narrows reps or queries to the user's division.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Utils;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        /// <summary>
        /// Builds m_flyers_required_picker_model, turns each flag into Visible or Collapsed on one
        /// model property, picks title and grid selection mode from flag, and blocks in ShowDialog
        /// until the user closes the picker. For example, panels=true and zone=false give
        /// IsPanelVisible Visible and IsZoneVisible Collapsed; zone and spec_camp default to false
        /// when callers omit them.
        /// </summary>
        private void ShowFlyersRequestedPicker(bool panels, int flag, string title, bool is_reps, bool is_s_reps, bool is_m_reps, bool visible_circ, bool campaign, bool status, bool cov_incl,bool booking,bool multicamp,bool preset, bool spec_camp = false, bool zone = false)
        {
            // allow_send_mail is true only when both checks pass, and the comparison with "Y" is
            // case-sensitive, so a sendmsg of "y" or "Y " leaves it false. It later limits the rep
            // list to the user's own division.
            bool allow_send_mail = false;
            bool fr = service.IsFRVer();
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            if (!fr)
            {
                allow_send_mail = false;
            }
            else
            {
                if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    allow_send_mail = false;
                }
                else
                {
                    allow_send_mail = true;
                }
            }
            // team_id and log_id both take the current user's id, and the constructor receives
            // them in different argument positions; log_id is also the supervisor id matched in
            // the team filter below.
            int team_id = profileController.CurrentUserProfile.UserDetails.id;
            int mdiversion = profileController.CurrentUserProfile.UserDetails.mdiversion;
            int log_id =  profileController.CurrentUserProfile.UserDetails.id;
            this.m_flyers_required_picker_model = new FlyersRequiredPickerModel(this,mdiversion,log_id,preset,team_id, allow_send_mail,div,spec_camp);
            // MIsTeam starts false and becomes true only in the mdiversion 4 branch, when at least
            // one user in the list reports to the current user.
            m_flyers_required_picker_model.MIsTeam = false;
            if (booking)
            {
                m_flyers_required_picker_model.VisBooking = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.VisBooking = Visibility.Collapsed;
            }
            if (panels)
            {
                m_flyers_required_picker_model.IsPanelVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsPanelVisible = Visibility.Collapsed;
            }
            if (cov_incl)
            {
                m_flyers_required_picker_model.CoversVis = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.CoversVis = Visibility.Collapsed;
            }
            if (status)
            {
                m_flyers_required_picker_model.IsStatFilter = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsStatFilter = Visibility.Collapsed;
            }
            if (multicamp)
            {
                m_flyers_required_picker_model.IsMultiCampaignVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsMultiCampaignVisible = Visibility.Collapsed;
            }
            if (campaign)
            {
                m_flyers_required_picker_model.IsCampaignVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsCampaignVisible = Visibility.Collapsed;
            }
            if (zone)
            {
                m_flyers_required_picker_model.IsZoneVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsZoneVisible = Visibility.Collapsed;
            }
            if (visible_circ)
            {
                m_flyers_required_picker_model.CircVisible = Visibility.Visible;
                // Showing the circulation panel also sets IsHause to true; when visible_circ is
                // false, IsHause keeps whatever the constructor gave it.
                // InitializeEnvDetailsRevenueRep reads IsHause to label the report "House
                // Circulation" or "APT Circulation".
                m_flyers_required_picker_model.IsHause = true;

            }
            else
            {
                m_flyers_required_picker_model.CircVisible = Visibility.Collapsed;
            }

            if (is_reps == true)
            {
                m_flyers_required_picker_model.IsRepsVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsRepsVisible = Visibility.Collapsed;
            }
            if (is_s_reps == true)
            {
                m_flyers_required_picker_model.IsSingleRepsVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsSingleRepsVisible = Visibility.Collapsed;
            }

            if (is_m_reps == true)
            {
                m_flyers_required_picker_model.IsMUserVisible = Visibility.Visible;
            }
            else
            {
                m_flyers_required_picker_model.IsMUserVisible = Visibility.Collapsed;
            }
            // flag picks title and selection mode: 1 gives the fixed title with Extended
            // (multi-row) selection; 0 gives the caller's title with Extended; any other value,
            // such as 2, gives the caller's title with Single selection.
            if (flag == 1)
            {
                m_flyers_required_picker_model.TitlePicker = "Frayers Requested Picker";
                m_flyers_required_picker_model.SelMode = System.Windows.Controls.DataGridSelectionMode.Extended;
            }
            else
            {
                m_flyers_required_picker_model.TitlePicker = title;
                if (flag == 0)
                {
                    m_flyers_required_picker_model.SelMode = System.Windows.Controls.DataGridSelectionMode.Extended;
                }
                else
                {
                    m_flyers_required_picker_model.SelMode = System.Windows.Controls.DataGridSelectionMode.Single;
                }
            }
            // The client list controller is resolved from the Unity container only to supply the
            // year and publication lists that the picker binds to.
            IClientListController cl = base.Unity.ResolveFor<IClientListController>();
            m_flyers_required_picker_model.PopulateYears(cl.GetYears());
            m_flyers_required_picker_model.PopulatePubl(cl.GetEnvelopsPublications());
            // The rep list is built only when the multi-user panel is requested; otherwise
            // MRepsList is left as the model created it.
            if (is_m_reps)
            {
                DataTable dt_users = new SQLUtils(connectionString).GetUsers();
                List<RepsDTO> repDTOList = new List<RepsDTO>();
                for (int i = 0; i < dt_users.Rows.Count; i++)
                {
                    // Each cell goes through ToString before Convert.ToInt32, so a DBNull id
                    // becomes an empty string, and Convert.ToInt32 rejects that with a
                    // FormatException.
                    int id = Convert.ToInt32(dt_users.Rows[i]["id"].ToString());
                    string str_sup_id = dt_users.Rows[i]["supervisorId"].ToString();
                    int sup_id = 0;
                    // A blank or whitespace supervisorId maps to 0; otherwise the trimmed text is
                    // parsed, so " 12 " gives 12.
                    if (str_sup_id.Trim() == string.Empty)
                    {
                        sup_id = 0;
                    }
                    else
                    {
                        sup_id = Convert.ToInt32(str_sup_id.Trim());
                    }
                    string lname = dt_users.Rows[i]["lname"].ToString();
                    string fname = dt_users.Rows[i]["fname"].ToString();
                    string short_name = dt_users.Rows[i]["shortname"].ToString();
                    RepsDTO r1 = new RepsDTO();
                    r1.ID = id;
                    r1.LName = lname;
                    r1.FName = fname;
                    r1.SName = short_name;
                    r1.IsChecked = false;
                    // FullName joins first and last name with one space, so "Ann" and "Lee" give
                    // "Ann Lee"; every rep starts unchecked.
                    r1.FullName = fname + " " + lname;
                    r1.SuperID = sup_id;
                    r1.user_div = dt_users.Rows[i]["user_division"].ToString();
                    repDTOList.Add(r1);
                }
                // For mdiversion 4, the list narrows to users whose SuperID equals the current
                // user's id. If nobody matches, the full list is kept and MIsTeam stays false.
                if (mdiversion == 4)
                {
                    List<RepsDTO> new_rep_list_1 = repDTOList.Where(p => p.SuperID == log_id).ToList();
                    if (new_rep_list_1.Count > 0)
                    {
                        repDTOList = new_rep_list_1;
                        m_flyers_required_picker_model.MIsTeam = true;
                    }
                }
                // The division filter runs after the team filter, so both narrowings can apply.
                // Comparing upper-cased strings makes "east" match "EAST".
                if (allow_send_mail)
                {
                    repDTOList = repDTOList.Where(p => p.user_div.ToUpper() == div.ToUpper()).ToList();
                }
                m_flyers_required_picker_model.MRepsList = repDTOList;
                // For mdiversion 1, the picker is locked to the current user: the all-reps,
                // multi-user and switch controls are turned off, and the user's own entry is
                // checked and selected. FindIndex returns -1 when the user is absent after
                // filtering, and then nothing is preselected.
                if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
                {
                    int curr_u = profileController.CurrentUserProfile.UserDetails.id;
                    m_flyers_required_picker_model.IsAllReps = false;
                    m_flyers_required_picker_model.IsMUsersEnabled = false;
                    m_flyers_required_picker_model.SwitchReps = false;
                    int index_id = m_flyers_required_picker_model.MRepsList.FindIndex(p => p.ID == curr_u);
                    if (index_id != -1)
                    {
                        m_flyers_required_picker_model.MRepsList[index_id].IsChecked = true;
                        m_flyers_required_picker_model.MSelectedRep = m_flyers_required_picker_model.MRepsList[index_id];
                    }
                }
            }
            else if (profileController.CurrentUserProfile.UserDetails.mdiversion == 1)
            {
                // Without the rep list, an mdiversion 1 user is marked as a salesman with SID set
                // to their own id, and the all-reps options are turned off the same way.
                m_flyers_required_picker_model.IsSalesMan = true;
                m_flyers_required_picker_model.SID = profileController.CurrentUserProfile.UserDetails.id;
                m_flyers_required_picker_model.IsAllReps = false;
                m_flyers_required_picker_model.SwitchReps = false;
            }
            // Only an exact, case-sensitive title of "Covers Report" switches the model to covers
            // mode. The call comes after the flag-driven settings, so any property it sets
            // overrides the values set above.
            if (title == "Covers Report")
            {
                m_flyers_required_picker_model.SetCoversPicker();
            }
            // Setting Owner to the model's MainWindow keeps the dialog tied to that window, and
            // DataContext binds the view to the configured model.
            m_flyers_required_picker = new FlyersRequiredPicker() {Owner = m_flyers_required_picker_model.MainWindow,DataContext = m_flyers_required_picker_model};
            if (preset)
            {
                // The handler must be attached before ShowDialog, because ShowDialog does not
                // return until the picker closes.
                m_flyers_required_picker.OnPresetmailings -= new FlyersRequiredPicker.PresetSelectMailing(OnPreSelected);
                m_flyers_required_picker.OnPresetmailings += new FlyersRequiredPicker.PresetSelectMailing(OnPreSelected);
            }
            
            // After this returns, the model holds the user's choices, which the Initialize methods
            // read.
            m_flyers_required_picker.ShowDialog();
        }

        /// <summary>
        /// Selects every grid row whose Id appears in the model's M_L list and then scrolls to
        /// M_L's first entry. When M_L is null or empty, it returns without touching the current
        /// selection.
        /// </summary>
        private void OnPreSelected(List<EnvelopsMailing> lo)
        {
            if (m_flyers_required_picker != null)
            {
                if (m_flyers_required_picker_model != null)
                {
                    if (m_flyers_required_picker_model.M_L == null || m_flyers_required_picker_model.M_L.Count == 0)
                    {return;
                    }
                    // Each grid row triggers a linear scan of M_L, so 200 rows and 10 presets take
                    // up to 2000 Id comparisons.
                    for (int i = 0; i < m_flyers_required_picker.Grid.Items.Count; i++)
                    {
                        int q = (m_flyers_required_picker.Grid.Items[i] as EnvelopsMailing).Id;
                        if (m_flyers_required_picker_model.M_L.Where(p => p.Id == q).FirstOrDefault() !=
                            null)
                        {
                            // SelectedItems.Add adds to the existing selection, so rows selected
                            // beforehand stay selected.
                            m_flyers_required_picker.Grid.SelectedItems.Add(
                                (m_flyers_required_picker.Grid.Items[i] as EnvelopsMailing));
                        }
                    }
                    // The scroll target is the first preset in M_L, not the first grid row; any
                    // exception thrown by ScrollIntoView is caught and ignored, so the method
                    // still ends normally.
                    if (m_flyers_required_picker.Grid.Items.Count > 0)
                    {
                        EnvelopsMailing ix = m_flyers_required_picker_model.M_L[0];
                        try
                        {
                            m_flyers_required_picker.Grid.ScrollIntoView(ix);
                        }catch{}
                    }
                    
                }
            }
            
        }

        /// <summary>
        /// Queries sales-by-rep summary data using the selections in m_sales_by_rep_sum_model1 and
        /// binds it to the SalesByRepSumRep_4 layout with six parameters for dates, publication,
        /// mailings, team and payments.
        /// </summary>
        private void InitializeSalesByRepReport1()
        {
            DateTime st = m_sales_by_rep_sum_model1.StartDate;
            DateTime end = m_sales_by_rep_sum_model1.EndDate;
            string payments = m_sales_by_rep_sum_model1.SelectedPayments;
            string payments_str = m_sales_by_rep_sum_model1.SelectedPaymentsStr;
            // In a custom format the "/" is replaced by the current culture's date separator, so
            // the text depends on the machine's culture. This same string goes to both the query
            // and the report parameter.
            string stdt = st.ToString("yyyy/MM/dd");
            string enddt = end.ToString("yyyy/MM/dd");
            string team = "";
            // A selected team with ID -99 shows as "ALL" on the report; any other team shows its
            // FullName.
            if (m_sales_by_rep_sum_model1.SelectedTeam.ID == -99)
            {
                team = "ALL";
            }
            else
            {
                team = m_sales_by_rep_sum_model1.SelectedTeam.FullName;
            }
            // With IsAllDates, both date strings become "N/A", and the query receives "N/A"
            // together with the IsAllDates flag rather than real dates.
            if (m_sales_by_rep_sum_model1.IsAllDates)
            {
                stdt = "N/A";
                enddt = "N/A";
            }

            // With no publication selected, the report shows "N/A" for it.
            string publ = "N/A";
            if (m_sales_by_rep_sum_model1.SelectedPubl != null)
            {
                publ = m_sales_by_rep_sum_model1.SelectedPubl.FullName;
            }
            string env_mailings = "ALL";
            // Only an exactly empty EnvMailingsCodes string gives "ALL"; any other value is shown
            // as it stands.
            if (m_sales_by_rep_sum_model1.EnvMailingsCodes != string.Empty)
            {
                env_mailings = m_sales_by_rep_sum_model1.EnvMailingsCodes;
            }
            SQLUtils sqll = new SQLUtils(connectionString);
            int year = m_sales_by_rep_sum_model1.SelectedMailingYear;
            bool covers_incl = m_sales_by_rep_sum_model1.InclCovers;
            // The query takes its filters as preformatted strings (reps, publications, campaigns,
            // mailings) and flags from the model; payments is the raw selection, while
            // payments_str is the display text sent only to the report.
            DataTable dt_sell_rep =
            sqll.GetSalesByRepSumData2New(covers_incl, year, m_sales_by_rep_sum_model1.MagOnly,
                    m_sales_by_rep_sum_model1.EnvOnly, m_sales_by_rep_sum_model1.IsAllDates, m_sales_by_rep_sum_model1.IncludeEM,
                    m_sales_by_rep_sum_model1.EnvMailingsStr, m_sales_by_rep_sum_model1.SelectedRepsStr, m_sales_by_rep_sum_model1.SelectedPublStr,
                    m_sales_by_rep_sum_model1.SelectedCampsStr, stdt, enddt, m_sales_by_rep_sum_model1.SoloIncluded,
                    m_sales_by_rep_sum_model1.SoloOnly, payments);

            // The layout path is m_st_path with a Reports subfolder appended, using a Windows
            // backslash separator.
            salesByRepSumReport1.Model.ReportPath = m_st_path + "\\Reports\\SalesByRepSumRep_4.rdlc";
            // The data source name must match the dataset name defined in the RDLC layout, or the
            // report cannot bind its data.
            ReportDataSource salesByremSumDataSet = new ReportDataSource()
            {
                Name = "SalesByremSumDataSet777",
                Value = dt_sell_rep
            };
            ReportParameter start_date = new ReportParameter("stdate", stdt);
            ReportParameter end_date = new ReportParameter("enddate", enddt);
            ReportParameter publication = new ReportParameter("publ", publ);
            ReportParameter mailing = new ReportParameter("envm", env_mailings);
            ReportParameter team_param = new ReportParameter("Team", team);
            ReportParameter payments_param = new ReportParameter("Payment", payments_str);
            // Each ReportParameter name must match a parameter declared in the layout; the array
            // replaces any parameters set earlier.
            salesByRepSumReport1.Model.ReportParameters = new[]
            {
                start_date, end_date, publication, mailing, team_param,payments_param
            };
            salesByRepSumReport1.Model.ReportDataSources.Add(salesByremSumDataSet);

        }
        /// <summary>
        /// Same flow as InitializeSalesByRepReport1, but it reads m_sales_by_rep_sum_picker_model,
        /// also passes DIV and CoversIncl to the query, and uses the SalesByRepSumRep_3 layout with
        /// only dates, team and payment parameters.
        /// </summary>
        private void InitializeSalesByRepReport()
        {
            DateTime st = m_sales_by_rep_sum_picker_model.StartDate;
            DateTime end = m_sales_by_rep_sum_picker_model.EndDate;
            string payments = m_sales_by_rep_sum_picker_model.SelectedPayments;
            string payments_str = m_sales_by_rep_sum_picker_model.SelectedPaymentsStr;
            string teamName = "";
            if (m_sales_by_rep_sum_picker_model.SelectedTeam.ID == -99)
            {
                teamName = "ALL";
            }
            else
            {
                teamName = m_sales_by_rep_sum_picker_model.SelectedTeam.FullName;
            }
            string stdt = st.ToString("yyyy/MM/dd");
            string enddt = end.ToString("yyyy/MM/dd");
            // Dates are formatted before the IsAllDates check, so "N/A" overwrites them for both
            // the query and the report parameters.
            if (m_sales_by_rep_sum_picker_model.IsAllDates)
            {
                stdt = "N/A";
                enddt = "N/A";
            }
            // The argument order differs from GetSalesByRepSumData2New: here IsAllDates,
            // CoversIncl, payments and DIV come after the solo flags.
            DataTable dt_sell_rep = new SQLUtils(connectionString).GetSalesByRepSumDataNew(m_sales_by_rep_sum_picker_model.SelectedMailingYear,
                m_sales_by_rep_sum_picker_model.SelectedRepsStr, m_sales_by_rep_sum_picker_model.SelectedPublStr,
                m_sales_by_rep_sum_picker_model.SelectedCampsStr, stdt, enddt, m_sales_by_rep_sum_picker_model.SoloIncluded,
                m_sales_by_rep_sum_picker_model.SoloOnly, m_sales_by_rep_sum_picker_model.IsAllDates,m_sales_by_rep_sum_picker_model.CoversIncl, payments,m_sales_by_rep_sum_picker_model.DIV);
           
            salesByRepSumReport.Model.ReportPath = m_st_path + "\\Reports\\SalesByRepSumRep_3.rdlc";
            ReportDataSource salesByremSumDataSet = new ReportDataSource()
            {
                Name = "SalesByremSumDataSet777",
                Value = dt_sell_rep
            };
            ReportParameter start_date = new ReportParameter("stdate", stdt);
            ReportParameter end_date = new ReportParameter("enddate", enddt);
            ReportParameter team = new ReportParameter("Team", teamName);
            ReportParameter payments_param = new ReportParameter("Payment", payments_str);
            salesByRepSumReport.Model.ReportParameters = new[]
            {
                start_date, end_date, team ,payments_param
            };
            salesByRepSumReport.Model.ReportDataSources.Add(salesByremSumDataSet);
        }

        /// <summary>
        /// Builds the envelope revenue details report for one mailing: the first checked entry in
        /// EnvReleaseList supplies both the control number sent to the query and the code shown on
        /// the report.
        /// </summary>
        private void InitializeEnvDetailsRevenueRep()
        {
            bool fr = service.IsFRVer();
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            bool allow_send_mail = false;
            if (!fr)
            {
                allow_send_mail = false;
            }
            else
            {
                if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    allow_send_mail = false;
                }
                else
                {
                    allow_send_mail = true;
                }
            }
            // The method needs at least one checked release. With none, r is null and reading
            // r.Code below throws a NullReferenceException.
            EnvelopsMailing r = m_flyers_required_picker_model.EnvReleaseList.Where(p => p.IsChecked).FirstOrDefault();
            string campStr = "";
            string campName = "";
            // With all campaigns selected, the query gets an empty campaign string and the report
            // shows "ALL"; otherwise the SelectedMultiCamp text is used for both.
            if (m_flyers_required_picker_model.IsAllCamps)
            {
                campStr = "";
                campName = "ALL";
            }
            else
            {
                campStr = m_flyers_required_picker_model.SelectedMultiCamp;
                campName = campStr;
            }
            string releases = r.Code;
            int control_number = r.Id;
            DataTable dt_sales_by_rep = new DataTable();
            // The command comes without a connection and gets one here. SqlDataAdapter.Fill opens
            // a closed connection and closes it again when done.
            SqlCommand comm = new ReportDomainService().GetSQLCommandForEnvDetailsRevenue(control_number, m_flyers_required_picker_model.CircType, campStr,allow_send_mail,div);

            comm.Connection = new SqlConnection(connectionString);
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            da.Fill(dt_sales_by_rep);
            this.envDetailsRevenueReport.Model.ReportPath = m_st_path + "\\Reports\\EnvRevenueDetailsReport.rdlc";
            ReportDataSource salesByRepDs = new ReportDataSource()
            {
                Name = "EnvRevenueDetailsDataSet",
                Value = dt_sales_by_rep
            };
            string circname = "";
            // The circulation label follows IsHause, which the picker sets when its circulation
            // panel is shown.
            if (m_flyers_required_picker_model.IsHause)
            {
                circname = "House Circulation";
            }
            else
            {
                circname = "APT Circulation";
            }
            ReportParameter paramMailing = new ReportParameter("Mailing", releases);
            ReportParameter paramCirc = new ReportParameter("Circ", circname);
            ReportParameter paramCamps = new ReportParameter("Camp", campName);
            envDetailsRevenueReport.Model.ReportParameters = new[]
            { paramMailing, paramCirc, paramCamps
            };
            envDetailsRevenueReport.Model.ReportDataSources.Add(salesByRepDs);
        }

        /// <summary>
        /// Loads covers data for the chosen releases, campaign, year, covers and zones. BookingOnly
        /// chooses between the covers order layout and the layout for available covers only.
        /// </summary>
        private void InitializeCoversRep()
        {
            string selected_cov = m_flyers_required_picker_model.SelectedCoversStr;
            string release = m_flyers_required_picker_model.SelectedReleases;
            string mailingsCode = m_flyers_required_picker_model.SelectedReleasesCode;
            string year = m_flyers_required_picker_model.SelectedYear.Year;
            List<EnvelopsArea> ZoneList = m_flyers_required_picker_model.ZonesList;
            string campStr = "";
            string campName = "";
            if (m_flyers_required_picker_model.IsAllCamps)
            {
                campStr = "";
                campName = "ALL";
            }
            else
            {
                // Unlike the revenue reports, this method reads the single SelectedCampaign, not
                // SelectedMultiCamp.
                campStr = m_flyers_required_picker_model.SelectedCampaign.Campaign;
                campName = campStr;
            }
            SQLUtils sqll = new SQLUtils(connectionString);

            // covers_dt is loaded in both branches; in the BookingOnly branch it becomes an input
            // to GetAvalCoversOnlyNew rather than the bound data.
            DataTable covers_dt = sqll.GetCoversDataNew(release, campStr, year, selected_cov, ZoneList);
            if (!m_flyers_required_picker_model.BookingOnly)
            {
                ReportParameter paramCamps = new ReportParameter("Camp", campName);
                ReportParameter paramMailing = new ReportParameter("mailings", mailingsCode);
                coversReport.Model.ReportPath = m_st_path + "\\Reports\\EnvCoversOrdReport_2.rdlc";
                coversReport.Model.ReportParameters = new[]
                {
                    paramCamps, paramMailing
                };
                ReportDataSource coversReportDs = new ReportDataSource()
                {
                    Name = "CoversOrderSet",
                    Value = covers_dt
                };
                coversReport.Model.ReportDataSources.Add(coversReportDs);
            }
            else
            {
                ReportParameter paramCamps = new ReportParameter("Camp", campName);
                ReportParameter paramMailing = new ReportParameter("mailings", mailingsCode);
                // The year is kept as a string above and parsed here, so a year text that is not
                // numeric throws a FormatException.
                DataTable dt_aval_covers = sqll.GetAvalCoversOnlyNew(Convert.ToInt32(year), covers_dt);
                coversReport.Model.ReportPath = m_st_path + "\\Reports\\AvalCoversRepOnly.rdlc";
                coversReport.Model.ReportParameters = new[]
                {
                    paramCamps, paramMailing
                };
                ReportDataSource coversReportDs = new ReportDataSource()
                {
                    Name = "AvalCoversOnlyDataSet",
                    Value = dt_aval_covers
                };
                coversReport.Model.ReportDataSources.Add(coversReportDs);
            }
        }

        /// <summary>
        /// Runs two revenue summary queries for the selected releases and campaign. Each query uses
        /// the division-specific variant when allow_send_mail is true. Both results are
        /// recalculated by campaign and then bound as two data sources of one layout.
        /// </summary>
        private void InitializeEnvSummarySizeRevenueRep()
        {
            bool fr = service.IsFRVer();
            string div = profileController.CurrentUserProfile.UserDetails.user_division;
            bool allow_send_mail = false;
            if (!fr)
            {
                allow_send_mail = false;
            }
            else
            {
                if (profileController.CurrentUserProfile.UserDetails.sendmsg != "Y")
                {
                    allow_send_mail = false;
                }
                else
                {
                    allow_send_mail = true;
                }
            }
            // releases is passed to the queries and to the recalculation, while the release codes
            // in contols only appear in the report's "mailings" parameter.
            string releases = m_flyers_required_picker_model.SelectedReleases;
            string contols = m_flyers_required_picker_model.SelectedReleasesCode;
            DataTable dt_env_revenue_sum = new DataTable();
            DataTable dt_env_revenue_sum1 = new DataTable();
            ReportDomainService gn = new ReportDomainService();
            string campStr = "";
            string campName = "";
            if (m_flyers_required_picker_model.IsAllCamps)
            {
                campStr = "";
                campName = "ALL";
            }
            else
            {
                campStr = m_flyers_required_picker_model.SelectedMultiCamp;
                campName = campStr;
            }

            ReportParameter paramCamps = new ReportParameter("Camp", campName);
            ReportParameter paramMailing = new ReportParameter("mailings", contols);
            SqlCommand comm = null, comm1 = null;
            // Each of the two commands is picked separately from the same flag, so both queries
            // always use the same variant.
            if (!allow_send_mail)
            {
                comm = gn.GetSQLCommandForEnvSizeSummaryRevenue(releases, campStr);
            }
            else
            {
                comm = gn.GetSQLCommandForEnvSizeSummaryRevenueFR(releases, campStr, div);
            }
            
            // Each command gets its own new SqlConnection, and Fill opens and closes it.
            comm.Connection = new SqlConnection(connectionString);
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = comm;
            da.Fill(dt_env_revenue_sum);
            if (!allow_send_mail)
            {
                comm1 = gn.GetSQLCommandForEnvSizeSummaryRevenue1(releases, campStr);
            }
            else
            {
                comm1 = gn.GetSQLCommandForEnvSizeSummaryRevenue1FR(releases, campStr, div);
            }
                
            comm1.Connection = new SqlConnection(connectionString);
            SqlDataAdapter da1 = new SqlDataAdapter();
            da1.SelectCommand = comm1;
            da1.Fill(dt_env_revenue_sum1);
            SQLUtils nn = new SQLUtils(connectionString);
            // The tables are passed by ref so the methods may replace them. Binding comes
            // afterwards, so the report gets the recalculated tables rather than the raw query
            // results.
            nn.RecalculateSizesByCamps(ref dt_env_revenue_sum, releases, campStr);
            nn.RecalculateSizesByCamps1(ref dt_env_revenue_sum1, releases, campStr);
            envSummarySizeRevenueReport.Model.ReportPath = m_st_path + "\\Reports\\EnvRevenueSizeSummaryReport_2.rdlc";
            envSummarySizeRevenueReport.Model.ReportParameters = new[]
            {
                paramCamps, paramMailing
            };
            ReportDataSource salesByRepDs = new ReportDataSource()
            {
                Name = "EnvRevenueSumDataSet",
                Value = dt_env_revenue_sum
            };
            ReportDataSource salesByRepDs1 = new ReportDataSource()
            {
                Name = "EnvRevenueSumDataSet1",
                Value = dt_env_revenue_sum1
            };
            // Both names must match datasets in the EnvRevenueSizeSummaryReport_2 layout; the
            // second table is bound under the name ending in 1.
            envSummarySizeRevenueReport.Model.ReportDataSources.Add(salesByRepDs);
            envSummarySizeRevenueReport.Model.ReportDataSources.Add(salesByRepDs1);
        }

        /// <summary>
        /// Builds the covers order report from m_covers_order_picker_mode: the selected mailing's
        /// Id goes to the query and its Code to the report, along with the campaign and the time of
        /// generation.
        /// </summary>
        private void InitializeEnvCoverOrders()
        {
            SQLUtils sqll = new SQLUtils(connectionString);
            string contol = m_covers_order_picker_mode.SelectedMailing.Id.ToString();
            string camp = "";
            // camp stays empty when all campaigns are chosen or no campaign is selected; the trim
            // check below shows either case as "ALL".
            if (!m_covers_order_picker_mode.IsAllCamps)
            {
                if (m_covers_order_picker_mode.SelectedCampaign != null)
                {
                    camp = m_covers_order_picker_mode.SelectedCampaign.Campaign;
                }
            }
            // The year string must be numeric, or Convert.ToInt32 throws a FormatException.
            int year = Convert.ToInt32(m_covers_order_picker_mode.SelectedYear.Year);
            DataTable dt = sqll.GetCoversOrderData(contol, camp, year, m_covers_order_picker_mode.ShowFlag);
            string campText = "";
            if (camp.Trim() == string.Empty)
            {
                campText = "ALL";
            }
            else
            {
                campText = camp;
            }
            string release = m_covers_order_picker_mode.SelectedMailing.Code;
            // The report date is taken when the report is built and uses the current culture's
            // default date and time format.
            string repDate = DateTime.Now.ToString();
            ReportParameter paramCamps = new ReportParameter("Camp", campText);
            ReportParameter paramMailing = new ReportParameter("Mailing", release);
            ReportParameter paramRepDate = new ReportParameter("RepDate", repDate);
            envCoverOrdersRep.Model.ReportParameters = new[]
            {
                paramCamps, paramMailing, paramRepDate
            };
            // Here the parameters are set before the report path, whereas the other methods set
            // the path first.
            envCoverOrdersRep.Model.ReportPath = m_st_path + "\\Reports\\InvReport3CoversOrd.rdlc";
            ReportDataSource salesByRepDs = new ReportDataSource()
            {
                Name = "CoversOrdDataSet",
                Value = dt
            };
            envCoverOrdersRep.Model.ReportDataSources.Add(salesByRepDs);
        }

    }
}
