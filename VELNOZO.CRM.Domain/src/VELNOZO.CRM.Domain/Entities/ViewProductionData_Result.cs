/*
 * Holds one row of the ViewProductionData_Result complex type from the Entity Framework model
 * namespace brateviaModel, as a ComplexObject with one scalar property per column. Every property
 * setter runs the same five steps in the same order: the partial OnXChanging hook with the
 * incoming value, ReportPropertyChanging with the property name, checking and storing through
 * StructuralObject.SetValidValue, ReportPropertyChanged, and then the partial OnXChanged hook.
 * CreateViewProductionData_Result fills exactly the properties marked IsNullable=false and leaves
 * every nullable one untouched. The DataContract and DataMember attributes put every property into
 * DataContractSerializer output with object references preserved, and EntityId exposes the id
 * property through IEntity<int>.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;

namespace VELNOZO.CRM.Domain
{
    [Serializable]
    [DataContract(IsReference = true)]
    [EdmComplexType(NamespaceName = "brateviaModel", Name = "ViewProductionData_Result")]
    public partial class ViewProductionData_Result :  ComplexObject, IEntity<int>
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new ViewProductionData_Result object.
        /// </summary>
        /// <param name="shid">Initial value of the shid property.</param>
        /// <param name="pid">Initial value of the pid property.</param>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="salesdetail_id">Initial value of the salesdetail_id property.</param>
        /// <param name="active">Initial value of the active property.</param>
        /// <param name="id1">Initial value of the id1 property.</param>
        /// <param name="salesheader_id">Initial value of the salesheader_id property.</param>
        /// <param name="release_id">Initial value of the release_id property.</param>
        /// <param name="archive">Initial value of the archive property.</param>
        /// <param name="id2">Initial value of the id2 property.</param>
        /// <param name="lead_id">Initial value of the lead_id property.</param>
        /// <param name="assignedto">Initial value of the assignedto property.</param>
        /// <param name="sh_status">Initial value of the sh_status property.</param>
        /// <param name="dS">Initial value of the DS property.</param>
        /// <param name="dO">Initial value of the DO property.</param>
        /// <param name="cS">Initial value of the CS property.</param>
        /// <param name="sPJ">Initial value of the SPJ property.</param>
        /// <param name="category_id">Initial value of the category_id property.</param>
        /// <param name="exclusive1">Initial value of the exclusive1 property.</param>
        /// <param name="date_created">Initial value of the date_created property.</param>
        /// <param name="archive1">Initial value of the archive1 property.</param>
        /// <param name="active2">Initial value of the active2 property.</param>
        /// <param name="leadclientstatusID">Initial value of the leadclientstatusID property.</param>
        /// <param name="id3">Initial value of the id3 property.</param>
        /// <param name="archive_id">Initial value of the archive_id property.</param>
        /// <param name="callinsourceid">Initial value of the callinsourceid property.</param>
        /// <param name="id4">Initial value of the id4 property.</param>
        /// <param name="category">Initial value of the category property.</param>
        /// <param name="active4">Initial value of the active4 property.</param>
        /// <param name="id5">Initial value of the id5 property.</param>
        /// <param name="page">Initial value of the page property.</param>
        /// <param name="active5">Initial value of the active5 property.</param>
        public static ViewProductionData_Result CreateViewProductionData_Result(global::System.Int32 shid, global::System.Int32 pid, global::System.Int32 id, global::System.Int32 salesdetail_id, global::System.String active, global::System.Int32 id1, global::System.Int32 salesheader_id, global::System.Int32 release_id, global::System.Int32 archive, global::System.Int32 id2, global::System.Int32 lead_id, global::System.Int32 assignedto, global::System.Int32 sh_status, global::System.String dS, global::System.String dO, global::System.String cS, global::System.String sPJ, global::System.Int32 category_id, global::System.String exclusive1, global::System.DateTime date_created, global::System.String archive1, global::System.String active2, global::System.Int32 leadclientstatusID, global::System.Int32 id3, global::System.Int32 archive_id, global::System.Int32 callinsourceid, global::System.Int32 id4, global::System.String category, global::System.String active4, global::System.Int32 id5, global::System.String page, global::System.String active5)
        {
            // Starts from a new instance and assigns each argument through its public setter
            // rather than its backing field, so every assignment here goes through the same hooks,
            // change notifications and null checks that later edits do.
            ViewProductionData_Result viewProductionData_Result = new ViewProductionData_Result();
            // The assignments run in parameter order. If one of them throws, the exception leaves
            // the method and the partly filled object is never returned, so a caller never
            // receives an instance with only some of its required members set.
            viewProductionData_Result.shid = shid;
            viewProductionData_Result.pid = pid;
            // id is the value that EntityId later returns, so callers that rely on EntityId must
            // pass the intended identifier here. Nothing in this method compares it with id1
            // through id5, which are separate arguments.
            viewProductionData_Result.id = id;
            viewProductionData_Result.salesdetail_id = salesdetail_id;
            // active is the first non-nullable string assigned here. Passing null makes
            // SetValidValue throw a ConstraintException inside the setter, and that exception ends
            // the whole factory call.
            viewProductionData_Result.active = active;
            viewProductionData_Result.id1 = id1;
            viewProductionData_Result.salesheader_id = salesheader_id;
            viewProductionData_Result.release_id = release_id;
            // archive is an int here, while archive1 further down is a string. They are separate
            // members, and neither value is converted into the other.
            viewProductionData_Result.archive = archive;
            viewProductionData_Result.id2 = id2;
            viewProductionData_Result.lead_id = lead_id;
            viewProductionData_Result.assignedto = assignedto;
            viewProductionData_Result.sh_status = sh_status;
            // DS, DO, CS and SPJ are all IsNullable=false strings, so each of these four lines
            // rejects a null argument the same way active does, and the first null among them
            // stops the method.
            viewProductionData_Result.DS = dS;
            viewProductionData_Result.DO = dO;
            viewProductionData_Result.CS = cS;
            viewProductionData_Result.SPJ = sPJ;
            viewProductionData_Result.category_id = category_id;
            viewProductionData_Result.exclusive1 = exclusive1;
            // date_created is the only DateTime parameter. As a value type it cannot be null, so
            // the factory stores whatever value the caller passes, including DateTime.MinValue,
            // without a check.
            viewProductionData_Result.date_created = date_created;
            viewProductionData_Result.archive1 = archive1;
            viewProductionData_Result.active2 = active2;
            viewProductionData_Result.leadclientstatusID = leadclientstatusID;
            viewProductionData_Result.id3 = id3;
            viewProductionData_Result.archive_id = archive_id;
            viewProductionData_Result.callinsourceid = callinsourceid;
            viewProductionData_Result.id4 = id4;
            // category is a non-nullable string, while category_id above is an int. categorygroup
            // and categorygroupid are nullable ints that this method never sets.
            viewProductionData_Result.category = category;
            viewProductionData_Result.active4 = active4;
            viewProductionData_Result.id5 = id5;
            viewProductionData_Result.page = page;
            viewProductionData_Result.active5 = active5;
            // Nullable members such as shortname, rep_id, total or statusx are never assigned
            // above, so the returned object holds whatever those members held when the instance
            // was created.
            return viewProductionData_Result;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// shid opens the property list. Every property here carries EntityKeyProperty=false, so
        /// the complex type declares no key members. IsNullable=false matches shid being one of the
        /// factory's parameters.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int shid
        {
            get
            {
                // Getters return the backing field directly, with no hook and no notification, so
                // reading any property has no side effects and can be repeated freely.
                return _shid;
            }
            set
            {
                // The Changing hook runs first, while _shid still holds the old value, so an
                // implementation can compare the old and new numbers. Because it returns nothing,
                // the only way it can stop the assignment is to throw.
                OnshidChanging(value);
                // The literal "shid" is the name that listeners receive. It must stay equal to the
                // property name if the property is renamed, or handlers that match on the name
                // will miss the change.
                ReportPropertyChanging("shid");
                // For an int, SetValidValue returns the value unchanged. There is no range check,
                // so zero, negative numbers and int.MaxValue are all stored as given.
                _shid = StructuralObject.SetValidValue(value);
                // ReportPropertyChanged fires only after the field holds the new value, so a
                // handler that reads shid sees the updated number rather than the old one.
                ReportPropertyChanged("shid");
                // The Changed hook runs last and sees the stored value. The setter makes no
                // equality test, so assigning the same number again still runs all five steps and
                // raises both notifications.
                OnshidChanged();
            }
        }
        /// <summary>
        /// An int field reads 0 until something assigns it. Code in another part of the class that
        /// writes this field directly would skip both hooks and both notifications.
        /// </summary>
        private int _shid;
        /// <summary>
        /// C# removes every call to a partial method that has no implementing declaration,
        /// including the evaluation of its arguments. The hook therefore costs nothing unless
        /// another part of the class implements it.
        /// </summary>
        partial void OnshidChanging(int value);
        partial void OnshidChanged();
    
        /// <summary>
        /// shortname is a nullable string that the factory leaves unset. The true passed as the
        /// second argument to SetValidValue in its setter is what allows null here.
        /// </summary>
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
                OnshortnameChanging(value);
                ReportPropertyChanging("shortname");
                // With isNullable set to true, SetValidValue accepts null and returns the string
                // exactly as given. It does not trim the string or limit its length.
                _shortname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("shortname");
                OnshortnameChanged();
            }
        }
        private string _shortname;
        partial void OnshortnameChanging(string value);
        partial void OnshortnameChanged();
    
        /// <summary>
        /// pid is a non-nullable int set by the factory. On an instance where it was never assigned
        /// it reads 0, and this class cannot tell that apart from an explicit 0.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int pid
        {
            get
            {
                return _pid;
            }
            set
            {
                OnpidChanging(value);
                ReportPropertyChanging("pid");
                _pid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("pid");
                OnpidChanged();
            }
        }
        private int _pid;
        partial void OnpidChanging(int value);
        partial void OnpidChanged();
    
        /// <summary>
        /// id is the member that EntityId reads, yet its attribute still says
        /// EntityKeyProperty=false. The identity exposed through IEntity&lt;int&gt; therefore comes
        /// from this class alone, not from a key in the model.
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
                OnidChanging(value);
                ReportPropertyChanging("id");
                // Changing id also changes what EntityId returns, but only the name "id" is
                // reported. No separate notification is raised for EntityId, so a handler watching
                // EntityId by name never fires.
                _id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id");
                OnidChanged();
            }
        }
        private int _id;
        partial void OnidChanging(int value);
        partial void OnidChanged();
    
        /// <summary>
        /// salesdetail_id is a non-nullable int. Nothing in this class relates it to any other
        /// member, and any int value is accepted and stored.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int salesdetail_id
        {
            get
            {
                return _salesdetail_id;
            }
            set
            {
                Onsalesdetail_idChanging(value);
                ReportPropertyChanging("salesdetail_id");
                _salesdetail_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("salesdetail_id");
                Onsalesdetail_idChanged();
            }
        }
        private int _salesdetail_id;
        partial void Onsalesdetail_idChanging(int value);
        partial void Onsalesdetail_idChanged();
    
        /// <summary>
        /// art_in and art_so are separate nullable strings with no link between them in this class.
        /// Setting one never changes, clears or checks the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string art_in
        {
            get
            {
                return _art_in;
            }
            set
            {
                Onart_inChanging(value);
                ReportPropertyChanging("art_in");
                _art_in = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("art_in");
                Onart_inChanged();
            }
        }
        private string _art_in;
        partial void Onart_inChanging(string value);
        partial void Onart_inChanged();
    
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string art_so
        {
            get
            {
                return _art_so;
            }
            set
            {
                Onart_soChanging(value);
                ReportPropertyChanging("art_so");
                _art_so = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("art_so");
                Onart_soChanged();
            }
        }
        private string _art_so;
        partial void Onart_soChanging(string value);
        partial void Onart_soChanged();
    
        /// <summary>
        /// approval is a nullable string rather than a bool. Whatever text is assigned is stored
        /// unchanged and is not interpreted anywhere in this class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string approval
        {
            get
            {
                return _approval;
            }
            set
            {
                OnapprovalChanging(value);
                ReportPropertyChanging("approval");
                _approval = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("approval");
                OnapprovalChanged();
            }
        }
        private string _approval;
        partial void OnapprovalChanging(string value);
        partial void OnapprovalChanged();
    
        /// <summary>
        /// proof is a nullable string with the same setter order as the others. A null assignment
        /// is accepted and raises both notifications just like a non-null one.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string proof
        {
            get
            {
                return _proof;
            }
            set
            {
                OnproofChanging(value);
                ReportPropertyChanging("proof");
                _proof = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("proof");
                OnproofChanged();
            }
        }
        private string _proof;
        partial void OnproofChanging(string value);
        partial void OnproofChanged();
    
        /// <summary>
        /// rep is a nullable string, while rep_id below is a nullable int. The class keeps them
        /// independently, so setting one leaves the other as it was.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string rep
        {
            get
            {
                return _rep;
            }
            set
            {
                OnrepChanging(value);
                ReportPropertyChanging("rep");
                _rep = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("rep");
                OnrepChanged();
            }
        }
        private string _rep;
        partial void OnrepChanging(string value);
        partial void OnrepChanged();
    
        /// <summary>
        /// rep_id is a Nullable&lt;int&gt;. Null is a legal value here, and SetValidValue passes
        /// both null and numbers through unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> rep_id
        {
            get
            {
                return _rep_id;
            }
            set
            {
                Onrep_idChanging(value);
                ReportPropertyChanging("rep_id");
                _rep_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rep_id");
                Onrep_idChanged();
            }
        }
        private Nullable<int> _rep_id;
        partial void Onrep_idChanging(Nullable<int> value);
        partial void Onrep_idChanged();
    
        /// <summary>
        /// dateassigned is a nullable DateTime, distinct from dateassigned1 further down, which has
        /// the same type. The two are stored in different fields and reported under different
        /// names.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> dateassigned
        {
            get
            {
                return _dateassigned;
            }
            set
            {
                OndateassignedChanging(value);
                ReportPropertyChanging("dateassigned");
                // SetValidValue returns the DateTime as given, including its Kind, so no time-zone
                // or precision conversion happens when this property is assigned.
                _dateassigned = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("dateassigned");
                OndateassignedChanged();
            }
        }
        private Nullable<global::System.DateTime> _dateassigned;
        partial void OndateassignedChanging(Nullable<global::System.DateTime> value);
        partial void OndateassignedChanged();
    
        /// <summary>
        /// due is typed as a nullable string, not a date. Sorting or comparing due values as dates
        /// needs parsing outside this class, because text order differs from date order.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string due
        {
            get
            {
                return _due;
            }
            set
            {
                OndueChanging(value);
                ReportPropertyChanging("due");
                _due = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("due");
                OndueChanged();
            }
        }
        private string _due;
        partial void OndueChanging(string value);
        partial void OndueChanged();
    
        /// <summary>
        /// status is a nullable int. sh_status is a separate non-nullable int and statusx another
        /// nullable int, and none of the three is derived from the others.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> status
        {
            get
            {
                return _status;
            }
            set
            {
                OnstatusChanging(value);
                ReportPropertyChanging("status");
                _status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("status");
                OnstatusChanged();
            }
        }
        private Nullable<int> _status;
        partial void OnstatusChanging(Nullable<int> value);
        partial void OnstatusChanged();
    
        /// <summary>
        /// comment is a nullable string. Like the other free-text members, it is stored without
        /// length or content checks, and null is allowed.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string comment
        {
            get
            {
                return _comment;
            }
            set
            {
                OncommentChanging(value);
                ReportPropertyChanging("comment");
                _comment = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("comment");
                OncommentChanged();
            }
        }
        private string _comment;
        partial void OncommentChanging(string value);
        partial void OncommentChanged();
    
        /// <summary>
        /// active is non-nullable, unlike active1 and active3. The false passed to SetValidValue in
        /// its setter makes a null assignment throw.
        /// </summary>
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
                // On a null assignment, OnactiveChanging and ReportPropertyChanging have already
                // run by the time SetValidValue throws. The field then keeps its old value, and no
                // Changed notification or Changed hook follows.
                OnactiveChanging(value);
                ReportPropertyChanging("active");
                // With isNullable set to false, SetValidValue throws
                // System.Data.ConstraintException when the value is null. Any non-null string is
                // returned and stored unchanged.
                _active = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active");
                OnactiveChanged();
            }
        }
        private string _active;
        partial void OnactiveChanging(string value);
        partial void OnactiveChanged();
    
        /// <summary>
        /// artso_method is a nullable string, separate from art_so above. Nothing in this class
        /// keeps the two in step.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string artso_method
        {
            get
            {
                return _artso_method;
            }
            set
            {
                Onartso_methodChanging(value);
                ReportPropertyChanging("artso_method");
                _artso_method = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artso_method");
                Onartso_methodChanged();
            }
        }
        private string _artso_method;
        partial void Onartso_methodChanging(string value);
        partial void Onartso_methodChanged();
    
        /// <summary>
        /// id1 through id5 are independent non-nullable ints that the factory fills. None of them
        /// feeds EntityId, which reads only id.
        /// </summary>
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
                Onid1Changing(value);
                ReportPropertyChanging("id1");
                _id1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id1");
                Onid1Changed();
            }
        }
        private int _id1;
        partial void Onid1Changing(int value);
        partial void Onid1Changed();
    
        /// <summary>
        /// salesheader_id is a non-nullable int, as is shid near the top. The class has no rule
        /// tying the two values together.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int salesheader_id
        {
            get
            {
                return _salesheader_id;
            }
            set
            {
                Onsalesheader_idChanging(value);
                ReportPropertyChanging("salesheader_id");
                _salesheader_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("salesheader_id");
                Onsalesheader_idChanged();
            }
        }
        private int _salesheader_id;
        partial void Onsalesheader_idChanging(int value);
        partial void Onsalesheader_idChanged();
    
        /// <summary>
        /// release_id is a non-nullable int set by the factory. Any int value is accepted, and
        /// reassigning it raises notifications under the name "release_id".
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int release_id
        {
            get
            {
                return _release_id;
            }
            set
            {
                Onrelease_idChanging(value);
                ReportPropertyChanging("release_id");
                _release_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("release_id");
                Onrelease_idChanged();
            }
        }
        private int _release_id;
        partial void Onrelease_idChanging(int value);
        partial void Onrelease_idChanged();
    
        /// <summary>
        /// adsize is a nullable decimal. SetValidValue neither rounds it nor checks its range, so
        /// the object keeps the full precision of the value that was assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> adsize
        {
            get
            {
                return _adsize;
            }
            set
            {
                OnadsizeChanging(value);
                ReportPropertyChanging("adsize");
                _adsize = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("adsize");
                OnadsizeChanged();
            }
        }
        private Nullable<decimal> _adsize;
        partial void OnadsizeChanging(Nullable<decimal> value);
        partial void OnadsizeChanged();
    
        /// <summary>
        /// pagerequest is a nullable int, while page near the end is a non-nullable string. The two
        /// are unrelated in this class.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> pagerequest
        {
            get
            {
                return _pagerequest;
            }
            set
            {
                OnpagerequestChanging(value);
                ReportPropertyChanging("pagerequest");
                _pagerequest = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("pagerequest");
                OnpagerequestChanged();
            }
        }
        private Nullable<int> _pagerequest;
        partial void OnpagerequestChanging(Nullable<int> value);
        partial void OnpagerequestChanged();
    
        /// <summary>
        /// circulation is a nullable decimal, stored with no scaling and no check that it is
        /// positive.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> circulation
        {
            get
            {
                return _circulation;
            }
            set
            {
                OncirculationChanging(value);
                ReportPropertyChanging("circulation");
                _circulation = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation");
                OncirculationChanged();
            }
        }
        private Nullable<decimal> _circulation;
        partial void OncirculationChanging(Nullable<decimal> value);
        partial void OncirculationChanged();
    
        /// <summary>
        /// rate is a nullable decimal. The class never multiplies it by adsize or circulation, and
        /// nothing updates it when they change.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> rate
        {
            get
            {
                return _rate;
            }
            set
            {
                OnrateChanging(value);
                ReportPropertyChanging("rate");
                _rate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rate");
                OnrateChanged();
            }
        }
        private Nullable<decimal> _rate;
        partial void OnrateChanging(Nullable<decimal> value);
        partial void OnrateChanged();
    
        /// <summary>
        /// subtotal, gst, total, depostit and balance are stored independently. No member here
        /// computes one from another or checks that they agree, so setting subtotal leaves total
        /// unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> subtotal
        {
            get
            {
                return _subtotal;
            }
            set
            {
                OnsubtotalChanging(value);
                ReportPropertyChanging("subtotal");
                _subtotal = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("subtotal");
                OnsubtotalChanged();
            }
        }
        private Nullable<decimal> _subtotal;
        partial void OnsubtotalChanging(Nullable<decimal> value);
        partial void OnsubtotalChanged();
    
        /// <summary>
        /// gst is a nullable decimal with the same setter steps as subtotal. It can be null even
        /// when subtotal and total hold values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> gst
        {
            get
            {
                return _gst;
            }
            set
            {
                OngstChanging(value);
                ReportPropertyChanging("gst");
                _gst = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("gst");
                OngstChanged();
            }
        }
        private Nullable<decimal> _gst;
        partial void OngstChanging(Nullable<decimal> value);
        partial void OngstChanged();
    
        /// <summary>
        /// total is a nullable decimal. Because the class does no arithmetic, a caller that wants
        /// total to equal subtotal plus gst must set all three itself.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> total
        {
            get
            {
                return _total;
            }
            set
            {
                OntotalChanging(value);
                ReportPropertyChanging("total");
                _total = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("total");
                OntotalChanged();
            }
        }
        private Nullable<decimal> _total;
        partial void OntotalChanging(Nullable<decimal> value);
        partial void OntotalChanged();
    
        /// <summary>
        /// depostit is used as spelled here. The property, the backing field, both hooks and the
        /// reported name all share this spelling, and all of them must change together if it is
        /// ever renamed.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> depostit
        {
            get
            {
                return _depostit;
            }
            set
            {
                OndepostitChanging(value);
                ReportPropertyChanging("depostit");
                _depostit = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("depostit");
                OndepostitChanged();
            }
        }
        private Nullable<decimal> _depostit;
        partial void OndepostitChanging(Nullable<decimal> value);
        partial void OndepostitChanged();
    
        /// <summary>
        /// balance is a nullable decimal. Like the other amounts, it is not recomputed when total
        /// or depostit changes.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> balance
        {
            get
            {
                return _balance;
            }
            set
            {
                OnbalanceChanging(value);
                ReportPropertyChanging("balance");
                _balance = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("balance");
                OnbalanceChanged();
            }
        }
        private Nullable<decimal> _balance;
        partial void OnbalanceChanging(Nullable<decimal> value);
        partial void OnbalanceChanged();
    
        /// <summary>
        /// active1 is a nullable string, unlike active, which rejects null. Code that treats the
        /// two alike must allow for active1 being null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string active1
        {
            get
            {
                return _active1;
            }
            set
            {
                Onactive1Changing(value);
                ReportPropertyChanging("active1");
                _active1 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("active1");
                Onactive1Changed();
            }
        }
        private string _active1;
        partial void Onactive1Changing(string value);
        partial void Onactive1Changed();
    
        /// <summary>
        /// archive is a non-nullable int, while archive1 is a non-nullable string and archive_id
        /// another int. All three are separate members.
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
                OnarchiveChanging(value);
                ReportPropertyChanging("archive");
                _archive = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive");
                OnarchiveChanged();
            }
        }
        private int _archive;
        partial void OnarchiveChanging(int value);
        partial void OnarchiveChanged();
    
        /// <summary>
        /// mailingYear is a nullable int, so a year is held as a plain number and no calendar check
        /// happens when it is assigned.
        /// </summary>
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
                OnmailingYearChanging(value);
                ReportPropertyChanging("mailingYear");
                _mailingYear = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingYear");
                OnmailingYearChanged();
            }
        }
        private Nullable<int> _mailingYear;
        partial void OnmailingYearChanging(Nullable<int> value);
        partial void OnmailingYearChanged();
    
        /// <summary>
        /// exclusive is a nullable string, while exclusive1 is non-nullable and set by the factory.
        /// Only exclusive may be left null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string exclusive
        {
            get
            {
                return _exclusive;
            }
            set
            {
                OnexclusiveChanging(value);
                ReportPropertyChanging("exclusive");
                _exclusive = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("exclusive");
                OnexclusiveChanged();
            }
        }
        private string _exclusive;
        partial void OnexclusiveChanging(string value);
        partial void OnexclusiveChanged();
    
        /// <summary>
        /// coverLogo is a nullable string stored exactly as assigned, with no format check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string coverLogo
        {
            get
            {
                return _coverLogo;
            }
            set
            {
                OncoverLogoChanging(value);
                ReportPropertyChanging("coverLogo");
                _coverLogo = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("coverLogo");
                OncoverLogoChanged();
            }
        }
        private string _coverLogo;
        partial void OncoverLogoChanging(string value);
        partial void OncoverLogoChanged();
    
        /// <summary>
        /// paymenttypedetail_id is a nullable int that the factory leaves unset. Null and any int
        /// are both accepted.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> paymenttypedetail_id
        {
            get
            {
                return _paymenttypedetail_id;
            }
            set
            {
                Onpaymenttypedetail_idChanging(value);
                ReportPropertyChanging("paymenttypedetail_id");
                _paymenttypedetail_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("paymenttypedetail_id");
                Onpaymenttypedetail_idChanged();
            }
        }
        private Nullable<int> _paymenttypedetail_id;
        partial void Onpaymenttypedetail_idChanging(Nullable<int> value);
        partial void Onpaymenttypedetail_idChanged();
    
        /// <summary>
        /// entry_date is a nullable DateTime. The class does not compare it with date_created or
        /// any other date member.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> entry_date
        {
            get
            {
                return _entry_date;
            }
            set
            {
                Onentry_dateChanging(value);
                ReportPropertyChanging("entry_date");
                _entry_date = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("entry_date");
                Onentry_dateChanged();
            }
        }
        private Nullable<global::System.DateTime> _entry_date;
        partial void Onentry_dateChanging(Nullable<global::System.DateTime> value);
        partial void Onentry_dateChanged();
    
        /// <summary>
        /// signedcontract is a nullable string, not a bool. Whatever text is assigned is kept as
        /// is.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string signedcontract
        {
            get
            {
                return _signedcontract;
            }
            set
            {
                OnsignedcontractChanging(value);
                ReportPropertyChanging("signedcontract");
                _signedcontract = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("signedcontract");
                OnsignedcontractChanged();
            }
        }
        private string _signedcontract;
        partial void OnsignedcontractChanging(string value);
        partial void OnsignedcontractChanged();
    
        /// <summary>
        /// contractdate is a nullable DateTime, independent of contractNumber and
        /// contractAcctNumber.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> contractdate
        {
            get
            {
                return _contractdate;
            }
            set
            {
                OncontractdateChanging(value);
                ReportPropertyChanging("contractdate");
                _contractdate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractdate");
                OncontractdateChanged();
            }
        }
        private Nullable<global::System.DateTime> _contractdate;
        partial void OncontractdateChanging(Nullable<global::System.DateTime> value);
        partial void OncontractdateChanged();
    
        /// <summary>
        /// contractNumber is a nullable int, while contractAcctNumber further down is a nullable
        /// string. The two are not cross-checked.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> contractNumber
        {
            get
            {
                return _contractNumber;
            }
            set
            {
                OncontractNumberChanging(value);
                ReportPropertyChanging("contractNumber");
                _contractNumber = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractNumber");
                OncontractNumberChanged();
            }
        }
        private Nullable<int> _contractNumber;
        partial void OncontractNumberChanging(Nullable<int> value);
        partial void OncontractNumberChanged();
    
        /// <summary>
        /// trackingNumber is a nullable string, so leading zeros or letters in it survive
        /// assignment unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string trackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                OntrackingNumberChanging(value);
                ReportPropertyChanging("trackingNumber");
                _trackingNumber = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("trackingNumber");
                OntrackingNumberChanged();
            }
        }
        private string _trackingNumber;
        partial void OntrackingNumberChanging(string value);
        partial void OntrackingNumberChanged();
    
        /// <summary>
        /// id2 is a non-nullable int set by the factory and unrelated to EntityId.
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
                Onid2Changing(value);
                ReportPropertyChanging("id2");
                _id2 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id2");
                Onid2Changed();
            }
        }
        private int _id2;
        partial void Onid2Changing(int value);
        partial void Onid2Changed();
    
        /// <summary>
        /// lead_id is a non-nullable int. The factory requires it, and any int value is accepted.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int lead_id
        {
            get
            {
                return _lead_id;
            }
            set
            {
                Onlead_idChanging(value);
                ReportPropertyChanging("lead_id");
                _lead_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("lead_id");
                Onlead_idChanged();
            }
        }
        private int _lead_id;
        partial void Onlead_idChanging(int value);
        partial void Onlead_idChanged();
    
        /// <summary>
        /// assignedto is a non-nullable int, while dateassigned and dateassigned1 are nullable
        /// DateTimes. Setting one of these does not touch the others.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int assignedto
        {
            get
            {
                return _assignedto;
            }
            set
            {
                OnassignedtoChanging(value);
                ReportPropertyChanging("assignedto");
                _assignedto = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("assignedto");
                OnassignedtoChanged();
            }
        }
        private int _assignedto;
        partial void OnassignedtoChanging(int value);
        partial void OnassignedtoChanged();
    
        /// <summary>
        /// dateassigned1 has the same type and setter steps as dateassigned but its own field and
        /// its own reported name.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> dateassigned1
        {
            get
            {
                return _dateassigned1;
            }
            set
            {
                Ondateassigned1Changing(value);
                ReportPropertyChanging("dateassigned1");
                _dateassigned1 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("dateassigned1");
                Ondateassigned1Changed();
            }
        }
        private Nullable<global::System.DateTime> _dateassigned1;
        partial void Ondateassigned1Changing(Nullable<global::System.DateTime> value);
        partial void Ondateassigned1Changed();
    
        /// <summary>
        /// sh_status is a non-nullable int, so unlike status and statusx it can never hold null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int sh_status
        {
            get
            {
                return _sh_status;
            }
            set
            {
                Onsh_statusChanging(value);
                ReportPropertyChanging("sh_status");
                _sh_status = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("sh_status");
                Onsh_statusChanged();
            }
        }
        private int _sh_status;
        partial void Onsh_statusChanging(int value);
        partial void Onsh_statusChanged();
    
        /// <summary>
        /// DS, DO, CS and SPJ are non-nullable strings. Each setter passes false to SetValidValue,
        /// so null throws, and any other string is stored unchanged.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string DS
        {
            get
            {
                return _DS;
            }
            set
            {
                OnDSChanging(value);
                ReportPropertyChanging("DS");
                // A null here throws after OnDSChanging and ReportPropertyChanging have already
                // run, leaving _DS with its previous value.
                _DS = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("DS");
                OnDSChanged();
            }
        }
        private string _DS;
        partial void OnDSChanging(string value);
        partial void OnDSChanged();
    
        /// <summary>
        /// DO follows the same null rule as DS. Its reported name is the two-letter string "DO".
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string DO
        {
            get
            {
                return _DO;
            }
            set
            {
                OnDOChanging(value);
                ReportPropertyChanging("DO");
                _DO = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("DO");
                OnDOChanged();
            }
        }
        private string _DO;
        partial void OnDOChanging(string value);
        partial void OnDOChanged();
    
        /// <summary>
        /// CS is another non-nullable string required by the factory.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string CS
        {
            get
            {
                return _CS;
            }
            set
            {
                OnCSChanging(value);
                ReportPropertyChanging("CS");
                _CS = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("CS");
                OnCSChanged();
            }
        }
        private string _CS;
        partial void OnCSChanging(string value);
        partial void OnCSChanged();
    
        /// <summary>
        /// SPJ is the last of the four non-nullable string columns that the factory requires
        /// together.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string SPJ
        {
            get
            {
                return _SPJ;
            }
            set
            {
                OnSPJChanging(value);
                ReportPropertyChanging("SPJ");
                _SPJ = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("SPJ");
                OnSPJChanged();
            }
        }
        private string _SPJ;
        partial void OnSPJChanging(string value);
        partial void OnSPJChanged();
    
        /// <summary>
        /// category_id is a non-nullable int, separate from the category string near the end.
        /// Changing one does not update the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int category_id
        {
            get
            {
                return _category_id;
            }
            set
            {
                Oncategory_idChanging(value);
                ReportPropertyChanging("category_id");
                _category_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("category_id");
                Oncategory_idChanged();
            }
        }
        private int _category_id;
        partial void Oncategory_idChanging(int value);
        partial void Oncategory_idChanged();
    
        /// <summary>
        /// exclusive1 rejects null, unlike exclusive. The factory must receive a non-null string
        /// for it.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string exclusive1
        {
            get
            {
                return _exclusive1;
            }
            set
            {
                Onexclusive1Changing(value);
                ReportPropertyChanging("exclusive1");
                _exclusive1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("exclusive1");
                Onexclusive1Changed();
            }
        }
        private string _exclusive1;
        partial void Onexclusive1Changing(string value);
        partial void Onexclusive1Changed();
    
        /// <summary>
        /// date_created is the only non-nullable DateTime. SetValidValue returns it unchanged, and
        /// an instance where it was never assigned reads DateTime.MinValue.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public global::System.DateTime date_created
        {
            get
            {
                return _date_created;
            }
            set
            {
                Ondate_createdChanging(value);
                ReportPropertyChanging("date_created");
                _date_created = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("date_created");
                Ondate_createdChanged();
            }
        }
        private global::System.DateTime _date_created;
        partial void Ondate_createdChanging(global::System.DateTime value);
        partial void Ondate_createdChanged();
    
        /// <summary>
        /// stage is a nullable string stored without any check against a set of allowed values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string stage
        {
            get
            {
                return _stage;
            }
            set
            {
                OnstageChanging(value);
                ReportPropertyChanging("stage");
                _stage = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("stage");
                OnstageChanged();
            }
        }
        private string _stage;
        partial void OnstageChanging(string value);
        partial void OnstageChanged();
    
        /// <summary>
        /// archive1 is a non-nullable string, while archive is an int. A null assignment here
        /// throws a ConstraintException.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string archive1
        {
            get
            {
                return _archive1;
            }
            set
            {
                Onarchive1Changing(value);
                ReportPropertyChanging("archive1");
                _archive1 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("archive1");
                Onarchive1Changed();
            }
        }
        private string _archive1;
        partial void Onarchive1Changing(string value);
        partial void Onarchive1Changed();
    
        /// <summary>
        /// active2 is non-nullable and required by the factory, unlike active1 and active3.
        /// </summary>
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
                Onactive2Changing(value);
                ReportPropertyChanging("active2");
                _active2 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active2");
                Onactive2Changed();
            }
        }
        private string _active2;
        partial void Onactive2Changing(string value);
        partial void Onactive2Changed();
    
        /// <summary>
        /// notes is a nullable free-text string, separate from comment and artNotes.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string notes
        {
            get
            {
                return _notes;
            }
            set
            {
                OnnotesChanging(value);
                ReportPropertyChanging("notes");
                _notes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("notes");
                OnnotesChanged();
            }
        }
        private string _notes;
        partial void OnnotesChanging(string value);
        partial void OnnotesChanged();
    
        /// <summary>
        /// leadclientstatusID is a non-nullable int. It reads 0 until it is assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int leadclientstatusID
        {
            get
            {
                return _leadclientstatusID;
            }
            set
            {
                OnleadclientstatusIDChanging(value);
                ReportPropertyChanging("leadclientstatusID");
                _leadclientstatusID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadclientstatusID");
                OnleadclientstatusIDChanged();
            }
        }
        private int _leadclientstatusID;
        partial void OnleadclientstatusIDChanging(int value);
        partial void OnleadclientstatusIDChanged();
    
        /// <summary>
        /// id3 is a non-nullable int set by the factory and never read by EntityId.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id3
        {
            get
            {
                return _id3;
            }
            set
            {
                Onid3Changing(value);
                ReportPropertyChanging("id3");
                _id3 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id3");
                Onid3Changed();
            }
        }
        private int _id3;
        partial void Onid3Changing(int value);
        partial void Onid3Changed();
    
        /// <summary>
        /// loggedby is a nullable int, paired in name only with datelogged below. The class does
        /// not set one when the other changes.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> loggedby
        {
            get
            {
                return _loggedby;
            }
            set
            {
                OnloggedbyChanging(value);
                ReportPropertyChanging("loggedby");
                _loggedby = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("loggedby");
                OnloggedbyChanged();
            }
        }
        private Nullable<int> _loggedby;
        partial void OnloggedbyChanging(Nullable<int> value);
        partial void OnloggedbyChanged();
    
        /// <summary>
        /// datelogged is a nullable DateTime, stored without a time-zone conversion.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> datelogged
        {
            get
            {
                return _datelogged;
            }
            set
            {
                OndateloggedChanging(value);
                ReportPropertyChanging("datelogged");
                _datelogged = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("datelogged");
                OndateloggedChanged();
            }
        }
        private Nullable<global::System.DateTime> _datelogged;
        partial void OndateloggedChanging(Nullable<global::System.DateTime> value);
        partial void OndateloggedChanged();
    
        /// <summary>
        /// companyname and the contact members after it, through email, are all nullable strings.
        /// None of them is validated for format, so any text or null is stored.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                OncompanynameChanging(value);
                ReportPropertyChanging("companyname");
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
                OncompanynameChanged();
            }
        }
        private string _companyname;
        partial void OncompanynameChanging(string value);
        partial void OncompanynameChanged();
    
        /// <summary>
        /// contactname is a nullable string independent of companyname.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string contactname
        {
            get
            {
                return _contactname;
            }
            set
            {
                OncontactnameChanging(value);
                ReportPropertyChanging("contactname");
                _contactname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contactname");
                OncontactnameChanged();
            }
        }
        private string _contactname;
        partial void OncontactnameChanging(string value);
        partial void OncontactnameChanged();
    
        /// <summary>
        /// address is a nullable string. It is not split or normalised on assignment.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string address
        {
            get
            {
                return _address;
            }
            set
            {
                OnaddressChanging(value);
                ReportPropertyChanging("address");
                _address = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("address");
                OnaddressChanged();
            }
        }
        private string _address;
        partial void OnaddressChanging(string value);
        partial void OnaddressChanged();
    
        /// <summary>
        /// city is a nullable string with the standard setter steps.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string city
        {
            get
            {
                return _city;
            }
            set
            {
                OncityChanging(value);
                ReportPropertyChanging("city");
                _city = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("city");
                OncityChanged();
            }
        }
        private string _city;
        partial void OncityChanging(string value);
        partial void OncityChanged();
    
        /// <summary>
        /// province is a nullable string, with no check against a list of values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string province
        {
            get
            {
                return _province;
            }
            set
            {
                OnprovinceChanging(value);
                ReportPropertyChanging("province");
                _province = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("province");
                OnprovinceChanged();
            }
        }
        private string _province;
        partial void OnprovinceChanging(string value);
        partial void OnprovinceChanged();
    
        /// <summary>
        /// postalcode is stored as a string, so spacing and letter case are kept exactly as given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string postalcode
        {
            get
            {
                return _postalcode;
            }
            set
            {
                OnpostalcodeChanging(value);
                ReportPropertyChanging("postalcode");
                _postalcode = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("postalcode");
                OnpostalcodeChanged();
            }
        }
        private string _postalcode;
        partial void OnpostalcodeChanging(string value);
        partial void OnpostalcodeChanged();
    
        /// <summary>
        /// phone1 and phone2 are separate nullable strings, with no digit or length check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                Onphone1Changing(value);
                ReportPropertyChanging("phone1");
                _phone1 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone1");
                Onphone1Changed();
            }
        }
        private string _phone1;
        partial void Onphone1Changing(string value);
        partial void Onphone1Changed();
    
        /// <summary>
        /// phone2 can be set or cleared without affecting phone1 or MobilePhone.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                Onphone2Changing(value);
                ReportPropertyChanging("phone2");
                _phone2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("phone2");
                Onphone2Changed();
            }
        }
        private string _phone2;
        partial void Onphone2Changing(string value);
        partial void Onphone2Changed();
    
        /// <summary>
        /// fax is a nullable string with the same setter steps as the phone members.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string fax
        {
            get
            {
                return _fax;
            }
            set
            {
                OnfaxChanging(value);
                ReportPropertyChanging("fax");
                _fax = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("fax");
                OnfaxChanged();
            }
        }
        private string _fax;
        partial void OnfaxChanging(string value);
        partial void OnfaxChanged();
    
        /// <summary>
        /// email is a nullable string, separate from email2 and artemail. No address-format check
        /// happens here.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                OnemailChanging(value);
                ReportPropertyChanging("email");
                _email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email");
                OnemailChanged();
            }
        }
        private string _email;
        partial void OnemailChanging(string value);
        partial void OnemailChanged();
    
        /// <summary>
        /// area is a nullable int. Null and 0 remain distinct values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> area
        {
            get
            {
                return _area;
            }
            set
            {
                OnareaChanging(value);
                ReportPropertyChanging("area");
                _area = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("area");
                OnareaChanged();
            }
        }
        private Nullable<int> _area;
        partial void OnareaChanging(Nullable<int> value);
        partial void OnareaChanged();
    
        /// <summary>
        /// leadsource is a nullable int, unrelated in this class to the non-nullable
        /// callinsourceid.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> leadsource
        {
            get
            {
                return _leadsource;
            }
            set
            {
                OnleadsourceChanging(value);
                ReportPropertyChanging("leadsource");
                _leadsource = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("leadsource");
                OnleadsourceChanged();
            }
        }
        private Nullable<int> _leadsource;
        partial void OnleadsourceChanging(Nullable<int> value);
        partial void OnleadsourceChanged();
    
        /// <summary>
        /// meetingdatetime is a nullable DateTime holding both date and time in a single value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> meetingdatetime
        {
            get
            {
                return _meetingdatetime;
            }
            set
            {
                OnmeetingdatetimeChanging(value);
                ReportPropertyChanging("meetingdatetime");
                _meetingdatetime = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("meetingdatetime");
                OnmeetingdatetimeChanged();
            }
        }
        private Nullable<global::System.DateTime> _meetingdatetime;
        partial void OnmeetingdatetimeChanging(Nullable<global::System.DateTime> value);
        partial void OnmeetingdatetimeChanged();
    
        /// <summary>
        /// submit is a nullable string, not a bool or a date.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string submit
        {
            get
            {
                return _submit;
            }
            set
            {
                OnsubmitChanging(value);
                ReportPropertyChanging("submit");
                _submit = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("submit");
                OnsubmitChanged();
            }
        }
        private string _submit;
        partial void OnsubmitChanging(string value);
        partial void OnsubmitChanged();
    
        /// <summary>
        /// archive_id is a non-nullable int required by the factory, separate from archive and
        /// archive1.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int archive_id
        {
            get
            {
                return _archive_id;
            }
            set
            {
                Onarchive_idChanging(value);
                ReportPropertyChanging("archive_id");
                _archive_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive_id");
                Onarchive_idChanged();
            }
        }
        private int _archive_id;
        partial void Onarchive_idChanging(int value);
        partial void Onarchive_idChanged();
    
        /// <summary>
        /// active3 is a nullable string. It is the only active member after active1 that accepts
        /// null.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string active3
        {
            get
            {
                return _active3;
            }
            set
            {
                Onactive3Changing(value);
                ReportPropertyChanging("active3");
                _active3 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("active3");
                Onactive3Changed();
            }
        }
        private string _active3;
        partial void Onactive3Changing(string value);
        partial void Onactive3Changed();
    
        /// <summary>
        /// website is a nullable string, stored without any check on its form.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string website
        {
            get
            {
                return _website;
            }
            set
            {
                OnwebsiteChanging(value);
                ReportPropertyChanging("website");
                _website = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("website");
                OnwebsiteChanged();
            }
        }
        private string _website;
        partial void OnwebsiteChanging(string value);
        partial void OnwebsiteChanged();
    
        /// <summary>
        /// email2 is a second nullable email string, independent of email.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string email2
        {
            get
            {
                return _email2;
            }
            set
            {
                Onemail2Changing(value);
                ReportPropertyChanging("email2");
                _email2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email2");
                Onemail2Changed();
            }
        }
        private string _email2;
        partial void Onemail2Changing(string value);
        partial void Onemail2Changed();
    
        /// <summary>
        /// From here on, several names are capitalised. The reported name strings keep the same
        /// casing as the property names, so they must stay identical to them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string ExternalReference
        {
            get
            {
                return _ExternalReference;
            }
            set
            {
                OnExternalReferenceChanging(value);
                ReportPropertyChanging("ExternalReference");
                _ExternalReference = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ExternalReference");
                OnExternalReferenceChanged();
            }
        }
        private string _ExternalReference;
        partial void OnExternalReferenceChanging(string value);
        partial void OnExternalReferenceChanged();
    
        /// <summary>
        /// Tier is a nullable string with no check against fixed values.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string Tier
        {
            get
            {
                return _Tier;
            }
            set
            {
                OnTierChanging(value);
                ReportPropertyChanging("Tier");
                _Tier = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Tier");
                OnTierChanged();
            }
        }
        private string _Tier;
        partial void OnTierChanging(string value);
        partial void OnTierChanged();
    
        /// <summary>
        /// MobilePhone is a nullable string, separate from phone1 and phone2.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string MobilePhone
        {
            get
            {
                return _MobilePhone;
            }
            set
            {
                OnMobilePhoneChanging(value);
                ReportPropertyChanging("MobilePhone");
                _MobilePhone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("MobilePhone");
                OnMobilePhoneChanged();
            }
        }
        private string _MobilePhone;
        partial void OnMobilePhoneChanging(string value);
        partial void OnMobilePhoneChanged();
    
        /// <summary>
        /// Opt_Out is a Nullable&lt;bool&gt; and so has three states. Null is distinct from false,
        /// and nothing here maps null to either value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<bool> Opt_Out
        {
            get
            {
                return _Opt_Out;
            }
            set
            {
                OnOpt_OutChanging(value);
                ReportPropertyChanging("Opt_Out");
                _Opt_Out = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Opt_Out");
                OnOpt_OutChanged();
            }
        }
        private Nullable<bool> _Opt_Out;
        partial void OnOpt_OutChanging(Nullable<bool> value);
        partial void OnOpt_OutChanged();
    
        /// <summary>
        /// SMSOptIn is a separate Nullable&lt;bool&gt;. Setting it never changes Opt_Out, and the
        /// reverse is also true.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<bool> SMSOptIn
        {
            get
            {
                return _SMSOptIn;
            }
            set
            {
                OnSMSOptInChanging(value);
                ReportPropertyChanging("SMSOptIn");
                _SMSOptIn = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SMSOptIn");
                OnSMSOptInChanged();
            }
        }
        private Nullable<bool> _SMSOptIn;
        partial void OnSMSOptInChanging(Nullable<bool> value);
        partial void OnSMSOptInChanged();
    
        /// <summary>
        /// Division is a nullable string stored exactly as given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string Division
        {
            get
            {
                return _Division;
            }
            set
            {
                OnDivisionChanging(value);
                ReportPropertyChanging("Division");
                _Division = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Division");
                OnDivisionChanged();
            }
        }
        private string _Division;
        partial void OnDivisionChanging(string value);
        partial void OnDivisionChanged();
    
        /// <summary>
        /// CustomNum is a string, so no numeric parsing or check happens when it is assigned.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string CustomNum
        {
            get
            {
                return _CustomNum;
            }
            set
            {
                OnCustomNumChanging(value);
                ReportPropertyChanging("CustomNum");
                _CustomNum = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("CustomNum");
                OnCustomNumChanged();
            }
        }
        private string _CustomNum;
        partial void OnCustomNumChanging(string value);
        partial void OnCustomNumChanged();
    
        /// <summary>
        /// Country is a nullable string, independent of province and postalcode.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string Country
        {
            get
            {
                return _Country;
            }
            set
            {
                OnCountryChanging(value);
                ReportPropertyChanging("Country");
                _Country = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Country");
                OnCountryChanged();
            }
        }
        private string _Country;
        partial void OnCountryChanging(string value);
        partial void OnCountryChanged();
    
        /// <summary>
        /// callinsourceid is a non-nullable int required by the factory. It reads 0 until it is
        /// set.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int callinsourceid
        {
            get
            {
                return _callinsourceid;
            }
            set
            {
                OncallinsourceidChanging(value);
                ReportPropertyChanging("callinsourceid");
                _callinsourceid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("callinsourceid");
                OncallinsourceidChanged();
            }
        }
        private int _callinsourceid;
        partial void OncallinsourceidChanging(int value);
        partial void OncallinsourceidChanged();
    
        /// <summary>
        /// artname, artphone and artemail are nullable strings kept apart from the contact members
        /// above. Changing one set never updates the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string artname
        {
            get
            {
                return _artname;
            }
            set
            {
                OnartnameChanging(value);
                ReportPropertyChanging("artname");
                _artname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artname");
                OnartnameChanged();
            }
        }
        private string _artname;
        partial void OnartnameChanging(string value);
        partial void OnartnameChanged();
    
        /// <summary>
        /// artphone is a nullable string with no format check.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string artphone
        {
            get
            {
                return _artphone;
            }
            set
            {
                OnartphoneChanging(value);
                ReportPropertyChanging("artphone");
                _artphone = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artphone");
                OnartphoneChanged();
            }
        }
        private string _artphone;
        partial void OnartphoneChanging(string value);
        partial void OnartphoneChanged();
    
        /// <summary>
        /// artemail is a nullable string, separate from email and email2.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string artemail
        {
            get
            {
                return _artemail;
            }
            set
            {
                OnartemailChanging(value);
                ReportPropertyChanging("artemail");
                _artemail = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artemail");
                OnartemailChanged();
            }
        }
        private string _artemail;
        partial void OnartemailChanging(string value);
        partial void OnartemailChanged();
    
        /// <summary>
        /// clientdate is a nullable DateTime, with no ordering rule against the other dates.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<global::System.DateTime> clientdate
        {
            get
            {
                return _clientdate;
            }
            set
            {
                OnclientdateChanging(value);
                ReportPropertyChanging("clientdate");
                _clientdate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("clientdate");
                OnclientdateChanged();
            }
        }
        private Nullable<global::System.DateTime> _clientdate;
        partial void OnclientdateChanging(Nullable<global::System.DateTime> value);
        partial void OnclientdateChanged();
    
        /// <summary>
        /// categorygroupid is a nullable int, and categorygroup further down is another nullable
        /// int. The two are not synchronised.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> categorygroupid
        {
            get
            {
                return _categorygroupid;
            }
            set
            {
                OncategorygroupidChanging(value);
                ReportPropertyChanging("categorygroupid");
                _categorygroupid = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("categorygroupid");
                OncategorygroupidChanged();
            }
        }
        private Nullable<int> _categorygroupid;
        partial void OncategorygroupidChanging(Nullable<int> value);
        partial void OncategorygroupidChanged();
    
        /// <summary>
        /// territory_id is a nullable int that the factory leaves unset.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> territory_id
        {
            get
            {
                return _territory_id;
            }
            set
            {
                Onterritory_idChanging(value);
                ReportPropertyChanging("territory_id");
                _territory_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("territory_id");
                Onterritory_idChanged();
            }
        }
        private Nullable<int> _territory_id;
        partial void Onterritory_idChanging(Nullable<int> value);
        partial void Onterritory_idChanged();
    
        /// <summary>
        /// parent_id is a nullable int. Nothing in this class follows it to another object or
        /// checks it against id.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> parent_id
        {
            get
            {
                return _parent_id;
            }
            set
            {
                Onparent_idChanging(value);
                ReportPropertyChanging("parent_id");
                _parent_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("parent_id");
                Onparent_idChanged();
            }
        }
        private Nullable<int> _parent_id;
        partial void Onparent_idChanging(Nullable<int> value);
        partial void Onparent_idChanged();
    
        /// <summary>
        /// language is a nullable string stored as given.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string language
        {
            get
            {
                return _language;
            }
            set
            {
                OnlanguageChanging(value);
                ReportPropertyChanging("language");
                _language = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("language");
                OnlanguageChanged();
            }
        }
        private string _language;
        partial void OnlanguageChanging(string value);
        partial void OnlanguageChanged();
    
        /// <summary>
        /// artNotes is a nullable string, separate from notes and comment.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string artNotes
        {
            get
            {
                return _artNotes;
            }
            set
            {
                OnartNotesChanging(value);
                ReportPropertyChanging("artNotes");
                _artNotes = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("artNotes");
                OnartNotesChanged();
            }
        }
        private string _artNotes;
        partial void OnartNotesChanging(string value);
        partial void OnartNotesChanged();
    
        /// <summary>
        /// contractAcctNumber is a string, so leading zeros or other characters in it are kept.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public string contractAcctNumber
        {
            get
            {
                return _contractAcctNumber;
            }
            set
            {
                OncontractAcctNumberChanging(value);
                ReportPropertyChanging("contractAcctNumber");
                _contractAcctNumber = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contractAcctNumber");
                OncontractAcctNumberChanged();
            }
        }
        private string _contractAcctNumber;
        partial void OncontractAcctNumberChanging(string value);
        partial void OncontractAcctNumberChanged();
    
        /// <summary>
        /// cPCContractRate is a nullable decimal, independent of rate. Neither one is derived from
        /// the other.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<decimal> cPCContractRate
        {
            get
            {
                return _cPCContractRate;
            }
            set
            {
                OncPCContractRateChanging(value);
                ReportPropertyChanging("cPCContractRate");
                _cPCContractRate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("cPCContractRate");
                OncPCContractRateChanged();
            }
        }
        private Nullable<decimal> _cPCContractRate;
        partial void OncPCContractRateChanging(Nullable<decimal> value);
        partial void OncPCContractRateChanged();
    
        /// <summary>
        /// id4 is a non-nullable int required by the factory.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id4
        {
            get
            {
                return _id4;
            }
            set
            {
                Onid4Changing(value);
                ReportPropertyChanging("id4");
                _id4 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id4");
                Onid4Changed();
            }
        }
        private int _id4;
        partial void Onid4Changing(int value);
        partial void Onid4Changed();
    
        /// <summary>
        /// category is a non-nullable string. Assigning null throws, while category_id remains a
        /// separate int.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string category
        {
            get
            {
                return _category;
            }
            set
            {
                OncategoryChanging(value);
                ReportPropertyChanging("category");
                _category = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("category");
                OncategoryChanged();
            }
        }
        private string _category;
        partial void OncategoryChanging(string value);
        partial void OncategoryChanged();
    
        /// <summary>
        /// active4 is a non-nullable string required by the factory.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string active4
        {
            get
            {
                return _active4;
            }
            set
            {
                Onactive4Changing(value);
                ReportPropertyChanging("active4");
                _active4 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active4");
                Onactive4Changed();
            }
        }
        private string _active4;
        partial void Onactive4Changing(string value);
        partial void Onactive4Changed();
    
        /// <summary>
        /// categorygroup is a nullable int, distinct from categorygroupid above.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> categorygroup
        {
            get
            {
                return _categorygroup;
            }
            set
            {
                OncategorygroupChanging(value);
                ReportPropertyChanging("categorygroup");
                _categorygroup = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("categorygroup");
                OncategorygroupChanged();
            }
        }
        private Nullable<int> _categorygroup;
        partial void OncategorygroupChanging(Nullable<int> value);
        partial void OncategorygroupChanged();
    
        /// <summary>
        /// id5 is the last of the numbered id members and is independent of id.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public int id5
        {
            get
            {
                return _id5;
            }
            set
            {
                Onid5Changing(value);
                ReportPropertyChanging("id5");
                _id5 = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id5");
                Onid5Changed();
            }
        }
        private int _id5;
        partial void Onid5Changing(int value);
        partial void Onid5Changed();
    
        /// <summary>
        /// page is a non-nullable string, while pagerequest is a nullable int. Assigning null to
        /// page throws.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string page
        {
            get
            {
                return _page;
            }
            set
            {
                OnpageChanging(value);
                ReportPropertyChanging("page");
                _page = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("page");
                OnpageChanged();
            }
        }
        private string _page;
        partial void OnpageChanging(string value);
        partial void OnpageChanged();
    
        /// <summary>
        /// active5 is the last property that the factory requires. A null assignment throws a
        /// ConstraintException.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember]
        public string active5
        {
            get
            {
                return _active5;
            }
            set
            {
                Onactive5Changing(value);
                ReportPropertyChanging("active5");
                _active5 = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("active5");
                Onactive5Changed();
            }
        }
        private string _active5;
        partial void Onactive5Changing(string value);
        partial void Onactive5Changed();
    
        /// <summary>
        /// statusx is a nullable int that the factory leaves unset, separate from status and
        /// sh_status.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember]
        public Nullable<int> statusx
        {
            get
            {
                return _statusx;
            }
            set
            {
                OnstatusxChanging(value);
                ReportPropertyChanging("statusx");
                _statusx = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("statusx");
                OnstatusxChanged();
            }
        }
        private Nullable<int> _statusx;
        partial void OnstatusxChanging(Nullable<int> value);
        partial void OnstatusxChanged();

        #endregion

        #region IEntity

        /// <summary>
        /// Returns id and none of id1 through id5. It has no setter and raises no notification, so
        /// it always reflects the current value of id.
        /// </summary>
        public int EntityId
        {
            // Reads through the id getter, so it never runs the id hooks or change notifications.
            get { return id; }
        }

        #endregion
    }
}
