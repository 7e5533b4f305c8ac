/*
 * Code-behind for a user control whose only logic stripes the rows of dataGrid1 as they load,
 * alternating white and light blue by row index.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     Interaction logic for CategoryView.xaml
    /// </summary>
    public partial class CategoryView : System.Windows.Controls.UserControl
     {
        #region Constructors
        /// <summary>
        /// Class constructor for initialising the component
        /// </summary>
        public CategoryView()
        
        {
            InitializeComponent();
            
        }
        #endregion



        /// <summary>
        /// Brushes created once per control and shared by all of its rows instead of being
        /// allocated per row.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);
        /// <summary>
        ///     Sets alternate background for grid rows
        /// </summary>
        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row index 0 gives 1 % 2 == 1 and is white; index 1 is light blue; index 2 is white
            // again.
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
