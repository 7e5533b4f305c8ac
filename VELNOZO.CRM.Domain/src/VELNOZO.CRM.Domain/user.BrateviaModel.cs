/*
 * Defines the user entity for an Entity Framework object-context model. Scalar properties mirror
 * the table's columns. Navigation properties reach the related meeting and salesheader entities,
 * and the class adds two derived properties and a clone. Every scalar setter wraps the store of
 * its backing field in ReportPropertyChanging and ReportPropertyChanged, so an attached context's
 * change tracker records the edit. Non-nullable strings are checked by
 * StructuralObject.SetValidValue before they are stored. Navigation properties keep no fields of
 * their own and defer to the RelationshipManager inherited from EntityObject. Createuser fills the
 * required members through the setters, while Clone copies backing fields directly and so skips
 * both notification and validation.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// IsReference=true makes the DataContract serializer write object references. An instance
    /// reached more than once in a serialized graph is written once and referenced after that,
    /// rather than being duplicated or looping.
    /// </summary>
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="user")]
    public class user : EntityObject,IEntity<int>, ICloneable
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new user object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="fname">Initial value of the fname property.</param>
        /// <param name="cellprovider">Initial value of the cellprovider property.</param>
        /// <param name="usergroup_id">Initial value of the usergroup_id property.</param>
        /// <param name="username">Initial value of the username property.</param>
        /// <param name="password">Initial value of the password property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="mdiversion">Initial value of the mdiversion property.</param>
        public static user Createuser(global::System.Int32 id, global::System.String fname, global::System.Int32 cellprovider, global::System.Int32 usergroup_id, global::System.String username, global::System.String password, global::System.String active, global::System.Int32 mdiversion)
        {
            // Each assignment below goes through the public setter, so a null fname, username,
            // password or active makes SetValidValue throw before the object is returned. Optional
            // strings and nullable values stay at their defaults, which is null.
            user user = new user();
            user.id = id;
            user.fname = fname;
            user.cellprovider = cellprovider;
            user.usergroup_id = usergroup_id;
            user.username = username;
            user.password = password;
            user.active = active;
            user.mdiversion = mdiversion;
            return user;
        }

        #endregion
        #region Primitive Properties
        /// <summary>
        /// EntityKeyProperty=true marks id as the entity key that the object context uses to
        /// identify this row.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // The equality guard skips notification when the same key is assigned again, and
                // id is the only property in this class guarded this way. Reassigning a matching
                // id to an attached entity is therefore a no-op. Any other value is reported as a
                // key change, which Entity Framework refuses for an entity it tracks.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string fname
        {
            get
            {
                return _fname;
            }
            set
            {
                // Unlike id, there is no equality check, so assigning the current value still
                // raises both notifications. Passing false to SetValidValue makes a null throw a
                // ConstraintException, which enforces the column's non-null rule in memory before
                // any save.
                ReportPropertyChanging("fname");
                _fname = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("fname");
            }
        }
        private string _fname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string lname
        {
            get
            {
                return _lname;
            }
            set
            {
                ReportPropertyChanging("lname");
                // Passing true lets null through, matching IsNullable=true in the attribute above.
                // The optional string columns below use the same pairing.
                _lname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("lname");
            }
        }
        private string _lname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string shortname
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
        private string _shortname;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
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
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string cellphone
        {
            get
            {
                return _cellphone;
            }
            set
            {
                ReportPropertyChanging("cellphone");
                _cellphone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("cellphone");
            }
        }
        private string _cellphone;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int cellprovider
        {
            get
            {
                return _cellprovider;
            }
            set
            {
                ReportPropertyChanging("cellprovider");
                // For an int, SetValidValue has nothing to validate and returns the value
                // unchanged. Because cellprovider, usergroup_id and mdiversion are non-nullable
                // ints, a user created with new holds 0 in each until it is assigned.
                _cellprovider = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("cellprovider");
            }
        }
        private int _cellprovider;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string sendmsg
        {
            get
            {
                return _sendmsg;
            }
            set
            {
                ReportPropertyChanging("sendmsg");
                _sendmsg = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("sendmsg");
            }
        }
        private string _sendmsg;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int usergroup_id
        {
            get
            {
                return _usergroup_id;
            }
            set
            {
                ReportPropertyChanging("usergroup_id");
                // Holds a usergroup key as a plain number. This class has no navigation property
                // to usergroup, so changing the number neither loads nor updates any usergroup
                // object.
                _usergroup_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("usergroup_id");
            }
        }
        private int _usergroup_id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string username
        {
            get
            {
                return _username;
            }
            set
            {
                ReportPropertyChanging("username");
                _username = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("username");
            }
        }
        private string _username;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                ReportPropertyChanging("password");
                // The value is stored exactly as assigned; the setter applies only the non-null
                // check and does no hashing, trimming or other transformation.
                _password = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("password");
            }
        }
        private string _password;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string active
        {
            get
            {
                return _active;
            }
            set
            {
                ReportPropertyChanging("active");
                // active is a required string rather than a bool, so its meaning depends on the
                // values callers store. The setter rejects only null.
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
            }
        }
        private string _active;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string operid_str
        {
            get
            {
                return _operid_str;
            }
            set
            {
                ReportPropertyChanging("operid_str");
                _operid_str = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("operid_str");
            }
        }
        private string _operid_str;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string user_division
        {
            get
            {
                return _user_division;
            }
            set
            {
                ReportPropertyChanging("user_division");
                _user_division = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("user_division");
            }
        }
        private string _user_division;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int mdiversion
        {
            get
            {
                return _mdiversion;
            }
            set
            {
                ReportPropertyChanging("mdiversion");
                _mdiversion = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mdiversion");
            }
        }
        private int _mdiversion;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> operid
        {
            get
            {
                return _operid;
            }
            set
            {
                ReportPropertyChanging("operid");
                // Nullable ints and DateTimes pass through SetValidValue unchanged. Null is
                // therefore an allowed state for operid, the three date properties and
                // supervisorId.
                _operid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("operid");
            }
        }
        private Nullable<global::System.Int32> _operid;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> payrollStartDate
        {
            get
            {
                return _payrollStartDate;
            }
            set
            {
                ReportPropertyChanging("payrollStartDate");
                _payrollStartDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("payrollStartDate");
            }
        }
        private Nullable<global::System.DateTime> _payrollStartDate;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> DatePswCreated
        {
            get
            {
                return _DatePswCreated;
            }
            set
            {
                ReportPropertyChanging("DatePswCreated");
                _DatePswCreated = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("DatePswCreated");
            }
        }
        private Nullable<global::System.DateTime> _DatePswCreated;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.DateTime> lastLogDate
        {
            get
            {
                return _lastLogDate;
            }
            set
            {
                ReportPropertyChanging("lastLogDate");
                _lastLogDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("lastLogDate");
            }
        }
        private Nullable<global::System.DateTime> _lastLogDate;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Int32> supervisorId
        {
            get
            {
                return _supervisorId;
            }
            set
            {
                ReportPropertyChanging("supervisorId");
                _supervisorId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("supervisorId");
            }
        }
        private Nullable<global::System.Int32> _supervisorId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// XmlIgnore and SoapIgnore drop this collection from XML and SOAP serialization.
        /// DataMember keeps it in DataContract serialization, where IsReference on the class deals
        /// with entities that appear more than once.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "usermeeting", "meeting")]
        public EntityCollection<meeting> meeting
        {
            get
            {
                // Every call returns the collection the RelationshipManager holds for the meeting
                // end of the usermeeting relationship. The property needs no backing field, and
                // the relationship changes through edits made to the returned collection.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<meeting>("brateviaModel.usermeeting", "meeting");
            }
            set
            {
                // Assigning null is ignored rather than clearing the relationship. A non-null
                // collection is handed to InitializeRelatedCollection, which is how a DataContract
                // deserializer attaches the collection it built.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<meeting>("brateviaModel.usermeeting", "meeting", value);
                }
            }
        }
    
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesheaderuser", "salesheader")]
        public EntityCollection<salesheader> salesheader
        {
            get
            {
                // Uses the salesheaderuser relationship; the salesheaders property below uses a
                // different one even though the element type is the same.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesheader>("brateviaModel.salesheaderuser", "salesheader");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesheader>("brateviaModel.salesheaderuser", "salesheader", value);
                }
            }
        }
    
        /// <summary>
        /// Has the same element type as salesheader above but goes through the salesheaderusercoord
        /// relationship. A user can therefore be linked to a separate set of sales headers through
        /// each property. The two collections are managed separately, so adding to one does not
        /// change the other.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesheaderusercoord", "salesheader")]
        public EntityCollection<salesheader> salesheaders
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesheader>("brateviaModel.salesheaderusercoord", "salesheader");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesheader>("brateviaModel.salesheaderusercoord", "salesheader", value);
                }
            }
        }

        #endregion


        /// <summary>
        /// Auxillary properties defined in solution
        /// </summary>
        #region ADDITIONAL Properties

        public int EntityId
        {
            // Satisfies IEntity<int> by exposing the key, so code written against that interface
            // reads the same value as id.
            get { return id; }
        }
        public string FullName { 
            get 
            {
                // String concatenation treats a null part as empty. With fname "Ann" and no lname
                // the result is "Ann " with a trailing space. A null fname, possible on an
                // instance made with new before any assignment, gives a leading space instead.
                return fname + " " + lname;
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The copy is a new, detached user built by assigning backing fields directly, so no
            // change notifications fire and no null check runs. EntityKey, entity state and
            // navigation collections are not copied, which leaves the clone with empty
            // relationships.
            user clone = new user();
            clone._id = _id;
            clone._fname = _fname;
            clone._lname = _lname;
            clone._shortname = _shortname;
            clone._phone1 = _phone1;
            clone._phone2 = _phone2;
            clone._email = _email;
            clone._cellphone = _cellphone;
            clone._cellprovider = _cellprovider;
            clone._sendmsg = _sendmsg;
            clone._usergroup_id = _usergroup_id;
            clone._username = _username;
            clone._password = _password;
            clone._active = _active;
            clone._operid_str = _operid_str;
            clone._user_division = _user_division;
            clone._mdiversion = _mdiversion;
            clone._operid = _operid;
            clone._payrollStartDate = _payrollStartDate;
            clone._DatePswCreated = _DatePswCreated;
            clone._lastLogDate = _lastLogDate;
            clone._supervisorId = _supervisorId;
            // Returned as object to match ICloneable, so callers cast it back to user. String
            // fields share the same immutable instances, and int, nullable and DateTime values are
            // copied by value.
            return clone;
        }

        #endregion

    }
}
