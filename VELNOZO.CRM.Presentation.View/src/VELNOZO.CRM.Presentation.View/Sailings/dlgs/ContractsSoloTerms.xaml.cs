/*
 * A dialog with two term checkboxes. It reports their states and which button was pressed to the
 * subscribers of OnNotesDone, then closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for ContractsSoloTerms.xaml
    /// </summary>

    public partial class ContractsSoloTerms : Window
    {
        /// <summary>
        /// The subscriber receives the two checkbox states and a button code: 1 for OK, otherwise
        /// m_button_code's current value.
        /// </summary>
        public delegate void NotesDone(Boolean t1,  Boolean t2, int btn_code);
        public event NotesDone OnNotesDone;
        private int m_button_code;
    
        public ContractsSoloTerms()
        {
            InitializeComponent();

            checkBoxT1.IsChecked = false;
            checkBoxT2.IsChecked = false;
        }

        /// <summary>
        /// The checkboxes are set to false in the constructor, so reading Value here finds a value.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            var t1 = checkBoxT1.IsChecked.Value;
            var t2 = checkBoxT2.IsChecked.Value;
            m_button_code = 1;
            if (OnNotesDone != null)
            {
                OnNotesDone(t1, t2, m_button_code);
            }

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (OnNotesDone != null)
            {
                // Cancel always reports both terms as false. The code is still 0 here unless
                // btnOK_Click has already run.
                OnNotesDone(false, false, m_button_code);
            }
            this.Close();
        }
    }
}
