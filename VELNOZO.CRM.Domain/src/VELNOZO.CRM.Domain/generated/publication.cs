/*
 * Holds a publication as an Entity Framework entity whose changes are tracked. It has an integer
 * key, required name, active and showtoall strings, and an optional shortname and companyId. Two
 * navigation properties go through the relationship manager: a collection of releaseschedule
 * objects on one association, and a single company on another. The releaseschedule side uses the
 * same association name and roles from its end. Because the data contract sets IsReference=true, a
 * publication and its schedules, which point back at it, can be serialized without looping, while
 * XmlIgnore and SoapIgnore keep the navigation properties out of XML and SOAP serialization.
 */
using System;

namespace VELNOZO.CRM.Domain
{
    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable, global::System.Runtime.Serialization.DataContractAttribute(IsReference=true), global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="publication")]
    public partial class publication : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new publication object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="showtoall">Initial value of the showtoall property.</param>
        public static global::VELNOZO.CRM.Domain.publication Createpublication(global::System.Int32 id, global::System.String name, global::System.String active, global::System.String showtoall)
        {
            // The factory requires the four non-nullable members, assigned in order through their
            // setters. name, active and showtoall each throw a ConstraintException on null, so a
            // null name fails before active is checked. shortname and companyId start as null, and
            // no related company or schedules are set.
            global::VELNOZO.CRM.Domain.publication publication = new global::VELNOZO.CRM.Domain.publication();
            publication.id = id;
            publication.name = name;
            publication.active = active;
            publication.showtoall = showtoall;
            return publication;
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
                // The key guard works as in the other entities: an equal id does nothing, while a
                // changed id on a tracked object in any state other than Added is refused inside
                // ReportPropertyChanging.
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
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                OnnameChanging(value);
                ReportPropertyChanging("name");
                // name is required, so null is rejected with a ConstraintException. An empty
                // string is still stored, because only null is checked.
                _name = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
                OnnameChanged();
            }
        }
        private global::System.String _name;
        partial void OnnameChanging(global::System.String value);
        partial void OnnameChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                OnshortnameChanging(value);
                ReportPropertyChanging("shortname");
                // shortname is optional. It is not derived from name, and a null shortname leaves
                // name untouched.
                _shortname = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("shortname");
                OnshortnameChanged();
            }
        }
        private global::System.String _shortname;
        partial void OnshortnameChanging(global::System.String value);
        partial void OnshortnameChanged();
    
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
                // active must not be null, but its content is not checked here.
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
        public global::System.String showtoall
        {
            get
            {
                return _showtoall;
            }
            set
            {
                OnshowtoallChanging(value);
                ReportPropertyChanging("showtoall");
                // showtoall is also required, so each publication carries an explicit value rather
                // than null.
                _showtoall = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("showtoall");
                OnshowtoallChanged();
            }
        }
        private global::System.String _showtoall;
        partial void OnshowtoallChanging(global::System.String value);
        partial void OnshowtoallChanged();
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> companyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                OncompanyIdChanging(value);
                ReportPropertyChanging("companyId");
                // companyId is an ordinary scalar. Nothing in this class's code sets it from the
                // company navigation property or the reverse.
                _companyId = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("companyId");
                OncompanyIdChanged();
            }
        }
        private Nullable<global::System.Int32> _companyId;
        partial void OncompanyIdChanging(Nullable<global::System.Int32> value);
        partial void OncompanyIdChanged();

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "publicationreleaseschedule", "releaseschedule")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::VELNOZO.CRM.Domain.releaseschedule> releaseschedules
        {
            get
            {
                // Returns the EntityCollection for the releaseschedule end of the
                // publicationreleaseschedule association. The association and role strings must
                // match the model exactly, or the relationship manager cannot find this end.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<global::VELNOZO.CRM.Domain.releaseschedule>("brateviaModel.publicationreleaseschedule", "releaseschedule");
            }
            set
            {
                // A null assignment is ignored, so this setter cannot detach the schedules. A
                // non-null collection goes to InitializeRelatedCollection and becomes this end of
                // the association, which is how a deserialized collection gets attached.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<global::VELNOZO.CRM.Domain.releaseschedule>("brateviaModel.publicationreleaseschedule", "releaseschedule", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "companypublication", "company")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::VELNOZO.CRM.Domain.company company
        {
            get
            {
                // Reads the company through its EntityReference. Value is null when no company is
                // related or the reference has not been loaded.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.company>("brateviaModel.companypublication", "company").Value;
            }
            // Assigning Value points the companypublication association at the given company.
            // Assigning null removes the link from this side.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.company>("brateviaModel.companypublication", "company").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<global::VELNOZO.CRM.Domain.company> companyReference
        {
            get
            {
                // Returns the EntityReference itself, for example to load it explicitly.
                // Browsable(false) keeps it out of designer property grids.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<global::VELNOZO.CRM.Domain.company>("brateviaModel.companypublication", "company");
            }
            set
            {
                // As with the collection, a null assignment is ignored, and only a non-null
                // reference is handed to InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<global::VELNOZO.CRM.Domain.company>("brateviaModel.companypublication", "company", value);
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
