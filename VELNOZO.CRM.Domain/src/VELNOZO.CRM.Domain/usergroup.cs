/*
 * Defines the usergroup entity: a key, three required string columns, and an EntityId property for
 * IEntity<int>. Its properties follow the same change-notifying pattern as user. Createusergroup
 * sets all four members through the setters, so a null usergroup1, display or active throws before
 * the object is returned.
 */
using System;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    [DataContract(IsReference=true)]
    [Serializable()]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="usergroup")]
    public class usergroup : EntityObject, IEntity<int>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new usergroup object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="usergroup1">Initial value of the usergroup1 property.</param>
        /// <param name="display">Initial value of the display property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static usergroup Createusergroup(global::System.Int32 id, global::System.String usergroup1, global::System.String display, global::System.String active)
        {
            usergroup usergroup = new usergroup();
            usergroup.id = id;
            usergroup.usergroup1 = usergroup1;
            usergroup.display = display;
            usergroup.active = active;
            return usergroup;
        }

        #endregion
        #region Primitive Properties
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // As with user.id, only the key setter compares first. Reassigning the same id
                // raises no notification, while any other value is reported as a key change.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private int _id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string usergroup1
        {
            get
            {
                return _usergroup1;
            }
            set
            {
                ReportPropertyChanging("usergroup1");
                // All three string properties here are non-nullable, so each passes false to
                // SetValidValue and a null raises a ConstraintException. Assigning an unchanged
                // value still fires both notifications.
                _usergroup1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("usergroup1");
            }
        }
        private string _usergroup1;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string display
        {
            get
            {
                return _display;
            }
            set
            {
                ReportPropertyChanging("display");
                _display = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("display");
            }
        }
        private string _display;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string active
        {
            get
            {
                return _active;
            }
            set
            {
                ReportPropertyChanging("active");
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
            }
        }
        private string _active;

        #endregion

        /// <summary>
        /// Auxillary properties defined in solution
        /// </summary>
        #region ADDITIONAL Properties

        public int EntityId
        {
            // Returns the same key as id for code written against IEntity<int>. Unlike user, this
            // class does not implement ICloneable or define navigation properties.
            get { return id; }
        }
        #endregion
    }
}
