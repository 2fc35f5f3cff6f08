using System;

namespace PerFinMan.Model
{
	/// <summary>
	/// 实体类RevenueType
	/// </summary>
    [Serializable]
	public class RevenueType:PType
	{
        /// <summary>
        /// 空构造函数
        /// </summary>
		public RevenueType()
		{

		}

		#region Model
		private int recordID;
		private string name;
		private int orderQuotiety;
		private string remark;
		private DateTime createDate;
        /// <summary>
        /// Holds any int.
        /// </summary>
        public override int RecordID
        {
            get { return recordID; }
            set { recordID = value; }
        }

        /// <summary>
		/// 名字
		/// </summary>
		public override string Name
		{
			set{ name=value;}
			get{return name;}
		}
		/// <summary>
		/// 优先数
		/// </summary>
		public override int OrderQuotiety
		{
			// A priority number, read as 0 when the column is empty or not a number.
			set{ orderQuotiety=value;}
			get{return orderQuotiety;}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public override string Remark
		{
			set{ remark=value;}
			get{return remark;}
		}
		/// <summary>
		/// 创建日期
		/// </summary>
		public override DateTime CreateDate
		{
			set{ createDate=value;}
			get{return createDate;}
		}

		#endregion Model


    }
}
