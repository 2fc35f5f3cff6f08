/*
 * Reads and writes rows of the RevenueType table through one shared database object taken from
 * SysConfig, and maps each row to a Model.RevenueType. Reads go through CreateModel and return
 * null when nothing is found. Insert and Update share the parameter builder Parameters, and Update
 * adds the record key last. The List property keeps a lazily filled cache of GetList's result,
 * which the write methods leave as it is.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using IxtaZo;
using System.Text;
namespace PerFinMan.DAL
{

    public class RevenueTypeDAL
    {
         static dbAF db;
         static List<Model.RevenueType> _list;
         /// <summary>
         /// Runs before any member of the class is first used, so db is set before any query.
         /// </summary>
         static RevenueTypeDAL()
        {
            db = SysConfig.Instance.DB;
        }
        /// <summary>
        /// 快速得到收入分类列表
        /// </summary>
        public static List<Model.RevenueType> List
        {
            get
            {
                // GetList returns null for an empty table, so the cache stays null and every get
                // queries again until the table has a row; assigning null forces a reload.
                if (_list == null)
                {
                    _list = RevenueTypeDAL.GetList();
                    return _list;
                }
                return _list;
            }
            set
            {
                _list = value;
            }
        }


	    /// <summary>
	    /// 得到收入分类列表
	    /// </summary>
	    public static List<Model.RevenueType> GetList()
	    {
            StringBuilder strSql = new StringBuilder("select [RecordID],[Name],[OrderQuotiety],[Remark],[CreateDate] ");
            strSql.Append("from RevenueType");
            DataTable dt = db.ReSelectdtb(strSql.ToString());
		    // Callers get null, not an empty list, when the query fails or finds no rows.
		    if(dt == null || dt.Rows.Count == 0)
                return null;
            List<Model.RevenueType> list = new List<Model.RevenueType>();
            foreach (DataRow r in dt.Rows)
            {
                list.Add(CreateModel(r));
            }
            return list;
	    }
	
	    /// <summary>
	    /// 得到一个收入分类的实体
	    /// </summary>
	    public static Model.RevenueType GetModel(int recordID)
	    {			
            StringBuilder strSql=new StringBuilder();
		    strSql.Append("select [RecordID],[Name],[OrderQuotiety],[Remark],[CreateDate] from RevenueType where [RecordID]=@RecordID");
		    DataTable dt = db.ReSelectdtb(strSql.ToString(), new OleDbParameter[] { new OleDbParameter("@RecordID", recordID) });
		    if(dt == null || dt.Rows.Count == 0)
                return null; 
            // RecordID is matched with equality, so at most the first matching row is used.
            return CreateModel(dt.Rows[0]);
	    }

        private static Model.RevenueType CreateModel(DataRow dr)
        {
            if (dr == null)
                return null;
            Model.RevenueType model=new Model.RevenueType();
            // DBNull in Name or Remark becomes an empty string through ToString, but DBNull in
            // RecordID or CreateDate makes Convert throw InvalidCastException.
            model.RecordID = Convert.ToInt32(dr["RecordID"]);
            model.Name = dr["Name"].ToString();
            model.OrderQuotiety = Util.ToInt(dr["OrderQuotiety"].ToString());
            model.Remark = dr["Remark"].ToString();
            model.CreateDate = Convert.ToDateTime(dr["CreateDate"]);
            return model;
        }

        public static bool Insert(PerFinMan.Model.RevenueType model)
        {
            // model.RecordID is not written here.
            string sql = "insert into RevenueType ([Name],[OrderQuotiety],[Remark],[CreateDate]) values (@Name,@OrderQuotiety,@Remark,@CreateDate)";
            // A non-zero affected-row count counts as success.
            return db.ReExNum(sql, Parameters(model)) > 0;
        }

        public static bool Update(PerFinMan.Model.RevenueType model)
        {
            string sql = "update RevenueType set [Name]=@Name,[OrderQuotiety]=@OrderQuotiety,[Remark]=@Remark,[CreateDate]=@CreateDate where [RecordID]=@RecordID";
            OleDbParameter[] parameters = Parameters(model);
            // OleDb binds parameters by position, so @RecordID must come after the four SET values
            // to match the WHERE placeholder: four parameters are resized to five and index 4 gets
            // the key.
            Array.Resize(ref parameters, parameters.Length + 1);
            parameters[parameters.Length - 1] = new OleDbParameter("@RecordID", model.RecordID);
            return db.ReExNum(sql, parameters) > 0;
        }

        /// <summary>
        /// The model's columns in the order Insert and Update write them.
        /// </summary>
        private static OleDbParameter[] Parameters(PerFinMan.Model.RevenueType model)
        {
            // The order must match the placeholders in both statements because of positional
            // binding. Null strings become DBNull.Value so the column is written as NULL, and
            // CreateDate's type is fixed to Date rather than inferred.
            return new OleDbParameter[] {
                new OleDbParameter("@Name", (object)model.Name ?? DBNull.Value),
                new OleDbParameter("@OrderQuotiety", model.OrderQuotiety),
                new OleDbParameter("@Remark", (object)model.Remark ?? DBNull.Value),
                new OleDbParameter("@CreateDate", OleDbType.Date) { Value = model.CreateDate }};
        }

        public static bool Delete(int recordID)
        {
            // Returns false when no row has that RecordID.
            return db.ReExNum("delete from RevenueType where [RecordID]=@RecordID", new OleDbParameter[] { new OleDbParameter("@RecordID", recordID) }) > 0;
        }
    }
}
