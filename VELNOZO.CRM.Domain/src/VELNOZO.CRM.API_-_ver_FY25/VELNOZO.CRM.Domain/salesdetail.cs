/*
 * Defines an Entity Framework EntityObject mapped to the brateviaModel salesdetail entity type,
 * keyed by id. Besides the key it carries salesheader_id, release_id, archive and
 * paymenttypedetail_id integers plus many nullable amounts, dates, integers and strings. Every
 * scalar setter passes the value through StructuralObject.SetValidValue and wraps the field write
 * in ReportPropertyChanging and ReportPropertyChanged, so a context tracking the instance records
 * the edit. Four navigation properties reach related salesheader, pagerequest, paymenttypedetail
 * and releaseschedule entities through the RelationshipManager. Each is paired with an
 * EntityReference property that data-contract serialization can write and restore.
 * Createsalesdetail fills the non-nullable columns, and EntityId exposes id through IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{

/// <summary>
    /// Entity for type [brateviaModel.salesdetail]
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="salesdetail")]
    [global::System.Serializable()]

    public class salesdetail : global::System.Data.Objects.DataClasses.EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new salesdetail object.
        /// </summary>
        /// <param name="id">Initial value of id</param>
        /// <param name="salesheader_id">Initial value of salesheader_id</param>
        /// <param name="release_id">Initial value of release_id</param>
        /// <param name="archive">Initial value of archive</param>
        /// <param name="paymenttypedetail_id">Initial value of paymenttypedetail_id</param>
        public static salesdetail Createsalesdetail(int id, int salesheader_id, int release_id, int archive, int paymenttypedetail_id)
        {
            // Values are assigned through the setters, not the fields, so each one raises change
            // notifications even before the object is attached anywhere. Only the five
            // non-nullable columns are set. Every Nullable<> and string property starts null, so
            // Createsalesdetail(1, 7, 3, 0, 2) yields a row whose rate, total and active are still
            // null.
            salesdetail salesdetail = new salesdetail();
            salesdetail.id = id;
            salesdetail.salesheader_id = salesheader_id;
            salesdetail.release_id = release_id;
            salesdetail.archive = archive;
            salesdetail.paymenttypedetail_id = paymenttypedetail_id;
            return salesdetail;
        }
        #endregion

        #region Primitive Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // The key is reported only when it actually differs. Entity Framework throws when
                // a change is reported on a key property of an attached entity, so assigning id
                // its current value must skip both notifications. Assigning a different id to a
                // tracked row still throws.
                if (_id != value)
                {
                    ReportPropertyChanging("id");
                    _id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("id");
                }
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
                // Non-nullable, so an instance made with new instead of the factory holds 0 here.
                // SetValidValue returns an int unchanged, so 0 and negative values are accepted by
                // this setter, and only the mapping or store can reject them.
                ReportPropertyChanging("salesheader_id");
                _salesheader_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("salesheader_id");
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
                // Unlike id there is no equality check, so setting release_id to the value it
                // already holds still raises both notifications.
                ReportPropertyChanging("release_id");
                _release_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("release_id");
            }
        }
        private int _release_id;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> modby_id
        {
            get
            {
                return _modby_id;
            }
            set
            {
                // Nullable column: assigning null clears it, and SetValidValue passes both null
                // and any int through unchanged.
                ReportPropertyChanging("modby_id");
                _modby_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("modby_id");
            }
        }
        private global::System.Nullable<int> _modby_id;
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
                // No range or scale check happens in this setter. Whether a decimal with more
                // digits than the store column takes is accepted is decided when the context
                // saves, not here.
                ReportPropertyChanging("adsize");
                _adsize = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("adsize");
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
                // This nullable int shares its name with the pagerequest entity type. The
                // navigation to that type is a separate property, pagerequest_1, further down.
                ReportPropertyChanging("pagerequest");
                _pagerequest = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("pagerequest");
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
                ReportPropertyChanging("circulation");
                _circulation = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation");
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
                ReportPropertyChanging("rate");
                _rate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rate");
            }
        }
        private global::System.Nullable<decimal> _rate;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<decimal> overwritecom
        {
            get
            {
                return _overwritecom;
            }
            set
            {
                ReportPropertyChanging("overwritecom");
                _overwritecom = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("overwritecom");
            }
        }
        private global::System.Nullable<decimal> _overwritecom;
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
                // This class never derives one amount from another. Setting subtotal to 100 leaves
                // gst, total, depostit and balance exactly as they were, so any relationship
                // between these amounts has to be maintained by whoever sets them.
                ReportPropertyChanging("subtotal");
                _subtotal = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("subtotal");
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
                // Stored exactly as given: no rate is applied to subtotal here, and null is a
                // valid value distinct from 0.
                ReportPropertyChanging("gst");
                _gst = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("gst");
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
                ReportPropertyChanging("total");
                _total = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("total");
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
                // The string passed to ReportPropertyChanging and ReportPropertyChanged must equal
                // the mapped property name exactly. Entity Framework rejects a report for a name
                // it does not know, so renaming this property means changing both literals too.
                ReportPropertyChanging("depostit");
                _depostit = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("depostit");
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
                ReportPropertyChanging("balance");
                _balance = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("balance");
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
                ReportPropertyChanging("active");
                // The true argument lets null through. This active is optional, unlike the
                // non-nullable active on salenote, where the same call uses false and throws on
                // null.
                _active = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("active");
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
                // Non-nullable int with no equality check. An instance built with new rather than
                // Createsalesdetail starts at 0 and is saved as 0 unless it is set.
                ReportPropertyChanging("archive");
                _archive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("archive");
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
                ReportPropertyChanging("mailingYear");
                _mailingYear = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mailingYear");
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
                ReportPropertyChanging("exclusive");
                // Any string, including null, is accepted. No length or content check is made
                // before the notifications are raised.
                _exclusive = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("exclusive");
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
                ReportPropertyChanging("coverLogo");
                _coverLogo = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("coverLogo");
            }
        }
        private string _coverLogo;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int paymenttypedetail_id
        {
            get
            {
                return _paymenttypedetail_id;
            }
            set
            {
                ReportPropertyChanging("paymenttypedetail_id");
                // One of the five values the factory requires. Like the other non-key ints it is
                // stored without a comparison, so reassigning the same id still raises both
                // notifications.
                _paymenttypedetail_id = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("paymenttypedetail_id");
            }
        }
        private int _paymenttypedetail_id;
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
                ReportPropertyChanging("entry_date");
                // Nullable DateTime passed through unchanged. Neither its Kind nor its range is
                // adjusted, so the value keeps whatever time zone meaning the caller gave it.
                _entry_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("entry_date");
            }
        }
        private global::System.Nullable<global::System.DateTime> _entry_date;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> mag_sales_modify_date
        {
            get
            {
                return _mag_sales_modify_date;
            }
            set
            {
                ReportPropertyChanging("mag_sales_modify_date");
                _mag_sales_modify_date = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mag_sales_modify_date");
            }
        }
        private global::System.Nullable<global::System.DateTime> _mag_sales_modify_date;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> date_cancelled
        {
            get
            {
                return _date_cancelled;
            }
            set
            {
                ReportPropertyChanging("date_cancelled");
                // Independent of the contractCanceled and reasonCanceled strings below: setting a
                // date here neither fills nor checks them, and clearing it to null leaves them as
                // they were.
                _date_cancelled = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("date_cancelled");
            }
        }
        private global::System.Nullable<global::System.DateTime> _date_cancelled;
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
                ReportPropertyChanging("signedcontract");
                _signedcontract = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("signedcontract");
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
                ReportPropertyChanging("contractdate");
                _contractdate = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractdate");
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
                ReportPropertyChanging("contractNumber");
                _contractNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractNumber");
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
                ReportPropertyChanging("trackingNumber");
                // Kept apart from trackingNumberINT, and this class converts in neither direction.
                // A string value of "A12" and an int value of 12 can coexist without any error.
                _trackingNumber = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("trackingNumber");
            }
        }
        private string _trackingNumber;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> contractLength
        {
            get
            {
                return _contractLength;
            }
            set
            {
                ReportPropertyChanging("contractLength");
                _contractLength = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractLength");
            }
        }
        private global::System.Nullable<int> _contractLength;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> trackingNumberINT
        {
            get
            {
                return _trackingNumberINT;
            }
            set
            {
                ReportPropertyChanging("trackingNumberINT");
                // Nullable int counterpart of trackingNumber. Updating one never touches the
                // other, so code that needs both must set both.
                _trackingNumberINT = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("trackingNumberINT");
            }
        }
        private global::System.Nullable<int> _trackingNumberINT;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<int> PaymentMethodID
        {
            get
            {
                return _PaymentMethodID;
            }
            set
            {
                ReportPropertyChanging("PaymentMethodID");
                // Nullable, unlike paymenttypedetail_id, and not tied to any navigation property
                // in this class. Null and any int pass through unchanged.
                _PaymentMethodID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PaymentMethodID");
            }
        }
        private global::System.Nullable<int> _PaymentMethodID;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string runOut
        {
            get
            {
                return _runOut;
            }
            set
            {
                ReportPropertyChanging("runOut");
                _runOut = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("runOut");
            }
        }
        private string _runOut;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string cleapDeals
        {
            get
            {
                return _cleapDeals;
            }
            set
            {
                ReportPropertyChanging("cleapDeals");
                _cleapDeals = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("cleapDeals");
            }
        }
        private string _cleapDeals;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string sales_division
        {
            get
            {
                return _sales_division;
            }
            set
            {
                ReportPropertyChanging("sales_division");
                _sales_division = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("sales_division");
            }
        }
        private string _sales_division;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string acct_note
        {
            get
            {
                return _acct_note;
            }
            set
            {
                ReportPropertyChanging("acct_note");
                _acct_note = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("acct_note");
            }
        }
        private string _acct_note;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EnterBy
        {
            get
            {
                return _EnterBy;
            }
            set
            {
                ReportPropertyChanging("EnterBy");
                // Holds a string, whereas modby_id holds an int, and neither is filled
                // automatically by this class. Callers set them explicitly before saving.
                _EnterBy = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("EnterBy");
            }
        }
        private string _EnterBy;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Application
        {
            get
            {
                return _Application;
            }
            set
            {
                ReportPropertyChanging("Application");
                _Application = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Application");
            }
        }
        private string _Application;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string mgrnote
        {
            get
            {
                return _mgrnote;
            }
            set
            {
                ReportPropertyChanging("mgrnote");
                _mgrnote = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("mgrnote");
            }
        }
        private string _mgrnote;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string contractCanceled
        {
            get
            {
                return _contractCanceled;
            }
            set
            {
                ReportPropertyChanging("contractCanceled");
                _contractCanceled = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contractCanceled");
            }
        }
        private string _contractCanceled;
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string reasonCanceled
        {
            get
            {
                return _reasonCanceled;
            }
            set
            {
                ReportPropertyChanging("reasonCanceled");
                // Optional free text: null is allowed and stored as given. Nothing here requires
                // it to be set when contractCanceled or date_cancelled is set.
                _reasonCanceled = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("reasonCanceled");
            }
        }
        private string _reasonCanceled;
        #endregion

        #region Navigation Properties
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailsalesheader", "salesheader")]
        public salesheader salesheader
        {
            get
            {
                // Reads through the RelationshipManager each time, never from a field. Value is
                // whatever the reference currently holds, so a header not loaded into the context
                // can read as null. XmlIgnore and SoapIgnore keep this out of XML and SOAP output,
                // while DataMember keeps it in data-contract serialization. There,
                // IsReference=true on the class lets detail-to-header cycles serialize without
                // looping.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<salesheader>("brateviaModel.salesdetailsalesheader", "salesheader").Value;
            }
            // Setting Value adds or replaces the relationship for a tracked entity, and assigning
            // null removes it. The association and role strings must match the model exactly, or
            // the lookup fails.
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<salesheader>("brateviaModel.salesdetailsalesheader", "salesheader").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<salesheader> salesheaderReference
        {
            get
            {
                // Returns the EntityReference itself rather than the related header. Its Load
                // method fetches the header, and IsLoaded shows whether that has already happened.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<salesheader>("brateviaModel.salesdetailsalesheader", "salesheader");
            }
            set
            {
                // The setter exists so the DataMember can be restored on deserialization. A null
                // value is skipped, which keeps the reference the relationship manager already has
                // instead of clearing it.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<salesheader>("brateviaModel.salesdetailsalesheader", "salesheader", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "pagerequestsalesdetail", "pagerequest")]
        public pagerequest pagerequest_1
        {
            get
            {
                // Navigation to the related pagerequest entity through the pagerequestsalesdetail
                // association. It is separate from the nullable int pagerequest scalar above, and
                // this class does not copy a value between them.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<pagerequest>("brateviaModel.pagerequestsalesdetail", "pagerequest").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<pagerequest>("brateviaModel.pagerequestsalesdetail", "pagerequest").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<pagerequest> pagerequest_1Reference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<pagerequest>("brateviaModel.pagerequestsalesdetail", "pagerequest");
            }
            set
            {
                // Same null handling as salesheaderReference: only a non-null deserialized
                // reference is handed to InitializeRelatedReference.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<pagerequest>("brateviaModel.pagerequestsalesdetail", "pagerequest", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailpaymenttypedetail", "paymenttypedetail")]
        public paymenttypedetail paymenttypedetails
        {
            get
            {
                // Holds at most one paymenttypedetail, as any EntityReference does, through the
                // salesdetailpaymenttypedetail association. Reading it can return null until the
                // related row is loaded or attached.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.salesdetailpaymenttypedetail", "paymenttypedetail").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.salesdetailpaymenttypedetail", "paymenttypedetail").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<paymenttypedetail> paymenttypedetailsReference
        {
            get
            {
                // Gives access to Load and IsLoaded for the payment type detail. Browsable(false)
                // hides this from designer property grids, while it stays a serialized member.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<paymenttypedetail>("brateviaModel.salesdetailpaymenttypedetail", "paymenttypedetail");
            }
            set
            {
                // Skipping null keeps an existing reference when the serialized data carried none.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<paymenttypedetail>("brateviaModel.salesdetailpaymenttypedetail", "paymenttypedetail", value);
                }
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("brateviaModel", "salesdetailreleaseschedule", "releaseschedule")]
        public releaseschedule releaseschedule
        {
            get
            {
                // Navigation to the related releaseschedule through the salesdetailreleaseschedule
                // association. Like the other navigation getters, it goes through the
                // RelationshipManager on every read.
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<releaseschedule>("brateviaModel.salesdetailreleaseschedule", "releaseschedule").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<releaseschedule>("brateviaModel.salesdetailreleaseschedule", "releaseschedule").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<releaseschedule> releasescheduleReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<releaseschedule>("brateviaModel.salesdetailreleaseschedule", "releaseschedule");
            }
            set
            {
                // Only a non-null reference is initialized, so deserializing a detail without a
                // schedule reference leaves this relationship untouched.
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<releaseschedule>("brateviaModel.salesdetailreleaseschedule", "releaseschedule", value);
                }
            }
        }
        #endregion
        #region IEntity Members

        public int EntityId
        {
            // Returns id, the single key property, so IEntity<int> users see the same value that
            // identifies this row to the context.
            get { return this.id; }
        }

        #endregion

    }
}
