/*
 * Reads vendors, customers, bills and invoices from QuickBooks company files through the QBFC11
 * session API. Each public getter walks the files listed in Settings.QuickBooks, records the
 * current one in QuickBookFile, and merges the lists returned by a per-company reader. Every
 * reader follows the same cycle: it puts a new QBSessionManager in the shared sessionManager
 * field, opens a connection and a session on the file, and sends one query. It then maps each
 * returned record to a DTO, ends the session and kills running QBW32 processes. On error a reader
 * shows a MessageBox and returns null, which the getter skips, so results can be partial.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;

using QBFC11Lib;

namespace VELNOZO.CRM.Services
{
    public class QbService : IDisposable, IQbService
    {
        /// <summary>
        /// Must be set before any getter runs. If Settings is null, or its QuickBooks list is null
        /// or empty, the getters return null rather than an empty list.
        /// </summary>
        public UserSettingDto Settings { get; set; }

        /// <summary>
        /// Overwritten with each file path as a getter loops, so after a call it holds the last
        /// company file processed.
        /// </summary>
        public string QuickBookFile { get; private set; }

        public List<string> QBFiles { get; set; }

        /// <summary>
        /// Shared by every per-company reader and replaced with a new manager on each call, so the
        /// readers must not run at the same time on one instance.
        /// </summary>
        private QBSessionManager sessionManager = null;

        /// <summary>
        /// Passed as the application name in every OpenConnection call.
        /// </summary>
        private const string QuickBookApplciationName = "DRMGCRMv2";

        public QbService()
        {
            // Default company file until a getter replaces it from Settings; the readers receive
            // their path as an argument and never read this default.
            this.QuickBookFile = @"C:\Users\Public\Documents\Intuit\QuickBooks\Sample Company Files\QuickBooks 2012\sample_pro.qbw";
        }

        public List<VendorDto> GetAllVendors()
        {
            // A company whose reader returns null or an empty list adds nothing, so one failing
            // file does not stop the others.
            if (this.Settings == null || this.Settings.QuickBooks == null || !this.Settings.QuickBooks.Any()) return null;
            List<VendorDto> vendors = new List<VendorDto>();
            foreach (QBFileDto qbFile in this.Settings.QuickBooks)
            {
                this.QuickBookFile = qbFile.File;
                var vendorsForCompany = GetVendorsForCompany(this.QuickBookFile);
                if (vendorsForCompany != null && vendorsForCompany.Any())
                {
                    vendors.AddRange(vendorsForCompany);
                }
            }
            return vendors;
        }

        private void CloseQBApp()
        {
            // Targets every running process named QBW32, not only one started by this service.
            // CloseMainWindow sends a close request, and Kill then ends the process without
            // waiting for that request.
            Process[] lProcesses = Process.GetProcessesByName("QBW32");
            if (lProcesses != null && lProcesses.Length > 0)
            {
                for (int i = 0; i < lProcesses.Length; i++)
                {
                    lProcesses[i].CloseMainWindow();
                    lProcesses[i].Kill();
                }
            }
        }

        private List<VendorDto> GetVendorsForCompany(string companyFile)
        {
            // These flags record how far setup got, so cleanup closes exactly what was opened.
            bool sessionBegun = false;
            bool connectionOpen = false;
            try
            {
                List<VendorDto> vendors = new List<VendorDto>();

                // Each company gets a fresh manager, and with it its own connection and session.
                sessionManager = new QBSessionManager();

                // The empty first argument is the application ID; the constant supplies the
                // application name.
                sessionManager.OpenConnection("", QuickBookApplciationName);
                connectionOpen = true;
                // omDontCare lets QuickBooks open the file in whichever single-user or multi-user
                // mode it is already in.
                sessionManager.BeginSession(companyFile, ENOpenMode.omDontCare);
                sessionBegun = true;
                IMsgSetRequest lMsgSetRequest = GetLatestMsgSetRequest(sessionManager);
                IVendorQuery vendorQueryRq = lMsgSetRequest.AppendVendorQueryRq();
                // Only active vendors are requested.
                vendorQueryRq.ORVendorListQuery.VendorListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);

                IMsgSetResponse lMsgSetResponse = sessionManager.DoRequests(lMsgSetRequest);

                // One request was appended, so this loop normally visits one response. Responses
                // with a null Detail are skipped.
                for (int i = 0; i < lMsgSetRequest.RequestList.Count; i++)
                {
                    IResponse response = lMsgSetResponse.ResponseList.GetAt(i);

                    if (response != null && response.Detail != null)
                    {
                        // The cast relies on the detail being a vendor list, which matches the
                        // single vendor query above.
                        IVendorRetList Response = (IVendorRetList)response.Detail;

                        for (int ctr = 0; ctr < Response.Count; ctr++)
                        {
                            IVendorRet details = Response.GetAt(ctr);
                            VendorDto vendor = new VendorDto();
                            if (details != null)
                            {
                                // FillVendorFromReponse copies the QuickBooks record into the DTO;
                                // null records are skipped before this point.
                                vendor.FillVendorFromReponse(details, true);
                                vendors.Add(vendor);
                            }
                        }
                    }
                }
                return vendors;
            }
            catch (Exception lException)
            {
                // MessageBox.Show waits until the user dismisses the box, so the reader stalls
                // here until then.
                MessageBox.Show(lException.Message);
                // Cleans up according to the flags, then clears sessionBegun so the finally block
                // does not end the session a second time.
                if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                else if (connectionOpen) sessionManager.CloseConnection();
                sessionBegun = false;

                return null;
            }
            finally
            {
                if (sessionManager != null)
                {
                    // On a normal return the session is still open and is ended here. In every
                    // case, running QuickBooks processes are then closed.
                    if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                    CloseQBApp();
                }
            }
        }

        public List<CustomerDto> GetAllCustomers()
        {
            if (this.Settings == null || this.Settings.QuickBooks == null || !this.Settings.QuickBooks.Any()) return null;
            List<CustomerDto> customers = new List<CustomerDto>();
            foreach (QBFileDto qbFile in this.Settings.QuickBooks)
            {
                this.QuickBookFile = qbFile.File;
                var customersForCompany = GetCustomersForCompany(this.QuickBookFile);
                if (customersForCompany != null && customersForCompany.Any())
                {
                    customers.AddRange(customersForCompany);
                }
            }
            return customers;
        }

        private List<CustomerDto> GetCustomersForCompany(string company)
        {
            bool sessionBegun = false;
            bool connectionOpen = false;
            try
            {
                List<CustomerDto> customers = new List<CustomerDto>();

                sessionManager = new QBSessionManager();

                sessionManager.OpenConnection("", QuickBookApplciationName);
                connectionOpen = true;
                sessionManager.BeginSession(company, ENOpenMode.omDontCare);
                sessionBegun = true;
                IMsgSetRequest lMsgSetRequest = GetLatestMsgSetRequest(sessionManager);
                ICustomerQuery customerQueryRq = lMsgSetRequest.AppendCustomerQueryRq();
                // Only active customers are requested. The mapping below reuses the
                // FillVendorFromReponse name on CustomerDto.
                customerQueryRq.ORCustomerListQuery.CustomerListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);


                IMsgSetResponse lMsgSetResponse = sessionManager.DoRequests(lMsgSetRequest);

                for (int i = 0; i < lMsgSetRequest.RequestList.Count; i++)
                {
                    IResponse response = lMsgSetResponse.ResponseList.GetAt(i);

                    if (response != null && response.Detail != null)
                    {
                        ICustomerRetList Response = (ICustomerRetList)response.Detail;

                        for (int ctr = 0; ctr < Response.Count; ctr++)
                        {
                            ICustomerRet details = Response.GetAt(ctr);
                            CustomerDto customer = new CustomerDto();
                            if (details != null)
                            {
                                customer.FillVendorFromReponse(details, true);
                                customers.Add(customer);
                            }
                        }
                    }
                }
                return customers;
            }
            catch (Exception lException)
            {
                MessageBox.Show(lException.Message);
                if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                else if (connectionOpen) sessionManager.CloseConnection();
                sessionBegun = false;
                return null;
            }
            finally
            {
                if(sessionManager != null)
                {
                    if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                    CloseQBApp();
                }
            }
        }

        public IMsgSetRequest GetLatestMsgSetRequest(QBSessionManager qbSession)
        {
            // Builds a request set for the US edition at qbXML version 3.0; every reader starts
            // its query from this.
            return qbSession.CreateMsgSetRequest("US", 3, 0);
        }

        #region Bill
        private List<BillDto> GetBillForCompany(string company)
        {
            bool sessionBegun = false;
            bool connectionOpen = false;
            try
            {
                List<BillDto> bills = new List<BillDto>();

                sessionManager = new QBSessionManager();

                sessionManager.OpenConnection("", QuickBookApplciationName);
                connectionOpen = true;
                sessionManager.BeginSession(company, ENOpenMode.omDontCare);
                sessionBegun = true;
                IMsgSetRequest lMsgSetRequest = GetLatestMsgSetRequest(sessionManager);
                // No filter is set, so the query requests every bill the file holds.
                lMsgSetRequest.AppendBillQueryRq();


                IMsgSetResponse lMsgSetResponse = sessionManager.DoRequests(lMsgSetRequest);

                for (int i = 0; i < lMsgSetRequest.RequestList.Count; i++)
                {
                    IResponse response = lMsgSetResponse.ResponseList.GetAt(i);

                    if (response != null && response.Detail != null)
                    {
                        IBillRetList Response = (IBillRetList)response.Detail;

                        for (int ctr = 0; ctr < Response.Count; ctr++)
                        {
                            IBillRet details = Response.GetAt(ctr);
                            if(details != null)
                            {
                                // ToDtoBill may return null, and such records are left out.
                                BillDto bill = details.ToDtoBill();
                                if (bill != null)
                                {
                                    bills.Add(bill);
                                }
                            }
                        }
                    }
                }
                return bills;
            }
            catch (Exception lException)
            {
                MessageBox.Show(lException.Message);
                if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                else if (connectionOpen) sessionManager.CloseConnection();
                sessionBegun = false;
                return null;
            }
            finally
            {
                if (sessionManager != null)
                {
                    if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                    CloseQBApp();
                }
            }
        }
        #endregion

        #region Invoice

        private List<InvoiceDto> GetInvoiceForCompany(string company)
        {
            bool sessionBegun = false;
            bool connectionOpen = false;
            try
            {
                List<InvoiceDto> invoices = new List<InvoiceDto>();

                sessionManager = new QBSessionManager();

                sessionManager.OpenConnection("", QuickBookApplciationName);
                connectionOpen = true;
                sessionManager.BeginSession(company, ENOpenMode.omDontCare);
                sessionBegun = true;
                IMsgSetRequest lMsgSetRequest = GetLatestMsgSetRequest(sessionManager);
                // No filter is set, so every invoice in the file is requested.
                lMsgSetRequest.AppendInvoiceQueryRq();


                IMsgSetResponse lMsgSetResponse = sessionManager.DoRequests(lMsgSetRequest);

                for (int i = 0; i < lMsgSetRequest.RequestList.Count; i++)
                {
                    IResponse response = lMsgSetResponse.ResponseList.GetAt(i);

                    if (response != null && response.Detail != null)
                    {
                        IInvoiceRetList Response = (IInvoiceRetList)response.Detail;

                        for (int ctr = 0; ctr < Response.Count; ctr++)
                        {
                            IInvoiceRet details = Response.GetAt(ctr);
                            if (details != null)
                            {
                                // ToDto may return null, and those records are left out.
                                InvoiceDto invoice = details.ToDto();
                                if (invoice != null)
                                {
                                    invoices.Add(invoice);
                                }
                            }
                        }
                    }
                }
                return invoices;
            }
            catch (Exception lException)
            {
                MessageBox.Show(lException.Message);
                if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                else if (connectionOpen) sessionManager.CloseConnection();
                sessionBegun = false;

                return null;
            }
            finally
            {
                if (sessionManager != null)
                {
                    if (sessionBegun) { sessionManager.EndSession(); sessionManager.CloseConnection(); }
                    CloseQBApp();
                }
            }
        }

        /// <summary>
        /// Uses the same per-file loop as GetAllVendors. It returns null when no files are
        /// configured; otherwise it returns the invoices of every company that answered, in file
        /// order.
        /// </summary>
        public List<InvoiceDto> GetInvoices()
        {
            if (this.Settings == null || this.Settings.QuickBooks == null || !this.Settings.QuickBooks.Any()) return null;
            List<InvoiceDto> invoices = new List<InvoiceDto>();
            foreach (QBFileDto qbFile in this.Settings.QuickBooks)
            {
                this.QuickBookFile = qbFile.File;
                var invoicesForCompany = GetInvoiceForCompany(this.QuickBookFile);
                if (invoicesForCompany != null && invoicesForCompany.Any())
                {
                    invoices.AddRange(invoicesForCompany);
                }
            }
            return invoices;
        }

        /// <summary>
        /// Collects bills from each configured file in order; a file whose read failed contributes
        /// nothing.
        /// </summary>
        public List<BillDto> GetBills()
        {
            if (this.Settings == null || this.Settings.QuickBooks == null || !this.Settings.QuickBooks.Any()) return null;
            List<BillDto> bills = new List<BillDto>();
            foreach (QBFileDto qbFile in this.Settings.QuickBooks)
            {
                this.QuickBookFile = qbFile.File;
                var billsForCompany = GetBillForCompany(this.QuickBookFile);
                if (billsForCompany != null && billsForCompany.Any())
                {
                    bills.AddRange(billsForCompany);
                }
            }
            return bills;
        }
        #endregion

        public void Dispose()
        {
            // Only drops the reference to the last session manager; the readers' finally blocks
            // have already ended their sessions.
            this.sessionManager = null;
        }
    }
}
