/*
 * Main window code-behind that turns menu clicks into either messenger broadcasts or dialogs of
 * the client list controller. Items carrying a Messages or ExtraMessages value in their Tag go
 * through SendMessage; only Messages values are also recorded in the RibbonViewModel's CommandList
 * before being sent. The other handlers ask for a number or text in a small modal box built by
 * AskText, and cancel or bad input means nothing opens. Controllers are resolved from the shared
 * ControllerBase.Container at each click.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Presentation.ViewModel;

namespace VELNOZO.CRM
{
    /// <summary>
    ///     The main window: the menu (each item sends its message to the controllers) and the docking manager of the tabs
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // the production grid fits itself to the window
            SizeChanged += (s, e) => Messenger.Default.Send(Messages.WinResize);
        }

        private void SendMessage(object sender, RoutedEventArgs e)
        {
            // The Tag is set on the menu item in XAML; a null Tag or one of any other type makes
            // the click do nothing.
            object tag = ((MenuItem)sender).Tag;
            if (tag is Messages)
            {
                // The command is recorded before it is sent, so any handler reacting to the
                // message can already find it in CommandList.
                ControllerBase.Container.Resolve<RibbonViewModel>().CommandList.Add((Messages)tag);
                // The cast fixes the generic type to Messages, so handlers registered for Messages
                // receive it; sending the unboxed object would target handlers of object instead.
                Messenger.Default.Send((Messages)tag);
            }
            else if (tag is ExtraMessages)
            {
                Messenger.Default.Send((ExtraMessages)tag);
            }
        }

        /// <summary>
        /// A property, so every use goes back to the container rather than holding a reference in
        /// the window.
        /// </summary>
        private static ClientListController Clients
        {
            get { return ControllerBase.Container.Resolve<ClientListController>(); }
        }

        /// <summary>
        /// Same pattern as the handlers below: a cancelled box or text that is not an integer opens
        /// no dialog.
        /// </summary>
        private void EditEnvOrder(object sender, RoutedEventArgs e) { int n; if (AskNumber("Order number", out n)) Clients.ShowEditEnvOrderDlg(n); }
        private void AddEnvOrder(object sender, RoutedEventArgs e) { Clients.ShowAddEnvOrderDlg(); }
        private void AddCoverOrder(object sender, RoutedEventArgs e) { Clients.ShowAddCoverOrderDlg(); }
        private void EditCoverOrder(object sender, RoutedEventArgs e) { int n; if (AskNumber("Cover order number", out n)) Clients.ShowEditCoverOrderDlg(n); }
        private void EditCoverDocket(object sender, RoutedEventArgs e) { int n; if (AskNumber("Docket number", out n)) Clients.ShowEditCoversDock(n); }
        /// <summary>
        /// Opens a new SQLUtils on the configured connection string, reads the print data of the
        /// docket and hands it straight to the report host for printing.
        /// </summary>
        private void PrintEnvDocket(object sender, RoutedEventArgs e) { int n; if (AskNumber("Docket number", out n)) ControllerBase.Container.Resolve<ReportHostController>().PrintDocket(new Utils.SQLUtils(Utils.Config.getSqlConnectionString()).GetDockPrintData(n)); }
        private void EmailClient(object sender, RoutedEventArgs e) { int n; if (AskNumber("Client id", out n)) Clients.ShowEmailDlg(n); }
        /// <summary>
        /// The comma list is passed on as typed, unparsed; a blank entry or cancel stops here.
        /// </summary>
        private void EditCoverDockets(object sender, RoutedEventArgs e) { string d = AskText("Docket numbers (1,2,3)"); if (!string.IsNullOrEmpty(d)) Clients.ShowEditCoversMultiDockets(d); }
        /// <summary>
        /// false opens the coordinator dockets for approval, and true in EditCoordDockets for
        /// editing.
        /// </summary>
        private void ApproveCoordDockets(object sender, RoutedEventArgs e) { string d = AskText("Docket numbers awaiting approval (1,2,3)"); if (!string.IsNullOrEmpty(d)) Clients.ShowCoordMultiDockets(d, false); }
        private void EditCoordDockets(object sender, RoutedEventArgs e) { string d = AskText("Coordinator docket numbers (1,2,3)"); if (!string.IsNullOrEmpty(d)) Clients.ShowCoordMultiDockets(d, true); }
        private void ContractStatus(object sender, RoutedEventArgs e) { int n; if (AskNumber("Envelope order number", out n)) Clients.ShowContractStatusDlg(n); }
        private void SplitDrop(object sender, RoutedEventArgs e)
        {
            int docket;
            // Stops before the second box, so a bad docket number never asks for a drop id.
            if (!AskNumber("Docket number", out docket))
                return;
            string drop = AskText("Drop id");
            if (!string.IsNullOrEmpty(drop))
                Clients.ShowSplitDropDlg(docket, drop);
        }
        private void SoloTerms(object sender, RoutedEventArgs e) { int n; if (AskNumber("Envelope order number", out n)) Clients.ShowSoloTermsDlg(n); }
        private void AddDigitalOrder(object sender, RoutedEventArgs e) { int n; if (AskNumber("Sales header id", out n)) Clients.ShowAddDigitalOrderDlg(n); }
        private void EditDigitalOrder(object sender, RoutedEventArgs e) { int n; if (AskNumber("Sales header id", out n)) Clients.ShowEditDigitalOrderDlg(n); }
        private void EditSalesHeader(object sender, RoutedEventArgs e) { int n; if (AskNumber("Sales header id", out n)) Clients.ShowEditSalesHeaderDlg(n); }
        private void Inventory(object sender, RoutedEventArgs e) { int n; if (AskNumber("Docket number", out n)) Clients.ShowInventoryDlg(n); }
        private void AddPrintOrder(object sender, RoutedEventArgs e) { Clients.ShowAddPrintOrder(); }
        private void AddPrintOrderDocket(object sender, RoutedEventArgs e) { int n; if (AskNumber("Print order id", out n)) Clients.ShowAddPrintOrderDocketDlg(n); }
        private void QBCompare(object sender, RoutedEventArgs e) { Clients.ShowQBComparePicker(); }
        /// <summary>
        /// false creates the QuickBooks invoice, true in QBInvoiceEdit edits it.
        /// </summary>
        private void QBInvoice(object sender, RoutedEventArgs e) { int n; if (AskNumber("Sales header id", out n)) Clients.ShowInvoiceQBMakerDlg(n, false); }
        private void QBInvoiceEdit(object sender, RoutedEventArgs e) { int n; if (AskNumber("Sales header id", out n)) Clients.ShowInvoiceQBMakerDlg(n, true); }

        /// <summary>
        ///     The number an order / docket / client entry opens
        /// </summary>
        private bool AskNumber(string title, out int number)
        {
            // An out parameter must be set on every path; it stays 0 when the box is cancelled.
            number = 0;
            string text = AskText(title);
            // For example " 42 " is trimmed by AskText to "42" and gives 42 and true; "4a", an
            // empty entry or cancel (null) give false.
            return text != null && int.TryParse(text, out number);
        }

        private string AskText(string title)
        {
            var box = new TextBox { Width = 150, Margin = new Thickness(8) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(8) };
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(box);
            panel.Children.Add(ok);
            // With Owner set, the box is centred on the main window and stays above it while
            // modal.
            var win = new Window { Title = title, Owner = this, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            // Setting DialogResult closes the box and makes ShowDialog return true; IsDefault lets
            // Enter click OK, while closing by the title bar returns false.
            ok.Click += (s, a) => win.DialogResult = true;
            box.Focus();
            // OK on a blank box gives an empty string, cancel gives null; callers treat both as no
            // input.
            return win.ShowDialog() == true ? box.Text.Trim() : null;
        }

        private void ShowUserTree(object sender, RoutedEventArgs e)
        {
            ControllerBase.Container.Resolve<ProfileController>().ShowUserMappingDialog(this);
        }

        /// <summary>
        ///     The personal notes of the user: edited in the grid, saved or deleted through the profile controller
        /// </summary>
        private void ShowNotes(object sender, RoutedEventArgs e)
        {
            var profile = ControllerBase.Container.Resolve<ProfileController>();
            // Reads the current user's id, so the profile must already hold user details when the
            // menu is used.
            var model = new PersonalNotesModel(profile, profile.CurrentUserProfile.UserDetails.id);
            // ShowDialog blocks until the notes window closes.
            new Presentation.View.PersonalNotesView { Owner = this, DataContext = model }.ShowDialog();
        }

        // the approval of the covers of cover dockets
        private void CoverDocketApprovals(object sender, RoutedEventArgs e) { string d = AskText("Cover docket numbers (1,2,3)"); if (!string.IsNullOrEmpty(d)) Clients.ShowCoversApprovalDlg(d); }
    }
}
