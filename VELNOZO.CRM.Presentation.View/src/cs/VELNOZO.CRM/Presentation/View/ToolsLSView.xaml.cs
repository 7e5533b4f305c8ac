/*
 * Code-behind for a window with two data grids, Grid1 for parent tool records and Grid2 for child
 * tool records. Both grids stripe their rows through one shared helper, and public methods let
 * callers scroll a record into view or refresh either grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Presentation.ViewModel;
using System;
using Telerik.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
	/// <summary>
	/// Interaction logic for ToolsLSView.xaml
	/// </summary>
	public partial class ToolsLSView : Window
    {
        public ToolsLSView()
        {
            InitializeComponent();            
        }

        /// <summary>
        /// Both brushes are created once per window and reused for every row of both grids.
        /// </summary>
        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        /// <summary>
        /// NiceRows method sets row color
        /// </summary>
        /// <param name="e">DataGridRowEventArgs e</param>
        private void NiceRows(DataGridRowEventArgs e)
        {
            // Odd indexes get light blue and even ones white: index 1 gives 2 % 2 = 0, so light
            // blue; index 0 gives 1, so white.
            if ((e.Row.GetIndex() + 1) % 2 != 1)
            {
                e.Row.Background = stripeOneColor2;
            }
            else
            {
                e.Row.Background = stripeOneColor1;
            }
        }

        private void Grid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            NiceRows(e);
        }
        private void Grid2_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            NiceRows(e);
        }

        public void AutoScroll(ParentToolsDataDTO item)
        {
            // A null item scrolls nothing, and any exception from scrolling is swallowed.
            if (item != null)
            {
                try
                {
                    Grid1.ScrollIntoView(item);
                }
                catch
                {

                }
            }
        }

        public void AutoScroll2(ChildToolsDataDTO item)
        {
            if (item != null)
            {
                try
                {
                    Grid2.ScrollIntoView(item);
                }
                catch (Exception e)
                {

                }
            }
        }

        public void Refresh1()
        {
            // Refresh rebuilds the grid's item view from its current source.
            Grid1.Items.Refresh();
        }

        public void Refresh2()
        {
            Grid2.Items.Refresh();
        }
    }
}
