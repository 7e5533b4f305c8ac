using System.Collections.Generic;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The zones of a cover order that are in exception (add / edit cover order): shown, and the order is not saved.
    /// </summary>
    public partial class CoverExceptionZonesDlg : Window
    {
        public CoverExceptionZonesDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the given list to the grid as passed and blocks until the dialog is closed.
        /// </summary>
        public void Excecute(List<CoverExcDetails> errors)
        {
            dataGridItems.ItemsSource = errors;
            ShowDialog();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
