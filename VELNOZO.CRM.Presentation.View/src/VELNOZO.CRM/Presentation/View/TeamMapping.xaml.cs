/*
 * Modal dialog whose DataContext is a TeamMappingModel built in Execute from the SQLUtils passed
 * to the constructor and the ISFR flag, then loaded before it is bound and shown.
 */
using System.Windows;
using VELNOZO.CRM.Presentation.ViewModel;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Reps and the teams (supervisors) they belong to (TeamMappingModel)
    /// </summary>
    public partial class TeamMapping : Window
    {
        private readonly SQLUtils m_su;

        public TeamMapping(SQLUtils su)
        {
            InitializeComponent();
            m_su = su;
        }

        /// <summary>
        /// Read only in Execute, so set it beforehand.
        /// </summary>
        public bool ISFR { get; set; }

        public void Execute()
        {
            TeamMappingModel model = new TeamMappingModel(m_su, ISFR);
            model.Load();
            DataContext = model;
            ShowDialog();
        }
    }
}
