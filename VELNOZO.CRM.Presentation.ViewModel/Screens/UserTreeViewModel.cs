/*
 * Builds the team mapping list once, at construction, from the profile controller's users: only
 * those whose active flag is "Y", sorted by first name. Save asks the controller to store the
 * mapping and passes nothing from here. Close broadcasts the close message for whoever listens to
 * close the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// User / supervisor tree (team mapping dialog): the active users, each with its supervisor.
    /// </summary>
    public class UserTreeViewModel : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;

        public UserTreeViewModel(IProfileScreens controller)
        {
            this.controller = controller;
            this.Users = this.controller.GetAllUsers().Where(u => u.active == "Y").OrderBy(u => u.fname).ToList();
            this.SaveCommand = new RelayCommand(() => this.controller.SaveUserMapping());
            this.CloseCommand = new RelayCommand(() => Messenger.Default.Send(Messages.TEAM_MAPPING_CLOSE));
        }

        public List<user> Users { get; private set; }

        /// <summary>Saves the supervisors chosen in the grid.</summary>
        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CloseCommand { get; private set; }
    }
}
