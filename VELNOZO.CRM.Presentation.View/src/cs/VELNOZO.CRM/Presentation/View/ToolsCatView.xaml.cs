/*
 * Two grids: Grid1 holds ParentToolsDataDTO rows and Grid2 holds ChildToolsDataDTO rows. Outside
 * code scrolls either grid to a row and re-reads its rows after changing them.
 */
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ToolsCatView.xaml
    /// </summary>
    public partial class ToolsCatView : Window
    {
        public ToolsCatView()
        {
            InitializeComponent();
        }

        public void AutoScroll(ParentToolsDataDTO item)
        {
            // A null item is ignored. Scrolling does not change the selection.
            if (item != null)
            {
                Grid1.ScrollIntoView(item);
            }
        }

        public void AutoScroll2(ChildToolsDataDTO item)
        {
            if (item != null)
            {
                Grid2.ScrollIntoView(item);
            }
        }

        /// <summary>
        /// Re-reads Grid1's rows so that values changed from outside show.
        /// </summary>
        public void Refresh1()
        {
            Grid1.Items.Refresh();
        }

        public void Refresh2()
        {
            Grid2.Items.Refresh();
        }
    }
}
