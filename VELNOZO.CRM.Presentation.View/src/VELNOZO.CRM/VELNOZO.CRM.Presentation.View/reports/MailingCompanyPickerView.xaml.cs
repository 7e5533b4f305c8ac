using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Company-mailing picker (accounts sales per mailing): the mailings of a year, the companies and the contract dates;
    ///     its DataContext is a MailingListPickerViewModel
    /// </summary>
    public partial class MailingCompanyPickerView : Window
    {
        public MailingCompanyPickerView()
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
