/*
 * Defines the mapped month entity: a lookup keyed by month number, carrying a full name and a
 * short name, both required. Every setter passes through partial hooks and the Entity Framework
 * change-reporting calls in the same fixed order, and the key is exposed through IEntity<int>.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace VELNOZO.CRM.Domain
{
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="month")]
    public partial class month : EntityObject, IEntity<int>
    {
        #region Factory Method
        /// <summary>
        /// Create a new month object.
        /// </summary>
        /// <param name="monthNum">Initial value of the monthNum property.</param>
        /// <param name="monthName">Initial value of the monthName property.</param>
        /// <param name="monthShortName">Initial value of the monthShortName property.</param>
        public static month Createmonth(global::System.Int32 monthNum, global::System.String monthName, global::System.String monthShortName)
        {
            // Sets all three columns through their setters, for example Createmonth(1, "January",
            // "Jan"). Nothing here checks that the number falls between 1 and 12.
            month month = new month();
            month.monthNum = monthNum;
            month.monthName = monthName;
            month.monthShortName = monthShortName;
            return month;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// The entity key. Any int is accepted, including 0 and 13, because SetValidValue passes
        /// value types through unchanged.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 monthNum
        {
            get
            {
                return _monthNum;
            }
            set
            {
                // Skips the hooks and change reports when the value is unchanged. Because the
                // default is 0, setting monthNum to 0 on a new instance does nothing.
                if (_monthNum != value)
                {
                    OnmonthNumChanging(value);
                    ReportPropertyChanging("monthNum");
                    _monthNum = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("monthNum");
                    OnmonthNumChanged();
                }
            }
        }
        private global::System.Int32 _monthNum;
        partial void OnmonthNumChanging(global::System.Int32 value);
        partial void OnmonthNumChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String monthName
        {
            get
            {
                return _monthName;
            }
            set
            {
                OnmonthNameChanging(value);
                ReportPropertyChanging("monthName");
                // Null is rejected with a ConstraintException.
                _monthName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("monthName");
                OnmonthNameChanged();
            }
        }
        private global::System.String _monthName;
        partial void OnmonthNameChanging(global::System.String value);
        partial void OnmonthNameChanged();
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String monthShortName
        {
            get
            {
                return _monthShortName;
            }
            set
            {
                OnmonthShortNameChanging(value);
                ReportPropertyChanging("monthShortName");
                // Null is rejected here as well. No code checks length or consistency with
                // monthName.
                _monthShortName = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("monthShortName");
                OnmonthShortNameChanged();
            }
        }
        private global::System.String _monthShortName;
        partial void OnmonthShortNameChanging(global::System.String value);
        partial void OnmonthShortNameChanged();

        #endregion

        /// <summary>
        /// Returns monthNum as the IEntity&lt;int&gt; identifier.
        /// </summary>
        public int EntityId
        {
            get { return monthNum; }
        }
    }
    
}
