using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The rep's sales dashboard (SalesDashModel); a double click on a row opens its client or quote
    /// </summary>
    public partial class SalesDash : UserControl
    {
        /// <summary>
        /// Only builds the XAML; rows and behaviour come through its DataContext.
        /// </summary>
        public SalesDash()
        {
            InitializeComponent();
        }
    }
}
