/*
 * Defines the row shape that the two stored-function imports on the brateviaV2 context return: an
 * int id plus four nullable strings. Entity Framework maps it as a complex type of the CrmV2Model
 * model rather than an entity, so these rows have no key of their own. Each setter raises
 * ReportPropertyChanging before storing the value through StructuralObject.SetValidValue and
 * raises ReportPropertyChanged afterwards. This lets the ComplexObject base pass the change on to
 * whatever object holds it.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;

    /// <summary>
    /// The EDM attribute ties the class to the complex type of the same name in the CrmV2Model
    /// conceptual model. IsReference = true makes the data contract serializer keep object identity
    /// instead of writing shared instances out more than once.
    /// </summary>
    [EdmComplexTypeAttribute(NamespaceName = "CrmV2Model", Name = "GetClientsBookedForCurrentMailing_Result")]
    [Serializable()]
    [DataContractAttribute(IsReference = true)]
    public class GetClientsBookedForCurrentMailing_Result : ComplexObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new GetClientsBookedForCurrentMailing_Result object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        public static GetClientsBookedForCurrentMailing_Result CreateGetClientsBookedForCurrentMailing_Result(global::System.Int32 id)
        {
            // Only id is set because it is the one non-nullable member; companyname, contactname,
            // email and email2 start as null.
            GetClientsBookedForCurrentMailing_Result getClientsBookedForCurrentMailing_Result = new GetClientsBookedForCurrentMailing_Result();
            getClientsBookedForCurrentMailing_Result.id = id;
            return getClientsBookedForCurrentMailing_Result;
        }
        #endregion
        #region Primitive Properties

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int32 id
        {
            get
            {
                return _id;
            }
            set
            {
                // Unlike the key setters on the entity classes, this setter has no equality check,
                // so assigning the current value still raises both notifications.
                ReportPropertyChanging("id");
                _id = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("id");
            }
        }
        private global::System.Int32 _id;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String companyname
        {
            get
            {
                return _companyname;
            }
            set
            {
                ReportPropertyChanging("companyname");
                // Passing true lets null through; the same call with false would throw a
                // ConstraintException for null.
                _companyname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("companyname");
            }
        }
        private global::System.String _companyname;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String contactname
        {
            get
            {
                return _contactname;
            }
            set
            {
                ReportPropertyChanging("contactname");
                _contactname = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("contactname");
            }
        }
        private global::System.String _contactname;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String email
        {
            get
            {
                return _email;
            }
            set
            {
                ReportPropertyChanging("email");
                _email = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email");
            }
        }
        private global::System.String _email;

        [EdmScalarPropertyAttribute(EntityKeyProperty = false, IsNullable = true)]
        [DataMemberAttribute()]
        public global::System.String email2
        {
            get
            {
                return _email2;
            }
            set
            {
                ReportPropertyChanging("email2");
                _email2 = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("email2");
            }
        }
        private global::System.String _email2;

        #endregion
    }
}
