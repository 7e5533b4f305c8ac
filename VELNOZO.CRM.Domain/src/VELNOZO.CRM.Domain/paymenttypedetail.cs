/*
 * Defines the mapped paymenttypedetail entity: an integer key, an integer column holding a payment
 * type id, required text, sort order and active columns, an optional short name, a reference to
 * its paymenttype, and a collection of salesdetail entities. Every scalar setter runs the same
 * sequence: partial Changing hook, tracker notification, SetValidValue, tracker notification,
 * partial Changed hook. The paymenttype reference is the opposite end of the association that
 * paymenttype.paymenttypedetail navigates, under the same association name, and both ends are
 * reached through the relationship manager. The key is exposed through IEntity<int>.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="paymenttypedetail")]
    public partial class paymenttypedetail : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new paymenttypedetail object.
        /// </summary>
        /// <param name="ptd_id">Initial value of the ptd_id property.</param>
        /// <param name="ptd_paymenttype_id">Initial value of the ptd_paymenttype_id property.</param>
        /// <param name="ptd_text">Initial value of the ptd_text property.</param>
        /// <param name="ptd_sortorder">Initial value of the ptd_sortorder property.</param>
        /// <param name="ptd_active">Initial value of the ptd_active property.</param>
        public static paymenttypedetail Createpaymenttypedetail(global::System.Int32 ptd_id, global::System.Int32 ptd_paymenttype_id, global::System.String ptd_text, global::System.Int32 ptd_sortorder, global::System.String ptd_active)
        {
            // Sets the five non-nullable columns in order. ptd_shortname is optional and stays
            // null. A null ptd_text or ptd_active throws inside its setter and stops construction
            // partway through.
            paymenttypedetail paymenttypedetail = new paymenttypedetail();
            paymenttypedetail.ptd_id = ptd_id;
            paymenttypedetail.ptd_paymenttype_id = ptd_paymenttype_id;
            paymenttypedetail.ptd_text = ptd_text;
            paymenttypedetail.ptd_sortorder = ptd_sortorder;
            paymenttypedetail.ptd_active = ptd_active;
            return paymenttypedetail;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// The entity key. Only this setter is guarded against unchanged values.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ptd_id
        {
            get
            {
                return _ptd_id;
            }
            set
            {
                // With the default of 0, Createpaymenttypedetail(0, …) leaves the key hooks and
                // change reports unrun.
                if (_ptd_id != value)
                {
                    OnPtd_IdChanging(value);
                    ReportPropertyChanging("ptd_id");
                    _ptd_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ptd_id");
                    OnPtd_IdChanged();
                }
            }
        }
        private global::System.Int32 _ptd_id;
        partial void OnPtd_IdChanging(global::System.Int32 value);
        partial void OnPtd_IdChanged();
    
        /// <summary>
        /// A plain required int with no guard, so reassigning the same number still reports a
        /// change. No code here keeps it in step with the paymenttype navigation property;
        /// assigning one does not update the other in this class.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ptd_paymenttype_id
        {
            get
            {
                return _ptd_paymenttype_id;
            }
            set
            {
                OnPtd_paymenttype_idChanging(value);
                ReportPropertyChanging("ptd_paymenttype_id");
                // Any int is stored, including 0, which is also the value it holds if never set.
                _ptd_paymenttype_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ptd_paymenttype_id");
                OnPtd_paymenttype_idChanged();
            }
        }
        private global::System.Int32 _ptd_paymenttype_id;
        partial void OnPtd_paymenttype_idChanging(global::System.Int32 value);
        partial void OnPtd_paymenttype_idChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ptd_text
        {
            get
            {
                return _ptd_text;
            }
            set
            {
                OnPtd_TextChanging(value);
                ReportPropertyChanging("ptd_text");
                // With isNullable false, a null value throws a ConstraintException; an empty
                // string is kept.
                _ptd_text = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ptd_text");
                OnPtd_TextChanged();
            }
        }
        private global::System.String _ptd_text;
        partial void OnPtd_TextChanging(global::System.String value);
        partial void OnPtd_TextChanged();
    
        /// <summary>
        /// Stored as given, including negatives or duplicates across rows. Nothing in this class
        /// sorts by it or checks it for uniqueness.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 ptd_sortorder
        {
            get
            {
                return _ptd_sortorder;
            }
            set
            {
                OnPtd_SortorderChanging(value);
                ReportPropertyChanging("ptd_sortorder");
                _ptd_sortorder = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ptd_sortorder");
                OnPtd_SortorderChanged();
            }
        }
        private global::System.Int32 _ptd_sortorder;
        partial void OnPtd_SortorderChanging(global::System.Int32 value);
        partial void OnPtd_SortorderChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String ptd_active
        {
            get
            {
                return _ptd_active;
            }
            set
            {
                OnPtd_ActiveChanging(value);
                ReportPropertyChanging("ptd_active");
                // Required string, so null throws here as it does for ptd_text.
                _ptd_active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("ptd_active");
                OnPtd_ActiveChanged();
            }
        }
        private global::System.String _ptd_active;
        partial void OnPtd_ActiveChanging(global::System.String value);
        partial void OnPtd_ActiveChanged();
    
        /// <summary>
        /// The only optional scalar on this entity. Passing true lets null be stored, and the
        /// factory never sets it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ptd_shortname
        {
            get
            {
                return _ptd_shortname;
            }
            set
            {
                Onptd_shortnameChanging(value);
                ReportPropertyChanging("ptd_shortname");
                // Both null and empty strings are accepted.
                _ptd_shortname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ptd_shortname");
                Onptd_shortnameChanged();
            }
        }
        private global::System.String _ptd_shortname;
        partial void Onptd_shortnameChanging(global::System.String value);
        partial void Onptd_shortnameChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// The paymenttype end of the paymenttypepaymenttypedetail association. It is excluded from
        /// XML and SOAP output but remains a data member.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "paymenttypepaymenttypedetail", "paymenttype")]
        public paymenttype paymenttype
        {
            get
            {
                // Returns the reference's Value, which is null when no paymenttype is currently
                // held.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttype>("brateviaModel.paymenttypepaymenttypedetail", "paymenttype").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttype>("brateviaModel.paymenttypepaymenttypedetail", "paymenttype").Value = value;
            }
        }
        /// <summary>
        /// Exposes the EntityReference for Load and EntityKey access, and is hidden from property
        /// grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<paymenttype> paymenttypeReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttype>("brateviaModel.paymenttypepaymenttypedetail", "paymenttype");
            }
            set
            {
                // Assigning null is ignored. A non-null reference is installed through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<paymenttype>("brateviaModel.paymenttypepaymenttypedetail", "paymenttype", value);
                }
            }
        }
        /// <summary>
        /// Despite its singular name, this is a collection over the salesdetailpaymenttypedetail
        /// association's salesdetail role.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailpaymenttypedetail", "salesdetail")]
        public EntityCollection<salesdetail> salesdetail
        {
            get
            {
                // Returns the manager's EntityCollection, and members are added or removed through
                // it.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesdetail>("brateviaModel.salesdetailpaymenttypedetail", "salesdetail");
            }
            set
            {
                // Assigning null is ignored. A non-null collection is handed to
                // InitializeRelatedCollection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesdetail>("brateviaModel.salesdetailpaymenttypedetail", "salesdetail", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns ptd_id as the IEntity&lt;int&gt; identifier.
        /// </summary>
        public int EntityId
        {
            get { return ptd_id; }
        }
    }
    
}
