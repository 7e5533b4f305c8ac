using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Release schedule wizard.
    /// </summary>
    public class ReleaseSetupViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ReleaseSetupViewModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
