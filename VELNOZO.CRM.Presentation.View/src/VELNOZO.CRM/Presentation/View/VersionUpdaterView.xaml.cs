using System.Windows;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     A new version is out: where to get it
    /// </summary>
    public partial class VersionUpdaterView : Window
    {
        public VersionUpdaterView(double height, double width)
        {
            InitializeComponent();
            // The install address is read from Config.updaterVersionUri once, in the constructor.
            Message.Text = "A new version of VELNOZO CRM is available.\nPlease install it from " + Config.updaterVersionUri + " and restart the program.";
        }
    }
}
