using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The meetings of a chosen period (MeetingsViewModel); a double click opens the meeting's details
    /// </summary>
    public partial class MeetingsView : UserControl
    {
        public MeetingsView()
        {
            // InitializeComponent loads the XAML; the named elements are null until it has run.
            InitializeComponent();
        }

        public bool IsHeader { get; set; }
    }
}
