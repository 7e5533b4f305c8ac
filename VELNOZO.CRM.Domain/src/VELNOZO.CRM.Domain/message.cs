/*
 * Defines the mapped message entity: an integer key, a required date and required text, with no
 * navigation properties. Each setter runs the partial Changing hook, reports the change to the
 * Entity Framework tracker, validates and stores the value, reports completion, then runs the
 * partial Changed hook. The key is also exposed through IEntity<int> as EntityId.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="message")]
    public partial class message : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new message object.
        /// </summary>
        /// <param name="messageId">Initial value of the messageId property.</param>
        /// <param name="messageDate">Initial value of the messageDate property.</param>
        /// <param name="messageText">Initial value of the messageText property.</param>
        public static message Createmessage(global::System.Int32 messageId, global::System.DateTime messageDate, global::System.String messageText)
        {
            // All three properties are required, so the factory sets every column. A null
            // messageText makes the messageText setter throw before the object is returned.
            message message = new message();
            message.messageId = messageId;
            message.messageDate = messageDate;
            message.messageText = messageText;
            return message;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 messageId
        {
            get
            {
                return _messageId;
            }
            set
            {
                // Only the key setter skips unchanged values. Createmessage(0, …) therefore
                // triggers no key notifications on a new object.
                if (_messageId != value)
                {
                    OnmessageIdChanging(value);
                    ReportPropertyChanging("messageId");
                    _messageId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("messageId");
                    OnmessageIdChanged();
                }
            }
        }
        private global::System.Int32 _messageId;
        partial void OnmessageIdChanging(global::System.Int32 value);
        partial void OnmessageIdChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime messageDate
        {
            get
            {
                return _messageDate;
            }
            set
            {
                // There is no equality guard, so assigning the same date still reports a change to
                // the tracker.
                OnmessageDateChanging(value);
                ReportPropertyChanging("messageDate");
                _messageDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("messageDate");
                OnmessageDateChanged();
            }
        }
        private global::System.DateTime _messageDate;
        partial void OnmessageDateChanging(global::System.DateTime value);
        partial void OnmessageDateChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String messageText
        {
            get
            {
                return _messageText;
            }
            set
            {
                OnmessageTextChanging(value);
                ReportPropertyChanging("messageText");
                // The false argument makes SetValidValue throw a ConstraintException on null; an
                // empty string is stored.
                _messageText = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("messageText");
                OnmessageTextChanged();
            }
        }
        private global::System.String _messageText;
        partial void OnmessageTextChanging(global::System.String value);
        partial void OnmessageTextChanged();

        #endregion

        /// <summary>
        /// Returns the key for IEntity&lt;int&gt; consumers.
        /// </summary>
        public int EntityId
        {
            get { return messageId; }
        }
    }
    
}
