/*
 * Builds the docket print report and supplies the lookup lists that the report picker dialogs bind
 * to. PrintDocket reads a docket's mailing areas and sizes through SQLUtils and turns the fields
 * of a PrintDockDTO into named report parameters. It wraps all of this in a ReportHostViewModel
 * held in the printDockReport field and shows it as a docked document tab, replacing any tab
 * already open for the same docket. Most of the other methods open a SQLUtils on connectionString,
 * run one query and map each row to a DTO with its selection flag cleared. The sales rep and lead
 * source lookups are instead passed to an IClientListController resolved from Unity, and the
 * preset methods use the current user's id from profileController.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using AvalonDock;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View.Controls;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Reporting.WinForms;
using DocumentContent = AvalonDock.DocumentContent;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Application = System.Windows.Forms.Application;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        #region Print Docket
        public void PrintDocket(PrintDockDTO data)
        {
            SQLUtils sql = new SQLUtils(connectionString);
            // These two tables become the report's two data sources below, and each
            // ReportDataSource Name must match the dataset name the report definition expects.
            DataTable dtMailings = sql.GetMailingsAreas(data.DocketNum);
            DataTable dtSizes = sql.GetDocketSizes(data.DocketNum);
            // An empty string means no solo request date. Otherwise the date is formatted as
            // year/month/day with slashes.
            string solo_date = "";
            if (!data.SoloReqDate.HasValue)
                solo_date = "";
            else
                solo_date = data.SoloReqDate.Value.ToString("yyyy/MM/dd");

            // Report parameters are strings, so the flag is passed as "Y" or "N".
            string idShowExt = "N";
            if (data.ShowExtInfo)
                idShowExt = "Y";
            else
                idShowExt = "N";

            // Only an mdiversion of 1 runs the check below, and any other value leaves IsSaleMDI
            // as "N".
            int idClient = profileController.CurrentUserProfile.UserDetails.mdiversion;
            string isSaleMDI = "N";
            // With mdiversion 1, the result is "Y" unless operid_str contains the character 9.
            // Contains is a substring test, so "3,9" gives "N", "19" also gives "N", and a null
            // operid_str gives "Y".
            if (idClient == 1)
            {
                isSaleMDI = "Y";
                string dep9 = 9.ToString();
                if (profileController.CurrentUserProfile.UserDetails.operid_str == null)
                {
                    isSaleMDI = "Y";
                }
                else if (profileController.CurrentUserProfile.UserDetails.operid_str.Contains(dep9))
                    isSaleMDI = "N";
                else
                    isSaleMDI = "Y";
            }

            string pathToReport = m_st_path +  @"\Reports\PrintDocket3.rdlc";
            var reportDataSource = new ReportDataSource() { Name = "PrintDocketDataSet", Value = dtMailings };
            var reportDataSource2 = new ReportDataSource() { Name = "DocketSizesSet", Value = dtSizes };
            // This replaces the printDockReport field, so the LoadEventHandler call at the end of
            // this method acts on this new report.
            printDockReport = new ReportHostViewModel(this) { Model = { ReportPath = pathToReport } };
            printDockReport.Model.ReportDataSources.Add(reportDataSource);
            printDockReport.Model.ReportDataSources.Add(reportDataSource2);
            char[] delimiters = new char[] { ',' };
            string mail1 = "";
            string mail2 = "";
            string mail3 = "";
            string mail4 = "";
            string mail5 = "";
            string mail6 = "";
            // The first five comma-separated pieces go to mail1 through mail5. Every piece from
            // the sixth onward is written to mail6, so the last one wins, and "A,B,C,D,E,F,G"
            // leaves mail6 as "G". Fewer pieces leave the remaining slots empty. A null Mailings
            // string throws here.
            string[] array = data.Mailings.Split(delimiters);
            for (int i = 0; i < array.Length; i++)
            {
                if (i == 0) mail1 = array[i];
                else if (i == 1) mail2 = array[i];
                else if (i == 2) mail3 = array[i];
                else if (i == 3) mail4 = array[i];
                else if (i == 4) mail5 = array[i];
                else mail6 = array[i];
            }

            // The parameter value carries the "Docket # " prefix, so 1234 becomes "Docket # 1234".
            ReportParameter p1 = new ReportParameter("DocketNum", "Docket # " + data.DocketNum.ToString());
            ReportParameter p2 = new ReportParameter("DocketName", data.DocketName);
            // The "0,0" format with invariant culture adds thousands separators, so 1234567
            // becomes "1,234,567". The total quantity has no special case for small values.
            ReportParameter p3 = new ReportParameter("TotQTY", data.TotDockQTY.ToString("0,0", CultureInfo.InvariantCulture));
            ReportParameter p4 = new ReportParameter("Mailings", data.Mailings);
            ReportParameter p5 = new ReportParameter("REP", data.REP);
            ReportParameter p6 = new ReportParameter("Date", DateTime.Now.ToString("yyyy/MM/dd"));
            ReportParameter p7 = new ReportParameter("CustomerInfo", data.CustName);
            ReportParameter p8 = new ReportParameter("categ", data.CustCateg);
            ReportParameter p9 = new ReportParameter("Stock", data.Size);
            ReportParameter p10 = new ReportParameter("Size", data.Stock);
            ReportParameter p11 = new ReportParameter("UDocketNum", data.UDockNum);
            string b_instr;
            // Blank or whitespace-only bindery instructions are shown as "None". Trim throws if
            // BinderyInstr is null.
            if (data.BinderyInstr.Trim() == string.Empty)
                b_instr = "None";
            else
                b_instr = data.BinderyInstr;
            ReportParameter p12 = new ReportParameter("BinderyInstr", b_instr);
            string banner;
            // The banner flag is shown as a check mark when set and as X otherwise.
            if (data.Banner)
                banner = "√";
            else
                banner = "X";

            string poqty = "0";
            string solo_qty = "0";
            string invent_qty = "0";
            // The "0,0" format pads single digits to two, so 5 would print as "05". Values under
            // 10, negative ones included, therefore use plain ToString, while 1500 prints as
            // "1,500".
            if (data.POQty < 10) poqty = data.POQty.ToString();
            else poqty = data.POQty.ToString("0,0", CultureInfo.InvariantCulture);
            if (data.SoloQTY < 10) solo_qty = data.SoloQTY.ToString();
            else solo_qty = data.SoloQTY.ToString("0,0", CultureInfo.InvariantCulture);
            if (data.Inventory < 10) invent_qty = data.Inventory.ToString();
            else invent_qty = data.Inventory.ToString("0,0", CultureInfo.InvariantCulture);
            ReportParameter p13 = new ReportParameter("PrintOnly", poqty);
            ReportParameter p14 = new ReportParameter("Solo", solo_qty);
            ReportParameter p15 = new ReportParameter("Inventory", invent_qty);
            ReportParameter p16 = new ReportParameter("Banner", banner);
            string z1="", z2 = "", z3 = "", z4 = "", z5 = "";
            // The five zone values are filled by SQLUtils. They are not tied to this docket
            // number, because none is passed.
            sql.GetZonesHiddenPars(out z1, out z2, out z3, out z4, out z5);
            ReportParameter p17 = new ReportParameter("Z1", z1);
            ReportParameter p18 = new ReportParameter("Z2", z2);
            ReportParameter p19 = new ReportParameter("Z3", z3);
            ReportParameter p20 = new ReportParameter("Z4", z4);
            ReportParameter p21 = new ReportParameter("Z5", z5);

            // General and art instructions share one parameter and are separated by a blank line.
            ReportParameter p22 = new ReportParameter("Instr", data.Instr + "\n\n" + data.ArtInstr);
            ReportParameter p23 = new ReportParameter("Email", data.CustEMail);

            ReportParameter p24 = new ReportParameter("IsSaleMDI", isSaleMDI);
            ReportParameter p25 = new ReportParameter("mail1", mail1);
            ReportParameter p26 = new ReportParameter("mail2", mail2);
            ReportParameter p27 = new ReportParameter("mail3", mail3);
            ReportParameter p28 = new ReportParameter("mail4", mail4);
            ReportParameter p29 = new ReportParameter("mail5", mail5);
            ReportParameter p30 = new ReportParameter("mail6", mail6);
            ReportParameter p31 = new ReportParameter("QTYZ", data.QTYZones.ToString());
            ReportParameter p32 = new ReportParameter("ShowExt", idShowExt);
            ReportParameter p33 = new ReportParameter("SoloReqDate", solo_date);

            // All 33 parameters are included. They are matched to the report by name, so their
            // order in this array does not need to follow their numbering.
            printDockReport.Model.ReportParameters = new ReportParameter[]
            {
                p1, p2, p3, p4, p5, p6,
                p7, p9, p10,
                p12,p13,p14,p15,p16,
                p17,p18,p19,p20,p21,
                p22,p23,p11,p24,p25,
                p26,p27,p28,p29,p30,p31,p32,p33,p8
            };

            // Removing an open tab with the same title makes a reprint of the same docket replace
            // its tab instead of adding a second one. The title text must stay identical to the
            // one set below.
            var doc = DocumentsList.Where(x => x.Title == "Print Docket# " + data.DocketNum.ToString()).FirstOrDefault();
            if (doc != null)
                DocumentsList.Remove(doc);

            // The WinForms report host gets the view model as its DataContext and becomes the
            // tab's content.
            var newDocument = new DocumentContent();
            var wi = new WinFormReportHost {DataContext = printDockReport};
            newDocument.Content = wi;
            newDocument.Title = "Print Docket# " + data.DocketNum.ToString(); 
            newDocument.Closed += NewDocumentClosed;
            // The tab is added to DocumentsList and then made the dock manager's active content
            // and active document, so it comes to the front.
            DocumentsList.Add(newDocument);
            DockManager.ActiveContent = newDocument;
            DockManager.ActiveDocument = newDocument; 
            DockManager.ActiveContent = newDocument;
            // DoEvents pumps the pending window messages so the new tab and its hosted control are
            // processed before ReportViewerControl.m_e is checked. When m_e is set, it is handed
            // to the new view model's LoadEventHandler, and otherwise the method ends here.
            Application.DoEvents();
            if (ReportViewerControl.m_e != null)
                printDockReport.LoadEventHandler(ReportViewerControl.m_e); 
        }
        #endregion

       
        /// <summary>
        /// This works like GetCampListByYear, but it adds a "Print &amp; Solo" entry. For rows [A,
        /// B, C], Insert at Count - 1 gives [A, B, Print &amp; Solo, C], placing the entry before
        /// the last campaign. An empty table returns an empty list with no extra entry, and the
        /// entry's Division is never set.
        /// </summary>
        public List<CampaignsDTO> GetCampListByYear1(int year, bool active_only)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetCampaignsByYear(year, active_only);
            List<CampaignsDTO> retList = new List<CampaignsDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campaign= tbl.Rows[i]["campaign"].ToString();
                string division = tbl.Rows[i]["division"].ToString();
                CampaignsDTO ld = new CampaignsDTO();
                ld.ID = i + 1;
                ld.Campaign = campaign;
                ld.Division = division;
                ld.IsChecked = false;
                retList.Add(ld);
            }

            // Add "Print & Solo"
            CampaignsDTO ld1 = new CampaignsDTO();
            // The ID -99 keeps this entry apart from the row-based IDs, which start at 1.
            ld1.ID = -99;
            ld1.Campaign = "Print & Solo";
            if (retList.Count > 0)
            {
                retList.Insert(retList.Count - 1, ld1);
            }
            return retList;
        }

        /// <summary>
        /// The IDs are row positions starting at 1, not database keys, so they change if the query
        /// returns rows in a different order.
        /// </summary>
        public List<CampaignsDTO> GetCampListByYear(int year, bool active_only)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetCampaignsByYear(year, active_only);
            List<CampaignsDTO> retList = new List<CampaignsDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campaign = tbl.Rows[i]["campaign"].ToString();
                string division = tbl.Rows[i]["division"].ToString();
                CampaignsDTO ld = new CampaignsDTO();
                ld.ID = i + 1;
                ld.Campaign = campaign;
                ld.Division = division;
                ld.IsChecked = false;
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// The campaigns string is passed to SQLUtils unchanged, so its format is whatever that
        /// query expects. Each panel is returned unselected.
        /// </summary>
        public List<Panels> GetPanelListByCamps(string campaigns)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetPanelListByCamps(campaigns);
            List<Panels> retList = new List<Panels>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campPanel = tbl.Rows[i]["CampPanel"].ToString();
                string panel = tbl.Rows[i]["Panel"].ToString();
                Panels ld = new Panels();
                ld.CampPanel = campPanel;
                ld.Panel = panel;
                ld.IsSelected = false;
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// This is the same mapping as GetPanelListByCamps, with the query also filtered by mailing
        /// year.
        /// </summary>
        public List<Panels> GetPanelListByCampsAndYear(string campaigns, int mailingYear)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetPanelListByCampsAndYear(campaigns, mailingYear);
            List<Panels> retList = new List<Panels>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campPanel = tbl.Rows[i]["CampPanel"].ToString();
                string panel = tbl.Rows[i]["Panel"].ToString();
                Panels ld = new Panels();
                ld.CampPanel = campPanel;
                ld.Panel = panel;
                ld.IsSelected = false;
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// The panels string goes to SQLUtils as given. Each row becomes an unselected Zones item
        /// holding its PanelZone and Zone text.
        /// </summary>
        public List<Zones> GetZoneListByPanels(string panels)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetZoneListByPanels(panels);
            List<Zones> retList = new List<Zones>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string panelZone = tbl.Rows[i]["PanelZone"].ToString();
                string zone = tbl.Rows[i]["Zone"].ToString();
                Zones ld = new Zones();
                ld.PanelZone = panelZone;
                ld.Zone = zone;
                ld.IsSelected = false;
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// This is the same mapping as GetZoneListByPanels, with the query also limited to the
        /// mailing year.
        /// </summary>
        public List<Zones> GetZoneListByPanelsAndYear(string panels, int mailingYear)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetZoneListByPanelsAndYear(panels, mailingYear);
            List<Zones> retList = new List<Zones>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string panelZone = tbl.Rows[i]["PanelZone"].ToString();
                string zone = tbl.Rows[i]["Zone"].ToString();
                Zones ld = new Zones();
                ld.PanelZone = panelZone;
                ld.Zone = zone;
                ld.IsSelected = false;
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// Here the row-to-DTO mapping is done entirely inside SQLUtils.
        /// </summary>
        public List<CampaignsDTO> GetCampaignsPanelsByYear1(int year, bool active_only)
        {
            return new SQLUtils(connectionString).GetCampaignsPanelsByYear1(year, active_only);
        }

        /// <summary>
        /// The one intVal is reused for both columns, and TryParse sets it to 0 on failure. A
        /// non-numeric or null id or circulation therefore becomes 0, because DBNull converts to an
        /// empty string.
        /// </summary>
        public List<EnvelopsArea> GetEnvelopZonesByYearCampaign(int year, string campaign, bool active_only)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetEnvelopeZonesByYearCampaign(year, campaign, active_only);
            List<EnvelopsArea> retList = new List<EnvelopsArea>();
            int intVal = 0;
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                var ld = new EnvelopsArea();
                Int32.TryParse(tbl.Rows[i]["id"].ToString(), out intVal);
                ld.Id = intVal;
                ld.Zone = tbl.Rows[i]["zone"].ToString();
                Int32.TryParse(tbl.Rows[i]["circulation"].ToString(), out intVal);
                ld.Circulation = intVal;

                retList.Add(ld);
            }
            return retList;
        }
        /// <summary>
        /// Each zone's active column is trimmed and upper-cased before the test, so "y " counts as
        /// "Active". Any other value, including an empty one, gives "Non Active".
        /// </summary>
        public List<ZonesDTO> GetListZonesByYearCampaign(int year, string campaign, bool active_only, string panel)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetListZonesByYearCampaign(year, campaign, active_only, panel);
            List<ZonesDTO> retList = new List<ZonesDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                var ld = new ZonesDTO();
                ld.Code = tbl.Rows[i]["code"].ToString();
                ld.Name = tbl.Rows[i]["name"].ToString();
                ld.Divs = tbl.Rows[i]["division"].ToString();
                ld.IsChecked = false;
                if (tbl.Rows[i]["active"].ToString().Trim().ToUpper() != "Y")
                {
                    ld.Active = "Non Active";
                }
                else
                    ld.Active = "Active";
                retList.Add(ld);
            }
            return retList;
        }

        /// <summary>
        /// Convert.ToInt32 throws if a categid is not numeric. After mapping, the list is sorted by
        /// category name.
        /// </summary>
        public List<CategsDTO> GetCategsList()
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetCategoriesTableFromAdminData();
            List<CategsDTO> retList = new List<CategsDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                var ld = new CategsDTO();
                ld.ID = Convert.ToInt32(tbl.Rows[i]["categid"].ToString());
                ld.Name = tbl.Rows[i]["category"].ToString();
                ld.IsChecket = false;
                retList.Add(ld);
            }
            retList = retList.OrderBy(p => p.Name).ToList();
            return retList;
        }

        public string SelectedMailingsStr { get; set; }
        public string SelectedAreasStr { get; set; }
        public string SelectedCategoriesStr { get; set; }

        /// <summary>
        /// The null check makes this a no-op if the picker was never created.
        /// </summary>
        public void CloseSalesByRepSumPicker()
        {
            if (m_sales_by_rep_sum_picker != null)
                m_sales_by_rep_sum_picker.Close();
        }

        /// <summary>
        /// This does the same for the second sales-by-rep summary picker field.
        /// </summary>
        public void CloseSalesByRepSumPicker1()
        {
            if (m_sales_by_rep_sum_picker1 != null)
                m_sales_by_rep_sum_picker1.Close();
        }

        /// <summary>
        /// The IDs are row positions starting at 1, and each campaign's division is copied from its
        /// row.
        /// </summary>
        public List<CampaignsDTO> GetAllCampaigns(bool active_only)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetAllCampaigns(active_only);
            List<CampaignsDTO> retList = new List<CampaignsDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campaign = tbl.Rows[i]["campaign"].ToString();
                var tmp = new CampaignsDTO();
                tmp.ID = i + 1;
                tmp.Campaign = campaign;
                tmp.Division = tbl.Rows[i]["division"].ToString();
                tmp.IsChecked = false;
                retList.Add(tmp);
            }
            return retList;
        }

        /// <summary>
        /// Unlike GetAllCampaigns, this takes a year filter and leaves Division unset on every
        /// item.
        /// </summary>
        public List<CampaignsDTO> GetAllCampaigns2(bool active_only, int year)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetAllCampaigns2(active_only, year);
            List<CampaignsDTO> retList = new List<CampaignsDTO>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                string campaign = tbl.Rows[i]["campaign"].ToString();
                var tmp = new CampaignsDTO();
                tmp.ID = i + 1;
                tmp.Campaign = campaign;
                tmp.IsChecked = false;
                retList.Add(tmp);
            }
            return retList;
        }

        /// <summary>
        /// is_fr chooses the FR query, which is the only one that takes div. Convert.ToInt32 throws
        /// on a MailingID that is not numeric, and the MC column becomes the display name.
        /// </summary>
        public List<MailingDto> GetMailingsByListPublsAndYear(string publs, int year, bool is_fr, string div)
        {
            var utils = new SQLUtils(connectionString);
            DataTable tbl = null; ;
            if (!is_fr)
                tbl = utils.GetMailingsByListPublsAndYear(publs, year);
            else
                tbl = utils.GetMailingsByListPublsAndYearFR(publs, year,div);
            List<MailingDto> retList = new List<MailingDto>();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                var tmp = new MailingDto();
                tmp.MailingGroupId = Convert.ToInt32(tbl.Rows[i]["MailingID"].ToString());
                tmp.DisplayName = tbl.Rows[i]["MC"].ToString();
                retList.Add(tmp);
            }
            return retList;
        }

        /// <summary>
        /// The preset is saved under the current profile's user id, with is_white passed through to
        /// SQLUtils.
        /// </summary>
        public void SavePresetExcliseve(List<CategsDTO> l, bool is_white)
        {
            var utils = new SQLUtils(connectionString);
            int user_id = profileController.CurrentUserProfile.UserDetails.id;
            utils.SavePresetExcliseve(l, user_id,is_white);
        }

        /// <summary>
        /// This is the same as SavePresetExcliseve, but for a list of pages instead of categories.
        /// </summary>
        public void SavePresetExcliseve1(List<PagesRequestDTO> l, bool is_white)
        {
            var utils = new SQLUtils(connectionString);
            int user_id = profileController.CurrentUserProfile.UserDetails.id;
            utils.SavePresetExcliseve1(l, user_id, is_white);
        }

        /// <summary>
        /// The rows are loaded for the current profile's user id. A null table gives an empty list,
        /// and a non-numeric pageid throws.
        /// </summary>
        public List<PagesRequestDTO> LoadPresetExclusive1(int user_id)
        {
            int id = profileController.CurrentUserProfile.UserDetails.id;
            DataTable tbl = new SQLUtils(connectionString).LoadPresetExclusive1(id);
            List<PagesRequestDTO> retList = new List<PagesRequestDTO>();
            if (tbl == null) return retList;
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                int pk_pageid = Convert.ToInt32(tbl.Rows[i]["pageid"].ToString());
                string pagename = tbl.Rows[i]["page"].ToString();
                var tmp = new PagesRequestDTO();
                tmp.ID = pk_pageid;
                tmp.Name = pagename;
                retList.Add(tmp);
            }
            return retList;
        }

        /// <summary>
        /// The categories preset is loaded the same way, keyed by the current profile's user id. A
        /// null table returns an empty list.
        /// </summary>
        public List<CategsDTO> LoadPresetExclusive(int user_id)
        {
            int id = profileController.CurrentUserProfile.UserDetails.id;
            DataTable tbl = new SQLUtils(connectionString).LoadPresetExclusive(id);
            List<CategsDTO> retList = new List<CategsDTO>();
            if (tbl == null) return retList;
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                int pk_category = Convert.ToInt32(tbl.Rows[i]["categid"].ToString());
                string categ_name = tbl.Rows[i]["category"].ToString();
                var tmp = new CategsDTO();
                tmp.ID = pk_category;
                tmp.Name = categ_name;
                retList.Add(tmp);
            }
            return retList;
        }
        /// <summary>
        /// Each call resolves IClientListController from Unity and returns its REP team list for
        /// the division.
        /// </summary>
        public List<RepsDTO> GetREPTeam(string div)
        {
            return Unity.ResolveFor<IClientListController>().GetREPTeam(div);
        }
        public List<RepsDTO> GetREPTeam()
        {
            return Unity.ResolveFor<IClientListController>().GetREPTeam();
        }
        /// <summary>
        /// The REP lookups by team id are passed to the same resolved controller.
        /// </summary>
        public List<RepsDTO> GetREPSByTeam(int team_id)
        {
            return Unity.ResolveFor<IClientListController>().GetREPSByTeam(team_id);
        }
        public List<RepsDTO> GetREPSByTeam1(int team_id)
        {
            return Unity.ResolveFor<IClientListController>().GetREPSByTeam1(team_id);
        }

        /// <summary>
        /// Pages come from the admin data table in query order with no sorting, unlike
        /// GetCategsList.
        /// </summary>
        public List<PagesRequestDTO> GetPagesList()
        {
            var retList = new List<PagesRequestDTO>();
            var utils = new SQLUtils(connectionString);
            DataTable tbl = utils.GetPagesFromAdminData();
            for (int i = 0; i < tbl.Rows.Count; i++)
            {
                var ld = new PagesRequestDTO();
                ld.ID = Convert.ToInt32(tbl.Rows[i]["pageid"].ToString());
                ld.Name = tbl.Rows[i]["page"].ToString();
                retList.Add(ld);
            }
            return retList;
        }
        /// <summary>
        /// The lead source lists come from the resolved IClientListController, with details looked
        /// up by source id.
        /// </summary>
        public List<LeadSourcesDTO> GetSourcesList()
        {
            return Unity.ResolveFor<IClientListController>().GetLeadSourcesList();
        }
        public List<LeadSourcesDetailsDTO> GetLeadSourcesDetails(int id)
        {
            return Unity.ResolveFor<IClientListController>().GetLeadSourcesDetailsBySource(id);
        }

    }
}
