/*
 * Holds one customer's fields and moves them both ways between the CRM and QBFC11Lib objects. A
 * customer response fills the fields through FillVendorFromReponse, for which FillViewRequest is
 * the full-detail shortcut, and the same fields then fill customer-add or customer-type-add
 * requests. The constructor's defaults (active, type "Service") survive any read that lacks those
 * values, so an add request built afterwards still carries them.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    [Serializable]
    public class CustomerDto
    {
        #region Member Variables

        private string name;
        private string companyName;
        private string contactName;
        private string phoneNumber;
        private string faxNumber;
        private Boolean isActive;
        private string type;
 

        #endregion

        #region  Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }

        public string ContactName
        {
            get { return contactName; }
            set { contactName = value; }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }

        public string FaxNumber
        {
            get { return faxNumber; }
            set { faxNumber = value; }
        }

        public Boolean IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        #endregion

        #region  Constructors

        /// <summary>
        /// These defaults stand until a full read supplies IsActive or CustomerTypeRef, and
        /// FillAddRequest and FillAddTypeRequest send whatever value is current.
        /// </summary>
        public CustomerDto()
        {
            isActive = true;
            type = "Service";
 
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each response property is treated as absent when null, and the matching field then keeps
        /// its current value rather than being cleared.
        /// </summary>
        public void FillVendorFromReponse(QBFC11Lib.ICustomerRet customerReturn, bool completeInformation)
        {
    
            if (customerReturn.Name != null)
            {
                name = customerReturn.Name.GetValue();
            }
                    // Without full information only the name is read, so every other field keeps
                    // whatever value it already had.
                    if (completeInformation)
                    {
                        if (customerReturn.CompanyName != null)
                        {
                            companyName = customerReturn.CompanyName.GetValue();
                        }

                        if (customerReturn.Phone != null)
                        {
                            phoneNumber = customerReturn.Phone.GetValue();
                        }

                        if (customerReturn.Fax != null)
                        {
                            faxNumber = customerReturn.Fax.GetValue();
                        }

                        if (customerReturn.Contact != null)
                        {
                            contactName = customerReturn.Contact.GetValue();
                        }

                        if (customerReturn.IsActive != null)
                        {
                            isActive = customerReturn.IsActive.GetValue();
                        }

                        // Both the reference and its FullName are checked, since either may be
                        // missing; the type stays "Service" otherwise.
                        if (customerReturn.CustomerTypeRef != null &&
                            customerReturn.CustomerTypeRef.FullName != null)
                        {
                            type = customerReturn.CustomerTypeRef.FullName.GetValue();
                        }
                    }

               
       

        }

        /// <summary>
        /// Always reads every field, the same as calling FillVendorFromReponse with
        /// completeInformation true.
        /// </summary>
        public void FillViewRequest(QBFC11Lib.ICustomerRet customerReturn)
        {
            FillVendorFromReponse(customerReturn, true);
       
        }

         /// <summary>
         /// Registers the current type as a customer type, always marked active whatever isActive
         /// holds.
         /// </summary>
         public void FillAddTypeRequest(ref QBFC11Lib.ICustomerTypeAdd customerTypeAddRequest)
        {
            customerTypeAddRequest.Name.SetValue(type);
            customerTypeAddRequest.IsActive.SetValue(true);
        }

        /// <summary>
        /// Null or empty strings are skipped and leave that request field unset. IsActive and the
        /// type reference are always sent.
        /// </summary>
        public void FillAddRequest(ref QBFC11Lib.ICustomerAdd request)
        {
            if (!string.IsNullOrEmpty(name))
            {
                request.Name.SetValue(name);
                request.Name.SetValue(name);
            }

            // A non-empty company name also overwrites request.Name. For example, name "A" with
            // companyName "B" sends Name "B".
            if (!string.IsNullOrEmpty(companyName))
            {
                request.CompanyName.SetValue(companyName);
                request.Name.SetValue(companyName);
            }

            if (!string.IsNullOrEmpty(phoneNumber))
            {
                request.Phone.SetValue(phoneNumber);
            }
            if (!string.IsNullOrEmpty(faxNumber))
            {
                request.Fax.SetValue(faxNumber);
            }

            if (!string.IsNullOrEmpty(contactName))
            {
                request.Contact.SetValue(contactName);
            }

            // Sent unconditionally, so a DTO that was never filled still adds an active customer
            // of type "Service".
            request.IsActive.SetValue(isActive);
            request.CustomerTypeRef.FullName.SetValue(type);

        }
        #endregion
    
    }

    

}
