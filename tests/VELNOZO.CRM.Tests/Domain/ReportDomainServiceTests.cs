using System;
using VELNOZO.CRM.Domain;
using Xunit;

namespace VELNOZO.CRM.Tests.Domain
{
    public class ReportDomainServiceTests
    {
        [Fact]
        public void SalesPerMailingRevenueCommandPutsTheMailingAndTagListsIntoItsWhere()
        {
            var cmd = new ReportDomainService().GetCommandForSalesPerMailingRevenue("3,4", false, 1, "7", "11,12", false, 5);

            Assert.Contains("mailingGroup in (11,12)", cmd.CommandText);
            Assert.Contains("rs.MailingTagID in(3,4)", cmd.CommandText);
            Assert.Contains("ptd.ptd_id in(7)", cmd.CommandText);
            Assert.Contains("sh.assignedto = 5", cmd.CommandText);
        }

        [Fact]
        public void ListThatIsNotNumbersOrQuotedStringsIsRefused()
        {
            Assert.Throws<ArgumentException>(() =>
                new ReportDomainService().GetCommandForSalesPerMailingRevenue("", false, 1, "7", "1); DROP TABLE users; --", false));
        }
    }
}
