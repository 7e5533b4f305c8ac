using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Meetings calendar tab.
    /// </summary>
    public class MeetingsViewModel : ScreenViewModelBase
    {
        private readonly IMeetingsController controller;

        public MeetingsViewModel(IMeetingsController controller)
        {
            this.controller = controller;
        }
    }
}
