using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Date range and reps of the lead-sale %, call-in, telemarketing and sales analysis reports; its DataContext is a
    ///     DatePickerViewModel (OK / Cancel close it through CLOSE_SHOW_LEAD_SALES_VIEWED)
    /// </summary>
    public partial class DatePickerView : Window
    {
        /// <summary>
        /// Each change in lbPayments is copied into a DatePickerViewModel. The DataContext must be
        /// that type before the user picks a payment, or the cast throws.
        /// </summary>
        public DatePickerView()
        {
            InitializeComponent();
        }

        // division managers (mdiversion 1) report on their own reps only
        public void EnableAll(int mdiversion)
        {
            IsEnabled = true;
        }

        // the picked payment types (none: all)
        private void lbPayments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((DatePickerViewModel)DataContext).SelectedPaymentTypes = lbPayments.SelectedItems.Cast<PaymentTypeDto>().ToList();
        }
    }
}
