/*
 * Lists users from the profile controller, filtered by MDI, division, name text and an active-only
 * flag, and edits the selected user's details and special operations. Selecting a user reads its
 * details and ticks the operations named in its comma-separated operid_str. Save writes the ticked
 * ones back into that string and copies the details into a user domain object for the controller.
 * It then searches again and asks the controller to scroll to the saved user. The constructor
 * loads the choice lists first and runs one search with ActiveOnly on.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User management dialog: the users found by name, MDI and division, the selected user's details and Save.
    /// </summary>
    public class UserManagementModelNew : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;
        private List<UsersDTO> m_users;
        private UsersDTO m_selectedUser;
        private UsersDetailsDTO m_detail;
        private List<SpecOperationsDTO> m_specOperations;

        public UserManagementModelNew(IProfileScreens controller)
        {
            this.controller = controller;
            this.MDIs = this.controller.GetMDIList(false);
            this.Divisions = this.controller.GetDivisionsList(false);
            this.SpecOperations = this.controller.GetSpecOpersManagement();
            this.ActiveOnly = true;
            this.SearchCommand = new RelayCommand(this.Search);
            this.SaveCommand = new RelayCommand(this.Save);
            this.Search();
        }

        public List<MDIDTO> MDIs { get; private set; }

        public List<CompaniesDTO> Divisions { get; private set; }

        public CompaniesDTO SelectedDivision { get; set; }

        /// <summary>Part of the first, last or short name.</summary>
        public string Filter { get; set; }

        public bool ActiveOnly { get; set; }

        public List<UsersDTO> Users
        {
            get { return this.m_users; }
            private set { this.m_users = value; this.RaisePropertyChanged("Users"); }
        }

        /// <summary>Selecting a user reads its details.</summary>
        public UsersDTO SelectedUser
        {
            get { return this.m_selectedUser; }
            set
            {
                this.m_selectedUser = value;
                // A null selection clears Detail, which unticks every operation below.
                this.Detail = value == null ? null : this.controller.GetUserDetail(value.ID);
                // Example: "3, 7" splits and trims to "3" and "7", so the operations whose IDs
                // print as 3 and 7 are ticked and all others cleared; a null string is read as
                // empty.
                List<string> ids = this.Detail == null ? new List<string>() : (this.Detail.operid_str ?? "").Split(',').Select(p => p.Trim()).ToList();
                this.SpecOperations.ForEach(p => p.IsChecked = ids.Contains(p.ID.ToString()));
                // The items are changed in place; assigning a new list that holds them raises
                // SpecOperations, so the bound list re-reads their ticks.
                this.SpecOperations = this.SpecOperations.ToList();
                this.RaisePropertyChanged("SelectedUser");
            }
        }

        public UsersDetailsDTO Detail
        {
            get { return this.m_detail; }
            private set { this.m_detail = value; this.RaisePropertyChanged("Detail"); }
        }

        public List<SpecOperationsDTO> SpecOperations
        {
            get { return this.m_specOperations; }
            private set { this.m_specOperations = value; this.RaisePropertyChanged("SpecOperations"); }
        }

        public RelayCommand SearchCommand { get; private set; }

        /// <summary>Writes the selected user's details and special operations.</summary>
        public RelayCommand SaveCommand { get; private set; }

        private void Search()
        {
            // Ticked MDI IDs are joined by commas: ticks on 2 and 5 give "2,5", and none gives an
            // empty string.
            string mdis = string.Join(",", this.MDIs.Where(p => p.IsChecked).Select(p => p.ID));
            string div = this.SelectedDivision == null ? "" : this.SelectedDivision.ShortName;
            this.Users = this.controller.GetusersManagementData(this.ActiveOnly, mdis, this.Filter ?? "", false, false, div);
        }

        private void Save()
        {
            UsersDetailsDTO d = this.Detail;
            // With no user selected there are no details, so nothing is written.
            if (d == null)
            {
                return;
            }
            // This is the reverse of the parse in SelectedUser: ticked IDs 3 and 7 give "3,7".
            d.operid_str = string.Join(",", this.SpecOperations.Where(p => p.IsChecked).Select(p => p.ID));
            this.controller.UpdateUsermanagementData(new user
            {
                id = d.id,
                fname = d.fname,
                lname = d.lname,
                shortname = d.shortname,
                phone1 = d.phone1,
                phone2 = d.phone2,
                email = d.email,
                cellphone = d.cellphone,
                cellprovider = d.cellprovider,
                sendmsg = d.sendmsg,
                usergroup_id = d.usergroup_id,
                username = d.username,
                password = d.password,
                active = d.active,
                mdiversion = d.mdiversion,
                supervisorId = d.supervisorId,
                payrollStartDate = d.payrollStartDate,
                operid = d.operid,
                operid_str = d.operid_str,
                user_division = d.user_division,
                lastLogDate = d.lastLogDate,
                DatePswCreated = d.DatePswCreated
            });
            // The search replaces Users with a new list, so the saved user is found again by ID
            // before scrolling. If the current filters exclude it, no scroll happens.
            this.Search();
            UsersDTO saved = this.Users.FirstOrDefault(p => p.ID == d.id);
            if (saved != null)
            {
                this.controller.AutoScrollUsers(saved);
            }
        }
    }
}
