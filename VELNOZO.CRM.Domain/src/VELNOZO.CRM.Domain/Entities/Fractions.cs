/*
 * Defines five Entity Framework entity types from the brateviaModel conceptual model. Their
 * instances carry row data between an ObjectContext and callers. Each scalar property setter runs
 * the same sequence: a partial Changing hook, ReportPropertyChanging,
 * StructuralObject.SetValidValue to enforce the column's nullability, ReportPropertyChanged, then
 * a partial Changed hook, so the change tracker and any other part of these partial classes see
 * each write. Key setters skip that sequence when the new value equals the stored one. Navigation
 * properties on salesheader and source read and write related entities through the
 * RelationshipManager by relationship and role name, and each type exposes its key to generic code
 * through IEntity.EntityId.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;

namespace VELNOZO.CRM.Domain
{
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="salesheader")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class salesheader : EntityObject, IEntity<Int32>
    {
        /// <summary>
        /// Entity key of salesheader and the value EntityId returns. It is the only salesheader
        /// setter with an equality guard, so assigning the current id raises no notifications. The
        /// context rejects a changed key on an entity it tracks as unchanged or modified, so a
        /// different id belongs on objects not yet attached. The hooks are named Onidchanging and
        /// Onidchanged with this exact casing, and an implementation elsewhere in the partial class
        /// must match it.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Equality guard. On a new instance _id is 0, so Createsalesheader(0, ...) skips
                // the whole block and _id stays 0 with no Changing or Changed notification.
                if (_id != value)
                {
                    // The partial hook sees the incoming value while _id still holds the old one.
                    // If no part of the class implements it, the language drops the call, so it
                    // costs nothing by default.
                    this.Onidchanging(value);
                    // ReportPropertyChanging must come before the field write and
                    // ReportPropertyChanged after it, because the tracker records the original
                    // value between the two. Writing _id directly would skip tracking, and
                    // SaveChanges would not see the change.
                    this.ReportPropertyChanging("id");
                    // An Int32 has no null to reject, so SetValidValue passes the value through
                    // unchanged.
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                    // The Changed hook runs last, after tracking already holds the new value, so
                    // code in it can read id and see the update.
                    this.Onidchanged();
                }
            }
        }
        /// <summary>
        /// Backing field. It is 0 on a new instance until the setter or the factory assigns it.
        /// </summary>
        private global::System.Int32 _id;
        partial void Onidchanging(global::System.Int32 value);
        partial void Onidchanged();
    
        /// <summary>
        /// Required integer column. Non-key setters like this one have no equality guard. Assigning
        /// the same lead_id still runs both hooks and both Report calls, so a write that changes
        /// nothing can still mark the entity modified.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 lead_id
        {
            get
            {
                return _lead_id;
            }
            set
            {
                // Hook order is the same for every non-key property: Changing hook,
                // ReportPropertyChanging, store, ReportPropertyChanged, Changed hook. Any
                // validation added in the Changing hook runs before the tracker is told anything.
                this.onlead_idChanging(value);
                this.ReportPropertyChanging("lead_id");
                _lead_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("lead_id");
                this.onlead_idChanged();
            }
        }
        /// <summary>
        /// Backing field for lead_id. It defaults to 0 when neither the setter nor the factory has
        /// run.
        /// </summary>
        private global::System.Int32 _lead_id;
        partial void onlead_idChanging(global::System.Int32 value);
        partial void onlead_idChanged();
    
        /// <summary>
        /// Required integer column. The setter touches only _assignedto and does nothing to the
        /// users navigation property below, so this class does not keep the two in step.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 assignedto
        {
            get
            {
                return _assignedto;
            }
            set
            {
                this.onassignedtoChanging(value);
                this.ReportPropertyChanging("assignedto");
                _assignedto = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("assignedto");
                this.onassignedtoChanged();
            }
        }
        /// <summary>
        /// Backing field for assignedto, 0 until assigned.
        /// </summary>
        private global::System.Int32 _assignedto;
        partial void onassignedtoChanging(global::System.Int32 value);
        partial void onassignedtoChanged();
    
        /// <summary>
        /// Required integer column. As with assignedto, writing it leaves the usercoord navigation
        /// property and CoordName untouched within this class.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 coordID
        {
            get
            {
                return _coordID;
            }
            set
            {
                this.oncoordIDChanging(value);
                this.ReportPropertyChanging("coordID");
                _coordID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("coordID");
                this.oncoordIDChanged();
            }
        }
        private global::System.Int32 _coordID;
        partial void oncoordIDChanging(global::System.Int32 value);
        partial void oncoordIDChanged();
    
        /// <summary>
        /// Nullable integer column. Null is a valid value here: SetValidValue for
        /// Nullable&lt;int&gt; passes it through, unlike the required string columns further down.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> alteruserid
        {
            get
            {
                return _alteruserid;
            }
            set
            {
                this.onalteruseridChanging(value);
                this.ReportPropertyChanging("alteruserid");
                _alteruserid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("alteruserid");
                this.onalteruseridChanged();
            }
        }
        /// <summary>
        /// Backing field. It is null on a new instance, and the factory does not set it.
        /// </summary>
        private Nullable<global::System.Int32> _alteruserid;
        partial void onalteruseridChanging(Nullable<global::System.Int32> value);
        partial void onalteruseridChanged();
    
        /// <summary>
        /// Nullable integer column. It sits beside LeadSourceName, but neither setter reads or
        /// writes the other.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> LeadSourceID
        {
            get
            {
                return _LeadSourceID;
            }
            set
            {
                this.onLeadSourceIDChanging(value);
                this.ReportPropertyChanging("LeadSourceID");
                _LeadSourceID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LeadSourceID");
                this.onLeadSourceIDChanged();
            }
        }
        private Nullable<global::System.Int32> _LeadSourceID;
        partial void onLeadSourceIDChanging(Nullable<global::System.Int32> value);
        partial void onLeadSourceIDChanged();
    
        /// <summary>
        /// Nullable integer column, unrelated in this code to the DigCoordName string property.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> DigCoordID
        {
            get
            {
                return _DigCoordID;
            }
            set
            {
                this.onDigCoordIDChanging(value);
                this.ReportPropertyChanging("DigCoordID");
                _DigCoordID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DigCoordID");
                this.onDigCoordIDChanged();
            }
        }
        private Nullable<global::System.Int32> _DigCoordID;
        partial void onDigCoordIDChanging(Nullable<global::System.Int32> value);
        partial void onDigCoordIDChanged();
    
        /// <summary>
        /// Nullable integer column. It is not linked here to IndustryCategName, which is a separate
        /// nullable string.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> IndustryCategID
        {
            get
            {
                return _IndustryCategID;
            }
            set
            {
                this.onIndustryCategIDChanging(value);
                this.ReportPropertyChanging("IndustryCategID");
                _IndustryCategID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IndustryCategID");
                this.onIndustryCategIDChanged();
            }
        }
        private Nullable<global::System.Int32> _IndustryCategID;
        partial void onIndustryCategIDChanging(Nullable<global::System.Int32> value);
        partial void onIndustryCategIDChanged();
    
        /// <summary>
        /// Nullable integer column. LeadSourceDetailsName is set independently.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> LeadSourceDetailsID
        {
            get
            {
                return _LeadSourceDetailsID;
            }
            set
            {
                this.onLeadSourceDetailsIDChanging(value);
                this.ReportPropertyChanging("LeadSourceDetailsID");
                _LeadSourceDetailsID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LeadSourceDetailsID");
                this.onLeadSourceDetailsIDChanged();
            }
        }
        private Nullable<global::System.Int32> _LeadSourceDetailsID;
        partial void onLeadSourceDetailsIDChanging(Nullable<global::System.Int32> value);
        partial void onLeadSourceDetailsIDChanged();
    
        /// <summary>
        /// Nullable date column. Null is accepted, and a new instance starts with null because the
        /// factory leaves it out.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> dateassigned
        {
            get
            {
                return _dateassigned;
            }
            set
            {
                this.ondateassignedChanging(value);
                this.ReportPropertyChanging("dateassigned");
                _dateassigned = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("dateassigned");
                this.ondateassignedChanged();
            }
        }
        private Nullable<global::System.DateTime> _dateassigned;
        partial void ondateassignedChanging(Nullable<global::System.DateTime> value);
        partial void ondateassignedChanged();
    
        /// <summary>
        /// Nullable date column. The setter stores whatever it is given and does not stamp the
        /// current time itself, so a caller that wants a modification time must assign it.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> ShDateMod
        {
            get
            {
                return _ShDateMod;
            }
            set
            {
                this.onShDateModChanging(value);
                this.ReportPropertyChanging("ShDateMod");
                _ShDateMod = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ShDateMod");
                this.onShDateModChanged();
            }
        }
        private Nullable<global::System.DateTime> _ShDateMod;
        partial void onShDateModChanging(Nullable<global::System.DateTime> value);
        partial void onShDateModChanged();
    
        /// <summary>
        /// Required integer column. The setter applies no range check, so any Int32 is stored.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 sh_status
        {
            get
            {
                return _sh_status;
            }
            set
            {
                this.onsh_statusChanging(value);
                this.ReportPropertyChanging("sh_status");
                _sh_status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("sh_status");
                this.onsh_statusChanged();
            }
        }
        /// <summary>
        /// Backing field for sh_status, 0 until assigned.
        /// </summary>
        private global::System.Int32 _sh_status;
        partial void onsh_statusChanging(global::System.Int32 value);
        partial void onsh_statusChanged();
    
        /// <summary>
        /// Required string column. SetValidValue(value, false) throws a ConstraintException on null
        /// after onDSChanging and ReportPropertyChanging have already run. The write then stops
        /// midway, _DS keeps its old value and ReportPropertyChanged never fires. An empty string
        /// is accepted.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DS
        {
            get
            {
                return _DS;
            }
            set
            {
                this.onDSChanging(value);
                this.ReportPropertyChanging("DS");
                // The false argument marks the column as non-nullable; this is the only place the
                // rule is enforced on assignment.
                _DS = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("DS");
                this.onDSChanged();
            }
        }
        private global::System.String _DS;
        partial void onDSChanging(global::System.String value);
        partial void onDSChanged();
    
        /// <summary>
        /// Required string column with the same null rule as DS: null throws a ConstraintException
        /// and the old value is kept.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DO
        {
            get
            {
                return _DO;
            }
            set
            {
                this.onDOChanging(value);
                this.ReportPropertyChanging("DO");
                _DO = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("DO");
                this.onDOChanged();
            }
        }
        private global::System.String _DO;
        partial void onDOChanging(global::System.String value);
        partial void onDOChanged();
    
        /// <summary>
        /// Required string column. Null is rejected by SetValidValue(value, false), and any other
        /// string, including an empty one, is stored as is.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String CS
        {
            get
            {
                return _CS;
            }
            set
            {
                this.onCSChanging(value);
                this.ReportPropertyChanging("CS");
                _CS = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("CS");
                this.onCSChanged();
            }
        }
        private global::System.String _CS;
        partial void onCSChanging(global::System.String value);
        partial void onCSChanged();
    
        /// <summary>
        /// Required string column, enforced the same way as DS, DO and CS.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String SPJ
        {
            get
            {
                return _SPJ;
            }
            set
            {
                this.onSPJChanging(value);
                this.ReportPropertyChanging("SPJ");
                _SPJ = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("SPJ");
                this.onSPJChanged();
            }
        }
        private global::System.String _SPJ;
        partial void onSPJChanging(global::System.String value);
        partial void onSPJChanged();
    
        /// <summary>
        /// Required integer column. The setter changes only _category_id and does not touch the
        /// category navigation property, so the two are not synchronised by this class.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 category_id
        {
            get
            {
                return _category_id;
            }
            set
            {
                this.oncategory_idChanging(value);
                this.ReportPropertyChanging("category_id");
                _category_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("category_id");
                this.oncategory_idChanged();
            }
        }
        private global::System.Int32 _category_id;
        partial void oncategory_idChanging(global::System.Int32 value);
        partial void oncategory_idChanged();
    
        /// <summary>
        /// Required string column. It is typed as text, not bool, so the setter stores any non-null
        /// string and does no check on its contents.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String exclusive
        {
            get
            {
                return _exclusive;
            }
            set
            {
                this.onexclusiveChanging(value);
                this.ReportPropertyChanging("exclusive");
                _exclusive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("exclusive");
                this.onexclusiveChanged();
            }
        }
        private global::System.String _exclusive;
        partial void onexclusiveChanging(global::System.String value);
        partial void onexclusiveChanged();
    
        /// <summary>
        /// Required date column. It is not nullable, so a new instance holds default(DateTime)
        /// until the factory or a caller assigns it. The setter does not fill in a time itself.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime date_created
        {
            get
            {
                return _date_created;
            }
            set
            {
                this.ondate_createdChanging(value);
                this.ReportPropertyChanging("date_created");
                _date_created = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("date_created");
                this.ondate_createdChanged();
            }
        }
        /// <summary>
        /// Backing field. It is default(DateTime) on a new instance.
        /// </summary>
        private global::System.DateTime _date_created;
        partial void ondate_createdChanging(global::System.DateTime value);
        partial void ondate_createdChanged();
    
        /// <summary>
        /// Nullable string column. SetValidValue(value, true) accepts null, so stage is the first
        /// string property here that can be cleared.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String stage
        {
            get
            {
                return _stage;
            }
            set
            {
                this.onstageChanging(value);
                this.ReportPropertyChanging("stage");
                // The true argument allows null, in contrast to the false used for required
                // strings.
                _stage = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("stage");
                this.onstageChanged();
            }
        }
        private global::System.String _stage;
        partial void onstageChanging(global::System.String value);
        partial void onstageChanged();
    
        /// <summary>
        /// Required string column. A null assignment throws a ConstraintException and leaves the
        /// old value.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String archive
        {
            get
            {
                return _archive;
            }
            set
            {
                this.onarchiveChanging(value);
                this.ReportPropertyChanging("archive");
                _archive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("archive");
                this.onarchiveChanged();
            }
        }
        private global::System.String _archive;
        partial void onarchiveChanging(global::System.String value);
        partial void onarchiveChanged();
    
        /// <summary>
        /// Required string column like archive. The setter stores text and does not interpret it.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                this.onactiveChanging(value);
                this.ReportPropertyChanging("active");
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
                this.onactiveChanged();
            }
        }
        private global::System.String _active;
        partial void onactiveChanging(global::System.String value);
        partial void onactiveChanged();
    
        /// <summary>
        /// Nullable string column. Null and empty string are both stored without error.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String notes
        {
            get
            {
                return _notes;
            }
            set
            {
                this.onnotesChanging(value);
                this.ReportPropertyChanging("notes");
                _notes = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("notes");
                this.onnotesChanged();
            }
        }
        private global::System.String _notes;
        partial void onnotesChanging(global::System.String value);
        partial void onnotesChanged();
    
        /// <summary>
        /// Nullable string column, accepted as null by SetValidValue(value, true).
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String altername
        {
            get
            {
                return _altername;
            }
            set
            {
                this.onalternameChanging(value);
                this.ReportPropertyChanging("altername");
                _altername = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("altername");
                this.onalternameChanged();
            }
        }
        private global::System.String _altername;
        partial void onalternameChanging(global::System.String value);
        partial void onalternameChanged();
    
        /// <summary>
        /// Nullable string column. It is a plain stored value, not read from the LeadSourceID
        /// relationship.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LeadSourceName
        {
            get
            {
                return _LeadSourceName;
            }
            set
            {
                this.onLeadSourceNameChanging(value);
                this.ReportPropertyChanging("LeadSourceName");
                _LeadSourceName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LeadSourceName");
                this.onLeadSourceNameChanged();
            }
        }
        private global::System.String _LeadSourceName;
        partial void onLeadSourceNameChanging(global::System.String value);
        partial void onLeadSourceNameChanged();
    
        /// <summary>
        /// Nullable string column, stored independently of DigCoordID.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String DigCoordName
        {
            get
            {
                return _DigCoordName;
            }
            set
            {
                this.onDigCoordNameChanging(value);
                this.ReportPropertyChanging("DigCoordName");
                _DigCoordName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("DigCoordName");
                this.onDigCoordNameChanged();
            }
        }
        private global::System.String _DigCoordName;
        partial void onDigCoordNameChanging(global::System.String value);
        partial void onDigCoordNameChanged();
    
        /// <summary>
        /// Nullable string column, stored independently of IndustryCategID.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String IndustryCategName
        {
            get
            {
                return _IndustryCategName;
            }
            set
            {
                this.onIndustryCategNameChanging(value);
                this.ReportPropertyChanging("IndustryCategName");
                _IndustryCategName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("IndustryCategName");
                this.onIndustryCategNameChanged();
            }
        }
        private global::System.String _IndustryCategName;
        partial void onIndustryCategNameChanging(global::System.String value);
        partial void onIndustryCategNameChanged();
    
        /// <summary>
        /// Nullable string column, stored independently of LeadSourceDetailsID.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String LeadSourceDetailsName
        {
            get
            {
                return _LeadSourceDetailsName;
            }
            set
            {
                this.onLeadSourceDetailsNameChanging(value);
                this.ReportPropertyChanging("LeadSourceDetailsName");
                _LeadSourceDetailsName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("LeadSourceDetailsName");
                this.onLeadSourceDetailsNameChanged();
            }
        }
        private global::System.String _LeadSourceDetailsName;
        partial void onLeadSourceDetailsNameChanging(global::System.String value);
        partial void onLeadSourceDetailsNameChanged();
    
        /// <summary>
        /// Required integer column. It is included in the factory's parameters because it is
        /// non-nullable.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 leadclientstatusID
        {
            get
            {
                return _leadclientstatusID;
            }
            set
            {
                this.onleadclientstatusIDChanging(value);
                this.ReportPropertyChanging("leadclientstatusID");
                _leadclientstatusID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("leadclientstatusID");
                this.onleadclientstatusIDChanged();
            }
        }
        /// <summary>
        /// Backing field for leadclientstatusID, 0 until assigned.
        /// </summary>
        private global::System.Int32 _leadclientstatusID;
        partial void onleadclientstatusIDChanging(global::System.Int32 value);
        partial void onleadclientstatusIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesheadercontactdetail", "contactdetail")]
        public contactdetail contactdetail
        {
            // Reads the single related contactdetail through the relationship manager, using
            // relationship brateviaModel.salesheadercontactdetail and role contactdetail. Both
            // strings must match the model, or GetRelatedReference throws. Value is null when the
            // reference holds no entity.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.salesheadercontactdetail", "contactdetail").Value;
            }
            // Assigning through Value changes the relationship, not a scalar column, so the
            // context tracks it as a relationship change. Assigning null removes the link.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.salesheadercontactdetail", "contactdetail").Value = value;
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityReference<contactdetail> contactdetailReference
        {
            // Returns the EntityReference itself rather than the entity, so callers can call Load
            // or read its EntityKey without going through Value. It is hidden from property grids
            // by Browsable(false).
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<contactdetail>("brateviaModel.salesheadercontactdetail", "contactdetail");
            }
            // Null is ignored, so the relationship manager keeps its existing reference. A
            // non-null value is installed with InitializeRelatedReference, which gives a
            // deserializer a way to put back the reference it read.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<contactdetail>("brateviaModel.salesheadercontactdetail", "contactdetail", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailsalesheader", "salesdetail")]
        public EntityCollection<salesdetail> salesdetail
        {
            // Returns the related salesdetail rows for this header via
            // brateviaModel.salesdetailsalesheader. Adding to or removing from the returned
            // collection changes relationships that the context tracks.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesdetail>("brateviaModel.salesdetailsalesheader", "salesdetail");
            }
            // Like the reference setters, null is ignored and a non-null collection is installed
            // with InitializeRelatedCollection instead of replacing the link contents one by one.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesdetail>("brateviaModel.salesdetailsalesheader", "salesdetail", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "categorysalesheader", "category")]
        public category category
        {
            // Related category through brateviaModel.categorysalesheader. It is read through the
            // relationship manager and is separate from the category_id column above.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<category>("brateviaModel.categorysalesheader", "category").Value;
            }
            // Setting category changes the categorysalesheader relationship, and null removes it.
            // category_id is not written here.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<category>("brateviaModel.categorysalesheader", "category").Value = value;
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityReference<category> categoryReference
        {
            // Exposes the category EntityReference for loading or key inspection, mirroring
            // contactdetailReference.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<category>("brateviaModel.categorysalesheader", "category");
            }
            // A null assignment is ignored. Otherwise the reference is installed through
            // InitializeRelatedReference.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<category>("brateviaModel.categorysalesheader", "category", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesheaderuser", "user")]
        public user users
        {
            // Related user through brateviaModel.salesheaderuser. usercoord below targets the same
            // user type through a different relationship, so the two links are independent:
            // setting users leaves usercoord and CoordName unchanged.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderuser", "user").Value;
            }
            // Writing Value relinks or, with null, unlinks the salesheaderuser relationship.
            // assignedto is not touched.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderuser", "user").Value = value;
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityReference<user> usersReference
        {
            // EntityReference for the users link, for callers that need Load or the related key
            // rather than the entity.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderuser", "user");
            }
            // Null is ignored. A non-null reference replaces the manager's entry through
            // InitializeRelatedReference.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<user>("brateviaModel.salesheaderuser", "user", value);
                }
            }
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesheaderusercoord", "user")]
        public user usercoord
        {
            // Related user through brateviaModel.salesheaderusercoord. CoordName reads this link,
            // and SelectedCoord writes it.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderusercoord", "user").Value;
            }
            // Changing usercoord also changes what CoordName returns on its next read, since
            // CoordName reads this property each time.
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderusercoord", "user").Value = value;
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EntityReference<user> usercoordReference
        {
            // EntityReference for the coordinator link. Loading it makes usercoord, and so
            // CoordName, return the related user's data.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<user>("brateviaModel.salesheaderusercoord", "user");
            }
            // Same rule as the other reference setters: null is ignored and a non-null value goes
            // to InitializeRelatedReference.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<user>("brateviaModel.salesheaderusercoord", "user", value);
                }
            }
        }
        #region Factory Method
    
        /// <summary>
        /// Create a new salesheader object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="lead_id">Initial value of the lead_id property.</param>
        /// <param name="assignedto">Initial value of the assignedto property.</param>
        /// <param name="coordID">Initial value of the coordID property.</param>
        /// <param name="sh_status">Initial value of the sh_status property.</param>
        /// <param name="dS">Initial value of the DS property.</param>
        /// <param name="dO">Initial value of the DO property.</param>
        /// <param name="cS">Initial value of the CS property.</param>
        /// <param name="sPJ">Initial value of the SPJ property.</param>
        /// <param name="category_id">Initial value of the category_id property.</param>
        /// <param name="exclusive">Initial value of the exclusive property.</param>
        /// <param name="date_created">Initial value of the date_created property.</param>
        /// <param name="archive">Initial value of the archive property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="leadclientstatusID">Initial value of the leadclientstatusID property.</param>
        public static salesheader Createsalesheader(global::System.Int32 id, global::System.Int32 lead_id, global::System.Int32 assignedto, global::System.Int32 coordID, global::System.Int32 sh_status, global::System.String dS, global::System.String dO, global::System.String cS, global::System.String sPJ, global::System.Int32 category_id, global::System.String exclusive, global::System.DateTime date_created, global::System.String archive, global::System.String active, global::System.Int32 leadclientstatusID)
        {
            // Builds a detached salesheader with every non-nullable column set; nullable columns
            // and navigation properties stay null. Each assignment goes through its setter, so a
            // null dS, dO, cS, sPJ, exclusive, archive or active throws a ConstraintException
            // before anything is returned. An id of 0 leaves the key at 0 with no notification,
            // because the id setter's guard sees no change.
            salesheader salesheader = new salesheader();
            salesheader.id = id;
            salesheader.lead_id = lead_id;
            salesheader.assignedto = assignedto;
            salesheader.coordID = coordID;
            salesheader.sh_status = sh_status;
            // From here the string arguments pass through SetValidValue(value, false), so the
            // first null among them stops construction at that line.
            salesheader.DS = dS;
            salesheader.DO = dO;
            salesheader.CS = cS;
            salesheader.SPJ = sPJ;
            salesheader.category_id = category_id;
            salesheader.exclusive = exclusive;
            salesheader.date_created = date_created;
            salesheader.archive = archive;
            salesheader.active = active;
            salesheader.leadclientstatusID = leadclientstatusID;
            // The new object is not added to any context; the caller adds or attaches it.
            return salesheader;
        }
        #endregion
        #region IEntity Support
        /// <summary>
        /// Key for generic code written against IEntity&lt;Int32&gt;. It reads id on each call, so
        /// it follows later changes to id.
        /// </summary>
        public int EntityId
        {
            get { return this.id; }
        }
            /// <summary>
            /// Read-only display text for the coordinator, built from the usercoord link, not from
            /// the coordID column.
            /// </summary>
            public string CoordName
        {
            get
            {
                // Reads usercoord once into a local, so the relationship lookup runs once instead
                // of once per name part.
                var userData = this.usercoord;
                // Returns fname, a space and lname. For example, fname "A" and lname "B" give "A
                // B". With no usercoord it returns an empty string. String concatenation treats a
                // null part as empty, so fname null and lname "B" give " B".
                return userData != null ? userData.fname + " " + userData.lname : "";
            }
        }

        /// <summary>
        /// Write-only alias for usercoord. Assigning it runs the usercoord setter and so changes
        /// the salesheaderusercoord relationship. It has no getter, so reads go through usercoord
        /// or CoordName.
        /// </summary>
        public user SelectedCoord { set => usercoord = value; }
        #endregion

    }
    
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="sendmessage")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class sendmessage : EntityObject, IEntity<String>
    {
        /// <summary>
        /// First half of sendmessage's two-part key: both itemDescription and itemValue are marked
        /// EntityKeyProperty=true, so a row is identified by the pair. The != guard uses string
        /// value equality, so assigning an equal string raises no notifications.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String itemDescription
        {
            get
            {
                return _itemDescription;
            }
            set
            {
                // Equality guard. On a new instance _itemDescription is null, so assigning null
                // skips the block and SetValidValue's null check never runs. Any non-null string
                // enters the block.
                if (_itemDescription != value)
                {
                    this.onitemDescriptionChanging(value);
                    this.ReportPropertyChanging("itemDescription");
                    // Required key part: a null that gets past the guard throws a
                    // ConstraintException here.
                    _itemDescription = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("itemDescription");
                    this.onitemDescriptionChanged();
                }
            }
        }
        /// <summary>
        /// Backing field. It is null on a new instance until the factory or setter assigns it.
        /// </summary>
        private global::System.String _itemDescription;
        partial void onitemDescriptionChanging(global::System.String value);
        partial void onitemDescriptionChanged();
    
        /// <summary>
        /// Second half of the composite key, and the only part EntityId exposes. It follows the
        /// same guard and null rule as itemDescription.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String itemValue
        {
            get
            {
                return _itemValue;
            }
            set
            {
                if (_itemValue != value)
                {
                    this.onitemValueChanging(value);
                    this.ReportPropertyChanging("itemValue");
                    // Rejects null through SetValidValue(value, false) once the guard has let a
                    // change through.
                    _itemValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("itemValue");
                    this.onitemValueChanged();
                }
            }
        }
        private global::System.String _itemValue;
        partial void onitemValueChanging(global::System.String value);
        partial void onitemValueChanged();
        #region Factory Method
    
        /// <summary>
        /// Create a new sendmessage object.
        /// </summary>
        /// <param name="itemDescription">Initial value of the itemDescription property.</param>
        /// <param name="itemValue">Initial value of the itemValue property.</param>
        public static sendmessage Createsendmessage(global::System.String itemDescription, global::System.String itemValue)
        {
            // Sets both key parts. Neither setter reads the other, so the order of the two
            // assignments does not matter.
            sendmessage sendmessage = new sendmessage();
            sendmessage.itemDescription = itemDescription;
            // Passing null leaves the field null without an exception, because the guard sees no
            // change from the initial null.
            sendmessage.itemValue = itemValue;
            return sendmessage;
        }
        #endregion
        #region IEntity Support
        /// <summary>
        /// Returns only itemValue, not the pair. Two sendmessage objects with the same itemValue
        /// and different itemDescription report the same EntityId: ("x", "1") and ("y", "1") both
        /// give "1".
        /// </summary>
        public string EntityId
        {
            get { return this.itemValue; }
        }

        #endregion

    }
    
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="source")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class source : EntityObject, IEntity<Int32>
    {
        /// <summary>
        /// Key of source, with the same equality guard as the other key setters: assigning the
        /// current id raises no notifications. The hooks here are onidChanging and onidChanged.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // On a new instance _id is 0, so Createsource(0, ...) skips notification and the
                // key stays 0.
                if (_id != value)
                {
                    this.onidChanging(value);
                    this.ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                    this.onidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void onidChanging(global::System.Int32 value);
        partial void onidChanged();
    
        /// <summary>
        /// Required string column. A null assignment throws a ConstraintException and leaves the
        /// old text.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String display
        {
            get
            {
                return _display;
            }
            set
            {
                this.ondisplayChanging(value);
                this.ReportPropertyChanging("display");
                _display = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("display");
                this.ondisplayChanged();
            }
        }
        private global::System.String _display;
        partial void ondisplayChanging(global::System.String value);
        partial void ondisplayChanged();
    
        /// <summary>
        /// Required string column stored as text. The setter does not interpret its contents.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                this.onactiveChanging(value);
                this.ReportPropertyChanging("active");
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
                this.onactiveChanged();
            }
        }
        private global::System.String _active;
        partial void onactiveChanging(global::System.String value);
        partial void onactiveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "sourcecontactdetail", "contactdetail")]
        public EntityCollection<contactdetail> contactdetails
        {
            // Contact details linked to this source through brateviaModel.sourcecontactdetail.
            // Because it is a collection, this end of the relationship can hold many contactdetail
            // rows. Adding or removing items changes tracked relationships.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<contactdetail>("brateviaModel.sourcecontactdetail", "contactdetail");
            }
            // Null is ignored. A non-null collection is installed through
            // InitializeRelatedCollection.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<contactdetail>("brateviaModel.sourcecontactdetail", "contactdetail", value);
                }
            }
        }
        #region Factory Method
    
        /// <summary>
        /// Create a new source object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="display">Initial value of the display property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static source Createsource(global::System.Int32 id, global::System.String display, global::System.String active)
        {
            // Builds a detached source with its three required values. A null display or active
            // throws a ConstraintException from the setter, and contactdetails starts empty of any
            // loaded rows.
            source source = new source();
            source.id = id;
            source.display = display;
            source.active = active;
            return source;
        }
        #endregion
        #region IEntity Support
        /// <summary>
        /// IEntity&lt;Int32&gt; key, read live from id.
        /// </summary>
        public int EntityId
        {
            get { return this.id; }
        }
        #endregion

    }
    
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="status")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class status : EntityObject, IEntity<Int32>
    {
        /// <summary>
        /// Key of status, guarded like the other integer keys, so reassigning the same id raises no
        /// notifications.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    this.onidChanging(value);
                    this.ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                    this.onidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void onidChanging(global::System.Int32 value);
        partial void onidChanged();
    
        /// <summary>
        /// Required string column. A null assignment throws a ConstraintException after the
        /// Changing hook and ReportPropertyChanging have run.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String status1
        {
            get
            {
                return _status1;
            }
            set
            {
                this.onstatus1Changing(value);
                this.ReportPropertyChanging("status1");
                _status1 = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("status1");
                this.onstatus1Changed();
            }
        }
        private global::System.String _status1;
        partial void onstatus1Changing(global::System.String value);
        partial void onstatus1Changed();
    
        /// <summary>
        /// Required string column. It holds text; status has no navigation property to statusgroup,
        /// so nothing here links the two types.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String status_group
        {
            get
            {
                return _status_group;
            }
            set
            {
                this.onstatus_groupChanging(value);
                this.ReportPropertyChanging("status_group");
                _status_group = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("status_group");
                this.onstatus_groupChanged();
            }
        }
        private global::System.String _status_group;
        partial void onstatus_groupChanging(global::System.String value);
        partial void onstatus_groupChanged();
    
        /// <summary>
        /// Required string column with the same null rule as status1.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                this.onactiveChanging(value);
                this.ReportPropertyChanging("active");
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
                this.onactiveChanged();
            }
        }
        private global::System.String _active;
        partial void onactiveChanging(global::System.String value);
        partial void onactiveChanged();
        #region Factory Method
    
        /// <summary>
        /// Create a new status object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="status1">Initial value of the status1 property.</param>
        /// <param name="status_group">Initial value of the status_group property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static status Createstatus(global::System.Int32 id, global::System.String status1, global::System.String status_group, global::System.String active)
        {
            // Builds a detached status. Each string argument is checked for null by its setter in
            // assignment order: status1, then status_group, then active.
            status status = new status();
            status.id = id;
            status.status1 = status1;
            status.status_group = status_group;
            status.active = active;
            return status;
        }
        #endregion
        #region IEntity Support
        /// <summary>
        /// IEntity&lt;Int32&gt; key, read live from id.
        /// </summary>
        public int EntityId
        {
            get { return this.id; }
        }
        #endregion

    }
    
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="statusgroup")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class statusgroup : EntityObject, IEntity<Int32>
    {
        /// <summary>
        /// Key of statusgroup, with the same guard: assigning the value already held raises no
        /// notifications.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                if (_id != value)
                {
                    this.onidChanging(value);
                    this.ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                    this.onidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void onidChanging(global::System.Int32 value);
        partial void onidChanged();
    
        /// <summary>
        /// Required string column. Null throws a ConstraintException; an empty string is stored.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                this.onnameChanging(value);
                this.ReportPropertyChanging("name");
                _name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("name");
                this.onnameChanged();
            }
        }
        private global::System.String _name;
        partial void onnameChanging(global::System.String value);
        partial void onnameChanged();
    
        /// <summary>
        /// Required string column, stored as text like the active columns on the other types.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                this.onactiveChanging(value);
                this.ReportPropertyChanging("active");
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
                this.onactiveChanged();
            }
        }
        private global::System.String _active;
        partial void onactiveChanging(global::System.String value);
        partial void onactiveChanged();
        #region Factory Method
    
        /// <summary>
        /// Create a new statusgroup object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static statusgroup Createstatusgroup(global::System.Int32 id, global::System.String name, global::System.String active)
        {
            // Builds a detached statusgroup. A null name or active throws from the setter before
            // the object is returned.
            statusgroup statusgroup = new statusgroup();
            statusgroup.id = id;
            statusgroup.name = name;
            statusgroup.active = active;
            return statusgroup;
        }
        #endregion
        #region IEntity Support
        /// <summary>
        /// IEntity&lt;Int32&gt; key, read live from id.
        /// </summary>
        public int EntityId
        {
            get { return this.id; }
        }
        #endregion
    }
}
