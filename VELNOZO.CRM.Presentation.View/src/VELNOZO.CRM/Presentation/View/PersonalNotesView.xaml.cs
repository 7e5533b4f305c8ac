using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    ///     The personal notes of the user (PersonalNotesModel)
    /// </summary>
    public partial class PersonalNotesView : Window
    {
        /// <summary>
        /// Only builds the XAML; the notes come through its DataContext.
        /// </summary>
        public PersonalNotesView()
        {
            InitializeComponent();
        }
    }
}
