/*
 * Loads each report definition into LocalReport and renders it to PDF with empty tables, so the
 * report engine itself rejects data sets or parameters the .rdlc does not accept. Report names,
 * data-set names and parameter names are read from the controllers' source text, one method at a
 * time, and every report listed in Named must be found that way. The DataSet1 reports are checked
 * with that one set and no parameters. The print order's line type must carry every field of its
 * .rdlc. Failures are collected and reported together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Reporting.WinForms;
using VELNOZO.CRM.Presentation.ViewModel.Reports;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using Xunit;

namespace VELNOZO.CRM.Controllers.Tests
{
    public class ReportDefinitionTests
    {
        // the printing and Messages-menu reports that name their .rdlc, data sets and parameters in one controller method
        private static readonly string[] Named =
        {
            "Callin2", "TelemarketingLeadReport", "PrintDocket3", "PrintDocketCover3", "EnvOrderSummary", "PrintQuote1", "PrintQuote1_CGPM",
            "PrintQuotenew1", "PrintQuotenew1_CGPM", "OrderEnvReport", "InsSummaryRep2", "PrintOrder", "CompareQBReport", "AdmReport",
            "AdmReportSubTotal", "AdmReportRate", "AdmReportRateSubTotal"
        };

        // the Messages-menu reports filled by ReportData: one data set, DataSet1, no parameters
        private static readonly ReportTypes[] DataSet1Reports =
        {
            ReportTypes.Contest, ReportTypes.ClientSummery, ReportTypes.NewClients, ReportTypes.LeadSalesPercentageTele, ReportTypes.LeadSalesPercentageSales,
            ReportTypes.ArtNotInEmailList, ReportTypes.RepSalesByMailingDateRange, ReportTypes.RepSalesByRepbyMailing, ReportTypes.SalesPerMailingReport1,
            ReportTypes.SalesPerMailingReport2, ReportTypes.ProductionNotInArea, ReportTypes.NotInByAreaReport, ReportTypes.NotInByMailingReport,
            ReportTypes.GeneralNotSingedContract, ReportTypes.ProductionArtNotSingedOff, ReportTypes.ProductionByClient, ReportTypes.MoneySaverProductionByClient,
            ReportTypes.AccountSalesPerMailing, ReportTypes.CampaignContributionByPanel, ReportTypes.PanelsAvailabilityReport,
            ReportTypes.AdminSalesPerMailingReport, ReportTypes.RepSalesByMailingReport
        };

        [Fact]
        public void Each_rdlc_accepts_the_data_sets_and_parameters_that_its_code_sets()
        {
            // Repository root, two folders above this test project's folder.
            string root = Root();
            var failures = new List<string>();
            var checkedReports = new HashSet<string>();
            // each controller method that fills a report: the .rdlc it names, the data sources and parameters it sets
            foreach (string file in Directory.GetFiles(Path.Combine(root, "VELNOZO.CRM.Controllers"), "*.cs", SearchOption.AllDirectories).Where(f => !f.Contains("/obj/") && !f.Contains("/bin/")))
            {
                // Splits each file at every newline plus eight spaces that is followed by optional
                // modifiers, a type and a name with an opening parenthesis, so each piece holds
                // roughly one member and its body.
                foreach (string method in Regex.Split(File.ReadAllText(file), @"\n {8}(?=(?:(?:public|private|protected|internal|static)\s+)*[\w<>\[\],]+\s+\w+\s*\()"))
                {
                    // A data-set name is either the first argument of new ReportDataSource or the
                    // value of a Name = assignment; duplicates are dropped.
                    string[] sets = Regex.Matches(method, @"(?:new ReportDataSource\(|Name\s*=\s*)""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToArray();
                    string[] parameters = Regex.Matches(method, @"new ReportParameter\(""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                    // A piece that sets no data source does not fill a report, so it is skipped.
                    if (sets.Length == 0)
                        continue;
                    // Only .rdlc names listed in Named are checked here, each once per piece even
                    // when it is named several times.
                    foreach (string report in Regex.Matches(method, @"(\w+)\.rdlc").Cast<Match>().Select(m => m.Groups[1].Value).Where(Named.Contains).Distinct())
                    {
                        checkedReports.Add(report);
                        Check(root, report, sets, parameters, failures);
                    }
                }
            }
            // Every Named report must have been found in some method, because checkedReports can
            // only ever hold Named entries.
            Assert.Equal(Named.OrderBy(p => p), checkedReports.OrderBy(p => p));
            foreach (ReportTypes type in DataSet1Reports)
                Check(root, Path.GetFileNameWithoutExtension(ReportFiles.For(type)), new[] { "DataSet1" }, new string[0], failures);
            // All failures are joined into one message, so one run shows every report that does
            // not match.
            Assert.True(failures.Count == 0, string.Join("; ", failures));

            // the print order's Excel file: its lines hold the fields of PrintOrder.rdlc
            DataTable lines = new List<PrintOrderPrintData>().ToDataTable();
            // Any field of PrintOrder.rdlc that is missing from the columns of an empty
            // PrintOrderPrintData table fails the test.
            Assert.Empty(Fields(root, "PrintOrder").Where(f => !lines.Columns.Contains(f)));

            // the stand-in refuses, as the real viewer does, an undeclared parameter and a data set with no source
            var report2 = new LocalReport { ReportPath = Rdlc(root, "Callin2") };
            Assert.Throws<LocalProcessingException>(() => report2.SetParameters(new[] { new ReportParameter("from", "") }));
            report2.DataSources.Add(new ReportDataSource("CallInData_DataTable1", new DataTable()));
            Assert.Throws<LocalProcessingException>(() => Render(report2));
        }

        private static void Check(string root, string report, string[] sets, string[] parameters, List<string> failures)
        {
            // Each data set gets an empty DataTable, which lets the engine check the names without
            // any rows.
            var local = new LocalReport { ReportPath = Rdlc(root, report) };
            foreach (string set in sets)
                local.DataSources.Add(new ReportDataSource(set, new DataTable()));
            try
            {
                // Every parameter gets an empty value; an undeclared name throws here, before
                // rendering starts.
                local.SetParameters(parameters.Select(p => new ReportParameter(p, "")));
                // Rendering makes the engine process the whole definition against the sources
                // added above.
                Render(local);
            }
            catch (LocalProcessingException e)
            {
                // The exception is recorded instead of rethrown, so the remaining reports are
                // still checked.
                failures.Add(report + ": " + e.Message);
            }
        }

        private static void Render(LocalReport report)
        {
            string mime, encoding, extension;
            string[] streams;
            Warning[] warnings;
            // The rendered output is discarded; only whether rendering throws matters.
            report.Render("PDF", null, out mime, out encoding, out extension, out streams, out warnings);
        }

        private static IEnumerable<string> Fields(string root, string report)
        {
            // Collects the Field names of every data set in the file, matched by local name so the
            // XML namespace is ignored.
            return XDocument.Load(Rdlc(root, report)).Descendants().Where(e => e.Name.LocalName == "Field").Select(e => (string)e.Attribute("Name"));
        }

        private static string Rdlc(string root, string report)
        {
            return Path.Combine(root, "VELNOZO.CRM", "Reports", report + ".rdlc");
        }

        private static string Root([CallerFilePath] string path = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", ".."));
        }
    }
}
