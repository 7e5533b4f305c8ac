using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Magazine release schedule editor (dialog of the tools menu).
    /// </summary>
    public class MagReleaseEditorModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public MagReleaseEditorModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
