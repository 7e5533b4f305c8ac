/*
 * Maps a named integer item as an Entity Framework entity with a two-member key, itemDescription
 * and itemValue, both required. Each key setter stores and reports only when the value differs.
 * Generic code sees just itemValue as the identity through IEntity<int>.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
namespace VELNOZO.CRM.Domain
{
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="mdiVersion")]
    [DataContractAttribute(IsReference=true)]
    public partial class mdiVersion : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new mdiVersion object.
        /// </summary>
        /// <param name="itemDescription">Initial value of the itemDescription property.</param>
        /// <param name="itemValue">Initial value of the itemValue property.</param>
        public static mdiVersion CreatemdiVersion(global::System.String itemDescription, global::System.Int32 itemValue)
        {
            // A null itemDescription does not throw here. The inequality guard treats null as
            // equal to the fresh object's null field and skips SetValidValue.
            mdiVersion mdiVersion = new mdiVersion();
            mdiVersion.itemDescription = itemDescription;
            mdiVersion.itemValue = itemValue;
            return mdiVersion;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String itemDescription
        {
            get
            {
                return _itemDescription;
            }
            set
            {
                // This key member compares before storing, so same-value assignments do not reach
                // the change tracker.
                if (_itemDescription != value)
                {
                    itemDescriptionChanging(value);
                    ReportPropertyChanging("itemDescription");
                    _itemDescription = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("itemDescription");
                    itemDescriptionChanged();
                }
            }
        }
        private global::System.String _itemDescription;
        partial void itemDescriptionChanging(global::System.String value);
        partial void itemDescriptionChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 itemValue
        {
            get
            {
                return _itemValue;
            }
            set
            {
                if (_itemValue != value)
                {
                    itemValueChanging(value);
                    ReportPropertyChanging("itemValue");
                    // An int needs no null check, so SetValidValue returns the value unchanged.
                    _itemValue = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("itemValue");
                    itemValueChanged();
                }
            }
        }
        private global::System.Int32 _itemValue;
        partial void itemValueChanging(global::System.Int32 value);
        partial void itemValueChanged();

        #endregion

        public int EntityId
        {
            get
            {
                // Only itemValue is returned, although the model key also includes
                // itemDescription.
                return itemValue;
            }
        }
    }
    
    #endregion
    
}
