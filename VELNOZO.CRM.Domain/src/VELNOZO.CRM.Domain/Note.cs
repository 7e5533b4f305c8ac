/*
 * Maps the crmCoreModel Note entity: a text, a timestamp, two double coordinates, a color string,
 * an integer angle and a related User. Each scalar setter notifies the change tracker before and
 * after it stores a value; only the Id setter skips notification when the value is unchanged. The
 * user appears twice: UserId is a non-nullable scalar column, while User and UserReference reach
 * the related entity through the NoteUser relationship in the RelationshipManager.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    /// <summary>
    /// IsReference=true makes the data contract serializer write a Note that appears twice in one
    /// graph only once.
    /// </summary>
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="crmCoreModel", Name="Note")]
    public class Note : EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new Note object.
        /// </summary>
        /// <param name="id">Initial value of the Id property.</param>
        /// <param name="userId">Initial value of the UserId property.</param>
        public static Note CreateNote(int id, int userId)
        {
            // Only the two non-nullable columns are set. For example, CreateNote(10, 3) gives Id
            // 10 and UserId 3, and leaves the text, timestamp, positions, color and angle null.
            Note note = new Note();
            note.Id = id;
            note.UserId = userId;
            return note;
        }
        #endregion
        #region Primitive Properties
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // Reassigning the current Id raises no notifications, which avoids the error the
                // context raises when the key of a tracked entity is reported as changing.
                if (_Id != value)
                {
                    ReportPropertyChanging("Id");
                    _Id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("Id");
                }
            }
        }
        private int _Id;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string NoteText
        {
            get
            {
                return _NoteText;
            }
            set
            {
                ReportPropertyChanging("NoteText");
                // Passing true lets SetValidValue accept a null text; an empty string is kept
                // distinct from null.
                _NoteText = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("NoteText");
            }
        }
        private string _NoteText;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> TimeStamp
        {
            get
            {
                return _TimeStamp;
            }
            set
            {
                ReportPropertyChanging("TimeStamp");
                // The setter stores only what callers pass; it never fills in the current time
                // itself.
                _TimeStamp = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("TimeStamp");
            }
        }
        private Nullable<global::System.DateTime> _TimeStamp;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<double> PositionX
        {
            get
            {
                return _PositionX;
            }
            set
            {
                ReportPropertyChanging("PositionX");
                // PositionX and PositionY are independent nullable doubles, so one can be null
                // while the other holds a value.
                _PositionX = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PositionX");
            }
        }
        private Nullable<double> _PositionX;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<double> PositionY
        {
            get
            {
                return _PositionY;
            }
            set
            {
                ReportPropertyChanging("PositionY");
                _PositionY = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PositionY");
            }
        }
        private Nullable<double> _PositionY;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public string Color
        {
            get
            {
                return _Color;
            }
            set
            {
                ReportPropertyChanging("Color");
                // Stored as a plain string; the setter neither parses nor validates it.
                _Color = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Color");
            }
        }
        private string _Color;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<int> Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                ReportPropertyChanging("Angle");
                // Whole numbers only; any range limit would have to be applied by callers, as the
                // setter checks none.
                _Angle = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Angle");
            }
        }
        private Nullable<int> _Angle;
    
        /// <summary>
        /// Non-nullable, so a Note created with new rather than CreateNote carries UserId 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public int UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                ReportPropertyChanging("UserId");
                _UserId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("UserId");
            }
        }
        private int _UserId;
        #endregion
        #region Navigation Properties
    
        [XmlIgnoreAttribute()]
        [SoapIgnore()]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("crmCoreModel", "NoteUser", "User")]
        public User User
        {
            get
            {
                // Value is null when no User is related or it has not been loaded; on an attached
                // entity, lazy loading may fetch it on first read.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.NoteUser", "User").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.NoteUser", "User").Value = value;
            }
        }
        /// <summary>
        /// Hidden from designers; exposes the EntityReference so callers can Load it or read its
        /// EntityKey.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<User> UserReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<User>("crmCoreModel.NoteUser", "User");
            }
            set
            {
                // A null assignment is ignored; only a non-null reference is installed through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<User>("crmCoreModel.NoteUser", "User", value);
                }
            }
        }

        #endregion
    }
}
