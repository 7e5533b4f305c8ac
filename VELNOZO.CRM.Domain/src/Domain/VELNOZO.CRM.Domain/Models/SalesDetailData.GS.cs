/*
 * Defines SalesDetailData, an Entity Framework complex type (a ComplexObject with no key of its
 * own) that carries one flat set of sales detail values: an integer id, four required strings, and
 * many optional strings, integers, decimals, booleans and dates. CreateSalesDetailData builds an
 * instance by assigning the required values through their property setters, so they get the same
 * validation and change reporting as any later edit. Every setter runs the same five steps: a
 * partial Changing hook with the incoming value, ReportPropertyChanging, validation by
 * StructuralObject.SetValidValue into a private backing field, ReportPropertyChanged, then a
 * partial Changed hook. The class attributes make instances serializable with object references
 * preserved, and the EDM attributes bind the class and each property to the conceptual model by
 * name.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects;
    using System.Data.Objects.DataClasses;
    using System.Data.SqlClient;
    
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    [EdmComplexTypeAttribute(NamespaceName="brateviaModel", Name="SalesDetailData")]
    public partial class SalesDetailData : ComplexObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new SalesDetailData object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="displaycode">Initial value of the displaycode property.</param>
        /// <param name="page">Initial value of the page property.</param>
        /// <param name="mailingname">Initial value of the mailingname property.</param>
        /// <param name="mailingnum">Initial value of the mailingnum property.</param>
        public static SalesDetailData CreateSalesDetailData(global::System.Int32 id, global::System.String displaycode, global::System.String page, global::System.String mailingname, global::System.String mailingnum)
        {
            // Starts from a parameterless instance, so every property the factory does not set
            // keeps its default: 0 is not relevant here because id is set, but every optional
            // string and nullable value begins as null until assigned.
            SalesDetailData salesDetailData = new SalesDetailData();
            // Assigning through the property rather than the field means the id hooks and change
            // reporting run during construction as well, not only on later edits.
            salesDetailData.id = id;
            // displaycode is declared non-nullable, so a null argument makes SetValidValue throw
            // inside this setter and the factory returns nothing; an empty string passes, because
            // only null is rejected.
            salesDetailData.displaycode = displaycode;
            // Same rule as displaycode: page must not be null, and the check happens here in the
            // setter, not in the factory's parameter list.
            salesDetailData.page = page;
            // mailingname is the third required string; a null here throws after id, displaycode
            // and page have already been assigned on the discarded instance.
            salesDetailData.mailingname = mailingname;
            // mailingnum is the last required string checked; the four required strings are
            // exactly the non-nullable string properties declared below.
            salesDetailData.mailingnum = mailingnum;
            // The caller receives an instance in which only these five properties are set; the
            // optional properties have to be assigned separately afterwards.
            return salesDetailData;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// IsNullable=false marks id as required in the model; for an Int32 the type already rules
        /// out null, so SetValidValue has nothing to reject and returns the value unchanged.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Int32 id
        {
            // Getters in this class return the backing field directly, with no hooks, notification
            // or validation on read.
            get
            {
                return _id;
            }
            set
            {
                // Runs first, with the raw value before validation; a partial implementation that
                // throws here stops the assignment before any notification, leaving the old value
                // in place.
                OnidChanging(value);
                // Notifies before the write so listeners and change tracking can still see the old
                // value; the property name is passed as a string and has to match the EDM property
                // name exactly.
                ReportPropertyChanging("id");
                // For value types SetValidValue only passes the value through; no range check is
                // applied, so negative ids and zero are stored as given.
                _id = StructuralObject.SetValidValue(value);
                // Reached only after the field holds the new value; if SetValidValue throws, this
                // and the Changed hook are skipped even though the Changing notification has
                // already been raised.
                ReportPropertyChanged("id");
                // Last step, so an implementation of this hook reads the already stored value
                // through the property.
                OnidChanged();
            }
        }
        /// <summary>
        /// Backing field; it stays 0 on an instance created without the factory until id is set.
        /// </summary>
        private global::System.Int32 _id;
        /// <summary>
        /// Partial hooks: when no other part of the class implements them, the declarations and
        /// every call to them, including evaluation of the argument, are dropped; an implementation
        /// has to use this exact name and signature.
        /// </summary>
        partial void OnidChanging(global::System.Int32 value);
        partial void OnidChanged();
    
        /// <summary>
        /// Optional integer whose hooks are named Onmodby rather than after the full property name;
        /// an implementation has to use the names declared below, not ones derived from modby_id.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> modby_id
        {
            get
            {
                return _modby_id;
            }
            set
            {
                // The null case reaches this hook too, since Nullable<Int32> accepts null and
                // SetValidValue does not reject it for this property.
                OnmodbyChanging(value);
                ReportPropertyChanging("modby_id");
                _modby_id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("modby_id");
                OnmodbyChanged();
            }
        }
        /// <summary>
        /// Nothing in this class links this value to the ModBy string property; each is set and
        /// stored on its own.
        /// </summary>
        private Nullable<global::System.Int32> _modby_id;
        partial void OnmodbyChanging(Nullable<global::System.Int32> value);
        partial void OnmodbyChanged();
    
        /// <summary>
        /// Required string: a null assignment reaches the Changing hook and ReportPropertyChanging,
        /// then SetValidValue throws and the field keeps its old value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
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
                // The false argument is the non-nullable flag that makes SetValidValue reject
                // null; changing it to true would let null be stored despite the model attribute.
                _displaycode = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("displaycode");
                OndisplaycodeChanged();
            }
        }
        private global::System.String _displaycode;
        partial void OndisplaycodeChanging(global::System.String value);
        partial void OndisplaycodeChanged();
    
        /// <summary>
        /// Optional string: SetValidValue is called with true, so null and empty strings are both
        /// stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String adsizedesc
        {
            get
            {
                return _adsizedesc;
            }
            set
            {
                OnadsizedescChanging(value);
                ReportPropertyChanging("adsizedesc");
                // Stores the value without trimming or length checks; any length limit has to be
                // enforced by the store or a partial hook.
                _adsizedesc = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("adsizedesc");
                OnadsizedescChanged();
            }
        }
        private global::System.String _adsizedesc;
        partial void OnadsizedescChanging(global::System.String value);
        partial void OnadsizedescChanged();
    
        /// <summary>
        /// Required string with the same null rule as displaycode; the factory demands it, so a
        /// null here only arises from a later direct assignment.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String page
        {
            get
            {
                return _page;
            }
            set
            {
                OnpageChanging(value);
                ReportPropertyChanging("page");
                // Throws on null before the field changes, so page keeps its previous value after
                // a failed assignment.
                _page = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("page");
                OnpageChanged();
            }
        }
        private global::System.String _page;
        partial void OnpageChanging(global::System.String value);
        partial void OnpageChanged();
    
        /// <summary>
        /// Optional string; PaymentMethodID further down is a separate nullable integer and no
        /// setter here keeps the two consistent.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String PaymentMethod
        {
            get
            {
                return _PaymentMethod;
            }
            set
            {
                OnPaymentMethodChanging(value);
                ReportPropertyChanging("PaymentMethod");
                // Null is allowed, so clearing the payment method text does not clear
                // PaymentMethodID or paymentdisplaytext.
                _PaymentMethod = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PaymentMethod");
                OnPaymentMethodChanged();
            }
        }
        private global::System.String _PaymentMethod;
        partial void OnPaymentMethodChanging(global::System.String value);
        partial void OnPaymentMethodChanged();
    
        /// <summary>
        /// Optional string; setting it does not touch modby_id, and setting modby_id does not touch
        /// it.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String ModBy
        {
            get
            {
                return _ModBy;
            }
            set
            {
                OnModByChanging(value);
                ReportPropertyChanging("ModBy");
                _ModBy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ModBy");
                OnModByChanged();
            }
        }
        private global::System.String _ModBy;
        partial void OnModByChanging(global::System.String value);
        partial void OnModByChanged();
    
        /// <summary>
        /// Three-state value: null, true or false are all stored as given, and null is distinct
        /// from false.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Boolean> FinAppr
        {
            get
            {
                return _FinAppr;
            }
            set
            {
                OnFinApprChanging(value);
                ReportPropertyChanging("FinAppr");
                // Nothing here updates FinApprDate or FinApprStr when this flag changes; the three
                // approval properties are independent fields.
                _FinAppr = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("FinAppr");
                OnFinApprChanged();
            }
        }
        private Nullable<global::System.Boolean> _FinAppr;
        partial void OnFinApprChanging(Nullable<global::System.Boolean> value);
        partial void OnFinApprChanged();
    
        /// <summary>
        /// Optional date stored exactly as assigned; this setter adds no range or DateTimeKind
        /// check.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> FinApprDate
        {
            get
            {
                return _FinApprDate;
            }
            set
            {
                OnFinApprDateChanging(value);
                ReportPropertyChanging("FinApprDate");
                // A null clears the date without affecting FinAppr.
                _FinApprDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("FinApprDate");
                OnFinApprDateChanged();
            }
        }
        private Nullable<global::System.DateTime> _FinApprDate;
        partial void OnFinApprDateChanging(Nullable<global::System.DateTime> value);
        partial void OnFinApprDateChanged();
    
        /// <summary>
        /// Optional decimal; its hooks start with a lower-case on, unlike the id and PaymentMethod
        /// hooks, and an implementation must match this casing exactly.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> circulation
        {
            get
            {
                return _circulation;
            }
            set
            {
                oncirculationChanging(value);
                ReportPropertyChanging("circulation");
                // SetValidValue passes nullable decimals through, so negative values and zero are
                // kept; no rounding or scale check happens here.
                _circulation = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("circulation");
                oncirculationChanged();
            }
        }
        private Nullable<global::System.Decimal> _circulation;
        partial void oncirculationChanging(Nullable<global::System.Decimal> value);
        partial void oncirculationChanged();
    
        /// <summary>
        /// Optional decimal stored as given; no setter in this class computes it from other values
        /// or uses it to compute them.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> rate
        {
            get
            {
                return _rate;
            }
            set
            {
                onrateChanging(value);
                ReportPropertyChanging("rate");
                _rate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("rate");
                onrateChanged();
            }
        }
        private Nullable<global::System.Decimal> _rate;
        partial void onrateChanging(Nullable<global::System.Decimal> value);
        partial void onrateChanged();
    
        /// <summary>
        /// Optional decimal with the same pass-through rule as rate; null means no value, which is
        /// distinct from 0.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> overwritecom
        {
            get
            {
                return _overwritecom;
            }
            set
            {
                onoverwritecomChanging(value);
                ReportPropertyChanging("overwritecom");
                _overwritecom = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("overwritecom");
                onoverwritecomChanged();
            }
        }
        private Nullable<global::System.Decimal> _overwritecom;
        partial void onoverwritecomChanging(Nullable<global::System.Decimal> value);
        partial void onoverwritecomChanged();
    
        /// <summary>
        /// subtotal, gst, total, depostit and balance are each stored independently; setting one
        /// does not recompute any other, so they can disagree unless the caller keeps them in step.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> subtotal
        {
            get
            {
                return _subtotal;
            }
            set
            {
                onsubtotalChanging(value);
                ReportPropertyChanging("subtotal");
                // Assigning null here leaves total and balance unchanged.
                _subtotal = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("subtotal");
                onsubtotalChanged();
            }
        }
        private Nullable<global::System.Decimal> _subtotal;
        partial void onsubtotalChanging(Nullable<global::System.Decimal> value);
        partial void onsubtotalChanged();
    
        /// <summary>
        /// Optional decimal; no calculation from subtotal happens in this class.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> gst
        {
            get
            {
                return _gst;
            }
            set
            {
                ongstChanging(value);
                ReportPropertyChanging("gst");
                _gst = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("gst");
                ongstChanged();
            }
        }
        private Nullable<global::System.Decimal> _gst;
        partial void ongstChanging(Nullable<global::System.Decimal> value);
        partial void ongstChanged();
    
        /// <summary>
        /// Optional decimal, assigned directly by the caller rather than derived here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> total
        {
            get
            {
                return _total;
            }
            set
            {
                ontotalChanging(value);
                ReportPropertyChanging("total");
                _total = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("total");
                ontotalChanged();
            }
        }
        private Nullable<global::System.Decimal> _total;
        partial void ontotalChanging(Nullable<global::System.Decimal> value);
        partial void ontotalChanged();
    
        /// <summary>
        /// Optional decimal; the property name, hook names and reported name all use the spelling
        /// depostit and must stay identical for notifications and hooks to line up.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> depostit
        {
            get
            {
                return _depostit;
            }
            set
            {
                ondepostitChanging(value);
                ReportPropertyChanging("depostit");
                _depostit = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("depostit");
                ondepostitChanged();
            }
        }
        private Nullable<global::System.Decimal> _depostit;
        partial void ondepostitChanging(Nullable<global::System.Decimal> value);
        partial void ondepostitChanged();
    
        /// <summary>
        /// Optional decimal; setting it does not read total or depostit.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Decimal> balance
        {
            get
            {
                return _balance;
            }
            set
            {
                onbalanceChanging(value);
                ReportPropertyChanging("balance");
                _balance = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("balance");
                onbalanceChanged();
            }
        }
        private Nullable<global::System.Decimal> _balance;
        partial void onbalanceChanging(Nullable<global::System.Decimal> value);
        partial void onbalanceChanged();
    
        /// <summary>
        /// Optional string rather than a boolean, so any text, empty or null, is accepted without
        /// interpretation.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String exclusive
        {
            get
            {
                return _exclusive;
            }
            set
            {
                onexclusiveChanging(value);
                ReportPropertyChanging("exclusive");
                // No normalization of case or value is done before storing.
                _exclusive = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("exclusive");
                onexclusiveChanged();
            }
        }
        private global::System.String _exclusive;
        partial void onexclusiveChanging(global::System.String value);
        partial void onexclusiveChanged();
    
        /// <summary>
        /// Optional string stored as given; null and empty are both accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String coverlogo
        {
            get
            {
                return _coverlogo;
            }
            set
            {
                oncoverlogoChanging(value);
                ReportPropertyChanging("coverlogo");
                _coverlogo = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("coverlogo");
                oncoverlogoChanged();
            }
        }
        private global::System.String _coverlogo;
        partial void oncoverlogoChanging(global::System.String value);
        partial void oncoverlogoChanged();
    
        /// <summary>
        /// Required string enforced in the setter; the factory sets it third, after id, displaycode
        /// and page.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String mailingname
        {
            get
            {
                return _mailingname;
            }
            set
            {
                onmailingnameChanging(value);
                ReportPropertyChanging("mailingname");
                // SetValidValue with false rejects null here, so clearing this value is not
                // possible through the property.
                _mailingname = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingname");
                onmailingnameChanged();
            }
        }
        private global::System.String _mailingname;
        partial void onmailingnameChanging(global::System.String value);
        partial void onmailingnameChanged();
    
        /// <summary>
        /// Optional string kept apart from FinAppr; changing FinAppr does not rewrite this text.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String FinApprStr
        {
            get
            {
                return _FinApprStr;
            }
            set
            {
                OnFinApprStrChanging(value);
                ReportPropertyChanging("FinApprStr");
                _FinApprStr = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("FinApprStr");
                OnFinApprStrChanged();
            }
        }
        private global::System.String _FinApprStr;
        partial void OnFinApprStrChanging(global::System.String value);
        partial void OnFinApprStrChanged();
    
        /// <summary>
        /// Required string; together with displaycode, page and mailingname it makes up the four
        /// non-nullable string properties.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String mailingnum
        {
            get
            {
                return _mailingnum;
            }
            set
            {
                onmailingnumChanging(value);
                ReportPropertyChanging("mailingnum");
                // Null throws here after ReportPropertyChanging has run, so listeners may see a
                // Changing event with no matching Changed event.
                _mailingnum = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("mailingnum");
                onmailingnumChanged();
            }
        }
        private global::System.String _mailingnum;
        partial void onmailingnumChanging(global::System.String value);
        partial void onmailingnumChanged();
    
        /// <summary>
        /// Optional display text; it is not built from PaymentMethod or PaymentMethodID by any code
        /// here.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String paymentdisplaytext
        {
            get
            {
                return _paymentdisplaytext;
            }
            set
            {
                onpaymentdisplaytextChanging(value);
                ReportPropertyChanging("paymentdisplaytext");
                _paymentdisplaytext = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("paymentdisplaytext");
                onpaymentdisplaytextChanged();
            }
        }
        private global::System.String _paymentdisplaytext;
        partial void onpaymentdisplaytextChanging(global::System.String value);
        partial void onpaymentdisplaytextChanged();
    
        /// <summary>
        /// Optional date stored as assigned; null means no entry date is recorded.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> entry_date
        {
            get
            {
                return _entry_date;
            }
            set
            {
                onentry_dateChanging(value);
                ReportPropertyChanging("entry_date");
                _entry_date = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("entry_date");
                onentry_dateChanged();
            }
        }
        private Nullable<global::System.DateTime> _entry_date;
        partial void onentry_dateChanging(Nullable<global::System.DateTime> value);
        partial void onentry_dateChanged();
    
        /// <summary>
        /// Optional date; no setter in this class updates it automatically when other properties
        /// change.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> mag_sales_modify_date
        {
            get
            {
                return _mag_sales_modify_date;
            }
            set
            {
                onmag_sales_modify_dateChanging(value);
                ReportPropertyChanging("mag_sales_modify_date");
                _mag_sales_modify_date = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("mag_sales_modify_date");
                onmag_sales_modify_dateChanged();
            }
        }
        private Nullable<global::System.DateTime> _mag_sales_modify_date;
        partial void onmag_sales_modify_dateChanging(Nullable<global::System.DateTime> value);
        partial void onmag_sales_modify_dateChanged();
    
        /// <summary>
        /// Optional date; contractCanceled and reasonCanceled are separate strings and are not set
        /// from this value.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> date_cancelled
        {
            get
            {
                return _date_cancelled;
            }
            set
            {
                ondate_cancelledChanging(value);
                ReportPropertyChanging("date_cancelled");
                _date_cancelled = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("date_cancelled");
                ondate_cancelledChanged();
            }
        }
        private Nullable<global::System.DateTime> _date_cancelled;
        partial void ondate_cancelledChanging(Nullable<global::System.DateTime> value);
        partial void ondate_cancelledChanged();
    
        /// <summary>
        /// Optional string, not a boolean, so any text is stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String signedcontract
        {
            get
            {
                return _signedcontract;
            }
            set
            {
                onsignedcontractChanging(value);
                ReportPropertyChanging("signedcontract");
                _signedcontract = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("signedcontract");
                onsignedcontractChanged();
            }
        }
        private global::System.String _signedcontract;
        partial void onsignedcontractChanging(global::System.String value);
        partial void onsignedcontractChanged();
    
        /// <summary>
        /// Optional date; it is independent of contractNumber and contractLength.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.DateTime> contractdate
        {
            get
            {
                return _contractdate;
            }
            set
            {
                oncontractdateChanging(value);
                ReportPropertyChanging("contractdate");
                _contractdate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractdate");
                oncontractdateChanged();
            }
        }
        private Nullable<global::System.DateTime> _contractdate;
        partial void oncontractdateChanging(Nullable<global::System.DateTime> value);
        partial void oncontractdateChanged();
    
        /// <summary>
        /// Optional integer; null is stored as no value, and zero or negative numbers pass through
        /// unchecked.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> contractNumber
        {
            get
            {
                return _contractNumber;
            }
            set
            {
                oncontractNumberChanging(value);
                ReportPropertyChanging("contractNumber");
                _contractNumber = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractNumber");
                oncontractNumberChanged();
            }
        }
        private Nullable<global::System.Int32> _contractNumber;
        partial void oncontractNumberChanging(Nullable<global::System.Int32> value);
        partial void oncontractNumberChanged();
    
        /// <summary>
        /// Optional string; trackingNumberINT is a separate nullable integer and no setter converts
        /// between them.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String trackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                ontrackingNumberChanging(value);
                ReportPropertyChanging("trackingNumber");
                // A non-numeric string is accepted here because no parsing happens, so it need not
                // match trackingNumberINT.
                _trackingNumber = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("trackingNumber");
                ontrackingNumberChanged();
            }
        }
        private global::System.String _trackingNumber;
        partial void ontrackingNumberChanging(global::System.String value);
        partial void ontrackingNumberChanged();
    
        /// <summary>
        /// Optional integer stored as given; the setter applies no bounds, so zero or negative
        /// lengths are accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> contractLength
        {
            get
            {
                return _contractLength;
            }
            set
            {
                oncontractLengthChanging(value);
                ReportPropertyChanging("contractLength");
                _contractLength = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("contractLength");
                oncontractLengthChanged();
            }
        }
        private Nullable<global::System.Int32> _contractLength;
        partial void oncontractLengthChanging(Nullable<global::System.Int32> value);
        partial void oncontractLengthChanged();
    
        /// <summary>
        /// Optional integer kept apart from trackingNumber; assigning it does not write the string
        /// form.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> trackingNumberINT
        {
            get
            {
                return _trackingNumberINT;
            }
            set
            {
                ontrackingNumberINTChanging(value);
                ReportPropertyChanging("trackingNumberINT");
                _trackingNumberINT = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("trackingNumberINT");
                ontrackingNumberINTChanged();
            }
        }
        private Nullable<global::System.Int32> _trackingNumberINT;
        partial void ontrackingNumberINTChanging(Nullable<global::System.Int32> value);
        partial void ontrackingNumberINTChanged();
    
        /// <summary>
        /// Optional integer; changing it does not update PaymentMethod or paymentdisplaytext.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<global::System.Int32> PaymentMethodID
        {
            get
            {
                return _PaymentMethodID;
            }
            set
            {
                OnPaymentMethodIDChanging(value);
                ReportPropertyChanging("PaymentMethodID");
                // Null is allowed and stored, clearing only this identifier.
                _PaymentMethodID = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PaymentMethodID");
                OnPaymentMethodIDChanged();
            }
        }
        private Nullable<global::System.Int32> _PaymentMethodID;
        partial void OnPaymentMethodIDChanging(Nullable<global::System.Int32> value);
        partial void OnPaymentMethodIDChanged();
    
        /// <summary>
        /// Optional string with the same pass-through handling as the other nullable strings.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String runOut
        {
            get
            {
                return _runOut;
            }
            set
            {
                onrunOutChanging(value);
                ReportPropertyChanging("runOut");
                _runOut = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("runOut");
                onrunOutChanged();
            }
        }
        private global::System.String _runOut;
        partial void onrunOutChanging(global::System.String value);
        partial void onrunOutChanged();
    
        /// <summary>
        /// Optional string; the property name, reported name and hook names share the same
        /// spelling, which must be kept together if any of them is renamed.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String cleapDeals
        {
            get
            {
                return _cleapDeals;
            }
            set
            {
                oncleapDealsChanging(value);
                ReportPropertyChanging("cleapDeals");
                _cleapDeals = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("cleapDeals");
                oncleapDealsChanged();
            }
        }
        private global::System.String _cleapDeals;
        partial void oncleapDealsChanging(global::System.String value);
        partial void oncleapDealsChanged();
    
        /// <summary>
        /// Optional string stored without validation against any list of values.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String sales_division
        {
            get
            {
                return _sales_division;
            }
            set
            {
                onsales_divisionChanging(value);
                ReportPropertyChanging("sales_division");
                _sales_division = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("sales_division");
                onsales_divisionChanged();
            }
        }
        private global::System.String _sales_division;
        partial void onsales_divisionChanging(global::System.String value);
        partial void onsales_divisionChanged();
    
        /// <summary>
        /// Optional free-text string; no length limit is checked in this setter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String acct_note
        {
            get
            {
                return _acct_note;
            }
            set
            {
                onacct_noteChanging(value);
                ReportPropertyChanging("acct_note");
                _acct_note = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("acct_note");
                onacct_noteChanged();
            }
        }
        private global::System.String _acct_note;
        partial void onacct_noteChanging(global::System.String value);
        partial void onacct_noteChanged();
    
        /// <summary>
        /// Optional string; nothing here sets it during construction, so it stays null unless
        /// assigned.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String EnterBy
        {
            get
            {
                return _EnterBy;
            }
            set
            {
                OnEnterByChanging(value);
                ReportPropertyChanging("EnterBy");
                _EnterBy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("EnterBy");
                OnEnterByChanged();
            }
        }
        private global::System.String _EnterBy;
        partial void OnEnterByChanging(global::System.String value);
        partial void OnEnterByChanged();
    
        /// <summary>
        /// Optional string; as a property name it only has meaning through the model mapping.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String Application
        {
            get
            {
                return _Application;
            }
            set
            {
                OnApplicationChanging(value);
                ReportPropertyChanging("Application");
                _Application = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("Application");
                OnApplicationChanged();
            }
        }
        private global::System.String _Application;
        partial void OnApplicationChanging(global::System.String value);
        partial void OnApplicationChanged();
    
        /// <summary>
        /// Optional free-text string stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String mgrnote
        {
            get
            {
                return _mgrnote;
            }
            set
            {
                onmgrnoteChanging(value);
                ReportPropertyChanging("mgrnote");
                _mgrnote = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("mgrnote");
                onmgrnoteChanged();
            }
        }
        private global::System.String _mgrnote;
        partial void onmgrnoteChanging(global::System.String value);
        partial void onmgrnoteChanged();
    
        /// <summary>
        /// Optional string, separate from date_cancelled; setting one does not change the other.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String contractCanceled
        {
            get
            {
                return _contractCanceled;
            }
            set
            {
                oncontractCanceledChanging(value);
                ReportPropertyChanging("contractCanceled");
                _contractCanceled = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contractCanceled");
                oncontractCanceledChanged();
            }
        }
        private global::System.String _contractCanceled;
        partial void oncontractCanceledChanging(global::System.String value);
        partial void oncontractCanceledChanged();
    
        /// <summary>
        /// Optional string; no setter requires it to be present when contractCanceled or
        /// date_cancelled is set.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String reasonCanceled
        {
            get
            {
                return _reasonCanceled;
            }
            set
            {
                onreasonCanceledChanging(value);
                ReportPropertyChanging("reasonCanceled");
                _reasonCanceled = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("reasonCanceled");
                onreasonCanceledChanged();
            }
        }
        private global::System.String _reasonCanceled;
        partial void onreasonCanceledChanging(global::System.String value);
        partial void onreasonCanceledChanged();
    
        /// <summary>
        /// Stored as a string, so no month or date validation happens here; any text, including
        /// empty or null, is accepted.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.String release_month
        {
            get
            {
                return _release_month;
            }
            set
            {
                onrelease_monthChanging(value);
                ReportPropertyChanging("release_month");
                _release_month = StructuralObject.SetValidValue(value, true);
                // Last property in the class; like every other setter, it reports the change only
                // after the backing field holds the new value.
                ReportPropertyChanged("release_month");
                onrelease_monthChanged();
            }
        }
        private global::System.String _release_month;
        partial void onrelease_monthChanging(global::System.String value);
        partial void onrelease_monthChanged();

        #endregion

    }
}
