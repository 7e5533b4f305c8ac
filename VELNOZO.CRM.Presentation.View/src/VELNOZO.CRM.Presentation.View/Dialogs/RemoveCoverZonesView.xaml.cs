using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Picks the zones to take out of a cover order line (add / edit cover order): button_code 1 and SelectedList when
    /// the pick is confirmed.
    /// </summary>
    public partial class RemoveCoverZonesView : Window
    {
        /// <summary>
        /// Stays 0 unless OK is pressed, which includes closing the window from its title bar.
        /// </summary>
        public int button_code;

        public RemoveCoverZonesView()
        {
            InitializeComponent();
            // Starts empty rather than null, so a caller reading it after Cancel gets no zones
            // instead of an exception.
            SelectedList = new List<EnvZonesCoverDTO>();
        }

        public List<EnvZonesCoverDTO> SelectedList { get; private set; }

        /// <summary>
        /// Blocks until OK or Cancel closes the window; the grid shows exactly the list passed in.
        /// </summary>
        public void Excecute(List<EnvZonesCoverDTO> zones)
        {
            dataGridZones.ItemsSource = zones;
            ShowDialog();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Takes the grid's multi-selection when OK is pressed; OK with nothing selected still
            // sets button_code 1 and gives an empty list.
            SelectedList = dataGridZones.SelectedItems.Cast<EnvZonesCoverDTO>().ToList();
            button_code = 1;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            button_code = 0;
            Close();
        }
    }
}
