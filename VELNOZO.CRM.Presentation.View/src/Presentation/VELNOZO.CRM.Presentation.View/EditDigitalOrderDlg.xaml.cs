/*
 * Styles a data grid as its rows load, giving each a thin light-gray border and an alternating
 * white or light-blue background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{    
    public partial class EditDigitalOrderDlg : Window
    {
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(System.Windows.Media.Colors.LightBlue);

        public EditDigitalOrderDlg()
        {
            InitializeComponent();
        }


        private void dataGridMonth_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var index = e.Row.GetIndex();

            // Sets the window's own BorderThickness too, then reuses that value for the row.
            this.BorderThickness = new Thickness(0.1);
            e.Row.BorderThickness = this.BorderThickness;
            e.Row.BorderBrush = Brushes.LightGray;

            // The row index is zero-based, so row 0 gives (0+1)%2 = 1 and is white, and row 1 is
            // light blue.
            if (((index + 1) % 2) == 1)                         
                e.Row.Background = stripeOneColor1;         
            else
                e.Row.Background = stripeOneColor2;
        }
    } // Class EditDigitalOrderDlg
} // namespace VELNOZO.CRM.Presentation.View
