using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Art status of the selected production rows: dates, method, file name, this area or all areas.
    /// </summary>
    public partial class ProductionUpdateNewView : Window
    {
        public ProductionUpdateNewView()
        {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog { Title = "Art file" };
            // ShowDialog returns a nullable bool, and only true means a file was chosen; on Cancel
            // the text box keeps its value.
            if (dlg.ShowDialog() == true)
            {
                txtFileName.Text = dlg.FileName;
                // A TextBox binding pushes Text to its source on lost focus by default, so a value
                // set from code is pushed by hand here.
                txtFileName.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
