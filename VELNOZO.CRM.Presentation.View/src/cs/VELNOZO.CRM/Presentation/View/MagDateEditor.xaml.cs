/*
 * A grid of MagDateEditorDTO rows with check boxes. SelectAll and DeselectAll, called from code or
 * from the two buttons, set IsChecked on every row.
 */
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for MagDateEditor.xaml
    /// </summary>
    public partial class MagDateEditor : Window
    {
        public MagDateEditor()
        {
            InitializeComponent();
        }

        public void SelectAll()
        {
            Check(true);
        }

        public void DeselectAll()
        {
            Check(false);
        }

        private void Check(bool is_checked)
        {
            // OfType skips any item that is not a MagDateEditorDTO, such as a placeholder row.
            foreach (MagDateEditorDTO item in dataGrid.Items.OfType<MagDateEditorDTO>())
            {
                item.IsChecked = is_checked;
            }
            // Refresh makes the grid re-read its rows, so the check boxes show the new values.
            dataGrid.Items.Refresh();
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            SelectAll();
        }

        private void DeselectAll_Click(object sender, RoutedEventArgs e)
        {
            DeselectAll();
        }
    }
}
