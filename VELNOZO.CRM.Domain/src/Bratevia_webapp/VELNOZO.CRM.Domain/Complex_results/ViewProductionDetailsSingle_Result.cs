/*
 * Defines a serializable Entity Framework complex type that carries one row of the
 * ViewProductionDetailsSingle_Result shape in the brateviaModel conceptual model: 29 scalar
 * columns, exposed through the IEntity<int> contract and keyed on the id column. Callers can build
 * a filled instance with the static factory, which takes only the 19 columns declared non-nullable
 * and routes each one through its property setter. Every setter runs the same steps: report the
 * change as starting, pass the value through StructuralObject.SetValidValue, store it in the
 * private backing field, then report the change as finished. This lets a parent entity and any
 * listeners see each write. Nullable columns keep their defaults unless set afterwards.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Each attribute gives the same instance a different route. Serializable allows runtime
    /// field-level serialization. EdmComplexType binds the class to the complex type of this name
    /// in brateviaModel, so query results can be materialized into it. DataContract with
    /// IsReference=true makes the data contract serializer keep shared references rather than
    /// writing a duplicate copy for each one.
    /// </summary>
    [global::System.Serializable()]
    [EdmComplexType(NamespaceName="brateviaModel", Name="ViewProductionDetailsSingle_Result")]
    [DataContract(IsReference=true)]
    public class ViewProductionDetailsSingle_Result : ComplexObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Builds an instance with every non-nullable column filled. The ten nullable columns
        /// (shortname, companyId, due_date, release_month_num, MailingTagID, release_day,
        /// mailingYear, mailingGroup, pub_id, circulation1) stay null. Values are assigned through
        /// the public properties rather than the fields, so the same change reporting and
        /// validation apply. A null for any string parameter here is rejected by its setter,
        /// because those properties validate with isNullable set to false. Parameters follow the
        /// order of the result columns, with id1 fifth and rsid last.
        /// </summary>
        public static ViewProductionDetailsSingle_Result CreateViewProductionDetailsSingle_Result(int id, string name, string active, string showtoall, int id1, string release_month, int publication_id, int area_id, string mailingnum, string displaycode, int circulation, string active1, int archive, int id2, string area, string shortcode, string display, string active2, int rsid)
        {
            // No other constructor is declared, so the implicit parameterless one is the only way
            // to create an instance, both here and elsewhere.
            ViewProductionDetailsSingle_Result viewProductionDetailsSingle_Result = new ViewProductionDetailsSingle_Result();
            viewProductionDetailsSingle_Result.id = id;
            viewProductionDetailsSingle_Result.name = name;
            viewProductionDetailsSingle_Result.active = active;
            viewProductionDetailsSingle_Result.showtoall = showtoall;
            viewProductionDetailsSingle_Result.id1 = id1;
            viewProductionDetailsSingle_Result.release_month = release_month;
            viewProductionDetailsSingle_Result.publication_id = publication_id;
            viewProductionDetailsSingle_Result.area_id = area_id;
            viewProductionDetailsSingle_Result.mailingnum = mailingnum;
            viewProductionDetailsSingle_Result.displaycode = displaycode;
            viewProductionDetailsSingle_Result.circulation = circulation;
            viewProductionDetailsSingle_Result.active1 = active1;
            viewProductionDetailsSingle_Result.archive = archive;
            viewProductionDetailsSingle_Result.id2 = id2;
            viewProductionDetailsSingle_Result.area = area;
            viewProductionDetailsSingle_Result.shortcode = shortcode;
            viewProductionDetailsSingle_Result.display = display;
            viewProductionDetailsSingle_Result.active2 = active2;
            viewProductionDetailsSingle_Result.rsid = rsid;
            return viewProductionDetailsSingle_Result;
        }
        #endregion
        #region Private Fields
        /// <summary>
        /// Backing storage for the properties below, one field per column. Until a setter runs, int
        /// fields hold 0 and both Nullable and string fields hold null. An instance made with new
        /// rather than the factory can therefore hold null in string columns the model marks
        /// non-nullable.
        /// </summary>
        private int _id;
        private string _name;
        private string _shortname;
        private string _active;
        private string _showtoall;
        private Nullable<int> _companyId;
        private int _id1;
        private Nullable<global::System.DateTime> _due_date;
        private Nullable<int> _release_month_num;
        private Nullable<int> _MailingTagID;
        private string _release_month;
        private string _release_day;
        private int _publication_id;
        private int _area_id;
        private string _mailingnum;
        private string _displaycode;
        private int _circulation;
        private string _active1;
        private int _archive;
        private Nullable<int> _mailingYear;
        private Nullable<int> _mailingGroup;
        private int _id2;
        private string _area;
        private string _shortcode;
        private string _display;
        private string _active2;
        private Nullable<int> _pub_id;
        private Nullable<int> _circulation1;
        private int _rsid;
        #endregion
        #region Public Properties
        /// <summary>
        /// This is the value EntityId returns. EntityKeyProperty is still false here, as it is on
        /// every property, because a complex type carries no key of its own in the model. Nothing
        /// in this class checks that id values are unique.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Changing is reported before the field is overwritten and Changed after it. A
                // parent entity that tracks this complex object can then record the old value
                // first. Swapping or dropping either call would leave tracking out of step with
                // the stored value.
                ReportPropertyChanging("id");
                // For an int, SetValidValue hands the value back unchanged, so any int, including
                // 0 or a negative number, is stored as given.
                _id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                ReportPropertyChanging("name");
                // The false argument declares the string non-nullable, so assigning null throws a
                // ConstraintException before the field or the Changed notification is touched. By
                // that point the Changing notification has already been raised.
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                ReportPropertyChanging("shortname");
                // Here the true argument permits null, matching IsNullable=true on the attribute;
                // this is why shortname is not a factory parameter.
                _shortname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("shortname");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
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
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string showtoall
        {
            get
            {
                return _showtoall;
            }
            set
            {
                ReportPropertyChanging("showtoall");
                _showtoall = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("showtoall");
            }
        }
        /// <summary>
        /// Nullable&lt;int&gt; columns like this one pass through SetValidValue as they are, so
        /// null is stored and read back as null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> companyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                ReportPropertyChanging("companyId");
                _companyId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("companyId");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id1
        {
            get
            {
                return _id1;
            }
            set
            {
                ReportPropertyChanging("id1");
                _id1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id1");
            }
        }
        /// <summary>
        /// The only date-valued column. It is nullable and has no factory parameter, so callers
        /// should check HasValue before reading it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> due_date
        {
            get
            {
                return _due_date;
            }
            set
            {
                ReportPropertyChanging("due_date");
                _due_date = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("due_date");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> release_month_num
        {
            get
            {
                return _release_month_num;
            }
            set
            {
                ReportPropertyChanging("release_month_num");
                _release_month_num = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("release_month_num");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> MailingTagID
        {
            get
            {
                return _MailingTagID;
            }
            set
            {
                ReportPropertyChanging("MailingTagID");
                _MailingTagID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("MailingTagID");
            }
        }
        /// <summary>
        /// Stored as a required string, while release_month_num is a separate nullable int and
        /// release_day a nullable string. Each setter stores only its own value, so nothing here
        /// keeps the three consistent with each other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string release_month
        {
            get
            {
                return _release_month;
            }
            set
            {
                ReportPropertyChanging("release_month");
                _release_month = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("release_month");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string release_day
        {
            get
            {
                return _release_day;
            }
            set
            {
                ReportPropertyChanging("release_day");
                _release_day = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("release_day");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int publication_id
        {
            get
            {
                return _publication_id;
            }
            set
            {
                ReportPropertyChanging("publication_id");
                _publication_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("publication_id");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int area_id
        {
            get
            {
                return _area_id;
            }
            set
            {
                ReportPropertyChanging("area_id");
                _area_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("area_id");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string mailingnum
        {
            get
            {
                return _mailingnum;
            }
            set
            {
                ReportPropertyChanging("mailingnum");
                _mailingnum = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingnum");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string displaycode
        {
            get
            {
                return _displaycode;
            }
            set
            {
                ReportPropertyChanging("displaycode");
                _displaycode = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("displaycode");
            }
        }
        /// <summary>
        /// A required int that reads 0 until set. circulation1 further down is a separate nullable
        /// column, and neither setter reads or updates the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int circulation
        {
            get
            {
                return _circulation;
            }
            set
            {
                ReportPropertyChanging("circulation");
                _circulation = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string active1
        {
            get
            {
                return _active1;
            }
            set
            {
                ReportPropertyChanging("active1");
                _active1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active1");
            }
        }
        /// <summary>
        /// archive is an int rather than a bool, and the setter accepts any int value; no range is
        /// enforced here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int archive
        {
            get
            {
                return _archive;
            }
            set
            {
                ReportPropertyChanging("archive");
                _archive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> mailingYear
        {
            get
            {
                return _mailingYear;
            }
            set
            {
                ReportPropertyChanging("mailingYear");
                _mailingYear = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingYear");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> mailingGroup
        {
            get
            {
                return _mailingGroup;
            }
            set
            {
                ReportPropertyChanging("mailingGroup");
                _mailingGroup = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingGroup");
            }
        }
        /// <summary>
        /// id, id1 and id2 are three independent int columns. Only id feeds EntityId, so changing
        /// id1 or id2 never changes the identity this object reports.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id2
        {
            get
            {
                return _id2;
            }
            set
            {
                ReportPropertyChanging("id2");
                _id2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id2");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string area
        {
            get
            {
                return _area;
            }
            set
            {
                ReportPropertyChanging("area");
                _area = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("area");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string shortcode
        {
            get
            {
                return _shortcode;
            }
            set
            {
                ReportPropertyChanging("shortcode");
                _shortcode = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("shortcode");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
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
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string active2
        {
            get
            {
                return _active2;
            }
            set
            {
                ReportPropertyChanging("active2");
                _active2 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active2");
            }
        }
        /// <summary>
        /// A nullable int beside the required publication_id. The two are stored independently, so
        /// they may differ, or pub_id may be null while publication_id holds a value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> pub_id
        {
            get
            {
                return _pub_id;
            }
            set
            {
                ReportPropertyChanging("pub_id");
                _pub_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("pub_id");
            }
        }
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> circulation1
        {
            get
            {
                return _circulation1;
            }
            set
            {
                ReportPropertyChanging("circulation1");
                _circulation1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation1");
            }
        }
        /// <summary>
        /// Last of the non-nullable columns, matching the last factory parameter.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int rsid
        {
            get
            {
                return _rsid;
            }
            set
            {
                ReportPropertyChanging("rsid");
                _rsid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rsid");
            }
        }
        #endregion

        #region IEntity Members

        /// <summary>
        /// Satisfies IEntity&lt;int&gt; by reading the id property each time, so the identity is
        /// live. Setting id later changes EntityId, and an instance whose id was never set reports
        /// 0. There is no setter, so identity changes only through id.
        /// </summary>
        public int EntityId
        {
            get { return this.id; }
        }
        #endregion
    }
}
