/*
 * Code-behind for a second grid of AwaitingApprovalDTO rows, grouped under expanders and without a
 * double-click flag. PopulateData rebinds the grid to a ListCollectionView on the UI thread, and
 * selection changes are mirrored onto each DTO's IsSelected property. A single button expands or
 * collapses every group expander, using isExp to track which comes next, while expanding one group
 * selects its first item. Loaded rows get alternating backgrounds, and two columns can be toggled
 * by the caller.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for AwaitingApprovalView1.xaml
    /// </summary>
    public partial class AwaitingApprovalView1 : UserControl
    {
        #region private data              
        /// <summary>
        /// When true the button's next click opens all groups; after each click it flips and the
        /// caption follows.
        /// </summary>
        bool isExp;
        #endregion

        public AwaitingApprovalView1()
        {
            InitializeComponent();
            btnExp.Content = "Expand All";
            isExp = true;         
        }     

        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);

        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

        private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Even indexes (0, 2, 4) give an odd (index + 1) and get white; odd indexes get light
            // blue.
            int index = e.Row.GetIndex();
            this.BorderThickness = new Thickness(0.1, 0.1, 0.1, 0.1);
            e.Row.BorderThickness = this.BorderThickness;
            e.Row.BorderBrush = Brushes.LightGray;
            if ((index + 1) % 2 == 1)
            {
                e.Row.Background = stripeOneColor1;
            }
            else
            {
                e.Row.Background = stripeOneColor2;
            }
        }

        private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reset-then-mark keeps each DTO's IsSelected equal to its selection state after every
            // change.
            InitSelection();
            for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
            {
                ((AwaitingApprovalDTO)dataGrid.SelectedItems[i]).IsSelected = true;
            }
        }

        private void InitSelection()
        {
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                // A failed cast on an item of another type is ignored so the clearing loop carries
                // on.
                try
                {
                    ((AwaitingApprovalDTO)dataGrid.Items[i]).IsSelected = false;
                }
                catch { }
            }
        }

       
        public void PopulateData(ListCollectionView l)
        {
            // The body runs synchronously through the dispatcher, so this may be called from a
            // non-UI thread; the null assignment forces a fresh bind.
            this.Dispatcher.Invoke(() =>
            {              
                dataGrid.ItemsSource = null;
                dataGrid.ItemsSource = l;
                dataGrid.Items.Refresh();             
            });

        }

     
        public void SetVisibility(bool vis)
        {
            if (vis)
            {
                // Columns 2 and 3 are addressed by position and are always shown or hidden as a
                // pair.
                dataGrid.Columns[2].Visibility = Visibility.Visible;
                dataGrid.Columns[3].Visibility = Visibility.Visible;               
            }
            else
            {
                dataGrid.Columns[2].Visibility = Visibility.Hidden;
                dataGrid.Columns[3].Visibility = Visibility.Hidden;
            }
        }

        private Collection<T> GetVisualChildren<T>(DependencyObject current) where T : DependencyObject
        {
            if (current == null)
            {
                return null;
            }

            var children = new Collection<T>();
            GetVisualChildren<T>(current, children);
            return children;
        }

        private static void GetVisualChildren<T>(DependencyObject current, Collection<T> children) where T : DependencyObject
        {
            if (current != null)
            {
                // Compares exact types, so only Expander itself matches, not a derived class;
                // recursion covers the whole subtree.
                if (current.GetType() == typeof(T))
                    children.Add((T)current);

                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++)
                {
                    GetVisualChildren<T>(VisualTreeHelper.GetChild(current, i), children);
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (this.dataGrid.Items.Count == 0)
                return;

            var childrens = GetVisualChildren<Expander>(dataGrid);

            // isExp decides the direction: a true value expands all and sets it false, the next
            // click collapses all and sets it true again.
            if (isExp)
            {
                isExp = false;
                btnExp.Content = "Collapse All";
                foreach (var item in childrens)
                {
                    item.IsExpanded = true;

                }
            }
            else
            {
                isExp = true;
                btnExp.Content = "Expand All"; ;

                foreach (var item in childrens)
                {
                    item.IsExpanded = false;
                }
            }
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // Each group expander is bound to a CollectionViewGroup; its first item becomes the
            // grid selection, which in turn sets that DTO's IsSelected.
            var item = (sender as Expander).DataContext as CollectionViewGroup;
            this.dataGrid.SelectedItem = item.Items.First();

        }
    }

}
