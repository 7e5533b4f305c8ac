using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Category presets (dialog of the tools menu).
    /// </summary>
    public class PresetCategModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public PresetCategModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
