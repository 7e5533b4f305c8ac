using System;
using System.Configuration;
using System.Globalization;

namespace VELNOZO.CRM.Presentation.ViewModel.Common
{
    /// <summary>
    /// Artwork prices the cover orders add to their dockets: the stamp proof and the layout of the second page (lpg).
    /// They are settings (appSettings "ArtworkRate.StampProofPrice" and "ArtworkRate.lpg" of the program's App.config).
    /// </summary>
    public static class ArtworkRate
    {
        public static decimal StampProofPrice
        {
            get { return Read("ArtworkRate.StampProofPrice"); }
        }

        public static decimal lpg
        {
            get { return Read("ArtworkRate.lpg"); }
        }

        private static decimal Read(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? 0M : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }
    }
}
