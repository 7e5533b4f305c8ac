using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Sales by rep summary by mailings: year or dates, team and reps, magazine and envelope mailings, campaigns and payments
    /// </summary>
    public partial class SalesByRepSumPicker1 : Window
    {
        /// <summary>
        /// lbPayments writes into a SalesByRepSumModel1, so that must be the DataContext before a
        /// payment is picked.
        /// </summary>
        public SalesByRepSumPicker1()
        {
            InitializeComponent();
        }

        public delegate void PublChecked();
        /// <summary>
        /// Carries no data; listeners read the picked publication themselves.
        /// </summary>
        public event PublChecked OnPublChecked;
        // the magazine mailings of the picked publication
        private void cbPubl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OnPublChecked != null)
                OnPublChecked();
        }

        // the selected rows are the checked mailings
        private void DataGr_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every row is rewritten on each change, so IsChecked mirrors the grid selection,
            // including rows just deselected. Every item must be a MailingDto, or the cast throws.
            foreach (MailingDto mailing in DataGr.Items)
                mailing.IsChecked = DataGr.SelectedItems.Contains(mailing);
        }

        // the picked payment types (none: all of them)
        private void lbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((SalesByRepSumModel1)DataContext).SelectedPaymentTypes = lbPayments.SelectedItems.Cast<PaymentTypeDto>().ToList();
        }
    }
}
