/*
 * Code-behind for a WPF window that shows envelope docket inventory items in a data grid striped
 * white and light blue. It offers callers two public scroll helpers: one jumps to the end of the
 * grid and one brings a given item into view. A button closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EnvEditEnventoryView.xaml
    /// </summary>
    public partial class EnvEditEnventoryView : Window
    {
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        public EnvEditEnventoryView()
        {
            InitializeComponent();
        }

        public void MakeAutoScroll()
        {
            if (dataGrid.Items.Count > 0)
            {
                // This relies on the grid's template having been applied: its first visual child
                // should be a Decorator whose Child is the ScrollViewer. If either cast fails, the
                // scroll position is left unchanged.
                var border = VisualTreeHelper.GetChild(dataGrid, 0) as Decorator;

                if (border != null)
                {
                    var scroll = border.Child as ScrollViewer;
                    if (scroll != null) scroll.ScrollToEnd();
                }
            }
        }

        public void AutoScroll1(EnvelopeDocketInventory item)
        {
            // Scrolls to one given item instead of the end; the item should be one of the grid's
            // Items.
            dataGrid.ScrollIntoView(item);
        }

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Even zero-based indexes turn white and odd ones light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
                e.Row.Background = stripeOneColor1;
            else
                e.Row.Background = stripeOneColor2;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
