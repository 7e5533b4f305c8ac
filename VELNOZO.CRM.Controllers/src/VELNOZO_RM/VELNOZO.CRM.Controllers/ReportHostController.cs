/*
 * Supplies report screens with lookup lists, a modal connection check and a print-order
 * spreadsheet export. Lookup methods either build fixed lists, convert DataTable rows from
 * SQLUtils into DTOs, or forward to the client-list controller resolved through Unity. The
 * connection-check dialog and its model are kept in fields, so CloseCheckConnDlg can reach a
 * dialog that ShowCheckConnDlg opened. GeneratePrintOrderExcelFile fills an RDLC local report with
 * the order's items and header values, renders it as Excel and writes the bytes into the given
 * folder.
 */
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using VELNOZO.CRM.Presentation.View.Reports;
using System.Windows;
using AvalonDock;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Presentation.View;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        #region Common Section

        /// <summary>
        /// Builds two fixed status options without touching the database: ID 0 for active orders
        /// and ID 1 for cancelled orders.
        /// </summary>
        public List<OrdersStatusDto> GetOrdersStatus1()
        {
            var list = new List<OrdersStatusDto>();
            
            OrdersStatusDto el = new OrdersStatusDto();
            el.ID = 0;
            el.Name = "Active Only";
            list.Add(el);

            // A new instance is required here, because reusing el would add the same object twice
            // and both entries would carry the second values.
            el = new OrdersStatusDto();
            el.ID = 1;
            el.Name = "Cancelled Only";
            list.Add(el);

            return list;
        }
        #endregion

        public List<MagazinesTagsDto> GetMagTags()
        {
            var mag_tags = new List<MagazinesTagsDto>();
            DataTable dt = new SQLUtils(connectionString).GetMagTags();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                MagazinesTagsDto tag = new MagazinesTagsDto();
                // The ID goes through its string form, so a DBNull or non-numeric value throws
                // FormatException and aborts the whole list.
                tag.ID = Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                tag.Name = dt.Rows[i]["Name"].ToString();
                // Every tag starts unchecked, so no tag is preselected.
                tag.IsChecked = false;
                mag_tags.Add(tag);
            }

            return mag_tags;
        }

        public List<IndustryCategsDTO> GetCategsByKeyword(string keyword)
        {
            // The client-list controller is resolved again on every call rather than being cached.
            return Unity.ResolveFor<IClientListController>().GetCategsByKeyword(keyword);
        }

        public List<CategoryGroupDTO> GetCategoriyGroups()
        {
            return Unity.ResolveFor<IClientListController>().GetCategoryGroupsActive();
        }

        public List<CategsDTO> GetAllCategsList()
        {
            return Unity.ResolveFor<IClientListController>().GetAllCategsList();
        }

        public int ShowCheckConnDlg()
        {
            // A new model and dialog are created on each call, and the fields are overwritten so
            // that CloseCheckConnDlg targets the latest dialog.
            m_check_conn_model = new CheckConnectionModel(this);
            m_check_conn_dlg = new CheckConnectionDlg()
            {
                Owner = m_check_conn_model.MainWindow,
                DataContext = m_check_conn_model
            };
            // ShowDialog blocks until the dialog closes, so the model's Result is read only after
            // the user or CloseCheckConnDlg has finished with it.
            m_check_conn_dlg.ShowDialog();

            return m_check_conn_model.Result;
        }

        public void CloseCheckConnDlg()
        {
            // The null check covers calls made before any dialog was ever shown.
            if (m_check_conn_dlg != null)
            {
                m_check_conn_dlg.CloseControl();
            }
        }

        public List<CoverAvailablePreset> GetCoversPreset(int user_id)
        {
            var list = new List<CoverAvailablePreset>();
            DataTable dt = new SQLUtils(connectionString).GetCoversPreset(user_id);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                CoverAvailablePreset el = new CoverAvailablePreset();
                el.UserID = Convert.ToInt32(dt.Rows[i]["userid"].ToString());
                el.type = Convert.ToInt32(dt.Rows[i]["type"].ToString());
                // SetValue is trimmed of surrounding whitespace, while the numeric columns throw
                // on empty or non-numeric values.
                el.SetValue = dt.Rows[i]["setvalue"].ToString().Trim();
                list.Add(el);
            }
            return list;
        }

        public void PresetReselectCovermailings(List<EnvelopsMailing> sel_l)
        {
            // Does nothing when no picker is currently held.
            if(m_flyers_required_picker != null)
            {
                m_flyers_required_picker.PresetReselectCovermailings(sel_l);
            }
        }

        public void SaveCoversPreset(List<CoverAvailablePresetSavingCandidates> l_preset, int user_id)
        {
            new SQLUtils(connectionString).SaveCoversPreset(l_preset, user_id);
        }


        public int GetFirstPublFR(string div)
        {
            return new SQLUtils(connectionString).GetFirstPublFR(div);
        }
        public void GeneratePrintOrderExcelFile(string folder, EnvPrintOrderViewData order, List<PrintOrderPrintData> items)
        {
            SQLUtils sQLUtils = new SQLUtils(connectionString);
            // This conversion runs outside the try block, so an exception here reaches the caller
            // instead of the message box.
            DataTable dataTable = items.ToDataTable<PrintOrderPrintData>();
            try
            {
                string text = this.m_st_path + "\\Reports\\PrintOrder.rdlc";
                string text2 = folder + "\\";
                bool flag = true;
                string path = Path.Combine(text2, "PrintOrder.rdlc");
                // flag is always true, so a PrintOrder.rdlc placed in the target folder overrides
                // the default template under m_st_path\Reports whenever it exists.
                if (flag && File.Exists(path))
                {
                    text = path;
                }
                LocalReport localReport = new LocalReport();
                localReport.ReportPath = text;
                ReportDataSource reportDataSource = new ReportDataSource
                {
                    Name = "PrintOrderDataSet",
                    Value = dataTable
                };
                // Clearing first leaves only this data set, whose name must match the one the
                // template uses.
                localReport.DataSources.Clear();
                localReport.DataSources.Add(reportDataSource);
                string text3 = DateTime.Now.ToString("yyyy/MM/dd");
                string text4 = "";
                string notes = order.Notes;
                string vendorDocket = order.VendorDocket;
                string formNumber = order.FormNumber;
                // Without a ship date, DateExp is passed as an empty string.
                if (order.DateToShip.HasValue)
                {
                    text4 = order.DateToShip.Value.ToString("yyyy/MM/dd");
                }
                // These names must match the parameters defined in the RDLC template.
                ReportParameter reportParameter = new ReportParameter("date", text3);
                ReportParameter reportParameter2 = new ReportParameter("RunNumber", order.RunNumber);
                ReportParameter reportParameter3 = new ReportParameter("Supplier", order.Supplier);
                ReportParameter reportParameter4 = new ReportParameter("SheetSize", order.SheetSize);
                ReportParameter reportParameter5 = new ReportParameter("SheetCount", order.SheetCount.ToString());
                ReportParameter reportParameter6 = new ReportParameter("Stock", order.PrintStockRep);
                ReportParameter reportParameter7 = new ReportParameter("DateExp", text4);
                ReportParameter reportParameter8 = new ReportParameter("Notes", notes);
                ReportParameter reportParameter9 = new ReportParameter("VendorDocket", vendorDocket);
                ReportParameter reportParameter10 = new ReportParameter("FormNumber", formNumber);
                ReportParameter[] reportParameters = new ReportParameter[]
                {
                    reportParameter,
                    reportParameter2,
                    reportParameter3,
                    reportParameter4,
                    reportParameter5,
                    reportParameter6,
                    reportParameter7,
                    reportParameter8,
                    reportParameter9,
                    reportParameter10
                };
                localReport.SetParameters(reportParameters);
                string mimeType;
                string encoding;
                string str;
                string[] array;
                Warning[] array2;
                // Rendering with "EXCEL" produces a binary workbook, which is why the file gets an
                // .xls extension; the out values are not used.
                byte[] bytes = localReport.Render("EXCEL", null, out mimeType, out encoding, out str, out array, out array2);
                // N0 inserts group separators, so run "R12" with 12500 sheets becomes
                // "R12_12,500.xls" under a culture that uses commas.
                string path2 = order.RunNumber + "_" + string.Format("{0:N0}", order.SheetCount) + ".xls";
                File.WriteAllBytes(text2 + path2, bytes);
            }
            catch (Exception ex)
            {
                // Any failure inside the try block is only shown to the user, and the method
                // returns normally without a file.
                MessageBox.Show("Error generating Excel report: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand); 
            }
        }
    }
}
