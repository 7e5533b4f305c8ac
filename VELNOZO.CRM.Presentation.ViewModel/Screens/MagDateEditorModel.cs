using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine due dates editor (dialog of the tools menu).
    /// </summary>
    public class MagDateEditorModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public MagDateEditorModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
