using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// My profile dialog: the logged user's row.
    /// </summary>
    public class UserProfileModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public UserProfileModel(IToolsController controller, user userDetails)
        {
            this.controller = controller;
            this.UserDetails = userDetails;
        }

        public user UserDetails { get; set; }
    }
}
