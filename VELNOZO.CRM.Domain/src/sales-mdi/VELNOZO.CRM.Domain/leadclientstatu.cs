/*
 * Maps a lookup row that pairs an integer status key with a required description as an Entity
 * Framework entity. Both setters report to the change tracker between their partial hooks. Only
 * the key setter skips assignments that do not change the value.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="leadclientstatu")]
    [DataContractAttribute(IsReference=true)]
    public partial class leadclientstatu : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new leadclientstatu object.
        /// </summary>
        /// <param name="statusID">Initial value of the statusID property.</param>
        /// <param name="statusDesc">Initial value of the statusDesc property.</param>
        public static leadclientstatu Createleadclientstatu(global::System.Int32 statusID, global::System.String statusDesc)
        {
            // Both members are required, so a null statusDesc makes the assignment below throw
            // during construction.
            leadclientstatu leadclientstatu = new leadclientstatu();
            leadclientstatu.statusID = statusID;
            leadclientstatu.statusDesc = statusDesc;
            return leadclientstatu;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 statusID
        {
            get
            {
                return _statusID;
            }
            set
            {
                // Worked case: a new object holds statusID 0, so Createleadclientstatu(0, …)
                // changes nothing and reports nothing for the key.
                if (_statusID != value)
                {
                    statusIDChanging(value);
                    ReportPropertyChanging("statusID");
                    _statusID = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("statusID");
                    statusIDChanged();
                }
            }
        }
        private global::System.Int32 _statusID;
        partial void statusIDChanging(global::System.Int32 value);
        partial void statusIDChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String statusDesc
        {
            get
            {
                return _statusDesc;
            }
            set
            {
                // There is no guard on the description, so every assignment raises both change
                // notifications even for an identical string.
                statusDescChanging(value);
                ReportPropertyChanging("statusDesc");
                _statusDesc = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("statusDesc");
                statusDescChanged();
            }
        }
        private global::System.String _statusDesc;
        partial void statusDescChanging(global::System.String value);
        partial void statusDescChanged();

        #endregion

        public int EntityId
        {
            get
            {
                // The generic identity is the model key itself.
                return statusID;
            }
        }
    }
    
    #endregion
    
}
