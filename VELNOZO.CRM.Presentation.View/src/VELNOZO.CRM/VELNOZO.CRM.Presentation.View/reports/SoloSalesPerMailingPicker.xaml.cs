using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Sales per mailing picker: mailings, campaigns, reps, orders shown and payments
    /// </summary>
    public partial class SoloSalesPerMailingPicker : Window
    {
        /// <summary>
        /// lbPayments copies its selection into a SoloSalesPerMailingPickerModel. Set the
        /// DataContext to that type before a payment is picked.
        /// </summary>
        public SoloSalesPerMailingPicker()
        {
            InitializeComponent();
        }

        // the picked payment types (none: all of them)
        private void lbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((SoloSalesPerMailingPickerModel)DataContext).SelectedPaymentTypes = lbPayments.SelectedItems.Cast<PaymentTypeDto>().ToList();
        }
    }
}
