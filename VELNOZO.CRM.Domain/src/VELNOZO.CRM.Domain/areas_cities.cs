/*
 * Defines the link entity that pairs one area with one city, keyed on both foreign-key columns
 * together; Createareas_cities sets the pair, and each key setter raises the change notifications
 * only when its value differs.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="areas_cities")]
    public partial class areas_cities : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Both arguments are ints, so this factory cannot fail on null; the object comes back
        /// detached.
        /// </summary>
        public static areas_cities Createareas_cities(int fk_areaid, int fk_cityid)
        {
            areas_cities areas_cities = new areas_cities();
            areas_cities.fk_areaid = fk_areaid;
            areas_cities.fk_cityid = fk_cityid;
            return areas_cities;
        }
        private int _fk_areaid;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int fk_areaid
        {
            get
            {
                return this._fk_areaid;
            }
            set
            {
                if (this._fk_areaid != value)
                {
                    this.ReportPropertyChanging("fk_areaid");
                    this._fk_areaid = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("fk_areaid");
                }
            }
        }
        private int _fk_cityid;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int fk_cityid
        {
            get
            {
                return this._fk_cityid;
            }
            set
            {
                if (this._fk_cityid != value)
                {
                    this.ReportPropertyChanging("fk_cityid");
                    this._fk_cityid = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("fk_cityid");
                }
            }
        }
    
        /// <summary>
        /// Returns only fk_areaid, so rows that share an area share this value: the pairs (3, 7)
        /// and (3, 9) both give 3, and the value alone does not identify a single row.
        /// </summary>
        public int EntityId
        {
            get { return fk_areaid; }
        }
    }
}
