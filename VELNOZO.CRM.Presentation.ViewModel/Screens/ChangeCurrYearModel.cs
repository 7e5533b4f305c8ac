using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Current mailing year (dialog of the tools menu).
    /// </summary>
    public class ChangeCurrYearModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public ChangeCurrYearModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
