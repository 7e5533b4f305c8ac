using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User / supervisor tree (team mapping dialog).
    /// </summary>
    public class UserTreeViewModel : ScreenViewModelBase
    {
        private readonly IProfileController controller;

        public UserTreeViewModel(IProfileController controller)
        {
            this.controller = controller;
        }
    }
}
