using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Jira settings of the users and the publications (JiraSetingModel)
    /// </summary>
    public partial class JiraSettingView : Window
    {
        /// <summary>
        /// DataContext must be a JiraSetingModel before any password is typed, or the cast in
        /// PasswordChanged throws.
        /// </summary>
        public JiraSettingView()
        {
            InitializeComponent();
        }

        // a PasswordBox does not bind its password
        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((JiraSetingModel)DataContext).Password = ((PasswordBox)sender).Password;
        }
    }
}
