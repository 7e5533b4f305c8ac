/*
 * Defines the company entity keyed on companyId, with required companyName and companyActive
 * strings, optional companyShortName and type strings, and a publication navigation collection for
 * the companypublication relationship. Reads of the collection go to the relationship manager
 * supplied by EntityObject, so the related rows belong to the object context that tracks this
 * company. Each scalar setter reports the change before and after storing. Createcompany fills the
 * required values, EntityId returns companyId for IEntity<int>, and IsChecked is unmapped instance
 * state.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="company")]
    public partial class company : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Goes through the setters, so a null companyName or companyActive throws a constraint
        /// exception; the two optional strings stay null.
        /// </summary>
        public static company Createcompany(int companyId, string companyName, string companyActive)
        {
            company company = new company();
            company.companyId = companyId;
            company.companyName = companyName;
            company.companyActive = companyActive;
            return company;
        }
        private int _companyId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int companyId
        {
            get
            {
                return this._companyId;
            }
            set
            {
                // Equal values skip the notifications, so re-assigning the current key of a
                // tracked company does not raise the key-change error.
                if (this._companyId != value)
                {
                    this.ReportPropertyChanging("companyId");
                    this._companyId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("companyId");
                }
            }
        }
        private string _companyName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string companyName
        {
            get
            {
                return this._companyName;
            }
            set
            {
                this.ReportPropertyChanging("companyName");
                this._companyName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("companyName");
            }
        }
        private string _companyShortName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string companyShortName
        {
            get
            {
                return this._companyShortName;
            }
            set
            {
                this.ReportPropertyChanging("companyShortName");
                this._companyShortName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("companyShortName");
            }
        }
        private string _companyActive;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string companyActive
        {
            get
            {
                return this._companyActive;
            }
            set
            {
                this.ReportPropertyChanging("companyActive");
                // Passing false enforces the non-nullable column: null throws here, before the
                // field changes.
                this._companyActive = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("companyActive");
            }
        }
        private string _type;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string type
        {
            get
            {
                return this._type;
            }
            set
            {
                this.ReportPropertyChanging("type");
                // Passing true lets type be null, matching IsNullable=true.
                this._type = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("type");
            }
        }

        /// <summary>
        /// Excluded from XML and SOAP serialization but kept for the data contract serializer,
        /// where IsReference on the class writes shared publications once.
        /// </summary>
        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "companypublication", "publication")]
        public EntityCollection<publication> publication
        {
            get
            {
                // Returns the tracked collection at the publication end; it reflects only loaded
                // or attached rows.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<publication>("brateviaModel.companypublication", "publication");
            }
            set
            {
                // Null is ignored, so assigning null cannot clear the relationship.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<publication>("brateviaModel.companypublication", "publication", value);
                }
            }
        }

        public int EntityId 
        {
            get
            {
                return this.companyId;
            }
        }
        /// <summary>
        /// Not mapped, and not serialized by data contract; a newly created or materialized company
        /// starts with false.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
