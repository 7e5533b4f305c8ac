/*
 * A picker window with four product entries. It reports whether the user confirmed and which entry
 * they chose. After the window closes, callers read ButtonCode: 1 means OK, with SelectedProduct
 * holding the combo index. 0 means cancelled or closed any other way.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    public partial class OpenOrdersPicker : Window
    {
        public OpenOrdersPicker()
        {
            InitializeComponent();

            cbProducts.Items.Add("Magazine");
            cbProducts.Items.Add("Envelope");
            cbProducts.Items.Add("Envelope Cover");
            cbProducts.Items.Add("All Products");

            // The window opens on index 3, "All Products". SelectedProduct indices 0 to 3 follow
            // the order in which the items were added.
            cbProducts.SelectedIndex = 3;

            // It stays 0 unless OK is clicked, so closing from the title bar also reads as
            // cancelled.
            ButtonCode = 0;
        }

        public int SelectedProduct { get; set; }
        public int ButtonCode { get; set; }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 1;
            SelectedProduct = cbProducts.SelectedIndex;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCode = 0;
            this.Close();
        }

    }
}
