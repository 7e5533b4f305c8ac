/*
 * Maps a mailing group as an Entity Framework entity, with an integer key, a name, an active flag
 * and a year, plus a one-to-many link to releaseschedule entities. Scalar setters notify the
 * change tracker between partial hooks. The navigation property gets its collection from the
 * relationship manager by relationship and role name, not from a field. Only the key setter
 * compares values before storing.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace VELNOZO.CRM.Domain
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="mailinggroup")]
    [DataContractAttribute(IsReference=true)]
    public partial class mailinggroup : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new mailinggroup object.
        /// </summary>
        /// <param name="mailingGroupId">Initial value of the mailingGroupId property.</param>
        /// <param name="mailingName">Initial value of the mailingName property.</param>
        /// <param name="mailingActive">Initial value of the mailingActive property.</param>
        /// <param name="mailingYear">Initial value of the mailingYear property.</param>
        public static mailinggroup Createmailinggroup(global::System.Int32 mailingGroupId, global::System.String mailingName, global::System.String mailingActive, global::System.Int32 mailingYear)
        {
            // Only the four scalar members are set. The releaseschedules collection is not touched
            // and comes from the relationship manager when first read.
            mailinggroup mailinggroup = new mailinggroup();
            mailinggroup.mailingGroupId = mailingGroupId;
            mailinggroup.mailingName = mailingName;
            mailinggroup.mailingActive = mailingActive;
            mailinggroup.mailingYear = mailingYear;
            return mailinggroup;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 mailingGroupId
        {
            get
            {
                return _mailingGroupId;
            }
            set
            {
                // Worked case: with 0 stored, assigning 0 is skipped entirely, while assigning 12
                // runs the hooks and both reports once.
                if (_mailingGroupId != value)
                {
                    mailingGroupIdChanging(value);
                    ReportPropertyChanging("mailingGroupId");
                    _mailingGroupId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("mailingGroupId");
                    mailingGroupIdChanged();
                }
            }
        }
        private global::System.Int32 _mailingGroupId;
        partial void mailingGroupIdChanging(global::System.Int32 value);
        partial void mailingGroupIdChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String mailingName
        {
            get
            {
                return _mailingName;
            }
            set
            {
                mailingNameChanging(value);
                ReportPropertyChanging("mailingName");
                // A null name or active flag fails the non-nullable check and throws. The old
                // value is kept because the field is written only after the check.
                _mailingName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingName");
                mailingNameChanged();
            }
        }
        private global::System.String _mailingName;
        partial void mailingNameChanging(global::System.String value);
        partial void mailingNameChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String mailingActive
        {
            get
            {
                return _mailingActive;
            }
            set
            {
                mailingActiveChanging(value);
                ReportPropertyChanging("mailingActive");
                _mailingActive = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingActive");
                mailingActiveChanged();
            }
        }
        private global::System.String _mailingActive;
        partial void mailingActiveChanging(global::System.String value);
        partial void mailingActiveChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 mailingYear
        {
            get
            {
                return _mailingYear;
            }
            set
            {
                mailingYearChanging(value);
                ReportPropertyChanging("mailingYear");
                // mailingYear is an int column here. The shown code ties it to no mailingyear
                // entity through a navigation property.
                _mailingYear = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingYear");
                mailingYearChanged();
            }
        }
        private global::System.Int32 _mailingYear;
        partial void mailingYearChanging(global::System.Int32 value);
        partial void mailingYearChanged();

        #endregion

        #region Navigation Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "mailinggroupreleaseschedule", "releaseschedule")]
        public EntityCollection<releaseschedule> releaseschedules
        {
            get
            {
                // The collection is looked up by the qualified relationship name and the target
                // role. Both strings must match the model's association exactly, or the lookup
                // fails.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<releaseschedule>("brateviaModel.mailinggroupreleaseschedule", "releaseschedule");
            }
            set
            {
                // A null assignment is ignored and the current collection stays. A non-null
                // collection is attached through InitializeRelatedCollection instead of being
                // stored in a field.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<releaseschedule>("brateviaModel.mailinggroupreleaseschedule", "releaseschedule", value);
                }
            }
        }

        #endregion

        public int EntityId
        {
            get
            {
                // The generic identity is the integer key.
                return mailingGroupId;
            }
        }
    }
    
    #endregion
    
}
