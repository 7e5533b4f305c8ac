using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Exclusive page / category report: mailings, areas and pages or categories
    /// </summary>
    public partial class ExclusiveRepPickerView : Window
    {
        /// <summary>
        /// lbAreas copies its selection into an ExclusiveRepPickerModel as AreasDTO items. The
        /// DataContext must be that model and the list items AreasDTO before an area is picked.
        /// </summary>
        public ExclusiveRepPickerView()
        {
            InitializeComponent();
        }

        public IReportHostController m_report_host_contr;

        // the picked areas (none: all of them)
        private void lbAreas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ExclusiveRepPickerModel)DataContext).SelectedAreas = lbAreas.SelectedItems.Cast<AreasDTO>().ToList();
        }
    }
}
