/*
 * Checks CSV writing and reading by DataExportService on temporary files. One case builds a table
 * from Lead objects with AsDataTable, writes it with every field quoted, and expects ReadCSV to
 * give back the original text. The other writes with quoting off and expects quotes only where a
 * field needs them.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using VELNOZO.CRM.Controllers;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Controllers.Tests
{
    public class DataExportServiceTests
    {
        public class Lead { public int id { get; set; } public string company { get; set; } }

        [Fact]
        public void ExportToCSV_writes_header_and_quoted_rows_that_read_back()
        {
            DataTable table = new List<Lead> { new Lead { id = 7, company = "Smith, \"Sons\"" } }.AsDataTable("AllLeads");
            string file = Path.GetTempFileName();
            using (var service = new DataExportService(null))
                service.ExportToCSV(table, file, true);

            string[] lines = File.ReadAllLines(file);
            Assert.Equal("\"id\",\"company\"", lines[0]);
            // Embedded quotes are doubled inside the quoted field, and ReadCSV undoes this,
            // keeping the comma as text.
            Assert.Equal("\"7\",\"Smith, \"\"Sons\"\"\"", lines[1]);
            DataTable back = DataExportService.ReadCSV(file);
            Assert.Equal("Smith, \"Sons\"", back.Rows[0]["company"]);
            File.Delete(file);
        }

        [Fact]
        public void ExportToCSV_without_double_quote_quotes_only_fields_that_need_it()
        {
            var table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("note");
            table.Rows.Add("plain", "a,b");
            string file = Path.GetTempFileName();
            // With the flag false, "plain" stays bare and "a,b" is quoted because it holds a
            // comma.
            new DataExportService(null).ExportToCSV(table, file, false);
            Assert.Equal("plain,\"a,b\"", File.ReadAllLines(file)[1]);
            File.Delete(file);
        }
    }
}
