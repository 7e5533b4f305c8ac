/*
 * Holds one audit row carrying a prodid as an Entity Framework entity whose key is made of three
 * members together: id, prodid and active. Each of those three key setters acts only when the
 * value really changes, while the optional string columns always report an assignment. The factory
 * fills exactly the three key members. EntityId returns only the id part of the composite key, so
 * rows that differ only in prodid or active share an EntityId.
 */
namespace VELNOZO.CRM.Domain
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable, global::System.Runtime.Serialization.DataContractAttribute(IsReference=true), global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="productionaudit")]
    public partial class productionaudit : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new productionaudit object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="prodid">Initial value of the prodid property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static global::VELNOZO.CRM.Domain.productionaudit Createproductionaudit(global::System.Int32 id, global::System.Int32 prodid, global::System.String active)
        {
            // The factory sets the three key members and nothing else, so artin, artso, proof and
            // approval start as null. A new object already has id 0 and prodid 0, so passing 0 for
            // either skips that setter entirely, while a null active throws a ConstraintException.
            global::VELNOZO.CRM.Domain.productionaudit productionaudit = new global::VELNOZO.CRM.Domain.productionaudit();
            productionaudit.id = id;
            productionaudit.prodid = prodid;
            productionaudit.active = active;
            return productionaudit;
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
                // Every key member of this entity has the same guard. An equal value returns at
                // once. A real change on an attached object in any state other than Added is
                // refused by the change tracker inside ReportPropertyChanging.
                if (_id != value)
                {
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 prodid
        {
            get
            {
                return _prodid;
            }
            set
            {
                // prodid is part of the key and not just a stored reference. Once the row is
                // tracked in a state other than Added, this setter cannot move it to another
                // prodid without the tracker refusing the change.
                if (_prodid != value)
                {
                    OnprodidChanging(value);
                    ReportPropertyChanging("prodid");
                    _prodid = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("prodid");
                    OnprodidChanged();
                }
            }
        }
        private global::System.Int32 _prodid;
        partial void OnprodidChanging(global::System.Int32 value);
        partial void OnprodidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String artin
        {
            get
            {
                return _artin;
            }
            set
            {
                // Nothing in this class copies values from production's art_in or art_so. artin
                // and artso hold only what is assigned to them directly.
                OnartinChanging(value);
                ReportPropertyChanging("artin");
                _artin = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artin");
                OnartinChanged();
            }
        }
        private global::System.String _artin;
        partial void OnartinChanging(global::System.String value);
        partial void OnartinChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String artso
        {
            get
            {
                return _artso;
            }
            set
            {
                // Like the other optional columns here, there is no equality guard: assigning the
                // same text again still raises both notifications.
                OnartsoChanging(value);
                ReportPropertyChanging("artso");
                _artso = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artso");
                OnartsoChanged();
            }
        }
        private global::System.String _artso;
        partial void OnartsoChanging(global::System.String value);
        partial void OnartsoChanged();
    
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
                // approval and proof are optional free-text columns with no content check.
                _approval = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("approval");
                OnapprovalChanged();
            }
        }
        private global::System.String _approval;
        partial void OnapprovalChanging(global::System.String value);
        partial void OnapprovalChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                // active is a string key compared with !=, which for strings compares values
                // ordinally. For example, "Y" to "Y" is skipped, but "Y" to "y" counts as a change
                // and runs the full sequence.
                if (_active != value)
                {
                    OnactiveChanging(value);
                    ReportPropertyChanging("active");
                    // Because active is a key, null is rejected: SetValidValue with false throws a
                    // ConstraintException before the field changes, and the mapping also marks the
                    // member as not nullable.
                    _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("active");
                    OnactiveChanged();
                }
            }
        }
        private global::System.String _active;
        partial void OnactiveChanging(global::System.String value);
        partial void OnactiveChanged();

        #endregion

        #region IEntity<int> Members

        public int EntityId
        {
            // Returns only id. The key allows the same id under different prodid or active values,
            // and EntityId cannot tell such rows apart.
            get { return this.id; }
        }

        #endregion
    }

    #endregion

}
