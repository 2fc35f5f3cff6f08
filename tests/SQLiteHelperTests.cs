/*
 * Exercises SQLiteHelper on a SQLite database file named by a relative Data Source, each test
 * starting from a People table holding Ann, 30, and Bob, 40. The tests cover its calls that
 * execute, count, read scalars, tables, data sets, readers and adapters, with and without
 * parameters. Most calls close the connection themselves; the NoClose calls need ConnectionOpen
 * before and CloseConn after. The failure tests pin down how each call reports an error: -1, 0
 * with a message, an exception, null or message text.
 */
using System;
using System.Data;
using System.Data.SQLite;
using IxtaZo.Data;
using Xunit;

namespace Tests
{
    public class SQLiteHelperTests : FolderTest
    {
        /// <summary>
        /// SQLite creates the file on first open if it does not exist, relative to the current
        /// directory.
        /// </summary>
        private readonly SQLiteHelper db = new SQLiteHelper("Data Source=helper.sqlite");

        public SQLiteHelperTests()
        {
            // The integer primary key makes Id the row id, so Ann gets 1 and Bob 2, and order by
            // Id returns rows in insert order.
            db.ExSQLite("create table People (Id integer primary key, Name text not null, Age int)");
            db.ExSQLite("insert into People (Name, Age) values ('Ann', 30)");
            db.ExSQLite("insert into People (Name, Age) values (@Name, @Age)", new SQLiteParameter("@Name", "Bob"), new SQLiteParameter("@Age", 40));
        }

        private static SQLiteParameter[] Person(string name, int age)
        {
            return new[] { new SQLiteParameter("@Name", name), new SQLiteParameter("@Age", age) };
        }

        [Fact]
        public void EveryCallRunsOnARealDatabaseFile()
        {
            // Each step builds on the last: Cid is added at 50, Ann moves to 31, and the unnamed ?
            // parameter deletes Cid as the only row over 45, leaving two rows.
            Assert.Equal(1, db.ReExNum("insert into People (Name, Age) values (@Name, @Age)", Person("Cid", 50)));
            Assert.Equal(1, db.ReExNum("update People set Age = 31 where Name = 'Ann'"));
            Assert.Equal(1, db.ReExNum("delete from People where Age > ?", new SQLiteParameter { Value = 45 }));
            Assert.Equal(2, db.ReSelectNum("select count(*) from People"));
            // Only Bob, at 40, is over 35.
            Assert.Equal(1, db.ReSelectNum("select count(*) from People where Age > @Age", new SQLiteParameter("@Age", 35)));
            Assert.Equal("Bob", db.ReSelectdtb("select Name from People where Age = @Age", new SQLiteParameter("@Age", 40)).Rows[0][0]);
            Assert.Equal(2, db.ReSelectdtb("select * from People").Rows.Count);
            // The last argument names the table inside the returned data set, so it is found as P.
            Assert.Equal(2, db.ReSelectdt("select * from People", "P").Tables["P"].Rows.Count);
            Assert.Single(db.ReSelectdt("select * from People where Name = @Name", new[] { new SQLiteParameter("@Name", "Ann") }, "P").Tables["P"].Rows);
            Assert.Equal(2, db.RunSQLite("select * from People", "P").Tables["P"].Rows.Count);
            Assert.Equal(31, Convert.ToInt32(db.GetObject("select Age from People where Name = @Name", new[] { new SQLiteParameter("@Name", "Ann") })));
            // Cid is already deleted, so the maximum is Bob's 40.
            Assert.Equal(40, Convert.ToInt32(db.GetObjectByRunSQLite("select max(Age) from People")));

            // Readers are disposed by using; order by Id puts Ann first.
            using (SQLiteDataReader reader = db.ReSelectdr("select Name from People order by Id"))
            {
                Assert.True(reader.Read());
                Assert.Equal("Ann", reader.GetString(0));
            }
            using (SQLiteDataReader reader = db.ReSelectdr("select Name from People where Age = @Age", new SQLiteParameter("@Age", 40)))
            {
                Assert.True(reader.Read());
                Assert.Equal("Bob", reader.GetString(0));
            }

            int effect;
            // Both rows change, and the return value and the out count each report 2.
            Assert.Equal(2, db.RunSQLite("update People set Age = Age + 1", out effect));
            Assert.Equal(2, effect);

            // NoClose calls leave the connection open, so they are bracketed by ConnectionOpen and
            // CloseConn.
            db.ConnectionOpen();
            Assert.Equal(1, db.ReExNumNoClose("insert into People (Name, Age) values (@Name, @Age)", Person("Dan", 20)));
            Assert.Equal(1, db.ReExNumNoClose("delete from People where Name = 'Dan'"));
            db.CloseConn();

            // Age > 1 matches both rows; after Fill, changing row 0 and calling Update writes it
            // back, and the count of one row at 99 confirms the returned adapter can save edits.
            SQLiteDataAdapter adapter = db.ReSelectdat("select * from People where Age > @Age", new SQLiteParameter("@Age", 1));
            DataTable table = new DataTable();
            adapter.Fill(table);
            table.Rows[0]["Age"] = 99;
            adapter.Update(table);
            db.CloseConn();
            Assert.Equal(1, db.ReSelectNum("select count(*) from People where Age = 99"));
        }

        [Fact]
        public void PagedDataSetSkipsStartRowsAndKeepsMaxRecord()
        {
            // Five more rows, P0 to P4, get Ids 3 to 7 after Ann and Bob.
            for (int i = 0; i < 5; i++)
                db.ExSQLite("insert into People (Name, Age) values (@Name, @Age)", Person("P" + i, i));
            // Start row 2 skips Ann and Bob, and a maximum of 3 stops at P2.
            DataTable page = db.GetDataSet("select Name from People order by Id", null, 2, 3, "Page").Tables["Page"];
            Assert.Equal(new object[] { "P0", "P1", "P2" }, new[] { page.Rows[0][0], page.Rows[1][0], page.Rows[2][0] });
        }

        [Fact]
        public void FailuresRollBackAndReportTheirError()
        {
            // A null bound to the NOT NULL Name column and a literal null both make ReExNum return
            // -1.
            Assert.Equal(-1, db.ReExNum("insert into People (Name, Age) values (@Name, @Age)", new SQLiteParameter("@Name", null), new SQLiteParameter("@Age", 1)));
            Assert.Equal(-1, db.ReExNum("insert into People (Name) values (null)"));
            // ExSQLite lets the SQLite error propagate instead.
            Assert.ThrowsAny<SQLiteException>(() => db.ExSQLite("update People set Name = null"));
            Assert.ThrowsAny<SQLiteException>(() => db.ExSQLite("update People set Name = @Name", new SQLiteParameter("@Name", null)));
            string error;
            // The overloads with an out error return 0 and hand back the constraint message.
            Assert.Equal(0, db.ReExNum("update People set Name = null", out error));
            Assert.Contains("NOT NULL", error);
            Assert.Equal(0, db.ReExNumNoClose("update People set Name = null", out error));
            Assert.Contains("NOT NULL", error);
            Assert.Equal(0, db.ReExNumNoClose("update People set Name = null", new SQLiteParameter[0]));
            // Closes the connection the NoClose calls left open.
            db.CloseConn();
            // Both original rows still have names, so none of the failed statements changed data.
            Assert.Equal(2, db.ReSelectNum("select count(*) from People where Name is not null"));
            // A scalar that is not a number, here a name, gives 0.
            Assert.Equal(0, db.ReSelectNum("select Name from People"));
            // A missing table gives null rather than an exception.
            Assert.Null(db.ReSelectdtb("select * from Nowhere"));
        }

        [Fact]
        public void ReExStrTellsSuccessNoRowAndError()
        {
            // An empty string means success.
            Assert.Equal("", db.ReExStr("update People set Age = 1 where Name = 'Ann'"));
            // A statement that changes no row yields a message quoting the statement.
            Assert.Equal("操作成功记录数为0，请检查意外的错误。 SQLite语句：delete from People where Age > 100", db.ReExStr("delete from People where Age > 100"));
            // A failure quotes the statement, then the error text.
            Assert.StartsWith("SQLite语句：update People set Name = null 错误信息：", db.ReExStr("update People set Name = null"));
            Assert.Equal("", db.ReExStr("update People set Age = @Age where Name = @Name", new[] { new SQLiteParameter("@Age", 2), new SQLiteParameter("@Name", "Bob") }));
            Assert.Equal("", db.ReExNumNoCloseStr("update People set Age = @Age", new[] { new SQLiteParameter("@Age", 3) }));
            db.CloseConn();

            string recordId;
            // The out value is the inserted row's id, 7.
            Assert.Equal("", db.ReExStr("insert into People (Id, Name) values (@Id, @Name)", new[] { new SQLiteParameter("@Id", 7), new SQLiteParameter("@Name", "Eve") }, out recordId));
            Assert.Equal("7", recordId);
            // Inserting Id 7 again breaks the primary key, so the call returns error text and -1
            // as the id.
            Assert.StartsWith("SQLite语句：", db.ReExStr("insert into People (Id, Name) values (@Id, @Name)", new[] { new SQLiteParameter("@Id", 7), new SQLiteParameter("@Name", "Eve") }, out recordId));
            Assert.Equal("-1", recordId);
        }
    }
}
