/*
 * Converts a list into a DataTable with one column per property that TypeDescriptor reports for T
 * and one row per item, in list order. An empty list gives the columns but no rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELNOZO.CRM.Utils
{
    public static class Extensions
    {
        public static DataTable ToDataTable<T>(this IList<T> data)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (PropertyDescriptor prop in props)
            {
                // A DataColumn cannot be typed as Nullable<T>, so an int? property becomes an int
                // column.
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in props)
                {
                    // Null values are stored as DBNull.Value.
                    row[prop.Name] = prop.GetValue(item) ?? System.DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;

        }
    }
}
