using VELNOZO.CRM.Domain;
using Xunit;

namespace VELNOZO.CRM.Tests.Domain
{
    // the ExtraMessages reports' commands with the arguments their pickers give
    public class ExtraReportCommandTests
    {
        private readonly ReportDomainService rds = new ReportDomainService();

        // revenue by mailing: the picked mailings, every payment type, the sales not cancelled
        [Fact]
        public void RevenueByMailingTakesThePickedMailingsAndEveryPaymentType()
        {
            // With the last flag true the payment-type list (empty here) is ignored, and a
            // subquery over every payment type takes its place.
            var sql = rds.GetCommandForSalesPerMailingRevenue("", false, 1, "", "11,12", true).CommandText;

            Assert.Contains("mailingGroup in (11,12)", sql);
            Assert.Contains("ptd.ptd_id in(select ptd_id from paymenttypedetail)", sql);
            Assert.Contains("sd.contractCanceled <> 'C'", sql);
        }

        // envelope revenue summary / size / details: several campaigns come quoted
        [Fact]
        public void EnvelopeRevenueTakesQuotedCampaigns()
        {
            // Campaigns arrive already quoted, and a doubled quote inside one ('O''Hara') must
            // reach the SQL as it is.
            Assert.Contains("ea.campaign in('North','O''Hara')", rds.GetSQLCommandForEnvSummaryRevenue("3,4", 1, "'North','O''Hara'", "2026").CommandText);
            Assert.Contains("ea.campaign in('North')", rds.GetSQLCommandForEnvDetailsRevenue(3, 1, "'North'", false, "").CommandText);
        }

        // distribution summary: the picked rep (-99: all reps)
        [Fact]
        public void DistributionTakesThePickedRep()
        {
            Assert.Contains("sh.assignedto = 7", rds.GetSQLCommandForDistribSummaryRep2("", 3, 7, "North", false, "").CommandText);
            // -99 leaves the rep condition out completely.
            Assert.DoesNotContain("sh.assignedto =", rds.GetSQLCommandForDistribSummaryRep2("", 3, -99, "", false, "").CommandText);
        }
    }
}
