/*
 * Shows only the announcements whose mdi_id matches the id given at construction. PopulateAnnoun
 * asks SQLUtils for the announcements on each call and filters them in memory.
 */
using System.Linq;
using System.Windows.Controls;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The announcements of the startup dashboard
    /// </summary>
    public partial class DashAnnoun : UserControl
    {
        private readonly SQLUtils m_su;
        private readonly int m_mdi;

        public DashAnnoun(SQLUtils su, int mdiId)
        {
            InitializeComponent();
            m_su = su;
            m_mdi = mdiId;
        }

        public void PopulateAnnoun()
        {
            AnnounGrid.ItemsSource = m_su.GetAnnouncments().Where(a => a.mdi_id == m_mdi).ToList();
        }
    }
}
