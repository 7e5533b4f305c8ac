using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// The add envelope order wizard: the order (step 0), the mailings (step 2) and the payment (step 3);
    /// step 2 shows its total quantity here.
    /// </summary>
    public partial class AddEnvelopesMailngsDlgNew : Window
    {
        public AddEnvelopesMailngsDlgNew()
        {
            InitializeComponent();
            step2.SetGeneral(this);
        }

        /// <summary>
        /// The quantity of the order: the areas of every mailing shown in step 2.
        /// </summary>
        public int GetQTY()
        {
            int qty = 0;
            foreach (DataGrid dg in new[] { step2.dg1, step2.dg2, step2.dg3, step2.dg4, step2.dg5, step2.dg6 })
            {
                var areas = dg.ItemsSource as List<EnvelopsOrderArea>;
                if (dg.Visibility != Visibility.Visible || areas == null)
                {
                    continue;
                }
                foreach (EnvelopsOrderArea area in areas)
                {
                    qty += area.Quantity ?? 0;
                }
            }
            return qty;
        }
    }
}
