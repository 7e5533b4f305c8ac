using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Company presets (dialog of the tools menu).
    /// </summary>
    public class PresetCompniesModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public PresetCompniesModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
