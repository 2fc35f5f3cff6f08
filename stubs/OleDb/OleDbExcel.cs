// Stand-in for the ACE OLE DB provider's Excel part (see OleDbConnection.cs): the workbook is
// read with ExcelDataReader, one table a sheet. HDR=yes takes the first row as the column names
// (else F1, F2, ...); IMEX=1 gives every value as text.
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    internal static class OleDbExcel
    {
        internal static DataSet Read(string file, string extendedProperties)
        {
            // Only an explicit HDR=yes takes the first row as column names; the ACE provider
            // itself reads the first row as names unless the properties say HDR=No.
            bool header = Regex.IsMatch(extendedProperties, @"HDR\s*=\s*yes", RegexOptions.IgnoreCase);
            bool text = Regex.IsMatch(extendedProperties, @"IMEX\s*=\s*1", RegexOptions.IgnoreCase);
            DataSet workbook = new DataSet();
            using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    DataTable sheet = workbook.Tables.Add(reader.Name);
                    for (int i = 0; i < reader.FieldCount; i++)
                        sheet.Columns.Add("F" + (i + 1), text ? typeof(string) : typeof(object));
                    bool first = true;
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = reader.IsDBNull(i) ? DBNull.Value : text ? Convert.ToString(reader.GetValue(i)) : reader.GetValue(i);
                        if (header && first)
                        {
                            for (int i = 0; i < values.Length; i++)
                                if (values[i] != DBNull.Value && !sheet.Columns.Contains(values[i].ToString()))
                                    sheet.Columns[i].ColumnName = values[i].ToString();
                        }
                        else
                        {
                            sheet.Rows.Add(values);
                        }
                        first = false;
                    }
                } while (reader.NextResult());
            }
            return workbook;
        }

        /// <summary>
        /// Takes "select * from [Sheet1$]" and gives that sheet.
        /// </summary>
        internal static DataTable Select(DataSet workbook, string sql)
        {
            // Any other statement shape, such as a column list or a WHERE clause, throws here,
            // whereas the ACE provider runs general SQL against a sheet.
            Match m = Regex.Match(sql, @"^\s*select\s+\*\s+from\s+\[?([^\]]+?)\$\]?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success || !workbook.Tables.Contains(m.Groups[1].Value))
                throw new OleDbException("The Microsoft Access database engine could not find the object '" + sql + "'.");
            return workbook.Tables[m.Groups[1].Value].Copy();
        }
    }
}
