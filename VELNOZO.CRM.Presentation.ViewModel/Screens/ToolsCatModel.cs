using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Industry categories (dialog of the tools menu).
    /// </summary>
    public class ToolsCatModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ToolsCatModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
