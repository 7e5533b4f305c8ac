using System;
using VELNOZO.CRM.Domain;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Tests.Domain
{
    public class ReportDomainServiceTests
    {
        private readonly ReportDomainService rds = new ReportDomainService();

        [Fact]
        public void SalesPerMailingRevenueCommandPutsTheMailingAndTagListsIntoItsWhere()
        {
            // Arguments are tags "3,4", payment types "7", mailings "11,12" and rep 5. Each list
            // must appear unchanged inside its own in(...).
            var cmd = rds.GetCommandForSalesPerMailingRevenue("3,4", false, 1, "7", "11,12", false, 5);

            Assert.Contains("mailingGroup in (11,12)", cmd.CommandText);
            Assert.Contains("rs.MailingTagID in(3,4)", cmd.CommandText);
            Assert.Contains("ptd.ptd_id in(7)", cmd.CommandText);
            Assert.Contains("sh.assignedto = 5", cmd.CommandText);
        }

        [Fact]
        public void ListThatIsNotNumbersOrQuotedStringsIsRefused()
        {
            // A list holding anything but numbers or quoted strings must throw ArgumentException
            // instead of reaching the command text.
            Assert.Throws<ArgumentException>(() =>
                rds.GetCommandForSalesPerMailingRevenue("", false, 1, "7", "1); DROP TABLE users; --", false));
        }

        // sales per mailing admin / rep (and TCW): the rep version takes every payment type and the picked rep
        [Fact]
        public void RepSalesPerMailingKeepsThePickedRepAndEveryPaymentType()
        {
            // An empty tag list drops the tag filter. The true flag swaps the payment list for the
            // subquery over every payment type.
            var sql = rds.GetCommandForSalesPerMailing("", "", 0, false, 7, 0, "", "11", true, 7).CommandText;

            Assert.Contains("mailingGroup in (11)", sql);
            Assert.Contains("ptd.ptd_id in(select ptd_id from paymenttypedetail)", sql);
            Assert.Contains("sh.assignedto = 7", sql);
            Assert.DoesNotContain("rs.MailingTagID in(", sql);
        }

        // the Contracts choice (0 all, 1 active, 2 cancelled, 3 pending) of TCW / sales per mailing and rep sales by mailing
        [Fact]
        public void SalesPerMailingTakesTheContractsChoice()
        {
            // Contracts choice 2 selects cancelled sales ('C').
            Assert.Contains("and sd.contractCanceled = 'C'", rds.GetCommandForSalesPerMailing("", "", -99, false, 0, 2, "1", "11", false).CommandText);

            string all = rds.GetCommandForSalesPerMailingBymailing("", "", "1", "11", 0, 0, "N", "").CommandText;
            // Choice 0 adds no contract condition and must not leave an empty "where  and" behind.
            Assert.DoesNotContain("where  and", all);
            Assert.DoesNotContain("contractCanceled", all);
            // Choice 3 selects pending sales ('P').
            Assert.Contains("sd.contractCanceled = 'P'", rds.GetCommandForSalesPerMailingBymailing("", "", "1", "11", 7, 3, "N", "").CommandText);
        }

        // rep sales by date range: the checked reps and the picked dates, cancelled sales left out
        [Fact]
        public void SalesByDateRangeFiltersThePickedRepsBetweenThePickedDates()
        {
            var sql = rds.GetCommandForSalesPerMailingByDateRange("1", new DateTime(2026, 1, 1), new DateTime(2026, 3, 31), "5,6", 0).CommandText;

            Assert.Contains("sh.assignedto in(5,6)", sql);
            // Dates are written as 'yyyy-MM-dd HH:mm:ss', so 31 March 2026 becomes '2026-03-31
            // 00:00:00'.
            Assert.Contains("sd.entry_date between '2026-01-01 00:00:00' and '2026-03-31 00:00:00'", sql);
            Assert.Contains("sd.contractCanceled != 'C'", sql);
        }

        // rep sales by mailing: no single rep picked, so the checked reps, mailings and tags filter; FR version by division
        [Fact]
        public void SalesByMailingFiltersTheCheckedRepsMailingsAndTags()
        {
            // Rep 0 means no single rep was picked, so the checked reps "5,6" filter on u.id. "Y"
            // turns on the division filter.
            var sql = rds.GetCommandForSalesPerMailingBymailing("3", "5,6", "1", "11,12", 0, 1, "Y", "East").CommandText;

            Assert.Contains("rs.mailinggroup in (11,12)", sql);
            Assert.Contains("rs.MailingTagID in (3)", sql);
            Assert.Contains("u.id in(5,6)", sql);
            Assert.Contains("cd.Division = 'East'", sql);
        }

        // production by mailing (report 1): checked mailings and tags, all mailings (not only active), no division outside FR
        [Fact]
        public void ProductionByMailingFiltersTheCheckedMailingsAndTags()
        {
            // With "N" the division is left out even though "East" is passed. No active condition
            // is added either.
            var sql = rds.GetCommandForProductionByMailing1("3", false, "11,12", "N", "East").CommandText;

            Assert.Contains("rs.mailingGroup IN (11,12)", sql);
            Assert.Contains("rs.MailingTagID in(3)", sql);
            Assert.DoesNotContain("rs.active", sql);
            Assert.DoesNotContain("cd.Division", sql);
        }

        // production by mailing (report 2): with "reps as coordinators" the checked users filter the coordinator
        [Fact]
        public void ProductionByMailingForCoordinatorsFiltersTheCoordinator()
        {
            var sql = rds.GetCommandForProductionByMailing2("", false, "11", "5,6", true, "Y", "East").CommandText;

            Assert.Contains("rs.mailingGroup IN (11)", sql);
            Assert.Contains("sh.coordID IN (5,6)", sql);
            Assert.Contains("cd.Division = 'East'", sql);
            // No "@" may remain, so every value is written into the text rather than left as a
            // parameter.
            Assert.DoesNotContain("@", sql);
        }

        // production by area: the checked releases
        [Fact]
        public void ProductionByAreaFiltersTheCheckedReleases()
        {
            var sql = rds.GetCommandForProductionByArea("21,22", "N", "").CommandText;

            Assert.Contains("sd.release_id IN(21,22)", sql);
            Assert.DoesNotContain("cd.Division", sql);
        }

        // not in area: clients of the past areas that are not in the current ones
        [Fact]
        public void NotInAreaTakesPastAreasLessTheCurrentOnes()
        {
            // Past releases are "21,22" and current ones are "31". Rep 0 adds no rep condition.
            var sql = rds.GetCommandForNotInArea("N", "", "21,22", "31", 0).CommandText;

            Assert.Contains("where release_id in (21,22)", sql);
            Assert.Contains("cd.id not in", sql);
            Assert.Contains("where release_id in (31)", sql);
            Assert.DoesNotContain("assignedto =", sql);
        }

        // not in mailing: clients of the past mailings that are not in the current one, of the checked reps and tags
        [Fact]
        public void NotInMailingTakesPastMailingsLessTheCurrentOne()
        {
            var sql = rds.GetCommandForNotInMailing("N", "", "3", "5,6", "11,12", "13", 0).CommandText;

            // The current mailing is a single "=" while the past mailings form an in-list.
            Assert.Contains("mailinggroup = 13", sql);
            Assert.Contains("mailinggroup in (11,12)", sql);
            Assert.Contains("assignedto in(5,6)", sql);
            Assert.Contains("rs.MailingTagID in(3)", sql);
        }

        // no signed contract: unsigned sales of the checked mailings and reps, entered between the picked dates
        [Fact]
        public void NotSignedContractFiltersUnsignedSalesOfTheCheckedRepsBetweenDates()
        {
            var sql = rds.GetCommandForNotSignedContract("", "5,6", "11", false, 0, "2026/01/01", "2026/03/31", "N", "").CommandText;

            Assert.Contains("rs.mailinggroup in (11)", sql);
            Assert.Contains("signedcontract = 'N' or signedcontract is null", sql);
            // Entry dates are compared as style-111 text (yyyy/mm/dd), so the picked dates must
            // come in that form for between to order them correctly.
            Assert.Contains("sd.entry_date, 111) between '2026/01/01' and '2026/03/31'", sql);
            // The expected text keeps the space after "in(" exactly.
            Assert.Contains("sh.assignedto in( 5,6)", sql);
        }

        // accounts sales per mailing: mailings, companies, payment types and contract dates
        [Fact]
        public void AccountsSalesPerMailingFiltersMailingsCompaniesAndContractDates()
        {
            var sql = rds.GetCommandForAccountsSalesPerMailing("1,2", "11", false, new DateTime(2026, 1, 1), new DateTime(2026, 12, 10), "4").CommandText;

            Assert.Contains("mailingGroup in (11)", sql);
            Assert.Contains("pb.companyId in(4)", sql);
            Assert.Contains("ptd.ptd_id in(1,2)", sql);
            // Contract dates are written as MM-dd-yyyy, so 10 December 2026 becomes '12-10-2026'.
            Assert.Contains("sd.contractdate between '01-01-2026' and '12-10-2026'", sql);
        }
    }
}
