using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.ViewModel.Model;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The main menu's state: the messages sent from it (the profile keeps the recent ones) and the logged user's profile.
    /// </summary>
    public class RibbonViewModel : ViewModelBase
    {
        public RibbonViewModel()
        {
            this.CommandList = new ObservableCollection<Messages>();
            this.CurrnetUserProfile = new UserProfile();
        }

        public ObservableCollection<Messages> CommandList { get; private set; }

        public UserProfile CurrnetUserProfile { get; private set; }
    }
}
