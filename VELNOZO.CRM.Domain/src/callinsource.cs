/*
 * Defines the callinsource entity, whose key is the combination of all four columns: callin_id,
 * display, active and source_id. Because of that, every setter is guarded to raise change
 * notifications only when its value actually differs. Createcallinsource sets all four, and
 * EntityId exposes only callin_id through IEntity<int>.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="callinsource")]
    public partial class callinsource : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Every column is both required and part of the key, so all four are parameters; a null
        /// display or active throws from its setter.
        /// </summary>
        public static callinsource Createcallinsource(int callin_id, string display, string active, int source_id)
        {
            callinsource callinsource = new callinsource();
            callinsource.callin_id = callin_id;
            callinsource.display = display;
            callinsource.active = active;
            callinsource.source_id = source_id;
            return callinsource;
        }
        private int _callin_id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int callin_id
        {
            get
            {
                return this._callin_id;
            }
            set
            {
                if (this._callin_id != value)
                {
                    this.ReportPropertyChanging("callin_id");
                    this._callin_id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("callin_id");
                }
            }
        }
        private string _display;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public string display
        {
            get
            {
                return this._display;
            }
            set
            {
                // String inequality compares contents, so writing equal text skips the
                // notifications that would reject a change to a key column of a tracked entity.
                if (this._display != value)
                {
                    this.ReportPropertyChanging("display");
                    // Passing false rejects null, so a key string can never be null.
                    this._display = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("display");
                }
            }
        }
        private string _active;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public string active
        {
            get
            {
                return this._active;
            }
            set
            {
                if (this._active != value)
                {
                    this.ReportPropertyChanging("active");
                    this._active = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("active");
                }
            }
        }
        private int _source_id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int source_id
        {
            get
            {
                return this._source_id;
            }
            set
            {
                // source_id is also a key column, so the same guard applies.
                if (this._source_id != value)
                {
                    this.ReportPropertyChanging("source_id");
                    this._source_id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("source_id");
                }
            }
        }

        /// <summary>
        /// Returns only callin_id, so rows that share callin_id but differ in display, active or
        /// source_id give the same value: keys with callin_id 4 and source_id 1 or 2 both return 4.
        /// </summary>
        public int EntityId 
        {
            get
            {
                return this.callin_id;
            }
        }
    }
}
