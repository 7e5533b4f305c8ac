/*
 * Checks the report definition files against the C# that fills them by reading both as text and
 * XML, without running any report. Reports filled through ReportFiles.For must declare DataSet1
 * and no parameters. Reports filled by a named Initialize method must declare exactly the data-set
 * names and parameter names that method's source sets. A second test reads a SQL source file and
 * checks the group-by clauses of one query method. Paths are resolved from this file's
 * compile-time location, so the source tree must sit beside the build.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using VELNOZO.CRM.Controllers;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    // the ExtraMessages reports' .rdlc declare exactly the data sets and parameters that their code supplies
    public class ExtraReportDefinitionTests
    {
        // filled by ReportData: DataSet1, no parameters
        private static readonly ReportTypes[] DataSet1Reports =
        {
            ReportTypes.TCW, ReportTypes.SummaryAverageDollarRate, ReportTypes.SummaryAverageDollarRateByMailings, ReportTypes.ExclusivePageReport,
            ReportTypes.ExclusiveReport, ReportTypes.RevenueReport, ReportTypes.RevenueReportByMailings, ReportTypes.SummaryRevenueReportByMailings,
            ReportTypes.TimeReport, ReportTypes.TimeReportSummary, ReportTypes.Category50Report, ReportTypes.Comp50Report, ReportTypes.EnvelopeFlyersRequired,
            ReportTypes.MoneySaverEnvProductionReport, ReportTypes.EnvSummaryRevenueReport, ReportTypes.JobsOutstanding, ReportTypes.DistributionSummary,
            ReportTypes.InsertionWeight, ReportTypes.InsertionWeightSummary, ReportTypes.NotInByMailingEn, ReportTypes.EnvSalesPerCamp, ReportTypes.EnvSalesPerMailing,
            ReportTypes.EnvSalesPerMailingReps, ReportTypes.SoloSalesPerMailing, ReportTypes.SalesActivityReport, ReportTypes.OpenOrders, ReportTypes.AccnHolds,
            ReportTypes.DigitalSales, ReportTypes.InactiveClients
        };

        // filled by their Initialize... method: the report, its method
        private static readonly string[][] Initialized =
        {
            new[] { "InvReport3", "InitializeInsOrderReport" }, new[] { "InsAndCovReport", "InitializeInsCovOrderReport" }, new[] { "InvReport3A", "InitializeInsCovOrderReport" },
            new[] { "RetentionReport", "InitializeRetentionReport" }, new[] { "IndividualFlyersRequiredRep", "InitializeIndividFlyersRep" },
            new[] { "SalesByRepSumRep_3", "InitializeSalesByRepReport" }, new[] { "SalesByRepSumRep_4", "InitializeSalesByRepReport1" },
            new[] { "EnvRevenueDetailsReport", "InitializeEnvDetailsRevenueRep" }, new[] { "EnvRevenueSizeSummaryReport_2", "InitializeEnvSummarySizeRevenueRep" },
            new[] { "InvReport3CoversOrd", "InitializeEnvCoverOrders" }, new[] { "ComparisonReportByRep", "InitializeComparisonRepByReps" }
        };

        [Fact]
        public void Each_rdlc_declares_the_data_sets_and_parameters_its_code_supplies()
        {
            // Two folders above this test project's folder, the directory that holds both the
            // controllers project and the project with the Reports folder.
            string root = Path.GetFullPath(Path.Combine(Here(), "..", ".."));
            // All controller sources are joined into one string so that one regex can find a
            // method in whichever file it lives; paths containing /obj/ are left out.
            string code = string.Join("\n", Directory.GetFiles(Path.Combine(root, "VELNOZO.CRM.Controllers"), "*.cs", SearchOption.AllDirectories)
                .Where(f => !f.Contains("/obj/")).Select(File.ReadAllText));
            // Declared must yield "DataSet1|": the single data-set name, the separator, then an
            // empty parameter list.
            foreach (ReportTypes type in DataSet1Reports)
                Assert.Equal("DataSet1|", Declared(root, ReportFiles.For(type)));
            foreach (string[] r in Initialized)
            {
                // Takes the text from "void Name()" lazily up to the first line that is just an
                // eight-space-indented closing brace, which is the end of a class member; if the
                // method is not found, the match is empty and the assertions below fail.
                string method = Regex.Match(code, @"void " + r[1] + @"\(\)(.|\n)*?\n        }").Value;
                // the report opens the .rdlc its method names, or the one of its type (ReportFiles.For)
                Assert.True(method.Contains(r[0] + ".rdlc") || Enum.IsDefined(typeof(ReportTypes), r[0]), r[0]);
                // Data-set names come from every Name = "..." in the body, deduplicated and sorted
                // so that assignment order does not matter: Name = "B", then Name = "A" twice,
                // gives "A,B".
                string sets = string.Join(",", Regex.Matches(method, @"\bName\s*=\s*""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(p => p));
                string pars = string.Join(",", Regex.Matches(method, @"new ReportParameter\(""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(p => p));
                // Both sides use the "sets|parameters" form, so a method with data sets A and B
                // and parameter p must match an .rdlc that declares exactly A, B and p, with
                // nothing extra and nothing missing.
                Assert.Equal(sets + "|" + pars, Declared(root, r[0] + ".rdlc"));
            }
        }

        // individual flyers required: the four queries group by eds.DelVer (not "eds,DelVer", an unknown column eds)
        [Fact]
        public void Individual_flyers_queries_group_by_columns_of_eds()
        {
            // Reads the Utils project's source instead of calling the method, since only the SQL
            // text is checked.
            string code = File.ReadAllText(Path.Combine(Here(), "..", "..", "VELNOZO.CRM.Utils", "src", "VELNOZO.CRM.Utils", "SQLUtils.IndividualFlyersReport.cs"));
            // Uses the same lazy match up to the method's closing brace as the first test.
            string method = Regex.Match(code, @"DataTable GetDataForIndicFlyersFR\((.|\n)*?\n        }").Value;
            // The [^"]* keeps each match inside one string literal, so each counted group-by must
            // end its literal with eds.DelVer.
            Assert.Equal(4, Regex.Matches(method, @"group by [^""]*eds\.DelVer""").Count);
            Assert.DoesNotContain("eds,", method);
        }

        // "data sets|parameters" of an .rdlc, each sorted; every data set with fields
        private static string Declared(string root, string file)
        {
            XDocument doc = XDocument.Load(Path.Combine(root, "VELNOZO.CRM", "Reports", file));
            // Matching on LocalName finds the elements whatever XML namespace the file declares.
            var sets = doc.Descendants().Where(e => e.Name.LocalName == "DataSet").ToList();
            // Every DataSet must contain at least one Field element somewhere beneath it, or the
            // whole test fails.
            Assert.All(sets, s => Assert.Contains(s.Descendants(), e => e.Name.LocalName == "Field"));
            // Data-set and parameter names are each sorted, in the same way as the lists built
            // from the code, so the two strings compare name by name.
            return string.Join(",", sets.Select(s => (string)s.Attribute("Name")).OrderBy(p => p)) + "|"
                + string.Join(",", doc.Descendants().Where(e => e.Name.LocalName == "ReportParameter").Select(e => (string)e.Attribute("Name")).OrderBy(p => p));
        }

        /// <summary>
        /// CallerFilePath gives the path this file had at compile time, so the result is this
        /// source file's folder, not the output folder.
        /// </summary>
        private static string Here([CallerFilePath] string path = "")
        {
            return Path.GetDirectoryName(path);
        }
    }
}
