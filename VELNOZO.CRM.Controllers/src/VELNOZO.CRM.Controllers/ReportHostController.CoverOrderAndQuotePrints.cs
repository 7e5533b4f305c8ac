/*
 * Builds RDLC reports for cover dockets, envelope order summaries and quotes, and offers small
 * helpers that close picker windows, fetch lists through the client-list controller, filter users
 * and load release rows. Each print method fills a fresh ReportHostViewModel with a report file
 * under m_st_path\Reports, named data sources and named parameters. Cover docket and order summary
 * always open as an AvalonDock tab. Quotes are first rendered to a PDF in the temp folder and
 * handed to the shell, and fall back to a tab only when writing or finding that file fails. Before
 * a tab is added, any tab with the same title is removed from DocumentsList, so reprinting
 * replaces a tab instead of stacking copies. After the tab is activated, DoEvents handles pending
 * messages, and only then is the static ReportViewerControl.m_e read and, when set, passed to the
 * view model's LoadEventHandler.
 */
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.View.Controls;
using VELNOZO.CRM.Presentation.View.Reports;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Controllers
{
    public partial class ReportHostController : ControllerBase, IReportHostController
    {
        /// <summary>
        /// Shows one cover docket as a report tab: dt supplies the client rows and item supplies
        /// the header fields, which are passed as parameters.
        /// </summary>
        public void PrintCoverDocket(DataTable dt, CoversDocketData item)
        {
            string report_path = (m_st_path + "\\Reports\\PrintDocketCover3.rdlc");

            List<ReportDataSource> ds_list = new List<ReportDataSource>();
            List<ReportParameter> rp_list = new List<ReportParameter>();


            // The data source name must match the dataset name inside PrintDocketCover3.rdlc
            // exactly, spelling included, or the report finds no data for it.
            ReportDataSource rds_print_order = new ReportDataSource { Name = "CoverDocketClietnsDataSet", Value = dt };

            ReportParameter rp_docketnum = new ReportParameter("DocketNum", item.docketnum.ToString());
            ReportParameter rp_name = new ReportParameter("DocketName", item.name);
            // The custom format "0,0" groups thousands and always prints at least two digits. With
            // the invariant culture, 12345 gives "12,345", 5 gives "05" and 0 gives "00".
            ReportParameter rp_qty = new ReportParameter("TotQTY", item.QTY.ToString("0,0", CultureInfo.InvariantCulture));
            ReportParameter rp_mailings = new ReportParameter("Mailings", item.mailing_name);
            ReportParameter rp_zone = new ReportParameter("Zone", item.zone);
            // No culture is passed, so "/" in the format becomes the current culture's date
            // separator. A culture that uses "-" turns a date like 2024/03/05 into 2024-03-05.
            ReportParameter rp_date = new ReportParameter("Date", DateTime.Now.ToString("yyyy/MM/dd"));
            ReportParameter rp_instr = new ReportParameter("Instr", item.instr);

            // The field is replaced on every call, so it always refers to the most recently
            // printed cover docket.
            printDockCoverReport = new ReportHostViewModel(this);
            printDockCoverReport.Model.ReportPath = report_path;
            printDockCoverReport.Model.ReportDataSources.Add(rds_print_order);
            printDockCoverReport.Model.ReportParameters = new ReportParameter[] { rp_docketnum, rp_name, rp_qty, rp_mailings, rp_zone, rp_date,rp_instr };

            // Tabs are matched by exact title, which carries the docket number. Reprinting the
            // same docket replaces its tab, while different dockets get separate tabs.
            var old_window = DocumentsList.Where(doc => doc.Title == "Cover Docket# " + item.docketnum.ToString()).FirstOrDefault();
            if (old_window != null)
            {
                DocumentsList.Remove(old_window);
            }

            AvalonDock.DocumentContent document = new AvalonDock.DocumentContent();

            WinFormReportHost rep = new WinFormReportHost() { DataContext = printDockCoverReport };
            document.Content = rep;
            document.Title = "Cover Docket# " + item.docketnum.ToString();
            // NewDocumentClosed is attached to every tab this class opens, so closing any report
            // tab goes through the same handler.
            document.Closed += NewDocumentClosed;

            DocumentsList.Add(document);
            // The new tab is made the active content and the active document. ActiveContent is
            // assigned before and after ActiveDocument, so keep all three assignments together
            // when changing this.
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;

            // Handles pending Windows Forms messages so the newly shown tab's UI work can run
            // before the static event args are read.
            System.Windows.Forms.Application.DoEvents();

            // m_e is a static field on ReportViewerControl. When it is still null, the load
            // handler is skipped and the report is not loaded from here.
            ReportEventArgs args = ReportViewerControl.m_e;

            if (args != null)
            { printDockCoverReport.LoadEventHandler(args); }


        }


        /// <summary>
        /// Closes the envelope sales-per-mailing picker if one was created. The field stays set
        /// afterwards, so a later call reaches the same window again.
        /// </summary>
        public void CloseEnvSalesPerMailingPicker()
        {
            if (m_env_sales_per_mailing_picker != null)
            {   m_env_sales_per_mailing_picker.Close();  }
        }

        /// <summary>
        /// Same pattern for the solo sales-per-mailing picker: close it when the field is not null.
        /// </summary>
        public void CloseSoloSalesPerMailingPicker()
        {
            if (m_solo_sales_per_mailing_picker != null)
            {   m_solo_sales_per_mailing_picker.Close(); }
        }

        /// <summary>
        /// Same pattern for the covers order picker view.
        /// </summary>
        public void CloseEnvCoversOrderPicker()
        {
            if (m_covers_order_picker_view != null)
            {   m_covers_order_picker_view.Close(); }
        }

        /// <summary>
        /// Same pattern for the sales activity picker.
        /// </summary>
        public void CloseSalesActivityPicker()
        {
            if (m_sales_activity_picker != null)
            { m_sales_activity_picker.Close(); }
        }

        /// <summary>
        /// The client-list controller is resolved from the Unity container on every call, and the
        /// list it returns is passed straight through.
        /// </summary>
        public List<PaymentMethodsDTO> GetPaymentMethods()
        {
            return Unity.ResolveFor<IClientListController>().GetPaymentMethodsList();
        }

        /// <summary>
        /// Prints the summary of one envelope order. Basic fields come from a DTO and reach the
        /// report as parameters, while the financial part and the insertion areas come as tables.
        /// </summary>
        public void PrintEnvOrderSummary(int order_num)
        {

            // Formatted with hh and tt, a 12-hour clock with an AM/PM marker, in the current
            // culture, such as "03-05-2024 02:07 PM".
            string currdate = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");

            // Three separate queries run against the same connection string, one for the DTO and
            // two for the tables.
            SQLUtils su = new SQLUtils(connectionString);

            
            EnvOrderSummaryDTO basedata = su.GetBasicDataEnvOrderSum(order_num);

            DataTable findata = su.GetFinPartEnvOrderSum(order_num);

            DataTable insareadata = su.GetInsAreasEnvOrderSum(order_num);

            string report_path = (m_st_path + "\\Reports\\EnvOrderSummary.rdlc");


            // The basic dataset is bound to a new, empty table. The order's basic fields reach the
            // report only through the parameters built below.
            DataTable data = new DataTable();
            
            ReportDataSource rds_main = new ReportDataSource { Name = "EnvOrderSummaryBasicDataSet", Value = data };
            ReportDataSource rds_fin_part = new ReportDataSource { Name = "EnvOrderSumFinDataSet", Value = findata };
            ReportDataSource rds_insareas_part = new ReportDataSource { Name = "EnvOrderSumInsAreaDataSet", Value = insareadata };


            envOrderSummaryPrint = new ReportHostViewModel(this);
            envOrderSummaryPrint.Model.ReportPath = report_path;
            envOrderSummaryPrint.Model.ReportDataSources.Add(rds_main);
            envOrderSummaryPrint.Model.ReportDataSources.Add(rds_fin_part);
            envOrderSummaryPrint.Model.ReportDataSources.Add(rds_insareas_part);

            #region datasource fields filling

            // Each nullable field below becomes an empty string when it has no value, so the
            // report shows a blank instead of a null parameter.
            string EnteredBy = basedata.EnteredBy;

            string DateEntered = "";
            if (!basedata.DateEntered.HasValue)
            {
                DateEntered = "";
            }
            else
            {
                // Dates use MM-dd-yyyy, so a DateEntered of 5 March 2024 prints as "03-05-2024".
                DateEntered = basedata.DateEntered.Value.ToString("MM-dd-yyyy");
            }

            string ContractNumber = basedata.ContractNumber;
            string PaymentType = basedata.PaymentType;

            string TrackingNumber = "";
            if (!basedata.TrackingNumber.HasValue)
            {
                TrackingNumber = "";
            }
            else
            {
                TrackingNumber = basedata.TrackingNumber.ToString();
            }


            string BillAmount = "";
            if (!basedata.BillAmount.HasValue)
            {
                BillAmount = "";
            }
            else
            {
                // Numbers such as bill amount, cheque number and commission are converted without
                // a format string, so they print in the current culture's default form, for
                // example without thousands separators.
                BillAmount = basedata.BillAmount.ToString();
            }

            string BillDate = "";
            if (!basedata.BillDate.HasValue)
            {
                BillDate = "";
            }
            else
            {
                BillDate = basedata.BillDate.Value.ToString("MM-dd-yyyy");
            }

            string ChequeNumber = "";
            if (!basedata.ChequeNumber.HasValue)
            {
                ChequeNumber = "";
            }
            else
            {
                ChequeNumber = basedata.ChequeNumber.ToString();
            }

            string Commission = "";
            if (!basedata.Commission.HasValue)
            {
                Commission = "";
            }
            else
            {
                Commission = basedata.Commission.ToString();
            }

            #endregion
            

            ReportParameter rp_EnteredBy = new ReportParameter("EnteredBy", EnteredBy);
            ReportParameter rp_DateEntered = new ReportParameter("DateEntered", DateEntered);
            ReportParameter rp_ContractNumber = new ReportParameter("ContractNumber", ContractNumber);
            ReportParameter rp_PaymentType = new ReportParameter("PaymentType", PaymentType);
            ReportParameter rp_TrackingNumber = new ReportParameter("TrackingNumber", TrackingNumber);
            ReportParameter rp_Paymentmethod = new ReportParameter("Paymentmethod", basedata.PaymentMethod);
            ReportParameter rp_ChangeOrder = new ReportParameter("ChangeOrder", basedata.ChangeOrderNumber);
            // "n0" rounds to a whole number and groups thousands in the current culture: 12345
            // becomes "12,345" under an English culture.
            ReportParameter rp_TotalOrderQTY = new ReportParameter("TotalOrderQTY", basedata.TotalOrderQTY.ToString("n0"));
            ReportParameter rp_InsertQTY = new ReportParameter("InsQTY", basedata.InsQTY.ToString("n0"));
            ReportParameter rp_PO = new ReportParameter("PO", basedata.POQty.ToString("n0"));
            ReportParameter rp_Solo = new ReportParameter("Solo", basedata.SoloQty.ToString("n0"));

            ReportParameter rp_BillAmount = new ReportParameter("BillAmount", BillAmount);
            ReportParameter rp_BillDate = new ReportParameter("BillDate", BillDate);
            ReportParameter rp_CHNum = new ReportParameter("CHNum", ChequeNumber);
            ReportParameter rp_Commission = new ReportParameter("Commission", Commission);
            ReportParameter rp_Terms = new ReportParameter("Terms", basedata.Terms);
            ReportParameter rp_Notes = new ReportParameter("Notes", basedata.Notes);
            ReportParameter rp_Client = new ReportParameter("Client", basedata.Client);
            ReportParameter rp_REP = new ReportParameter("REP", basedata.REP);
            ReportParameter rp_OrderNum = new ReportParameter("OrderNum", order_num.ToString());
            ReportParameter rp_CurrDate = new ReportParameter("CurrDate", currdate);
            ReportParameter rp_CancelledMailings = new ReportParameter("CancelledMailings", basedata.CancelledMailings);

            // Inventory uses the same "n0" format as the quantity parameters above.
            ReportParameter rp_Inventory = new ReportParameter("Inventory", basedata.Inventory.ToString("n0"));


            // Every parameter built above is set at once. The names must match the parameters
            // declared in EnvOrderSummary.rdlc.
            envOrderSummaryPrint.Model.ReportParameters = new ReportParameter[] { rp_EnteredBy, rp_DateEntered, rp_ContractNumber
                , rp_PaymentType, rp_TrackingNumber,rp_Paymentmethod,rp_ChangeOrder
                ,rp_TotalOrderQTY,rp_InsertQTY,rp_PO,rp_Solo
                ,rp_BillAmount,rp_BillDate,rp_CHNum,rp_Commission,rp_Terms,rp_Notes,rp_Client,rp_REP,rp_OrderNum,rp_CurrDate
                ,rp_CancelledMailings,rp_Inventory};



            // The title is fixed and has no order number in it, so at most one order summary tab
            // exists. Printing another order replaces the previous one.
            string title = "Envelope Order Summary";

            var old_window = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
            if (old_window != null)
            {
                DocumentsList.Remove(old_window);
            }

            AvalonDock.DocumentContent document = new AvalonDock.DocumentContent();

            // The remaining steps repeat the cover docket flow: add the tab, activate it, handle
            // pending messages, then forward m_e when set.
            WinFormReportHost rep = new WinFormReportHost() { DataContext = envOrderSummaryPrint };
            document.Content = rep;
            document.Title = title;
            document.Closed += NewDocumentClosed;

            DocumentsList.Add(document);
            DockManager.ActiveContent = document;
            DockManager.ActiveDocument = document;
            DockManager.ActiveContent = document;

            System.Windows.Forms.Application.DoEvents();

            ReportEventArgs args = ReportViewerControl.m_e;

            if (args != null)
            { envOrderSummaryPrint.LoadEventHandler(args); }

        }

        /// <summary>
        /// Also resolved through the client-list controller on each call and returned unchanged.
        /// </summary>
        public List<EnvCoverDTO> GetCovers()
        {
            return Unity.ResolveFor<IClientListController>().GetCovers();
        }

        /// <summary>
        /// Closes the new-client report picker when it exists, leaving the field set.
        /// </summary>
        public void CloseNewClReportPicker()
        {
            if (m_new_client_picker != null)
            {   m_new_client_picker.Close();  }
        }

        /// <summary>
        /// Same close-if-created pattern for the newer mailing list picker view.
        /// </summary>
        public void CloseMailingListPickerViewNew()
        {
            if (mailingListPickerViewNew != null)
            { mailingListPickerViewNew.Close(); }
        }

        /// <summary>
        /// Same close-if-created pattern for the account holds picker.
        /// </summary>
        public void CloseAccHoldsPicker()
        {
            if (m_acc_holds_picker != null)
            {   m_acc_holds_picker.Close();  }
        }

        /// <summary>
        /// Keeps the users in l whose id equals the ID of any entry in lr, in l's order, with
        /// duplicates in l kept. For example, l ids {1,2,3} and lr IDs {2,3,7} give users 2 and 3.
        /// Each user scans all of lr.
        /// </summary>
        public List<user> RecalculateUsers(List<user> l,List<RepsDTO> lr)
        {
            return l.Where(a => lr.Any(x => x.ID == a.id)).ToList();
        }

        /// <summary>
        /// Maps release rows for a year, publication and area filter into unchecked ReleaseDto
        /// items.
        /// </summary>
        public List<ReleaseDto> GetReleaseDataByPublAndAreaFilter(int year, int publ_id, string area_filter,string div)
        {
            List<ReleaseDto> releases_list = new List<ReleaseDto>();
            SQLUtils su = new SQLUtils(connectionString);
            DataTable dt = null;
            // A div that is blank after trimming selects the plain query. Any other value selects
            // the FR query, which also takes div. div must not be null, because Trim is called on
            // it.
            if (div.Trim() == string.Empty)
            { dt = su.GetReleaseDataByPublAndAreaFilter(year, publ_id, area_filter); }
            else
            { dt = su.GetReleaseDataByPublAndAreaFilterFR(year, publ_id, area_filter,div); }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                ReleaseDto item = new ReleaseDto();
                // The id goes through ToString and then Convert.ToInt32, so a row whose id is null
                // gives an empty string and fails the conversion.
                item.ReleaseId = Convert.ToInt32(dt.Rows[i]["id"].ToString());
                item.MailingName = dt.Rows[i]["mailingName"].ToString();
                item.DisplayCode = dt.Rows[i]["displaycode"].ToString();
                // Every release starts unchecked, whatever its state was before.
                item.IsChecked = false;

                releases_list.Add(item);
            }
            return releases_list;
        }


        /// <summary>
        /// Closes the campaign contribution picker when it exists.
        /// </summary>
        public void CloseCampaignContributionPicker()
        {
            if (m_campaign_contribution_picker != null)
            {   m_campaign_contribution_picker.Close();  }
        }


        /// <summary>
        /// Closes the digital sales picker when it exists.
        /// </summary>
        public void CloseDigitalSalesPicker()
        {
            if (m_digital_sales_picker != null)
            {   m_digital_sales_picker.Close();  }
        }


        /// <summary>
        /// Prints a quote: it renders a PDF to the temp folder and opens it, and shows a report tab
        /// only when the PDF cannot be written or found.
        /// </summary>
        public void PrintNewQuote(string quote_id)
        {

            SQLUtils su = new SQLUtils(connectionString);
            // quote_id must be numeric, or Convert.ToInt32 throws. The same query runs twice: true
            // gives the header table and false gives the detail lines.
            DataTable data = su.GetWholeListForPrint(Convert.ToInt32(quote_id),true);
            DataTable dt_det = su.GetWholeListForPrint(Convert.ToInt32(quote_id),false);

            string report_path = (m_st_path + "\\Reports\\PrintQuotenew1.rdlc");

            // Users in the CGPM division get a separate report layout that is fed the same data
            // sources and parameters.
            if ((profileController.CurrentUserProfile.UserDetails.user_division == "CGPM") )
            {   report_path = (m_st_path + "\\Reports\\PrintQuotenew1_CGPM.rdlc");  }

            ReportDataSource rds_main = new ReportDataSource { Name = "PrintQuoteDataSet", Value = data };
            ReportDataSource rds_det = new ReportDataSource { Name = "PrintQuoteDetailsDataSet", Value = dt_det };

            printQuotePrint = new ReportHostViewModel(this);

            printQuotePrint.Model.ReportPath = report_path;
            printQuotePrint.Model.ReportDataSources.Add(rds_main);
            printQuotePrint.Model.ReportDataSources.Add(rds_det);
            
            // The header fields all come from the first row, so a quote with no header row throws
            // here.
            ReportParameter rp_CompName = new ReportParameter("CompanyName", data.Rows[0]["compname"].ToString());
            ReportParameter rp_Addr = new ReportParameter("Addr", data.Rows[0]["compaddr"].ToString());

            // City, province and postal code are joined only when non-blank. "Toronto", "ON",
            // "M5V" gives "Toronto,ON,M5V", and a blank postal code leaves "Toronto,ON," with its
            // trailing comma.
            string City = "";
            string c_ = data.Rows[0]["city"].ToString();
            if (c_.Trim() != string.Empty)
            { City = City + c_ + ","; }
            string p_ = data.Rows[0]["province"].ToString();
            if (p_.Trim() != string.Empty)
            { City = City + p_ + ","; }
            string pc = data.Rows[0]["postalcode"].ToString();
            if (pc.Trim() != string.Empty)
            { City = City + pc; }

            string country = data.Rows[0]["country"].ToString();
            // A blank country prints as "Canada".
            if (country.Trim() == string.Empty)
            { country = "Canada"; }

            string email = data.Rows[0]["email"].ToString();
            string phone = data.Rows[0]["phone1"].ToString();
            string cellphone = data.Rows[0]["cellphone"].ToString();

            ReportParameter rp_City = new ReportParameter("City", City);
            ReportParameter rp_Country = new ReportParameter("Country", country);
            ReportParameter rp_Phone = new ReportParameter("Phone", phone);
            ReportParameter rp_REP = new ReportParameter("REP", data.Rows[0]["CreatedBy"].ToString());
            // This quote layout always receives empty additional terms.
            ReportParameter rp_Add_terms = new ReportParameter("AddTerms", "");
            ReportParameter rp_Email = new ReportParameter("RepEmail", email);
            // Phone comes from phone1 and RepPhone from cellphone.
            ReportParameter rp_RepPhone = new ReportParameter("RepPhone", cellphone);

            printQuotePrint.Model.ReportParameters = new ReportParameter[] { rp_CompName, rp_Addr,rp_City,rp_Country,
                                                                         rp_Phone, rp_REP, rp_Add_terms,
                                                                         rp_Email,rp_RepPhone
                                                                        };


            // The title is both the tab title and the PDF file name. Characters invalid in file
            // names split the contract number and are joined back with "_": "A/B:C" becomes
            // "A_B_C".
            string title = "Quote #" + data.Rows[0]["ID"].ToString() + " " + string.Join("_", data.Rows[0]["ContractNum"].ToString().Split(System.IO.Path.GetInvalidFileNameChars()));

            string outputPath = System.IO.Path.GetTempPath();
            Microsoft.Reporting.WinForms.Warning[] warnings;
            string[] streamIds;
            string mimeType, encoding, extension;
            // A separate LocalReport gets the same path, data sources and parameters. It is stored
            // on the view model so that the PDF and any fallback tab use the same report.
            Microsoft.Reporting.WinForms.LocalReport lr = new Microsoft.Reporting.WinForms.LocalReport();
            lr.DataSources.Add(rds_main);
            lr.DataSources.Add(rds_det);

            lr.ReportPath = printQuotePrint.Model.ReportPath;
            lr.SetParameters(printQuotePrint.Model.ReportParameters); //Sets the Parameters to the LocalReport

            printQuotePrint.LocalReport = lr;

            // Rendering runs outside the try block, so a render failure propagates to the caller
            // and no fallback tab is shown.
            byte[] bytes = printQuotePrint.LocalReport.Render("PDF", null, out mimeType, out encoding, out extension, out streamIds, out warnings);
            bool desgned_successfully = true;
            try
            {
                // FileMode.Create overwrites a PDF left from an earlier print with the same title.
                // If another program holds that file open, the exception is caught below.
                using (FileStream fs = new FileStream(outputPath + "\\" + title + ".pdf", FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                File.Exists(outputPath + "\\" + title + ".pdf");
            }
            catch
            {
                // After the message, the flag switches to the in-app tab fallback instead of the
                // external viewer.
                System.Windows.MessageBox.Show("Unable to open PDF file.\nThis file may used by another process.");
                desgned_successfully = false;
            }

            if (desgned_successfully)
            {
                if (File.Exists(outputPath + "\\" + title + ".pdf"))
                { 
                    // The path is handed to the shell, which opens the PDF in the program
                    // associated with that file type.
                    System.Diagnostics.Process.Start(outputPath + "\\" + title + ".pdf"); 
                }
                else
                { 
                    desgned_successfully = false; 
                }
            }

            // Fallback tab: it is replaced by title like the other reports and then loaded through
            // m_e.
            if (!desgned_successfully)
            { 
            
                var old_window = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
                if (old_window != null)
                {
                    DocumentsList.Remove(old_window);
                }

                AvalonDock.DocumentContent document = new AvalonDock.DocumentContent();

                WinFormReportHost rep = new WinFormReportHost() { DataContext = printQuotePrint };
                document.Content = rep;
                document.Title = title;
                document.Closed += NewDocumentClosed;

                DocumentsList.Add(document);
                DockManager.ActiveContent = document;
                DockManager.ActiveDocument = document;
                DockManager.ActiveContent = document;

                System.Windows.Forms.Application.DoEvents();

                ReportEventArgs args = ReportViewerControl.m_e;

                if (args != null)
                { printQuotePrint.LoadEventHandler(args); }


            }
           
        }
        
        /// <summary>
        /// Older quote print. It takes the id as a string for both queries and reads differently
        /// named columns from the header row.
        /// </summary>
        public void PrintQuote(string quote_id)
        {

            SQLUtils su = new SQLUtils(connectionString);
            DataTable data = su.GetPrintQuoteData(quote_id);
            DataTable dt_det = su.GetPrintQuoteDetailsData(quote_id);

            string report_path = (m_st_path + "\\Reports\\PrintQuote1.rdlc");

            // The CGPM division again selects its own layout file.
            if ((profileController.CurrentUserProfile.UserDetails.user_division == "CGPM") )
            {   report_path = (m_st_path + "\\Reports\\PrintQuote1_CGPM.rdlc");  }

            ReportDataSource rds_main = new ReportDataSource { Name = "PrintQuoteDataSet", Value = data };
            ReportDataSource rds_det = new ReportDataSource { Name = "PrintQuoteDetailsDataSet", Value = dt_det };

            printQuotePrint = new ReportHostViewModel(this);

            printQuotePrint.Model.ReportPath = report_path;
            printQuotePrint.Model.ReportDataSources.Add(rds_main);
            printQuotePrint.Model.ReportDataSources.Add(rds_det);


            // Rows[0] is read directly, so an empty result throws before any tab or PDF is made.
            ReportParameter rp_CompName = new ReportParameter("CompanyName", data.Rows[0]["companyname"].ToString());
            ReportParameter rp_Addr = new ReportParameter("Addr", data.Rows[0]["address"].ToString());

            string City = "";
            string c_ = data.Rows[0]["city"].ToString();
            if (c_.Trim() != string.Empty)
            { City = City + c_ + ","; }
            string p_ = data.Rows[0]["province"].ToString();
            if (p_.Trim() != string.Empty)
            { City = City + p_ + ","; }
            string pc = data.Rows[0]["postalcode"].ToString();
            if (pc.Trim() != string.Empty)
            { City = City + pc; }

            string country = data.Rows[0]["country"].ToString();
            if (country.Trim() == string.Empty)
            { country = "Canada"; }

            string email = data.Rows[0]["repemail"].ToString();
            string phone = data.Rows[0]["repphone"].ToString();
            // This variable holds the phone1 column and feeds the Phone parameter. The REP
            // parameter is read from the REP column instead.
            string rep = data.Rows[0]["phone1"].ToString();

            ReportParameter rp_City = new ReportParameter("City", City);
            ReportParameter rp_Country = new ReportParameter("Country", country);
            ReportParameter rp_Phone = new ReportParameter("Phone", rep);
            ReportParameter rp_REP = new ReportParameter("REP", data.Rows[0]["REP"].ToString());
            // Unlike PrintNewQuote, additional terms come from the quote's add_terms column.
            ReportParameter rp_Add_terms = new ReportParameter("AddTerms", data.Rows[0]["add_terms"].ToString());
            ReportParameter rp_Email = new ReportParameter("RepEmail", email);
            ReportParameter rp_RepPhone = new ReportParameter("RepPhone", phone);

            printQuotePrint.Model.ReportParameters = new ReportParameter[] { rp_CompName, rp_Addr,rp_City,rp_Country,
                                                                         rp_Phone, rp_REP, rp_Add_terms,
                                                                         rp_Email,rp_RepPhone
                                                                        };

            // The file and tab name uses quote_name, cleaned of invalid file-name characters in
            // the same way as the contract number in PrintNewQuote.
            string title = "Quote #" + data.Rows[0]["ID"].ToString() + " " + string.Join("_", data.Rows[0]["quote_name"].ToString().Split(System.IO.Path.GetInvalidFileNameChars()));

            string outputPath = System.IO.Path.GetTempPath();
            Microsoft.Reporting.WinForms.Warning[] warnings;
            string[] streamIds;
            string mimeType, encoding, extension;
            Microsoft.Reporting.WinForms.LocalReport lr = new Microsoft.Reporting.WinForms.LocalReport();
            lr.DataSources.Add(rds_main);
            lr.DataSources.Add(rds_det);
            
            lr.ReportPath = printQuotePrint.Model.ReportPath;
            lr.SetParameters(printQuotePrint.Model.ReportParameters); //Sets the Parameters to the LocalReport

            printQuotePrint.LocalReport = lr;

            // Rendering, writing, opening and the fallback below follow the same steps and rules
            // as in PrintNewQuote.
            byte[] bytes = printQuotePrint.LocalReport.Render("PDF", null, out mimeType, out encoding, out extension, out streamIds, out warnings);
            bool desgned_successfully = true;
            try
            {
                using (FileStream fs = new FileStream(outputPath + "\\" + title + ".pdf", FileMode.Create))
                {
                    fs.Write(bytes, 0, bytes.Length);
                }
                File.Exists(outputPath + "\\" + title + ".pdf");
            }
            catch
            {
                System.Windows.MessageBox.Show("Unable to open PDF file.\nThis file may used by another process.");
                desgned_successfully = false;
            }

            if (desgned_successfully)
            {
                if (File.Exists(outputPath + "\\" + title + ".pdf"))
                { 
                    System.Diagnostics.Process.Start(outputPath + "\\" + title + ".pdf"); 
                }
                else
                { 
                    desgned_successfully = false; 
                }
            }

            if (!desgned_successfully)
            { 
            
                var old_window = DocumentsList.Where(doc => doc.Title == title).FirstOrDefault();
                if (old_window != null)
                {
                    DocumentsList.Remove(old_window);
                }

                AvalonDock.DocumentContent document = new AvalonDock.DocumentContent();

                // The host is named rep_host because rep already holds the phone string in this
                // method.
                WinFormReportHost rep_host = new WinFormReportHost() { DataContext = printQuotePrint };
                document.Content = rep_host;
                document.Title = title;
                document.Closed += NewDocumentClosed;

                DocumentsList.Add(document);
                DockManager.ActiveContent = document;
                DockManager.ActiveDocument = document;
                DockManager.ActiveContent = document;

                System.Windows.Forms.Application.DoEvents();

                ReportEventArgs args = ReportViewerControl.m_e;

                if (args != null)
                { printQuotePrint.LoadEventHandler(args); }


            }
           
        }

    }
}
