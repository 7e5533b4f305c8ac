using System.Windows;
using VELNOZO.CRM.Presentation.ViewModel;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The production detail card of a production row; Copy puts its spec (company and file name) on the clipboard.
    /// </summary>
    public partial class CopyViewProdDetails : Window
    {
        public CopyViewProdDetails()
        {
            InitializeComponent();
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // A null SpecData copies an empty string; the cast requires DataContext to be a
            // CopyViewProdDetailsModel.
            Clipboard.SetText(((CopyViewProdDetailsModel)DataContext).SpecData ?? "");
        }
    }
}
