/*
 * Routes messenger messages about quick book data to the screens that show them, and gives those
 * screens the data calls they need. The constructor resolves four services from the Unity
 * container and then registers both message handlers. For the customer, vendor and invoice lists,
 * the handler first checks that the saved settings name at least one quick book file. It then asks
 * the user to confirm, and only then adds a document tab to DocumentsList and makes it active in
 * DockManager. The Get methods copy the saved settings into the quick book service when it has
 * none, then query it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AvalonDock;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common.Base;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Common.Base.Controllers;
using Spaxsys.Controls;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    /// Accounts controller
    /// </summary>
    public class AccountsController : ControllerBase, IAccountsController
    {
        #region Declarations

        /// <summary>
        /// Reads and writes the user settings whose QuickBooks list holds the chosen quick book
        /// files; its Read result is also handed to quickBookService as Settings.
        /// </summary>
        readonly ISettingsService settingsService;

        /// <summary>
        /// Replaced on every ShowQuickBooks call; quickBookBrowserView is the window that
        /// CloseQuickBookBrowserView closes.
        /// </summary>
        QuickBookBrowserViewModel quickBookBrowserViewModel;
        DialogWindow quickBookBrowserView;
        IProfileController profileController;
        readonly IDomainModelService domainModelService;
        readonly IQbService quickBookService;
        /// <summary>
        /// The customer and vendor view models and views are created on first request and kept, so
        /// later requests reuse the same instances and use their titles to find an open tab.
        /// </summary>
        QuickBookCustomersViewModel quickBookCustomersViewModel;
        QuickBookVendorsViewModel quickBookVendorsViewModel;
        QuickBookCustomers quickBookCustomersView;
        QuickBookVendors quickBookVendorsView;

        #endregion

        #region Constructors

        /// <summary>
        /// Commmon Quick Book Controller
        /// </summary>
        public AccountsController()
        {
            // Services are resolved before RegisterMessages, so any message delivered after
            // construction finds them set.
            domainModelService = Unity.ResolveFor<IDomainModelService>();
            profileController = Unity.ResolveFor<IProfileController>();
            quickBookService = Unity.ResolveFor<IQbService>();
            settingsService = Unity.ResolveFor<ISettingsService>();

            RegisterMessages();
        }

        #endregion

        #region Interface Methods

        void RegisterMessages()
        {
            // Registering with this as recipient ties both subscriptions to this instance; each
            // handler runs for every broadcast of its enum type.
            Messenger.Default.Register<Messages>(this, Messagehandler);
            Messenger.Default.Register<ExtraMessages>(this, MessageHandlerExtra);
        }

        void MessageHandlerExtra(ExtraMessages message)
        {
            switch (message)
            {
                // Builds a fresh QBMap for each OpenQBMap message and calls its Test method; the
                // instance is not kept afterwards.
                case ExtraMessages.OpenQBMap:

                    var qbmap = new QBMap();
                    qbmap.Test();

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true for any answer other than No.
        /// </summary>
        bool QuickBookWarning()
        {
            var result = MessageBox.Show("This operation may take several minutes, do you want to continue?", "Quick Book Load", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

            if (result == MessageBoxResult.No)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three list cases share one gate: with no saved quick book files an error box is
        /// shown and nothing opens, and a No at the warning also stops; otherwise a document tab is
        /// shown.
        /// </summary>
        void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.ShowCustomersList:

                    if (!ValidateQuickBookFiles())
                    {
                        MessageBox.Show("There are no quick book file(s) selected, please add at least one quick book file.", "Quick Book Load", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    if (!QuickBookWarning())
                    {
                        return;
                    }

                    DocumentContent qbcCntent;

                    // First request: build the view model, bind a new view to it, and wrap it in a
                    // tab titled from the view model. Closed is hooked so the tab leaves
                    // DocumentsList when it closes.
                    if (quickBookCustomersViewModel == null)
                    {
                        quickBookCustomersViewModel = new QuickBookCustomersViewModel(this);
                        quickBookCustomersView = new QuickBookCustomers();
                        quickBookCustomersView.DataContext = quickBookCustomersViewModel;
                        qbcCntent = new DocumentContent { Content = quickBookCustomersView, Title = quickBookCustomersViewModel.Title };
                        qbcCntent.Closed += NewDocumentClosed;
                        DocumentsList.Add(qbcCntent);
                        DockManager.ActiveContent = qbcCntent;
                    }
                    else
                    {
                        // Later requests: if a tab with the view model's title is still in
                        // DocumentsList it is only activated. Matching is by title alone.
                        var dmc = DocumentsList.Where(doc => doc.Title == quickBookCustomersViewModel.Title).FirstOrDefault();
                        if (dmc != null)
                        {
                            DockManager.ActiveContent = dmc;
                            return;
                        }

                        // The earlier tab was closed and removed, so the kept view is wrapped in a
                        // new DocumentContent; the same view and view model are reused rather than
                        // rebuilt.
                        qbcCntent = new DocumentContent { Content = quickBookCustomersView, Title = quickBookCustomersViewModel.Title };
                        qbcCntent.Closed += NewDocumentClosed;
                        DocumentsList.Add(qbcCntent);
                        DockManager.ActiveContent = qbcCntent;
                    }
                    break;
                case Messages.ShowVendorsList:

                    if (!ValidateQuickBookFiles())
                    {
                        MessageBox.Show("There are no quick book file(s) selected, please add at least one quick book file.", "Quick Book Load", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    if (!QuickBookWarning())
                    {
                        return;
                    }

                    DocumentContent qbvCntent;

                    // Same create-or-reuse flow as customers, keyed by the vendors view model's
                    // title.
                    if (quickBookVendorsViewModel == null)
                    {
                        quickBookVendorsViewModel = new QuickBookVendorsViewModel(this);
                        quickBookVendorsView = new QuickBookVendors();
                        quickBookVendorsView.DataContext = quickBookVendorsViewModel;
                        qbvCntent = new DocumentContent { Content = quickBookVendorsView, Title = quickBookVendorsViewModel.Title };
                        qbvCntent.Closed += NewDocumentClosed;
                        DocumentsList.Add(qbvCntent);
                        DockManager.ActiveContent = qbvCntent;
                    }
                    else
                    {
                        var dmv = DocumentsList.Where(doc => doc.Title == quickBookVendorsViewModel.Title).FirstOrDefault();
                        if (dmv != null)
                        {
                            DockManager.ActiveContent = dmv;
                            return;
                        }

                        qbvCntent = new DocumentContent { Content = quickBookVendorsView, Title = quickBookVendorsViewModel.Title };
                        qbvCntent.Closed += NewDocumentClosed;
                        DocumentsList.Add(qbvCntent);
                        DockManager.ActiveContent = qbvCntent;
                    }
                    break;

                case Messages.ShowQuickBookBrowserView:
                    ShowQuickBooks();
                    break;


                case Messages.CloseQuickBookBrowserView:
                    // quickBookBrowserView is null until ShowQuickBooks has run, so this check
                    // keeps a close request made before then from throwing.
                    if (quickBookBrowserView != null)
                    {
                        quickBookBrowserView.Close();
                    }
                    break;

                case Messages.ShowInvoicesAndBills:

                    if (!ValidateQuickBookFiles())
                    {
                        MessageBox.Show("There are no quick book file(s) selected, please add at least one quick book file.", "Quick Book Load", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }

                    if (!QuickBookWarning())
                    {
                        return;
                    }

                    // Unlike customers and vendors, every request builds a new view model and tab,
                    // so repeated requests open several invoice tabs.
                    var qbiModel = new QuickBookInvoicesViewModel(this);
                    var qbiContent = new DocumentContent { Content = new QuickBookInvoices { DataContext = qbiModel }, Title = qbiModel.Title };
                    qbiContent.Closed += NewDocumentClosed;
                    DocumentsList.Add(qbiContent);
                    DockManager.ActiveContent = qbiContent;
                    break;

                default:

                    break;
            }
        }

        /// <summary>
        /// Saves a new UserSettingDto holding only the given file list; any exception from Save is
        /// caught and reported as false.
        /// </summary>
        public bool SaveQuickBookFileList(List<QBFileDto> files)
        {
            try
            {
                var us = new UserSettingDto();
                us.QuickBooks = files;
                settingsService.Save(us);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the saved QuickBooks list, or null when Read returns null or throws; callers get
        /// the same null in both cases.
        /// </summary>
        public List<QBFileDto> GetQuickBookFileList()
        {
            try
            {
                var quickbookList = settingsService.Read();
                if (quickbookList != null)
                {
                    return quickbookList.QuickBooks;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        void ShowQuickBooks()
        {
            // A new view model and window are built on each call; ShowDialog blocks until the
            // window closes, for example through a CloseQuickBookBrowserView message.
            quickBookBrowserViewModel = new QuickBookBrowserViewModel(this);
            quickBookBrowserView = new DialogWindow()
            {
                Title = "Quick Books",
                Content = new QuickBookBrowserView(),
                DataContext = quickBookBrowserViewModel
            };

            quickBookBrowserView.ShowDialog();
        }
        public List<CustomerDto> GetCustomers()
        {
            // Settings are read only when the service has none; once set, the service keeps that
            // copy until ValidateQuickBookFiles reloads it.
            if (quickBookService.Settings == null)
                quickBookService.Settings = settingsService.Read();

            return quickBookService.GetAllCustomers();
        }
        public bool ValidateQuickBookFiles()
        {
            try
            {
                // Unlike the Get methods, this always rereads the settings and overwrites
                // quickBookService.Settings, so each list request in Messagehandler refreshes the
                // service before loading. For example, a null QuickBooks list and an empty one
                // both give false, as does any exception.
                quickBookService.Settings = settingsService.Read();
                if (quickBookService.Settings == null)
                    return false;

                if (quickBookService.Settings.QuickBooks == null || !quickBookService.Settings.QuickBooks.Any())
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        public List<VendorDto> GetVendors()
        {
            if (quickBookService.Settings == null)
                quickBookService.Settings = settingsService.Read();

            // Only GetVendors repeats the file check here; it shows the error box itself and
            // returns null instead of querying the service.
            if(quickBookService.Settings.QuickBooks==null  || !quickBookService.Settings.QuickBooks.Any())
            {
                MessageBox.Show("There are no quick book file(s) selected, please add at least one quick book file.", "Quick Book Load", MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }

            return quickBookService.GetAllVendors();
        }
        /// <summary>
        /// Invoices and bills follow GetCustomers: settings are loaded only if missing, then the
        /// result comes straight from the service.
        /// </summary>
        public IEnumerable<InvoiceDto> GetAllInvoices()
        {
            if (quickBookService.Settings == null)
                quickBookService.Settings = settingsService.Read();

            return quickBookService.GetInvoices();
        }
        public IEnumerable<BillDto> GetAllBills()
        {
            if (quickBookService.Settings == null)
                quickBookService.Settings = settingsService.Read();

            return quickBookService.GetBills();

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// New Document Closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NewDocumentClosed(object sender, EventArgs e)
        {
            // sender is the DocumentContent whose Closed event fired, so removing it keeps
            // DocumentsList matching the open tabs. The customer and vendor title lookups rely on
            // this to tell a closed tab from an open one.
            var tempDocument = sender as DocumentContent;
            DocumentsList.Remove(tempDocument);
        }

        #endregion

        /// <summary>
        /// The QuickBooks lists of the mapping (classes, items, taxes, reps, accounts, templates, terms, currencies)
        /// </summary>
        public QBHelper GetQBHelper()
        {
            // Builds a new QBHelper on every call from three values supplied by the domain model
            // service; nothing is cached here.
            return new QBHelper(domainModelService.GetQBConnStrVelnozo(), domainModelService.GetConnStrForAfapter(), domainModelService.GetIsTest());
        }

        #region IDisposable
        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
        }
        #endregion

    }


}
