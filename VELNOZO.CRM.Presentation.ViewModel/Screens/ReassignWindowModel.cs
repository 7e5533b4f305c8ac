using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Reassign clients to reps (dialog of the tools menu).
    /// </summary>
    public class ReassignWindowModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ReassignWindowModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
