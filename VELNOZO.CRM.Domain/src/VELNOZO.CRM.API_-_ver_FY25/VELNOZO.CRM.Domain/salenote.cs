/*
 * Defines an Entity Framework EntityObject mapped to the brateviaModel salenote entity type. It
 * holds an integer seq_id key, leadid and loggedBy integers, a loggedDate, and type, note and
 * active strings, all non-nullable. Each setter passes the value through
 * StructuralObject.SetValidValue and wraps the field write in ReportPropertyChanging and
 * ReportPropertyChanged, so a context tracking the instance records the edit. Createsalenote fills
 * every property in one call, and EntityId hands the seq_id key to IEntity<int> callers.
 */
namespace VELNOZO.CRM.Domain
{

/// <summary>
    /// Entity for type [brateviaModel.salenote]
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="salenote")]
    [global::System.Serializable()]

    public class salenote : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new salenote object.
        /// </summary>
        /// <param name="seq_id">Initial value of seq_id</param>
        /// <param name="leadid">Initial value of leadid</param>
        /// <param name="loggedBy">Initial value of loggedBy</param>
        /// <param name="loggedDate">Initial value of loggedDate</param>
        /// <param name="type">Initial value of type</param>
        /// <param name="note">Initial value of note</param>
        /// <param name="active">Initial value of active</param>
        public static salenote Createsalenote(int seq_id, int leadid, int loggedBy, global::System.DateTime loggedDate, string type, string note, string active)
        {
            // Assignments go through the property setters rather than the backing fields, so each
            // value passes SetValidValue. Passing null for type, note or active therefore throws a
            // ConstraintException here, at creation, and not later when the context saves.
            salenote salenote = new salenote();
            salenote.seq_id = seq_id;
            salenote.leadid = leadid;
            salenote.loggedBy = loggedBy;
            salenote.loggedDate = loggedDate;
            salenote.type = type;
            salenote.note = note;
            salenote.active = active;
            return salenote;
        }
        #endregion

        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int seq_id
        {
            get
            {
                return _seq_id;
            }
            set
            {
                // Only a real change is reported. Entity Framework throws if a change is reported
                // on a key property of an entity already attached to a context, so this guard
                // makes reassigning the current key, e.g. seq_id 5 to 5 on a tracked note, a
                // harmless no-op.
                if (_seq_id != value)
                {
                    ReportPropertyChanging("seq_id");
                    _seq_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("seq_id");
                }
            }
        }
        private int _seq_id;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int leadid
        {
            get
            {
                return _leadid;
            }
            set
            {
                // There is no equality check here as there is on seq_id, so assigning the value
                // already held still raises both the changing and the changed notification.
                ReportPropertyChanging("leadid");
                _leadid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadid");
            }
        }
        private int _leadid;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int loggedBy
        {
            get
            {
                return _loggedBy;
            }
            set
            {
                ReportPropertyChanging("loggedBy");
                _loggedBy = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedBy");
            }
        }
        private int _loggedBy;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime loggedDate
        {
            get
            {
                return _loggedDate;
            }
            set
            {
                ReportPropertyChanging("loggedDate");
                _loggedDate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedDate");
            }
        }
        private global::System.DateTime _loggedDate;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                ReportPropertyChanging("type");
                // The false argument marks the column as non-nullable, so SetValidValue throws a
                // ConstraintException when type is null. Any non-null string is accepted, with no
                // length or content check.
                _type = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("type");
            }
        }
        private string _type;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string note
        {
            get
            {
                return _note;
            }
            set
            {
                ReportPropertyChanging("note");
                // Same null rule as type: a null note is rejected, while text of any length passes
                // through unchanged.
                _note = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("note");
            }
        }
        private string _note;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string active
        {
            get
            {
                return _active;
            }
            set
            {
                ReportPropertyChanging("active");
                // This active is a non-nullable string, so null throws here, unlike the nullable
                // active on salesdetail.
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
            }
        }
        private string _active;
        #endregion
        #region IEntity Members

        /// <summary>
        /// Returns the seq_id key, so code written against IEntity&lt;int&gt; gets the value that
        /// identifies the row, and it changes whenever seq_id is reassigned.
        /// </summary>
        public int EntityId
        {
            get { return this.seq_id; }
        }

        #endregion
    }
}
