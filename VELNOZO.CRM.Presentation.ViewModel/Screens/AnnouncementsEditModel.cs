using System;
using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The announcements to edit; OK writes them through the update it is given (SQLUtils.UpdateAnnouncements).
    /// </summary>
    public class AnnouncementsEditModel : ScreenViewModelBase
    {
        private readonly Action<List<AnnouncementsDTO>> m_update;

        public AnnouncementsEditModel(List<AnnouncementsDTO> announcements, Action<List<AnnouncementsDTO>> update)
        {
            this.Title = "Edit announcements";
            this.Announcements = announcements;
            this.m_update = update;
        }

        public List<AnnouncementsDTO> Announcements { get; private set; }

        /// <summary>1 once saved.</summary>
        public int ButtonKey { get; private set; }

        // the update writes message1 (the edited text) as the message
        public void Save()
        {
            foreach (AnnouncementsDTO item in this.Announcements)
            {
                item.message1 = item.message;
            }
            this.m_update(this.Announcements);
            this.ButtonKey = 1;
        }
    }
}
