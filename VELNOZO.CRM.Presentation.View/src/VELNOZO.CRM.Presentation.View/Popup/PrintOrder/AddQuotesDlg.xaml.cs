/*
 * A dialog that lists quote details and keeps each QuotesDetails IsChecked flag in step with the
 * grid selection. Its rows are striped white and light blue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
	/// <summary>
	/// Interaction logic for AddQuotesDlg.xaml
	/// </summary>
	public partial class AddQuotesDlg : Window
	{
		SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
		SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

		public AddQuotesDlg()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clears every flag and then sets the flag on each selected row, so IsChecked always
		/// mirrors the current selection.
		/// </summary>
		private void DetailsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			InitSelection();

			for (int i = 0; i < DetailsGrid.SelectedItems.Count; i++)
			{
				// the grid's new-row placeholder is no QuotesDetails
				QuotesDetails d = DetailsGrid.SelectedItems[i] as QuotesDetails;
				if (d != null)
					d.IsChecked = true;
			}

		}

		private void InitSelection()
		{
			for (int i = 0; i < DetailsGrid.Items.Count; i++)
			{
			// An item that is not a QuotesDetails fails the cast; the exception is swallowed so
			// the loop goes on to the next item.
			try
			{
					((QuotesDetails)DetailsGrid.Items[i]).IsChecked = false;
			}
			catch
			{

			}
			}

		}
		private void DetailsGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			if (((e.Row.GetIndex() + 1) % 2) == 1)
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
