/*
 * Keeps a list of ReleaseWithDesignOptDto supplied by SetReleaseList and keeps each item's
 * IsChecked flag in step with the rows selected in dataGridMailng. Selecting rows clears IsChecked
 * on all grid items and then sets it on the selected ones. Clicking a check box applies that box's
 * state to the selected rows, or to the whole stored list when every row is selected. Rows are
 * striped white and light blue as they load, and changing the design combo box refreshes the grid
 * items. A check box click with rows selected does nothing until SetReleaseList has supplied a
 * list.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AddMailingsView.xaml
    /// </summary>
    public partial class AddMailingsView : UserControl
    {
        #region Class Variables

        /// <summary>
        /// Release list from SetReleaseList; it is walked only when every grid row is selected, and
        /// while it is null the check box handler returns early.
        /// </summary>
        List<ReleaseWithDesignOptDto> m_list;
        /// <summary>
        /// Brushes created once and shared by all rows: odd-numbered rows (first, third, ...) get
        /// white, even-numbered rows get light blue.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        #endregion
        #region Constructors

        /// <summary>
        ///     Class Constructor -
        ///     initialises component
        /// </summary>
        public AddMailingsView()
        {
            InitializeComponent();
        }

        #endregion
        #region Public Methods
        /// <summary>
        ///     Sets the release list
        /// </summary>

        public void SetReleaseList(List<ReleaseWithDesignOptDto> l)
        {
            // Only the reference is stored, so IsChecked changes made here are visible to whoever
            // holds the same list.
            m_list = l;
        }
        #endregion
        #region Event Handlers
        /// <summary>
        ///     Handles check box click event
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {

            CheckBox chk = (CheckBox)sender;
            // Read once so that every item changed below gets the same state.
            bool? sel = chk.IsChecked;

            // With no rows selected, a click changes no item.
            if (dataGridMailng.SelectedItems.Count > 0)
            {
                if (m_list == null)
                    return;

                // When all rows are selected, the stored list is updated instead of the selection,
                // so every item in m_list is set whether or not it is shown in the grid.
                if (dataGridMailng.SelectedItems.Count == dataGridMailng.Items.Count)
                {
                    for (int i = 0; i < m_list.Count; i++)
                    {
                        ReleaseWithDesignOptDto p = (ReleaseWithDesignOptDto)m_list[i];

                        if (sel.Value)
                            p.IsChecked = true;
                        else
                            p.IsChecked = false;
                    }
                }
                else
                {
                    // Otherwise only the selected rows' items are changed; each selected item must
                    // be a ReleaseWithDesignOptDto or the cast throws.
                    for (int i = 0; i < dataGridMailng.SelectedItems.Count; i++)
                    {
                        ReleaseWithDesignOptDto p = (ReleaseWithDesignOptDto)dataGridMailng.SelectedItems[i];
                        if (sel.Value)
                            p.IsChecked = true;
                        else
                            p.IsChecked = false;
                    }
                }

            }
           
            
        }

        /// <summary>
        ///     Handles selection changed event
        /// </summary>
        private void dataGridMailng_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Clearing first means rows that were deselected lose their check. For example,
            // selecting rows 1 and 2 and then only row 3 leaves only row 3 checked.
            InitSel();
            for (int i = 0; i < dataGridMailng.SelectedItems.Count; i++)
            {
                // Any item that is not a ReleaseWithDesignOptDto makes the cast throw, and the
                // empty catch skips it.
                try
                {
                    ReleaseWithDesignOptDto c = (ReleaseWithDesignOptDto)dataGridMailng.SelectedItems[i];
                    c.IsChecked = true;
                }
                catch
                { 
                }
            }
        }

        /// <summary>
        ///     Initializes IsChecked property of grid to false
        /// </summary>
        private void InitSel()
        {
            for (int i = 0; i < dataGridMailng.Items.Count; i++)
            {
                try
                {
                    ReleaseWithDesignOptDto c = (ReleaseWithDesignOptDto)dataGridMailng.Items[i];
                    c.IsChecked = false;
                }
                catch
                {      
                }
            }
        }

        /// <summary>
        ///     Sets alternate background for grid rows
        /// </summary>
        private void dataGridMailng_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based: index 0 gives (0+1)%2 == 1 and is white, index 1 gives 0 and
            // is light blue.
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        /// <summary>
        ///     Handles SelectionChanged event
        /// </summary>
        private void cbDesign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           // Refreshing regenerates the rows from the current item values after the design choice
           // changes.
           dataGridMailng.Items.Refresh();
        }

        #endregion
        /// <summary>
        /// Restricts selection to whole rows, so SelectedItems holds row items rather than single
        /// cells.
        /// </summary>
        public void CustomizeSelectedUnits()
        {
            dataGridMailng.SelectionUnit = DataGridSelectionUnit.FullRow;

        }

        
    }
}
