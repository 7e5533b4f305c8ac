/*
 * Maps a stored file record as an Entity Framework entity. The model marks six members as key
 * properties: id, filename, uploaddatetime, production_id, salesheader_id and active. Three
 * optional members, filedir, smallnote and hours, are left out of the key and the factory. Key
 * setters change state only when the value really changes, while the optional members report on
 * every assignment. Callers see only id as the entity's identity through IEntity<int>.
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
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="filelist")]
    [DataContractAttribute(IsReference=true)]
    public partial class filelist : EntityObject, IEntity<System.Int32>
    {
        /// <summary>
        /// Create a new filelist object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="filename">Initial value of the filename property.</param>
        /// <param name="uploaddatetime">Initial value of the uploaddatetime property.</param>
        /// <param name="production_id">Initial value of the production_id property.</param>
        /// <param name="salesheader_id">Initial value of the salesheader_id property.</param>
        /// <param name="active">Initial value of the active property.</param>
        public static filelist Createfilelist(global::System.Int32 id, global::System.String filename, global::System.DateTime uploaddatetime, global::System.Int32 production_id, global::System.Int32 salesheader_id, global::System.String active)
        {
            // Only the six required members are assigned here. filedir, smallnote and hours stay
            // null until set. Each assignment runs the full setter, so a non-null filename and
            // active are required, and either null makes SetValidValue throw.
            filelist filelist = new filelist();
            filelist.id = id;
            filelist.filename = filename;
            filelist.uploaddatetime = uploaddatetime;
            filelist.production_id = production_id;
            filelist.salesheader_id = salesheader_id;
            filelist.active = active;
            return filelist;
        }

        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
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
                // Worked case: a fresh object holds id 0, so Createfilelist(0, …) hits this guard
                // as equal, and no hooks or change notifications run for id. Passing 5 runs the
                // whole sequence once.
                if (_id != value)
                {
                    idChanging(value);
                    ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                    idChanged();
                }
            }
        }
        /// <summary>
        /// Backing field that the getter reads directly. Assigning it here instead of through the
        /// property would bypass change tracking and the partial hooks.
        /// </summary>
        private global::System.Int32 _id;
        partial void idChanging(global::System.Int32 value);
        partial void idChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String filename
        {
            get
            {
                return _filename;
            }
            set
            {
                if (_filename != value)
                {
                    filenameChanging(value);
                    ReportPropertyChanging("filename");
                    // Non-nullable key string: a null assignment throws. The guard above only lets
                    // this run when the name differs from the current one.
                    _filename = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("filename");
                    filenameChanged();
                }
            }
        }
        private global::System.String _filename;
        partial void filenameChanging(global::System.String value);
        partial void filenameChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime uploaddatetime
        {
            get
            {
                return _uploaddatetime;
            }
            set
            {
                if (_uploaddatetime != value)
                {
                    uploaddatetimeChanging(value);
                    ReportPropertyChanging("uploaddatetime");
                    // The DateTime guard compares ticks only. Two values with the same ticks but
                    // different Kind count as equal, so the Kind of the stored value is kept.
                    _uploaddatetime = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("uploaddatetime");
                    uploaddatetimeChanged();
                }
            }
        }
        private global::System.DateTime _uploaddatetime;
        partial void uploaddatetimeChanging(global::System.DateTime value);
        partial void uploaddatetimeChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 production_id
        {
            get
            {
                return _production_id;
            }
            set
            {
                if (_production_id != value)
                {
                    production_idChanging(value);
                    ReportPropertyChanging("production_id");
                    _production_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("production_id");
                    production_idChanged();
                }
            }
        }
        private global::System.Int32 _production_id;
        partial void production_idChanging(global::System.Int32 value);
        partial void production_idChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 salesheader_id
        {
            get
            {
                return _salesheader_id;
            }
            set
            {
                if (_salesheader_id != value)
                {
                    salesheader_idChanging(value);
                    ReportPropertyChanging("salesheader_id");
                    _salesheader_id = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("salesheader_id");
                    salesheader_idChanged();
                }
            }
        }
        private global::System.Int32 _salesheader_id;
        partial void salesheader_idChanging(global::System.Int32 value);
        partial void salesheader_idChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String filedir
        {
            get
            {
                return _filedir;
            }
            set
            {
                filedirChanging(value);
                ReportPropertyChanging("filedir");
                // Passing true allows null here, so clearing the directory stores null without an
                // exception. The setter has no guard, so the change is reported even when the
                // value is unchanged.
                _filedir = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("filedir");
                filedirChanged();
            }
        }
        private global::System.String _filedir;
        partial void filedirChanging(global::System.String value);
        partial void filedirChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String smallnote
        {
            get
            {
                return _smallnote;
            }
            set
            {
                smallnoteChanging(value);
                ReportPropertyChanging("smallnote");
                _smallnote = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("smallnote");
                smallnoteChanged();
            }
        }
        private global::System.String _smallnote;
        partial void smallnoteChanging(global::System.String value);
        partial void smallnoteChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> hours
        {
            get
            {
                return _hours;
            }
            set
            {
                // Nullable decimal, so null is stored as-is. This differs from the non-nullable
                // hours member on the hour entity.
                hoursChanging(value);
                ReportPropertyChanging("hours");
                _hours = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("hours");
                hoursChanged();
            }
        }
        private Nullable<global::System.Decimal> _hours;
        partial void hoursChanging(Nullable<global::System.Decimal> value);
        partial void hoursChanged();
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                if (_active != value)
                {
                    activeChanging(value);
                    ReportPropertyChanging("active");
                    // active is a non-nullable string that is also a key member. A null throws,
                    // and on a tracked entity flipping it counts as a key change.
                    _active = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("active");
                    activeChanged();
                }
            }
        }
        private global::System.String _active;
        partial void activeChanging(global::System.String value);
        partial void activeChanged();

        #endregion

        public int EntityId
        {
            get
            {
                // Only the id part of the six-member model key is exposed as the generic identity.
                return id;
            }
        }
    }
    
    #endregion
    
}
