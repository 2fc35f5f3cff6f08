using System;

namespace PerFinMan.Model
{
    /// <summary>
    /// 支出类型表
    /// </summary>
    [Serializable]
    public class ExpenditureType : PType
    {
        /// <summary>
        /// ID
        /// </summary>
        private int _RecordID;
        /// <summary>
        /// Overrides the base property with its own field, so a reference typed as PType reads it too.
        /// </summary>
        public override int RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Name;
        public override string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 顺序号
        /// </summary>
        private int _OrderQuotiety;
        public override int OrderQuotiety
        {
            get { return _OrderQuotiety; }
            set { _OrderQuotiety = value; }
        }

        /// <summary>
        /// 说明
        /// </summary>
        private string _Remark;
        public override string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 录入时间
        /// </summary>
        private DateTime _CreateDate;

        public override DateTime CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }
    }
}
