/*
 * Holds the startup tab's state for binding: the current user profile, the dashboard and
 * announcement controls it hosts, and two visibility flags. Each setter stores the value and
 * raises a change notice under the property's own name. The values are assigned from outside; the
 * constructor only stores the controller and sets the title.
 */
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Model;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The "Startup" tab: the logged user, the sales dashboard and the announcements it hosts.
    /// </summary>
    public class StartupViewModel : ScreenViewModelBase
    {
        private readonly IProfileController controller;
        private UserProfile currentUserProfile;
        private UserControl dash;
        private UserControl dashAnnoun;
        /// <summary>
        /// Both flags start Visible, so the dashboard and the test marker show until a caller sets
        /// them otherwise.
        /// </summary>
        private Visibility dashVisible = Visibility.Visible;
        private Visibility isTest = Visibility.Visible;

        public StartupViewModel(IProfileController controller)
        {
            this.controller = controller;
            this.Title = "Startup";
        }

        public UserProfile CurrentUserProfile
        {
            get { return this.currentUserProfile; }
            set { this.currentUserProfile = value; this.RaisePropertyChanged("CurrentUserProfile"); }
        }

        /// <summary>
        /// The dashboard is a ready-made control placed into the tab, not data the view templates
        /// itself.
        /// </summary>
        public UserControl Dash
        {
            get { return this.dash; }
            set { this.dash = value; this.RaisePropertyChanged("Dash"); }
        }

        public UserControl DashAnnoun
        {
            get { return this.dashAnnoun; }
            set { this.dashAnnoun = value; this.RaisePropertyChanged("DashAnnoun"); }
        }

        public Visibility DashVisible
        {
            get { return this.dashVisible; }
            set { this.dashVisible = value; this.RaisePropertyChanged("DashVisible"); }
        }

        /// <summary>Visible when the program runs on the test database.</summary>
        public Visibility IsTest
        {
            get { return this.isTest; }
            set { this.isTest = value; this.RaisePropertyChanged("IsTest"); }
        }
    }
}
