/*
 * Defines the city entity, keyed on cityid, with required cityname and cityactive strings and
 * optional sum_id and cityvalue columns. The setters wrap each store in change-notification calls
 * so a tracked instance records what was modified, and the key setter skips them when the value is
 * unchanged. Createcity builds a detached instance with the required fields, and EntityId returns
 * cityid for code that works through IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="city")]
    public partial class city : EntityObject, IEntity<int>
    {
        /// <summary>
        /// The optional sum_id and cityvalue are left null; passing null for cityname or cityactive
        /// throws from their setters.
        /// </summary>
        public static city Createcity(int cityid, string cityname, string cityactive)
        {
            city city = new city();
            city.cityid = cityid;
            city.cityname = cityname;
            city.cityactive = cityactive;
            return city;
        }
        private int _cityid;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int cityid
        {
            get
            {
                return this._cityid;
            }
            set
            {
                if (this._cityid != value)
                {
                    this.ReportPropertyChanging("cityid");
                    this._cityid = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("cityid");
                }
            }
        }
        private Nullable<int> _sum_id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> sum_id
        {
            get
            {
                return this._sum_id;
            }
            set
            {
                // Any int or null is accepted, because SetValidValue does no range check on a
                // nullable integer.
                this.ReportPropertyChanging("sum_id");
                this._sum_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("sum_id");
            }
        }
        private string _cityvalue;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string cityvalue
        {
            get
            {
                return this._cityvalue;
            }
            set
            {
                this.ReportPropertyChanging("cityvalue");
                // Passing true allows null, so a missing city value is stored as null rather than
                // rejected.
                this._cityvalue = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("cityvalue");
            }
        }
        private string _cityname;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string cityname
        {
            get
            {
                return this._cityname;
            }
            set
            {
                this.ReportPropertyChanging("cityname");
                this._cityname = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("cityname");
            }
        }
        private string _cityactive;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string cityactive
        {
            get
            {
                return this._cityactive;
            }
            set
            {
                this.ReportPropertyChanging("cityactive");
                this._cityactive = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("cityactive");
            }
        }

        /// <summary>
        /// Gives generic IEntity&lt;int&gt; code the key without needing to know the column is
        /// cityid; a city with cityid 12 returns 12.
        /// </summary>
        public int EntityId
        {
            get
            {
                return this.cityid;
            }
        }
    }
}
