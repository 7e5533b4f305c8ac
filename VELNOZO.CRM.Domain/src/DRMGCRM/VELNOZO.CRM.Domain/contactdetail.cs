/*
 * Maps one contact record of the brateviaModel Entity Framework model to a change-tracked object,
 * so an object context can load, track and save it. Each scalar setter wraps the write to its
 * backing field in ReportPropertyChanging and ReportPropertyChanged. That pair is how the context
 * learns which columns changed, so writing a backing field directly skips tracking. Related sales
 * headers, meetings, a source, a category group and a client status are not stored in fields; they
 * are read and written through the entity's RelationshipManager, so they reflect whatever the
 * context has related to this contact. The read-only members at the end expose the key through
 * IEntity<int> and turn related entities into display text.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using System.ComponentModel;
    /// <summary>
    /// DataContract with IsReference=true makes the data contract serializer write a shared object
    /// once and refer back to it afterwards. A graph in which a contact and its related entities
    /// point at each other can then be serialized without looping. EdmEntityTypeAttribute binds the
    /// class to the contactdetail type in the brateviaModel namespace, and the property names below
    /// must match that type's members.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="contactdetail")]
    public class contactdetail : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Builds a new instance, belonging to no context until the caller adds it, from the four
        /// values the model marks as non-nullable. Every other scalar is a string or a Nullable
        /// type and starts as null. Example: Createcontactdetail(0, 5, 2, 3) raises no change
        /// notification for id, because _id already holds 0 and the key setter's equality guard
        /// skips it. The other three setters report one change each, since they have no guard.
        /// </summary>
        public static contactdetail Createcontactdetail(int id, int archive_id, int callinsourceid, int categorygroupid)
        {
            contactdetail contactdetail = new contactdetail();
            contactdetail.id = id;
            contactdetail.archive_id = archive_id;
            contactdetail.callinsourceid = callinsourceid;
            contactdetail.categorygroupid = categorygroupid;
            return contactdetail;
        }
        private int _id;
        /// <summary>
        /// EntityKeyProperty=true makes id the entity key, which the context uses to identify and
        /// track this record.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Unlike every other setter in this class, this one compares before reporting. The
                // context rejects key changes on an entity it has already attached. The guard
                // means that setting id to 7 when it is already 7 reports nothing and so is not
                // treated as a key change.
                if (_id != value)
                {
                    this.ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private Nullable<int> _loggedby;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                // Non-key setters report a change even when the new value equals the old one. On a
                // tracked entity, assigning loggedby its current value still marks the property
                // modified, so it is sent in the next update.
                this.ReportPropertyChanging("loggedby");
                _loggedby = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<global::System.DateTime> _datelogged;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> datelogged
        {
            get
            {
                return _datelogged;
            }
            set
            {
                this.ReportPropertyChanging("datelogged");
                _datelogged = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("datelogged");
            }
        }
        private string _companyname;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                this.ReportPropertyChanging("companyname");
                // The second argument, true, tells SetValidValue that null is allowed, matching
                // IsNullable=true on the attribute. Every string property in this class passes
                // true, so none of them rejects null or an empty string.
                _companyname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("companyname");
            }
        }
        private string _contactname;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string contactname
        {
            get
            {
                return _contactname;
            }
            set
            {
                this.ReportPropertyChanging("contactname");
                _contactname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("contactname");
            }
        }
        private string _address;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string address
        {
            get
            {
                return _address;
            }
            set
            {
                this.ReportPropertyChanging("address");
                _address = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("address");
            }
        }
        private string _city;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string city
        {
            get
            {
                return _city;
            }
            set
            {
                this.ReportPropertyChanging("city");
                _city = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("city");
            }
        }
        private string _province;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string province
        {
            get
            {
                return _province;
            }
            set
            {
                this.ReportPropertyChanging("province");
                _province = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("province");
            }
        }
        private string _postalcode;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string postalcode
        {
            get
            {
                return _postalcode;
            }
            set
            {
                this.ReportPropertyChanging("postalcode");
                _postalcode = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("postalcode");
            }
        }
        private string _phone1;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                this.ReportPropertyChanging("phone1");
                _phone1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("phone1");
            }
        }
        private string _phone2;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                this.ReportPropertyChanging("phone2");
                _phone2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("phone2");
            }
        }
        private string _fax;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string fax
        {
            get
            {
                return _fax;
            }
            set
            {
                this.ReportPropertyChanging("fax");
                _fax = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("fax");
            }
        }
        private string _email;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                this.ReportPropertyChanging("email");
                _email = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("email");
            }
        }
        private Nullable<int> _area;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> area
        {
            get
            {
                return _area;
            }
            set
            {
                this.ReportPropertyChanging("area");
                _area = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("area");
            }
        }
        private Nullable<int> _leadsource;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> leadsource
        {
            get
            {
                return _leadsource;
            }
            set
            {
                this.ReportPropertyChanging("leadsource");
                _leadsource = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("leadsource");
            }
        }
        private Nullable<global::System.DateTime> _meetingdatetime;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> meetingdatetime
        {
            get
            {
                return _meetingdatetime;
            }
            set
            {
                this.ReportPropertyChanging("meetingdatetime");
                _meetingdatetime = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("meetingdatetime");
            }
        }
        private string _submit;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string submit
        {
            get
            {
                return _submit;
            }
            set
            {
                this.ReportPropertyChanging("submit");
                _submit = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("submit");
            }
        }
        /// <summary>
        /// archive_id, callinsourceid and categorygroupid are plain ints with IsNullable=false.
        /// They can never hold null and read 0 until assigned, and Createcontactdetail takes all
        /// three.
        /// </summary>
        private int _archive_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int archive_id
        {
            get
            {
                return _archive_id;
            }
            set
            {
                this.ReportPropertyChanging("archive_id");
                _archive_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("archive_id");
            }
        }
        private string _active;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string active
        {
            get
            {
                return _active;
            }
            set
            {
                this.ReportPropertyChanging("active");
                _active = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("active");
            }
        }
        private string _website;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string website
        {
            get
            {
                return _website;
            }
            set
            {
                this.ReportPropertyChanging("website");
                _website = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("website");
            }
        }
        private string _email2;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string email2
        {
            get
            {
                return _email2;
            }
            set
            {
                this.ReportPropertyChanging("email2");
                _email2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("email2");
            }
        }
        private string _ExternalReference;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string ExternalReference
        {
            get
            {
                return _ExternalReference;
            }
            set
            {
                this.ReportPropertyChanging("ExternalReference");
                _ExternalReference = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ExternalReference");
            }
        }
        private string _Tier;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Tier
        {
            get
            {
                return _Tier;
            }
            set
            {
                this.ReportPropertyChanging("Tier");
                _Tier = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Tier");
            }
        }
        private string _MobilePhone;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string MobilePhone
        {
            get
            {
                return _MobilePhone;
            }
            set
            {
                this.ReportPropertyChanging("MobilePhone");
                _MobilePhone = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("MobilePhone");
            }
        }
        /// <summary>
        /// Opt_Out and SMSOptIn are three-valued: null is distinct from false. Code reading them
        /// must handle the no-value case as well as true and false.
        /// </summary>
        private Nullable<bool> _Opt_Out;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<bool> Opt_Out
        {
            get
            {
                return _Opt_Out;
            }
            set
            {
                this.ReportPropertyChanging("Opt_Out");
                _Opt_Out = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Opt_Out");
            }
        }
        private Nullable<bool> _SMSOptIn;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<bool> SMSOptIn
        {
            get
            {
                return _SMSOptIn;
            }
            set
            {
                this.ReportPropertyChanging("SMSOptIn");
                _SMSOptIn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SMSOptIn");
            }
        }
        private string _Division;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Division
        {
            get
            {
                return _Division;
            }
            set
            {
                this.ReportPropertyChanging("Division");
                _Division = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Division");
            }
        }
        private string _CustomNum;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string CustomNum
        {
            get
            {
                return _CustomNum;
            }
            set
            {
                this.ReportPropertyChanging("CustomNum");
                _CustomNum = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CustomNum");
            }
        }
        private string _Country;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string Country
        {
            get
            {
                return _Country;
            }
            set
            {
                this.ReportPropertyChanging("Country");
                _Country = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Country");
            }
        }
        private int _callinsourceid;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int callinsourceid
        {
            get
            {
                return _callinsourceid;
            }
            set
            {
                this.ReportPropertyChanging("callinsourceid");
                _callinsourceid = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("callinsourceid");
            }
        }
        private string _artname;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string artname
        {
            get
            {
                return _artname;
            }
            set
            {
                this.ReportPropertyChanging("artname");
                _artname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artname");
            }
        }
        private string _artphone;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string artphone
        {
            get
            {
                return _artphone;
            }
            set
            {
                this.ReportPropertyChanging("artphone");
                _artphone = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artphone");
            }
        }
        private string _artemail;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string artemail
        {
            get
            {
                return _artemail;
            }
            set
            {
                this.ReportPropertyChanging("artemail");
                _artemail = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artemail");
            }
        }
        private Nullable<global::System.DateTime> _clientdate;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> clientdate
        {
            get
            {
                return _clientdate;
            }
            set
            {
                this.ReportPropertyChanging("clientdate");
                _clientdate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("clientdate");
            }
        }
        private int _categorygroupid;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                this.ReportPropertyChanging("categorygroupid");
                _categorygroupid = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("categorygroupid");
            }
        }
        private Nullable<int> _territory_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> territory_id
        {
            get
            {
                return _territory_id;
            }
            set
            {
                this.ReportPropertyChanging("territory_id");
                _territory_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("territory_id");
            }
        }
        private Nullable<int> _parent_id;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> parent_id
        {
            get
            {
                return _parent_id;
            }
            set
            {
                this.ReportPropertyChanging("parent_id");
                _parent_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("parent_id");
            }
        }
        private string _language;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string language
        {
            get
            {
                return _language;
            }
            set
            {
                this.ReportPropertyChanging("language");
                _language = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("language");
            }
        }
        private string _artNotes;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string artNotes
        {
            get
            {
                return _artNotes;
            }
            set
            {
                this.ReportPropertyChanging("artNotes");
                _artNotes = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artNotes");
            }
        }
        private string _contractAcctNumber;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string contractAcctNumber
        {
            get
            {
                return _contractAcctNumber;
            }
            set
            {
                this.ReportPropertyChanging("contractAcctNumber");
                _contractAcctNumber = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("contractAcctNumber");
            }
        }
        /// <summary>
        /// A null rate means no rate is stored, which is not the same as a stored rate of zero.
        /// </summary>
        private Nullable<decimal> _cPCContractRate;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<decimal> cPCContractRate
        {
            get
            {
                return _cPCContractRate;
            }
            set
            {
                this.ReportPropertyChanging("cPCContractRate");
                _cPCContractRate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("cPCContractRate");
            }
        }
        private Nullable<int> _clientStatus;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> clientStatus
        {
            get
            {
                return _clientStatus;
            }
            set
            {
                this.ReportPropertyChanging("clientStatus");
                _clientStatus = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("clientStatus");
            }
        }
        /// <summary>
        /// Navigation to the salesheader entities linked through the salesheadercontactdetail
        /// association. XmlIgnore and SoapIgnore keep it out of XML and SOAP serialization, while
        /// DataMember keeps it in data contract serialization. In that format, IsReference on the
        /// class handles the back references from each sales header.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("brateviaModel", "salesheadercontactdetail", "salesheader")]
        public EntityCollection<salesheader> salesheaders
        {
            get
            {
                // The getter asks the RelationshipManager for the collection on every access and
                // caches nothing. The association and role strings must match the brateviaModel
                // metadata, or the call fails at run time.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<salesheader>("brateviaModel.salesheadercontactdetail", "salesheader");
            }
            set
            {
                // A null assignment is ignored, so the collection cannot be cleared by setting the
                // property to null. A non-null collection, such as one produced by a deserializer
                // through the DataMember property, is handed to InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<salesheader>("brateviaModel.salesheadercontactdetail", "salesheader", value);
                }
            }
        }
        /// <summary>
        /// Same pattern as salesheaders, over the meetingcontactdetail association with the meeting
        /// role.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("brateviaModel", "meetingcontactdetail", "meeting")]
        public EntityCollection<meeting> meetings
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<meeting>("brateviaModel.meetingcontactdetail", "meeting");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<meeting>("brateviaModel.meetingcontactdetail", "meeting", value);
                }
            }
        }
        /// <summary>
        /// Single related source entity, reached through the sourcecontactdetail association. This
        /// property and sourceReference work on the same EntityReference: this one exposes its
        /// Value, and sourceReference exposes the reference object itself.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("brateviaModel", "sourcecontactdetail", "source")]
        public source source
        {
            get
            {
                // Returns the reference's Value, which is null when the reference holds no source
                // entity. leadsourcedisplay turns that case into an empty string.
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<source>("brateviaModel.sourcecontactdetail", "source").Value;
            }
            // Unlike the collection and Reference setters, this setter has no null check.
            // Assigning null sets the reference's Value to null, which removes the relationship to
            // the current source.
            set
            {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<source>("brateviaModel.sourcecontactdetail", "source").Value = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides this property from designers and property grids. Callers use the
        /// EntityReference itself for operations the source property cannot do, such as checking
        /// IsLoaded or calling Load.
        /// </summary>
        [Browsable(false)]
        [DataMember()]
        public EntityReference<source> sourceReference
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<source>("brateviaModel.sourcecontactdetail", "source");
            }
            set
            {
                // A null reference is ignored, as with the collections. A non-null one goes to
                // InitializeRelatedReference, which attaches a reference object built elsewhere,
                // for example by a deserializer.
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<source>("brateviaModel.sourcecontactdetail", "source", value);
                }
            }
        }
        /// <summary>
        /// Related category group through the contactdetailcategorygroup association. Get and set
        /// work on the reference's Value, as for source. Assigning null removes the relationship,
        /// and reading returns null when none is related, which the category property passes on
        /// unchanged.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("brateviaModel", "contactdetailcategorygroup", "categorygroup")]
        public categorygroup categorygroup
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<categorygroup>("brateviaModel.contactdetailcategorygroup", "categorygroup").Value;
            }
            set
            {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<categorygroup>("brateviaModel.contactdetailcategorygroup", "categorygroup").Value = value;
            }
        }
        [Browsable(false)]
        [DataMember()]
        public EntityReference<categorygroup> categorygroupReference
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<categorygroup>("brateviaModel.contactdetailcategorygroup", "categorygroup");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<categorygroup>("brateviaModel.contactdetailcategorygroup", "categorygroup", value);
                }
            }
        }
        /// <summary>
        /// The property is named clientstatu, while its type and role are clientstatus, and data
        /// contract serialization uses the shorter property name. It is a separate member from the
        /// nullable int clientStatus scalar above.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationProperty("brateviaModel", "contactdetailclientstatus", "clientstatus")]
        public clientstatus clientstatu
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<clientstatus>("brateviaModel.contactdetailclientstatus", "clientstatus").Value;
            }
            set
            {
                ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<clientstatus>("brateviaModel.contactdetailclientstatus", "clientstatus").Value = value;
            }
        }
        /// <summary>
        /// Reference-level access for clientstatu. Its setter ignores null in the same way as
        /// sourceReference and categorygroupReference.
        /// </summary>
        [Browsable(false)]
        [DataMember()]
        public EntityReference<clientstatus> clientstatuReference
        {
            get
            {
                return ((IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<clientstatus>("brateviaModel.contactdetailclientstatus", "clientstatus");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<clientstatus>("brateviaModel.contactdetailclientstatus", "clientstatus", value);
                }
            }
        }
        /// <summary>
        /// Satisfies IEntity&lt;int&gt; by returning the key, so generic code working on
        /// IEntity&lt;int&gt; gets the same number as id. It has no EdmScalarProperty or DataMember
        /// attribute, so it is neither mapped to a column nor part of the data contract. The same
        /// holds for the three read-only properties below.
        /// </summary>
        public int EntityId
        {
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Another read-only alias of the key, reached through EntityId: for id 42, id, EntityId
        /// and lead_id all return 42.
        /// </summary>
        public int lead_id
        {
            get
            {
                return EntityId;
            }
        }
        /// <summary>
        /// Yields an empty string when no source is related, so callers can display it without a
        /// null check; otherwise it returns source.display. The source property is read twice, and
        /// each read goes through the RelationshipManager.
        /// </summary>
        public string leadsourcedisplay
        {
            get
            {
                return (source == null) ? "" : source.display;
            }
        }
        /// <summary>
        /// Unlike leadsourcedisplay, the missing case here returns null rather than an empty
        /// string. Callers formatting both values must guard this one against null.
        /// </summary>
        public string category
        {
            get
            {
                return (categorygroup != null) ? categorygroup.display : null;
            }
        }
    }
}
