/*
 * Wraps the dataGridRS grid. It passes selection changes and the History menu click to subscribers
 * through events, and flags rows edited in a cell as changed. Outside code uses the helpers to set
 * the selection, refresh the rows and scroll to a row.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The release schedule / page count grid, the selected row's meta data and its sales not signed off
    /// </summary>
    public partial class RSProductionView : UserControl
    {
        public delegate void SelectChanged();
        public event SelectChanged OnSelectChanged;

        // "History" of the chosen row (context menu)
        public delegate void ShowHistory(RSProductionsDTO item);
        public event ShowHistory OnShowHistory;

        public RSProductionView()
        {
            InitializeComponent();
        }

        public string Title { get; set; }

        public DataGrid RsGrid
        {
            get { return dataGridRS; }
        }

        public void RefreshSelectionNew(List<RSProductionsDTO> l)
        {
            // Clearing first makes the selection match the list exactly, so an empty list leaves
            // nothing selected.
            RsGrid.SelectedItems.Clear();
            foreach (RSProductionsDTO item in l)
                RsGrid.SelectedItems.Add(item);
        }

        /// <summary>
        /// Re-reads every row so that changed values show, then scrolls to item. The selection
        /// stays as it was.
        /// </summary>
        public void RefreshSelection(RSProductionsDTO item, List<int> indexed_l)
        {
            RsGrid.Items.Refresh();
            RsGrid.ScrollIntoView(item);
        }

        public int SelectiondCount()
        {
            return RsGrid.SelectedItems.Count;
        }

        // the global parameters apply when one row only is chosen
        public bool IsGlobalParamEnbl()
        {
            // Zero or one selected row gives true; two or more give false.
            return SelectiondCount() <= 1;
        }

        public void AutoScrollRS(RSProductionsDTO item)
        {
            // Setting SelectedItem replaces any multi-selection with this one row. When that
            // changes the selection, SelectionChanged fires and OnSelectChanged subscribers run.
            RsGrid.SelectedItem = item;
            RsGrid.ScrollIntoView(item);
        }

        private void dataGridRS_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (OnSelectChanged != null)
                OnSelectChanged();
        }

        // an edited row or meta value is saved by Save
        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // One handler serves rows of both DTO types, and rows of any other type stay
            // unflagged. The flag is set before the edit is committed.
            if (e.Row.Item is RSProductionsDTO)
                ((RSProductionsDTO)e.Row.Item).IsChanged = true;
            else if (e.Row.Item is RSProductionMetaDTO)
                ((RSProductionMetaDTO)e.Row.Item).IsChanged = true;
        }

        private void History_Click(object sender, RoutedEventArgs e)
        {
            // With several rows selected, only SelectedItem is passed. Nothing is raised when no
            // row is selected or nobody has subscribed.
            var item = RsGrid.SelectedItem as RSProductionsDTO;
            if (item != null && OnShowHistory != null)
                OnShowHistory(item);
        }
    }
}
