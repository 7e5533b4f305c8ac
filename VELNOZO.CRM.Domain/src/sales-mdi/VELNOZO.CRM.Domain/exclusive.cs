/*
 * Defines an Entity Framework entity with a string key and two required non-key columns, and
 * exposes that key through IEntity<string>. Each property setter follows one fixed sequence: its
 * partial Changing hook, ReportPropertyChanging, SetValidValue, ReportPropertyChanged, then its
 * Changed hook. That sequence keeps the context's change tracker and property-change subscribers
 * in step with the stored field. The static factory sets the three non-nullable members through
 * those same setters.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="exclusive")]
    [DataContractAttribute(IsReference=true)]
    public partial class exclusive : EntityObject, IEntity<System.String>
    {
        /// <summary>
        /// Create a new exclusive object.
        /// </summary>
        /// <param name="exclusiveValue">Initial value of the exclusiveValue property.</param>
        /// <param name="exclusiveText">Initial value of the exclusiveText property.</param>
        /// <param name="orderbyNum">Initial value of the orderbyNum property.</param>
        public static exclusive Createexclusive(global::System.String exclusiveValue, global::System.String exclusiveText, global::System.Int32 orderbyNum)
        {
            // The new object starts with null strings and a zero number, and every assignment
            // below goes through its setter. Passing null for exclusiveText makes SetValidValue
            // throw. Passing null for exclusiveValue does not throw, because the key setter's
            // inequality guard sees null equal to null and skips the store.
            exclusive exclusive = new exclusive();
            exclusive.exclusiveValue = exclusiveValue;
            exclusive.exclusiveText = exclusiveText;
            exclusive.orderbyNum = orderbyNum;
            return exclusive;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String exclusiveValue
        {
            get
            {
                return _exclusiveValue;
            }
            set
            {
                // The key setter only does work when the value differs, so assigning the same
                // value raises no change events. On an entity already tracked by a context, Entity
                // Framework will not accept an actual key change.
                if (_exclusiveValue != value)
                {
                    exclusiveValueChanging(value);
                    ReportPropertyChanging("exclusiveValue");
                    // The false argument marks the column as non-nullable, so a null value raises
                    // a constraint exception here and the field keeps its old value.
                    _exclusiveValue = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("exclusiveValue");
                    exclusiveValueChanged();
                }
            }
        }
        private global::System.String _exclusiveValue;
        partial void exclusiveValueChanging(global::System.String value);
        partial void exclusiveValueChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String exclusiveText
        {
            get
            {
                return _exclusiveText;
            }
            set
            {
                // This non-key setter has no equality guard, so re-assigning the same text still
                // reports a change and runs both partial hooks.
                exclusiveTextChanging(value);
                ReportPropertyChanging("exclusiveText");
                _exclusiveText = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("exclusiveText");
                exclusiveTextChanged();
            }
        }
        private global::System.String _exclusiveText;
        partial void exclusiveTextChanging(global::System.String value);
        partial void exclusiveTextChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 orderbyNum
        {
            get
            {
                return _orderbyNum;
            }
            set
            {
                orderbyNumChanging(value);
                ReportPropertyChanging("orderbyNum");
                // The int overload of SetValidValue passes the value through unchanged, because a
                // value type cannot be null.
                _orderbyNum = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("orderbyNum");
                orderbyNumChanged();
            }
        }
        private global::System.Int32 _orderbyNum;
        partial void orderbyNumChanging(global::System.Int32 value);
        partial void orderbyNumChanged();

        #endregion

        public string EntityId
        {
            get
            {
                // The generic repository identity is the same string the entity model marks as the
                // key.
                return exclusiveValue;
            }
        }
    }
    
    #endregion
    
}
