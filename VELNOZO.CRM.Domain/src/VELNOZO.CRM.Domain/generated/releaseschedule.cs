/*
 * Holds one release schedule entry as an Entity Framework entity whose changes are tracked: its
 * publication and area ids, release month and day, mailing values, circulation and flags. Ten
 * members are required, and they are exactly the ones Createreleaseschedule takes; the other five
 * start as null. Three navigation properties link it to a publication, a mailinggroup and a
 * collection of salesdetail rows. The publication link is the other end of the association that
 * publication.releaseschedules uses. Each scalar setter runs the same hook, notify, validate,
 * store, notify, hook sequence, with an equality guard only on the id key.
 */
using System;

namespace VELNOZO.CRM.Domain
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable, global::System.Runtime.Serialization.DataContractAttribute(IsReference=true), global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="releaseschedule")]
    public partial class releaseschedule : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new releaseschedule object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="release_month">Initial value of the release_month property.</param>
        /// <param name="publication_id">Initial value of the publication_id property.</param>
        /// <param name="area_id">Initial value of the area_id property.</param>
        /// <param name="mailingnum">Initial value of the mailingnum property.</param>
        /// <param name="displaycode">Initial value of the displaycode property.</param>
        /// <param name="circulation">Initial value of the circulation property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="archive">Initial value of the archive property.</param>
        /// <param name="mailingGroup">Initial value of the mailingGroup property.</param>
        public static global::VELNOZO.CRM.Domain.releaseschedule Createreleaseschedule(global::System.Int32 id, global::System.String release_month, global::System.Int32 publication_id, global::System.Int32 area_id, global::System.String mailingnum, global::System.String displaycode, global::System.Int32 circulation, global::System.String active, global::System.Int32 archive, global::System.Int32 mailingGroup)
        {
            // The factory assigns the ten non-nullable members through their setters, in parameter
            // order. release_month, mailingnum, displaycode and active each throw a
            // ConstraintException on null. Because of the order, a null mailingnum fails before
            // displaycode is checked, and the half-built object is never returned. due_date,
            // release_month_num, MailingTagID, release_day and mailingYear stay null.
            global::VELNOZO.CRM.Domain.releaseschedule releaseschedule = new global::VELNOZO.CRM.Domain.releaseschedule();
            releaseschedule.id = id;
            releaseschedule.release_month = release_month;
            // publication_id is only stored as a number. The factory does not set the publication
            // navigation property, and nothing in this class keeps the two in step.
            releaseschedule.publication_id = publication_id;
            releaseschedule.area_id = area_id;
            releaseschedule.mailingnum = mailingnum;
            releaseschedule.displaycode = displaycode;
            releaseschedule.circulation = circulation;
            releaseschedule.active = active;
            // archive and mailingGroup are plain ints. They take whatever numbers are passed, with
            // no range check.
            releaseschedule.archive = archive;
            releaseschedule.mailingGroup = mailingGroup;
            return releaseschedule;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Only the key has the equality guard: an equal id returns at once. A real change
                // on a tracked object in any state other than Added is refused inside
                // ReportPropertyChanging, after OnidChanging has run.
                if (_id != value)
                {
                    OnidChanging(value);
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    OnidChanged();
                }
            }
        }
        private global::System.Int32 _id;
        /// <summary>
        /// These partial hooks, like the others in this class, have no body here. Another part of
        /// the partial class may implement them; otherwise the calls are dropped. The Changing hook
        /// sees the incoming value while the field still holds the old one.
        /// </summary>
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> due_date
        {
            get
            {
                return _due_date;
            }
            set
            {
                // due_date is a nullable DateTime, unlike production's due, which is a string.
                // Assigning null clears it.
                Ondue_dateChanging(value);
                ReportPropertyChanging("due_date");
                _due_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("due_date");
                Ondue_dateChanged();
            }
        }
        private Nullable<global::System.DateTime> _due_date;
        partial void Ondue_dateChanging(Nullable<global::System.DateTime> value);
        partial void Ondue_dateChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> release_month_num
        {
            get
            {
                return _release_month_num;
            }
            set
            {
                // release_month_num and release_month are separate columns. Assigning one leaves
                // the other as it was: setting release_month_num to 3 does not change
                // release_month, and the reverse is also true.
                Onrelease_month_numChanging(value);
                ReportPropertyChanging("release_month_num");
                _release_month_num = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("release_month_num");
                Onrelease_month_numChanged();
            }
        }
        private Nullable<global::System.Int32> _release_month_num;
        partial void Onrelease_month_numChanging(Nullable<global::System.Int32> value);
        partial void Onrelease_month_numChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> MailingTagID
        {
            get
            {
                return _MailingTagID;
            }
            set
            {
                // MailingTagID is an optional int with no link to any navigation property in this
                // class. Null clears it.
                OnMailingTagIDChanging(value);
                ReportPropertyChanging("MailingTagID");
                _MailingTagID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MailingTagID");
                OnMailingTagIDChanged();
            }
        }
        private Nullable<global::System.Int32> _MailingTagID;
        partial void OnMailingTagIDChanging(Nullable<global::System.Int32> value);
        partial void OnMailingTagIDChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String release_month
        {
            get
            {
                return _release_month;
            }
            set
            {
                Onrelease_monthChanging(value);
                ReportPropertyChanging("release_month");
                // release_month is required, so null throws a ConstraintException here. An empty
                // string is still accepted.
                _release_month = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("release_month");
                Onrelease_monthChanged();
            }
        }
        private global::System.String _release_month;
        partial void Onrelease_monthChanging(global::System.String value);
        partial void Onrelease_monthChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String release_day
        {
            get
            {
                return _release_day;
            }
            set
            {
                Onrelease_dayChanging(value);
                ReportPropertyChanging("release_day");
                // release_day is an optional string. Null is stored as is, and nothing checks that
                // the text is a day.
                _release_day = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("release_day");
                Onrelease_dayChanged();
            }
        }
        private global::System.String _release_day;
        partial void Onrelease_dayChanging(global::System.String value);
        partial void Onrelease_dayChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 publication_id
        {
            get
            {
                return _publication_id;
            }
            set
            {
                Onpublication_idChanging(value);
                ReportPropertyChanging("publication_id");
                // publication_id is required and is 0 on an object made with new until it is
                // assigned. Changing it does not move the publication navigation property.
                _publication_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("publication_id");
                Onpublication_idChanged();
            }
        }
        private global::System.Int32 _publication_id;
        partial void Onpublication_idChanging(global::System.Int32 value);
        partial void Onpublication_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 area_id
        {
            get
            {
                return _area_id;
            }
            set
            {
                Onarea_idChanging(value);
                ReportPropertyChanging("area_id");
                // area_id is required and has no navigation property in this class, so it is only
                // ever a number here.
                _area_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("area_id");
                Onarea_idChanged();
            }
        }
        private global::System.Int32 _area_id;
        partial void Onarea_idChanging(global::System.Int32 value);
        partial void Onarea_idChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String mailingnum
        {
            get
            {
                return _mailingnum;
            }
            set
            {
                OnmailingnumChanging(value);
                ReportPropertyChanging("mailingnum");
                // mailingnum is a required string, not a number. In an ordinal string comparison a
                // value such as "10" orders before "9".
                _mailingnum = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingnum");
                OnmailingnumChanged();
            }
        }
        private global::System.String _mailingnum;
        partial void OnmailingnumChanging(global::System.String value);
        partial void OnmailingnumChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String displaycode
        {
            get
            {
                return _displaycode;
            }
            set
            {
                OndisplaycodeChanging(value);
                ReportPropertyChanging("displaycode");
                // displaycode is required, and only null is rejected; any text, including an empty
                // string, is stored.
                _displaycode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("displaycode");
                OndisplaycodeChanged();
            }
        }
        private global::System.String _displaycode;
        partial void OndisplaycodeChanging(global::System.String value);
        partial void OndisplaycodeChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 circulation
        {
            get
            {
                return _circulation;
            }
            set
            {
                OncirculationChanging(value);
                ReportPropertyChanging("circulation");
                // circulation has no range check, so 0 and negative values are stored as given.
                _circulation = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation");
                OncirculationChanged();
            }
        }
        private global::System.Int32 _circulation;
        partial void OncirculationChanging(global::System.Int32 value);
        partial void OncirculationChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                OnactiveChanging(value);
                ReportPropertyChanging("active");
                // active must not be null on this entity either; SetValidValue with false throws
                // on null.
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                OnactiveChanged();
            }
        }
        private global::System.String _active;
        partial void OnactiveChanging(global::System.String value);
        partial void OnactiveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 archive
        {
            get
            {
                return _archive;
            }
            set
            {
                OnarchiveChanging(value);
                ReportPropertyChanging("archive");
                // archive is a required int with no range check here; any value is stored as
                // given.
                _archive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive");
                OnarchiveChanged();
            }
        }
        private global::System.Int32 _archive;
        partial void OnarchiveChanging(global::System.Int32 value);
        partial void OnarchiveChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> mailingYear
        {
            get
            {
                return _mailingYear;
            }
            set
            {
                OnmailingYearChanging(value);
                ReportPropertyChanging("mailingYear");
                // mailingYear is optional, so null means no year is stored. No range check is
                // applied to a value that is set.
                _mailingYear = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingYear");
                OnmailingYearChanged();
            }
        }
        private Nullable<global::System.Int32> _mailingYear;
        partial void OnmailingYearChanging(Nullable<global::System.Int32> value);
        partial void OnmailingYearChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 mailingGroup
        {
            get
            {
                return _mailingGroup;
            }
            set
            {
                OnmailingGroupChanging(value);
                ReportPropertyChanging("mailingGroup");
                // mailingGroup is a plain int column, separate from the mailinggroups navigation
                // property below. Nothing in this class copies a value between them.
                _mailingGroup = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingGroup");
                OnmailingGroupChanged();
            }
        }
        private global::System.Int32 _mailingGroup;
        partial void OnmailingGroupChanging(global::System.Int32 value);
        partial void OnmailingGroupChanged();

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "publicationreleaseschedule", "publication")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::VELNOZO.CRM.Domain.publication publication
        {
            get
            {
                // Reads the related publication at the publication end of
                // publicationreleaseschedule. This is the same association whose other end is
                // publication.releaseschedules, so both properties describe one link seen from
                // either side.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.publication>("brateviaModel.publicationreleaseschedule", "publication").Value;
            }
            // Assigning a publication points this schedule at it. The relationship manager keeps
            // that publication's releaseschedules collection in step; this class does not touch
            // publication_id.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.publication>("brateviaModel.publicationreleaseschedule", "publication").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::VELNOZO.CRM.Domain.publication> publicationReference
        {
            get
            {
                // Returns the EntityReference itself, for example to load it explicitly;
                // Browsable(false) hides it from designer property grids.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.publication>("brateviaModel.publicationreleaseschedule", "publication");
            }
            set
            {
                // A null assignment is ignored, so this setter cannot clear the link. A non-null
                // reference goes to InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::VELNOZO.CRM.Domain.publication>("brateviaModel.publicationreleaseschedule", "publication", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "mailinggroupreleaseschedule", "mailinggroup")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::VELNOZO.CRM.Domain.mailinggroup mailinggroups
        {
            get
            {
                // Despite the plural name, this is a single reference to the one mailinggroup at
                // the mailinggroup end of the mailinggroupreleaseschedule association. It is null
                // when none is related or the reference has not been loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.mailinggroup>("brateviaModel.mailinggroupreleaseschedule", "mailinggroup").Value;
            }
            // Assigning null removes the link from this side. The mailingGroup int column is not
            // updated by this assignment.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.mailinggroup>("brateviaModel.mailinggroupreleaseschedule", "mailinggroup").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::VELNOZO.CRM.Domain.mailinggroup> mailinggroupsReference
        {
            get
            {
                // Returns the EntityReference behind mailinggroups. The association and role
                // strings must match the model exactly, or the lookup fails.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.mailinggroup>("brateviaModel.mailinggroupreleaseschedule", "mailinggroup");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::VELNOZO.CRM.Domain.mailinggroup>("brateviaModel.mailinggroupreleaseschedule", "mailinggroup", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailreleaseschedule", "salesdetail")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::VELNOZO.CRM.Domain.salesdetail> salesdetail
        {
            get
            {
                // Despite the singular name, this returns a collection: every salesdetail on the
                // salesdetailreleaseschedule association for this schedule.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::VELNOZO.CRM.Domain.salesdetail>("brateviaModel.salesdetailreleaseschedule", "salesdetail");
            }
            set
            {
                // A null assignment is ignored, so the collection cannot be cleared this way. A
                // non-null collection is handed to InitializeRelatedCollection as this end of the
                // association.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::VELNOZO.CRM.Domain.salesdetail>("brateviaModel.salesdetailreleaseschedule", "salesdetail", value);
                }
            }
        }

        #endregion

        #region IEntity<int> Members

        public int EntityId
        {
            // Returns the integer key, so any change to id shows up here.
            get { return this.id; }
        }

        #endregion
    }

    #endregion

}
