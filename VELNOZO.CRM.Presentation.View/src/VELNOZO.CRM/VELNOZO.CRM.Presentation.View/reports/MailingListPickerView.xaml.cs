/*
 * Code-behind for a mailing-list picker bound to a MailingListPickerViewModel. The host sets
 * UsersDict, MDI, LogID and YearsList, then calls the Fill and Make methods to populate and shape
 * the lists. Controls report back through three events carrying the contract index, the
 * unformatted flag, and the checked years with the selected publication id. MakeSingleSelection
 * switches on single mode, in which checking a mailing unchecks the rest.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Mailing-list picker; its DataContext is a MailingListPickerViewModel. OK / Cancel record the choice on the model
    ///     and close the picker.
    /// </summary>
    public partial class MailingListPickerView : Window
    {
        public delegate void ContractChanged(int index);
        public delegate void UnformattedRep(bool b);
        public delegate void MultiYearChanged(string year_list, int publ_id);

        public event ContractChanged OnContractChanged;
        public event UnformattedRep OnUnformattedRep;
        public event MultiYearChanged OnMultiYearChanged;

        /// <summary>
        /// Set only by MakeSingleSelection and read by Mailing_Click.
        /// </summary>
        private bool m_single;

        public MailingListPickerView()
        {
            InitializeComponent();
        }

        public bool IsTeam { get; set; }
        public Dictionary<int, string> UsersDict { get; set; }
        public int MDI { get; set; }
        public int LogID { get; set; }
        public List<int> YearsList { get; set; }

        private MailingListPickerViewModel Model
        {
            // Null when DataContext is not that view model.
            get { return DataContext as MailingListPickerViewModel; }
        }

        // the single-rep list: the users of UsersDict (reps or coordinators); a rep (mdiversion 1) himself
        public void FillUsersCombo(bool coords)
        {
            // Does nothing until both Model and UsersDict are set; LogID is passed when MDI is 1,
            // otherwise 0.
            if (Model != null && UsersDict != null)
                Model.SetSingleReps(UsersDict, MDI == 1 ? LogID : 0);
        }

        public void FillMultiYearCombo()
        {
            // A null YearsList yields an empty list; ShowYears_Click later reads the check state
            // of these wrappers.
            lbYears.ItemsSource = (YearsList ?? new List<int>()).Select(y => new MailingYearsDTO { Year = y }).ToList();
        }

        public void MakeUnformattedRepVisible(bool b)
        {
            chbUnformatted.Visibility = b ? Visibility.Visible : Visibility.Collapsed;
            // Hiding also unchecks the box, so listeners hear false whenever it is hidden.
            if (!b)
                chbUnformatted.IsChecked = false;
            if (OnUnformattedRep != null)
                OnUnformattedRep(chbUnformatted.IsChecked == true);
        }

        public void MakeContractsVisible(bool b)
        {
            cbContracts.Visibility = b ? Visibility.Visible : Visibility.Collapsed;
            lblContracts.Visibility = cbContracts.Visibility;
        }

        // a rep (mdiversion 1) reports on himself only
        public void EnableAll(int mdiversion)
        {
            cbUsers.IsEnabled = mdiversion != 1;
            lbReps.IsEnabled = mdiversion != 1;
        }

        public bool IsReportUnFormatted()
        {
            return chbUnformatted.IsChecked == true;
        }

        public int SelectedIndex()
        {
            return cbContracts.SelectedIndex;
        }

        public void CustomizeSelectedUnits()
        {
        }

        // one mailing at a time
        public void MakeSingleSelection()
        {
            m_single = true;
        }

        private void cbContracts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected.
            if (OnContractChanged != null)
                OnContractChanged(cbContracts.SelectedIndex);
        }

        // the picked payment types (none: all)
        private void lbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Model.SelectedPaymentTypes = lbPayments.SelectedItems.Cast<PaymentTypeDto>().ToList();
        }

        private void chbUnformatted_Click(object sender, RoutedEventArgs e)
        {
            if (OnUnformattedRep != null)
                OnUnformattedRep(chbUnformatted.IsChecked == true);
        }

        private void ShowYears_Click(object sender, RoutedEventArgs e)
        {
            // The cast expects the List<MailingYearsDTO> set by FillMultiYearCombo; checked years
            // are joined by commas in list order, and 0 is sent as the publication id when there
            // is no model or no publication.
            var years = ((List<MailingYearsDTO>)lbYears.ItemsSource).Where(p => p.IsChecked).Select(p => p.Year.ToString());
            if (OnMultiYearChanged != null)
                OnMultiYearChanged(string.Join(",", years), Model != null && Model.SelectedPubl != null ? Model.SelectedPubl.id : 0);
        }

        private void Mailing_Click(object sender, RoutedEventArgs e)
        {
            var mailing = ((FrameworkElement)sender).DataContext as MailingDto;
            // Acts only in single mode and only when the clicked mailing is now checked, so
            // unchecking one leaves the others as they are.
            if (!m_single || mailing == null || !mailing.IsChecked || Model == null)
                return;
            // Clears every other mailing in the model's grid list, then refreshes the grid so
            // their boxes redraw.
            foreach (MailingDto m in Model.GridList.Where(p => p != mailing))
                m.IsChecked = false;
            dataGridMailings.Items.Refresh();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
