/*
 * Collects a user name and password and raises Login, exposing the name and the password control
 * through public fields. The subscriber then calls LoginFailed or CheckUpd to show the matching
 * message. Escape raises Cancel and closes the window; Enter raises Login like the button does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VELNOZO.CRM.Utils;
 

namespace  VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView(double height, double widht)
        {
            this.Height = height;
            this.Width =widht;

            InitializeComponent();
            // Focus is queued on the dispatcher at input priority, so it runs after the
            // constructor returns rather than while the window is still being built.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
            {
                this.username.Focus();
                Keyboard.Focus(this.username);
            }));
            string version = Config.VERSION;
            // The version is appended to whatever text the label already holds.
            lblVer.Content = lblVer.Content + version;
            lblMes.Visibility = Visibility.Hidden;
        }

        public event EventHandler Login;
        public event EventHandler Cancel;

        public string userName;
        /// <summary>
        /// The control itself is exposed, so the subscriber reads the password from it.
        /// </summary>
        public PasswordBox passwrd;

        public void LoginFailed()
        {
            ErrorMessage.Visibility = System.Windows.Visibility.Visible;
        }

        public void CheckUpd()
        {
            lblMes.Visibility = System.Windows.Visibility.Visible;
        }

        private void LoginAction(object sender, RoutedEventArgs e)
        {
            // Hides a message from an earlier failed attempt before trying again.
            ErrorMessage.Visibility = System.Windows.Visibility.Hidden;
            userName = username.Text;
            passwrd = passwordbox;
            Login(this, e);
        }

        private void LoginCancelAction(object sender, RoutedEventArgs e)
        {
            Cancel(this, e);
            Close();
        }

        private void window_KeyDown(object sender, KeyEventArgs e)
        {
            // CLOSE WINDOW ON "ESCAPE" KEY PRESS
            if (e.Key == Key.Escape)
            {
                // Cancel is raised before Close, so subscribers run while the window is still
                // open.
                Cancel(this, e);
                Close();
            }
            // LOG IN ON "ENTER" KEY PRESS
            if (e.Key == Key.Return)
            {
                // Same steps as LoginAction, except the error message is left as it is.
                userName = username.Text;
                passwrd = passwordbox;
                Login(this, e);
            }
        }
    }
}
