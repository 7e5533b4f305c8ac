using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The users and their supervisors (UserTreeViewModel)
    /// </summary>
    public partial class UserTreeView : UserControl
    {
        public UserTreeView()
        {
            InitializeComponent();
        }
    }
}
