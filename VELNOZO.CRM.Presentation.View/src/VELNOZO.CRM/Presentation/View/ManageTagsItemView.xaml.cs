/*
 * Edits a list of tag rows in a modal grid and, on Save, writes the edited list back through
 * SQLUtils with the connection string m_conn, which callers set before Execute.
 */
using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The Jira tags of the user's version, one per row; Save writes them (SQLUtils.UpdateTags)
    /// </summary>
    public partial class ManageTagsItemView : Window
    {
        public string m_conn;
        private List<TagsDTO> m_items;

        public ManageTagsItemView()
        {
            InitializeComponent();
        }

        public void Execute(List<TagsDTO> items)
        {
            m_items = items;
            tagsGrid.ItemsSource = m_items;
            ShowDialog();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Without this commit, a row still being edited would not reach its bound object
            // before UpdateTags writes the list.
            tagsGrid.CommitEdit(System.Windows.Controls.DataGridEditingUnit.Row, true);
            new SQLUtils(m_conn).UpdateTags(m_items);
            Close();
        }
    }
}
