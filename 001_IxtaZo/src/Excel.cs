/*
 * Reads one worksheet of an Excel file into a DataTable through the ACE OLE DB provider. Both
 * overloads open the file and use the given sheet name or, when it is empty, the first table the
 * provider lists. They select every row from that sheet and close the connection. On error they
 * return null, and the second overload also reports success or the error in msg.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace IxtaZo
{
    public class Excel
    {

        /// <summary>
        /// 依据tableName表，读取Exel数据
        /// </summary>
        public static DataTable ReadExcel(string source,string _tableName)
        {
            string sqlOleDbFormat = "select * from [{0}]";
            // HDR=yes takes the first row as column names, and IMEX=1 makes the driver read
            // mixed-type columns as text.
            string oleconn4Excel07 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=yes;IMEX=1;\"";
            OleDbConnection myconn = new OleDbConnection();
            try
            {
                string strConn = string.Format(oleconn4Excel07, source);
                myconn.ConnectionString = strConn;
                DataTable dt = new DataTable();

                myconn.Open();
                string sheetName = _tableName;
                // With no name given, the table name in column 2 of the first Tables schema row is
                // used. A file with no tables makes Rows[0] throw, and the method returns null.
                if (string.IsNullOrEmpty(sheetName))
                    sheetName = myconn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows[0][2].ToString();//得到第一个sheetName

                // If the name is still empty, the table comes back with no columns or rows.
                if (!string.IsNullOrEmpty(sheetName))
                {
                    // The name goes inside the square brackets unchanged, so it must match the
                    // name the provider lists.
                    string sql = string.Format(sqlOleDbFormat, sheetName);
                    OleDbCommand myCommand = new OleDbCommand(sql, myconn);
                    OleDbDataAdapter ada = new OleDbDataAdapter(myCommand);
                    ada.Fill(dt);
                }
                myconn.Close();
                return dt;
            }
            catch
            {
                myconn.Close();
                return null;
            }
        }




        /// <summary>
        /// 依据tableName表，读取Exel数据
        /// </summary>
        public static DataTable ReadExcel(string source,string _tableName, out string msg)
        {
            string sqlOleDbFormat = "select * from [{0}]";
           
            string oleconn4Excel07 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=yes;IMEX=1;\"";
            OleDbConnection myconn = new OleDbConnection();
            try
            {
                string strConn = string.Format(oleconn4Excel07, source);
                myconn.ConnectionString = strConn;
                DataTable dt = new DataTable();

                myconn.Open();
                string sheetName = _tableName;
                // Same fallback as the first overload: the first listed table when no name is
                // given.
                if (string.IsNullOrEmpty(sheetName))
                    sheetName = myconn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows[0][2].ToString();//得到第一个sheetName

                if (!string.IsNullOrEmpty(sheetName))
                {
                    string sql = string.Format(sqlOleDbFormat, sheetName);
                    OleDbCommand myCommand = new OleDbCommand(sql, myconn);
                    OleDbDataAdapter ada = new OleDbDataAdapter(myCommand);
                    ada.Fill(dt);
                }
                myconn.Close();

                msg = "已经成功读取Excel数据！";
                return dt;
            }
            catch (Exception ex)
            {
                // msg carries the exception's message and stack trace.
                msg = "读取Excel错误信息：" + ex.Message + "\r\n错误位置：" + ex.StackTrace;
                myconn.Close();
                return null;
            }
        }
    }
}
