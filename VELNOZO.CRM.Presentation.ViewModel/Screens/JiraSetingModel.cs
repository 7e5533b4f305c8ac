/*
 * Reads the users and "Publication" values from Jira with the typed log-in, then saves them into
 * the CRM. Load stores the log-in first, then fetches both lists and reports their counts. Save
 * works only after a Load has filled both lists, and reports success only when both updates return
 * 1.
 */
using System.Collections.Generic;
using System.Configuration;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Jira settings of the user and the publications (dialog of the profile menu): read from Jira, saved in the CRM.
    /// </summary>
    public class JiraSetingModel : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;
        private List<JiraUser> m_users;
        private List<JiraDrop> m_publications;
        private string m_message;

        public JiraSetingModel(IProfileScreens controller)
        {
            this.controller = controller;
            // The addresses come from the application settings and are null if the key is missing;
            // the user may edit them before loading.
            this.UsersUrl = ConfigurationManager.AppSettings["JiraUsersUri"];
            this.PublicationUrl = ConfigurationManager.AppSettings["JiraPublicationUri"];
            this.LoadCommand = new RelayCommand(this.Load);
            this.SaveCommand = new RelayCommand(this.Save);
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string UsersUrl { get; set; }

        public string PublicationUrl { get; set; }

        public List<JiraUser> Users
        {
            get { return this.m_users; }
            private set { this.m_users = value; this.RaisePropertyChanged("Users"); }
        }

        public List<JiraDrop> Publications
        {
            get { return this.m_publications; }
            private set { this.m_publications = value; this.RaisePropertyChanged("Publications"); }
        }

        public string Message
        {
            get { return this.m_message; }
            private set { this.m_message = value; this.RaisePropertyChanged("Message"); }
        }

        /// <summary>Reads the users and the "Publication" values from Jira with the typed log-in.</summary>
        public RelayCommand LoadCommand { get; private set; }

        /// <summary>Saves the users and publications read.</summary>
        public RelayCommand SaveCommand { get; private set; }

        private void Load()
        {
            // The log-in is stored before the reads, so it is kept even if a read fails
            // afterwards.
            this.controller.SaveJiraLoginData(this.UserName, this.Password);
            this.Users = this.controller.RetriveUserJiraSetting(this.UsersUrl, this.UserName, this.Password);
            this.Publications = this.controller.RetriveJiraSettingOfPublication(this.PublicationUrl, this.UserName, this.Password);
            // The message shows both counts, for example "12 users, 3 publications read from
            // Jira."
            this.Message = this.Users.Count + " users, " + this.Publications.Count + " publications read from Jira.";
        }

        private void Save()
        {
            // Before any Load, both lists are null, so Save does nothing and the message stays as
            // it was.
            if (this.Users == null || this.Publications == null)
            {
                return;
            }
            int users = this.controller.UpdateJiraSettingOfUser(this.Users);
            int publications = this.controller.UpdateJiraSettingOfPublication(this.Publications);
            // Any other return value from either update shows "Not saved.", even if the other
            // update succeeded.
            this.Message = users == 1 && publications == 1 ? "Saved." : "Not saved.";
        }
    }
}
