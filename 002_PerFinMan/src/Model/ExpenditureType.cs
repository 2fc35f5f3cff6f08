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
        /// Hides the base property with its own field, so a reference typed as PType reads the base
        /// fields, which this class never sets.
        /// </summary>
        public new int RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Name;
        public new string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 顺序号
        /// </summary>
        private int _OrderQuotiety;
        public new int OrderQuotiety
        {
            get { return _OrderQuotiety; }
            set { _OrderQuotiety = value; }
        }

        /// <summary>
        /// 说明
        /// </summary>
        private string _Remark;
        public new string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 录入时间
        /// </summary>
        private DateTime _CreateDate;

        /// <summary>
        /// Same hiding as the other members: values set through ExpenditureType are invisible when
        /// the object is viewed as PType.
        /// </summary>
        public new DateTime CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }
    }
}
