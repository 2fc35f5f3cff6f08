/*
 * Holds one expense record as eight private fields behind plain get/set properties, with no
 * validation and no derived values. Because the class is Serializable, these fields are what a
 * serializer writes.
 */
using System;

namespace PerFinMan.Model
{
    /// <summary>
    /// 支出项目
    /// </summary>
    [Serializable]
    public class Expenditure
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

        #region Constructor
        /// <summary>
        /// Every field keeps its default: zero for ids and money, null for strings, and
        /// DateTime.MinValue for all three dates.
        /// </summary>
        public Expenditure()
        {

        }
        #endregion

        #region Property
        public int RecordID
        {
            get { return _recordID; }
            set { _recordID = value; }
        }
        /// <summary>
        /// Decimal keeps amounts such as 0.10 exact, so sums of cents do not drift the way they
        /// would with double.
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
        /// Any int is accepted, and nothing here checks it against a type record.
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
        public DateTime HappenDate
        {
            get { return _happenDate; }
            set { _happenDate = value; }
        }
        /// <summary>
        /// Nothing in this class updates EditDate on a change; it holds whatever the caller last
        /// assigned.
        /// </summary>
        public DateTime EditDate
        {
            get { return _editDate; }
            set { _editDate = value; }
        }
        #endregion
    }
}
