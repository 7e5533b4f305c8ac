/*
 * Defines the categorygroup entity: id is the key, display and active are required strings, and
 * contactdetail is a navigation collection over the contactdetailcategorygroup relationship,
 * served by the entity's relationship manager. Every scalar setter notifies the change tracker
 * around the store, and EntityId mirrors id for IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="categorygroup")]
    public partial class categorygroup : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Returns a detached object; a null display or active makes the matching setter throw
        /// before the object is returned.
        /// </summary>
        public static categorygroup Createcategorygroup(int id, string display, string active)
        {
            categorygroup categorygroup = new categorygroup();
            categorygroup.id = id;
            categorygroup.display = display;
            categorygroup.active = active;
            return categorygroup;
        }
        private int _id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                // The guard skips the notifications when the key is assigned its current value,
                // which avoids the error raised for changing the key of a tracked entity.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private string _display;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string display
        {
            get
            {
                return this._display;
            }
            set
            {
                this.ReportPropertyChanging("display");
                // Passing false means a null display throws instead of being stored.
                this._display = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("display");
            }
        }
        private string _active;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string active
        {
            get
            {
                return this._active;
            }
            set
            {
                this.ReportPropertyChanging("active");
                this._active = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
            }
        }

        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "contactdetailcategorygroup", "contactdetail")]
        public EntityCollection<contactdetail> contactdetail
        {
            get
            {
                // Reads the collection from the contactdetail end of contactdetailcategorygroup on
                // every access rather than caching it in a field.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<contactdetail>("brateviaModel.contactdetailcategorygroup", "contactdetail");
            }
            set
            {
                // Null leaves the existing collection untouched; only a non-null collection
                // reaches the relationship manager.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<contactdetail>("brateviaModel.contactdetailcategorygroup", "contactdetail", value);
                }
            }
        }

        public int EntityId 
        {
            get
            {
                return this.id;
            }
        }
    }
}
