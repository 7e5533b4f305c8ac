/*
 * Defines the clientstatus entity keyed on statusId, with a required statusName, an optional
 * statusShortName, and a contactdetail navigation collection over the contactdetailclientstatus
 * relationship. The collection comes from the entity's relationship manager on each read, and the
 * scalar setters notify the tracker around each store. EntityId mirrors statusId for IEntity<int>,
 * and IsChecked holds unmapped state on the instance.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="clientstatus")]
    public partial class clientstatus : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Only the key and the required name are set; statusShortName stays null and the
        /// collection starts empty.
        /// </summary>
        public static clientstatus Createclientstatus(int statusId, string statusName)
        {
            clientstatus clientstatus = new clientstatus();
            clientstatus.statusId = statusId;
            clientstatus.statusName = statusName;
            return clientstatus;
        }
        private int _statusId;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int statusId
        {
            get
            {
                return this._statusId;
            }
            set
            {
                // Skips the notifications on an unchanged key, because the framework rejects a
                // change to a tracked entity's key.
                if (this._statusId != value)
                {
                    this.ReportPropertyChanging("statusId");
                    this._statusId = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("statusId");
                }
            }
        }
        private string _statusName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string statusName
        {
            get
            {
                return this._statusName;
            }
            set
            {
                this.ReportPropertyChanging("statusName");
                this._statusName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("statusName");
            }
        }
        private string _statusShortName;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string statusShortName
        {
            get
            {
                return this._statusShortName;
            }
            set
            {
                this.ReportPropertyChanging("statusShortName");
                // Passing true permits null for the short name, as the column is declared
                // nullable.
                this._statusShortName = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("statusShortName");
            }
        }

        [XmlIgnore()]
        [SoapIgnore()]
        [DataMember()]
        [EdmRelationshipNavigationPropertyAttribute("brateviaModel", "contactdetailclientstatus", "contactdetail")]
        public EntityCollection<contactdetail> contactdetail
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<contactdetail>("brateviaModel.contactdetailclientstatus", "contactdetail");
            }
            set
            {
                // Assigning null does nothing, and the getter keeps returning the relationship
                // manager's collection.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<contactdetail>("brateviaModel.contactdetailclientstatus", "contactdetail", value);
                }
            }
        }

        public int EntityId 
        {
            get
            {
                return this.statusId;
            }
        }
        /// <summary>
        /// This lacks both EdmScalarProperty and DataMember, so it is not persisted and the data
        /// contract serializer leaves it out; a freshly materialized instance starts with false.
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
