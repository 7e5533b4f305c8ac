/*
 * Defines the category entity: id is the key, category1 and active are required strings, and
 * categorygroup is an optional number. It also carries a navigation collection of the salesheader
 * entities joined to it through the categorysalesheader relationship. That collection is not
 * stored on the object; each read asks the relationship manager that EntityObject supplies, so
 * loading and tracking stay with the object context. EntityId hands id to code that works through
 * IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="category")]
    public partial class category : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Sets the required key and strings; categorygroup stays null, and the salesheaders
        /// collection is empty until rows are loaded or added.
        /// </summary>
        public static category Createcategory(int id, string category1, string active)
        {
            category category = new category();
            category.id = id;
            category.category1 = category1;
            category.active = active;
            return category;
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
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private string _category1;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string category1
        {
            get
            {
                return this._category1;
            }
            set
            {
                this.ReportPropertyChanging("category1");
                this._category1 = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("category1");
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
        /// <summary>
        /// A plain nullable integer column rather than a navigation property; null is allowed and
        /// stored as it is.
        /// </summary>
        private Nullable<int> _categorygroup;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> categorygroup
        {
            get
            {
                return this._categorygroup;
            }
            set
            {
                this.ReportPropertyChanging("categorygroup");
                this._categorygroup = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("categorygroup");
            }
        }

        /// <summary>
        /// XmlIgnore and SoapIgnore stop the XML and SOAP serializers from walking into the related
        /// rows, while DataMember lets the data contract serializer include them; IsReference on
        /// the class writes shared or cyclic references once.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "categorysalesheader", "salesheader")]
        public EntityCollection<salesheader> salesheaders
        {
            get
            {
                // Each read fetches the collection for the categorysalesheader relationship at the
                // salesheader end; it holds whatever is loaded or attached, which need not be
                // every matching row in the database.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<salesheader>("brateviaModel.categorysalesheader", "salesheader");
            }
            set
            {
                // A null assignment is ignored and the current collection stays in place; a
                // non-null collection is handed to the relationship manager to initialize the
                // relationship from.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<salesheader>("brateviaModel.categorysalesheader", "salesheader", value);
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
