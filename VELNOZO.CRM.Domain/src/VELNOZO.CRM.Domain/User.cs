/*
 * Represents one row of the crmCoreModel User type as an Entity Framework EntityObject. Each
 * scalar property pairs a private field with a setter that reports the change before and after
 * storing it, which lets the owning context record the property as modified. Required strings go
 * through SetValidValue with false, so they reject null, while the optional strings and the
 * nullable supervisor ids accept it. Userid is the entity key. Notes and contactdetails are not
 * stored in fields: they are read from the relationship manager, so they fill in as related rows
 * are loaded or attached.
 */
using System;

namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// The EDM attribute ties the class to the model's User type, and IsReference on the data
    /// contract keeps shared or cyclic references (for example between a user and its notes) as
    /// references instead of duplicating them.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="crmCoreModel", Name="User")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public class User : EntityObject
    {
        /// <summary>
        /// Sets only the non-nullable members; MName, the supervisor ids, phones, ShortName,
        /// Provider and Active stay null, so a user built here is valid for insert without them.
        /// </summary>
        public static User CreateUser(global::System.Int32 userid, global::System.String userName, global::System.String password, global::System.String fName, global::System.String lName, global::System.Int32 groupId)
        {
            User user = new User();
            user.Userid = userid;
            user.UserName = userName;
            user.password = password;
            user.FName = fName;
            user.LName = lName;
            user.GroupId = groupId;
            return user;
        }

        /// <summary>
        /// Backing field for the key; GetEntityById and AddEntity find this member through the
        /// set's key metadata, not by its name.
        /// </summary>
        private global::System.Int32 _Userid;
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Userid
        {
            get
            {
                return _Userid;
            }
            set
            {
                // Only this setter skips assigning an equal value, so writing back the same id
                // raises no change notifications and the entity stays unmodified.
                if (_Userid != value)
                {
                    ReportPropertyChanging("Userid");
                    _Userid = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Userid");
                }
            }
        }

        private global::System.String _UserName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String UserName
        {
            get
            {
                return _UserName;
            }
            // Change notifications are raised even when the value is unchanged, so any assignment
            // marks the property modified in a tracked entity.
            set
            {
                ReportPropertyChanging("UserName");
                // With false, SetValidValue throws instead of storing null, matching the
                // non-nullable column.
                _UserName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("UserName");
            }
        }

        private global::System.String _password;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String password
        {
            get
            {
                return _password;
            }
            // Stored as given; this setter does no transformation of the value, only the non-null
            // check below.
            set
            {
                ReportPropertyChanging("password");
                // A null password is rejected in the same way as the other required strings.
                _password = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("password");
            }
        }

        private global::System.String _FName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String FName
        {
            get
            {
                return _FName;
            }
            set
            {
                ReportPropertyChanging("FName");
                // Required like UserName, so a null first name throws when assigned.
                _FName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("FName");
            }
        }

        private global::System.String _MName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MName
        {
            get
            {
                return _MName;
            }
            // Optional middle name; passing true lets null through as an empty column value.
            set
            {
                ReportPropertyChanging("MName");
                _MName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MName");
            }
        }

        private global::System.String _LName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String LName
        {
            get
            {
                return _LName;
            }
            set
            {
                ReportPropertyChanging("LName");
                // Required last name; null throws here just as for FName.
                _LName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("LName");
            }
        }

        private global::System.Int32 _GroupId;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 GroupId
        {
            get
            {
                return _GroupId;
            }
            // Plain non-nullable integer; the setter always reports a change, even for the same
            // value.
            set
            {
                ReportPropertyChanging("GroupId");
                _GroupId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("GroupId");
            }
        }

        private Nullable<global::System.Int32> _Supervisor1Id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Supervisor1Id
        {
            get
            {
                return _Supervisor1Id;
            }
            // Nullable id, so null is stored as is and means no value in the column.
            set
            {
                ReportPropertyChanging("Supervisor1Id");
                _Supervisor1Id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Supervisor1Id");
            }
        }

        private Nullable<global::System.Int32> _Supervisor2Id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> Supervisor2Id
        {
            get
            {
                return _Supervisor2Id;
            }
            // Same handling as Supervisor1Id, independent of it: either may be null while the
            // other is set.
            set
            {
                ReportPropertyChanging("Supervisor2Id");
                _Supervisor2Id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Supervisor2Id");
            }
        }

        private global::System.String _ShortName;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ShortName
        {
            get
            {
                return _ShortName;
            }
            // Optional string; null is accepted because SetValidValue is called with true.
            set
            {
                ReportPropertyChanging("ShortName");
                _ShortName = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ShortName");
            }
        }

        private global::System.String _Phone1;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Phone1
        {
            get
            {
                return _Phone1;
            }
            // Phone1, Phone2 and CellPhone are each optional and accept null independently.
            set
            {
                ReportPropertyChanging("Phone1");
                _Phone1 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Phone1");
            }
        }

        private global::System.String _Phone2;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Phone2
        {
            get
            {
                return _Phone2;
            }
            set
            {
                ReportPropertyChanging("Phone2");
                _Phone2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Phone2");
            }
        }

        private global::System.String _CellPhone;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String CellPhone
        {
            get
            {
                return _CellPhone;
            }
            set
            {
                ReportPropertyChanging("CellPhone");
                _CellPhone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CellPhone");
            }
        }

        private global::System.String _Provider;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Provider
        {
            get
            {
                return _Provider;
            }
            // Optional string with the same null handling as the phone fields.
            set
            {
                ReportPropertyChanging("Provider");
                _Provider = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Provider");
            }
        }

        private global::System.String _Active;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Active
        {
            get
            {
                return _Active;
            }
            // Held as a nullable string rather than a bool, so any text or null can be stored
            // here.
            set
            {
                ReportPropertyChanging("Active");
                _Active = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Active");
            }
        }
    
        /// <summary>
        /// Ignored by XML and SOAP serialization but kept by the data contract serializer, which
        /// with IsReference can carry the user-to-note cycle.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("crmCoreModel", "NoteUser", "Note")]
        public EntityCollection<Note> Notes
        {
            // Returns the live collection the relationship manager keeps for the NoteUser
            // association; a detached user still gets a collection, but nothing loads into it
            // until related notes are added or the user is attached.
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Note>("crmCoreModel.NoteUser", "Note");
            }
            // A null assignment is ignored, so the existing collection is never cleared this way;
            // a non-null one becomes the related collection for the association.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Note>("crmCoreModel.NoteUser", "Note", value);
                }
            }
        }
        /// <summary>
        /// Same serialization rules as Notes, applied to the Usercontactdetail association.
        /// </summary>
        [XmlIgnoreAttribute()]
        [SoapIgnoreAttribute()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("crmCoreModel", "Usercontactdetail", "contactdetail")]
        public EntityCollection<Contactdetail> contactdetails
        {
            get
            {
                // Read from the relationship manager on each access, so it reflects whatever
                // contact details the context has attached to this user.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Contactdetail>("crmCoreModel.Usercontactdetail", "contactdetail");
            }
            // As with Notes, null is ignored and any other value initializes the related
            // collection.
            set
            {
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Contactdetail>("crmCoreModel.Usercontactdetail", "contactdetail", value);
                }
            }
        }
    }
}
