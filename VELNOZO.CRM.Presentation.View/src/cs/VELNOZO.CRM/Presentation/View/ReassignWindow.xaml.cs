/*
 * Hands callers the ReassignItem rows selected in dataGrid as a new list. Selected items of other
 * types are skipped, and the list is empty when nothing is selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ReassignWindow.xaml
    /// </summary>
    public partial class ReassignWindow : Window
    {
        public ReassignWindow()
        {
            InitializeComponent();
        }

        public List<ReassignItem> GetSelectedDataGrid()
        {
            return dataGrid.SelectedItems.OfType<ReassignItem>().ToList();
        }
    }
}
