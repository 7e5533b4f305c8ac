/*
 * Reads the customers of the configured QuickBooks company files through the accounts controller
 * and reports the count in Message. Load runs once on construction and again on each Refresh,
 * replacing the whole list each time.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks customers tab: the customers of the company files, read from QuickBooks.
    /// </summary>
    public class QuickBookCustomersViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;
        private List<CustomerDto> m_customers;
        private string m_message;

        public QuickBookCustomersViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Customers";
            // Refresh reuses Load, so it reads everything again rather than merging with the
            // current list.
            this.RefreshCommand = new RelayCommand(this.Load);
            this.Load();
        }

        public List<CustomerDto> Customers
        {
            get { return this.m_customers; }
            private set { this.m_customers = value; this.RaisePropertyChanged("Customers"); }
        }

        /// <summary>How many were read, or that QuickBooks gave none (not installed, or the file not opened).</summary>
        public string Message
        {
            get { return this.m_message; }
            private set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        public RelayCommand RefreshCommand { get; private set; }

        private void Load()
        {
            this.Customers = this.controller.GetCustomers();
            // A null result counts as zero rows, so Message shows the no-rows text while Customers
            // stays null.
            this.Message = QuickBookBrowserViewModel.ReadMessage(this.Customers == null ? 0 : this.Customers.Count, "customers");
        }
    }
}
