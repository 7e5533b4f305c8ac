using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The production update's choices over Submit / Cancel (the production controller does the update on Submit).
    /// </summary>
    public partial class ProductionUpdateView : UserControl
    {
        public ProductionUpdateView()
        {
            InitializeComponent();
        }

        // the art file picked for the update; null when the user cancels (the stored file name stays)
        public string GetFileName()
        {
            var dlg = new Microsoft.Win32.OpenFileDialog { Title = "Art file (Cancel keeps the stored one)" };
            // Compared with true because ShowDialog returns a nullable bool; closing the dialog by
            // any path other than Open gives null.
            return dlg.ShowDialog() == true ? dlg.FileName : null;
        }
    }
}
