using System.Windows;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for PromotionCodeSetup.xaml
    /// </summary>
    public partial class PromotionCodeSetup : Window
    {
        /// <summary>
        /// Only loads the XAML; the window has no code-behind logic.
        /// </summary>
        public PromotionCodeSetup()
        {
            InitializeComponent();
        }
    }
}
