/*
 * Holds the fields for posting one announcement and builds the record to store from them, stamped
 * with the user and MDI version given at construction.
 */
using System;
using System.Collections.Generic;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Posting an announcement: its subject, text and importance, posted by the user for his MDI version now; or the
    /// dates whose announcements are deleted.
    /// </summary>
    public class AnnouncmentsModel : ScreenViewModelBase
    {
        private readonly int m_user_id;
        private readonly int m_mdiver;

        public AnnouncmentsModel(int user_id, int mdiver)
        {
            this.m_user_id = user_id;
            this.m_mdiver = mdiver;
            this.Title = "Announcements";
            // The list position of each name matches the Importance value, so a bound combo box
            // can use SelectedIndex directly.
            this.Importances = new List<string> { "Regular", "High" };
            this.From = DateTime.Today;
            // The date range defaults to today through one week later.
            this.To = DateTime.Today.AddDays(7);
        }

        public string Subject { get; set; }

        public string Message { get; set; }

        public List<string> Importances { get; private set; }

        /// <summary>0 regular, 1 high.</summary>
        public int Importance { get; set; }

        public DateTime From { get; set; }

        public DateTime To { get; set; }

        /// <summary>
        /// Each call returns a new record; null subject or text becomes an empty string, and From
        /// and To are not used here.
        /// </summary>
        public AnnouncementsDTO NewAnnouncement()
        {
            AnnouncementsDTO item = new AnnouncementsDTO();
            item.user_id = this.m_user_id;
            item.mdi_id = this.m_mdiver;
            item.date_created = DateTime.Now;
            item.subject = this.Subject ?? "";
            item.message = this.Message ?? "";
            item.importance = this.Importance;
            return item;
        }
    }
}
