using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The QuickBooks vendors of the company files (QuickBookVendorsViewModel)
    /// </summary>
    public partial class QuickBookVendors : UserControl
    {
        /// <summary>
        /// Sets no DataContext; bindings resolve only once one is assigned or inherited.
        /// </summary>
        public QuickBookVendors()
        {
            InitializeComponent();
        }
    }
}
