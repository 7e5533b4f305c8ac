using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The QuickBooks customers of the company files (QuickBookCustomersViewModel)
    /// </summary>
    public partial class QuickBookCustomers : UserControl
    {
        /// <summary>
        /// Sets no DataContext; bindings resolve only once one is assigned or inherited.
        /// </summary>
        public QuickBookCustomers()
        {
            InitializeComponent();
        }
    }
}
