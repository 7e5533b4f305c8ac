/*
 * Opens a modal editor over the announcements that SQLUtils returns. On OK, the model writes them
 * back through utils.UpdateAnnouncements and ButtonKey takes the model's value.
 */
using System.Windows;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AnnouncementsEditView.xaml: the announcements, edited in the grid, saved on OK
    /// </summary>
    public partial class AnnouncementsEditView : Window
    {
        private AnnouncementsEditModel m_model;

        public AnnouncementsEditView()
        {
            InitializeComponent();
        }

        public int ButtonKey { get; private set; }

        public void Execute(SQLUtils utils, int mdiver)
        {
            m_model = new AnnouncementsEditModel(utils.GetAnnouncments(), utils.UpdateAnnouncements);
            DataContext = m_model;
            Owner = m_model.MainWindow;
            // Reset before showing, so closing without OK reports 0. ShowDialog blocks until the
            // window closes, so ButtonKey can be read right after Execute returns.
            ButtonKey = 0;
            ShowDialog();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            m_model.Save();
            ButtonKey = m_model.ButtonKey;
            Close();
        }
    }
}
