using System.Configuration;
using System.Drawing;
using System.IO;

namespace VELNOZO.CRM.Presentation.View.Properties
{
    /// <summary>
    /// The view's resources: the company logo that the agreement e-mail (EmailDlg) attaches. The image file is not in the
    /// repository: its path is the appSettings "VELNOZO.Logo" of the program; without it the e-mail carries an empty image.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap VELNOZO
        {
            get
            {
                string path = ConfigurationManager.AppSettings["VELNOZO.Logo"];
                // Each read builds a new Bitmap. A missing setting or a missing file gives a 1×1
                // image rather than an exception.
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? new Bitmap(path) : new Bitmap(1, 1);
            }
        }
    }
}
