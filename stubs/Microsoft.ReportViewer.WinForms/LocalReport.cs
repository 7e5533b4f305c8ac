// Stand-in for the Microsoft ReportViewer (WinForms) renderer, Microsoft.Reporting.WinForms: LocalReport holds the
// report definition (path, embedded resource of the assembly that names it, or a stream), its data sources and
// parameters. As the real one, it refuses a parameter that the definition does not declare and a data set of the
// definition that has no data source. It does not lay out RDLC: Render returns a plain text/CSV rendering of the
// parameters and data sources, whatever format is asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Internal here; the library's ReportParameter has a public Name and a Values collection
        /// holding more than one value.
        /// </summary>
        internal string Name { get; private set; }

        internal string Value { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource() { }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalProcessingException : Exception
    {
        public LocalProcessingException(string message) : base(message) { }
    }

    // Rendering of this stand-in never warns; the type is there for Render's out parameter.
    public sealed class Warning
    {
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();
        private string _reportPath;
        private string _embeddedResource;
        private Assembly _resourceAssembly;
        private XDocument _definition;

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        public string ReportPath
        {
            get { return _reportPath; }
            set
            {
                _reportPath = value;
                _definition = null;
            }
        }

        // as the real one, the resource is looked up in the assembly that sets the name
        public string ReportEmbeddedResource
        {
            get { return _embeddedResource; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _embeddedResource = value;
                _resourceAssembly = Assembly.GetCallingAssembly();
                _definition = null;
            }
        }

        public void LoadReportDefinition(Stream definition)
        {
            _definition = XDocument.Load(definition);
        }

        public ReportDataSourceCollection DataSources { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (parameters == null) return;
            foreach (var p in parameters)
                SetParameter(p);
        }

        private void SetParameter(ReportParameter parameter)
        {
            if (parameter == null) return;
            if (!Declared("ReportParameter").Contains(parameter.Name))
                throw new LocalProcessingException("An attempt was made to set a report parameter '" + parameter.Name + "' that is not defined in this report.");
            _parameters.RemoveAll(p => p.Name == parameter.Name);
            _parameters.Add(parameter);
        }

        internal IList<ReportParameter> Parameters
        {
            get { return _parameters; }
        }

        internal string ReportName
        {
            get
            {
                if (!string.IsNullOrEmpty(ReportEmbeddedResource)) return ReportEmbeddedResource;
                if (!string.IsNullOrEmpty(ReportPath)) return Path.GetFileName(ReportPath.Replace('\\', '/'));
                return "(no report)";
            }
        }

        // the names of the definition's elements of a kind (ReportParameter, DataSet)
        private List<string> Declared(string element)
        {
            XDocument definition = Definition();
            if (definition == null)
                throw new LocalProcessingException("The report definition for report '" + ReportName + "' has not been specified.");
            return definition.Descendants().Where(e => e.Name.LocalName == element).Select(e => (string)e.Attribute("Name")).ToList();
        }

        private XDocument Definition()
        {
            if (_definition == null && !string.IsNullOrEmpty(ReportPath) && File.Exists(ReportPath))
                _definition = XDocument.Load(ReportPath);
            if (_definition == null && !string.IsNullOrEmpty(_embeddedResource) && _resourceAssembly != null)
            {
                using (Stream stream = _resourceAssembly.GetManifestResourceStream(_embeddedResource))
                {
                    if (stream != null)
                        _definition = XDocument.Load(stream);
                }
            }
            return _definition;
        }

        // every data set of the definition needs its data source
        internal void CheckDataSources()
        {
            foreach (string name in Declared("DataSet"))
            {
                if (!DataSources.Any(d => d.Name == name))
                    throw new LocalProcessingException("A data source instance has not been supplied for the data source '" + name + "'.");
            }
        }

        /// <summary>
        /// deviceInfo is ignored as well, and streams and warnings always come back empty.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            CheckDataSources();
            mimeType = "text/csv";
            encoding = "utf-8";
            fileNameExtension = "csv";
            streams = new string[0];
            warnings = new Warning[0];

            var sb = new StringBuilder();
            sb.AppendLine(Csv(new[] { "Report", ReportName }));
            foreach (var p in _parameters)
                sb.AppendLine(Csv(new[] { p.Name, p.Value }));
            foreach (var ds in DataSources)
            {
                sb.AppendLine();
                sb.AppendLine(Csv(new[] { "DataSource", ds.Name }));
                var table = ToTable(ds.Value);
                sb.AppendLine(Csv(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Rows)
                    sb.AppendLine(Csv(row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            }
            return new UTF8Encoding(false).GetBytes(sb.ToString());
        }

        internal static int CountRows(object value)
        {
            return ToTable(value).Rows.Count;
        }

        // a data source value (DataTable, DataView, DataSet, list of objects) as a table
        private static DataTable ToTable(object value)
        {
            switch (value)
            {
                case null:
                    return new DataTable();
                case DataTable dt:
                    return dt;
                case DataView dv:
                    return dv.ToTable();
                case DataSet ds:
                    return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
                case IListSource ls:
                    return ToTable(ls.GetList());
                case IEnumerable items:
                {
                    var table = new DataTable();
                    PropertyDescriptorCollection props = null;
                    foreach (var item in items)
                    {
                        if (item == null) continue;
                        if (props == null)
                        {
                            props = TypeDescriptor.GetProperties(item);
                            foreach (PropertyDescriptor pd in props)
                                table.Columns.Add(pd.Name, typeof(object));
                        }
                        table.Rows.Add(props.Cast<PropertyDescriptor>().Select(pd => pd.GetValue(item)).ToArray());
                    }
                    return table;
                }
                default:
                    return ToTable(new[] { value });
            }
        }

        private static string Csv(IEnumerable<string> fields)
        {
            return string.Join(",", fields.Select(f =>
            {
                f = f ?? "";
                return f.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + f.Replace("\"", "\"\"") + "\"" : f;
            }));
        }
    }
}
