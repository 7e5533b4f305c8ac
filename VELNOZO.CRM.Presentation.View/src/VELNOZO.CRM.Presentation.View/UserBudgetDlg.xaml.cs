/*
 * Shows and edits the monthly budgets of sales reps for one year and one product. The caller fills
 * m_years_l and m_teams_l and then calls Execute, which fills the year, team, rep and product
 * selectors and loads the grid. After that, changes to the year, product, rep or all-reps choice
 * reload the grid through PopulateList. PopulateList folds the table from m_sql_utils into one
 * RepsBudgetDTO per rep with twelve month slots, and that list is both m_l and the grid's source.
 * OnConfirm copies the month boxes or the whole-year box into the selected rows, and Save writes
 * every marked row back as twelve month records.
 */
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace VELNOZO.CRM.Presentation.View
{
	public partial class UserBudgetDlg : Window
	{
		private IToolsController m_controller;

		private SQLUtils m_sql_utils;

		public List<mailingyear> m_years_l;

		public List<RepsDTO> m_teams_l;

		public List<QuotesProducts> m_products_l;

		/// <summary>
		/// Comma-separated rep IDs passed to GetUsersBudget, rebuilt by MakeUsersIDS before each
		/// load, for example "12,15,20".
		/// </summary>
		private string m_users_ids;

		/// <summary>
		/// True while Execute fills the selectors, so their change handlers skip PopulateList until
		/// every selector has a value.
		/// </summary>
		private bool m_just_loaded;

		/// <summary>
		/// Division compared case-insensitively against each rep's user_div when m_is_fr is set,
		/// both in the rep list and in the budget query.
		/// </summary>
		private string m_div;

		private bool m_is_fr;

		/// <summary>
		/// The rows currently shown; the same list object is the grid's ItemsSource, so the grid's
		/// selected items are entries of this list.
		/// </summary>
		private List<RepsBudgetDTO> m_l;

		/// <summary>
		/// The twelve month text boxes; index j here pairs with index j in m_cb_l, and each box's
		/// Tag names its month.
		/// </summary>
		private List<TextBox> m_tb_l = new List<TextBox>();

		/// <summary>
		/// Checkbox j clears month j instead of taking the value typed in text box j.
		/// </summary>
		private List<CheckBox> m_cb_l = new List<CheckBox>();

		private System.Windows.Media.SolidColorBrush stripeOneColor1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

		private System.Windows.Media.SolidColorBrush stripeOneColor2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightBlue);

		public System.Windows.Input.ICommand testCommand
		{
			get;
			set;
		}

		public System.Windows.Input.ICommand ConfirmCommand
		{
			get;
			set;
		}

		public UserBudgetDlg(SQLUtils u, IToolsController controller, bool is_fr, string div)
		{
			m_sql_utils = u;
			m_is_fr = is_fr;
			m_div = div;
			m_controller = controller;
			InitializeComponent();
			// The window is its own DataContext, so the XAML can bind testCommand and
			// ConfirmCommand.
			base.DataContext = this;
			testCommand = new RelayCommand(OnTest);
			ConfirmCommand = new RelayCommand(OnConfirm);
			m_tb_l.Add(tb1);
			m_tb_l.Add(tb2);
			m_tb_l.Add(tb3);
			m_tb_l.Add(tb4);
			m_tb_l.Add(tb5);
			m_tb_l.Add(tb6);
			m_tb_l.Add(tb7);
			m_tb_l.Add(tb8);
			m_tb_l.Add(tb9);
			m_tb_l.Add(tb10);
			m_tb_l.Add(tb11);
			m_tb_l.Add(tb12);
			m_cb_l.Add(cb1);
			m_cb_l.Add(cb2);
			m_cb_l.Add(cb3);
			m_cb_l.Add(cb4);
			m_cb_l.Add(cb5);
			m_cb_l.Add(cb6);
			m_cb_l.Add(cb7);
			m_cb_l.Add(cb8);
			m_cb_l.Add(cb9);
			m_cb_l.Add(cb10);
			m_cb_l.Add(cb11);
			m_cb_l.Add(cb12);
		}

		/// <summary>
		/// Requires m_years_l to hold an entry with Curr "Y", because the year is read straight
		/// from the selected item. Blocks until the dialog closes.
		/// </summary>
		public void Execute(int mdi_ver, int user_id)
		{
			// Setting the selectors below fires their SelectionChanged handlers; this flag keeps
			// those handlers from loading the grid before the product is chosen. PopulateList runs
			// once, explicitly, at the end.
			m_just_loaded = true;
			m_users_ids = "";
			checkBoxAllReps.IsChecked = true;
			comboBoxRep.IsEnabled = false;
			PopulateYear();
			int year = ((mailingyear)comboBoxYear.SelectedItem).mailingYear1;
			PopulateTeamList(mdi_ver, user_id);
			PopulateProducts(year);
			PopulateList();
			m_just_loaded = false;
			ShowDialog();
		}

		private void PopulateYear()
		{
			comboBoxYear.ItemsSource = m_years_l;
			comboBoxYear.SelectedItem = m_years_l.Where((mailingyear p) => p.Curr == "Y").FirstOrDefault();
		}

		/// <summary>
		/// Preselects the team whose ID equals user_id and otherwise the entry with ID -99. Setting
		/// SelectedItem fires comboBoxTeam_SelectionChanged, which fills the rep list. When mdi_ver
		/// is 4 the team cannot be changed.
		/// </summary>
		private void PopulateTeamList(int mdi_ver, int user_id)
		{
			comboBoxTeam.ItemsSource = m_teams_l;
			RepsDTO team = m_teams_l.Where((RepsDTO p) => p.ID == user_id).FirstOrDefault();
			if (team == null)
			{
				team = m_teams_l.Where((RepsDTO p) => p.ID == -99).FirstOrDefault();
			}
			comboBoxTeam.SelectedItem = team;
			if (mdi_ver == 4)
			{
				comboBoxTeam.IsEnabled = false;
			}
			else
			{
				comboBoxTeam.IsEnabled = true;
			}
		}

		private void comboBoxTeam_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			PopulateReps();
		}

		/// <summary>
		/// Loads the reps of the selected team, or those of team -99 when the team has none. With
		/// m_is_fr set, only reps of division m_div are kept, for example "fr" matching "FR".
		/// </summary>
		private void PopulateReps()
		{
			int id = ((RepsDTO)comboBoxTeam.SelectedItem).ID;
			List<RepsDTO> reps_l = m_controller.GetRepsByTeam(id);
			if (reps_l.Count == 0)
			{
				reps_l = m_controller.GetRepsByTeam(-99);
			}
			if (m_is_fr)
			{
				reps_l = reps_l.Where((RepsDTO p) => p.user_div.ToUpper() == m_div.ToUpper()).ToList();
			}
			comboBoxRep.ItemsSource = reps_l;
		}

		/// <summary>
		/// Also called on every year change, because the product list depends on the year. The
		/// first product is selected, or none when the list is empty.
		/// </summary>
		private void PopulateProducts(int year)
		{
			m_products_l = m_controller.GetProductListForBudget(year);
			comboBoxProduct.ItemsSource = m_products_l;
			comboBoxProduct.SelectedItem = m_products_l.FirstOrDefault();
		}

		/// <summary>
		/// The rep selector is enabled only when "all reps" is unchecked.
		/// </summary>
		private void chekBoxAllReps_Click(object sender, RoutedEventArgs e)
		{
			comboBoxRep.IsEnabled = !checkBoxAllReps.IsChecked.Value;
			if (!m_just_loaded)
			{
				PopulateList();
			}
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Adds an empty row for each rep in scope that had no budget records, so every such rep
		/// still appears in the grid. The scope is all listed reps, or else the checked reps, or
		/// else the single selected rep. Empty rows keep UID null, so Save skips them until
		/// OnConfirm marks them.
		/// </summary>
		private void CorrectList(List<RepsBudgetDTO> l)
		{
			List<RepsDTO> reps_l;
			if (checkBoxAllReps.IsChecked.Value)
			{
				reps_l = (List<RepsDTO>)comboBoxRep.ItemsSource;
			}
			else
			{
				reps_l = ((List<RepsDTO>)comboBoxRep.ItemsSource).Where((RepsDTO p) => p.IsChecked).ToList();
				if (reps_l != null && reps_l.Count == 0)
				{
					reps_l.Add((RepsDTO)comboBoxRep.SelectedItem);
				}
			}
			int i;
			for (i = 0; i < reps_l.Count; i++)
			{
				RepsBudgetDTO item = l.Where((RepsBudgetDTO p) => p.IDU == reps_l[i].ID).FirstOrDefault();
				if (item == null)
				{
					item = new RepsBudgetDTO();
					item.IDU = reps_l[i].ID;
					item.FullName = reps_l[i].FName + " " + reps_l[i].LName;
					item.Year = null;
					item.Month = null;
					item.UID = null;
					item.Product = null;
					item.Budget1 = null;
					item.Budget2 = null;
					item.Budget3 = null;
					item.Budget4 = null;
					item.Budget5 = null;
					item.Budget6 = null;
					item.Budget7 = null;
					item.Budget8 = null;
					item.Budget9 = null;
					item.Budget10 = null;
					item.Budget11 = null;
					item.Budget12 = null;
					item.MonthStr = null;
					l.Add(item);
				}
			}
		}

		private void PopulateList()
		{
			// With "all reps" off and no rep chosen there is nothing to query, and the grid keeps
			// its previous contents.
			if (!checkBoxAllReps.IsChecked.Value && comboBoxRep.SelectedItem == null)
			{
				return;
			}
			MakeUsersIDS();
			List<RepsBudgetDTO> list = new List<RepsBudgetDTO>();
			System.Data.DataTable usersBudget = m_sql_utils.GetUsersBudget(((mailingyear)comboBoxYear.SelectedItem).mailingYear1, ((QuotesProducts)comboBoxProduct.SelectedItem).ID, m_users_ids, m_is_fr, m_div);
			// Each pass of the outer loop takes one run of consecutive rows with the same IDU. A
			// rep that shows up again later in the table is merged into the item that already
			// exists, through the IDU lookup below.
			int rowIndex = 0;
			while (rowIndex < usersBudget.Rows.Count)
			{
				// Lists the months seen in the current run, for example rows for months 1, 2 and 3
				// give "1,2,3,". It is reset with each new run.
				string monthsStr = "";
				string id_str = usersBudget.Rows[rowIndex]["IDU"].ToString();
				do
				{
					RepsBudgetDTO item = (from p in list
					where p.IDU == Convert.ToInt32(id_str.Trim())
					select p).FirstOrDefault();
					bool found = true;
					if (item == null)
					{
						item = new RepsBudgetDTO();
						found = false;
					}
					item.FullName = usersBudget.Rows[rowIndex]["REP"].ToString();
					string uidStr = usersBudget.Rows[rowIndex]["UID"].ToString();
					item.IDU = Convert.ToInt32(id_str.Trim());
					// A blank UID means the row carries no budget record, so the item's month
					// fields are set to null and UID stays null.
					if (uidStr.Trim() == string.Empty)
					{
						item.Year = null;
						item.Month = null;
						item.UID = null;
						item.Product = null;
						item.Budget1 = null;
						item.Budget2 = null;
						item.Budget3 = null;
						item.Budget4 = null;
						item.Budget5 = null;
						item.Budget6 = null;
						item.Budget7 = null;
						item.Budget8 = null;
						item.Budget9 = null;
						item.Budget10 = null;
						item.Budget11 = null;
						item.Budget12 = null;
						item.MonthStr = null;
					}
					else
					{
						item.Year = Convert.ToInt32(usersBudget.Rows[rowIndex]["Year"].ToString());
						int month = Convert.ToInt32(usersBudget.Rows[rowIndex]["Month"].ToString());
						string str = usersBudget.Rows[rowIndex]["Budget"].ToString();
						// A blank budget cell becomes null; any other value is rounded to two
						// decimals, for example 1234.567 becomes 1234.57.
						decimal? budget = ((str.Trim() == string.Empty) ? null : new decimal?(Convert.ToDecimal(str)));
						if (budget.HasValue)
						{
							budget = new decimal?(decimal.Round(budget.Value, 2));
						}
						// The month picks the slot; any value other than 1 to 11 goes into
						// Budget12.
						if (month == 1)
						{
							item.Budget1 = budget;
						}
						else if (month == 2)
						{
							item.Budget2 = budget;
						}
						else if (month == 3)
						{
							item.Budget3 = budget;
						}
						else if (month == 4)
						{
							item.Budget4 = budget;
						}
						else if (month == 5)
						{
							item.Budget5 = budget;
						}
						else if (month == 6)
						{
							item.Budget6 = budget;
						}
						else if (month == 7)
						{
							item.Budget7 = budget;
						}
						else if (month == 8)
						{
							item.Budget8 = budget;
						}
						else if (month == 9)
						{
							item.Budget9 = budget;
						}
						else if (month == 10)
						{
							item.Budget10 = budget;
						}
						else if (month == 11)
						{
							item.Budget11 = budget;
						}
						else
						{
							item.Budget12 = budget;
						}
						item.UID = Convert.ToInt32(usersBudget.Rows[rowIndex]["UID"].ToString());
						item.Product = Convert.ToInt32(usersBudget.Rows[rowIndex]["product"].ToString());
						monthsStr = monthsStr + month + ",";
						item.MonthStr = monthsStr;
					}
					if (!found)
					{
						list.Add(item);
					}
					rowIndex++;
				}
				while (rowIndex != usersBudget.Rows.Count && (usersBudget.Rows[rowIndex]["IDU"].ToString() == id_str && rowIndex < usersBudget.Rows.Count));
			}
			CorrectList(list);
			// BudgetTotal is the sum of the twelve months, with null months counted as zero; for
			// example 100, null and 50 give 150.
			foreach (RepsBudgetDTO s in list)
			{
				decimal d = 0m;
				if (s.Budget1.HasValue)
				{
					d += s.Budget1.Value;
				}
				if (s.Budget2.HasValue)
				{
					d += s.Budget2.Value;
				}
				if (s.Budget3.HasValue)
				{
					d += s.Budget3.Value;
				}
				if (s.Budget4.HasValue)
				{
					d += s.Budget4.Value;
				}
				if (s.Budget5.HasValue)
				{
					d += s.Budget5.Value;
				}
				if (s.Budget6.HasValue)
				{
					d += s.Budget6.Value;
				}
				if (s.Budget7.HasValue)
				{
					d += s.Budget7.Value;
				}
				if (s.Budget8.HasValue)
				{
					d += s.Budget8.Value;
				}
				if (s.Budget9.HasValue)
				{
					d += s.Budget9.Value;
				}
				if (s.Budget10.HasValue)
				{
					d += s.Budget10.Value;
				}
				if (s.Budget11.HasValue)
				{
					d += s.Budget11.Value;
				}
				if (s.Budget12.HasValue)
				{
					d += s.Budget12.Value;
				}
				s.BudgetTotal = d;
			}
			list = list.OrderBy((RepsBudgetDTO p) => p.FullName).ToList();
			m_l = list;
			// Clearing ItemsSource first makes the grid rebuild its rows even when the new list
			// has the same shape as the old one.
			dataGrid.ItemsSource = null;
			dataGrid.ItemsSource = list;
		}

		/// <summary>
		/// Recomputes BudgetTotal only for the rows currently selected in the grid, which are the
		/// only rows that OnConfirm and ConfirmAllYear change.
		/// </summary>
		private void UpdateTotal()
		{
			for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
			{
				RepsBudgetDTO item = (RepsBudgetDTO)dataGrid.SelectedItems[i];
				decimal d = 0m;
				if (item.Budget1.HasValue)
				{
					d += item.Budget1.Value;
				}
				if (item.Budget2.HasValue)
				{
					d += item.Budget2.Value;
				}
				if (item.Budget3.HasValue)
				{
					d += item.Budget3.Value;
				}
				if (item.Budget4.HasValue)
				{
					d += item.Budget4.Value;
				}
				if (item.Budget5.HasValue)
				{
					d += item.Budget5.Value;
				}
				if (item.Budget6.HasValue)
				{
					d += item.Budget6.Value;
				}
				if (item.Budget7.HasValue)
				{
					d += item.Budget7.Value;
				}
				if (item.Budget8.HasValue)
				{
					d += item.Budget8.Value;
				}
				if (item.Budget9.HasValue)
				{
					d += item.Budget9.Value;
				}
				if (item.Budget10.HasValue)
				{
					d += item.Budget10.Value;
				}
				if (item.Budget11.HasValue)
				{
					d += item.Budget11.Value;
				}
				if (item.Budget12.HasValue)
				{
					d += item.Budget12.Value;
				}
				item.BudgetTotal = d;
			}
		}

		/// <summary>
		/// For a team other than -99, "all reps" joins every rep in the list. Otherwise it joins
		/// the checked reps, or uses the selected rep alone when none is checked.
		/// </summary>
		private void MakeUsersIDS()
		{
			m_users_ids = "";
			if (((RepsDTO)comboBoxTeam.SelectedItem).ID != -99)
			{
				int i;
				if (checkBoxAllReps.IsChecked.Value)
				{
					for (i = 0; i < ((List<RepsDTO>)comboBoxRep.ItemsSource).Count; i++)
					{
						m_users_ids += ((RepsDTO)comboBoxRep.Items[i]).ID;
						if (i < ((List<RepsDTO>)comboBoxRep.ItemsSource).Count - 1)
						{
							m_users_ids += ",";
						}
					}
					return;
				}
				List<RepsDTO> list = ((List<RepsDTO>)comboBoxRep.ItemsSource).Where((RepsDTO p) => p.IsChecked).ToList();
				if (list.Count == 0)
				{
					m_users_ids += ((RepsDTO)comboBoxRep.SelectedItem).ID;
					return;
				}
				int i2;
				for (i2 = 0; i2 < list.Count; i2++)
				{
					m_users_ids += list[i2].ID;
					if (i2 < list.Count - 1)
					{
						m_users_ids += ",";
					}
				}
			}
			else
			{
				// With team -99 and "all reps" on, the ID string stays empty.
				if (checkBoxAllReps.IsChecked.Value)
				{
					m_users_ids = "";
					return;
				}
				List<RepsDTO> list2 = ((List<RepsDTO>)comboBoxRep.ItemsSource).Where((RepsDTO p) => p.IsChecked).ToList();
				if (list2.Count == 0)
				{
					m_users_ids += ((RepsDTO)comboBoxRep.SelectedItem).ID;
					return;
				}
				for (int i3 = 0; i3 < list2.Count; i3++)
				{
					m_users_ids += list2[i3].ID;
					if (i3 < list2.Count - 1)
					{
						m_users_ids += ",";
					}
				}
			}
		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Saves the current rows without taking any values from the entry boxes.
		/// </summary>
		private void OnTest()
		{
			Save();
		}

		/// <summary>
		/// Applies the entry boxes to every selected row and then saves. The whole-year box takes
		/// precedence: if it has text or cbAll is checked, the month boxes are ignored. With no
		/// rows selected nothing is applied, but the boxes are still cleared and Save still runs.
		/// </summary>
		private void OnConfirm()
		{
			for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
			{
				if (tbAll.Text.Trim() != string.Empty || cbAll.IsChecked.Value)
				{
					ConfirmAllYear();
					// Save runs here after ConfirmAllYear returns, whether or not that method
					// applied any values.
					Save();
					return;
				}
				if (!ValidateMothBudget())
				{
					return;
				}
				RepsBudgetDTO selected = (RepsBudgetDTO)dataGrid.SelectedItems[i];
				int id = selected.IDU;
				RepsBudgetDTO item = (from p in m_l
				where p.IDU == id
				select p).FirstOrDefault();
				for (int j = 0; j < m_tb_l.Count; j++)
				{
					// Giving the item a UID marks it for Save, which writes only rows whose UID
					// has a value.
					item.UID = item.IDU;
					// A month whose box is empty and whose checkbox is off is left as it is.
					if (m_tb_l[j].Text.Trim() == string.Empty && !m_cb_l[j].IsChecked.Value)
					{
						continue;
					}
					// The Tag picks the month. Month ends up as the last month that received a
					// typed value, and a Tag other than 1 to 11 falls through to month 12.
					if (m_tb_l[j].Tag.ToString() == "1")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget1 = null;
						}
						else
						{
							item.Budget1 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 1;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "2")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget2 = null;
						}
						else
						{
							item.Budget2 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 2;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "3")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget3 = null;
						}
						else
						{
							item.Budget3 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 3;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "4")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget4 = null;
						}
						else
						{
							item.Budget4 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 4;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "5")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget5 = null;
						}
						else
						{
							item.Budget5 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 5;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "6")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget6 = null;
						}
						else
						{
							item.Budget6 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 6;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "7")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget7 = null;
						}
						else
						{
							item.Budget7 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 7;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "8")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget8 = null;
						}
						else
						{
							item.Budget8 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 8;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "9")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget9 = null;
						}
						else
						{
							item.Budget9 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 9;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "10")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget10 = null;
						}
						else
						{
							item.Budget10 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 10;
						}
					}
					else if (m_tb_l[j].Tag.ToString() == "11")
					{
						if (m_cb_l[j].IsChecked.Value)
						{
							item.Budget11 = null;
						}
						else
						{
							item.Budget11 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
							item.Month = 11;
						}
					}
					else if (m_cb_l[j].IsChecked.Value)
					{
						item.Budget12 = null;
					}
					else
					{
						item.Budget12 = Convert.ToDecimal(m_tb_l[j].Text.Trim());
						item.Month = 12;
					}
				}
			}
			UpdateTotal();
			dataGrid.Items.Refresh();
			CleanBudget();
			Save();
		}

		/// <summary>
		/// Empties all twelve month boxes and the whole-year box and unchecks their checkboxes
		/// after values have been applied.
		/// </summary>
		private void CleanBudget()
		{
			for (int i = 0; i < m_tb_l.Count; i++)
			{
				m_tb_l[i].Text = string.Empty;
				m_cb_l[i].IsChecked = false;
			}
			tbAll.Text = string.Empty;
			cbAll.IsChecked = false;
		}

		/// <summary>
		/// Sets all twelve months of each selected row to the parsed whole-year value, or to null
		/// when cbAll is checked. It also marks each of those rows for Save by copying IDU into
		/// UID.
		/// </summary>
		private void ConfirmAllYear()
		{
			if (!(tbAll.Text == string.Empty) || cbAll.IsChecked.Value)
			{
				if (!ValidateYearBudget())
				{
					return;
				}
				for (int i = 0; i < dataGrid.SelectedItems.Count; i++)
				{
					RepsBudgetDTO selected = (RepsBudgetDTO)dataGrid.SelectedItems[i];
					int id = selected.IDU;
					RepsBudgetDTO item = (from p in m_l
					where p.IDU == id
					select p).FirstOrDefault();
					item.UID = item.IDU;
					if (!cbAll.IsChecked.Value)
					{
						selected.Budget1 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget2 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget3 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget4 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget5 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget6 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget7 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget8 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget9 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget10 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget11 = Convert.ToDecimal(tbAll.Text.Trim());
						selected.Budget12 = Convert.ToDecimal(tbAll.Text.Trim());
					}
					else
					{
						selected.Budget1 = null;
						selected.Budget2 = null;
						selected.Budget3 = null;
						selected.Budget4 = null;
						selected.Budget5 = null;
						selected.Budget6 = null;
						selected.Budget7 = null;
						selected.Budget8 = null;
						selected.Budget9 = null;
						selected.Budget10 = null;
						selected.Budget11 = null;
						selected.Budget12 = null;
					}
				}
				UpdateTotal();
				dataGrid.Items.Refresh();
				CleanBudget();
			}
		}

		/// <summary>
		/// Checks only the boxes that will be parsed, that is, those with text and an unchecked
		/// checkbox. It stops at the first value Convert.ToDecimal rejects, parsing in the current
		/// culture.
		/// </summary>
		private bool ValidateMothBudget()
		{
			for (int i = 0; i < m_tb_l.Count; i++)
			{
				if (m_tb_l[i].Text.Trim() != string.Empty && !m_cb_l[i].IsChecked.Value)
				{
					try
					{
						_ = Convert.ToDecimal(m_tb_l[i].Text.Trim());
					}
					catch
					{
						MessageBox.Show("The budget value should be decimal.");
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// A checked cbAll skips the parse, because the year is then cleared rather than set.
		/// </summary>
		private bool ValidateYearBudget()
		{
			bool result = true;
			if (tbAll.Text.Trim() != string.Empty && !cbAll.IsChecked.Value)
			{
				try
				{
					_ = Convert.ToDecimal(tbAll.Text.Trim());
				}
				catch
				{
					MessageBox.Show("The budget value should be decimal.");
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Sends twelve records, months 1 to 12, for each row with a UID, so two marked reps give
		/// 24 SaveUserBudget calls. Null months are sent as null budgets. UserID is the UID, which
		/// comes from the UID column on load or is set to IDU by OnConfirm.
		/// </summary>
		private void Save()
		{
			List<RepsBudgetDTO> list = m_l.Where((RepsBudgetDTO p) => p.UID.HasValue).ToList();
			if (list.Count == 0)
			{
				return;
			}
			int year = ((mailingyear)comboBoxYear.SelectedItem).mailingYear1;
			int product = ((QuotesProducts)comboBoxProduct.SelectedItem).ID;
			for (int i = 0; i < list.Count; i++)
			{
				int userId = list[i].UID.Value;
				for (int j = 0; j < 12; j++)
				{
					RepsBudgetToTableDTO row = new RepsBudgetToTableDTO();
					row.Year = year;
					row.Product = product;
					row.UserID = userId;
					if (j == 0)
					{
						row.Budget = list[i].Budget1;
						row.Month = 1;
					}
					else if (j == 1)
					{
						row.Budget = list[i].Budget2;
						row.Month = 2;
					}
					else if (j == 2)
					{
						row.Budget = list[i].Budget3;
						row.Month = 3;
					}
					else if (j == 3)
					{
						row.Budget = list[i].Budget4;
						row.Month = 4;
					}
					else if (j == 4)
					{
						row.Budget = list[i].Budget5;
						row.Month = 5;
					}
					else if (j == 5)
					{
						row.Budget = list[i].Budget6;
						row.Month = 6;
					}
					else if (j == 6)
					{
						row.Budget = list[i].Budget7;
						row.Month = 7;
					}
					else if (j == 7)
					{
						row.Budget = list[i].Budget8;
						row.Month = 8;
					}
					else if (j == 8)
					{
						row.Budget = list[i].Budget9;
						row.Month = 9;
					}
					else if (j == 9)
					{
						row.Budget = list[i].Budget10;
						row.Month = 10;
					}
					else if (j == 10)
					{
						row.Budget = list[i].Budget11;
						row.Month = 11;
					}
					else
					{
						row.Budget = list[i].Budget12;
						row.Month = 12;
					}
					m_sql_utils.SaveUserBudget(row);
				}
			}
		}

		/// <summary>
		/// Refreshes the product list on every year change, including while Execute is loading, but
		/// reloads the grid only after loading is done.
		/// </summary>
		private void comboBoxYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			int year = ((mailingyear)comboBoxYear.SelectedItem).mailingYear1;
			PopulateProducts(year);
			if (!m_just_loaded)
			{
				PopulateList();
			}
		}

		private void comboBoxRep_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!m_just_loaded)
			{
				PopulateList();
			}
		}

		/// <summary>
		/// When the product selection becomes empty, the first product is selected again before the
		/// reload, so PopulateList always has a product to read.
		/// </summary>
		private void comboBoxProduct_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (!m_just_loaded)
			{
				if (comboBoxProduct.SelectedItem == null)
				{
					comboBoxProduct.SelectedItem = m_products_l.FirstOrDefault();
				}
				PopulateList();
			}
		}

		private void btnRefresh_Click(object sender, RoutedEventArgs e)
		{
			PopulateList();
		}

		/// <summary>
		/// Alternates row colors: index 0 gives (0+1)%2 = 1, which is white, and index 1 is light
		/// blue. Each row also gets a thin light-gray border, which copies the thickness set on the
		/// window itself.
		/// </summary>
		private void dataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			int index = e.Row.GetIndex();
			this.BorderThickness = new Thickness(0.1, 0.1, 0.1, 0.1);
			e.Row.BorderThickness = this.BorderThickness;
			e.Row.BorderBrush = System.Windows.Media.Brushes.LightGray;
			if ((index + 1) % 2 == 1)
			{
				e.Row.Background = stripeOneColor1;
			}
			else
			{
				e.Row.Background = stripeOneColor2;
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
