/*
 * Reads the vendors of the configured QuickBooks company files through the accounts controller and
 * reports the count in Message. Load runs on construction and again on each Refresh, replacing the
 * list.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks vendors tab: the vendors of the company files, read from QuickBooks.
    /// </summary>
    public class QuickBookVendorsViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;
        private List<VendorDto> m_vendors;
        private string m_message;

        public QuickBookVendorsViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Vendors";
            this.RefreshCommand = new RelayCommand(this.Load);
            // Load runs in the constructor, so vendors are read as soon as the view model is
            // built.
            this.Load();
        }

        public List<VendorDto> Vendors
        {
            get { return this.m_vendors; }
            private set { this.m_vendors = value; this.RaisePropertyChanged("Vendors"); }
        }

        public string Message
        {
            get { return this.m_message; }
            private set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        public RelayCommand RefreshCommand { get; private set; }

        private void Load()
        {
            this.Vendors = this.controller.GetVendors();
            // A null vendor list counts as zero, giving the no-rows text while Vendors itself
            // stays null.
            this.Message = QuickBookBrowserViewModel.ReadMessage(this.Vendors == null ? 0 : this.Vendors.Count, "vendors");
        }
    }
}
