using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Reassign coordinators (dialog of the tools menu).
    /// </summary>
    public class ReassignCoordsModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ReassignCoordsModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
