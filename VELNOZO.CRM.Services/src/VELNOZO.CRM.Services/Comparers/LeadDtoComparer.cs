using System.Collections.Generic;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Services.Comparers
{
    /// <summary>Two LeadDto are the same lead when they carry the same contact id.</summary>
    public class LeadDtoComparer : IEqualityComparer<LeadDto>
    {
        public bool Equals(LeadDto x, LeadDto y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        /// <summary>
        /// Hashes Id alone so equal leads always share a hash, matching Equals; a null lead hashes
        /// to 0.
        /// </summary>
        public int GetHashCode(LeadDto obj)
        {
            return obj == null ? 0 : obj.Id.GetHashCode();
        }
    }
}
