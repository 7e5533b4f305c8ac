/*
 * Represents one row of the googleusers entity set: an int key, a required username and password,
 * and an optional crmuserid. Instances are queried and added through the googleusers set and
 * AddTogoogleusers on the brateviaV2 context. Setters report every change to the EntityObject
 * base, and the two string setters reject null because both columns are declared non-nullable.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [EdmEntityTypeAttribute(NamespaceName="CrmV2Model", Name="googleuser")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class googleuser : EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new googleuser object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="username">Initial value of the username property.</param>
        /// <param name="password">Initial value of the password property.</param>
        public static googleuser Creategoogleuser(global::System.Int32 id, global::System.String username, global::System.String password)
        {
            googleuser googleuser = new googleuser();
            googleuser.id = id;
            googleuser.username = username;
            googleuser.password = password;
            return googleuser;
        }

        #endregion
        #region Primitive Properties
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // This is the same key guard as on V2contactdetail: reassigning the current id
                // raises no notification.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
            }
        }
        private global::System.Int32 _id;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String username
        {
            get
            {
                return _username;
            }
            set
            {
                ReportPropertyChanging("username");
                // false makes SetValidValue throw a ConstraintException when value is null, so
                // null never reaches _username, while the empty string is accepted.
                _username = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("username");
            }
        }
        private global::System.String _username;
        
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String password
        {
            get
            {
                return _password;
            }
            set
            {
                ReportPropertyChanging("password");
                // The password is stored exactly as given, with the same null rejection as
                // username.
                _password = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("password");
            }
        }
        private global::System.String _password;
        
        /// <summary>
        /// crmuserid is a plain nullable int, and no navigation property links it to another entity
        /// here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> crmuserid
        {
            get
            {
                return _crmuserid;
            }
            set
            {
                ReportPropertyChanging("crmuserid");
                _crmuserid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("crmuserid");
            }
        }
        private Nullable<global::System.Int32> _crmuserid;

        #endregion
    }
}
