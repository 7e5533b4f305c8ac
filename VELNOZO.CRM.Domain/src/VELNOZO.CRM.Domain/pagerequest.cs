/*
 * Defines the mapped pagerequest entity: an integer key, two required strings, and a collection of
 * related salesdetail entities reached through the Entity Framework relationship manager. Scalar
 * setters run the partial Changing hook, report the change, store the value through SetValidValue,
 * report completion, then run the Changed hook. The collection has no backing field, so every
 * access goes back to the relationship manager.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="pagerequest")]
    public partial class pagerequest : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new pagerequest object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="page">Initial value of the page property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static pagerequest Createpagerequest(global::System.Int32 id, global::System.String page, global::System.String active)
        {
            // Sets the key and both required strings. A null page or active throws inside the
            // matching setter.
            pagerequest pagerequest = new pagerequest();
            pagerequest.id = id;
            pagerequest.page = page;
            pagerequest.active = active;
            return pagerequest;
        }
        #endregion
        #region Primitive Properties
    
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
                // Reassigning the current key is ignored, with no hooks and no change report.
                if (_id != value)
                {
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String page
        {
            get
            {
                return _page;
            }
            set
            {
                OnpageChanging(value);
                ReportPropertyChanging("page");
                // With isNullable false, null throws a ConstraintException. Empty strings pass.
                _page = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("page");
                OnpageChanged();
            }
        }
        private global::System.String _page;
        partial void OnpageChanging(global::System.String value);
        partial void OnpageChanged();
    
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
                // Same required-string rule as page.
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                OnactiveChanged();
            }
        }
        private global::System.String _active;
        partial void OnactiveChanging(global::System.String value);
        partial void OnactiveChanged();

        #endregion

    
        #region Navigation Properties
    
        /// <summary>
        /// Excluded from XML and SOAP output but kept as a data member. The relationship and role
        /// names must match the attribute above.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "pagerequestsalesdetail", "salesdetail")]
        public EntityCollection<salesdetail> salesdetails
        {
            get
            {
                // Returns the EntityCollection held by the relationship manager. Salesdetail items
                // are added to or removed from this returned collection rather than by assigning a
                // new one.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesdetail>("brateviaModel.pagerequestsalesdetail", "salesdetail");
            }
            set
            {
                // Assigning null is ignored. A non-null collection is handed to
                // InitializeRelatedCollection for the salesdetail role.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesdetail>("brateviaModel.pagerequestsalesdetail", "salesdetail", value);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the key for IEntity&lt;int&gt; consumers.
        /// </summary>
        public int EntityId
        {
            get { return id; }
        }
    }
    
}
