/*
 * Holds one flat record of client listing data as an Entity Framework complex type, so it has no
 * key of its own and lives inside whatever entity or query result uses it. CreateClientListData
 * fills the three non-nullable integers and leaves every other member at its default, which is
 * null for each nullable and string member. Each public property wraps a private backing field.
 * Every setter runs the same three steps: announce the change, store the value through
 * StructuralObject.SetValidValue, then confirm the change, so change tracking sees each assignment
 * made through a property. The DataContract and Serializable attributes let the same object pass
 * through both data-contract and binary serialization.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// EdmComplexType binds this class to the conceptual-model complex type by namespace and name,
    /// so both strings must match the model exactly. DataContract with IsReference=true makes
    /// DataContractSerializer keep object identity, writing a repeated instance once and referring
    /// back to it instead of copying it.
    /// </summary>
    [EdmComplexType(NamespaceName="brateviaModel", Name="ClientListData")]
    [DataContract(IsReference=true)]
    [Serializable()]
    public class ClientListData : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new ClientListData object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        public static ClientListData CreateClientListData(global::System.Int32 id, global::System.Int32 archive_id, global::System.Int32 callinsourceid)
        {
            // Built with the implicit parameterless constructor, so members not assigned below
            // stay at their defaults. For example CreateClientListData(5, 0, 12) yields id 5,
            // archive_id 0 and callinsourceid 12, with companyname, loggedby and every other
            // member null.
            ClientListData clientListData = new ClientListData();
            // Assigning through the properties rather than the backing fields runs the Changing
            // and Changed reports for each of these three members, so even a new object announces
            // its initial values.
            clientListData.id = id;
            clientListData.archive_id = archive_id;
            clientListData.callinsourceid = callinsourceid;
            // The new object has no owning entity yet, so the notifications raised while it was
            // filled reach only listeners attached to the object itself.
            return clientListData;
        }

        #endregion

        #region Properties
    
        /// <summary>
        /// id is non-nullable, but EntityKeyProperty is false, so Entity Framework does not use it
        /// to identify the record; the setter does not reject a value that another instance already
        /// holds.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 id
        {
            // The getter returns the stored field with no conversion or notification, so reading a
            // property never marks the object changed.
            get
            {
                return _id;
            }
            set
            {
                // Changing must come before the field is written and Changed after it, both naming
                // the same member, so tracking code can capture the old value first and the new
                // one second; writing the field outside this pair leaves the change unrecorded.
                ReportPropertyChanging("id");
                // For a non-nullable Int32, SetValidValue returns the value unchanged, so any int,
                // including zero and negatives, is accepted.
                _id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id");
            }
        }
        /// <summary>
        /// Writing _id directly bypasses the notification pair in the setter, so the change tracker
        /// would not learn of the new value.
        /// </summary>
        private global::System.Int32 _id;
    
        /// <summary>
        /// loggedby is a nullable Int32: null means no value was supplied, and SetValidValue passes
        /// both null and any number through unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                ReportPropertyChanging("loggedby");
                _loggedby = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<global::System.Int32> _loggedby;
    
        /// <summary>
        /// datelogged is a nullable DateTime stored as given, so its Kind and time of day are kept
        /// rather than normalized here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.DateTime> datelogged
        {
            get
            {
                return _datelogged;
            }
            set
            {
                ReportPropertyChanging("datelogged");
                _datelogged = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("datelogged");
            }
        }
        private Nullable<global::System.DateTime> _datelogged;
    
        /// <summary>
        /// String members are declared nullable in the model, so null and the empty string are both
        /// accepted and stay distinct; the setter does no trimming or length check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                ReportPropertyChanging("companyname");
                // The true argument tells SetValidValue that null is allowed; with false a null
                // assignment would throw instead of being stored, so this flag has to stay in step
                // with IsNullable on the attribute above.
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
            }
        }
        private global::System.String _companyname;
    
        /// <summary>
        /// contactname is a single text value; nothing in this class splits it into parts or ties
        /// it to companyname.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String contactname
        {
            get
            {
                return _contactname;
            }
            set
            {
                ReportPropertyChanging("contactname");
                _contactname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contactname");
            }
        }
        private global::System.String _contactname;
    
        /// <summary>
        /// address, city, province, postalcode and Country are independent strings, and nothing
        /// here combines them or checks that they agree.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String address
        {
            get
            {
                return _address;
            }
            set
            {
                ReportPropertyChanging("address");
                _address = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("address");
            }
        }
        private global::System.String _address;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String city
        {
            get
            {
                return _city;
            }
            set
            {
                ReportPropertyChanging("city");
                _city = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("city");
            }
        }
        private global::System.String _city;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String province
        {
            get
            {
                return _province;
            }
            set
            {
                ReportPropertyChanging("province");
                _province = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("province");
            }
        }
        private global::System.String _province;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String postalcode
        {
            get
            {
                return _postalcode;
            }
            set
            {
                ReportPropertyChanging("postalcode");
                _postalcode = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("postalcode");
            }
        }
        private global::System.String _postalcode;
    
        /// <summary>
        /// phone1, phone2, fax and MobilePhone are stored as raw text, so formatting characters and
        /// leading zeros survive exactly as set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                ReportPropertyChanging("phone1");
                _phone1 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone1");
            }
        }
        private global::System.String _phone1;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                ReportPropertyChanging("phone2");
                _phone2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone2");
            }
        }
        private global::System.String _phone2;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String fax
        {
            get
            {
                return _fax;
            }
            set
            {
                ReportPropertyChanging("fax");
                _fax = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("fax");
            }
        }
        private global::System.String _fax;
    
        /// <summary>
        /// email and email2 are separate members with no link between them; setting one leaves the
        /// other untouched, and no format is checked.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String email
        {
            get
            {
                return _email;
            }
            set
            {
                ReportPropertyChanging("email");
                _email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email");
            }
        }
        private global::System.String _email;
    
        /// <summary>
        /// area is a nullable number rather than text; any int or null is kept as assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> area
        {
            get
            {
                return _area;
            }
            set
            {
                ReportPropertyChanging("area");
                _area = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("area");
            }
        }
        private Nullable<global::System.Int32> _area;
    
        /// <summary>
        /// leadsource holds a number while leadsourcedisplay further down holds text; the two
        /// setters are independent, so changing one does not update the other and they can disagree
        /// unless both are set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> leadsource
        {
            get
            {
                return _leadsource;
            }
            set
            {
                ReportPropertyChanging("leadsource");
                _leadsource = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadsource");
            }
        }
        private Nullable<global::System.Int32> _leadsource;
    
        /// <summary>
        /// A single nullable DateTime carries both date and time; null is the only way to express
        /// that no value is set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.DateTime> meetingdatetime
        {
            get
            {
                return _meetingdatetime;
            }
            set
            {
                ReportPropertyChanging("meetingdatetime");
                _meetingdatetime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("meetingdatetime");
            }
        }
        private Nullable<global::System.DateTime> _meetingdatetime;
    
        /// <summary>
        /// submit is text, not a flag; whatever string is assigned, including null, is stored as
        /// is.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String submit
        {
            get
            {
                return _submit;
            }
            set
            {
                ReportPropertyChanging("submit");
                _submit = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("submit");
            }
        }
        private global::System.String _submit;
    
        /// <summary>
        /// archive_id is one of the three non-nullable members the factory sets; an instance built
        /// without the factory reads zero here until assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 archive_id
        {
            get
            {
                return _archive_id;
            }
            set
            {
                ReportPropertyChanging("archive_id");
                _archive_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive_id");
            }
        }
        private global::System.Int32 _archive_id;
    
        /// <summary>
        /// active is a nullable string rather than a Boolean, so any test against it has to be a
        /// string comparison, and null is a possible third outcome.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                ReportPropertyChanging("active");
                _active = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("active");
            }
        }
        private global::System.String _active;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String website
        {
            get
            {
                return _website;
            }
            set
            {
                ReportPropertyChanging("website");
                _website = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("website");
            }
        }
        private global::System.String _website;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String email2
        {
            get
            {
                return _email2;
            }
            set
            {
                ReportPropertyChanging("email2");
                _email2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email2");
            }
        }
        private global::System.String _email2;
    
        /// <summary>
        /// The setter enforces no length, so an over-long string is accepted and stored here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String ExternalReference
        {
            get
            {
                return _ExternalReference;
            }
            set
            {
                ReportPropertyChanging("ExternalReference");
                _ExternalReference = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ExternalReference");
            }
        }
        private global::System.String _ExternalReference;
    
        /// <summary>
        /// Tier is free text with no fixed set of allowed values checked in the setter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String Tier
        {
            get
            {
                return _Tier;
            }
            set
            {
                ReportPropertyChanging("Tier");
                _Tier = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Tier");
            }
        }
        private global::System.String _Tier;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String MobilePhone
        {
            get
            {
                return _MobilePhone;
            }
            set
            {
                ReportPropertyChanging("MobilePhone");
                _MobilePhone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MobilePhone");
            }
        }
        private global::System.String _MobilePhone;
    
        /// <summary>
        /// Nullable Boolean with three states: true, false and null. Null is not false, and a test
        /// such as Opt_Out == true gives false for null, so null and false fall on the same side of
        /// that check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Boolean> Opt_Out
        {
            get
            {
                return _Opt_Out;
            }
            set
            {
                ReportPropertyChanging("Opt_Out");
                _Opt_Out = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Opt_Out");
            }
        }
        private Nullable<global::System.Boolean> _Opt_Out;
    
        /// <summary>
        /// SMSOptIn is stored separately from Opt_Out; the setters do not reconcile them, so both
        /// can be true at once.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Boolean> SMSOptIn
        {
            get
            {
                return _SMSOptIn;
            }
            set
            {
                ReportPropertyChanging("SMSOptIn");
                _SMSOptIn = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SMSOptIn");
            }
        }
        private Nullable<global::System.Boolean> _SMSOptIn;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String Division
        {
            get
            {
                return _Division;
            }
            set
            {
                ReportPropertyChanging("Division");
                _Division = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Division");
            }
        }
        private global::System.String _Division;
    
        /// <summary>
        /// CustomNum is text, so if it is ordered as a string, "10" sorts before "9".
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String CustomNum
        {
            get
            {
                return _CustomNum;
            }
            set
            {
                ReportPropertyChanging("CustomNum");
                _CustomNum = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CustomNum");
            }
        }
        private global::System.String _CustomNum;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String Country
        {
            get
            {
                return _Country;
            }
            set
            {
                ReportPropertyChanging("Country");
                _Country = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Country");
            }
        }
        private global::System.String _Country;
    
        /// <summary>
        /// Last of the three required integers; like id and archive_id its IsNullable is false,
        /// matching the non-nullable Int32 type.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.Int32 callinsourceid
        {
            get
            {
                return _callinsourceid;
            }
            set
            {
                ReportPropertyChanging("callinsourceid");
                _callinsourceid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("callinsourceid");
            }
        }
        private global::System.Int32 _callinsourceid;
    
        /// <summary>
        /// artname, artphone, artemail and artNotes form a separate set of text members; their
        /// setters have no link to contactname, phone1 or email.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String artname
        {
            get
            {
                return _artname;
            }
            set
            {
                ReportPropertyChanging("artname");
                _artname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artname");
            }
        }
        private global::System.String _artname;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String artphone
        {
            get
            {
                return _artphone;
            }
            set
            {
                ReportPropertyChanging("artphone");
                _artphone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artphone");
            }
        }
        private global::System.String _artphone;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String artemail
        {
            get
            {
                return _artemail;
            }
            set
            {
                ReportPropertyChanging("artemail");
                _artemail = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artemail");
            }
        }
        private global::System.String _artemail;
    
        /// <summary>
        /// clientdate is nullable and independent of datelogged; nothing here orders or compares
        /// the two.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.DateTime> clientdate
        {
            get
            {
                return _clientdate;
            }
            set
            {
                ReportPropertyChanging("clientdate");
                _clientdate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("clientdate");
            }
        }
        private Nullable<global::System.DateTime> _clientdate;
    
        /// <summary>
        /// categorygroupid is a number while category and display below are text; no lookup
        /// connects them inside this class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                ReportPropertyChanging("categorygroupid");
                _categorygroupid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("categorygroupid");
            }
        }
        private Nullable<global::System.Int32> _categorygroupid;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> territory_id
        {
            get
            {
                return _territory_id;
            }
            set
            {
                ReportPropertyChanging("territory_id");
                _territory_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("territory_id");
            }
        }
        private Nullable<global::System.Int32> _territory_id;
    
        /// <summary>
        /// parent_id is a plain nullable integer; a complex type carries no navigation property, so
        /// following it to another record is left to the caller.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> parent_id
        {
            get
            {
                return _parent_id;
            }
            set
            {
                ReportPropertyChanging("parent_id");
                _parent_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("parent_id");
            }
        }
        private Nullable<global::System.Int32> _parent_id;
    
        /// <summary>
        /// language is free text; no culture check is applied when it is set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String language
        {
            get
            {
                return _language;
            }
            set
            {
                ReportPropertyChanging("language");
                _language = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("language");
            }
        }
        private global::System.String _language;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String artNotes
        {
            get
            {
                return _artNotes;
            }
            set
            {
                ReportPropertyChanging("artNotes");
                _artNotes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artNotes");
            }
        }
        private global::System.String _artNotes;
    
        /// <summary>
        /// Stored as text, so an account number with leading zeros or separators keeps its exact
        /// form.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String contractAcctNumber
        {
            get
            {
                return _contractAcctNumber;
            }
            set
            {
                ReportPropertyChanging("contractAcctNumber");
                _contractAcctNumber = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contractAcctNumber");
            }
        }
        private global::System.String _contractAcctNumber;
    
        /// <summary>
        /// A nullable Decimal holds the rate in base ten, so a value such as 0.10 is kept exactly
        /// rather than approximated as a binary fraction; null means no rate was supplied.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Decimal> cPCContractRate
        {
            get
            {
                return _cPCContractRate;
            }
            set
            {
                ReportPropertyChanging("cPCContractRate");
                _cPCContractRate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("cPCContractRate");
            }
        }
        private Nullable<global::System.Decimal> _cPCContractRate;
    
        /// <summary>
        /// clientStatus has no range check in the setter; any int, including negatives, is stored.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.Nullable<global::System.Int32> clientStatus
        {
            get
            {
                return _clientStatus;
            }
            set
            {
                ReportPropertyChanging("clientStatus");
                _clientStatus = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("clientStatus");
            }
        }
        private Nullable<global::System.Int32> _clientStatus;
    
        /// <summary>
        /// A stored value, not computed from leadsource, so it reflects whatever was last assigned
        /// to it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String leadsourcedisplay
        {
            get
            {
                return _leadsourcedisplay;
            }
            set
            {
                ReportPropertyChanging("leadsourcedisplay");
                _leadsourcedisplay = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("leadsourcedisplay");
            }
        }
        private global::System.String _leadsourcedisplay;
    
        /// <summary>
        /// shortname is stored independently of companyname; nothing derives one from the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                ReportPropertyChanging("shortname");
                _shortname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("shortname");
            }
        }
        private global::System.String _shortname;
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String category
        {
            get
            {
                return _category;
            }
            set
            {
                ReportPropertyChanging("category");
                _category = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("category");
            }
        }
        private global::System.String _category;
    
        /// <summary>
        /// Adding a member means repeating the full pattern: attributes matching the model, a
        /// setter with the Changing, SetValidValue and Changed sequence, and a private backing
        /// field.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String display
        {
            get
            {
                return _display;
            }
            set
            {
                ReportPropertyChanging("display");
                _display = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("display");
            }
        }
        /// <summary>
        /// Like every backing field here, _display is what binary serialization under Serializable
        /// writes, while DataContractSerializer goes through the DataMember properties and their
        /// setters, which raise the change reports.
        /// </summary>
        private global::System.String _display;

        #endregion

    }
}
