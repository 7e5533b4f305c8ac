using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Category picker (category availability), shown in a dialog window; its DataContext is a CategoryPickerViewModel
    /// </summary>
    public partial class CategoryPickerView : UserControl
    {
        /// <summary>
        /// Only builds the XAML; the hosting window supplies the DataContext.
        /// </summary>
        public CategoryPickerView()
        {
            InitializeComponent();
        }
    }
}
