/*
 * Shows a sales list in a WPF DataGrid and keeps each column's display order, width and sort in an
 * "EnvSalesList" node of an XmlDocument supplied by the caller. The constructor saves the starting
 * width of every column so the default view button can restore it. LoadGridData either writes one
 * default Field element per column or applies the stored Field values to the grid, and then keeps
 * the document in m_doc. The sorting, column reorder and default view handlers update that
 * document, and the sorting handler reads m_doc without a null check, so LoadGridData has to run
 * before a sort. Selection handlers copy the grid's selected rows into each row object's IsChecked
 * flag.
 */
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Presentation.View.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using VELNOZO.CRM.Service.Contracts.DTO;
namespace VELNOZO.CRM.Presentation.View
{
	/// <summary>
	/// Interaction logic for SalesListEnvView.xaml
	/// </summary>
	public partial class SalesListEnvView : UserControl
	{
		public DataGrid GetEnvSalesListGrid()
        {
			return this.dataGrid;
        }

		/// <summary>
		/// Set true while btnDefView_Click resets the column order, so that
		/// dataGrid_ColumnDisplayIndexChanged ignores those moves and only the DispIndex values
		/// written by the click handler stay in the document.
		/// </summary>
		private bool m_def_view;
		/// <summary>
		/// Starting widths keyed by SortMemberPath, filled once in the constructor and read only by
		/// btnDefView_Click.
		/// </summary>
		private List<EnvSalesListDefSize> m_def_l = new List<EnvSalesListDefSize>();
		/// <summary>
		/// Document passed to LoadGridData, whose EnvSalesList node the event handlers change in
		/// place.
		/// </summary>
		private System.Xml.XmlDocument m_doc;

		//for striped rows
		SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
		SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

		public SalesListEnvView()
		{
		

			InitializeComponent();

			AdaptiveLayout();

			// Width is saved as the text "Auto" or as the pixel value turned into a string, for
			// example "120".
			for (int i = 0; i < dataGrid.Columns.Count; i++)
			{
				EnvSalesListDefSize item = new EnvSalesListDefSize();
				item.name = dataGrid.Columns[i].SortMemberPath.ToString();

				if (dataGrid.Columns[i].Width.IsAuto)
				{
					item.size = "Auto";
				}
				else
				{
					item.size = dataGrid.Columns[i].Width.Value.ToString();
				}
				m_def_l.Add(item);
			} 
		
		}


		/// <summary>
		/// Changes the layout only when the primary screen is narrower than 1280 pixels: it
		/// shortens a label and moves the controls to new margins. Wider screens keep the XAML
		/// layout.
		/// </summary>
		public void AdaptiveLayout()
		{


			if (SystemParameters.PrimaryScreenWidth < 1280)
			{
				
				AllCampaigns.Content = "All";
				EnterBy.Margin = new Thickness(10, 125, 0, 0);
				EnteredList.Margin = new Thickness(85, 125, 0, 0);
				ExportToCSV.Margin = new Thickness(380, 128, 0, 0);
				btnDefView.Margin = new Thickness(490, 128, 0, 0);
				Submit.Margin = new Thickness(590, 128, 0, 0);

			}
			

		}



		private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			{
				// GetIndex is zero-based, so row 0 gives (0+1)%2 == 1 and is white, row 1 is light
				// blue, and the colours keep alternating.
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

		public void LoadGridData(XmlDocument doc)
		{
			bool s_sort = false;

			XmlNode n = doc.DocumentElement.SelectSingleNode("EnvSalesList");

			// On first use the node does not exist, so each column gets a Field with DispIndex -1
			// (keep the XAML order), Sort NO, Ddir ASC and its current width.
			if (n == null)
			{
				n = doc.CreateElement("EnvSalesList");
				doc.DocumentElement.AppendChild(n);

				for (int i = 0; i < dataGrid.Columns.Count; i++)
				{
					string cname = dataGrid.Columns[i].SortMemberPath.Trim();

					XmlElement el = doc.CreateElement("Field");

					el.SetAttribute("Name", cname);
					el.SetAttribute("DispIndex", "-1");
					el.SetAttribute("Sort", "NO");
					el.SetAttribute("Ddir", "ASC");

					if (dataGrid.Columns[i].Width.IsAuto)
					{
						el.SetAttribute("Size", "Auto");
					}
					else
					{
						el.SetAttribute("Size", dataGrid.Columns[i].Width.Value.ToString());
					}

					n.AppendChild(el);
				}
			}
			else
			{
				// Sorts are cleared first so that only the stored ones are applied again.
				dataGrid.Items.SortDescriptions.Clear();

				for (int i = 0; i < dataGrid.Columns.Count; i++)
				{
					string cname = dataGrid.Columns[i].SortMemberPath.Trim();

					XmlElement el = (XmlElement)n.SelectSingleNode(String.Format("Field[@Name='{0}']", cname));

					if (el != null)
					{
						int d_indx = Convert.ToInt32(el.GetAttribute("DispIndex"));
						// -1 means no stored position, and the column keeps its place from the
						// XAML.
						if (d_indx != -1)
						{
							dataGrid.Columns[i].DisplayIndex = d_indx;
						}

						string s_val = el.GetAttribute("Sort");
						string d_dir = el.GetAttribute("Ddir");
						// More than one Field marked YES adds several SortDescriptions in column
						// order, and the earlier column has priority.
						if (s_val == "YES")
						{
							s_sort = true;
							if (d_dir == "ASC")
							{
								dataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(dataGrid.Columns[i].SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));
							}
							else
							{
								dataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(dataGrid.Columns[i].SortMemberPath, System.ComponentModel.ListSortDirection.Descending));
							}

							// Sets the header arrow to match the sort that was applied, because
							// adding a SortDescription does not change SortDirection.
							dataGrid.Columns[i].SortDirection = null;

							if (d_dir == "ASC")
							{
								dataGrid.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Ascending;
							}
							else
							{
								dataGrid.Columns[i].SortDirection = System.ComponentModel.ListSortDirection.Descending;
							}
						}

						string cz_val = el.GetAttribute("Size");

						// An empty Size keeps the XAML width. Otherwise "Auto" or a number such as
						// "85.5" sets the width in pixels.
						if (cz_val.Trim() != string.Empty)
						{
							if (cz_val == "Auto")
							{
								dataGrid.Columns[i].Width = DataGridLength.Auto;
							}
							else
							{
								dataGrid.Columns[i].Width = Convert.ToDouble(cz_val);
							}
						}
					}
					else
					{
						//add
						el = doc.CreateElement("Field");

						// A column with no stored Field gets the same defaults as on first use, so
						// the later handlers can find its element.
						el.SetAttribute("Name", cname);
						el.SetAttribute("DispIndex", "-1");
						el.SetAttribute("Sort", "NO");
						el.SetAttribute("Ddir", "ASC");

						if (dataGrid.Columns[i].Width.IsAuto)
						{
							el.SetAttribute("Size", "Auto");
						}
						else
						{
							el.SetAttribute("Size", dataGrid.Columns[i].Width.Value.ToString());
						}

						n.AppendChild(el);
					}
				}
			}

			// The view is refreshed only when a stored sort was applied again.
			if (s_sort)
			{
				dataGrid.Items.Refresh();
			}
			m_doc = doc;
		}
		#region init doc node


		/// <summary>
		/// Sets every Field marked Sort YES back to NO, so that after dataGrid_Sorting only the
		/// column being sorted is marked.
		/// </summary>
		private void InitSort()
		{
			XmlNode n = m_doc.DocumentElement.SelectSingleNode("EnvSalesList");
			string s_val = "YES";

			XmlNodeList s_l = n.SelectNodes(String.Format("Field[@Sort='{0}']", s_val));

			for (int i = 0; i < s_l.Count; i++)
			{
				((XmlElement)s_l[i]).SetAttribute("Sort", "NO");
			}
		}
		#endregion
		/// <summary>
		/// Resets the grid to sort by Client ascending, with the XAML column order and the starting
		/// widths, and writes the same state into the document.
		/// </summary>
		private void btnDefView_Click(object sender, RoutedEventArgs e)
		{
			m_def_view = true;

			DataGridColumn wf = dataGrid.Columns.Where(p => p.SortMemberPath == ("Client")).FirstOrDefault();

			dataGrid.Items.SortDescriptions.Clear();
			dataGrid.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription(wf.SortMemberPath, System.ComponentModel.ListSortDirection.Ascending));

			// Clears every header arrow so that only the Client column shows one.
			foreach (var col in dataGrid.Columns)
			{
				col.SortDirection = null;
			}

			wf.SortDirection = System.ComponentModel.ListSortDirection.Ascending;


			dataGrid.Items.Refresh();
			XmlNode n = m_doc.DocumentElement.SelectSingleNode("EnvSalesList");

			for (int i = 0; i < dataGrid.Columns.Count; i++)
			{
				string cname = dataGrid.Columns[i].SortMemberPath;

				XmlElement el = (XmlElement)n.SelectSingleNode(String.Format("Field[@Name='{0}']", cname));

				if (el != null)
				{
					if (el.GetAttribute("Name") == "Client")
					{
						el.SetAttribute("Sort", "YES");
					}
					else
					{
						el.SetAttribute("Sort", "NO");
					}
					// The position in the Columns collection is the XAML order, so index i is
					// saved as the default display index.
					el.SetAttribute("DispIndex", i.ToString());
					el.SetAttribute("Ddir", "ASC");
				}

				// Changing DisplayIndex raises ColumnDisplayIndexChanged, which m_def_view tells
				// the handler to ignore.
				dataGrid.Columns[i].DisplayIndex = i;

				// Widths come from the snapshot taken in the constructor, not from the document.
				EnvSalesListDefSize item = m_def_l.Where(p => p.name == cname).FirstOrDefault();
				if (item != null)
				{
					if (item.size == "Auto")
					{
						dataGrid.Columns[i].Width = DataGridLength.Auto;
					}
					else
					{
						dataGrid.Columns[i].Width = Convert.ToDouble(item.size.Trim());
					}
				}
			}

			m_def_view = false;
		}

		/// <summary>
		/// Sorting fires before the grid changes the direction, so SortDirection still holds the
		/// old value. Ascending will become descending and is saved as "DESC", while null or
		/// Descending is saved as "ASC".
		/// </summary>
		private void dataGrid_Sorting(object sender, DataGridSortingEventArgs e)
		{
			InitSort();

			string cname = e.Column.SortMemberPath;
		    XmlElement el = (XmlElement)m_doc.DocumentElement.SelectSingleNode("EnvSalesList").SelectSingleNode(String.Format("Field[@Name='{0}']", cname));

			if (el != null)
			{
				el.SetAttribute("Sort", "YES");
				el.SetAttribute("Ddir", e.Column.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "DESC" : "ASC");
			}
		}

		/// <summary>
		/// Saves the new position after the user drags a column. It does nothing during the default
		/// view reset or before a document has been loaded.
		/// </summary>
		private void dataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
		{
			if (m_def_view)
			{
				return;
			}

			if (m_doc == null)
			{
				return;
			}

			string cname = e.Column.SortMemberPath;
			int indx = e.Column.DisplayIndex;

			XmlElement el = (XmlElement)m_doc.DocumentElement.SelectSingleNode("EnvSalesList").SelectSingleNode(String.Format("Field[@Name='{0}']", cname));

			if (el != null)
			{
				el.SetAttribute("DispIndex", indx.ToString());
			}
		}

		/// <summary>
		/// Sets IsChecked to false on every row and then to true on each selected row, so the flags
		/// match the current selection.
		/// </summary>
		private void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

            InitSelection();
			
            for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
			{
				// An item that is not a SalesListEnvDataDto makes the cast throw. The exception is
				// ignored and the loop goes on.
				try
                {
					((SalesListEnvDataDto)dataGrid.SelectedItems[i]).IsChecked = true;
				}
				catch(Exception exc) 
				{ 
				}
			}
		}

		private void InitSelection()
        {
			for (int i = 0; i < dataGrid.Items.Count; i++)
			{
                try
                {
					((SalesListEnvDataDto)dataGrid.Items[i]).IsChecked = false;
				}
				catch (Exception exc)
				{
				}
			}
		}

		private void dataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// With an empty grid the menu items keep whatever enabled state they had before.
			if (dataGrid.Items.Count == 0)
			{
				return;
			}

			bool e_flag = true;
			// No selection or one selected row enables the four options, and more than one
			// selected row disables them all.
			if (dataGrid.SelectedItems.Count > 1)
			{
				e_flag = false;
			}
			else
			{
				e_flag = true;
			}

			Opt1.IsEnabled = e_flag;
			Opt2.IsEnabled = e_flag;
			Opt3.IsEnabled = e_flag;
			Opt4.IsEnabled = e_flag;
		}

		/// <summary>
		/// Hides the subtotal and total columns.
		/// </summary>
		public void MakeUnvisible()
		{
			string[] unvisibleForUser = { "subtotal", "total" };
			makeUnvisibleByColName(unvisibleForUser);
		}


		private void makeUnvisibleByColName(string[] unvisibleArray)
		{
			for (var i = 0; i < dataGrid.Columns.Count; i++)
			{
				var headerName = dataGrid.Columns[i].SortMemberPath.ToString();
				// The lowercased SortMemberPath is compared, so "SubTotal" matches, but the
				// entries in the array must be lowercase.
				if (unvisibleArray.Contains(headerName.ToLower()))
				{
					dataGrid.Columns[i].Visibility = Visibility.Collapsed;
				}
			}
		}
	}

	/// <summary>
	/// Pairs a column's SortMemberPath with its width text, either "Auto" or a number.
	/// </summary>
	public class EnvSalesListDefSize
	{
		public string name { get; set; }
		public string size { get; set; }
	}
}
