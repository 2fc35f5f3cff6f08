using System;

namespace PerFinMan.Model
{
    /// <summary>
    /// Base for the per-kind type tables; each property is a plain backing-field pair with no
    /// validation, so null Name or Remark and default CreateDate pass through unchanged. The
    /// properties are virtual, so a subclass's own fields are read through a PType too.
    /// </summary>
    public abstract class PType
    {
        /// <summary>
        /// ID
        /// </summary>
        private int _RecordID;
        public virtual int RecordID
        {
            get { return _RecordID; }
            set { _RecordID = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string _Name;
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// 显示顺序
        /// </summary>
        private int _OrderQuotiety;
        /// <summary>
        /// Display order value; nothing here enforces uniqueness or sorts by it.
        /// </summary>
        public virtual int OrderQuotiety
        {
            get { return _OrderQuotiety; }
            set { _OrderQuotiety = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark;
        public virtual string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 建立日期
        /// </summary>
        private DateTime _CreateDate;

        public virtual DateTime CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }
    }
}
