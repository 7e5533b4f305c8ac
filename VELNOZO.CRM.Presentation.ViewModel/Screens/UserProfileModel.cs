/*
 * Edits copies of seven contact fields of the given user and writes them back only on Save. The
 * constructor copies them into plain properties, so Cancel leaves the user object untouched. Save
 * copies them back, passes the same user object to the controller and closes the dialog.
 */
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// My profile dialog: the logged user's name and contacts; Save writes them to the user's row.
    /// </summary>
    public class UserProfileModel : ScreenViewModelBase
    {
        private readonly IToolsController controller;

        public UserProfileModel(IToolsController controller, user userDetails)
        {
            this.controller = controller;
            this.Title = "My Profile";
            // userDetails must not be null, because the lines below read its fields.
            this.UserDetails = userDetails;
            this.FName = userDetails.fname;
            this.LName = userDetails.lname;
            this.ShortName = userDetails.shortname;
            this.Email = userDetails.email;
            this.Phone1 = userDetails.phone1;
            this.Phone2 = userDetails.phone2;
            this.CellPhone = userDetails.cellphone;
            this.SaveCommand = new RelayCommand(this.Save);
            this.CancelCommand = new RelayCommand(() => this.controller.CloseUserProfile());
        }

        public user UserDetails { get; set; }

        /// <summary>
        /// These properties raise no change events, so values set from code after construction do
        /// not reach the view.
        /// </summary>
        public string FName { get; set; }

        public string LName { get; set; }

        public string ShortName { get; set; }

        public string Email { get; set; }

        public string Phone1 { get; set; }

        public string Phone2 { get; set; }

        public string CellPhone { get; set; }

        public RelayCommand SaveCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        private void Save()
        {
            this.UserDetails.fname = this.FName;
            this.UserDetails.lname = this.LName;
            this.UserDetails.shortname = this.ShortName;
            this.UserDetails.email = this.Email;
            this.UserDetails.phone1 = this.Phone1;
            this.UserDetails.phone2 = this.Phone2;
            this.UserDetails.cellphone = this.CellPhone;
            // Fields outside the seven, such as the password, go to the controller as they were in
            // the object passed in.
            this.controller.SaveUserProfile(this.UserDetails);
            this.controller.CloseUserProfile();
        }
    }
}
