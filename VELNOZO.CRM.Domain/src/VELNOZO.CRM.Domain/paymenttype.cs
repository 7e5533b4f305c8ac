/*
 * Defines the mapped paymenttype entity: an integer key, required text and active flag columns,
 * and a single-valued link to a paymenttypedetail. Scalar setters run the partial Changing hook,
 * report the change to the Entity Framework tracker, store the value through SetValidValue, report
 * completion, then run the Changed hook. The link is read and written through the relationship
 * manager. The class also carries an unmapped IsChecked flag alongside the mapped data.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="paymenttype")]
    public partial class paymenttype : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new paymenttype object.
        /// </summary>
        /// <param name="pt_id">Initial value of the pt_id property.</param>
        /// <param name="pt_text">Initial value of the pt_text property.</param>
        /// <param name="pt_active">Initial value of the pt_active property.</param>
        public static paymenttype Createpaymenttype(global::System.Int32 pt_id, global::System.String pt_text, global::System.String pt_active)
        {
            // Sets the key and both required strings. A null pt_text or pt_active throws inside
            // the matching setter.
            paymenttype paymenttype = new paymenttype();
            paymenttype.pt_id = pt_id;
            paymenttype.pt_text = pt_text;
            paymenttype.pt_active = pt_active;
            return paymenttype;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 pt_id
        {
            get
            {
                return _pt_id;
            }
            set
            {
                // Only the key setter compares first. Setting the same pt_id again raises no hooks
                // and reports nothing.
                if (_pt_id != value)
                {
                    // The hook names use a different casing from the property name, so partial
                    // implementations must match these exact names.
                    OnPtIdChanging(value);
                    ReportPropertyChanging("pt_id");
                    _pt_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("pt_id");
                    OnPtIdChanged();
                }
            }
        }
        private global::System.Int32 _pt_id;
        partial void OnPtIdChanging(global::System.Int32 value);
        partial void OnPtIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String pt_text
        {
            get
            {
                return _pt_text;
            }
            set
            {
                OnPtTextChanging(value);
                ReportPropertyChanging("pt_text");
                // Null throws a ConstraintException, while an empty string is stored.
                _pt_text = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("pt_text");
                OnPtTextChanged();
            }
        }
        private global::System.String _pt_text;
        partial void OnPtTextChanging(global::System.String value);
        partial void OnPtTextChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String pt_active
        {
            get
            {
                return _pt_active;
            }
            set
            {
                // These hooks are named after the type rather than the pt_ prefix; implementations
                // must use OnpaymenttypeActiveChanging and OnpaymenttypeActiveChanged.
                OnpaymenttypeActiveChanging(value);
                ReportPropertyChanging("pt_active");
                _pt_active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("pt_active");
                OnpaymenttypeActiveChanged();
            }
        }
        private global::System.String _pt_active;
        partial void OnpaymenttypeActiveChanging(global::System.String value);
        partial void OnpaymenttypeActiveChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// One end of the paymenttypepaymenttypedetail association. The other end is
        /// paymenttypedetail.paymenttype, under the same association name.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "paymenttypepaymenttypedetail", "paymenttypedetail")]
        public paymenttypedetail paymenttypedetail
        {
            get
            {
                // Returns null when the reference currently holds no paymenttypedetail.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.paymenttypepaymenttypedetail", "paymenttypedetail").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.paymenttypepaymenttypedetail", "paymenttypedetail").Value = value;
            }
        }
        /// <summary>
        /// Exposes the EntityReference itself for Load and EntityKey access, and is hidden from
        /// property grids.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<paymenttypedetail> paymenttypedetailReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.paymenttypepaymenttypedetail", "paymenttypedetail");
            }
            set
            {
                // Assigning null is ignored and leaves the current reference untouched.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<paymenttypedetail>("brateviaModel.paymenttypepaymenttypedetail", "paymenttypedetail", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads the backing field directly, which yields the same value as the pt_id getter.
        /// </summary>
        public int EntityId
        {
            get { return _pt_id; }
        }
        /// <summary>
        /// Has no EdmScalarProperty or DataMember attribute, so it is not a mapped column, is not
        /// part of the data contract, and raises no change notifications. It lives only on the
        /// in-memory instance.
        /// </summary>
        public bool IsChecked { get; set; }
    }
    
}
