using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Area picker; its DataContext is an AreaPickerViewModel (OK closes it through CLOSE_AREA_PICKER_VIEW)
    /// </summary>
    public partial class AreaPickerView : Window
    {
        /// <summary>
        /// Only builds the XAML; its data comes through the DataContext.
        /// </summary>
        public AreaPickerView()
        {
            InitializeComponent();
        }
    }
}
