/*
 * Maps one contact record of the crmCoreModel Contactdetail entity type to its scalar columns and
 * links it to a single User. Every scalar setter follows the same order: it calls
 * ReportPropertyChanging, stores the value through StructuralObject.SetValidValue, then calls
 * ReportPropertyChanged. This lets the owning ObjectContext record which properties changed so
 * that SaveChanges can write them. The User link has no backing field: User and UserReference both
 * read and write it through the entity's RelationshipManager under the Usercontactdetail
 * relationship. CreateContactdetail fills only the three non-nullable columns.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <summary>
    /// Serializable supports binary serialization. DataContract with IsReference=true makes the
    /// data contract serializer write an object that appears more than once in a graph a single
    /// time and point back to it for later occurrences.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="crmCoreModel", Name="Contactdetail")]
    public class Contactdetail : EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new Contactdetail object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        public static Contactdetail CreateContactdetail(int id, int archive_id, int callinsourceid)
        {
            // Builds an unattached instance and assigns the three columns declared
            // IsNullable=false. For example, CreateContactdetail(5, 2, 7) yields id 5, archive_id
            // 2 and callinsourceid 7, and leaves every nullable property null.
            Contactdetail contactdetail = new Contactdetail();
            contactdetail.id = id;
            contactdetail.archive_id = archive_id;
            contactdetail.callinsourceid = callinsourceid;
            return contactdetail;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// EntityKeyProperty=true marks id as the entity key, which the context uses to identify
        /// the entity within the Contactdetails1 set, so the value must be unique there.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Skipping the notifications when the value is unchanged matters for the key:
                // reporting a change to a key property of an entity the context already tracks
                // throws. With this guard, writing back the same id stays harmless.
                if (_id != value)
                {
                    // The changing notification must come before the assignment so the tracker can
                    // capture the old value. The changed notification after it marks the property
                    // as modified.
                    ReportPropertyChanging("id");
                    // For a value type, SetValidValue returns the value unchanged.
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        /// <summary>
        /// A nullable int column: a null assigned here is written as NULL, not as zero.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                // Unlike id, this setter has no equality guard. Assigning the current value still
                // raises both notifications, so the property counts as modified for the next save.
                // The same holds for every setter below.
                ReportPropertyChanging("loggedby");
                _loggedby = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<int> _loggedby;
    
        /// <summary>
        /// A nullable DateTime column: null maps to a NULL column value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> datelogged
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Passing true as the second argument lets SetValidValue accept null. Passing
                // false would make it throw on null, so this flag must agree with IsNullable in
                // the attribute above.
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
            }
        }
        private string _companyname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // The setter performs no length or format check; the string is stored exactly as
                // assigned.
                _contactname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contactname");
            }
        }
        private string _contactname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // An empty string is stored as given and stays distinct from null, because
                // SetValidValue does not convert one into the other.
                _address = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("address");
            }
        }
        private string _address;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Same nullable-string pattern as companyname; any text or null is accepted.
                _city = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("city");
            }
        }
        private string _city;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Same nullable-string pattern; no validation is applied in the setter.
                _province = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("province");
            }
        }
        private string _province;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Because the type is string rather than a number, leading zeros and letters
                // survive unchanged.
                _postalcode = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("postalcode");
            }
        }
        private string _postalcode;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Stored as free text; the setter does not normalise digits or separators.
                _phone1 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone1");
            }
        }
        private string _phone1;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Independent of phone1; either may be null while the other holds a value.
                _phone2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone2");
            }
        }
        private string _phone2;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Same nullable-string pattern as phone1, with no format check.
                _fax = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("fax");
            }
        }
        private string _fax;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // No address-format validation happens here; email and email2 are separate columns
                // and either may be null.
                _email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email");
            }
        }
        private string _email;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> area
        {
            get
            {
                return _area;
            }
            set
            {
                ReportPropertyChanging("area");
                // A null is kept as null and written as NULL, not as 0.
                _area = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("area");
            }
        }
        private Nullable<int> _area;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> leadsource
        {
            get
            {
                return _leadsource;
            }
            set
            {
                ReportPropertyChanging("leadsource");
                // Same nullable-int handling as area; this class declares no navigation property
                // for it.
                _leadsource = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadsource");
            }
        }
        private Nullable<int> _leadsource;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // The DateTime passes through unchanged; the setter applies no time-zone
                // conversion.
                _meetingdatetime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("meetingdatetime");
            }
        }
        private Nullable<global::System.DateTime> _meetingdatetime;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Typed as a nullable string rather than a boolean, so whatever text the caller
                // assigns is stored as is.
                _submit = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("submit");
            }
        }
        private string _submit;
    
        /// <summary>
        /// Declared non-nullable with a plain int, so an instance built with new rather than
        /// CreateContactdetail holds 0 here, not null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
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
                // SetValidValue cannot reject an int, so any value, including 0 or a negative
                // number, is accepted.
                _archive_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive_id");
            }
        }
        private int _archive_id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Also text rather than a boolean; any string, or null, is accepted.
                _active = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("active");
            }
        }
        private string _active;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // A separate column from email; the two are never compared or synchronised.
                _email2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email2");
            }
        }
        private string _email2;
    
        /// <summary>
        /// The third non-nullable column that CreateContactdetail requires; it defaults to 0 if the
        /// object is created with new.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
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
                // Any int value is stored without a range check.
                _callinsourceid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("callinsourceid");
            }
        }
        private int _callinsourceid;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // artname, artphone, artemail and artNotes all follow the same nullable-string
                // pattern and are not checked against one another.
                _artname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artname");
            }
        }
        private string _artname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // A nullable DateTime, stored without conversion; null maps to NULL.
                _clientdate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("clientdate");
            }
        }
        private Nullable<global::System.DateTime> _clientdate;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                ReportPropertyChanging("categorygroupid");
                // A plain nullable int: this class declares no navigation property for it, so the
                // setter does nothing to confirm that the number refers to an existing entity.
                _categorygroupid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("categorygroupid");
            }
        }
        private Nullable<int> _categorygroupid;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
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
                // Same nullable-string pattern; the setter imposes no length limit.
                _artNotes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artNotes");
            }
        }
        private string _artNotes;
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// XmlIgnore and SoapIgnore stop XmlSerializer and SOAP output from descending into the
        /// related User. DataMember keeps the property in data contract serialization, where
        /// IsReference handles objects that repeat.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("crmCoreModel", "Usercontactdetail", "User")]
        public User User
        {
            get
            {
                // Reads the relationship's EntityReference; Value is null when no User is related
                // or when it has not been loaded. Because the context enables lazy loading,
                // reading this on an attached entity may issue a query.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.Usercontactdetail", "User").Value;
            }
            // Assigning sets the reference's Value, which the context records as a relationship
            // change; assigning null removes the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.Usercontactdetail", "User").Value = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides the raw EntityReference from designers and property grids. Code
        /// can still use it to call Load or to read the related EntityKey.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<User> UserReference
        {
            get
            {
                // Goes through the same relationship and role names as User, so both properties
                // read and write one shared reference.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.Usercontactdetail", "User");
            }
            set
            {
                // A null assignment is ignored and leaves the current reference in place; a
                // non-null reference is installed through InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("crmCoreModel.Usercontactdetail", "User", value);
                }
            }
        }

        #endregion
    }
}
