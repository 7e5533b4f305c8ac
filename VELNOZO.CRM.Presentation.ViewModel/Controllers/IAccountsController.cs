/*
 * Declares the calls of the QuickBooks accounts screens. It reads, validates and saves the list of
 * company files, and fetches the customer, vendor, invoice and bill lists.
 */
using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.ViewModel.Controllers
{
    /// <summary>
    /// The Accounts screen controller, as the container hands it out.
    /// </summary>
    public interface IAccountsController
    {
        bool ValidateQuickBookFiles();
        List<CustomerDto> GetCustomers();
        List<VendorDto> GetVendors();
        IEnumerable<InvoiceDto> GetAllInvoices();
        IEnumerable<BillDto> GetAllBills();
        List<QBFileDto> GetQuickBookFileList();
        bool SaveQuickBookFileList(List<QBFileDto> files);
        QBHelper GetQBHelper();
    }
}
