/*
 * Runs the same scenario as the SQLite helper tests against SqlHelper built with its default
 * constructor, each test starting from People holding Ann, 30, and Bob, 40. It checks each execute
 * and query call with and without parameters, NoClose calls between ConnectionOpen and CloseConn,
 * an adapter that saves an edit, paging, and how each call reports a failure. Where SqlHelper
 * behaves differently, the tests show it: a parameter-free update counts as 1, nulls are bound as
 * DBNull, errors are caught as DbException, and messages use a different prefix.
 */
extern alias IxtaZoLib;
using System;
using System.Data;
using System.Data.Common;
using IxtaZo.Data;
using Xunit;
using SqlParameter = IxtaZoLib::System.Data.SqlClient.SqlParameter;

namespace Tests
{
    /// <summary>
    /// SqlHelper on the SQL Server stand-in (stubs/SqlClient), whose database is a SQLite file.
    /// </summary>
    public class SqlHelperTests : FolderTest
    {
        private readonly SqlHelper db = new SqlHelper();

        public SqlHelperTests()
        {
            db.ExSQL("create table People (Id integer primary key, Name text not null, Age int)");
            db.ExSQL("insert into People (Name, Age) values ('Ann', 30)");
            db.ExSQL("insert into People (Name, Age) values (@Name, @Age)", Person("Bob", 40));
        }

        private static SqlParameter[] Person(string name, int age)
        {
            return new[] { new SqlParameter("@Name", name), new SqlParameter("@Age", age) };
        }

        [Fact]
        public void EveryCallRunsOnTheStandInDatabase()
        {
            Assert.Equal(1, db.ReExNum("insert into People (Name, Age) values (@Name, @Age)", Person("Cid", 50)));
            // Text without '@' goes as a stored procedure, whose success reads 1.
            Assert.Equal(1, db.ReExNum("update People set Age = Age + 1", new SqlParameter[0]));
            // Cid is deleted here, leaving Ann at 31 and Bob at 41 from the update above.
            Assert.Equal(1, db.ReExNum("delete from People where Name = 'Cid'"));
            Assert.Equal(2, db.ReSelectNum("select count(*) from People"));
            Assert.Equal(1, db.ReSelectNum("select count(*) from People where Age > @Age", new SqlParameter("@Age", 35)));
            // Bob is matched at 41, not 40, because of that update.
            Assert.Equal("Bob", db.ReSelectdtb("select Name from People where Age = @Age", new SqlParameter("@Age", 41)).Rows[0][0]);
            Assert.Equal(2, db.ReSelectdtb("select * from People").Rows.Count);
            Assert.Equal(2, db.ReSelectdt("select * from People", "P").Tables["P"].Rows.Count);
            Assert.Single(db.ReSelectdt("select * from People where Name = @Name", new[] { new SqlParameter("@Name", "Ann") }, "P").Tables["P"].Rows);
            Assert.Equal(2, db.RunSql("select * from People", "P").Tables["P"].Rows.Count);
            Assert.Equal(31, Convert.ToInt32(db.GetObject("select Age from People where Name = @Name", new[] { new SqlParameter("@Name", "Ann") })));
            Assert.Equal(41, Convert.ToInt32(db.GetObjectByRunSQL("select max(Age) from People")));
            using (IDataReader reader = db.ReSelectdr("select Name from People order by Id"))
            {
                Assert.True(reader.Read());
                Assert.Equal("Ann", reader.GetString(0));
            }
            using (IDataReader reader = db.ReSelectdr("select Name from People where Age = @Age", new SqlParameter("@Age", 41)))
            {
                Assert.True(reader.Read());
                Assert.Equal("Bob", reader.GetString(0));
            }

            int effect;
            // Both rows move up again, to 32 and 42, and both the return value and the out count
            // give 2.
            Assert.Equal(2, db.RunSql("update People set Age = Age + 1", out effect));
            Assert.Equal(2, effect);
            // Here ConnectionOpen reports success, and it must come before the NoClose calls.
            Assert.True(db.ConnectionOpen());
            Assert.Equal(1, db.ReExNumNoClose("insert into People (Name, Age) values (@Name, @Age)", Person("Dan", 20)));
            Assert.Equal(1, db.ReExNumNoClose("delete from People where Name = 'Dan'"));
            db.CloseConn();

            DataTable table = new DataTable();
            // Age > 1 matches both rows; the edit to row 0 is saved by Update, so one row reads
            // 99.
            var adapter = db.ReSelectdat("select * from People where Age > @Age", new SqlParameter("@Age", 1));
            adapter.Fill(table);
            table.Rows[0]["Age"] = 99;
            adapter.Update(table);
            db.CloseConn();
            Assert.Equal(1, db.ReSelectNum("select count(*) from People where Age = 99"));

            // Ordered by Id, start 1 skips Ann and a maximum of 5 leaves only Bob, so the page has
            // a single row.
            DataTable page = db.GetDataSet("select Name from People order by Id", null, 1, 5, "Page").Tables["Page"];
            Assert.Equal("Bob", page.Rows[0][0]);
            Assert.Single(page.Rows);
        }

        [Fact]
        public void FailuresRollBackAndReportTheirError()
        {
            // Nulls are bound as DBNull.Value; the NOT NULL column makes ReExNum return -1.
            Assert.Equal(-1, db.ReExNum("insert into People (Name, Age) values (@Name, @Age)", new SqlParameter("@Name", DBNull.Value), new SqlParameter("@Age", 1)));
            Assert.Equal(-1, db.ReExNum("insert into People (Name) values (null)"));
            // ExSQL lets the error through, caught as the common DbException base type.
            Assert.ThrowsAny<DbException>(() => db.ExSQL("update People set Name = null"));
            Assert.ThrowsAny<DbException>(() => db.ExSQL("update People set Name = @Name", new SqlParameter("@Name", DBNull.Value)));
            string error;
            // With an out error the result is 0 and the constraint text is handed back.
            Assert.Equal(0, db.ReExNum("update People set Name = null", out error));
            Assert.Contains("NOT NULL", error);
            Assert.Equal(0, db.ReExNumNoClose("update People set Name = null", out error));
            Assert.Contains("NOT NULL", error);
            // Closes the connection the NoClose call left open.
            db.CloseConn();
            // Both names survive, so the failed statements changed nothing.
            Assert.Equal(2, db.ReSelectNum("select count(*) from People where Name is not null"));
            Assert.Null(db.ReSelectdtb("select * from Nowhere"));

            Assert.Equal("", db.ReExStr("update People set Age = 1 where Name = 'Ann'"));
            // Messages quote the statement after sql语句： where the SQLite helper writes SQLite语句：.
            Assert.Equal("操作成功记录数为0，请检查意外的错误。 sql语句：delete from People where Age > 100", db.ReExStr("delete from People where Age > 100"));
            Assert.StartsWith("sql语句：update People set Name = null 错误信息：", db.ReExStr("update People set Name = null"));
            Assert.Equal("", db.ReExStr("update People set Age = @Age where Name = @Name", new[] { new SqlParameter("@Age", 2), new SqlParameter("@Name", "Bob") }));
            Assert.Equal("", db.ReExNumNoCloseStr("update People set Age = @Age", new[] { new SqlParameter("@Age", 3) }));
            db.CloseConn();
            string recordId;
            // Id 7 is inserted explicitly and handed back as text through the out argument.
            Assert.Equal("", db.ReExStr("insert into People (Id, Name) values (@Id, @Name)", new[] { new SqlParameter("@Id", 7), new SqlParameter("@Name", "Eve") }, out recordId));
            Assert.Equal("7", recordId);
        }
    }
}
