/*
 * Maps a year row as an Entity Framework entity. Its key is the integer mailingYear1, and Curr is
 * an optional string. The key setter ignores same-value assignments, while the optional member
 * reports every assignment and accepts null.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="mailingyear")]
    [DataContractAttribute(IsReference=true)]
    public partial class mailingyear : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new mailingyear object.
        /// </summary>
        /// <param name="mailingYear1">Initial value of the mailingYear1 property.</param>
        public static mailingyear Createmailingyear(global::System.Int32 mailingYear1)
        {
            // Only the key is required. Curr stays null until assigned.
            mailingyear mailingyear = new mailingyear();
            mailingyear.mailingYear1 = mailingYear1;
            return mailingyear;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 mailingYear1
        {
            get
            {
                return _mailingYear1;
            }
            set
            {
                // Worked case: Createmailingyear(0) leaves the key at its default with no
                // notifications, since 0 equals the initial value.
                if (_mailingYear1 != value)
                {
                    mailingYear1Changing(value);
                    ReportPropertyChanging("mailingYear1");
                    _mailingYear1 = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("mailingYear1");
                    mailingYear1Changed();
                }
            }
        }
        private global::System.Int32 _mailingYear1;
        partial void mailingYear1Changing(global::System.Int32 value);
        partial void mailingYear1Changed();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Curr
        {
            get
            {
                return _Curr;
            }
            set
            {
                CurrChanging(value);
                ReportPropertyChanging("Curr");
                // true lets Curr be set to null without an exception.
                _Curr = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Curr");
                CurrChanged();
            }
        }
        private global::System.String _Curr;
        partial void CurrChanging(global::System.String value);
        partial void CurrChanged();

        #endregion

        public int EntityId
        {
            get
            {
                // The same integer the model marks as key is returned as the generic identity.
                return mailingYear1;
            }
        }
    }
    
    #endregion
    
}
