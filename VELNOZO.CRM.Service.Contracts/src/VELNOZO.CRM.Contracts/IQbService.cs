/*
 * A service that returns customers, vendors, invoices and bills as DTO lists and builds QBFC11Lib
 * requests from a session manager. Dispose is declared directly rather than through IDisposable,
 * so using blocks do not apply.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using QBFC11Lib;
using System.Collections.Generic;

namespace VELNOZO.CRM.Service.Contracts
{
    public interface IQbService
    {
        void Dispose();

        List<CustomerDto> GetAllCustomers();

        List<VendorDto> GetAllVendors();

        IMsgSetRequest GetLatestMsgSetRequest(QBSessionManager sessionManager);

        string QuickBookFile { get; }

        List<InvoiceDto> GetInvoices();

        List<BillDto> GetBills();

        UserSettingDto Settings { get; set; }
    }
}
