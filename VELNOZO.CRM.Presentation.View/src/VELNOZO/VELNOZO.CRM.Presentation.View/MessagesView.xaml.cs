/*
 * User control whose grid rows are striped as they load, alternating between two brushes created
 * once per control.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Interaction logic for MessagesView.xaml
    /// </summary>
    public partial class MessagesView : UserControl
    {
        public MessagesView()
        {
            InitializeComponent();
        }

        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        /// <summary>
        ///     Sets alternate background for grid rows
        /// </summary>
        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Index 0 gives (0 + 1) % 2 = 1, so even indexes are white and odd ones light blue.
            e.Row.Background = (e.Row.GetIndex() + 1) % 2 == 1 ? stripeOneColor1 : stripeOneColor2;
        }
    }
}
