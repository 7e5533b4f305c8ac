/*
 * Defines an Entity Framework complex type that holds one flattened row of the ViewSale_Result
 * shape in the brateviaModel conceptual model, carrying lead, status, contact, address, category
 * and user columns side by side. Instances are either filled in by the framework when results are
 * materialized or built by CreateViewSale_Result, which sets every property declared
 * IsNullable=false and leaves the nullable ones at null. Every property setter follows the same
 * three steps: raise ReportPropertyChanging, pass the value through
 * StructuralObject.SetValidValue, then raise ReportPropertyChanged, so the ComplexObject base sees
 * each write. EntityId exposes id to satisfy IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Marked for both binary serialization and data-contract serialization. IsReference=true makes
    /// the DataContractSerializer write a shared instance once and emit references for repeats, so
    /// a graph that reaches the same row twice comes back as one object. Only members carrying
    /// DataMemberAttribute take part in the data-contract path.
    /// </summary>
    [Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="brateviaModel", Name="ViewSale_Result")]
    [DataContractAttribute(IsReference=true)]
    public class ViewSale_Result : ComplexObject, IEntity<int>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new ViewSale_Result object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="lead_id">Initial value of the lead_id property.</param>
        /// <param name="assignedto">Initial value of the assignedto property.</param>
        /// <param name="sh_status">Initial value of the sh_status property.</param>
        /// <param name="dS">Initial value of the DS property.</param>
        /// <param name="dO">Initial value of the DO property.</param>
        /// <param name="cS">Initial value of the CS property.</param>
        /// <param name="sPJ">Initial value of the SPJ property.</param>
        /// <param name="category_id">Initial value of the category_id property.</param>
        /// <param name="exclusive">Initial value of the exclusive property.</param>
        /// <param name="date_created">Initial value of the date_created property.</param>
        /// <param name="archive">Initial value of the archive property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="leadclientstatusID">Initial value of the leadclientstatusID property.</param>
        /// <param name="id1">Initial value of the id1 property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        /// <param name="l_fname">Initial value of the l_fname property.</param>
        /// <param name="display">Initial value of the display property.</param>
        /// <param name="s_fname">Initial value of the s_fname property.</param>
        /// <param name="su_id">Initial value of the su_id property.</param>
        /// <param name="assignedto1">Initial value of the assignedto1 property.</param>
        public static ViewSale_Result CreateViewSale_Result(global::System.Int32 id, global::System.Int32 lead_id, global::System.Int32 assignedto, global::System.Int32 sh_status, global::System.String dS, global::System.String dO, global::System.String cS, global::System.String sPJ, global::System.Int32 category_id, global::System.String exclusive, global::System.DateTime date_created, global::System.String archive, global::System.String active, global::System.Int32 leadclientstatusID, global::System.Int32 id1, global::System.Int32 archive_id, global::System.Int32 callinsourceid, global::System.String l_fname, global::System.String display, global::System.String s_fname, global::System.Int32 su_id, global::System.Int32 assignedto1)
        {
            // Builds the object through the public setters rather than the backing fields, so each
            // assignment gets the same null checks and change notifications as any later write.
            // The 22 parameters correspond one to one with the properties declared
            // IsNullable=false; nullable ones such as dateassigned, notes or Opt_Out are not
            // parameters and stay null until a caller sets them.
            ViewSale_Result viewSale_Result = new ViewSale_Result();
            viewSale_Result.id = id;
            viewSale_Result.lead_id = lead_id;
            viewSale_Result.assignedto = assignedto;
            viewSale_Result.sh_status = sh_status;
            // These four setters call SetValidValue(value, false), which throws when handed null,
            // so passing null for dS, dO, cS or sPJ aborts construction with an exception and no
            // object is returned to the caller.
            viewSale_Result.DS = dS;
            viewSale_Result.DO = dO;
            viewSale_Result.CS = cS;
            viewSale_Result.SPJ = sPJ;
            viewSale_Result.category_id = category_id;
            viewSale_Result.exclusive = exclusive;
            // date_created is a plain DateTime, so unlike dateassigned it cannot hold null; a
            // caller with no creation date still has to supply some DateTime value here.
            viewSale_Result.date_created = date_created;
            viewSale_Result.archive = archive;
            viewSale_Result.active = active;
            viewSale_Result.leadclientstatusID = leadclientstatusID;
            // id1 is assigned independently of id; nothing in the factory or the setters checks
            // that the two values relate to each other, so any pair of integers is accepted.
            viewSale_Result.id1 = id1;
            viewSale_Result.archive_id = archive_id;
            viewSale_Result.callinsourceid = callinsourceid;
            // l_fname, display and s_fname are the required strings among the name columns, while
            // l_lname and s_lname are nullable and not parameters, so a row can be created with
            // first names and no last names.
            viewSale_Result.l_fname = l_fname;
            viewSale_Result.display = display;
            viewSale_Result.s_fname = s_fname;
            viewSale_Result.su_id = su_id;
            viewSale_Result.assignedto1 = assignedto1;
            // Nothing here attaches the object to a context or to a parent entity; the caller
            // receives a standalone instance whose nullable properties still hold their defaults.
            return viewSale_Result;
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// Holds the value that EntityId returns. EntityKeyProperty=false here, as on every other
        /// property in this class, means the model declares no key for the type, so callers get
        /// identity only through EntityId.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Changing is raised before the field is replaced and Changed after, both naming
                // the property by a string literal; that string has to match the property name,
                // and renaming the property without updating both literals leaves the
                // notifications naming a member that no longer exists.
                this.ReportPropertyChanging("id");
                // For an int, SetValidValue hands back the value it is given, so setting id to 42
                // stores 42 in _id; the call keeps every setter in the same shape, with the string
                // overload being where validation actually happens.
                this._id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id");
            }
        }
        /// <summary>
        /// Backing field for id. Writing it directly bypasses both notifications and SetValidValue,
        /// so code in this class should go through the property to keep change tracking accurate.
        /// </summary>
        private global::System.Int32 _id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 lead_id
        {
            get
            {
                return _lead_id;
            }
            set
            {
                this.ReportPropertyChanging("lead_id");
                // lead_id is a required int; like id, any Int32 value, including 0 or a negative
                // number, is stored without a range check.
                this._lead_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("lead_id");
            }
        }
        private global::System.Int32 _lead_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 assignedto
        {
            get
            {
                return _assignedto;
            }
            set
            {
                this.ReportPropertyChanging("assignedto");
                // assignedto is required, while assignedto1 near the end of the class is a
                // separate required int; a write to one raises notifications only under its own
                // name and never touches the other.
                this._assignedto = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("assignedto");
            }
        }
        private global::System.Int32 _assignedto;
        /// <summary>
        /// The first nullable property in declaration order. IsNullable=true on the attribute
        /// agrees with the Nullable&lt;DateTime&gt; type, so a missing assignment date reads back
        /// as null rather than a default date, and the factory never sets it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> dateassigned
        {
            get
            {
                return _dateassigned;
            }
            set
            {
                this.ReportPropertyChanging("dateassigned");
                // For a nullable value type SetValidValue passes null straight through, so
                // dateassigned = null stores null and both notifications still fire.
                this._dateassigned = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("dateassigned");
            }
        }
        private Nullable<global::System.DateTime> _dateassigned;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 sh_status
        {
            get
            {
                return _sh_status;
            }
            set
            {
                this.ReportPropertyChanging("sh_status");
                // sh_status is a required int with no range limits in this class; which numbers
                // are meaningful is not decided here.
                this._sh_status = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("sh_status");
            }
        }
        private global::System.Int32 _sh_status;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String DS
        {
            get
            {
                return _DS;
            }
            set
            {
                this.ReportPropertyChanging("DS");
                // Passing false makes SetValidValue reject null, enforcing IsNullable=false at
                // write time. For example, DS = null throws; by then ReportPropertyChanging has
                // already been raised, ReportPropertyChanged is skipped, and _DS keeps its
                // previous value.
                this._DS = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("DS");
            }
        }
        private global::System.String _DS;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String DO
        {
            get
            {
                return _DO;
            }
            set
            {
                this.ReportPropertyChanging("DO");
                // Same required-string rule as DS: DO = null throws and leaves _DO as it was.
                this._DO = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("DO");
            }
        }
        private global::System.String _DO;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String CS
        {
            get
            {
                return _CS;
            }
            set
            {
                this.ReportPropertyChanging("CS");
                // Same required-string rule as DS: CS = null throws and leaves _CS as it was.
                this._CS = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("CS");
            }
        }
        private global::System.String _CS;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String SPJ
        {
            get
            {
                return _SPJ;
            }
            set
            {
                this.ReportPropertyChanging("SPJ");
                // Same required-string rule as DS: SPJ = null throws and leaves _SPJ as it was.
                this._SPJ = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("SPJ");
            }
        }
        private global::System.String _SPJ;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 category_id
        {
            get
            {
                return _category_id;
            }
            set
            {
                this.ReportPropertyChanging("category_id");
                // category_id is required, while categorygroupid further down is nullable, so a
                // row always carries a category value but may lack a group value.
                this._category_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("category_id");
            }
        }
        private global::System.Int32 _category_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String exclusive
        {
            // Stored as a string rather than a Boolean; the setter applies only the null check, so
            // any non-null text is accepted and no particular spelling is enforced.
            get
            {
                return _exclusive;
            }
            set
            {
                this.ReportPropertyChanging("exclusive");
                this._exclusive = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("exclusive");
            }
        }
        private global::System.String _exclusive;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime date_created
        {
            // Returns the stored DateTime. If the object was made with the parameterless
            // constructor and this was never set, the result is DateTime's default value, not
            // null.
            get
            {
                return _date_created;
            }
            set
            {
                this.ReportPropertyChanging("date_created");
                this._date_created = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("date_created");
            }
        }
        private global::System.DateTime _date_created;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String stage
        {
            get
            {
                return _stage;
            }
            set
            {
                this.ReportPropertyChanging("stage");
                // Passing true lets SetValidValue accept null, matching IsNullable=true, so stage
                // = null is stored as null and both notifications fire normally.
                this._stage = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("stage");
            }
        }
        private global::System.String _stage;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String archive
        {
            get
            {
                return _archive;
            }
            set
            {
                this.ReportPropertyChanging("archive");
                // archive is a required string while archive_id below is a required int; the two
                // are set independently and nothing here keeps them consistent with each other.
                this._archive = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("archive");
            }
        }
        private global::System.String _archive;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String active
        {
            get
            {
                return _active;
            }
            set
            {
                this.ReportPropertyChanging("active");
                // active is required, but active1 further down is nullable, so the two differ in
                // what they accept: active = null throws, while active1 = null is stored.
                this._active = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
            }
        }
        private global::System.String _active;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String notes
        {
            get
            {
                return _notes;
            }
            set
            {
                this.ReportPropertyChanging("notes");
                // notes uses the nullable overload like stage, so null is a normal value here and
                // no length or content check is applied.
                this._notes = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("notes");
            }
        }
        private global::System.String _notes;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 leadclientstatusID
        {
            get
            {
                return _leadclientstatusID;
            }
            set
            {
                this.ReportPropertyChanging("leadclientstatusID");
                // leadclientstatusID is a required int and part of the factory parameters; its
                // setter stores any Int32 as given.
                this._leadclientstatusID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("leadclientstatusID");
            }
        }
        private global::System.Int32 _leadclientstatusID;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 id1
        {
            get
            {
                return _id1;
            }
            set
            {
                this.ReportPropertyChanging("id1");
                // The setter for id1 is independent of id's; changing one leaves the other, and
                // its notifications, untouched.
                this._id1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id1");
            }
        }
        private global::System.Int32 _id1;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                this.ReportPropertyChanging("loggedby");
                // loggedby and datelogged below are both nullable and set separately, so one may
                // be null while the other holds a value.
                this._loggedby = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("loggedby");
            }
        }
        private Nullable<global::System.Int32> _loggedby;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> datelogged
        {
            get
            {
                return _datelogged;
            }
            set
            {
                this.ReportPropertyChanging("datelogged");
                // A null datelogged means no value was supplied; reading .Value on it without
                // checking HasValue throws InvalidOperationException.
                this._datelogged = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("datelogged");
            }
        }
        private Nullable<global::System.DateTime> _datelogged;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                this.ReportPropertyChanging("companyname");
                // From companyname through email every string uses the nullable overload, so each
                // accepts null and none is trimmed, formatted or otherwise validated in this
                // class.
                this._companyname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("companyname");
            }
        }
        private global::System.String _companyname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String contactname
        {
            get
            {
                return _contactname;
            }
            set
            {
                this.ReportPropertyChanging("contactname");
                this._contactname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("contactname");
            }
        }
        private global::System.String _contactname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String address
        {
            get
            {
                return _address;
            }
            set
            {
                this.ReportPropertyChanging("address");
                // address, city, province and postalcode are independent strings; nothing here
                // requires that they be filled together.
                this._address = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("address");
            }
        }
        private global::System.String _address;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String city
        {
            get
            {
                return _city;
            }
            set
            {
                this.ReportPropertyChanging("city");
                this._city = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("city");
            }
        }
        private global::System.String _city;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String province
        {
            get
            {
                return _province;
            }
            set
            {
                this.ReportPropertyChanging("province");
                this._province = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("province");
            }
        }
        private global::System.String _province;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String postalcode
        {
            get
            {
                return _postalcode;
            }
            set
            {
                this.ReportPropertyChanging("postalcode");
                this._postalcode = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("postalcode");
            }
        }
        private global::System.String _postalcode;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                this.ReportPropertyChanging("phone1");
                // phone1, phone2, fax and the later MobilePhone are separate nullable strings with
                // no format check on their contents.
                this._phone1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("phone1");
            }
        }
        private global::System.String _phone1;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                this.ReportPropertyChanging("phone2");
                this._phone2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("phone2");
            }
        }
        private global::System.String _phone2;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String fax
        {
            get
            {
                return _fax;
            }
            set
            {
                this.ReportPropertyChanging("fax");
                this._fax = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("fax");
            }
        }
        private global::System.String _fax;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email
        {
            get
            {
                return _email;
            }
            set
            {
                this.ReportPropertyChanging("email");
                // email and email2 further down are independent nullable strings; setting one
                // never changes the other.
                this._email = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("email");
            }
        }
        private global::System.String _email;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> area
        {
            get
            {
                return _area;
            }
            set
            {
                this.ReportPropertyChanging("area");
                // Nullable<int>: area = null reads back as null with HasValue false, while area =
                // 0 reads back as 0, so the two cases stay distinct.
                this._area = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("area");
            }
        }
        private Nullable<global::System.Int32> _area;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> leadsource
        {
            get
            {
                return _leadsource;
            }
            set
            {
                this.ReportPropertyChanging("leadsource");
                // leadsource follows the same nullable-int rule as area; a null value is stored
                // and reported like any other change.
                this._leadsource = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("leadsource");
            }
        }
        private Nullable<global::System.Int32> _leadsource;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> meetingdatetime
        {
            get
            {
                return _meetingdatetime;
            }
            set
            {
                this.ReportPropertyChanging("meetingdatetime");
                // meetingdatetime is nullable, so a row with no meeting reads back null here,
                // unlike date_created, which always holds some date.
                this._meetingdatetime = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("meetingdatetime");
            }
        }
        private Nullable<global::System.DateTime> _meetingdatetime;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String submit
        {
            get
            {
                return _submit;
            }
            set
            {
                this.ReportPropertyChanging("submit");
                // submit is a nullable string; like the other optional text columns it stores
                // whatever text it is given.
                this._submit = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("submit");
            }
        }
        private global::System.String _submit;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 archive_id
        {
            get
            {
                return _archive_id;
            }
            set
            {
                this.ReportPropertyChanging("archive_id");
                // archive_id is the last required int before the run of optional columns and is
                // one of the factory parameters.
                this._archive_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("archive_id");
            }
        }
        private global::System.Int32 _archive_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String active1
        {
            get
            {
                return _active1;
            }
            set
            {
                this.ReportPropertyChanging("active1");
                // active1 uses the nullable overload, unlike active above, so the two properties
                // behave differently when given null.
                this._active1 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("active1");
            }
        }
        private global::System.String _active1;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String website
        {
            get
            {
                return _website;
            }
            set
            {
                this.ReportPropertyChanging("website");
                this._website = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("website");
            }
        }
        private global::System.String _website;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String email2
        {
            get
            {
                return _email2;
            }
            set
            {
                this.ReportPropertyChanging("email2");
                this._email2 = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("email2");
            }
        }
        private global::System.String _email2;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ExternalReference
        {
            get
            {
                return _ExternalReference;
            }
            set
            {
                this.ReportPropertyChanging("ExternalReference");
                // ExternalReference is an optional string; this class applies no uniqueness or
                // format rule to it.
                this._ExternalReference = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ExternalReference");
            }
        }
        private global::System.String _ExternalReference;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Tier
        {
            get
            {
                return _Tier;
            }
            set
            {
                this.ReportPropertyChanging("Tier");
                // Tier, Division and CustomNum are free-form nullable strings; no set of allowed
                // values is checked in this class.
                this._Tier = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Tier");
            }
        }
        private global::System.String _Tier;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String MobilePhone
        {
            get
            {
                return _MobilePhone;
            }
            set
            {
                this.ReportPropertyChanging("MobilePhone");
                this._MobilePhone = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("MobilePhone");
            }
        }
        private global::System.String _MobilePhone;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> Opt_Out
        {
            get
            {
                return _Opt_Out;
            }
            set
            {
                this.ReportPropertyChanging("Opt_Out");
                // Nullable<bool> gives three states, true, false and null. A test such as Opt_Out
                // == true is false both when the value is false and when it is null, so readers
                // must decide how null is treated.
                this._Opt_Out = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Opt_Out");
            }
        }
        private Nullable<global::System.Boolean> _Opt_Out;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Boolean> SMSOptIn
        {
            get
            {
                return _SMSOptIn;
            }
            set
            {
                this.ReportPropertyChanging("SMSOptIn");
                // SMSOptIn has the same three states as Opt_Out and is stored independently;
                // setting one never changes the other.
                this._SMSOptIn = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SMSOptIn");
            }
        }
        private Nullable<global::System.Boolean> _SMSOptIn;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Division
        {
            get
            {
                return _Division;
            }
            set
            {
                this.ReportPropertyChanging("Division");
                this._Division = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Division");
            }
        }
        private global::System.String _Division;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String CustomNum
        {
            get
            {
                return _CustomNum;
            }
            set
            {
                this.ReportPropertyChanging("CustomNum");
                this._CustomNum = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CustomNum");
            }
        }
        private global::System.String _CustomNum;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String Country
        {
            get
            {
                return _Country;
            }
            set
            {
                this.ReportPropertyChanging("Country");
                // Country is a nullable string with no normalization applied in this setter.
                this._Country = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Country");
            }
        }
        private global::System.String _Country;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 callinsourceid
        {
            get
            {
                return _callinsourceid;
            }
            set
            {
                this.ReportPropertyChanging("callinsourceid");
                // callinsourceid is a required int sitting among optional columns; it is a factory
                // parameter even though the properties around it are not.
                this._callinsourceid = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("callinsourceid");
            }
        }
        private global::System.Int32 _callinsourceid;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String artname
        {
            get
            {
                return _artname;
            }
            set
            {
                this.ReportPropertyChanging("artname");
                // artname, artphone, artemail and artNotes are separate nullable strings with no
                // checks beyond allowing null.
                this._artname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artname");
            }
        }
        private global::System.String _artname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String artphone
        {
            get
            {
                return _artphone;
            }
            set
            {
                this.ReportPropertyChanging("artphone");
                this._artphone = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artphone");
            }
        }
        private global::System.String _artphone;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String artemail
        {
            get
            {
                return _artemail;
            }
            set
            {
                this.ReportPropertyChanging("artemail");
                this._artemail = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artemail");
            }
        }
        private global::System.String _artemail;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> clientdate
        {
            get
            {
                return _clientdate;
            }
            set
            {
                this.ReportPropertyChanging("clientdate");
                // clientdate is a nullable DateTime that nothing in this class links to
                // date_created or dateassigned.
                this._clientdate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("clientdate");
            }
        }
        private Nullable<global::System.DateTime> _clientdate;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                this.ReportPropertyChanging("categorygroupid");
                // categorygroupid, territory_id and parent_id are nullable ints, so each
                // distinguishes no value (null) from a value of 0.
                this._categorygroupid = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("categorygroupid");
            }
        }
        private Nullable<global::System.Int32> _categorygroupid;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> territory_id
        {
            get
            {
                return _territory_id;
            }
            set
            {
                this.ReportPropertyChanging("territory_id");
                this._territory_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("territory_id");
            }
        }
        private Nullable<global::System.Int32> _territory_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Int32> parent_id
        {
            get
            {
                return _parent_id;
            }
            set
            {
                this.ReportPropertyChanging("parent_id");
                this._parent_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("parent_id");
            }
        }
        private Nullable<global::System.Int32> _parent_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String language
        {
            get
            {
                return _language;
            }
            set
            {
                this.ReportPropertyChanging("language");
                // language is a free-form nullable string; no culture or code format is checked
                // here.
                this._language = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("language");
            }
        }
        private global::System.String _language;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String artNotes
        {
            get
            {
                return _artNotes;
            }
            set
            {
                this.ReportPropertyChanging("artNotes");
                this._artNotes = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("artNotes");
            }
        }
        private global::System.String _artNotes;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String contractAcctNumber
        {
            get
            {
                return _contractAcctNumber;
            }
            set
            {
                this.ReportPropertyChanging("contractAcctNumber");
                // contractAcctNumber is kept as a string, so leading zeros and non-digit
                // characters survive unchanged.
                this._contractAcctNumber = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("contractAcctNumber");
            }
        }
        private global::System.String _contractAcctNumber;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Decimal> cPCContractRate
        {
            get
            {
                return _cPCContractRate;
            }
            set
            {
                this.ReportPropertyChanging("cPCContractRate");
                // Nullable<decimal> keeps the exact decimal given, for example 0.25m stays 0.25m,
                // and null when no rate is set; no scale or range check is applied here.
                this._cPCContractRate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("cPCContractRate");
            }
        }
        private Nullable<global::System.Decimal> _cPCContractRate;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String l_fname
        {
            get
            {
                return _l_fname;
            }
            set
            {
                this.ReportPropertyChanging("l_fname");
                // l_fname uses the non-null overload, so l_fname = null throws, while l_lname just
                // below accepts null.
                this._l_fname = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("l_fname");
            }
        }
        private global::System.String _l_fname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String l_lname
        {
            get
            {
                return _l_lname;
            }
            set
            {
                this.ReportPropertyChanging("l_lname");
                this._l_lname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("l_lname");
            }
        }
        private global::System.String _l_lname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String display
        {
            get
            {
                return _display;
            }
            set
            {
                this.ReportPropertyChanging("display");
                // display is required, so writing null here throws in the same way as DS.
                this._display = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("display");
            }
        }
        private global::System.String _display;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String s_fname
        {
            get
            {
                return _s_fname;
            }
            set
            {
                this.ReportPropertyChanging("s_fname");
                // s_fname mirrors l_fname: required and rejecting null, while its partner s_lname
                // accepts null.
                this._s_fname = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("s_fname");
            }
        }
        private global::System.String _s_fname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String s_lname
        {
            get
            {
                return _s_lname;
            }
            set
            {
                this.ReportPropertyChanging("s_lname");
                this._s_lname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("s_lname");
            }
        }
        private global::System.String _s_lname;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 su_id
        {
            get
            {
                return _su_id;
            }
            set
            {
                this.ReportPropertyChanging("su_id");
                // su_id is a required int and one of the factory parameters, stored without a
                // range check.
                this._su_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("su_id");
            }
        }
        private global::System.Int32 _su_id;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 assignedto1
        {
            get
            {
                return _assignedto1;
            }
            set
            {
                this.ReportPropertyChanging("assignedto1");
                // assignedto1 is stored apart from assignedto; both are required and passed
                // separately to the factory, so the caller decides whether they match.
                this._assignedto1 = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("assignedto1");
            }
        }
        private global::System.Int32 _assignedto1;
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String shortname
        {
            get
            {
                return _shortname;
            }
            set
            {
                this.ReportPropertyChanging("shortname");
                // shortname is the last mapped property; it is nullable like the other trailing
                // strings and is not a factory parameter.
                this._shortname = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("shortname");
            }
        }
        private global::System.String _shortname;

        #endregion

   /// <summary>
   /// Read-only and computed from id on every read, so it always reflects the current id with no
   /// storage of its own. It carries neither EdmScalarPropertyAttribute nor DataMemberAttribute, so
   /// the model does not map it, the data-contract serializer does not write it, and reading it
   /// raises no change notification.
   /// </summary>
   public int EntityId
        {
            get { return this.id; }
        }
    }
}
