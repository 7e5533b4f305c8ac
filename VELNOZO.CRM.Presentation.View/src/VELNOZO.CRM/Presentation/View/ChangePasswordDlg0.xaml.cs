using System.Windows;
using VELNOZO.CRM.Common;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Change of password: the current one, the new one twice
    /// </summary>
    public partial class ChangePasswordDlg0 : Window
    {
        /// <summary>
        /// Current password, kept only so that Accept can pass it to
        /// PasswordUtils.CheckNewPassword.
        /// </summary>
        private string m_current;

        public ChangePasswordDlg0()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays 0 unless Accept succeeds, so closing the window any other way reads as a cancel.
        /// </summary>
        public int ButtonCode { get; private set; }

        public string NewPsw { get; private set; }

        /// <summary>
        ///     forced: the old password was just entered (log-in with an expired password)
        /// </summary>
        public void Execute(string current_password, string entered_password, bool forced)
        {
            m_current = current_password;
            if (forced)
            {
                // In forced mode the old password is filled in and locked. m_old.IsEnabled is then
                // false, and that is what CheckNewPassword receives.
                m_old.Password = entered_password;
                m_old.IsEnabled = false;
            }
            ButtonCode = 0;
            ShowDialog();
        }

        private void Accept(object sender, RoutedEventArgs e)
        {
            // A null result means the input passed the checks. Otherwise the message is shown and
            // the dialog stays open for another try.
            string error = PasswordUtils.CheckNewPassword(m_current, m_old.Password, m_new.Password, m_confirm.Password, m_old.IsEnabled);
            if (error != null)
            {
                MessageBox.Show(error, "Change password");
                return;
            }
            NewPsw = m_new.Password;
            ButtonCode = 1;
            Close();
        }
    }
}
