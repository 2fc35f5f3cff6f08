/*
 * Takes both category DALs through insert, read, update and delete on the schema-built database in
 * the test folder, then calls dbAF's counting helpers directly. The extern alias makes
 * OleDbParameter the type from the PerFinManApp reference, the one dbAF's methods take.
 */
extern alias PerFinManApp;
using System;
using System.Linq;
using PerFinMan;
using PerFinMan.DAL;
using PerFinMan.Model;
using Xunit;
using OleDbParameter = PerFinManApp::System.Data.OleDb.OleDbParameter;

namespace Tests
{
    /// <summary>
    /// The DAL classes share SysConfig's one dbAF, which is bound to the folder of its first
    /// use, so all their calls stay in this one test.
    /// </summary>
    public class CategoryDalTests : FormTest
    {
        [Fact]
        public void CategoryDalsInsertReadUpdateAndDeleteRows()
        {
            // An empty table gives null from GetList, not an empty list.
            Assert.Null(ExpenditureTypeDAL.GetList());
            DateTime created = new DateTime(2024, 1, 5, 8, 30, 0);
            Assert.True(ExpenditureTypeDAL.Insert(new RevenueType { Name = "餐饮", OrderQuotiety = 2, Remark = "三餐", CreateDate = created }));
            Assert.True(ExpenditureTypeDAL.Insert(new RevenueType { Name = "交通", OrderQuotiety = 1, CreateDate = created }));
            Assert.True(RevenueTypeDAL.Insert(new RevenueType { Name = "工资", OrderQuotiety = 1, CreateDate = created }));

            RevenueType food = ExpenditureTypeDAL.GetList().Single(t => t.Name == "餐饮");
            PType read = ExpenditureTypeDAL.GetModel(food.RecordID);
            // Comparing arrays checks all four fields in one assert, including that CreateDate
            // comes back to the exact second.
            Assert.Equal(new object[] { "餐饮", 2, "三餐", created }, new object[] { read.Name, read.OrderQuotiety, read.Remark, read.CreateDate });
            Assert.Equal(2, ExpenditureTypeDAL.List.Count);
            Assert.Equal("工资", RevenueTypeDAL.List.Single().Name);

            food.Name = "吃饭";
            food.OrderQuotiety = 5;
            Assert.True(ExpenditureTypeDAL.Update(food));
            Assert.Equal("吃饭", ExpenditureTypeDAL.GetModel(food.RecordID).Name);
            Assert.Equal(5, ExpenditureTypeDAL.GetModel(food.RecordID).OrderQuotiety);

            Assert.True(ExpenditureTypeDAL.Delete(food.RecordID));
            Assert.Null(ExpenditureTypeDAL.GetModel(food.RecordID));
            // With the row gone, both Delete and Update report false, so their results reflect
            // whether a row was touched.
            Assert.False(ExpenditureTypeDAL.Delete(food.RecordID));
            Assert.False(ExpenditureTypeDAL.Update(food));

            RevenueType pay = RevenueTypeDAL.GetList().Single();
            pay.Remark = "每月";
            Assert.True(RevenueTypeDAL.Update(pay));
            Assert.Equal("每月", RevenueTypeDAL.GetModel(pay.RecordID).Remark);
            Assert.True(RevenueTypeDAL.Delete(pay.RecordID));
            // The revenue table is empty again while one expenditure row, 交通, remains, so the two
            // DALs keep to separate tables.
            Assert.Null(RevenueTypeDAL.GetList());
            Assert.Single(ExpenditureTypeDAL.GetList());

            // Access fills no return value: the insert stays and the value reads 0.
            dbAF db = new dbAF();
            int rows;
            Assert.Equal(0, db.ReExNum("insert into ExpenditureType (Name) values (@Name)", new[] { new OleDbParameter("@Name", "书") }, out rows));
            Assert.Equal(1, rows);
            Assert.Equal(0, db.ReExRecordID("insert into ExpenditureType (Name) values (@Name)", new[] { new OleDbParameter("@Name", "车") }));
            // Count traced: 交通 left from above plus 书 and 车 inserted here gives 3, so both inserts
            // ran although each helper returned 0.
            Assert.Equal(3, db.ReSelectNum("select count(*) from ExpenditureType"));
        }
    }
}
