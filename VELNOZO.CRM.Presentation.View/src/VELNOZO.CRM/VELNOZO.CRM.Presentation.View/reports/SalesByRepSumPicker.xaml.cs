using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Sales by rep summary: year or dates, team and reps, publications, campaigns and payments
    /// </summary>
    public partial class SalesByRepSumPicker : Window
    {
        /// <summary>
        /// lbPayments copies its selection into a SalesByRepSumPickerModel. Set the DataContext to
        /// that type before a payment is picked.
        /// </summary>
        public SalesByRepSumPicker()
        {
            InitializeComponent();
        }

        // the picked payment types (none: all of them)
        private void lbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((SalesByRepSumPickerModel)DataContext).SelectedPaymentTypes = lbPayments.SelectedItems.Cast<PaymentTypeDto>().ToList();
        }
    }
}
