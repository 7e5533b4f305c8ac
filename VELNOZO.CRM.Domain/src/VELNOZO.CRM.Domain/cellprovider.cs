/*
 * Defines the cellprovider entity with key id, required providername and active strings, and an
 * optional providerstring. Each setter reports its change to Entity Framework's tracker around
 * storing the value. Createcellprovider fills the required fields, and EntityId exposes id through
 * IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="cellprovider")]
    public partial class cellprovider : EntityObject, IEntity<int>
    {
        /// <summary>
        /// providerstring is not a parameter, so it stays null on a new object until it is set.
        /// </summary>
        public static cellprovider Createcellprovider(int id, string providername, string active)
        {
            cellprovider cellprovider = new cellprovider();
            cellprovider.id = id;
            cellprovider.providername = providername;
            cellprovider.active = active;
            return cellprovider;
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
                // Only a real change of the key raises notifications; the key cannot be altered
                // once the entity is tracked, so same-value writes have to stay silent.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private string _providername;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string providername
        {
            get
            {
                return this._providername;
            }
            set
            {
                this.ReportPropertyChanging("providername");
                this._providername = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("providername");
            }
        }
        private string _providerstring;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string providerstring
        {
            get
            {
                return this._providerstring;
            }
            set
            {
                this.ReportPropertyChanging("providerstring");
                // Passing true allows null, matching IsNullable=true on the attribute, so clearing
                // the provider string is valid; for providername, false makes null throw instead.
                this._providerstring = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("providerstring");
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
                // Like the other non-key setters, this reports a change even when the new text
                // equals the old one.
                this._active = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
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
