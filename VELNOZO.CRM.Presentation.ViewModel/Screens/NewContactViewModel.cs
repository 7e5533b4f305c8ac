using System.Collections.Generic;
using VELNOZO.CRM.Domain;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The client card (NewContactView): the contact's fields, the values as loaded (m_*orig: the card puts them back
    /// when an upload is cancelled), the province list and the selected contracts group.
    /// </summary>
    public class NewContactViewModel : ScreenViewModelBase
    {
        public delegate void ContactDeleted(bool deleted);

        public event ContactDeleted OnContactDeleted;

        private readonly IClientListController controller;
        private contactdetail contactDetail;
        private ProvincesDTO selectedProvince;
        private int selectedContractsGroup;

        public string m_contact_name_orig;
        public string m_companynameorig;
        public string m_extreferenceorig;
        public string m_addrorig;
        public string m_cityorig;
        public string m_postalcodeorig;
        public string m_phone1orig;
        public string m_phone2orig;
        public string m_email1orig;
        public string m_email2orig;
        public string m_faxoriginal;
        public string m_websiteoriginal;
        public string m_artnameorig;
        public string m_artphoneorig;
        public string m_artemailorig;
        public string m_artnotesorig;
        public ProvincesDTO m_selectedprovinceorig;

        /// <summary>0 while the card's last dialog was cancelled.</summary>
        public int m_button_code;

        public bool loadingPage = true;

        public int loadingCounter;

        public NewContactViewModel(IClientListController controller, bool isNew, int mode)
        {
            this.controller = controller;
            this.IsNew = isNew;
            this.Mode = mode;
            this.Provinces = new List<ProvincesDTO>();
        }

        public bool IsNew { get; private set; }

        public int Mode { get; private set; }

        public contactdetail ContactDetail
        {
            get { return this.contactDetail; }
            set
            {
                this.contactDetail = value;
                this.RaisePropertyChanged("ContactDetail");
            }
        }

        public List<ProvincesDTO> Provinces { get; set; }

        public ProvincesDTO SelectedProvince
        {
            get { return this.selectedProvince; }
            set
            {
                this.selectedProvince = value;
                this.RaisePropertyChanged("SelectedProvince");
            }
        }

        public int SelectedContractsGroup
        {
            get { return this.selectedContractsGroup; }
            set
            {
                this.selectedContractsGroup = value;
                this.RaisePropertyChanged("SelectedContractsGroup");
            }
        }

        private string contactName;

        public string ContactName
        {
            get { return this.contactName; }
            set
            {
                this.contactName = value;
                this.RaisePropertyChanged("ContactName");
            }
        }

        private string companyName;

        public string CompanyName
        {
            get { return this.companyName; }
            set
            {
                this.companyName = value;
                this.RaisePropertyChanged("CompanyName");
            }
        }

        private string externalReference;

        public string ExternalReference
        {
            get { return this.externalReference; }
            set
            {
                this.externalReference = value;
                this.RaisePropertyChanged("ExternalReference");
            }
        }

        private string address;

        public string Address
        {
            get { return this.address; }
            set
            {
                this.address = value;
                this.RaisePropertyChanged("Address");
            }
        }

        private string city;

        public string City
        {
            get { return this.city; }
            set
            {
                this.city = value;
                this.RaisePropertyChanged("City");
            }
        }

        private string province;

        public string Province
        {
            get { return this.province; }
            set
            {
                this.province = value;
                this.RaisePropertyChanged("Province");
            }
        }

        private string postalCode;

        public string PostalCode
        {
            get { return this.postalCode; }
            set
            {
                this.postalCode = value;
                this.RaisePropertyChanged("PostalCode");
            }
        }

        private string phone1;

        public string Phone1
        {
            get { return this.phone1; }
            set
            {
                this.phone1 = value;
                this.RaisePropertyChanged("Phone1");
            }
        }

        private string phone2;

        public string Phone2
        {
            get { return this.phone2; }
            set
            {
                this.phone2 = value;
                this.RaisePropertyChanged("Phone2");
            }
        }

        private string email1;

        public string Email1
        {
            get { return this.email1; }
            set
            {
                this.email1 = value;
                this.RaisePropertyChanged("Email1");
            }
        }

        private string fax;

        public string Fax
        {
            get { return this.fax; }
            set
            {
                this.fax = value;
                this.RaisePropertyChanged("Fax");
            }
        }

        private string website;

        public string Website
        {
            get { return this.website; }
            set
            {
                this.website = value;
                this.RaisePropertyChanged("Website");
            }
        }

        private string artname;

        public string Artname
        {
            get { return this.artname; }
            set
            {
                this.artname = value;
                this.RaisePropertyChanged("Artname");
            }
        }

        private string artphone;

        public string Artphone
        {
            get { return this.artphone; }
            set
            {
                this.artphone = value;
                this.RaisePropertyChanged("Artphone");
            }
        }

        private string artemail;

        public string Artemail
        {
            get { return this.artemail; }
            set
            {
                this.artemail = value;
                this.RaisePropertyChanged("Artemail");
            }
        }

        private string artNotes;

        public string ArtNotes
        {
            get { return this.artNotes; }
            set
            {
                this.artNotes = value;
                this.RaisePropertyChanged("ArtNotes");
            }
        }

        public void ContactWasDeleted(bool deleted)
        {
            if (this.OnContactDeleted != null)
            {
                this.OnContactDeleted(deleted);
            }
        }
    }
}
