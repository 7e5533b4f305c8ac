/*
 * The control shows a print-order grid plus zone, solo and solo-drop quantity lists, and reports
 * user edits to its owner through parameterless events. Before raising a zone, solo or drop event,
 * the handlers copy the first selected row's identifiers and quantities into public fields, so
 * subscribers must read those fields while handling the event. LoadGridData builds or restores the
 * print-order grid's column order, sort and width from a section of an XmlDocument and then keeps
 * that document, so later column moves can be written back into it. Refresh and Clear methods let
 * the owner redraw or empty each list.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace VELNOZO.CRM.Presentation.View
{
	/// <summary>
	/// Interaction logic for AddPrintOrderView.xaml
	/// </summary>
	public partial class AddPrintOrderView : UserControl
	{
		bool m_def_view;
		/// <summary>
		/// Set only at the end of LoadGridData; while it is null, column moves are not recorded.
		/// </summary>
		XmlDocument m_doc = null;

		#region Public Properties

		/// <summary>
		/// Filled from the first selected zone row just before a zone event is raised.
		/// </summary>
		public int areaId;
		public int mailingId;
		public int overPrint;

        //Solo
        public string soloType;
        /// <summary>
        /// Filled from the first selected solo row just before a solo event is raised.
        /// </summary>
        public int solomailingId;
        public int soloOverPrint;
        public int soloPrintQty;

        //Drop
        public string dropId;
        /// <summary>
        /// Filled from the first selected solo-drop row just before a drop event is raised.
        /// </summary>
        public int dropOverPrint;
        public int dropPrintQty;
        #endregion

        #region Delegates

        /// <summary>
        /// Every delegate here takes no arguments, so the changed values travel only in the public
        /// fields above.
        /// </summary>
        public delegate void MailingChanged();

        public delegate void TotalChanged();

        public delegate void NumUpChanged();

        public delegate void ZoneChecked();

        public delegate void ZoneUnChecked();
			
		public delegate void OverPrintChanged();

		public delegate void UnloadAddOrderTab();


        public delegate void SoloChecked();

        public delegate void SoloUnChecked();

        public delegate void SoloOverPrintChanged();

        public delegate void SoloPrintQtyChanged();

        public delegate void SoloDropChecked();

        public delegate void SoloDropUnChecked();

        public delegate void SoloDropOverPrintChanged();

        public delegate void SoloDropPrintQtyChanged();
        #endregion

        #region Events

        public event MailingChanged OnMailingChanged;

		public event TotalChanged OnTotalChanged;

		public event NumUpChanged OnNumUpChanged;

		public event ZoneChecked OnZoneChecked;

		public event ZoneUnChecked OnZoneUnChecked;

		public event OverPrintChanged OnOverPrintChanged;

		public event UnloadAddOrderTab OnUnloadAddOrderTab;

		public event SoloChecked OnSoloChecked;

		public event SoloUnChecked OnSoloUnChecked;

		public event SoloOverPrintChanged OnSoloOverPrintChanged;

		public event SoloPrintQtyChanged OnSoloPrintQtyChanged;

		public event SoloDropChecked OnSoloDropChecked;

		public event SoloDropUnChecked OnSoloDropUnChecked;

		public event SoloDropOverPrintChanged OnSoloDropOverPrintChanged;

		public event SoloDropPrintQtyChanged OnSoloDropPrintQtyChanged;

		#endregion

		/// <summary>
		/// One brush per stripe colour is shared by every row instead of being created per row.
		/// </summary>
		SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
		SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);

		public AddPrintOrderView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both DataGridPrint and GetListGrid return the same print-order grid.
		/// </summary>
		public DataGrid DataGridPrint
		{
			get { return this.DataGridPrintOrder; }
		}

		public DataGrid GetListGrid()
		{
			return this.DataGridPrintOrder;
		}

		#region save/load grid view display state

		/// <summary>
		/// Writes a moved column's new position into the kept document by finding the Field whose
		/// Name equals the column's SortMemberPath; a column with no matching Field changes
		/// nothing. For example, dragging a column to the third slot sets its DispIndex to "2".
		/// </summary>
		void dataGrid_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
		{
			if (m_def_view)
				return; // just restoring grid view definition, so we dont want to save it

			if (m_doc == null) return;
			string colName = e.Column.SortMemberPath;
			int index = e.Column.DisplayIndex;
			XmlElement el = (XmlElement)m_doc.DocumentElement.SelectSingleNode("DataGridAddPrintOrder").SelectSingleNode(string.Format("Field[@Name='{0}']", colName));
			if (el != null)
				el.SetAttribute("DispIndex", index.ToString());
		}
	 
		/// <summary>
		/// Restore datagrid appearance
		/// </summary>
		public void LoadGridData(XmlDocument doc)
		{
			// Becomes true only when at least one column is restored with a sort.
			bool needsRefresh = false;
			XmlNode dataNode = doc.DocumentElement.SelectSingleNode("DataGridAddPrintOrder");
			// With no saved section, one Field per column is created with defaults: DispIndex -1
			// (keep the XAML position), no sort, ascending, and the current width.
			if (dataNode == null)
			{
				dataNode = doc.CreateElement("DataGridAddPrintOrder");
				doc.DocumentElement.AppendChild(dataNode);
				// create default xml view definition
				for (int i = 0; i < DataGridPrintOrder.Columns.Count; i++)
				{
					string fieldName = DataGridPrintOrder.Columns[i].SortMemberPath.Trim();
					XmlElement field = doc.CreateElement("Field");
					field.SetAttribute("Name", fieldName);
					field.SetAttribute("DispIndex", "-1");
					field.SetAttribute("Sort", "NO");
					field.SetAttribute("Ddir", "ASC");
					// Auto widths are stored as the word "Auto"; any other width is stored as its
					// numeric Value.
					if (DataGridPrintOrder.Columns[i].Width.IsAuto)
						field.SetAttribute("Size", "Auto");
					else
						field.SetAttribute("Size", DataGridPrintOrder.Columns[i].Width.Value.ToString());
					dataNode.AppendChild(field);
				}
			}
			else
			{
				// restore grid view from xml file
				DataGridPrintOrder.Items.SortDescriptions.Clear();
				for (int i = 0; i < DataGridPrintOrder.Columns.Count; i++)
				{
					string fieldName = DataGridPrintOrder.Columns[i].SortMemberPath.Trim();
					// Fields are matched by the trimmed SortMemberPath, the same key used when
					// they were created.
					XmlElement field = (XmlElement)dataNode.SelectSingleNode(string.Format("Field[@Name='{0}']", fieldName));
					if (field != null)
					{
						// An empty or non-numeric DispIndex makes Convert.ToInt32 throw and stops
						// the restore.
						int displayIndex = Convert.ToInt32(field.GetAttribute("DispIndex"));
						if (displayIndex != -1)
							DataGridPrintOrder.Columns[i].DisplayIndex = displayIndex;
						string sort = field.GetAttribute("Sort");
						string ddir = field.GetAttribute("Ddir");
						// Each column saved with Sort YES adds one SortDescription in column
						// order, so several sorted columns give a multi-key sort with the leftmost
						// as the primary key; any Ddir other than ASC is treated as descending.
						if (sort == "YES")
						{
							needsRefresh = true;
							if (ddir == "ASC")
								DataGridPrintOrder.Items.SortDescriptions.Add(new SortDescription() { PropertyName = DataGridPrintOrder.Columns[i].SortMemberPath, Direction = ListSortDirection.Ascending });
							else
								DataGridPrintOrder.Items.SortDescriptions.Add(new SortDescription() { PropertyName = DataGridPrintOrder.Columns[i].SortMemberPath, Direction = ListSortDirection.Descending });
							// SortDirection only sets the header arrow; the actual ordering comes
							// from the SortDescriptions added above.
							DataGridPrintOrder.Columns[i].SortDirection = null;
							if (ddir == "ASC")
								DataGridPrintOrder.Columns[i].SortDirection = ListSortDirection.Ascending;
							else
								DataGridPrintOrder.Columns[i].SortDirection = ListSortDirection.Descending;
						}
						// An empty Size keeps the XAML width; "Auto" gives an auto width; any
						// other value is read as a pixel width, so "120" gives 120.
						string colSize = field.GetAttribute("Size");
						if (colSize.Trim() != String.Empty)
						{
							if (colSize == "Auto")
								DataGridPrintOrder.Columns[i].Width = DataGridLength.Auto;
							else
								DataGridPrintOrder.Columns[i].Width = Convert.ToDouble(colSize);
						}
					}
					else
					{
						// insert new columns that were added after user saved his customized grid view definition
						field = doc.CreateElement("Field");
						// A column with no saved Field gets the same defaults as a new section, so
						// the document covers every current column.
						field.SetAttribute("Name", fieldName);
						field.SetAttribute("DispIndex", "-1");
						field.SetAttribute("Sort", "NO");
						field.SetAttribute("Ddir", "ASC");
						if (DataGridPrintOrder.Columns[i].Width.IsAuto)
							field.SetAttribute("Size", "Auto");
						else
							field.SetAttribute("Size", DataGridPrintOrder.Columns[i].Width.Value.ToString());
						dataNode.AppendChild(field);
					}
				}
			}
			// The refresh reapplies the restored sort, DoEvents lets pending messages run, and
			// then the first row is selected if there is one.
			if (needsRefresh)
			{
				DataGridPrintOrder.Items.Refresh();
				System.Windows.Forms.Application.DoEvents();
				if (DataGridPrintOrder.Items.Count > 0)
				{
					DataGridPrintOrder.SelectedIndex = 0;
				}
			}

			// Stored last, so on the first call the column moves made while restoring are not
			// written back, because m_doc is still null.
			m_doc = doc;
		}
		#endregion

		private void DataGridPrintOrder_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			// Row index 0 gives (0+1)%2 = 1, so it is white; index 1 gives 0, so it is light blue,
			// and the colours alternate from there.
			if (((e.Row.GetIndex() + 1) % 2) == 1)
			{
				e.Row.Background = stripeOneColor1;
			}
			else
			{
				e.Row.Background = stripeOneColor2;
			}
		}

  

		private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            if (OnMailingChanged != null)
            {
                OnMailingChanged();
            }
        }

        private void textBoxNumUp_TextChanged(object sender, TextChangedEventArgs e)
        {
		 
        }

        /// <summary>
        /// The event is raised before the refresh so the grid shows whatever the subscriber
        /// changed; any exception is swallowed and also skips the refresh.
        /// </summary>
        private void textBoxNumUp_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
				if (OnNumUpChanged != null)
				{
					OnNumUpChanged();
				}
				DataGridPrintOrder.Items.Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Selecting the whole text means typing replaces the old value.
        /// </summary>
        private void textBoxNumUp_GotMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ((TextBox)sender).Focus();
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Reads SelectedItems[0], not the row passed in by the event; with no selection, nothing
        /// is recorded and no event is raised.
        /// </summary>
        private void ZoneCheckBoxChanged(object sender, RoutedEventArgs e)
        {
            if (GridDocketZoneList.SelectedItems.Count >= 1)
            {
				PODocketZone item = (PODocketZone)GridDocketZoneList.SelectedItems[0];

				areaId = item.AreaId;
				mailingId = item.MailingId;
				
				OnZoneChecked();
            }
		}

		private void ZoneUncheckedChanged(object sender, RoutedEventArgs e)
		{
			if (GridDocketZoneList.SelectedItems.Count >= 1)
			{
				PODocketZone item = (PODocketZone)GridDocketZoneList.SelectedItems[0];
				
				areaId = item.AreaId;
				mailingId = item.MailingId;

				OnZoneUnChecked();
			}
		}

		private void GridDocketZoneList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void txtOverPrint_TextChanged(object sender, TextChangedEventArgs e)
        {
		 
        }

        /// <summary>
        /// When a subscriber and a selection exist, ZonePrintQty is recomputed as OverPrint plus
        /// ZoneCirculation, for example 50 + 1000 = 1050, before the event is raised. The list is
        /// refreshed in every case.
        /// </summary>
        private void txtOverPrint_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
				if (OnOverPrintChanged != null && GridDocketZoneList.SelectedItems.Count >= 1)
				{
					PODocketZone item = (PODocketZone)GridDocketZoneList.SelectedItems[0];

					areaId = item.AreaId;
					mailingId = item.MailingId;
					overPrint = item.OverPrint;
					item.ZonePrintQty = item.OverPrint + item.ZoneCirculation;
					
					OnOverPrintChanged();
				}
				GridDocketZoneList.Items.Refresh();
			}
            catch (Exception) { }
        }

        /// <summary>
        /// Works like the zone handlers: it copies SoloType and MailingId from the first selected
        /// solo row.
        /// </summary>
        private void SoloCheckBoxChanged(object sender, RoutedEventArgs e)
        {
            if (GridSoloList.SelectedItems.Count >= 1)
            {
                PODocketSolo item = (PODocketSolo)GridSoloList.SelectedItems[0];

                soloType = item.SoloType;
                solomailingId = item.MailingId;

                OnSoloChecked();
            }
        }

        private void SoloUncheckedChanged(object sender, RoutedEventArgs e)
        {
            if (GridSoloList.SelectedItems.Count >= 1)
            {
                PODocketSolo item = (PODocketSolo)GridSoloList.SelectedItems[0];

                soloType = item.SoloType;
                solomailingId = item.MailingId;

                OnSoloUnChecked();
            }
        }

        private void txtSoloOverPrint_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// SoloPrintQty is recomputed as OverPrint plus SoloQty, for example 20 + 500 = 520, before
        /// the event is raised.
        /// </summary>
        private void txtSoloOverPrint_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OnSoloOverPrintChanged != null && GridSoloList.SelectedItems.Count >= 1)
                {
                    PODocketSolo item = (PODocketSolo)GridSoloList.SelectedItems[0];

                    soloType = item.SoloType;
                    solomailingId = item.MailingId;
                    soloOverPrint = item.OverPrint;
                    item.SoloPrintQty = item.OverPrint + item.SoloQty;

                    OnSoloOverPrintChanged();
                }
                GridSoloList.Items.Refresh();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Items.Refresh re-reads the rows so that values changed by the owner are shown.
        /// </summary>
        public void RefreshZoneQtyList()
        {
            GridDocketZoneList.Items.Refresh();
        }

        public void RefreshSoloQtyList()
        {
            GridSoloList.Items.Refresh();
        }

        public void RefreshMailingList()
        {
            DataGridPrintOrder.Items.Refresh();
        }

        public void RefreshExtList()
        {
            GridExtList.Items.Refresh();
        }

        private void txtSoloPrint_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Passes the SoloPrintQty as the user edited it and does not recompute it from the
        /// overprint.
        /// </summary>
        private void txtSoloPrint_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((OnSoloPrintQtyChanged != null && GridSoloList.SelectedItems.Count >= 1))
                {
                    PODocketSolo item = (PODocketSolo)GridSoloList.SelectedItems[0];

                    soloType = item.SoloType;
                    solomailingId = item.MailingId;
                    soloOverPrint = item.OverPrint;
                    soloPrintQty = item.SoloPrintQty;
                    OnSoloPrintQtyChanged();
				}
                GridSoloList.Items.Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Drop handlers identify the row only by DropId.
        /// </summary>
        private void SoloDropCheckedBox_Checked(object sender, RoutedEventArgs e)
        {
            if (GridSoloDropList.SelectedItems.Count >= 1)
            {
                PODocketSoloDrop item = (PODocketSoloDrop)GridSoloDropList.SelectedItems[0];

                dropId = item.DropId;

                OnSoloDropChecked();
            }
        }

        private void SoloDropCheckedBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GridSoloDropList.SelectedItems.Count >= 1)
            {
                PODocketSoloDrop item = (PODocketSoloDrop)GridSoloDropList.SelectedItems[0];

                dropId = item.DropId;

                OnSoloDropUnChecked();
            }
        }

        /// <summary>
        /// Unlike the zone and solo overprint handlers, this one does not recompute DropPrintQty;
        /// it passes OverPrint and DropPrintQty as they stand.
        /// </summary>
        private void txtDropOverPrint_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OnSoloDropOverPrintChanged != null && GridSoloDropList.SelectedItems.Count >= 1)
                {
                    PODocketSoloDrop item = (PODocketSoloDrop)GridSoloDropList.SelectedItems[0];

                    dropId = item.DropId;
                    dropOverPrint = item.OverPrint;
                    dropPrintQty = item.DropPrintQty;

                    OnSoloDropOverPrintChanged();
                }
                GridSoloDropList.Items.Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Copies the same three values as the drop overprint handler but raises the print-quantity
        /// event.
        /// </summary>
        private void txtDropPrintQty_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((OnSoloDropPrintQtyChanged != null && GridSoloDropList.SelectedItems.Count >= 1))
                {
                    PODocketSoloDrop item = (PODocketSoloDrop)GridSoloDropList.SelectedItems[0];

                    dropId = item.DropId;
                    dropOverPrint = item.OverPrint;
                    dropPrintQty = item.DropPrintQty;
                    OnSoloDropPrintQtyChanged();
                }
                GridSoloDropList.Items.Refresh();
            }
            catch (Exception) { }
        }
        public void RefreshSoloDropQtyList()
        {
            GridSoloDropList.Items.Refresh();
        }

        /// <summary>
        /// Items.Clear throws when a grid's rows come from ItemsSource, so these Clear methods suit
        /// only lists filled through Items.
        /// </summary>
        public void ClearZoneQtyList()
        {
            GridDocketZoneList.Items.Clear();
        }

        public void ClearSoloQtyList()
        {
            GridSoloList.Items.Clear();
        }

        public void ClearSoloDropQtyList()
        {
            GridSoloDropList.Items.Clear();
        }
    }
}
