/*
 * Holds one lead record as an Entity Framework complex type named LeadsData in the brateviaModel
 * conceptual namespace, so it is stored inside an owning entity rather than as an entity with its
 * own key. Each public property wraps a private field, and every setter takes the same three
 * steps: it reports the coming change, passes the value through StructuralObject.SetValidValue,
 * and then reports the finished change. The inherited ComplexObject machinery feeds those reports
 * into change tracking. Only id, archive_id and callinsourceid are mapped as non-nullable, and
 * CreateLeadsData takes exactly those three, so an instance it builds has them filled and every
 * other value null.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// Serializable lets field-walking formatters persist the private backing fields directly. The
    /// DataContract with IsReference set makes the data contract serializer keep object identity,
    /// so one LeadsData reached twice in a graph is written once and referenced after that.
    /// </summary>
    [Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="brateviaModel", Name="LeadsData")]
    [DataContractAttribute(IsReference = true)]
    public class LeadsData : ComplexObject
    {
        /// <summary>
        /// EntityKeyProperty is false on every property in this class because a complex type
        /// carries no key of its own. IsNullable false makes id one of the three values the model
        /// requires, which matches the parameters of CreateLeadsData.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Changing is reported while the field still holds the old value, so anything
                // observing the property at that moment sees the value being replaced. Moving this
                // call below the assignment would expose the new value as if it were the original.
                ReportPropertyChanging("id");
                // For a non-nullable int, SetValidValue returns the value unchanged. No range
                // check is made, so 0 or a negative id is stored as given.
                _id = StructuralObject.SetValidValue(value);
                // Changed fires only after the field holds the new value, which closes the pair.
                // Both calls run even when the new value equals the old one, because the setter
                // never compares them.
                ReportPropertyChanged("id");
            }
        }
        /// <summary>
        /// On a fresh instance this field starts at 0. An object built with new LeadsData() and
        /// never assigned therefore reports id 0 instead of failing.
        /// </summary>
        private int _id;
    
        /// <summary>
        /// None of the DataMember attributes sets an Order, so the data contract serializer writes
        /// the members alphabetically. Reordering the properties in this class does not change the
        /// serialized order.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                ReportPropertyChanging("loggedby");
                // A nullable int passes through SetValidValue as it is, null included, which
                // agrees with IsNullable true on the mapping.
                _loggedby = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedby");
            }
        }
        /// <summary>
        /// Defaults to null, so an unassigned value here reads as no value rather than 0.
        /// </summary>
        private Nullable<int> _loggedby;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <global::System.DateTime> datelogged
        {
            get
            {
                return _datelogged;
            }
            set
            {
                ReportPropertyChanging("datelogged");
                // The DateTime? is stored exactly as supplied, null or not. No conversion happens
                // in this setter, so the caller's Kind and precision are kept until the value is
                // saved.
                _datelogged = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("datelogged");
            }
        }
        private Nullable<global::System.DateTime> _datelogged;
    
        /// <summary>
        /// DataMember is placed on the property, not the field. Deserialization with the data
        /// contract serializer therefore writes through this setter, and each restored value raises
        /// the same change notifications as an ordinary assignment.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                ReportPropertyChanging("companyname");
                // The true argument tells SetValidValue that null is allowed, so assigning null
                // clears the field. With false, a null would be rejected with an exception. No
                // length check is made here, so an empty string or a long string is stored as
                // given.
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
            }
        }
        /// <summary>
        /// Like every string field in this class, this starts as null, not as an empty string.
        /// </summary>
        private string _companyname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string contactname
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
        private string _contactname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string address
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
        private string _address;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string city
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
        private string _city;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string province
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
        private string _province;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string postalcode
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
        private string _postalcode;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string phone1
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
        private string _phone1;
    
        /// <summary>
        /// phone1, phone2, fax and MobilePhone are independent strings. Nothing here ties them
        /// together or checks their format, so any text is kept verbatim.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string phone2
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
        private string _phone2;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string fax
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
        private string _fax;
    
        /// <summary>
        /// No address format check is made. email and email2 are separate fields, and each accepts
        /// null on its own.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string email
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
        private string _email;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> area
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
        private Nullable<int> _area;
    
        /// <summary>
        /// Integer fields such as this one, area and categorygroupid are plain nullable values. The
        /// class holds no navigation properties, so any link they imply must be resolved by code
        /// outside it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> leadsource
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
        private Nullable<int> _leadsource;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> meetingdatetime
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
        /// submit and active are strings, not booleans, so whatever text the caller stores is kept
        /// verbatim. Ordinary string comparisons against them depend on exact spelling and case.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string submit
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
        private string _submit;
    
        /// <summary>
        /// The second of the three non-nullable values. It has no null state, and it stays 0 unless
        /// it is set, either directly or through CreateLeadsData.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public int archive_id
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
        private int _archive_id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string active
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
        private string _active;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string website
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
        private string _website;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string email2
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
        private string _email2;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string ExternalReference
        {
            get
            {
                return _ExternalReference;
            }
            set
            {
                // The change is identified by this string, so it must spell the property exactly,
                // case included. That matters for mixed-case names such as ExternalReference,
                // which sit beside lower-case ones.
                ReportPropertyChanging("ExternalReference");
                _ExternalReference = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ExternalReference");
            }
        }
        private string _ExternalReference;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string Tier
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
        private string _Tier;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string MobilePhone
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
        private string _MobilePhone;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <bool> Opt_Out
        {
            get
            {
                return _Opt_Out;
            }
            set
            {
                ReportPropertyChanging("Opt_Out");
                // A bool? has three states, and null stays distinct from false. Code reading
                // Opt_Out or SMSOptIn must handle the unset case separately.
                _Opt_Out = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Opt_Out");
            }
        }
        private Nullable<bool> _Opt_Out;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <bool> SMSOptIn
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
        private Nullable<bool> _SMSOptIn;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string Division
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
        private string _Division;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string CustomNum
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
        private string _CustomNum;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string Country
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
        private string _Country;
    
        /// <summary>
        /// The last of the three required ints. Like id and archive_id it is never null, and any
        /// int value, 0 included, is accepted without checks.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public int callinsourceid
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
        private int _callinsourceid;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string artname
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
        private string _artname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string artphone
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
        private string _artphone;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string artemail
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
        private string _artemail;
    
        /// <summary>
        /// clientdate sits alongside datelogged and meetingdatetime, but none of these dates is
        /// compared with another here. No ordering between them is enforced.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> clientdate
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> categorygroupid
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
        private Nullable<int> _categorygroupid;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> territory_id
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
        private Nullable<int> _territory_id;
    
        /// <summary>
        /// Stored as a plain nullable int. Nothing here checks that it differs from id, so a value
        /// equal to this object's own id is accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> parent_id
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
        private Nullable<int> _parent_id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string language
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
        private string _language;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string artNotes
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
        private string _artNotes;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string contractAcctNumber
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
        private string _contractAcctNumber;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> cPCContractRate
        {
            get
            {
                return _cPCContractRate;
            }
            set
            {
                ReportPropertyChanging("cPCContractRate");
                // The decimal passes through SetValidValue unchanged, null included. This setter
                // performs no rounding or scale adjustment.
                _cPCContractRate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("cPCContractRate");
            }
        }
        private Nullable<global::System.Decimal> _cPCContractRate;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable <int> clientStatus
        {
            get
            {
                return _clientStatus;
            }
            set
            {
                ReportPropertyChanging("clientStatus");
                // Any int or null is accepted. Nothing in this class restricts it to a set of
                // known status values.
                _clientStatus = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("clientStatus");
            }
        }
        private Nullable<int> _clientStatus;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public string display
        {
            get
            {
                return _display;
            }
            set
            {
                ReportPropertyChanging("display");
                // This is the last mapped property. Like the others, it raises both notifications
                // even when it is assigned the value it already has.
                _display = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("display");
            }
        }
        private string _display;

        /// <summary>
        /// Builds an instance with only the three non-nullable values set. For example,
        /// CreateLeadsData(5, 12, 3) returns an object with id 5, archive_id 12 and callinsourceid
        /// 3, and every nullable property still null.
        /// </summary>
        public static LeadsData CreateLeadsData(int id, int archive_id, int callinsourceid)
        {
            // The parameterless constructor leaves every field at its default: 0 for the three
            // ints and null for the rest.
            LeadsData leadsData = new LeadsData();
            // Assigning through the properties rather than the fields means these three steps
            // raise the same change notifications as any other edit.
            leadsData.id = id;
            leadsData.archive_id = archive_id;
            leadsData.callinsourceid = callinsourceid;
            return leadsData;
        }
    }
}
