using System.Collections.ObjectModel;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User management tab: the user rows.
    /// </summary>
    public class UserManagementViewModel : ScreenViewModelBase
    {
        private readonly IProfileController controller;

        public UserManagementViewModel(IProfileController controller)
        {
            this.controller = controller;
            this.Title = "User Management";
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
    }
}
