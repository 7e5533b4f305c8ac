using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The QuickBooks invoices and bills of the company files (QuickBookInvoicesViewModel)
    /// </summary>
    public partial class QuickBookInvoices : UserControl
    {
        /// <summary>
        /// Sets no DataContext; bindings resolve only once one is assigned or inherited.
        /// </summary>
        public QuickBookInvoices()
        {
            InitializeComponent();
        }
    }
}
