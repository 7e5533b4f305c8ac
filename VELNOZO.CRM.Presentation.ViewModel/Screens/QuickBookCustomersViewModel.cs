using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// QuickBooks customers tab.
    /// </summary>
    public class QuickBookCustomersViewModel : ScreenViewModelBase
    {
        private readonly IAccountsController controller;

        public QuickBookCustomersViewModel(IAccountsController controller)
        {
            this.controller = controller;
            this.Title = "QuickBooks Customers";
        }
    }
}
