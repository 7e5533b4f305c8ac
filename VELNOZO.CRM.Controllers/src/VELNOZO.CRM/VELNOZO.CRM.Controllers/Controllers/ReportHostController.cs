/*
 * Builds RDLC reports from database query results and shows each one as a tab in the AvalonDock
 * document area. Each report method runs a SQLUtils query on connectionString, wraps the DataTable
 * in a named ReportDataSource, and stores a ReportHostViewModel pointing at an .rdlc file under
 * m_st_path. Most methods also set report parameters, remove any open document with the same
 * title, and add a new DocumentContent hosting a WinFormReportHost bound to that view model. They
 * then activate the tab, pump Windows Forms messages, and hand the static ReportViewerControl.m_e
 * to LoadEventHandler when it is set. A few helpers map query rows into DTO lists for pickers and
 * preset lists.
 */
using AvalonDock;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        #region COMPARISON REPORTS
        /// <summary>
        /// Reads the comparison-by-publication picker (m_comp_publ_pickmodel) and adds a data
        /// source to the existing comparisonRepByPubl view model rather than creating one. That
        /// field and its Model must already be set before this runs.
        /// </summary>
        void InitializeComparisonRepByPubl()
        {
            int mailingyear = m_comp_publ_pickmodel.SelectedYear.Year;
            string months = "";
            string publs = "";
            string selmailingyears = "";

            // Two year lists are kept: listofmailingyears holds only the checked comparison years,
            // and listofmailingyears2 holds the selected base year first and then the checked
            // years. Example: base 2023 with 2021 and 2022 checked gives [2021, 2022] and [2023,
            // 2021, 2022].
            List<MailingYearsDTO> listMailingyearsTmp = m_comp_publ_pickmodel.MailingYearsCompare.Where(p => p.IsChecked).ToList();
            List<int> listofmailingyears = new List<int>();
            List<int> listofmailingyears2 = new List<int>();
            listofmailingyears2.Add(mailingyear);
            foreach(MailingYearsDTO l in listMailingyearsTmp)
            {
                listofmailingyears.Add(l.Year);
                listofmailingyears2.Add(l.Year);
            }
            selmailingyears = GetSelectedUsersString(listofmailingyears);
            // The base year is always prefixed, even when no comparison year is checked; then the
            // string is "2023," followed by whatever GetSelectedUsersString returns for an empty
            // list.
            selmailingyears = mailingyear.ToString() + "," + selmailingyears;

            // Only checked publications count; their IDs are joined by the same helper used for
            // years and months.
            List<PublicationsDTO> listPublTmp = m_comp_publ_pickmodel.PublList.Where(p => p.IsChecked).ToList();
            List<int> listofpubl = new List<int>();
            foreach (PublicationsDTO r in listPublTmp)
            {
                listofpubl.Add(r.ID);
            }
            publs = GetSelectedUsersString(listofpubl);
            // Months are taken by their NMonth number, not by name.
            List<MonthDTO> listMonthTmp = m_comp_publ_pickmodel.MonthsList.Where(p => p.IsChecked).ToList();
            List<int> listofmonth = new List<int>();
            foreach (MonthDTO m in listMonthTmp)
            {
                listofmonth.Add(m.NMonth);
            }
            months = GetSelectedUsersString(listofmonth);

            // Both year lists are passed to the query, along with the joined strings, so it gets
            // the base year separately and together with the comparison years.
            DataTable dt = new SQLUtils(connectionString).MakeComparisonTablePubl(mailingyear, selmailingyears, months, publs, listofmailingyears, listofmailingyears2);

            comparisonRepByPubl.Model.ReportPath = m_st_path + @"\Reports\ComparisonReportByRep.rdlc";
            // The data source name has to match a dataset name defined in the .rdlc file, or the
            // report viewer cannot bind the table.
            ReportDataSource ds = new ReportDataSource();
            ds.Name = "DataSetComparisonRepByReps";
            ds.Value = dt;
            comparisonRepByPubl.Model.ReportDataSources.Add(ds);   
        }

        /// <summary>
        /// Same steps as the publication comparison, but reads m_comp_pickermodel, filters by
        /// checked reps, calls MakeComparisonTable and fills comparisonRepByReps, which must
        /// already exist.
        /// </summary>
        void InitializeComparisonRepByReps()
        {
            int mailingyear = m_comp_pickermodel.SelectedYear.Year;
            string months = "";
            string reps = "";
            string selmailingyears = "";

            List<MailingYearsDTO> listMailingyearsTmp = m_comp_pickermodel.MailingYearsCompare.Where(p => p.IsChecked).ToList();
            List<int> listofmailingyears = new List<int>();
            List<int> listofmailingyears2 = new List<int>();
            listofmailingyears2.Add(mailingyear);
            foreach (MailingYearsDTO l in listMailingyearsTmp)
            {
                listofmailingyears.Add(l.Year);
                listofmailingyears2.Add(l.Year);
            }
            selmailingyears = GetSelectedUsersString(listofmailingyears);
            selmailingyears = mailingyear.ToString() + "," + selmailingyears;

            List<RepsDTO> listRepsTmp = m_comp_pickermodel.RepsList.Where(p => p.IsChecked).ToList();
            List<int> listofreps = new List<int>();
            foreach (RepsDTO r in listRepsTmp)
            {
                listofreps.Add(r.ID);
            }
            reps = GetSelectedUsersString(listofreps);
            List<MonthDTO> listMonthTmp = m_comp_pickermodel.MonthsList.Where(p => p.IsChecked).ToList();
            List<int> listofmonth = new List<int>();
            foreach (MonthDTO m in listMonthTmp)
            {
                listofmonth.Add(m.NMonth);
            }
            months = GetSelectedUsersString(listofmonth);

            DataTable dt = new SQLUtils(connectionString).MakeComparisonTable(mailingyear, selmailingyears, months, reps, listofmailingyears, listofmailingyears2);

            comparisonRepByReps.Model.ReportPath = m_st_path + @"\Reports\ComparisonReportByRep.rdlc";
            ReportDataSource ds = new ReportDataSource();
            ds.Name = "DataSetComparisonRepByReps";
            ds.Value = dt;
            comparisonRepByReps.Model.ReportDataSources.Add(ds);
        }
        #endregion

        /// <summary>
        /// Closes the rep comparison picker window held in m_cp.
        /// </summary>
        public void CloseComparisonPicker()
        {
            m_cp.Close();
        }

        /// <summary>
        /// Closes the publication comparison picker window held in m_cp_publ.
        /// </summary>
        public void CloseComparisonPublPicker()
        {
            m_cp_publ.Close();
        }

        /// <summary>
        /// Maps each row of the preset company query to a DTO, reading the columns ID, companyname
        /// and address. Every item starts unchecked.
        /// </summary>
        public List<CompaniesForPresetDTO> GetCompamies(string filter)
        {
            List<CompaniesForPresetDTO> mplines = new List<CompaniesForPresetDTO>();
            DataTable dt = new SQLUtils(connectionString).GetCompaniesForPreset(filter);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CompaniesForPresetDTO mp = new CompaniesForPresetDTO();
                // The cell goes through ToString before Convert.ToInt32, so a null cell becomes an
                // empty string and the conversion throws a FormatException.
                mp.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                mp.Name = dt.Rows[i]["companyname"].ToString();
                mp.Addr = dt.Rows[i]["address"].ToString();
                mp.IsChecked = false;
                mplines.Add(mp);
            }
            return mplines;
        }

        /// <summary>
        /// Maps the user's preset lists to DTOs from the ListID, Name and UserID columns.
        /// </summary>
        public List<PresetListsDTO> GetPresetList(int user_id)
        {
            List<PresetListsDTO> mplines = new List<PresetListsDTO>();
            DataTable dt = new SQLUtils(connectionString).GetPresetList(user_id);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                PresetListsDTO mp = new PresetListsDTO();
                mp.ListID = Convert.ToInt32(dt.Rows[i]["ListID"].ToString());
                mp.ListName = dt.Rows[i]["Name"].ToString();
                mp.UserID = Convert.ToInt32(dt.Rows[i]["UserID"].ToString());
                mplines.Add(mp);
            }
            // Sorting is done in memory after mapping, by UserID and then by ListName, so the
            // result order does not depend on the order the query returns.
            mplines = mplines.OrderBy(x => x.UserID).ThenBy(x1=> x1.ListName).ToList();
            return mplines;

        }

        /// <summary>
        /// Same mapping as GetCompamies, but this query returns the companies stored in a preset
        /// list, with the columns CompanyID, CompanyName and CompanyAddr.
        /// </summary>
        public List<CompaniesForPresetDTO> GetCompamiesForReport(string filter, int list_id, int user_id)
        {
            List<CompaniesForPresetDTO> mplines = new List<CompaniesForPresetDTO>();
            DataTable dt = new SQLUtils(connectionString).GetPresetedCompaniesForReport(filter, list_id, user_id);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CompaniesForPresetDTO mp = new CompaniesForPresetDTO();
                mp.ID = Convert.ToInt32(dt.Rows[i]["CompanyID"].ToString());
                mp.Name = dt.Rows[i]["CompanyName"].ToString();
                mp.Addr = dt.Rows[i]["CompanyAddr"].ToString();
                mp.IsChecked = false;
                mplines.Add(mp);
            }
            return mplines;
        }

        /// <summary>
        /// Chooses the layout and dataset from report_type: values 1 to 4 use the mailing-year
        /// layouts, and any other value, including 0 or negatives, uses the rate layouts. details
        /// picks the detailed or subtotal layout. Example: report_type 3 with details false gives
        /// Reports\AdmReportSubTotal.rdlc.
        /// </summary>
        public void MakeAdmRepo( string datatable, string filter, string title, bool b, bool details, int report_type)
        {
            DataTable dt = new SQLUtils(connectionString).GetAdminDataForExport(datatable, filter, report_type);
            string reportname = "";
            if (report_type == 1 || report_type == 2 || report_type == 3 || report_type == 4)
            {
                if (details)
                {
                    reportname = @"Reports\AdmReport.rdlc";
                }
                else
                {
                    reportname = @"Reports\AdmReportSubTotal.rdlc";
                }
            }
            else
            {
                if (details)
                {
                    reportname = @"Reports\AdmReportRate.rdlc";
                }
                else
                {
                    reportname = @"Reports\AdmReportRateSubTotal.rdlc";
                }
            }
            
            // m_st_path is joined with a backslash, so it must not end in one; the relative names
            // above already start with Reports\.
            reportname = m_st_path + @"\" + reportname;
            // The dataset name must match the layout chosen above: AdmReportMailingYear for types
            // 1 to 4, AdmRepRateDataSet otherwise.
            if (report_type == 1 || report_type==2 || report_type == 3 || report_type == 4)
            {
                ReportDataSource ds = new ReportDataSource();
                ds.Name = "AdmReportMailingYear";
                ds.Value = dt;
                // A new view model replaces admReport on every call, so only the latest admin
                // report is held in that field.
                admReport = new ReportHostViewModel(this)
                {
                    Model = { ReportPath = reportname }
                };
                admReport.Model.ReportDataSources.Add(ds);
            } else {
                ReportDataSource ds = new ReportDataSource();
                ds.Name = "AdmRepRateDataSet";
                ds.Value = dt;
                admReport = new ReportHostViewModel(this)
                {
                    Model = { ReportPath = reportname }
                };
                admReport.Model.ReportDataSources.Add(ds);
            }

            // Only the first document with this title is removed, so opening a report with an
            // existing title replaces that tab instead of adding another.
            DocumentContent foundDocument = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
            if (foundDocument != null) DocumentsList.Remove(foundDocument);

            DocumentContent document = new DocumentContent();
            WinFormReportHost eventHost = new WinFormReportHost() { DataContext = admReport };
            document.Content = eventHost;
            document.Title = title;
            // NewDocumentClosed is attached to every document this class creates.
            document.Closed += NewDocumentClosed;
            DocumentsList.Add(document);
            DockManager.ActiveContent = document;

            // When b is false the tab is added and made ActiveContent only, with no ActiveDocument
            // change, no message pumping and no LoadEventHandler call.
            if (b)
            {
                DockManager.ActiveDocument = document;
                DockManager.ActiveContent = document;
                // DoEvents processes pending Windows Forms messages before the static m_e is read.
                // LoadEventHandler runs only if that field is non-null at this point.
                System.Windows.Forms.Application.DoEvents();
                ReportEventArgs reportEvent = VELNOZO.CRM.Presentation.View.Controls.ReportViewerControl.m_e;
                if (reportEvent != null)
                {
                    admReport.LoadEventHandler(reportEvent);
                }
            }

        }

        /// <summary>
        /// Prints a print order from the print-order query, passing the order's fields as report
        /// parameters. The tab title is the order's RunNumber.
        /// </summary>
        public void PrintPrintOrder(EnvPrintOrderViewData order)
        {
            DataTable dt = new SQLUtils(connectionString).GetPrintOrderPrint();
            string reportname = m_st_path + @"\Reports\PrintOrder.rdlc";

            // Tries to copy the template to the temp folder as
            // PrintOrder_<MM-dd-yyyy>_<RunNumber>.rdlc, overwriting any existing copy, and uses
            // that copy as the report path.
            string tempPath = Path.GetTempPath();
            bool bTand = true;
            try
            {
                File.Copy(reportname, tempPath + "PrintOrder_" + System.DateTime.Now.ToString("MM-dd-yyyy") + "_" + order.RunNumber + ".rdlc", true);
            }
            catch {
                bTand = false;
            }
            if (bTand)
            {
                // The temp path is used only if the copy succeeded and the file exists afterwards;
                // otherwise reportname keeps the original template path.
                if (File.Exists(tempPath + "PrintOrder_" + System.DateTime.Now.ToString("MM-dd-yyyy") + "_" + order.RunNumber + ".rdlc"))
                {
                    reportname = tempPath + "PrintOrder_" + System.DateTime.Now.ToString("MM-dd-yyyy") + "_" + order.RunNumber + ".rdlc";
                }
            }
            ReportDataSource ds = new ReportDataSource();
            ds.Name = "PrintOrderDataSet";
            ds.Value = dt;
            printOrderPrint = new ReportHostViewModel(this)
            {
                Model = { ReportPath = reportname }
            };
            printOrderPrint.Model.ReportDataSources.Add(ds);

            // Both dates use yyyy/MM/dd. A null DateToShip sends an empty string as DateExp
            // instead of a date.
            string s_date = System.DateTime.Now.ToString("yyyy/MM/dd");
            string date_ship = "";

            string notes = order.Notes;
            string vd = order.VendorDocket;
            string formnumber = order.FormNumber;
            if (order.DateToShip.HasValue)
            {
                date_ship = order.DateToShip.Value.ToString("yyyy/MM/dd");
            }
            // Parameter names must match the ones declared in PrintOrder.rdlc. SheetCount is
            // converted to text because ReportParameter values are strings here.
            ReportParameter param1 = new ReportParameter("date", s_date);
            ReportParameter param2 = new ReportParameter("RunNumber", order.RunNumber);
            ReportParameter param3 = new ReportParameter("Supplier", order.Supplier);
            ReportParameter param4 = new ReportParameter("SheetSize", order.SheetSize);
            ReportParameter param5 = new ReportParameter("SheetCount", order.SheetCount.ToString());
            ReportParameter param6 = new ReportParameter("Stock", order.PrintStockRep);
            ReportParameter param7 = new ReportParameter("DateExp", date_ship);
            ReportParameter param8 = new ReportParameter("Notes", notes);
            ReportParameter param9 = new ReportParameter("VendorDocket", vd);
            ReportParameter param10 = new ReportParameter("FormNumber", formnumber);

            // The array replaces any parameters on the new model; it is set once, after the data
            // source.
            printOrderPrint.Model.ReportParameters = new ReportParameter[] { param1, param2, param3, param4, param5, param6, param7, param8, param9, param10 };
            // Each run number gets its own tab, and reprinting the same run number replaces its
            // earlier tab.
            string title = order.RunNumber;

            DocumentContent foundDocument = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
            if (foundDocument != null) DocumentsList.Remove(foundDocument);

            DocumentContent document = new DocumentContent();
            WinFormReportHost eventHost = new WinFormReportHost() { DataContext = printOrderPrint };
            document.Content = eventHost;
            document.Title = title;
            document.Closed += NewDocumentClosed;
            DocumentsList.Add(document);
            // Unlike MakeAdmRepo, this path always activates the tab, pumps messages and tries
            // LoadEventHandler.
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;
            System.Windows.Forms.Application.DoEvents();
            ReportEventArgs reportEvent = VELNOZO.CRM.Presentation.View.Controls.ReportViewerControl.m_e;
            if (reportEvent != null)
            {
                printOrderPrint.LoadEventHandler(reportEvent);
            }

        }

        /// <summary>
        /// Builds the insertion summary report from the envelope order list l and shows it with the
        /// company name and client status as parameters.
        /// </summary>
        public void OrderEnvReport2(string company_name, List<EnvelopsOrder> l, string cl_status)
        {
            DataTable dt = new SQLUtils(connectionString).GetInsSummary2(l);
            string reportname = m_st_path + @"\Reports\InsSummaryRep2.rdlc";

            ReportDataSource ds = new ReportDataSource();
            ds.Name = "InsSumRep2DataSet";
            ds.Value = dt;
            orderEnvReport2 = new ReportHostViewModel(this)
            {
                Model = { ReportPath = reportname }
            };
            orderEnvReport2.Model.ReportDataSources.Add(ds);

            ReportParameter param1 = new ReportParameter("param1", company_name);
            ReportParameter param2 = new ReportParameter("ClStatus", cl_status);

            orderEnvReport2.Model.ReportParameters = new ReportParameter[] { param1, param2 };

            // The fixed title "Order Envelopes Report" is shared with OrderEnvReportFromDataTable,
            // so opening either report closes an open tab of the other.
            DocumentContent foundDocument = DocumentsList.Where(doc => doc.Title == "Order Envelopes Report").FirstOrDefault();
            if (foundDocument != null) DocumentsList.Remove(foundDocument);

            DocumentContent document = new DocumentContent();
            WinFormReportHost eventHost = new WinFormReportHost() { DataContext = orderEnvReport2 };
            document.Content = eventHost;
            document.Title = "Order Envelopes Report";
            document.Closed += NewDocumentClosed;
            DocumentsList.Add(document);
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;
            System.Windows.Forms.Application.DoEvents();
            ReportEventArgs reportEvent = VELNOZO.CRM.Presentation.View.Controls.ReportViewerControl.m_e;
            if (reportEvent != null)
            {
                orderEnvReport2.LoadEventHandler(reportEvent);
            }

        }

        /// <summary>
        /// Queries by the sales row's OrderNum, DockNum and Mailing, then passes its Client and
        /// ClStatus to the shared display routine.
        /// </summary>
        public void OrderEnvReportForSelectedSales(string publ_name, SalesListEnvDataDto salesListEnvDataDto)
        {
            DataTable dt = new SQLUtils(connectionString).GetOrderEnvReportDataForSalesListEnv(salesListEnvDataDto.OrderNum, salesListEnvDataDto.DockNum, salesListEnvDataDto.Mailing);
            OrderEnvReportFromDataTable(dt, salesListEnvDataDto.Client, publ_name, salesListEnvDataDto.ClStatus);
        }

        /// <summary>
        /// Shared display step for OrderEnvReport and OrderEnvReportForSelectedSales: they differ
        /// only in how the DataTable is queried. Sets the company name, publication name and client
        /// status as the report parameters param1, param2 and ClStatus.
        /// </summary>
        void OrderEnvReportFromDataTable(DataTable dt, string company_name, string publ_name, string cl_status)
        {
            string reportname = m_st_path + @"\Reports\OrderEnvReport.rdlc";

            ReportDataSource ds = new ReportDataSource();
            ds.Name = "OrderEnvRepSet";
            ds.Value = dt;
            // orderEnvReport is replaced on each call, so both public entry points overwrite the
            // same view model field.
            orderEnvReport = new ReportHostViewModel(this)
            {
                Model = { ReportPath = reportname }
            };
            orderEnvReport.Model.ReportDataSources.Add(ds);

            ReportParameter param1 = new ReportParameter("param1", company_name);
            ReportParameter param2 = new ReportParameter("param2", publ_name);
            ReportParameter param3 = new ReportParameter("ClStatus", cl_status);

            orderEnvReport.Model.ReportParameters = new ReportParameter[] { param1, param2, param3 };

            DocumentContent foundDocument = DocumentsList.Where(doc => doc.Title == "Order Envelopes Report").FirstOrDefault();
            if (foundDocument != null) DocumentsList.Remove(foundDocument);

            DocumentContent document = new DocumentContent();
            WinFormReportHost eventHost = new WinFormReportHost() { DataContext = orderEnvReport };
            document.Content = eventHost;
            document.Title = "Order Envelopes Report";
            document.Closed += NewDocumentClosed;
            DocumentsList.Add(document);
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;
            System.Windows.Forms.Application.DoEvents();
            ReportEventArgs reportEvent = VELNOZO.CRM.Presentation.View.Controls.ReportViewerControl.m_e;
            if (reportEvent != null)
            {
                orderEnvReport.LoadEventHandler(reportEvent);
            }
        }

        /// <summary>
        /// Loads the envelope report data for a single order by its ID and shows it through the
        /// shared display routine.
        /// </summary>
        public void OrderEnvReport(string company_name, int order_id, string publ_name, string cl_status)
        {
            DataTable dt = new SQLUtils(connectionString).GetOrderEnvReportData(order_id);
            OrderEnvReportFromDataTable(dt, company_name, publ_name, cl_status);
        }
    }
}
