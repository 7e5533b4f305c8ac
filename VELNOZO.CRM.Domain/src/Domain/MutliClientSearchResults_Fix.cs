/*
 * Defines a serializable Entity Framework complex type that holds one flat row of client-related
 * scalar values. It maps to the conceptual-model complex type ClientListDataUser in brateviaModel.
 * Values come in through the static factory, which fills only the three non-nullable integers, or
 * through the property setters. Each setter passes its value through
 * StructuralObject.SetValidValue and stores the result in a private backing field. The setter
 * wraps that write in ReportPropertyChanging and ReportPropertyChanged, so a containing entity,
 * when there is one, sees the change. Getters only return the backing field, so reads have no side
 * effects.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Serializable allows formatter-based copies. DataContract with IsReference set makes the data
    /// contract serializer keep object identity, so an instance referenced twice is written once
    /// and read back as one shared object. The EDM attribute ties the class to the model's complex
    /// type, which is why it derives from ComplexObject: it has no key of its own and is tracked
    /// only as part of whatever holds it.
    /// </summary>
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmComplexTypeAttribute(NamespaceName="brateviaModel", Name="ClientListDataUser")]
    public class ClientListDataUser : ComplexObject
    {
        /// <summary>
        /// Create a new ClientListDataUser object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        public static ClientListDataUser CreateClientListDataUser(int id, int archive_id, int callinsourceid)
        {
            // The factory fills only the members whose mapping forbids null, and every other
            // property keeps its default of null. For example, CreateClientListDataUser(5, 12, 3)
            // yields id 5, archive_id 12 and callinsourceid 3, with all other members null.
            ClientListDataUser clientListDataUser = new ClientListDataUser();
            // These assignments go through the public setters rather than the fields, so each
            // raises the same change notifications as any later edit.
            clientListDataUser.id = id;
            clientListDataUser.archive_id = archive_id;
            clientListDataUser.callinsourceid = callinsourceid;
            return clientListDataUser;
        }
        /// <summary>
        /// id is one of the three non-nullable columns (IsNullable=false). EntityKeyProperty is
        /// false here as on every property, because a complex type carries no key. DataMember
        /// includes the property in data-contract serialization.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public Int32 id
        {
            // The getter returns the field directly and raises no notification.
            get
            {
                return _id;
            }
            set
            {
                // Changing is reported before the field is overwritten, so the tracker can record
                // the original value before it is lost.
                this.ReportPropertyChanging("id");
                // For an Int32, SetValidValue hands the value back unchanged. The call keeps this
                // setter the same shape as the nullable and string setters.
                _id = StructuralObject.SetValidValue(value);
                // Changed is raised only after the field holds the new value, which closes the
                // pair opened above. Every setter in the class follows this Changing, store,
                // Changed order.
                this.ReportPropertyChanged("id");
            }
        }
        /// <summary>
        /// This backing field reads 0 until a value is assigned, since int has no null state.
        /// </summary>
        private Int32 _id;
    
        /// <summary>
        /// Unlike id, loggedby is nullable in the model, so a missing value round-trips as null
        /// instead of 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                this.ReportPropertyChanging("loggedby");
                // The Nullable overload of SetValidValue accepts null, so clearing this property
                // is allowed.
                _loggedby = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<Int32> _loggedby;
    
        /// <summary>
        /// datelogged is a nullable DateTime, so null means no date is stored, which is distinct
        /// from DateTime.MinValue.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<DateTime> datelogged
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
        private Nullable<DateTime> _datelogged;
    
        /// <summary>
        /// Strings are reference types, so nullability is enforced by the second SetValidValue
        /// argument rather than by the property type.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                this.ReportPropertyChanging("companyname");
                // Passing true tells SetValidValue that null is acceptable; with false it would
                // throw a ConstraintException on null. The true flag matches IsNullable=true in
                // the attribute above.
                _companyname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("companyname");
            }
        }
        /// <summary>
        /// This field starts as null because the factory does not set it.
        /// </summary>
        private String _companyname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String contactname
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
        private String _contactname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String address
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
        private String _address;
    
        /// <summary>
        /// address, city, province, postalcode and Country are stored independently, with no
        /// normalisation or cross-check between them.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String city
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
        private String _city;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String province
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
        private String _province;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String postalcode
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
        private String _postalcode;
    
        /// <summary>
        /// phone1, phone2, fax and email are plain nullable strings. No format or length check
        /// happens here, so whatever the caller or data store supplies is kept as is.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String phone1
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
        private String _phone1;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String phone2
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
        private String _phone2;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String fax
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
        private String _fax;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String email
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
        private String _email;
    
        /// <summary>
        /// area is a nullable integer. The class holds only the number and does no lookup on it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> area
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
        private Nullable<Int32> _area;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> leadsource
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
        private Nullable<Int32> _leadsource;
    
        /// <summary>
        /// meetingdatetime keeps date and time together in one nullable DateTime, and the setter
        /// applies no conversion.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<DateTime> meetingdatetime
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
        private Nullable<DateTime> _meetingdatetime;
    
        /// <summary>
        /// submit is stored as a nullable string rather than a boolean, so callers receive whatever
        /// text the source holds.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String submit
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
        private String _submit;
    
        /// <summary>
        /// archive_id is the second non-nullable integer and the second value the factory requires.
        /// An instance built without the factory reports 0 here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public Int32 archive_id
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
        private Int32 _archive_id;
    
        /// <summary>
        /// active is a string rather than a Boolean, unlike Opt_Out and SMSOptIn further down, so
        /// null and empty text are both possible values.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String active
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
        private String _active;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String website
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
        private String _website;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String email2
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
        private String _email2;
    
        /// <summary>
        /// The strings passed to ReportPropertyChanging and ReportPropertyChanged must equal the
        /// property name. Renaming a property here therefore means changing both notification
        /// strings and the model's member as well.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String ExternalReference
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
        private String _ExternalReference;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String Tier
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
        private String _Tier;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String MobilePhone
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
        private String _MobilePhone;
    
        /// <summary>
        /// Opt_Out is a nullable Boolean, so it has three states: true, false, and null for no
        /// recorded value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Boolean> Opt_Out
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
        private Nullable<Boolean> _Opt_Out;
    
        /// <summary>
        /// SMSOptIn follows the same three-state pattern. Nothing here relates it to Opt_Out, so
        /// both can hold true at once.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Boolean> SMSOptIn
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
        private Nullable<Boolean> _SMSOptIn;
    
        /// <summary>
        /// Division is a free-text nullable string, with no lookup against a fixed set of values.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String Division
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
        private String _Division;
    
        /// <summary>
        /// CustomNum is held as text, so leading zeros and non-digit characters are kept.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String CustomNum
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
        private String _CustomNum;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String Country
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
        private String _Country;
    
        /// <summary>
        /// callinsourceid is the third non-nullable integer set by the factory. Together with id
        /// and archive_id, it is one of the members that cannot be null in the model.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public Int32 callinsourceid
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
        private Int32 _callinsourceid;
    
        /// <summary>
        /// artname, artphone and artemail are independent nullable strings, so setting one does not
        /// touch the others.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String artname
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
        private String _artname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String artphone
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
        private String _artphone;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String artemail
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
        private String _artemail;
    
        /// <summary>
        /// clientdate is nullable, so check HasValue before reading Value to avoid an
        /// InvalidOperationException.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<DateTime> clientdate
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
        private Nullable<DateTime> _clientdate;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> categorygroupid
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
        private Nullable<Int32> _categorygroupid;
    
        /// <summary>
        /// territory_id and categorygroupid are nullable integers, so null distinguishes no
        /// assignment from an id of 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> territory_id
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
        private Nullable<Int32> _territory_id;
    
        /// <summary>
        /// parent_id is a nullable integer. The class does not check that it refers to an existing
        /// record or that it differs from id.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> parent_id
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
        private Nullable<Int32> _parent_id;
    
        /// <summary>
        /// language is a nullable string, and the setter accepts any text.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String language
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
        private String _language;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String artNotes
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
        private String _artNotes;
    
        /// <summary>
        /// contractAcctNumber is text, so values with letters or leading zeros pass through
        /// unchanged.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String contractAcctNumber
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
        private String _contractAcctNumber;
    
        /// <summary>
        /// cPCContractRate is a nullable decimal, so the rate keeps exact decimal digits instead of
        /// being rounded as binary floating point.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Decimal> cPCContractRate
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
        private Nullable<Decimal> _cPCContractRate;
    
        /// <summary>
        /// clientStatus stores the status as a nullable integer. No enumeration or range check
        /// applies in the setter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<Int32> clientStatus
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
        private Nullable<Int32> _clientStatus;
    
        /// <summary>
        /// leadsourcedisplay is a string separate from the integer leadsource. Nothing in this
        /// class keeps the two consistent, so each must be set on its own.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String leadsourcedisplay
        {
            get
            {
                return _leadsourcedisplay;
            }
            set
            {
                this.ReportPropertyChanging("leadsourcedisplay");
                _leadsourcedisplay = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("leadsourcedisplay");
            }
        }
        private String _leadsourcedisplay;
    
        /// <summary>
        /// shortname is the last mapped scalar. Adding a member means adding a matching scalar with
        /// the same name and nullability to the model's complex type.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public String shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                this.ReportPropertyChanging("shortname");
                _shortname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("shortname");
            }
        }
        /// <summary>
        /// This backing field for shortname stays null until it is set.
        /// </summary>
        private String _shortname;
    }
}
