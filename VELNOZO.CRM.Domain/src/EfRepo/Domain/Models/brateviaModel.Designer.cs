namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Serializable]
    [global::System.Data.Objects.DataClasses.EdmComplexTypeAttribute(NamespaceName="brateviaModel", Name="ViewSaleDetails_Result")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class ViewSaleDetails_Result : global::System.Data.Objects.DataClasses.ComplexObject, IEntity<int>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new ViewSaleDetails_Result object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="salesheader_id">Initial value of the salesheader_id property.</param>
        /// <param name="release_id">Initial value of the release_id property.</param>
        /// <param name="archive">Initial value of the archive property.</param>
        /// <param name="page">Initial value of the page property.</param>
        /// <param name="displaycode">Initial value of the displaycode property.</param>
        public static ViewSaleDetails_Result CreateViewSaleDetails_Result(int id, int salesheader_id, int release_id, int archive, string page, string displaycode)
        {
            ViewSaleDetails_Result viewSaleDetails_Result = new ViewSaleDetails_Result();
            viewSaleDetails_Result.id = id;
            viewSaleDetails_Result.salesheader_id = salesheader_id;
            viewSaleDetails_Result.release_id = release_id;
            viewSaleDetails_Result.archive = archive;
            viewSaleDetails_Result.page = page;
            viewSaleDetails_Result.displaycode = displaycode;
            return viewSaleDetails_Result;
        }
        #endregion
        #region Primitive Properties
        
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                this.ReportPropertyChanging("id");
                _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id");
            }
        }
        private int _id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int salesheader_id
        {
            get
            {
                return _salesheader_id;
            }
            set
            {
                this.ReportPropertyChanging("salesheader_id");
                _salesheader_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("salesheader_id");
            }
        }
        private int _salesheader_id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int release_id
        {
            get
            {
                return _release_id;
            }
            set
            {
                this.ReportPropertyChanging("release_id");
                _release_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("release_id");
            }
        }
        private int _release_id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> adsize
        {
            get
            {
                return _adsize;
            }
            set
            {
                this.ReportPropertyChanging("adsize");
                _adsize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("adsize");
            }
        }
        private global::System.Nullable<decimal> _adsize;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> pagerequest
        {
            get
            {
                return _pagerequest;
            }
            set
            {
                this.ReportPropertyChanging("pagerequest");
                _pagerequest = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pagerequest");
            }
        }
        private global::System.Nullable<int> _pagerequest;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> circulation
        {
            get
            {
                return _circulation;
            }
            set
            {
                this.ReportPropertyChanging("circulation");
                _circulation = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("circulation");
            }
        }
        private global::System.Nullable<decimal> _circulation;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> rate
        {
            get
            {
                return _rate;
            }
            set
            {
                this.ReportPropertyChanging("rate");
                _rate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("rate");
            }
        }
        private global::System.Nullable<decimal> _rate;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> subtotal
        {
            get
            {
                return _subtotal;
            }
            set
            {
                this.ReportPropertyChanging("subtotal");
                _subtotal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("subtotal");
            }
        }
        private global::System.Nullable<decimal> _subtotal;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> gst
        {
            get
            {
                return _gst;
            }
            set
            {
                this.ReportPropertyChanging("gst");
                _gst = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("gst");
            }
        }
        private global::System.Nullable<decimal> _gst;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> total
        {
            get
            {
                return _total;
            }
            set
            {
                this.ReportPropertyChanging("total");
                _total = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("total");
            }
        }
        private global::System.Nullable<decimal> _total;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> depostit
        {
            get
            {
                return _depostit;
            }
            set
            {
                this.ReportPropertyChanging("depostit");
                _depostit = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("depostit");
            }
        }
        private global::System.Nullable<decimal> _depostit;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> balance
        {
            get
            {
                return _balance;
            }
            set
            {
                this.ReportPropertyChanging("balance");
                _balance = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("balance");
            }
        }
        private global::System.Nullable<decimal> _balance;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string active
        {
            get
            {
                return _active;
            }
            set
            {
                this.ReportPropertyChanging("active");
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("active");
            }
        }
        private string _active;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int archive
        {
            get
            {
                return _archive;
            }
            set
            {
                this.ReportPropertyChanging("archive");
                _archive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("archive");
            }
        }
        private int _archive;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> mailingYear
        {
            get
            {
                return _mailingYear;
            }
            set
            {
                this.ReportPropertyChanging("mailingYear");
                _mailingYear = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("mailingYear");
            }
        }
        private global::System.Nullable<int> _mailingYear;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string exclusive
        {
            get
            {
                return _exclusive;
            }
            set
            {
                this.ReportPropertyChanging("exclusive");
                _exclusive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("exclusive");
            }
        }
        private string _exclusive;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string coverLogo
        {
            get
            {
                return _coverLogo;
            }
            set
            {
                this.ReportPropertyChanging("coverLogo");
                _coverLogo = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("coverLogo");
            }
        }
        private string _coverLogo;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> paymenttypedetail_id
        {
            get
            {
                return _paymenttypedetail_id;
            }
            set
            {
                this.ReportPropertyChanging("paymenttypedetail_id");
                _paymenttypedetail_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("paymenttypedetail_id");
            }
        }
        private global::System.Nullable<int> _paymenttypedetail_id;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> entry_date
        {
            get
            {
                return _entry_date;
            }
            set
            {
                this.ReportPropertyChanging("entry_date");
                _entry_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("entry_date");
            }
        }
        private global::System.Nullable<global::System.DateTime> _entry_date;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string signedcontract
        {
            get
            {
                return _signedcontract;
            }
            set
            {
                this.ReportPropertyChanging("signedcontract");
                _signedcontract = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("signedcontract");
            }
        }
        private string _signedcontract;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> contractdate
        {
            get
            {
                return _contractdate;
            }
            set
            {
                this.ReportPropertyChanging("contractdate");
                _contractdate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("contractdate");
            }
        }
        private global::System.Nullable<global::System.DateTime> _contractdate;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> contractNumber
        {
            get
            {
                return _contractNumber;
            }
            set
            {
                this.ReportPropertyChanging("contractNumber");
                _contractNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("contractNumber");
            }
        }
        private global::System.Nullable<int> _contractNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string trackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                this.ReportPropertyChanging("trackingNumber");
                _trackingNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("trackingNumber");
            }
        }
        private string _trackingNumber;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string page
        {
            get
            {
                return _page;
            }
            set
            {
                this.ReportPropertyChanging("page");
                _page = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("page");
            }
        }
        private string _page;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string displaycode
        {
            get
            {
                return _displaycode;
            }
            set
            {
                this.ReportPropertyChanging("displaycode");
                _displaycode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("displaycode");
            }
        }
        private string _displaycode;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string adsizedesc
        {
            get
            {
                return _adsizedesc;
            }
            set
            {
                this.ReportPropertyChanging("adsizedesc");
                _adsizedesc = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("adsizedesc");
            }
        }
        private string _adsizedesc;

        #endregion

        #region IEntity Implementation

        public int EntityId => this.id;

        #endregion
    }

}
