/*
 * Holds a vendor's name, company, contact, phone, fax, active flag and type, and fills them from a
 * QBFC11Lib IVendorRet. The constructor defaults IsActive to true. FillVendorFromReponse then
 * overwrites only the fields the response actually carries.
 */
using System;

namespace VELNOZO.CRM.Service.Contracts.DTO
{
    [Serializable]
    public class VendorDto
    {
        public string Name { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
        public Boolean IsActive { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// A vendor counts as active until a response with a non-null IsActive says otherwise,
        /// including when FillVendorFromReponse runs with completeInformation false.
        /// </summary>
        public VendorDto()
        {
            IsActive = true;
        }

        /// <summary>
        /// Name is taken whenever present, and the other six fields only when completeInformation
        /// is true. A null element leaves its property as it was, so the property keeps any earlier
        /// value. The type is read only when both VendorTypeRef and its FullName are non-null.
        /// </summary>
        public void FillVendorFromReponse(QBFC11Lib.IVendorRet vendorReturn, bool completeInformation)
        {
            if (vendorReturn.Name != null)
            {
                Name = vendorReturn.Name.GetValue();
            }
            if (completeInformation)
            {
                if (vendorReturn.CompanyName != null)
                {
                    CompanyName = vendorReturn.CompanyName.GetValue();
                }
                if (vendorReturn.Phone != null)
                {
                    PhoneNumber = vendorReturn.Phone.GetValue();
                }
                if (vendorReturn.Fax != null)
                {
                    FaxNumber = vendorReturn.Fax.GetValue();
                }
                if (vendorReturn.Contact != null)
                {
                    ContactName = vendorReturn.Contact.GetValue();
                }
                if (vendorReturn.IsActive != null)
                {
                    IsActive = vendorReturn.IsActive.GetValue();
                }
                if (vendorReturn.VendorTypeRef != null && vendorReturn.VendorTypeRef.FullName != null)
                {
                    Type = vendorReturn.VendorTypeRef.FullName.GetValue();
                }
            }
        }
    }
}
