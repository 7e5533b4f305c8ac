/*
 * Backs the client card, a bindable copy of a contactdetail's fields. Assigning ContactDetail
 * copies the contact's values into separate properties, each of which raises its own change
 * notification. ToContact writes those properties back into a contactdetail, field for field, so
 * the two must be kept in step when a field is added. SaveCommand passes this whole view model to
 * the controller's SaveContact, and Saved switches a new card over to the stored contact. The
 * contract, order and proposal lists are plain bindable holders that callers fill.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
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
        /// <summary>
        /// Carries whether the contact was deleted to whoever listens on OnContactDeleted.
        /// </summary>
        public delegate void ContactDeleted(bool deleted);

        public event ContactDeleted OnContactDeleted;

        /// <summary>
        /// Used only by SaveCommand in this class.
        /// </summary>
        private readonly IClientListController controller;
        private contactdetail contactDetail;
        private ProvincesDTO selectedProvince;
        private int selectedContractsGroup;

        /// <summary>
        /// These and the other m_* members are public fields, not properties, so changing them
        /// raises no PropertyChanged and bindings on them won't update.
        /// </summary>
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

        /// <summary>
        /// Provinces starts as an empty list so bindings never see null; the other lists stay null
        /// until a caller assigns them.
        /// </summary>
        public NewContactViewModel(IClientListController controller, bool isNew, int mode)
        {
            this.controller = controller;
            this.IsNew = isNew;
            this.Mode = mode;
            this.Provinces = new List<ProvincesDTO>();
            // The controller receives this view model itself, so it can read the card's properties
            // and call ToContact or Saved.
            this.SaveCommand = new RelayCommand(() => this.controller.SaveContact(this));
        }

        /// <summary>Saves the card: a new contact, or the fields of the one shown.</summary>
        public RelayCommand SaveCommand { get; private set; }

        public bool IsNew { get; private set; }

        public int Mode { get; private set; }

        /// <summary>
        /// Assigning null stores null but leaves every field showing the previous contact's values.
        /// </summary>
        public contactdetail ContactDetail
        {
            get { return this.contactDetail; }
            set
            {
                this.contactDetail = value;
                if (value != null)
                {
                    // These are twenty fields. email maps to Email1. SelectedProvince, the m_*orig
                    // fields and the order lists are not touched here.
                    this.CompanyName = value.companyname;
                    this.ContactName = value.contactname;
                    this.ExternalReference = value.ExternalReference;
                    this.Address = value.address;
                    this.City = value.city;
                    this.Province = value.province;
                    this.PostalCode = value.postalcode;
                    this.Phone1 = value.phone1;
                    this.Phone2 = value.phone2;
                    this.Email1 = value.email;
                    this.Email2 = value.email2;
                    this.Fax = value.fax;
                    this.Website = value.website;
                    this.Artname = value.artname;
                    this.Artphone = value.artphone;
                    this.Artemail = value.artemail;
                    this.ArtNotes = value.artNotes;
                    this.CategoryId = value.categorygroupid;
                    this.LeadSourceId = value.leadsource;
                    this.ClientStatusId = value.clientStatus;
                }
                this.RaisePropertyChanged("ContactDetail");
            }
        }

        /// <summary>
        /// Writes the card's fields into the contact (a new one, or the one shown).
        /// </summary>
        public contactdetail ToContact(contactdetail c)
        {
            // This mirrors the ContactDetail setter. It writes into c and returns that same
            // object, so a caller can pass a new contactdetail or the loaded one.
            c.companyname = this.CompanyName;
            c.contactname = this.ContactName;
            c.ExternalReference = this.ExternalReference;
            c.address = this.Address;
            c.city = this.City;
            c.province = this.Province;
            c.postalcode = this.PostalCode;
            c.phone1 = this.Phone1;
            c.phone2 = this.Phone2;
            c.email = this.Email1;
            c.email2 = this.Email2;
            c.fax = this.Fax;
            c.website = this.Website;
            c.artname = this.Artname;
            c.artphone = this.Artphone;
            c.artemail = this.Artemail;
            c.artNotes = this.ArtNotes;
            // With no category picked, categorygroupid gets 0; lead source and status are written
            // as they are, null included.
            c.categorygroupid = this.CategoryId ?? 0;
            c.leadsource = this.LeadSourceId;
            c.clientStatus = this.ClientStatusId;
            return c;
        }

        /// <summary>
        /// The contact just added: the card now shows (and saves) it.
        /// </summary>
        public void Saved(contactdetail c)
        {
            // IsNew raises no change notification, so bindings on it are not refreshed. The
            // ContactDetail setter then refills every field from c.
            this.IsNew = false;
            this.ContactDetail = c;
        }

        /// <summary>Category groups, lead sources and client statuses (id, name) of the card's lists.</summary>
        public List<KeyValuePair<int, string>> Categories { get; set; }

        public List<KeyValuePair<int, string>> LeadSources { get; set; }

        public List<KeyValuePair<int, string>> ClientStatuses { get; set; }

        /// <summary>
        /// Nullable. ToContact turns a null category into 0.
        /// </summary>
        private int? categoryId;

        public int? CategoryId
        {
            get { return this.categoryId; }
            set
            {
                this.categoryId = value;
                this.RaisePropertyChanged("CategoryId");
            }
        }

        private int? leadSourceId;

        public int? LeadSourceId
        {
            get { return this.leadSourceId; }
            set
            {
                this.leadSourceId = value;
                this.RaisePropertyChanged("LeadSourceId");
            }
        }

        private int? clientStatusId;

        public int? ClientStatusId
        {
            get { return this.clientStatusId; }
            set
            {
                this.clientStatusId = value;
                this.RaisePropertyChanged("ClientStatusId");
            }
        }

        /// <summary>The client's contracts (sales headers) and the magazine sales of the selected one.</summary>
        private List<salesheader> salesHeaders;

        /// <summary>
        /// No member of this class fills this or the other order lists; each setter raises its own
        /// notification, so the grid refreshes when a caller assigns a new list.
        /// </summary>
        public List<salesheader> SalesHeaders
        {
            get { return this.salesHeaders; }
            set
            {
                this.salesHeaders = value;
                this.RaisePropertyChanged("SalesHeaders");
            }
        }

        private List<SalesDetailDto> salesDetails;

        public List<SalesDetailDto> SalesDetails
        {
            get { return this.salesDetails; }
            set
            {
                this.salesDetails = value;
                this.RaisePropertyChanged("SalesDetails");
            }
        }

        /// <summary>The envelope (insert, PO, solo), cover and digital orders and the proposals of the selected contract.</summary>
        private List<EnvelopsOrder> envOrders;

        public List<EnvelopsOrder> EnvOrders
        {
            get { return this.envOrders; }
            set
            {
                this.envOrders = value;
                this.RaisePropertyChanged("EnvOrders");
            }
        }

        private List<EnvCoverOrderPreview1> coverOrders;

        public List<EnvCoverOrderPreview1> CoverOrders
        {
            get { return this.coverOrders; }
            set
            {
                this.coverOrders = value;
                this.RaisePropertyChanged("CoverOrders");
            }
        }

        private List<DigitalOrderDTO> digitalOrders;

        public List<DigitalOrderDTO> DigitalOrders
        {
            get { return this.digitalOrders; }
            set
            {
                this.digitalOrders = value;
                this.RaisePropertyChanged("DigitalOrders");
            }
        }

        private List<QuoutesHeader> proposals;

        public List<QuoutesHeader> Proposals
        {
            get { return this.proposals; }
            set
            {
                this.proposals = value;
                this.RaisePropertyChanged("Proposals");
            }
        }

        private string email2;

        public string Email2
        {
            get { return this.email2; }
            set
            {
                this.email2 = value;
                this.RaisePropertyChanged("Email2");
            }
        }

        public List<ProvincesDTO> Provinces { get; set; }

        /// <summary>
        /// SelectedProvince is the picked list item. It is kept apart from the Province text, and
        /// nothing in this class syncs the two.
        /// </summary>
        public ProvincesDTO SelectedProvince
        {
            get { return this.selectedProvince; }
            set
            {
                this.selectedProvince = value;
                this.RaisePropertyChanged("SelectedProvince");
            }
        }

        /// <summary>
        /// The int starts at 0 until a caller sets it.
        /// </summary>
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

        /// <summary>
        /// Province is the stored text copied from and to the contact, not the ProvincesDTO picked
        /// in the list.
        /// </summary>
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
            // The null check lets this run with no subscriber attached; the deleted flag is passed
            // on unchanged.
            if (this.OnContactDeleted != null)
            {
                this.OnContactDeleted(deleted);
            }
        }
    }
}
