/*
 * Maps a logged note row, keyed by seq_id, as an Entity Framework entity. It carries the lead it
 * belongs to, who logged it, when, a type, the text and an active flag. Only seq_id is a key
 * member. The six other members are required non-key columns whose setters report every assignment
 * without comparing values. All setters call the partial Changing hook before, and the Changed
 * hook after, the change-tracker reports.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace VELNOZO.CRM.Domain
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="leadnote")]
    [DataContractAttribute(IsReference=true)]
    public partial class leadnote : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new leadnote object.
        /// </summary>
        /// <param name="seq_id">Initial value of the seq_id property.</param>
        /// <param name="leadid">Initial value of the leadid property.</param>
        /// <param name="loggedBy">Initial value of the loggedBy property.</param>
        /// <param name="loggedDate">Initial value of the loggedDate property.</param>
        /// <param name="type">Initial value of the type property.</param>
        /// <param name="note">Initial value of the note property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static leadnote Createleadnote(global::System.Int32 seq_id, global::System.Int32 leadid, global::System.Int32 loggedBy, global::System.DateTime loggedDate, global::System.String type, global::System.String note, global::System.String active)
        {
            // All seven members are required, so each is set here. Null type, note or active
            // values throw inside SetValidValue before the object is returned.
            leadnote leadnote = new leadnote();
            leadnote.seq_id = seq_id;
            leadnote.leadid = leadid;
            leadnote.loggedBy = loggedBy;
            leadnote.loggedDate = loggedDate;
            leadnote.type = type;
            leadnote.note = note;
            leadnote.active = active;
            return leadnote;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 seq_id
        {
            get
            {
                return _seq_id;
            }
            set
            {
                // Only the key setter compares before storing, so re-assigning the same seq_id
                // produces no events.
                if (_seq_id != value)
                {
                    seq_idChanging(value);
                    ReportPropertyChanging("seq_id");
                    _seq_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("seq_id");
                    seq_idChanged();
                }
            }
        }
        private global::System.Int32 _seq_id;
        partial void seq_idChanging(global::System.Int32 value);
        partial void seq_idChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 leadid
        {
            get
            {
                return _leadid;
            }
            set
            {
                // leadid is a plain int column, not a navigation property. Changing it updates the
                // stored number and reports the change, but loads or relinks nothing.
                leadidChanging(value);
                ReportPropertyChanging("leadid");
                _leadid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadid");
                leadidChanged();
            }
        }
        private global::System.Int32 _leadid;
        partial void leadidChanging(global::System.Int32 value);
        partial void leadidChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 loggedBy
        {
            get
            {
                return _loggedBy;
            }
            set
            {
                loggedByChanging(value);
                ReportPropertyChanging("loggedBy");
                _loggedBy = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedBy");
                loggedByChanged();
            }
        }
        private global::System.Int32 _loggedBy;
        partial void loggedByChanging(global::System.Int32 value);
        partial void loggedByChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime loggedDate
        {
            get
            {
                return _loggedDate;
            }
            set
            {
                loggedDateChanging(value);
                ReportPropertyChanging("loggedDate");
                // SetValidValue returns the DateTime unchanged. The setter has no guard, so
                // assigning an identical time still marks the property as changed.
                _loggedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedDate");
                loggedDateChanged();
            }
        }
        private global::System.DateTime _loggedDate;
        partial void loggedDateChanging(global::System.DateTime value);
        partial void loggedDateChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String type
        {
            get
            {
                return _type;
            }
            set
            {
                typeChanging(value);
                ReportPropertyChanging("type");
                // false marks type as non-nullable: null is rejected with a constraint exception,
                // but an empty string is accepted.
                _type = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("type");
                typeChanged();
            }
        }
        private global::System.String _type;
        partial void typeChanging(global::System.String value);
        partial void typeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String note
        {
            get
            {
                return _note;
            }
            set
            {
                noteChanging(value);
                ReportPropertyChanging("note");
                // The note text goes through the same non-null check, so clearing a note means
                // assigning an empty string, not null.
                _note = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("note");
                noteChanged();
            }
        }
        private global::System.String _note;
        partial void noteChanging(global::System.String value);
        partial void noteChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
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
                // Unlike the active member on the filelist and hour entities, active here is not
                // part of the key, so it can change on a tracked entity like any ordinary column.
                activeChanging(value);
                ReportPropertyChanging("active");
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                activeChanged();
            }
        }
        private global::System.String _active;
        partial void activeChanging(global::System.String value);
        partial void activeChanged();

        #endregion

        public int EntityId
        {
            get
            {
                // seq_id is both the model key and the generic identity.
                return seq_id;
            }
        }
    }
    
    #endregion
    
}
