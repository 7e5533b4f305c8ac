/*
 * Defines the mapped meeting entity for the Entity Framework object layer: scalar columns, two
 * single-valued links to a contactdetail and a user, and the integer key exposed through
 * IEntity<int>. Each scalar setter follows the same order: run the partial Changing hook, notify
 * the change tracker with ReportPropertyChanging, store the value through
 * StructuralObject.SetValidValue, notify with ReportPropertyChanged, then run the partial Changed
 * hook. The navigation properties keep no fields of their own and route every read and write
 * through the entity's RelationshipManager. Instances can come from the model, from the
 * Createmeeting factory, or from data-contract deserialization.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="meeting")]
    public partial class meeting : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new meeting object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="timedate">Initial value of the timedate property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static meeting Createmeeting(global::System.Int32 id, global::System.DateTime timedate, global::System.String active)
        {
            // Only the three non-nullable columns are set, and each goes through its public
            // setter, so validation and change notifications run just as they would for any later
            // assignment. Createmeeting(0, t, "Y") leaves _id at its default 0, so the key guard
            // skips the id hooks entirely. Passing a null active throws inside that setter before
            // the object is returned.
            meeting meeting = new meeting();
            meeting.id = id;
            meeting.timedate = timedate;
            meeting.active = active;
            return meeting;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// The entity key. Unlike every other scalar here, its setter is guarded against assigning
        /// an unchanged value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Reassigning the current key is a no-op: no hooks run and no change is reported.
                // On a fresh object, setting id to 0 therefore does nothing because _id already
                // holds 0.
                if (_id != value)
                {
                    // The hook runs before the field is written, so an implementation can still
                    // read the old key from _id while the new one arrives as the argument.
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    // For a value type, SetValidValue simply hands back the value, so any int,
                    // including negatives, is accepted.
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        /// <summary>
        /// Direct writes to this field bypass the hooks and the change tracker, so the entity would
        /// not be marked as modified.
        /// </summary>
        private global::System.Int32 _id;
        /// <summary>
        /// Partial hook pair. If no other part of this partial class implements them, calls to them
        /// do nothing.
        /// </summary>
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// Optional foreign-key-style column. There is no equality guard, so even assigning the
        /// same value reports a change.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> salesheaderid
        {
            get
            {
                return _salesheaderid;
            }
            set
            {
                OnsalesheaderidChanging(value);
                ReportPropertyChanging("salesheaderid");
                // Null is stored as-is, and a value is never rejected here.
                _salesheaderid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("salesheaderid");
                OnsalesheaderidChanged();
            }
        }
        /// <summary>
        /// Holds null until it is assigned.
        /// </summary>
        private global::System.Nullable<global::System.Int32> _salesheaderid;
        partial void OnsalesheaderidChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnsalesheaderidChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> userid
        {
            get
            {
                return _userid;
            }
            set
            {
                OnuseridChanging(value);
                ReportPropertyChanging("userid");
                _userid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("userid");
                OnuseridChanged();
            }
        }
        /// <summary>
        /// Nothing in this class keeps userid in step with the user navigation property below; they
        /// are set independently.
        /// </summary>
        private global::System.Nullable<global::System.Int32> _userid;
        partial void OnuseridChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnuseridChanged();
    
        /// <summary>
        /// Required timestamp. If it is never assigned, it keeps default(DateTime), which is
        /// 0001-01-01 00:00:00.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime timedate
        {
            get
            {
                return _timedate;
            }
            set
            {
                OntimedateChanging(value);
                ReportPropertyChanging("timedate");
                // The value is stored unchanged, with its DateTimeKind left as it is; no
                // conversion happens in this setter.
                _timedate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("timedate");
                OntimedateChanged();
            }
        }
        private global::System.DateTime _timedate;
        partial void OntimedateChanging(global::System.DateTime value);
        partial void OntimedateChanged();
    
        /// <summary>
        /// Separate optional timestamp. No code here derives it from timedate or the other way
        /// round, so callers must set both if both are wanted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> timedateutc
        {
            get
            {
                return _timedateutc;
            }
            set
            {
                OntimedateutcChanging(value);
                ReportPropertyChanging("timedateutc");
                _timedateutc = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("timedateutc");
                OntimedateutcChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _timedateutc;
        partial void OntimedateutcChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OntimedateutcChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String type
        {
            get
            {
                return _type;
            }
            set
            {
                OntypeChanging(value);
                ReportPropertyChanging("type");
                // The true argument marks the column as nullable, so null is accepted and stored.
                _type = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("type");
                OntypeChanged();
            }
        }
        private global::System.String _type;
        partial void OntypeChanging(global::System.String value);
        partial void OntypeChanged();
    
        /// <summary>
        /// Required string column. Empty strings are allowed; only null is refused.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                OnactiveChanging(value);
                ReportPropertyChanging("active");
                // With isNullable false, SetValidValue throws a ConstraintException when value is
                // null, which happens after the Changing hook and the change report have already
                // run.
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                OnactiveChanged();
            }
        }
        private global::System.String _active;
        partial void OnactiveChanging(global::System.String value);
        partial void OnactiveChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> leadid
        {
            get
            {
                return _leadid;
            }
            set
            {
                OnleadidChanging(value);
                ReportPropertyChanging("leadid");
                _leadid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadid");
                OnleadidChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _leadid;
        partial void OnleadidChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnleadidChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String apstatus
        {
            get
            {
                return _apstatus;
            }
            set
            {
                OnapstatusChanging(value);
                ReportPropertyChanging("apstatus");
                // Optional string; both null and empty values are stored.
                _apstatus = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("apstatus");
                OnapstatusChanged();
            }
        }
        private global::System.String _apstatus;
        partial void OnapstatusChanging(global::System.String value);
        partial void OnapstatusChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> meetingresid
        {
            get
            {
                return _meetingresid;
            }
            set
            {
                OnmeetingresidChanging(value);
                ReportPropertyChanging("meetingresid");
                _meetingresid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("meetingresid");
                OnmeetingresidChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _meetingresid;
        partial void OnmeetingresidChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnmeetingresidChanged();
    
        /// <summary>
        /// No range is enforced, so values such as -5 or 150 are stored exactly as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.Int32> probability
        {
            get
            {
                return _probability;
            }
            set
            {
                OnprobabilityChanging(value);
                ReportPropertyChanging("probability");
                _probability = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("probability");
                OnprobabilityChanged();
            }
        }
        private global::System.Nullable<global::System.Int32> _probability;
        partial void OnprobabilityChanging(global::System.Nullable<global::System.Int32> value);
        partial void OnprobabilityChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// Excluded from XML and SOAP serialization but still a data member, so only data-contract
        /// serialization carries the related object.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "meetingcontactdetail", "contactdetail")]
        public contactdetail contactdetail
        {
            get
            {
                // The relationship and role names must match the EdmRelationshipNavigationProperty
                // attribute above. The getter returns the reference's Value, which is null when
                // the reference currently holds no entity.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.meetingcontactdetail", "contactdetail").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.meetingcontactdetail", "contactdetail").Value = value;
            }
        }
        /// <summary>
        /// Exposes the underlying EntityReference, so callers can reach its Load method and
        /// EntityKey. The Browsable(false) attribute hides it from design-time property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<contactdetail> contactdetailReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.meetingcontactdetail", "contactdetail");
            }
            set
            {
                // Assigning null is ignored and leaves the existing reference in place. A non-null
                // value is handed to InitializeRelatedReference as this entity's reference for the
                // role.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<contactdetail>("brateviaModel.meetingcontactdetail", "contactdetail", value);
                }
            }
        }
        /// <summary>
        /// Same pattern as contactdetail, over the usermeeting association's user role.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "usermeeting", "user")]
        public user user
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.usermeeting", "user").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.usermeeting", "user").Value = value;
            }
        }
        /// <summary>
        /// Reference wrapper for the user link. It follows the same null-ignoring setter rule.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<user> userReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.usermeeting", "user");
            }
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<user>("brateviaModel.usermeeting", "user", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Satisfies IEntity&lt;int&gt; by returning the key property, so generic code can read the
        /// identifier without knowing its column name.
        /// </summary>
        public int EntityId
        {
            get { return id; }
        }
    }
    
}
