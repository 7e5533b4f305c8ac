using System.Windows;

namespace VELNOZO.CRM.Presentation.View.Reports
{
    /// <summary>
    ///     Year of the campaign contribution by panel report; its DataContext is a CampaignContributionPickerModel
    ///     (OK / Cancel close it through CloseCampaignContributionPicker)
    /// </summary>
    public partial class CampaignContributionPicker : Window
    {
        /// <summary>
        /// Only builds the XAML; OK and Cancel act through its DataContext.
        /// </summary>
        public CampaignContributionPicker()
        {
            InitializeComponent();
        }
    }
}
