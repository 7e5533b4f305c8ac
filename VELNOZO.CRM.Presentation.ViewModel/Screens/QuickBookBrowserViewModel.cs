using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks company files.
    /// </summary>
    public class QuickBookBrowserViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;

        public QuickBookBrowserViewModel(IAccountsController controller)
        {
            this.controller = controller;
        }
    }
}
