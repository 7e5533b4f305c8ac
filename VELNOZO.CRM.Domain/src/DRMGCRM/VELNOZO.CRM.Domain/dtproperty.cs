/*
 * Maps one row of the dtproperty model type to a change-tracked Entity Framework object. Each row
 * carries an optional object id, a property name, two nullable strings, a nullable byte array and
 * a version number. The key is id and property together. As in contactdetail, every setter reports
 * its change to the context; only the two key setters skip the report when the value is unchanged.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="dtproperty")]
    public class dtproperty : EntityObject
    {
        /// <summary>
        /// Takes both key parts and the non-nullable version, and returns an instance in no
        /// context. On a new instance _property is already null, so Createdtproperty(1, null, 0)
        /// skips the property setter body through its equality guard and does not throw. The null
        /// rejection in SetValidValue only fires when a non-null name is replaced with null.
        /// </summary>
        public static dtproperty Createdtproperty(int id, string property, int version)
        {
            dtproperty dtproperty = new dtproperty();
            dtproperty.id = id;
            dtproperty.property = property;
            dtproperty.version = version;
            return dtproperty;
        }
        private int _id;
        /// <summary>
        /// id and property both carry EntityKeyProperty=true, so the entity key is the pair. Rows
        /// with id 1 and properties "a" and "b" are distinct entities.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                // Compares before reporting, like the property setter, so reassigning the current
                // id raises no change notification.
                if (_id != value)
                {
                    this.ReportPropertyChanging("id");
                    _id = StructuralObject.SetValidValue(value);
                    this.ReportPropertyChanged("id");
                }
            }
        }
        private Nullable<int> _objectid;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<int> objectid
        {
            get
            {
                return _objectid;
            }
            set
            {
                this.ReportPropertyChanging("objectid");
                _objectid = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("objectid");
            }
        }
        private string _property;
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public string property
        {
            get
            {
                return _property;
            }
            set
            {
                if (_property != value)
                {
                    this.ReportPropertyChanging("property");
                    // Passing false tells SetValidValue that null is not allowed, matching
                    // IsNullable=false on the attribute. Assigning null over an existing name
                    // throws a ConstraintException.
                    _property = StructuralObject.SetValidValue(value, false);
                    this.ReportPropertyChanged("property");
                }
            }
        }
        private string _value;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string value
        {
            get
            {
                return _value;
            }
            set
            {
                this.ReportPropertyChanging("value");
                _value = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("value");
            }
        }
        private string _uvalue;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public string uvalue
        {
            get
            {
                return _uvalue;
            }
            set
            {
                this.ReportPropertyChanging("uvalue");
                _uvalue = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("uvalue");
            }
        }
        private byte[] _lvalue;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public byte[] lvalue
        {
            // Reads pass the stored array through StructuralObject.GetValidValue rather than
            // returning the field directly.
            get
            {
                return StructuralObject.GetValidValue(_lvalue);
            }
            set
            {
                this.ReportPropertyChanging("lvalue");
                _lvalue = StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("lvalue");
            }
        }
        private int _version;
        [EdmScalarProperty(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public int version
        {
            get
            {
                return _version;
            }
            set
            {
                // A non-nullable int that reports a change on every assignment, even when the
                // number is unchanged.
                this.ReportPropertyChanging("version");
                _version = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("version");
            }
        }
    }
}
