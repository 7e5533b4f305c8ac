/*
 * A modal dialog that either posts one announcement or deletes announcements in a date range. Both
 * buttons only raise an event for subscribers to act on, and then close.
 */
using System.Windows;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AnnouncmentsView.xaml: posting an announcement, or deleting those of a date range
    /// </summary>
    public partial class AnnouncmentsView : Window
    {
        public delegate void SaveAnnouncement(AnnouncementsDTO item);
        public delegate void DeleteAnnouncements(string from, string to);

        public event SaveAnnouncement OnSaveAnnouncement;
        public event DeleteAnnouncements OnDeleteAnnouncements;

        private AnnouncmentsModel m_model;

        public AnnouncmentsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// m_model is created only here, so Execute must run before the buttons can be clicked.
        /// </summary>
        public void Execute(int user_id, int mdiver)
        {
            m_model = new AnnouncmentsModel(user_id, mdiver);
            DataContext = m_model;
            Owner = m_model.MainWindow;
            ShowDialog();
        }

        private void Post_Click(object sender, RoutedEventArgs e)
        {
            if (OnSaveAnnouncement != null)
            {
                OnSaveAnnouncement(m_model.NewAnnouncement());
            }
            // The dialog closes even when nobody has subscribed, so the post is then dropped.
            Close();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (OnDeleteAnnouncements != null)
            {
                // Both dates are sent as text in yyyy-MM-dd form: four-digit year, then two-digit
                // month and day. This formatting uses the current culture's calendar.
                OnDeleteAnnouncements(m_model.From.ToString("yyyy-MM-dd"), m_model.To.ToString("yyyy-MM-dd"));
            }
            Close();
        }
    }
}
