using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine status editor (dialog of the tools menu).
    /// </summary>
    public class MagStatusEditorModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public MagStatusEditorModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
