/*
 * Writes a DataTable to a UTF-8 CSV file and reads a CSV back into a table of string columns named
 * from its header line. ImportContactDetailFromCSV reads such a file and bulk-copies it into
 * contactdetails, matching columns by name. Writing and reading share one quoting rule: a field
 * may be wrapped in double quotes, with inner quotes doubled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     CSV export of the tables the ExportController hands it (and the contact import of the same format)
    /// </summary>
    public class DataExportService : IDataExportService
    {
        // the database that ImportContactDetailFromCSV writes to
        private readonly string m_conn_str;

        public DataExportService(string connectionString)
        {
            m_conn_str = connectionString;
        }

        public void ExportToCSV(DataTable table, string fileName, bool doubleQuote = true)
        {
            // The file is overwritten if it exists, and Encoding.UTF8 makes the writer emit a
            // byte-order mark.
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => CsvField(c.ColumnName, doubleQuote))));
                foreach (DataRow row in table.Rows)
                    writer.WriteLine(string.Join(",", row.ItemArray.Select(v => CsvField(v == DBNull.Value ? "" : Convert.ToString(v), doubleQuote))));
            }
        }

        public void ImportContactDetailFromCSV(string strFilePath)
        {
            DataTable table = ReadCSV(strFilePath);
            using (var bulk = new SqlBulkCopy(m_conn_str))
            {
                bulk.DestinationTableName = "contactdetails";
                // Every CSV header is mapped to the same name, so each must match a contactdetails
                // column.
                foreach (DataColumn c in table.Columns)
                    bulk.ColumnMappings.Add(c.ColumnName, c.ColumnName);
                bulk.WriteToServer(table);
            }
        }

        public static DataTable ReadCSV(string strFilePath)
        {
            var table = new DataTable();
            string[] lines = File.ReadAllLines(strFilePath);
            if (lines.Length == 0)
                return table;
            foreach (string name in SplitCsvLine(lines[0]))
                table.Columns.Add(name);
            // Empty lines are skipped, and fields beyond the header count are dropped; a shorter
            // row leaves its remaining columns DBNull.
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
                table.Rows.Add(SplitCsvLine(line).Take(table.Columns.Count).ToArray());
            return table;
        }

        private static string CsvField(string value, bool doubleQuote)
        {
            // With doubleQuote false, only fields holding a comma, quote or line break are quoted,
            // so a"b becomes "a""b".
            if (doubleQuote || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }

        private static List<string> SplitCsvLine(string line)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                // Inside quotes, a doubled quote is one literal quote; any other quote toggles the
                // quoted state and is not kept.
                if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
                else if (ch == '"') quoted = !quoted;
                else if (ch == ',' && !quoted) { fields.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(ch);
            }
            // The last field is added after the loop, so "a,b," yields three fields, the last one
            // empty.
            fields.Add(sb.ToString());
            return fields;
        }

        public void Dispose()
        {
        }
    }

    public static class DataExportExtensions
    {
        /// <summary>
        ///     The list as a table named after the export, one column per property
        /// </summary>
        public static DataTable AsDataTable<T>(this IEnumerable<T> data, string tableName)
        {
            // The sequence is materialized once into a list before it is converted.
            DataTable table = data.ToList().ToDataTable();
            table.TableName = tableName;
            return table;
        }
    }
}
