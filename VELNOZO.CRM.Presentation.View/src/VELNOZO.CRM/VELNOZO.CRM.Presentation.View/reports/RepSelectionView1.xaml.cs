/*
 * The only code-behind logic is grid striping. As each row loads, it gets a white or light blue
 * background according to its position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    /// Interaction logic for RepSelectionView1.xaml
    /// </summary>
    public partial class RepSelectionView1 : Window
    {
        private SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        private SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);


        public RepSelectionView1()
        {
            InitializeComponent();
        }

        private void dataGridCategs_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so index 0 gives 1 % 2 == 1 and is white, index 1 is light
            // blue, and so on. Recycled rows raise LoadingRow again, so the colour is recomputed.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

    }
}
