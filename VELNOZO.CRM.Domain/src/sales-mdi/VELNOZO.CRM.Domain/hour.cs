/*
 * Maps a recorded-hours row as an Entity Framework entity. The model marks all six scalar members
 * as key properties and non-nullable, so every setter has an inequality guard. Each setter wraps
 * the store in partial hooks and change-tracker notifications in a fixed order. The factory fills
 * all six members, and EntityId exposes only id to generic code.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="hour")]
    [DataContractAttribute(IsReference=true)]
    public partial class hour : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new hour object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="userid">Initial value of the userid property.</param>
        /// <param name="ddate">Initial value of the ddate property.</param>
        /// <param name="hours">Initial value of the hours property.</param>
        /// <param name="locked">Initial value of the locked property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static hour Createhour(global::System.Int32 id, global::System.Int32 userid, global::System.DateTime ddate, global::System.Decimal hours, global::System.String locked, global::System.String active)
        {
            // Every member is assigned here, so after this call none of the fields is still at its
            // default unless the caller passed the default. Null locked or active values throw
            // through SetValidValue.
            hour hour = new hour();
            hour.id = id;
            hour.userid = userid;
            hour.ddate = ddate;
            hour.hours = hours;
            hour.locked = locked;
            hour.active = active;
            return hour;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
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
                // The Changing hook and ReportPropertyChanging run before the field is written.
                // That lets the state manager record the original value before it is overwritten.
                if (_id != value)
                {
                    idChanging(value);
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    idChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void idChanging(global::System.Int32 value);
        partial void idChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 userid
        {
            get
            {
                return _userid;
            }
            set
            {
                if (_userid != value)
                {
                    useridChanging(value);
                    ReportPropertyChanging("userid");
                    _userid = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("userid");
                    useridChanged();
                }
            }
        }
        private global::System.Int32 _userid;
        partial void useridChanging(global::System.Int32 value);
        partial void useridChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime ddate
        {
            get
            {
                return _ddate;
            }
            set
            {
                if (_ddate != value)
                {
                    ddateChanging(value);
                    ReportPropertyChanging("ddate");
                    _ddate = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ddate");
                    ddateChanged();
                }
            }
        }
        private global::System.DateTime _ddate;
        partial void ddateChanging(global::System.DateTime value);
        partial void ddateChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Decimal hours
        {
            get
            {
                return _hours;
            }
            set
            {
                // Decimal inequality ignores scale. With 8.0m stored, assigning 8.00m compares
                // equal, so nothing is reported and 8.0m, with its one decimal place, is kept.
                if (_hours != value)
                {
                    hoursChanging(value);
                    ReportPropertyChanging("hours");
                    _hours = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("hours");
                    hoursChanged();
                }
            }
        }
        private global::System.Decimal _hours;
        partial void hoursChanging(global::System.Decimal value);
        partial void hoursChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String locked
        {
            get
            {
                return _locked;
            }
            set
            {
                if (_locked != value)
                {
                    lockedChanging(value);
                    ReportPropertyChanging("locked");
                    // Non-nullable string key member: a null assignment throws a constraint
                    // exception and leaves the field as it was.
                    _locked = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("locked");
                    lockedChanged();
                }
            }
        }
        private global::System.String _locked;
        partial void lockedChanging(global::System.String value);
        partial void lockedChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    activeChanging(value);
                    ReportPropertyChanging("active");
                    _active = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("active");
                    activeChanged();
                }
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
                // Returns only id, although the model key also covers userid, ddate, hours, locked
                // and active.
                return id;
            }
        }
    }
    
    #endregion
    
}
