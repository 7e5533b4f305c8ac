/*
 * Prepares report viewer models and supplies lookup lists for the report host controller. Three
 * private initializers read selections from the picker models, fetch a DataTable through SQLUtils
 * or a ReportDomainService command, choose an .rdlc file under m_st_path, and set the
 * ReportParameters and named ReportDataSources on an existing report view model. The public
 * members turn SQLUtils DataTable rows into RepsDTO, PublicationsDTO and SourceDTO lists, or hand
 * the call to a client list controller resolved from Unity. PrintInvoicesCompareReap builds a new
 * view model and shows it in a docked tab, replacing any open tab with the same title.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using AvalonDock;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Services;
using VELNOZO.CRM.Utils;
using Microsoft.Win32;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms;



#endregion

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        /// <summary>
        /// Fills the insertion and cover order report model from m_ins_cov_order_picker_model. It
        /// takes the campaign, zone, circulation, show-flag and year selections, runs the regular
        /// or FR query, and picks one of three layouts.
        /// </summary>
        private void InitializeInsCovOrderReport()
        {
            // fr becomes true only when the service reports the FR version and the current user's
            // sendmsg is exactly "Y". In every other case it stays false, and the non-FR query
            // runs with an empty FR label.
            bool fr = false;
            bool IsFRVer = service.IsFRVer();
            string user_div = profileController.CurrentUserProfile.UserDetails.user_division;
            if (!IsFRVer)
            {
                fr = false;
            }
            else
            {
                if ((profileController.CurrentUserProfile.UserDetails.sendmsg != "Y"))
                {
                    fr = false;
                }
                else
                {
                    fr = true;
                }
            }

            // An empty st_camp or z_s is the value sent to the query when everything is selected.
            // viewcamp is only the text shown in the report header.
            string st_camp = "";
            string viewcamp = "";
            string z_s = "";
            // Formatted with the current culture's default date and time pattern and passed to the
            // report as text.
            string reportdate = System.DateTime.Now.ToString();
            string m_sel_mailing = m_ins_cov_order_picker_model.SelectedMailing.Code;
            int circ_check = m_ins_cov_order_picker_model.CircSelected;

            if (m_ins_cov_order_picker_model.IsAllCamps)
            {
                st_camp = "";
                viewcamp = "ALL";
            }
            else
            {
                st_camp = m_ins_cov_order_picker_model.SelectedCampaign.Campaign;
                viewcamp = st_camp;
            }

            if (m_ins_cov_order_picker_model.IsAllZones)
            {
                z_s = "";
            }
            else
            {
                z_s = m_ins_cov_order_picker_model.Z_S;
            }


            // Because of this re-check, the zone string is cleared only when both IsAllZones and
            // IsAllPanels are set. For example, IsAllZones true with IsAllPanels false still sends
            // Z_S to the query.
            if ((z_s == "") && (!m_ins_cov_order_picker_model.IsAllPanels))
            {
                z_s = m_ins_cov_order_picker_model.Z_S;
            }

            string m_year = m_ins_cov_order_picker_model.SelectedYear.Year;

            string m_code = m_ins_cov_order_picker_model.SelectedMailing.Code;

            int mid = m_ins_cov_order_picker_model.SelectedMailing.Id;

            SQLUtils ut = new SQLUtils(connectionString);

            int _show_flag = m_ins_cov_order_picker_model.ShowFlag;

            bool WithMoney = m_ins_cov_order_picker_model.WithMoney;

            DataTable dt = null;

            // Only the FR variant receives the user's division. Both variants use the mailing Id
            // (mid), not its Code.
            if  (!fr)
            dt = ut.GetInsertionAndCoverOrderData1(mid, st_camp, z_s, circ_check, _show_flag, m_year); 
            else
            dt = ut.GetInsertionOrderData1FR(mid, st_camp, z_s, circ_check, _show_flag, m_year, user_div);

			// Layout choice: WithMoney gives InsAndCovReport. Otherwise circ_check 0 gives
			// InvReport3, and any other value gives InvReport3A.
			if (WithMoney)
            {
                InsertionAndCoverOrderReport.Model.ReportPath = m_st_path + "\\Reports\\InsAndCovReport.rdlc";
            }
            else
            {
				 
                if (circ_check == 0)
                {
                    InsertionAndCoverOrderReport.Model.ReportPath = m_st_path + "\\Reports\\InvReport3.rdlc";
                }
                else
                {
                    InsertionAndCoverOrderReport.Model.ReportPath = m_st_path + "\\Reports\\InvReport3A.rdlc";
                }
            }

            string fr_text = "";

            if (fr == true)
            {
                fr_text = "Local/In Bound";
            }
         

            // The ReportViewer reports an error if a parameter name does not match one declared in
            // the chosen .rdlc. All three layouts therefore have to declare Camp, Mailing, RepDate
            // and FR.
            ReportParameter reportPar1 = new ReportParameter("Camp", viewcamp);
            ReportParameter reportPar2 = new ReportParameter("Mailing", m_sel_mailing);
            ReportParameter reportPar3 = new ReportParameter("RepDate", reportdate);
            ReportParameter reportPar4 = new ReportParameter("FR", fr_text);

              // The Name must match the dataset name used inside the .rdlc, or the report's
              // regions get no rows.
              ReportDataSource dataSource3 = new ReportDataSource()
            {
                Name = "IndDataSet3",
                Value = dt
            };

              InsertionAndCoverOrderReport.Model.ReportParameters = new ReportParameter[]
              {
				 	 reportPar1, reportPar2, reportPar3, reportPar4
              };
             // Add appends to the model's existing collection of data sources; it does not replace
             // it.
             InsertionAndCoverOrderReport.Model.ReportDataSources.Add(dataSource3);
        }

        /// <summary>
        /// Fills the individual flyers required report from m_flyers_required_picker_model. The FR
        /// decision is the same as in InitializeInsCovOrderReport, and the release, rep list and
        /// campaign filter the query.
        /// </summary>
        private void InitializeIndividFlyersRep()
        {
            bool fr = false;
            bool IsFRVer = service.IsFRVer();
            string user_div = profileController.CurrentUserProfile.UserDetails.user_division;
       
            if (!IsFRVer)
            {
                fr = false;
            }
            else
            {
                if ((profileController.CurrentUserProfile.UserDetails.sendmsg != "Y"))
                {
                    fr = false;
                }
                else
                {
                    fr = true;
                }
            }

            // The release Id comes from the first checked entry in EnvReleaseList. Any further
            // checked entries are ignored.
            int release = m_flyers_required_picker_model.EnvReleaseList.Where(p => p.IsChecked).FirstOrDefault().Id;
            string _mailingCode = m_flyers_required_picker_model.SelectedMailingCode;
            string _attr5 = System.DateTime.Now.ToString();
            string IDs = ""; 
            

            // With all reps selected outside team mode, the multi-selection is discarded so IDs
            // stays empty. The empty string is what the query receives for "no rep filter".
            if (m_flyers_required_picker_model.IsAllReps && !m_flyers_required_picker_model.MIsTeam)
            {
                m_flyers_required_picker_model.MultiSelectedUsers = null;
            }

            // Builds a comma-separated id list without a trailing comma. For example, reps 4, 9
            // and 12 give "4,9,12", and a single rep 7 gives "7".
            if (m_flyers_required_picker_model.MultiSelectedUsers != null)
            {
                for (int i = 0; i < m_flyers_required_picker_model.MultiSelectedUsers.Count; i++)
                {
                    RepsDTO rep = m_flyers_required_picker_model.MultiSelectedUsers[i];
                    IDs += rep.ID.ToString();
                    if (i < (m_flyers_required_picker_model.MultiSelectedUsers.Count - 1))
                    {
                        IDs += ",";
                    }
                }
            }

            string st_camp = "";
            string viewcamp = "";

            if (m_flyers_required_picker_model.IsAllCamps)
            {
                st_camp = "";
                viewcamp = "ALL";
            }
            else
            {
                st_camp = m_flyers_required_picker_model.SelectedCampaign.Campaign;
                viewcamp = st_camp;
            }

            SQLUtils utils = new SQLUtils(connectionString);

            // Only the FR query takes user_div. Both queries receive the same release, IDs and
            // campaign.
            DataTable sq = null;

            if  (!fr)
                 sq = utils.GetDataForIndicFlyers(release, IDs, st_camp);
            else
                sq = utils.GetDataForIndicFlyersFR(release, IDs, st_camp, user_div);

        
            // This report has one layout, whatever the FR or rep selection.
            individualFlyersReqReport.Model.ReportPath = m_st_path + "\\Reports\\IndividualFlyersRequiredRep.rdlc";

            ReportDataSource dataSource1 = new ReportDataSource()
            {
                Name = "IndividFlyersRequiredDataSet",
                Value = sq
            };

            // The FR parameter is always passed; it is empty text when fr is false.
            string fr_text = "";

            if (fr == true)
            {
                fr_text = "Local/In Bound";
            }


            ReportParameter reportPar1 = new ReportParameter("SelectedMailing", _mailingCode);
            ReportParameter reportPar2 = new ReportParameter("TodayDate", _attr5);
            ReportParameter reportPar3 = new ReportParameter("Campaign", viewcamp);
            ReportParameter reportPar4 = new ReportParameter("FR", fr_text);
          
            individualFlyersReqReport.Model.ReportParameters = new ReportParameter[]
              {
				 	 reportPar1, reportPar2, reportPar3, reportPar4
              };

            individualFlyersReqReport.Model.ReportDataSources.Add(dataSource1);

        }

        /// <summary>
        /// Fills the station distribution report for the first checked release. The report covers
        /// either one selected rep or all reps, and the choice decides the rep id sent to the
        /// query, the layout and the parameter set.
        /// </summary>
        private void InitializeStationDistrReport()
        {
            EnvelopsMailing env = m_flyers_required_picker_model.EnvReleaseList.Where(p => p.IsChecked).FirstOrDefault();
            
            // The mailing code shown in the report comes from the checked release itself, not from
            // SelectedMailingCode.
            string _mailingCode;

            string _attr5 = System.DateTime.Now.ToString();
            int release = env.Id;
            user repUser = null;

            string rep = "";


            // isChecked here means "all reps". When it is set, repUser stays null and is never
            // read.
            bool isChecked = m_flyers_required_picker_model.IsAllReps;
            if (!isChecked)
            {
                repUser = m_flyers_required_picker_model.SelectedRep;
            }

            _mailingCode = env.Code;

            // -99 is the rep id sent to the query when all reps are selected. A single rep
            // replaces it with the user's real id.
            int repId = -99;

            if (!isChecked)
            {
                repId = repUser.id;
                rep = repUser.FullName;
            }

            DataTable dt = new DataTable();

         // The empty strings are passed to GetSQLCommandForDistribSummaryRep as they stand. The
         // command arrives without a connection, so one is attached from connectionString.
         SqlCommand cmd60 = new ReportDomainService().GetSQLCommandForDistribSummaryRep("", release, repId, "");

         cmd60.Connection = new System.Data.SqlClient.SqlConnection(this.connectionString);
         SqlDataAdapter aad40 = new SqlDataAdapter();
         aad40.SelectCommand = cmd60;
         // SqlDataAdapter.Fill opens the connection if it is closed and closes it again when done,
         // so no explicit Open is needed.
         aad40.Fill(dt);

            // The single-rep layout expects a REP parameter. The all-reps layout is given only
            // Mailing and RepDate, so the two parameter sets below must stay matched to their
            // files.
            if (!isChecked)
            {
                stationDistrReport.Model.ReportPath = m_st_path + "\\Reports\\DistrStationRep1.rdlc";
            }
            else
            {
                stationDistrReport.Model.ReportPath = m_st_path + "\\Reports\\DistrStationRep1AllReps.rdlc";
            }

            ReportParameter reportPar1 = new ReportParameter("RepDate", _attr5);
            // The data source name is the same in both branches; only the parameter array differs.
            if (!isChecked)
            {
                ReportParameter reportPar2 = new ReportParameter("Mailing", _mailingCode);
                ReportParameter reportPar3 = new ReportParameter("REP", rep);

   

                ReportDataSource dataSource1 = new ReportDataSource()
                {
                    Name = "JobOtstandingrepDataSet",
                    Value = dt
                };

                stationDistrReport.Model.ReportParameters = new ReportParameter[]
                    {
                        reportPar2, reportPar3, reportPar1
                    };

                stationDistrReport.Model.ReportDataSources.Add(dataSource1);
            }
            else
            {
                ReportParameter reportPar2 = new ReportParameter("Mailing", _mailingCode);

                ReportDataSource dataSource1 = new ReportDataSource()
                {
                    Name = "JobOtstandingrepDataSet",
                    Value = dt
                };

                stationDistrReport.Model.ReportParameters = new ReportParameter[]
                    {
                        reportPar2,reportPar1
                    };

                stationDistrReport.Model.ReportDataSources.Add(dataSource1);
            }

        }

        #region IReportHostController impl

      
        /// <summary>
        /// Creates a fresh SQLUtils on connectionString and returns its connection check result.
        /// </summary>
        public bool CheckConnection()
        {
            SQLUtils utils = new SQLUtils(connectionString);
            return utils.CheckConnection();
        }


        // Возвращает полный список людей
        public List<RepsDTO> GetAllSalesmans()
        {
            SQLUtils ut1 = new SQLUtils(connectionString);

            DataTable dta = ut1.GetActiveSalesmans();
            List<RepsDTO> lst = new List<RepsDTO>();

            for (int i = 0; i < dta.Rows.Count; i++)
            {
                RepsDTO dto = new RepsDTO();
                // The ID column is converted through its string form, so a null or non-numeric ID
                // makes Convert.ToInt32 throw.
                dto.ID = Convert.ToInt32(dta.Rows[i]["ID"].ToString());
                dto.FName = dta.Rows[i]["fname"].ToString();
                dto.user_div = dta.Rows[i]["user_division"].ToString();
                dto.LName = dta.Rows[i]["lname"].ToString();
                dto.SName = dta.Rows[i]["shortname"].ToString();
                dto.FullName = dta.Rows[i]["fname"].ToString() + " " + dta.Rows[i]["lname"].ToString();
                // A blank or whitespace-only supervisorID maps to SuperID 0. Any other value is
                // trimmed and parsed as an integer.
                string sp = dta.Rows[i]["supervisorID"].ToString();
                if (sp .Trim() == string.Empty)
                {
                    dto.SuperID = 0;
                }
                else
                {
                    dto.SuperID = Convert.ToInt32(sp.Trim());
                }
                dto.IsChecked = false;
                lst.Add(dto);

            }

            dta = ut1.GetInActiveSalesmans();
            if (dta.Rows.Count > 0)
            {
                // The separator has only ID, FullName and SuperID set. Consumers can tell it from
                // real reps by the -88 id.
                RepsDTO dto70 = new RepsDTO();

                dto70.ID = -88;
                dto70.FullName = "<Inactive Reps>";
                dto70.SuperID = 0;
                lst.Add(dto70);

                for (int i = 0; i < dta.Rows.Count; i++)
                {
                    // Unlike the active rows, inactive rows do not set user_div.
                    RepsDTO dto = new RepsDTO();
                    dto.ID = Convert.ToInt32(dta.Rows[i]["ID"].ToString());
                    dto.FName = dta.Rows[i]["fname"].ToString();
                    dto.LName = dta.Rows[i]["lname"].ToString();
                    dto.SName = dta.Rows[i]["shortname"].ToString();
                    dto.FullName = dta.Rows[i]["fname"].ToString() + " " +
                       dta.Rows[i]["lname"].ToString();
                    string sp = dta.Rows[i]["supervisorID"].ToString();
                    if (sp.Trim() == string.Empty)
                    {
                        dto.SuperID = 0;
                    }
                    else
                    {
                        dto.SuperID = Convert.ToInt32(sp.Trim());
                    }
                    dto.IsChecked = false;
                    lst.Add(dto);

                }
            }
            return lst;
        }

        /// <summary>
        /// Метод возвращает список активных торговых представителей
        /// </summary>
        /// <returns></returns>
        public List<RepsDTO> GetActiveSalesmans()
        {
            SQLUtils ut1 = new SQLUtils(connectionString);

            DataTable dta = ut1.GetActiveSalesmans();
            List<RepsDTO> lst = new List<RepsDTO>();

            for (int i = 0; i < dta.Rows.Count; i++)
            {
                RepsDTO dto = new RepsDTO();
                dto.ID = Convert.ToInt32(dta.Rows[i]["ID"].ToString());
                dto.FName = dta.Rows[i]["fname"].ToString();
                dto.LName = dta.Rows[i]["lname"].ToString();
                dto.SName = dta.Rows[i]["shortname"].ToString();
                dto.FullName = dta.Rows[i]["fname"].ToString() + " " + dta.Rows[i]["lname"].ToString();
                dto.user_div = dta.Rows[i]["user_division"].ToString();
                string sp = dta.Rows[i]["supervisorID"].ToString();
                if (sp.Trim() == string.Empty)
                {
                    dto.SuperID = 0;
                }
                else
                {
                    dto.SuperID = Convert.ToInt32(sp.Trim());
                }
                dto.IsChecked = false;
                lst.Add(dto);

            }
            return lst;
        }


        /// <summary>
        /// Resolves IClientListController from Unity on each call and returns its
        /// GetActiveSalesmans1 result unchanged.
        /// </summary>
        public List<RepsDTO> GetActiveSalesmans1()
        {
            VELNOZO.CRM.Presentation.ViewModel.Controllers.IClientListController ee = Unity.ResolveFor<VELNOZO.CRM.Presentation.ViewModel.Controllers.IClientListController>();

            return ee.GetActiveSalesmans1();
        }

        /// <summary>
        /// Passes team_id to the client list controller's GetWholeSalesmans1 and returns that list.
        /// </summary>
        public List<RepsDTO> GetInactiveSalesmans(int team_id)
        {
            VELNOZO.CRM.Presentation.ViewModel.Controllers.IClientListController ee = Unity.ResolveFor<VELNOZO.CRM.Presentation.ViewModel.Controllers.IClientListController>();

            return ee.GetWholeSalesmans1(team_id);
        }

        /// <summary>
        /// Sorts the people from GetPeopleGrList by FullName, ignoring case, before mapping them.
        /// The returned RepsDTO list keeps that order, and IsChecked and SuperID keep their default
        /// values.
        /// </summary>
        public List<RepsDTO> GetGrUsers()
        {
            List<user> all = GetPeopleGrList();
            all.Sort((p1, p2) => string.Compare(p1.FullName, p2.FullName, true));

            List<RepsDTO> lst = new List<RepsDTO>();

            foreach (user user1 in all)
            {
                RepsDTO dto = new RepsDTO();
                dto.ID = user1.id;
                dto.LName = user1.lname;
                dto.FName = user1.fname;
                dto.SName = user1.shortname;
                dto.FullName = user1.FullName;
                lst.Add(dto);
            }
            return lst;
        }

        /// <summary>
        /// Lists the publications returned for the division div. Every entry starts checked when
        /// all is true and unchecked otherwise.
        /// </summary>
        public List<PublicationsDTO> GetPublDtoFR(bool all, string div)
        {
            SQLUtils ut1 = new SQLUtils(connectionString);
            List<PublicationsDTO> uu_l = new List<PublicationsDTO>();
            DataTable dta = ut1.GetPublicationsFR(div);

            for (int i = 0; i < dta.Rows.Count; i++)
            {
                int uid = Convert.ToInt32(dta.Rows[i]["id"].ToString());
                string name = dta.Rows[i]["Name"].ToString();
                string sname = dta.Rows[i]["ShortName"].ToString();

                PublicationsDTO uu = new PublicationsDTO();
                uu.ID = uid;
                uu.FullName = name;
                uu.SName = sname;

                if (!all)
                {
                    uu.IsChecked = false;
                }
                else
                {
                    uu.IsChecked = true;
                }

                uu_l.Add(uu);
            }

            return uu_l;
        }

        /// <summary>
        /// Same mapping as GetPublDtoFR, but over the unfiltered publication list from
        /// GetPublications.
        /// </summary>
        public List<PublicationsDTO> GetPublDto(bool all)
        {
             SQLUtils ut1 = new SQLUtils(connectionString);
            List<PublicationsDTO> uu_l = new List<PublicationsDTO>();
             DataTable dta = ut1.GetPublications();

          for (int i = 0; i < dta.Rows.Count; i++)
                    {
                int uid = Convert.ToInt32(dta.Rows[i]["id"].ToString());
                        string name = dta.Rows[i]["Name"].ToString();
                        string sname = dta.Rows[i]["ShortName"].ToString();

                        PublicationsDTO uu = new PublicationsDTO();
                        uu.ID = uid;
                        uu.FullName = name;
                        uu.SName = sname;

                        if (!all)
                        {
                            uu.IsChecked = false;
                        }
                        else
                        {
                            uu.IsChecked = true;
                        }

                        uu_l.Add(uu);
                    }

            return uu_l;
        }

        /// <summary>
        /// Closes the window held in m_timeSumPicker.
        /// </summary>
        public void CloseTimeSumPicker()
        {
            m_timeSumPicker.Close();
        }

        #endregion

        #region ControllerBase impl

       
      
       
        /// <summary>
        /// Maps each source row's id and display columns into an unchecked SourceDTO, in the order
        /// SQLUtils returns them.
        /// </summary>
        public List<SourceDTO> GetListSources()
        {
            SQLUtils ut = new SQLUtils(connectionString);
            DataTable dta = ut.GetAllSources();
            List<SourceDTO> lst = new List<SourceDTO>();

            for (int i = 0; i < dta.Rows.Count; i++)
            {
                SourceDTO dto = new SourceDTO();

                dto.ID = Convert.ToInt32(dta.Rows[i]["id"].ToString());
                dto.Display = dta.Rows[i]["display"].ToString();
                dto.IsChecked = false;

                lst.Add(dto);
            }

            return lst;
        }


        #region PrintInvoicesCompareReport

        /// <summary>
        /// Builds the CRM-versus-QuickBooks invoice comparison report from the two lists. The four
        /// strings become report parameters, and the result opens in a new "Compare QB Report" tab.
        /// </summary>
        public void PrintInvoicesCompareReap(List<InvoicesCRMDTO> l_crm, List<InvoicesQBDTO> l_qb, string year, string selected_div,
        string qb_file, string date_par)
        {
            SQLUtils utils = new SQLUtils(connectionString);
            
            DataTable dt = utils.MakeCRMInvoicesData(l_crm);
            DataTable dt1 = utils.MakeQBInvoicesData(l_qb);

            // A null CRM table ends the call before any tab is created. The QB table is not
            // checked the same way.
            if (dt == null)
            {
                return;
            }
            
            string url = m_st_path + "\\Reports\\CompareQBReport.rdlc";

            ReportDataSource dataSource = new ReportDataSource()
            {
                Name = "CRMInvDataSet",
                Value = dt
            };

            ReportDataSource dataSource1 = null;
             
            dataSource1 = new ReportDataSource()
                   {
                       Name = "QBInvDataSet",
                       Value = dt1
                   };

            // A new ReportHostViewModel is created on each call and stored in compareQBReport, so
            // a later call replaces the previous model.
            compareQBReport = new ReportHostViewModel(this)
            {
                Model =
                 {
                    ReportPath = url
                 }
            };

            // CRMInvDataSet and QBInvDataSet must match the dataset names inside
            // CompareQBReport.rdlc.
            compareQBReport.Model.ReportDataSources.Add(dataSource);
            compareQBReport.Model.ReportDataSources.Add(dataSource1);

            ReportParameter reportPar1 = new ReportParameter("par_year", year);
            ReportParameter reportPar2 = new ReportParameter("par_div", selected_div);
            ReportParameter reportPar3 = new ReportParameter("par_qb", qb_file);
            ReportParameter reportPar4 = new ReportParameter("DataPar", date_par);

            compareQBReport.Model.ReportParameters = new ReportParameter[]
            {
                  reportPar1, reportPar2, reportPar3, reportPar4
            };
            
            // Removes any open tab with this title, so repeated calls leave only one comparison
            // tab.
            DocumentContent doc = DocumentsList.Where(
            p => p.Title == "Compare QB Report").FirstOrDefault();

            if (doc != null)
            {
                DocumentsList.Remove(doc);
            }

            DocumentContent document = new DocumentContent();
            
            // The WinForms report host receives the new view model through DataContext.
            WinFormReportHost content = new WinFormReportHost()
            {
                DataContext = compareQBReport
            };
            
            document.Content = content;
            document.Title = "Compare QB Report";
            // NewDocumentClosed is subscribed before the tab is added, so closing the tab always
            // reaches the controller.
            document.Closed += new EventHandler(NewDocumentClosed);
            DocumentsList.Add(document);

            // Makes the new tab the active content and the active document in the dock manager.
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;

            // DoEvents processes pending Windows messages before the static
            // ReportViewerControl.m_e is read. The load handler is then called only if that field
            // holds event arguments.
            System.Windows.Forms.Application.DoEvents();
            ReportEventArgs args = VELNOZO.CRM.Presentation.View.Controls.ReportViewerControl.m_e;

            if (args != null)
            {
                compareQBReport.LoadEventHandler(args);
            }
        }

        #endregion

        #endregion
    }
}
