/*
 * Defines the area entity that Entity Framework's object services materialize and track against
 * the area type of the model. The attributes map each property to a column, and every setter
 * reports the change to the tracker before and after storing the value. Values arrive through
 * Createarea or through the setters. id is the key; area1, shortcode, display and active are
 * required strings; pub_id and circulation are optional. EntityId exposes id through IEntity<int>,
 * and IsSelected holds unmapped per-instance state.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="area")]
    public partial class area : EntityObject, IEntity<int>
    {
        /// <summary>
        /// Builds a detached area with every required column set through the property setters, so a
        /// null string argument fails here with the framework's constraint exception rather than at
        /// save time; pub_id and circulation stay null.
        /// </summary>
        public static area Createarea(int id, string area1, string shortcode, string display, string active)
        {
            area area = new area();
            area.id = id;
            area.area1 = area1;
            area.shortcode = shortcode;
            area.display = display;
            area.active = active;
            return area;
        }
        private int _id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                // A key property cannot change on a tracked entity, so this guard lets a
                // same-value assignment pass without raising the change notifications; that
                // includes id = 0 on a fresh object from Createarea.
                if (this._id != value)
                {
                    this.ReportPropertyChanging("id");
                    this._id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private string _area1;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string area1
        {
            get
            {
                return this._area1;
            }
            set
            {
                // There is no equality guard here, so assigning the same text again still goes
                // through both notifications and the tracker marks area1 as modified.
                this.ReportPropertyChanging("area1");
                // Passing false treats the column as non-nullable, so a null value throws before
                // the field is assigned.
                this._area1 = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("area1");
            }
        }
        private string _shortcode;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string shortcode
        {
            get
            {
                return this._shortcode;
            }
            set
            {
                this.ReportPropertyChanging("shortcode");
                this._shortcode = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("shortcode");
            }
        }
        private string _display;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string display
        {
            get
            {
                return this._display;
            }
            set
            {
                this.ReportPropertyChanging("display");
                this._display = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("display");
            }
        }
        private string _active;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string active
        {
            get
            {
                return this._active;
            }
            set
            {
                this.ReportPropertyChanging("active");
                this._active = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("active");
            }
        }
        private Nullable<int> _pub_id;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> pub_id
        {
            get
            {
                return this._pub_id;
            }
            set
            {
                this.ReportPropertyChanging("pub_id");
                // A Nullable<int> passes through SetValidValue unchanged, so null is accepted and
                // clears the stored value.
                this._pub_id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("pub_id");
            }
        }
        private Nullable<int> _circulation;

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> circulation
        {
            get
            {
                return this._circulation;
            }
            set
            {
                this.ReportPropertyChanging("circulation");
                this._circulation = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("circulation");
            }
        }

        /// <summary>
        /// Mirrors id for code that handles entities through IEntity&lt;int&gt;; it is read-only,
        /// so changes must go through id.
        /// </summary>
        public int EntityId 
        {
            get
            {
                return this.id;
            }
        }
        /// <summary>
        /// This has no EdmScalarProperty or DataMember attribute, so it is not mapped to a column
        /// and the data contract serializer does not write it; the value lives only on this
        /// instance.
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
