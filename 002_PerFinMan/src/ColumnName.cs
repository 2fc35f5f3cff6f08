namespace PerFinMan
{
    /// <summary>
    /// 列的名字
    /// </summary>
    public enum ColumnName
    {
        /// <summary>
        /// 员工Id
        /// </summary>
        EmployeeId,

        /// <summary>
        /// 姓
        /// </summary>
        LastName,

        /// <summary>
        /// 名
        /// </summary>
        FirstName,

        /// <summary>
        /// 职称
        /// </summary>
        Title,

        /// <summary>
        /// Values take their default integer order starting from zero, so inserting or reordering a
        /// name shifts every value after it and changes any stored or cast number.
        /// </summary>
        TitleOfCourtesy,

        /// <summary>
        /// 出生日期
        /// </summary>
        BirthDate,

        /// <summary>
        /// 入职日期
        /// </summary>
        HireDate,

        Address,

        City,

        Region,

        PostalCode,

        Country,

        HomePhone,

        Extension,

        Photo,

        /// <summary>
        /// 备注信息
        /// </summary>
        Notes,

        ReportsTo,

        PhotoPath,
        /// <summary>
        /// This last name follows the employee columns and is numbered one past PhotoPath.
        /// </summary>
        OutOfOffice
    }
}
