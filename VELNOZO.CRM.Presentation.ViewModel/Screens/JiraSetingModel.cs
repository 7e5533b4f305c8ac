using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Jira settings of the user and the publications (dialog of the profile menu).
    /// </summary>
    public class JiraSetingModel : ScreenViewModelBase
    {
        private readonly IProfileController controller;

        public JiraSetingModel(IProfileController controller)
        {
            this.controller = controller;
        }
    }
}
