/*
 * Declares a disposable service that writes a DataTable to a CSV file and imports contact details
 * from a CSV file path.
 */
using System;
using System.Data;

namespace VELNOZO.CRM.Service.Contracts
{
    public interface IDataExportService:IDisposable
    {
        void ExportToCSV(DataTable table, string fileName, bool doubleQuote = true);
        void ImportContactDetailFromCSV(string strFilePath);
    }
}
