using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Date range of the client summary and new clients reports; its DataContext is a NewClientPickerModel
    /// </summary>
    public partial class NewClientPicker : Window
    {
        public NewClientPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only closes the window; nothing on the model is changed here.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
