/*
 * Reads and writes rows of the ExpenditureType table through one shared database object and maps
 * each row to a RevenueType. Every select uses the same column list and passes rows through
 * CreateModel. Insert and Update build their values with Parameters. List keeps a lazily filled
 * copy of all rows that the write methods leave unchanged, so callers reset it after a change to
 * see fresh data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using IxtaZo;
using PerFinMan.Model;
using System.Windows.Forms;

namespace PerFinMan.DAL
{
    /// <summary>
    /// 账单类型相关
    /// </summary>
    public class ExpenditureTypeDAL
    {
        /// <summary>
        /// 数据操作对象
        /// </summary>
        private static dbAF db;

        /// <summary>
        /// 账单类型列表
        /// </summary>
        private static List<RevenueType> _list;

        /// <summary>
        /// Runs once, before any static member is first used, so every method shares the one db
        /// taken from the configuration.
        /// </summary>
        static ExpenditureTypeDAL()
        {
            db = SysConfig.Instance.DB;
        }

        /// <summary>
        /// 账单类型列表
        /// </summary>
        public static List<RevenueType> List
        {
            get
            {
                // A null cache means nothing is loaded yet. Because GetList returns null for an
                // empty table, an empty table is queried again on each read.
                if (_list != null) return _list;
                _list = GetList();
                return _list;
            }
            set
            {
                // Assigning null makes the next read query the table again.
                _list = value;
            }
        }

        /// <summary>
        /// 获取账单类型列表
        /// </summary>
        /// <returns></returns>
        public static List<RevenueType> GetList()
        {
            string SQLcomm = "select [RecordID],[Name],[OrderQuotiety],[Remark],[CreateDate] from ExpenditureType";
            DataTable dt = db.ReSelectdtb(SQLcomm);
            // An empty result gives null, not an empty list, so callers must check for null before
            // they iterate.
            if (dt == null || dt.Rows.Count == 0) return null;
            List<RevenueType> list = new List<RevenueType>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(CreateModel(dr));
            }
            return list;
        }

        /// <summary>
        /// 获取账单类型
        /// </summary>
        /// <param name="recordID"></param>
        /// <returns></returns>
        public static RevenueType GetModel(int recordID)
        {
            string sql = @"select [RecordID],[Name],[OrderQuotiety],[Remark],[CreateDate] from ExpenditureType where [RecordID]=@RecordID";
            DataTable dt = db.ReSelectdtb(sql, new OleDbParameter[] { new OleDbParameter("@RecordID", recordID) });
            // An unknown RecordID gives null.
            if (dt == null || dt.Rows.Count == 0) return null;
            return CreateModel(dt.Rows[0]);
        }

        /// <summary>
        /// RecordID and CreateDate go through Convert, which throws on a database NULL. Name and
        /// Remark use ToString, which turns a NULL into an empty string.
        /// </summary>
        private static RevenueType CreateModel(DataRow dr)
        {
            if (dr == null) return null;
            return new RevenueType
            {
                RecordID = Convert.ToInt32(dr["RecordID"]),
                Name = dr["Name"].ToString(),
                OrderQuotiety = Util.ToInt(dr["OrderQuotiety"].ToString()),
                Remark = dr["Remark"].ToString(),
                CreateDate = Convert.ToDateTime(dr["CreateDate"])
            };
        }

        /// <summary>
        /// 添加账单类型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Insert(RevenueType model)
        {
            string sql = "insert into ExpenditureType ([Name],[OrderQuotiety],[Remark],[CreateDate]) values (@Name,@OrderQuotiety,@Remark,@CreateDate)";
            // Returns true only when ReExNum reports a positive count.
            return db.ReExNum(sql, Parameters(model)) > 0;
        }

        /// <summary>
        /// 更改账单类型
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Update(RevenueType model)
        {
            string sql = "update ExpenditureType set [Name]=@Name,[OrderQuotiety]=@OrderQuotiety,[Remark]=@Remark,[CreateDate]=@CreateDate where [RecordID]=@RecordID";
            OleDbParameter[] parameters = Parameters(model);
            // OleDb binds parameters by position, not by name, so RecordID must follow the four
            // SET values to match the WHERE clause. The array grows from 4 to 5, and index 4 takes
            // RecordID.
            Array.Resize(ref parameters, parameters.Length + 1);
            parameters[parameters.Length - 1] = new OleDbParameter("@RecordID", model.RecordID);
            return db.ReExNum(sql, parameters) > 0;
        }

        /// <summary>
        /// The model's columns in the order Insert and Update write them.
        /// </summary>
        private static OleDbParameter[] Parameters(RevenueType model)
        {
            // Null strings become DBNull.Value so the column gets NULL. CreateDate is typed Date
            // explicitly instead of being inferred from the DateTime.
            return new OleDbParameter[] {
                new OleDbParameter("@Name", (object)model.Name ?? DBNull.Value),
                new OleDbParameter("@OrderQuotiety", model.OrderQuotiety),
                new OleDbParameter("@Remark", (object)model.Remark ?? DBNull.Value),
                new OleDbParameter("@CreateDate", OleDbType.Date) { Value = model.CreateDate }};
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="recordID"></param>
        /// <returns></returns>
        public static bool Delete(int recordID)
        {
            // Deleting an id that does not exist returns false.
            return db.ReExNum("delete from ExpenditureType where [RecordID]=@RecordID", new OleDbParameter[] { new OleDbParameter("@RecordID", recordID) }) > 0;
        }
    }
}
