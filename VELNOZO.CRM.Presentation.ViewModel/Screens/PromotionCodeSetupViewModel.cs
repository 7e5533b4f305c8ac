using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Promotion codes setup (dialog of the tools menu).
    /// </summary>
    public class PromotionCodeSetupViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public PromotionCodeSetupViewModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
