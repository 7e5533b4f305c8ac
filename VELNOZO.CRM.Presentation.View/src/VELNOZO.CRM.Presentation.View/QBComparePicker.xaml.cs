/*
 * Keeps each mailing record's IsChecked flag equal to whether its row is selected in the
 * DataGridMailing grid, and stripes that grid's rows white and light blue. On every selection
 * change, all flags are first cleared and then set again from the current selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for QBComparePicker.xaml
    /// </summary>
    public partial class QBComparePicker : Window
    {

        SolidColorBrush stripeOneColor1 = new SolidColorBrush(Colors.White);
        SolidColorBrush stripeOneColor2 = new SolidColorBrush(Colors.LightBlue);


        public QBComparePicker()
        {
            InitializeComponent();


        }

        private void DataGridMailing_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //// adding conditional row styling
            if ((e.Row.GetIndex() + 1) % 2 == 1)
            {
                e.Row.Background = this.stripeOneColor1;
            }
            else
            {
                e.Row.Background = this.stripeOneColor2;
            }
        }

        private void IntitChecking()
        {
            // Casts every item to MailingQBDTO with no guard, so each row must hold that type.
            for (int i = 0; i < this.DataGridMailing.Items.Count; i++)
            {
                MailingQBDTO crm_inv = (MailingQBDTO)this.DataGridMailing.Items[i];
                crm_inv.IsChecked = false;
            }
        }
        private void DataGridMailing_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing every flag first lets rows that were just deselected lose their check.
            // Setting only the selected ones would leave those rows checked.
            IntitChecking();

            // Example: with four rows and the second and fourth selected, only those two end up
            // with IsChecked true.
            for (int i = 0; i < this.DataGridMailing.SelectedItems.Count; i++)
            {
                MailingQBDTO crm_inv = (MailingQBDTO)this.DataGridMailing.SelectedItems[i];
                crm_inv.IsChecked = true;
            }

        }
    }
}
