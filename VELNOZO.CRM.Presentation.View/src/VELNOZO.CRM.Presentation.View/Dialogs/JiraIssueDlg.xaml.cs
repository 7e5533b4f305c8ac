using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The fields of a Jira issue (JiraData) of a production row.
    /// </summary>
    public partial class JiraIssueDlg : Window
    {
        public JiraIssueDlg()
        {
            // Builds the window only; this class adds no behaviour of its own.
            InitializeComponent();
        }
    }
}
