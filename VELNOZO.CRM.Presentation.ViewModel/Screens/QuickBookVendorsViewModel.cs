using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks vendors tab.
    /// </summary>
    public class QuickBookVendorsViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;

        public QuickBookVendorsViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Vendors";
        }
    }
}
