/*
 * Represents one row of the V2contactdetail entity set in CrmV2Model, which the brateviaV2 context
 * tracks through its V2contactdetail object set and AddToV2contactdetail. Every scalar property
 * follows the same pattern: raise ReportPropertyChanging, store the value through
 * StructuralObject.SetValidValue, then raise ReportPropertyChanged, which is how the EntityObject
 * base tells the object state manager that the property was modified. Only id, archive_id and
 * callinsourceid are non-nullable; every other column is a nullable string, int or DateTime.
 * Objects built with new instead of the factory keep 0 in those three ints until they are
 * assigned.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// IsReference = true on the data contract keeps object references intact when an entity graph
    /// is serialized, and Serializable allows binary serialization of the same instance.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName = "CrmV2Model", Name = "V2contactdetail")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public class V2contactdetail : EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new V2contactdetail object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        public static V2contactdetail CreateV2contactdetail(global::System.Int32 id, global::System.Int32 archive_id, global::System.Int32 callinsourceid)
        {
            // The factory covers exactly the three non-nullable scalars; the string, int? and
            // DateTime? properties stay null until they are set.
            V2contactdetail v2contactdetail = new V2contactdetail();
            v2contactdetail.id = id;
            v2contactdetail.archive_id = archive_id;
            v2contactdetail.callinsourceid = callinsourceid;
            return v2contactdetail;
        }
        #endregion
        #region Primitive Properties

        /// <summary>
        /// EntityKeyProperty = true makes id the identity the context uses to track and attach this
        /// object, so two instances with the same id cannot both be attached to one context.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Only this key setter compares first. Assigning the id it already holds skips the
                // notifications, whereas the other setters report a change even for an equal
                // value. Entity Framework refuses key changes on attached entities, so the check
                // keeps a same-value assignment from reaching that path.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        /// <summary>
        /// _id backs the key and is written only through the id setter, which keeps the state
        /// manager informed.
        /// </summary>
        private global::System.Int32 _id;

        /// <summary>
        /// This is a nullable int column; SetValidValue on a Nullable&lt;int&gt; accepts null, so
        /// the value can be cleared.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> loggedby
        {
            get
            {
                // Getters return the backing field directly; lazy loading on the context does not
                // apply to scalar properties.
                return _loggedby;
            }
            set
            {
                // The changing notification has to come before the field is written so the base
                // can still read the old value; the changed notification follows the write.
                ReportPropertyChanging("loggedby");
                _loggedby = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<global::System.Int32> _loggedby;

        /// <summary>
        /// datelogged, like meetingdatetime and clientdate, is a DateTime? that may hold null, and
        /// the setter stores the value as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                ReportPropertyChanging("companyname");
                // The second argument true marks the string as nullable, so null is stored as it
                // is. Passing false, as the googleuser setters do, makes SetValidValue throw a
                // ConstraintException for null.
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
            }
        }
        private global::System.String _companyname;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        /// <summary>
        /// postalcode, phone1, phone2 and fax are plain strings, so no format check happens here.
        /// The class accepts any text, including the empty string, which is kept distinct from
        /// null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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
        /// email and email2 are separate nullable columns with no fallback between them; reading
        /// email does not return email2 when email is null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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
        /// area and leadsource are int? values stored without any range check, so any int,
        /// including 0 or a negative number, is accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> area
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> leadsource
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
        /// This value is stored without any comparison to datelogged or clientdate; the class
        /// enforces no ordering between its date fields.
        /// </summary>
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
        /// submit is a free-form nullable string, and the class places no restriction on the text
        /// it carries.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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
        /// archive_id is non-nullable but not part of the key, so it can be changed on a tracked
        /// entity and, unlike id, has no equality guard.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 archive_id
        {
            get
            {
                return _archive_id;
            }
            set
            {
                ReportPropertyChanging("archive_id");
                // For a plain Int32, SetValidValue has nothing to reject, so every assignment is
                // stored; an archive_id that is never set stays at 0.
                _archive_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive_id");
            }
        }
        private global::System.Int32 _archive_id;

        /// <summary>
        /// active is a string rather than a bool, so any text may be stored here, and callers
        /// comparing it must match the exact value they expect.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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
        /// callinsourceid is the third required int; the factory takes it as a parameter because
        /// the column does not allow null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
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
        /// artname, artphone, artemail and artNotes are nullable strings set the same way; each is
        /// independent, and none is derived from another field.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        /// <summary>
        /// categorygroupid is a nullable int with no navigation property in this class, so only the
        /// raw value is held.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                ReportPropertyChanging("categorygroupid");
                // As with the other nullable ints, setting null is reported as a change like any
                // other value.
                _categorygroupid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("categorygroupid");
            }
        }
        private Nullable<global::System.Int32> _categorygroupid;

        /// <summary>
        /// The string given to ReportPropertyChanging and ReportPropertyChanged has to match the
        /// property name exactly, including case, or the base cannot find the member.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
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

        #endregion
    }
}
