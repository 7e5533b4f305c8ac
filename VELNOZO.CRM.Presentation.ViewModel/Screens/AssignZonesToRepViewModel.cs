using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Assign zones to a rep (dialog of the tools menu).
    /// </summary>
    public class AssignZonesToRepViewModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public AssignZonesToRepViewModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
