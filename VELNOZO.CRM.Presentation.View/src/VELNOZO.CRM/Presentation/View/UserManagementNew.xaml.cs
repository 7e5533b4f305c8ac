using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     User management dialog (UserManagementModelNew): search, the selected user's details, save
    /// </summary>
    public partial class UserManagementNew : Window
    {
        public UserManagementNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The item should be one of the grid's items, otherwise the selection does not take.
        /// </summary>
        public void AutoScroll(UsersDTO item)
        {
            usersGrid.SelectedItem = item;
            usersGrid.ScrollIntoView(item);
        }
    }
}
