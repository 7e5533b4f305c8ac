using System;
using System.Linq;
using System.Linq.Expressions;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Services.Specifications
{
    /// <summary>
    /// Contacts (leads and clients) that have no active sale booked in the given mailing year.
    /// Used as the filter of CRMDomainService.GetBySpecification.
    /// </summary>
    public class LeadsAndClientsNotBookedThisYearSpecification
    {
        private readonly int mailingYear;

        public LeadsAndClientsNotBookedThisYearSpecification(int mailingYear)
        {
            this.mailingYear = mailingYear;
        }

        public Expression<Func<contactdetail, bool>> Predicate
        {
            get
            {
                int year = mailingYear;
                return cd => !cd.salesheaders.Any(sh => sh.salesdetail.Any(sd => sd.active == "Y" && sd.mailingYear == year));
            }
        }

        public static implicit operator Expression<Func<contactdetail, bool>>(LeadsAndClientsNotBookedThisYearSpecification specification)
        {
            return specification.Predicate;
        }
    }
}
