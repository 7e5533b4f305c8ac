/*
 * Holds a single-select operation list (m_oper) and a multi-select list (m_opers) bound to
 * DataTable views. Callers fill them, then set or read the selection: m_oper by a single id,
 * m_opers as a comma-separated string of the rows' id column.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     User management tab: the users (UserManagementViewModel) and the operation / special operations of the
    ///     selected one, which the profile controller sets and reads
    /// </summary>
    public partial class UserManagementView : UserControl
    {
        public UserManagementView()
        {
            InitializeComponent();
        }

        public void FillOperations(DataTable dt, int? sel_id)
        {
            m_oper.ItemsSource = dt.DefaultView;
            SetOperId(sel_id);
        }

        public void FillOperations1(DataTable dt, int? sel_id)
        {
            m_opers.ItemsSource = dt.DefaultView;
        }

        public void SetOperId(int? oper_id)
        {
            m_oper.SelectedValue = oper_id;
        }

        public void SetExistedSpec1(string list_operations)
        {
            m_opers.SelectedItems.Clear();
            // Null reads as empty; ids are trimmed and compared as text, so "3, 7" selects the
            // rows whose id is 3 or 7.
            var ids = (list_operations ?? "").Split(',').Select(p => p.Trim()).ToList();
            foreach (DataRowView row in m_opers.Items)
                if (ids.Contains(Convert.ToString(row["id"])))
                    m_opers.SelectedItems.Add(row);
        }

        public string GetSelectedSpecOperations()
        {
            return string.Join(",", m_opers.SelectedItems.OfType<DataRowView>().Select(r => Convert.ToString(r["id"])));
        }

        public int SelectedOper
        {
            // No selection reads as 0.
            get { return m_oper.SelectedValue == null ? 0 : Convert.ToInt32(m_oper.SelectedValue); }
        }
    }
}
