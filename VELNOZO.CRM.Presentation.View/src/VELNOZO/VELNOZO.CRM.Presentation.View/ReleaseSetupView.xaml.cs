using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Interaction logic for ReleaseSetupView.xaml (the release schedule wizard, shown in a DialogWindow)
    /// </summary>
    public partial class ReleaseSetupView : UserControl
    {
        public ReleaseSetupView()
        {
            InitializeComponent();
        }
    }
}
