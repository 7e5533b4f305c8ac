/*
 * Lists all users in a grid, adds a new user and saves the selected one. The chosen operations are
 * held by the profile controller rather than here. Selecting a user pushes its operid and
 * operid_str to the controller, and Add and Save read them back from it before writing a user. Add
 * refuses a user name the controller reports as taken, and reloads the grid on success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User management tab: the user rows, a new user, Add and Save.
    /// </summary>
    public class UserManagementViewModel : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;
        private user m_selectedUser;
        private user m_newUser;
        private string m_message;

        public UserManagementViewModel(IProfileScreens controller)
        {
            this.controller = controller;
            this.Title = "User Management";
            this.DataGridList = this.controller.GetAllUsers();
            this.MdiVersions = this.controller.GetAllMdiVersions();
            this.UserGroups = this.controller.GetAllUserGroups();
            // New users start active with messages off; Add sets the same defaults again after
            // each success.
            this.NewUser = new user { active = "Y", sendmsg = "N" };
            this.AddCommand = new RelayCommand(this.Add);
            this.SaveCommand = new RelayCommand(this.Save);
        }

        private ObservableCollection<user> m_dataGridList;

        public ObservableCollection<user> DataGridList
        {
            get { return this.m_dataGridList; }
            set
            {
                this.m_dataGridList = value;
                this.RaisePropertyChanged("DataGridList");
            }
        }

        public List<mdiVersion> MdiVersions { get; private set; }

        public List<usergroup> UserGroups { get; private set; }

        /// <summary>The selected user: the view shows its operation and special operations.</summary>
        public user SelectedUser
        {
            get { return this.m_selectedUser; }
            set
            {
                this.m_selectedUser = value;
                if (value != null)
                {
                    this.controller.SetExistedSpec(value.operid);
                    // A null selection leaves the controller's operations as they were from the
                    // last selected user.
                    this.controller.SetExistedSpec1(value.operid_str);
                }
                this.RaisePropertyChanged("SelectedUser");
            }
        }

        public user NewUser
        {
            get { return this.m_newUser; }
            set { this.m_newUser = value; this.RaisePropertyChanged("NewUser"); }
        }

        public string Message
        {
            get { return this.m_message; }
            set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        /// <summary>Adds the new user with the operations chosen beside the grid.</summary>
        public RelayCommand AddCommand { get; private set; }

        /// <summary>Saves the edited rows and the selected user's operations.</summary>
        public RelayCommand SaveCommand { get; private set; }

        private void Add()
        {
            if (this.controller.IsUserNameexists(this.NewUser.username))
            {
                this.Message = "The user name " + this.NewUser.username + " exists.";
                // NewUser is kept, so the typed fields stay for a corrected name.
                return;
            }
            this.NewUser.operid = this.controller.GetSpecId();
            this.NewUser.operid_str = this.controller.GetSelectedSpecOperations();
            this.controller.AddNewUser(this.NewUser);
            this.Message = string.Empty;
            // The whole list is read again from the controller instead of adding NewUser to the
            // current one.
            this.DataGridList = this.controller.GetAllUsers();
            this.NewUser = new user { active = "Y", sendmsg = "N" };
        }

        private void Save()
        {
            if (this.SelectedUser == null)
            {
                return;
            }
            // Only the selected user is passed to the controller, with operations taken from the
            // controller's current choice; with no selection nothing is saved.
            this.SelectedUser.operid = this.controller.GetSpecId();
            this.SelectedUser.operid_str = this.controller.GetSelectedSpecOperations();
            this.controller.UpdateUser(this.SelectedUser);
        }
    }
}
