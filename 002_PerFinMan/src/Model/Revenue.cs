/*
 * Holds one income record with the same eight fields and properties as Expenditure. It is a
 * separate type, so one cannot be passed where the other is expected.
 */
using System;

namespace PerFinMan.Model
{
    /// <summary>
    /// 收入项目
    /// </summary>
    [Serializable]
    public class Revenue
    {

        /// <summary>
        /// 数据标识
        /// </summary>
        private int _recordID;
        /// <summary>
        /// 金额
        /// </summary>
        private decimal _money;
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;
        /// <summary>
        /// 类型编号
        /// </summary>
        private int _typeId;
        /// <summary>
        /// 描述，备注
        /// </summary>
        private string _remark;
        /// <summary>
        /// 创建日期
        /// </summary>
        private DateTime _createDate;
        /// <summary>
        /// 发生日期
        /// </summary>
        private DateTime _happenDate;
        /// <summary>
        /// 修改日期
        /// </summary>
        private DateTime _editDate;

        /// <summary>
        /// All fields start at their defaults: 0, null strings and DateTime.MinValue dates until
        /// they are set.
        /// </summary>
        public Revenue()
        {

        }

        #region Property
        public int RecordID
        {
            get { return _recordID; }
            set { _recordID = value; }
        }
        /// <summary>
        /// Money has no sign or range check, so a negative amount is stored as given.
        /// </summary>
        public decimal Money
        {
            get { return _money; }
            set { _money = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// TypeID is a bare int with no enforced link to any type record.
        /// </summary>
        public int TypeID
        {
            get { return _typeId; }
            set { _typeId = value; }
        }
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        public DateTime CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }
        /// <summary>
        /// HappenDate, CreateDate and EditDate are independent; none is filled in or compared
        /// automatically.
        /// </summary>
        public DateTime HappenDate
        {
            get { return _happenDate; }
            set { _happenDate = value; }
        }
        public DateTime EditDate
        {
            get { return _editDate; }
            set { _editDate = value; }
        }
        #endregion

    }
}
