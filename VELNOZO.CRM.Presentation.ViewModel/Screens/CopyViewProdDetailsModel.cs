/*
 * Holds the text shown on the detail card of one production row. The caller fills each property;
 * each setter stores the value and raises a change notice under the property's own name, so bound
 * fields refresh. The card has no logic of its own beyond this.
 */
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Production detail card of the selected production row.
    /// </summary>
    public class CopyViewProdDetailsModel : ScreenViewModelBase
    {
        /// <summary>
        /// The controller is kept for the card's lifetime; the properties below neither read from
        /// it nor write to it.
        /// </summary>
        private readonly IProductionController controller;

        public CopyViewProdDetailsModel(IProductionController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Backing fields start as null until the caller assigns the matching property.
        /// </summary>
        private string m_companyName;

        public string CompanyName
        {
            get { return this.m_companyName; }
            set
            {
                this.m_companyName = value;
                // The notice is raised on every assignment, even when the value is the same, so
                // the binding reads it again each time.
                this.RaisePropertyChanged("CompanyName");
            }
        }

        private string m_fileName;

        public string FileName
        {
            get { return this.m_fileName; }
            set
            {
                this.m_fileName = value;
                // The string passed must match the property name exactly, or the bound field will
                // not update.
                this.RaisePropertyChanged("FileName");
            }
        }

        private string m_adSize;

        public string AdSize
        {
            get { return this.m_adSize; }
            set
            {
                this.m_adSize = value;
                // Like the other setters, this does no check or trimming; the text is shown as
                // given.
                this.RaisePropertyChanged("AdSize");
            }
        }

        private string m_runOut;

        public string RunOut
        {
            get { return this.m_runOut; }
            set
            {
                this.m_runOut = value;
                this.RaisePropertyChanged("RunOut");
            }
        }

        private string m_category;

        public string Category
        {
            get { return this.m_category; }
            set
            {
                this.m_category = value;
                this.RaisePropertyChanged("Category");
            }
        }

        private string m_page;

        public string Page
        {
            get { return this.m_page; }
            set
            {
                this.m_page = value;
                this.RaisePropertyChanged("Page");
            }
        }

        private string m_artIn;

        public string ArtIn
        {
            get { return this.m_artIn; }
            set
            {
                this.m_artIn = value;
                // ArtIn, ArtSo and ArtSoMethod are separate fields with no link between them here;
                // setting one does not change the others.
                this.RaisePropertyChanged("ArtIn");
            }
        }

        private string m_artSo;

        public string ArtSo
        {
            get { return this.m_artSo; }
            set
            {
                this.m_artSo = value;
                this.RaisePropertyChanged("ArtSo");
            }
        }

        private string m_artSoMethod;

        public string ArtSoMethod
        {
            get { return this.m_artSoMethod; }
            set
            {
                this.m_artSoMethod = value;
                this.RaisePropertyChanged("ArtSoMethod");
            }
        }

        private string m_specData;

        public string SpecData
        {
            get { return this.m_specData; }
            set
            {
                this.m_specData = value;
                // SpecData is held as a single string, so any layout inside it is left to the
                // caller and the view.
                this.RaisePropertyChanged("SpecData");
            }
        }
    }
}
