/*
 * Reads the invoices and bills of the configured QuickBooks company files through the accounts
 * controller and reports how many were read. Load runs on construction and on each Refresh, and
 * both lists are replaced rather than merged.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks invoices and bills tab: those of the company files, read from QuickBooks.
    /// </summary>
    public class QuickBookInvoicesViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;
        private List<InvoiceDto> m_invoices;
        private List<BillDto> m_bills;
        private string m_message;

        public QuickBookInvoicesViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Invoices and Bills";
            this.RefreshCommand = new RelayCommand(this.Load);
            this.Load();
        }

        public List<InvoiceDto> Invoices
        {
            get { return this.m_invoices; }
            private set { this.m_invoices = value; this.RaisePropertyChanged("Invoices"); }
        }

        public List<BillDto> Bills
        {
            get { return this.m_bills; }
            private set { this.m_bills = value; this.RaisePropertyChanged("Bills"); }
        }

        public string Message
        {
            get { return this.m_message; }
            private set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        public RelayCommand RefreshCommand { get; private set; }

        private void Load()
        {
            IEnumerable<InvoiceDto> invoices = this.controller.GetAllInvoices();
            IEnumerable<BillDto> bills = this.controller.GetAllBills();
            // A null result becomes an empty list, so neither list is null after Load and their
            // counts can be added directly.
            this.Invoices = invoices == null ? new List<InvoiceDto>() : invoices.ToList();
            this.Bills = bills == null ? new List<BillDto>() : bills.ToList();
            // One message covers both lists. For example, 3 invoices and 2 bills give "5 invoices
            // and bills.", and the no-rows text appears only when both lists are empty.
            this.Message = QuickBookBrowserViewModel.ReadMessage(this.Invoices.Count + this.Bills.Count, "invoices and bills");
        }
    }
}
