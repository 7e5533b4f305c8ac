/*
 * Holds one production row as an Entity Framework entity whose changes are tracked. A static
 * factory fills the three members that may not be null: id, salesdetail_id and active. Every
 * property setter runs the same sequence: a partial Changing hook, a change-tracker notification,
 * a store into the backing field through SetValidValue, a changed notification, and a partial
 * Changed hook. The integer id is the entity key and is also what EntityId returns through
 * IEntity<int>. salesdetail_id is a plain integer here, and no navigation property in this class
 * links it to another entity.
 */
using System;

namespace VELNOZO.CRM.Domain
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable, global::System.Runtime.Serialization.DataContractAttribute(IsReference=true), global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="production")]
    public partial class production : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new production object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="salesdetail_id">Initial value of the salesdetail_id property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static global::VELNOZO.CRM.Domain.production Createproduction(global::System.Int32 id, global::System.Int32 salesdetail_id, global::System.String active)
        {
            // The factory writes through the public setters rather than the fields, so the checks
            // that apply to any later assignment also apply here. Only the members the mapping
            // marks as not nullable are passed in. Every other column starts as null, and callers
            // fill those afterwards through the properties.
            global::VELNOZO.CRM.Domain.production production = new global::VELNOZO.CRM.Domain.production();
            // A fresh object already holds 0 in _id. For example, Createproduction(0, 5, "Y")
            // skips the whole id setter body and raises no notification for id. The assignments
            // salesdetail_id = 5 and active = "Y" still run their full hook and notification
            // sequence.
            production.id = id;
            production.salesdetail_id = salesdetail_id;
            // active is the one string this factory requires. Passing null throws a
            // ConstraintException from SetValidValue, so no object is returned.
            production.active = active;
            return production;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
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
                // Only the key setter has an equality guard, so writing the id the object already
                // has does nothing at all. A real change on an object that a context tracks in any
                // state other than Added is refused by the change tracker inside
                // ReportPropertyChanging, after OnidChanging has already run.
                if (_id != value)
                {
                    OnidChanging(value);
                    // ReportPropertyChanging has to come before the store and
                    // ReportPropertyChanged after it. The tracker takes the original value on the
                    // first call and marks the member modified on the second. Swapping or dropping
                    // either call leaves the tracker out of step with the field.
                    ReportPropertyChanging("id");
                    // For an Int32, SetValidValue returns the value as given. Only the string
                    // setters in this class can reject input.
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        /// <summary>
        /// Starts at 0 on a new object, which is why the equality guard above skips a first
        /// assignment of 0. EntityId reads this value through the id property.
        /// </summary>
        private global::System.Int32 _id;
        /// <summary>
        /// These partial methods have no body here. Another part of this partial class may
        /// implement them to check or react to a change, and OnidChanging runs while _id still
        /// holds the old value. If no part implements them, the calls in the setter are dropped.
        /// </summary>
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 salesdetail_id
        {
            get
            {
                return _salesdetail_id;
            }
            // Unlike id, this setter has no equality guard. Assigning the current value again
            // still runs both hooks and both notifications.
            set
            {
                Onsalesdetail_idChanging(value);
                ReportPropertyChanging("salesdetail_id");
                _salesdetail_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("salesdetail_id");
                Onsalesdetail_idChanged();
            }
        }
        /// <summary>
        /// A non-nullable int, so it is 0 on an object made with new until Createproduction or an
        /// explicit assignment sets it.
        /// </summary>
        private global::System.Int32 _salesdetail_id;
        partial void Onsalesdetail_idChanging(global::System.Int32 value);
        partial void Onsalesdetail_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String art_in
        {
            get
            {
                return _art_in;
            }
            set
            {
                Onart_inChanging(value);
                ReportPropertyChanging("art_in");
                // The true argument tells SetValidValue the column is nullable, so null is stored
                // as is instead of throwing. An empty string is stored unchanged as well.
                _art_in = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("art_in");
                Onart_inChanged();
            }
        }
        private global::System.String _art_in;
        partial void Onart_inChanging(global::System.String value);
        partial void Onart_inChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String art_so
        {
            get
            {
                return _art_so;
            }
            set
            {
                Onart_soChanging(value);
                ReportPropertyChanging("art_so");
                _art_so = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("art_so");
                Onart_soChanged();
            }
        }
        /// <summary>
        /// art_so and artso_method are separate strings, and nothing in this class keeps them
        /// consistent with each other.
        /// </summary>
        private global::System.String _art_so;
        partial void Onart_soChanging(global::System.String value);
        partial void Onart_soChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String approval
        {
            get
            {
                return _approval;
            }
            set
            {
                OnapprovalChanging(value);
                ReportPropertyChanging("approval");
                _approval = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("approval");
                OnapprovalChanged();
            }
        }
        /// <summary>
        /// approval and proof are independent nullable strings, and this class applies no check to
        /// their content.
        /// </summary>
        private global::System.String _approval;
        partial void OnapprovalChanging(global::System.String value);
        partial void OnapprovalChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String proof
        {
            get
            {
                return _proof;
            }
            set
            {
                OnproofChanging(value);
                ReportPropertyChanging("proof");
                _proof = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("proof");
                OnproofChanged();
            }
        }
        private global::System.String _proof;
        partial void OnproofChanging(global::System.String value);
        partial void OnproofChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String rep
        {
            get
            {
                return _rep;
            }
            set
            {
                OnrepChanging(value);
                ReportPropertyChanging("rep");
                // rep and rep_id are stored independently. Setting one leaves the other untouched,
                // so a caller who wants them to agree has to assign both.
                _rep = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("rep");
                OnrepChanged();
            }
        }
        private global::System.String _rep;
        partial void OnrepChanging(global::System.String value);
        partial void OnrepChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> rep_id
        {
            get
            {
                return _rep_id;
            }
            set
            {
                Onrep_idChanging(value);
                ReportPropertyChanging("rep_id");
                // For a nullable int, SetValidValue passes null through, so assigning null clears
                // rep_id.
                _rep_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rep_id");
                Onrep_idChanged();
            }
        }
        private Nullable<global::System.Int32> _rep_id;
        partial void Onrep_idChanging(Nullable<global::System.Int32> value);
        partial void Onrep_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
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
                OndateassignedChanging(value);
                ReportPropertyChanging("dateassigned");
                // dateassigned is a nullable DateTime while due is a string, so comparing the two
                // needs due parsed first.
                _dateassigned = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("dateassigned");
                OndateassignedChanged();
            }
        }
        private Nullable<global::System.DateTime> _dateassigned;
        partial void OndateassignedChanging(Nullable<global::System.DateTime> value);
        partial void OndateassignedChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String due
        {
            get
            {
                return _due;
            }
            set
            {
                OndueChanging(value);
                ReportPropertyChanging("due");
                // due is a nullable string, so any text or null is accepted; nothing here checks
                // that it holds a date.
                _due = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("due");
                OndueChanged();
            }
        }
        private global::System.String _due;
        partial void OndueChanging(global::System.String value);
        partial void OndueChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> status
        {
            get
            {
                return _status;
            }
            set
            {
                OnstatusChanging(value);
                ReportPropertyChanging("status");
                // status has no range check here: null, 0 or a negative number are all stored as
                // given.
                _status = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("status");
                OnstatusChanged();
            }
        }
        private Nullable<global::System.Int32> _status;
        partial void OnstatusChanging(Nullable<global::System.Int32> value);
        partial void OnstatusChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String comment
        {
            get
            {
                return _comment;
            }
            set
            {
                OncommentChanging(value);
                ReportPropertyChanging("comment");
                // comment accepts null and any length of text at this level.
                _comment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("comment");
                OncommentChanged();
            }
        }
        private global::System.String _comment;
        partial void OncommentChanging(global::System.String value);
        partial void OncommentChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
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
                OnactiveChanging(value);
                ReportPropertyChanging("active");
                // Passing false makes SetValidValue throw a ConstraintException on null, so active
                // can never be set to null, even after construction. An empty string still passes,
                // because only null is rejected.
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                OnactiveChanged();
            }
        }
        private global::System.String _active;
        partial void OnactiveChanging(global::System.String value);
        partial void OnactiveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String artso_method
        {
            get
            {
                return _artso_method;
            }
            set
            {
                Onartso_methodChanging(value);
                ReportPropertyChanging("artso_method");
                // artso_method follows the same nullable string pattern as the other optional text
                // columns.
                _artso_method = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artso_method");
                Onartso_methodChanged();
            }
        }
        private global::System.String _artso_method;
        partial void Onartso_methodChanging(global::System.String value);
        partial void Onartso_methodChanged();

        #endregion

        #region IEntity<int> Members

        public int EntityId
        {
            // Always returns the current id, so it follows any later change to the key. It has no
            // setter, so code working through IEntity<int> can read the key but not change it.
            get { return this.id; }
        }

        #endregion
    }

    #endregion

}
