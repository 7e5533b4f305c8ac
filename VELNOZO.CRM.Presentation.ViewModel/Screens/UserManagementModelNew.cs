using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User management dialog.
    /// </summary>
    public class UserManagementModelNew : ScreenViewModelBase
    {
        private readonly IProfileController controller;

        public UserManagementModelNew(IProfileController controller)
        {
            this.controller = controller;
        }
    }
}
