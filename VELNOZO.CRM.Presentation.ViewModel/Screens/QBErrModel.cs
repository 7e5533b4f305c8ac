using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks import errors (dialog of the tools menu).
    /// </summary>
    public class QBErrModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public QBErrModel(IToolsController controller)
        {
            this.controller = controller;
        }
    }
}
