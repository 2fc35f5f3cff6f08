/*
 * Exercises Db and its query builder Query<Person> against three providers, each test in a fresh
 * working folder: every ExecuteNonQuery, ExecuteDataSet, ExecuteScalar and ExecuteReader overload
 * with and without a transaction, the Db built from configuration, and a full read and write cycle
 * through Query. The last test only builds SQL and compares the text and parameters each
 * provider's builder writes, without executing anything. Person maps to the People table that Open
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using IxtaZo.Data;
using Xunit;

namespace Tests
{
    [DbTable("People")]
    public class Person
    {
        /// <summary>
        /// Id is the key that inserts leave out; the expected insert SQL below lists only Name, Age
        /// and Score.
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        public string Name { get; set; }

        public int Age { get; set; }

        /// <summary>
        /// Nullable so the tests can compare Score with null in a Where.
        /// </summary>
        public int? Score { get; set; }

        /// <summary>
        /// Marked so the builders skip it: People has no Note column, yet an insert that sets Note
        /// still succeeds.
        /// </summary>
        [ExtentionProperty]
        public string Note { get; set; }
    }

    /// <summary>
    /// Db and Query&lt;T&gt; on SQLite, on the Jet stand-in (stubs/OleDb) and on the SQL Server
    /// stand-in that the test's configuration gives DbProviderFactories (stubs/SqlClient). Mono's
    /// DbProviderFactories keeps the name System.Data.SqlClient for its own client, so the
    /// stand-in is registered as SqlClientStandIn and the Db is then told it speaks to SQL Server,
    /// which picks SqlClientBuilder for Query.
    /// </summary>
    public class DbTests : FolderTest
    {
        /// <summary>
        /// Each theory below runs once per provider name yielded here.
        /// </summary>
        public static IEnumerable<object[]> Providers()
        {
            yield return new object[] { "System.Data.SQLite" };
            yield return new object[] { "System.Data.OleDb" };
            yield return new object[] { "System.Data.SqlClient" };
        }

        private static Db Open(string provider)
        {
            const string people = "create table People (Id integer primary key autoincrement, Name varchar(50), Age int, Score int)";
            Db db;
            switch (provider)
            {
                case "System.Data.SQLite":
                    db = new Db(provider, "lite.sqlite");
                    break;
                case "System.Data.OleDb":
                    // The OleDb case writes the create statement to jet.sql and returns at once,
                    // so the ExecuteNonQuery below is not run for it.
                    File.WriteAllText("jet.sql", people);
                    return new Db(provider, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=jet.mdb");
                default:
                    db = new Db("SqlClientStandIn", "Data Source=(local);Initial Catalog=server.sqlite");
                    db.ProviderName = provider;
                    break;
            }
            // The SQLite and SqlClient paths get the People table from this statement on the new
            // Db.
            db.ExecuteNonQuery(people);
            return db;
        }

        private static string[] Names(IEnumerable<Person> people)
        {
            return people.Select(p => p.Name).ToArray();
        }

        [Theory]
        [MemberData(nameof(Providers))]
        public void DbRunsEveryFormWithAndWithoutATransaction(string provider)
        {
            Db db = Open(provider);
            // The placeholder is built from the Db's own prefix, so the same statement text suits
            // each provider's parameter naming.
            string age = db.ParameterFormat + "Age";
            Assert.Equal(1, db.ExecuteNonQuery("insert into People (Name, Age) values ('Ann', 30)"));
            Assert.Equal(1, db.ExecuteNonQuery(CommandType.Text, "insert into People (Name, Age) values ('Bob', 40)"));
            // Bob's age becomes 41, which the filtered reads below look for; only Bob is above 35.
            Assert.Equal(1, db.ExecuteNonQuery(CommandType.Text, "update People set Age = " + age + " where Name = 'Bob'", db.NewParameter("Age", 41)));
            Assert.Equal(2, db.ExecuteDataSet("select * from People").Tables[0].Rows.Count);
            Assert.Equal(2, db.ExecuteDataSet(CommandType.Text, "select * from People").Tables[0].Rows.Count);
            Assert.Single(db.ExecuteDataSet(CommandType.Text, "select * from People where Age > " + age, db.NewParameter("Age", DbType.Int32, 35)).Tables[0].Rows);
            Assert.Equal(2, Convert.ToInt32(db.ExecuteScalar("select count(*) from People")));
            Assert.Equal(2, Convert.ToInt32(db.ExecuteScalar(CommandType.Text, "select count(*) from People")));
            Assert.Equal("Bob", db.ExecuteScalar(CommandType.Text, "select Name from People where Age = " + age, db.NewParameter("Age", DbType.Int32, 41, ParameterDirection.Input)));
            using (IDataReader reader = db.ExecuteReader("select Name from People order by Age"))
            {
                Assert.True(reader.Read());
                Assert.Equal("Ann", reader.GetString(0));
            }
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, "select Name from People where Age = 30"))
                Assert.True(reader.Read());
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, "select Name from People where Age = " + age, db.NewParameter("Age", 41)))
                Assert.True(reader.Read());

            // Inside the transaction the uncommitted third row is visible to every overload that
            // takes tran.
            using (DbConnection connection = db.CreateConnection())
            {
                DbTransaction tran = connection.BeginTransaction();
                Assert.Equal(1, db.ExecuteNonQuery(tran, CommandType.Text, "insert into People (Name, Age) values ('Cid', " + age + ")", db.NewParameter("Age", 50)));
                Assert.Equal(3, Convert.ToInt32(db.ExecuteScalar(tran, CommandType.Text, "select count(*) from People")));
                Assert.Equal(3, db.ExecuteDataSet(tran, CommandType.Text, "select * from People").Tables[0].Rows.Count);
                // The reader closes the transaction's connection, which rolls the insert back.
                using (IDataReader reader = db.ExecuteReader(tran, CommandType.Text, "select count(*) from People"))
                {
                    Assert.True(reader.Read());
                    Assert.Equal(3, Convert.ToInt32(reader.GetValue(0)));
                }
            }
            // Back to the two committed rows: the Cid insert was rolled back.
            Assert.Equal(2, Convert.ToInt32(db.ExecuteScalar("select count(*) from People")));
            using (DbConnection connection = db.CreateConnection())
            {
                DbTransaction tran = connection.BeginTransaction();
                db.ExecuteNonQuery(tran, CommandType.Text, "delete from People where Name = 'Ann'");
                // A failed command leaves the transaction's connection open for the caller.
                Assert.ThrowsAny<DbException>(() => db.ExecuteNonQuery(tran, CommandType.Text, "insert into People (Id, Name) values (2, 'Dup')"));
                tran.Commit();
            }
            Assert.Equal("Bob", db.ExecuteScalar("select Name from People"));
        }

        [Fact]
        public void DbFromTheConfigurationTakesTheSecondConnectionString()
        {
            // Db.Instance comes from the test's configuration, and SQLite creates config.sqlite in
            // the current folder on the first command.
            Assert.Equal("System.Data.SQLite", Db.Instance.ProviderName);
            Assert.Equal("data source = config.sqlite", Db.Instance.ConnectionString);
            Db.Instance.ExecuteNonQuery("create table T (A int)");
            Assert.True(File.Exists("config.sqlite"));
        }

        [Theory]
        [MemberData(nameof(Providers))]
        public void QueryReadsAndWritesThroughEachBuilder(string provider)
        {
            Db db = Open(provider);
            Assert.True(db.Query<Person>().Insert(new Person { Name = "Ann", Age = 30, Note = "not a column" }));
            Assert.True(db.Query<Person>().Insert(p => new Person { Name = "Bob", Age = 40 }));
            // Ages traced: 20 + name[0] - 'A' gives Cid 22, Dan 23 and Eve 24; with Ann 30 and Bob
            // 40 there are five rows with Ids 1 to 5.
            foreach (string name in new[] { "Cid", "Dan", "Eve" })
                db.Query<Person>().Insert(new Person { Name = name, Age = 20 + name[0] - 'A' });

            Assert.Equal(5, db.Query<Person>().Count());
            Assert.Equal(new[] { "Ann", "Bob" }, Names(db.Query<Person>().Where(p => p.Age >= 30).OrderBy(p => p.Age).ToList()));
            // Only Cid 22 and Dan 23 lie strictly between 21 and 24, and no name is x; descending
            // age puts Dan first.
            Assert.Equal(new[] { "Dan", "Cid" }, Names(db.Query<Person>().Where(p => (p.Age < 24 && p.Age > 21) || p.Name == "x").OrderByDescending(p => p.Age).ToList()));
            // Eve at 24 passes; Cid is excluded by != 22 and Dan has no v in the name.
            Assert.Equal(new[] { "Eve" }, Names(db.Query<Person>().Where(p => p.Age <= 24 && p.Age != 22 && p.Name.Contains("v")).ToList()));
            List<string> names = new List<string> { "Ann", "Eve" };
            // A captured list's Contains becomes an IN list with one parameter per item, as the
            // OleDb SQL below shows.
            Assert.Equal(new[] { "Ann", "Eve" }, Names(db.Query<Person>().Where(p => names.Contains(p.Name)).OrderBy(p => p.Name).ToList()));
            List<int> ids = new List<int> { 2, 3 };
            Assert.Equal(new[] { "Bob", "Cid" }, Names(db.Query<Person>().Where(p => ids.Contains(p.Id)).OrderBy(p => p.Id).ToList()));

            // Top 2 by descending age is Bob 40 and Ann 30; sorting the names in memory checks
            // only which rows came back.
            Assert.Equal(new[] { "Ann", "Bob" }, Names(db.Query<Person>().OrderByDescending(p => p.Age).Top(2).ToList()).OrderBy(n => n));
            // GetRange takes a 1-based page and a page size: ascending ages Cid, Dan, Eve, Ann,
            // Bob give page 2 of size 2 as Eve and Ann.
            Assert.Equal(new[] { "Eve", "Ann" }, Names(db.Query<Person>().OrderBy(p => p.Age).GetRange(2, 2).ToList()));
            Assert.Equal(40, Convert.ToInt32(db.Query<Person>().Max(p => p.Age).ExecuteScalar()));
            // Sum traced: 30 + 40 + 22 + 23 + 24 = 139.
            Assert.Equal(139, Convert.ToInt32(db.Query<Person>().Sum(p => p.Age).ExecuteScalar()));
            Assert.Equal(5, db.Query<Person>().Distinct(p => p.Name).ToDataSet().Tables[0].Rows.Count);
            // The anonymous projection fixes the column list and its order to Name then Age; Id 1
            // is Ann.
            DataTable selected = db.Query<Person>().Select(p => new { p.Name, p.Age }).Where(p => p.Id == 1).ToDataSet().Tables[0];
            Assert.Equal("Name,Age", string.Join(",", selected.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            Assert.Equal("Ann", selected.Rows.Cast<DataRow>().Single()["Name"]);
            Assert.Equal(30, Convert.ToInt32(selected.Rows[0]["Age"]));
            using (IDataReader reader = db.Query<Person>().Where(p => p.Name == "Bob").ToDataReader())
            {
                Assert.True(reader.Read());
                Assert.Equal(40, Convert.ToInt32(reader["Age"]));
            }

            // Update takes a filter and either a member-init expression or a Person; Ann becomes
            // 31 and Id 2 becomes Bo, 41.
            Assert.Equal(1, db.Query<Person>().Update(p => p.Name == "Ann", p => new Person { Age = 31 }));
            Assert.Equal(1, db.Query<Person>().Update(p => p.Id == 2, new Person { Name = "Bo", Age = 41 }));
            Assert.Equal(new[] { 31, 41 }, db.Query<Person>().Where(p => p.Id <= 2).OrderBy(p => p.Id).ToList().Select(p => p.Age).ToArray());
            Assert.Equal("Bo", db.Query<Person>().Where(p => p.Id == 2).ToList().Single().Name);
            // Ann 31 and Bo 41 are both above 30, so two rows go, leaving Cid, Dan and Eve.
            Assert.Equal(2, db.Query<Person>().Delete(p => p.Age > 30));

            using (DbConnection connection = db.CreateConnection())
            {
                Query<Person> query = db.Query<Person>();
                // The attached transaction carries the delete; rolling it back keeps all three
                // rows, as the count below checks.
                query.AttachDbTrans(connection.BeginTransaction());
                query.Delete(p => p.Id > 0);
                query.DbTrans.Rollback();
            }
            Assert.Equal(3, db.Query<Person>().Count());

            Assert.True(db.Query<Person>().Insert(new Person { Name = "Fay", Age = 25, Score = 9 }));
            // Updating from a Person writes Score too, so Cid gets 8 while Dan and Eve keep no
            // score.
            Assert.Equal(1, db.Query<Person>().Update(p => p.Name == "Cid", new Person { Name = "Cid", Age = 22, Score = 8 }));
            // Comparing with null has to select the rows without a score, which plain SQL equality
            // against a NULL value would not.
            Assert.Equal(new[] { "Dan", "Eve" }, Names(db.Query<Person>().Where(p => p.Score == null).OrderBy(p => p.Name).ToList()));
            Assert.Equal(new[] { "Cid", "Fay" }, Names(db.Query<Person>().Where(p => p.Score != null).OrderBy(p => p.Name).ToList()));
            Assert.Equal(9, db.Query<Person>().Where(p => p.Name == "Fay").ToList().Single().Score);
        }

        [Fact]
        public void BuildersWritePagingTopAndParametersInTheirDialect()
        {
            // Only the SQL text is read here, so the connection string is never used.
            Func<string, Query<Person>> query = provider => new Db(provider, "unused").Query<Person>();
            // OleDb pages with nested TOPs: page 3 of 10 takes the first 30 ascending, the last 10
            // of those by reversing the order, then restores it, giving rows 21 to 30.
            Assert.Equal("SELECT * FROM (SELECT TOP 10 * FROM (SELECT TOP 30 * FROM [People] ORDER BY [Age] ASC) as v ORDER BY [Age] DESC) as vv ORDER BY [Age] ASC",
                query("System.Data.OleDb").OrderBy(p => p.Age).GetRange(3, 10).SqlBuilder.Sql);
            // Rows 21 to 30 are kept as rowNum above 20 and below 31.
            Assert.Equal("SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY [Age] DESC) AS rowNum, * FROM [People]) AS v WHERE rowNum>20 AND rowNum<31",
                query("System.Data.SqlClient").OrderByDescending(p => p.Age).GetRange(3, 10).SqlBuilder.Sql);
            // Page 3 of 10 skips (3 - 1) * 10 = 20 rows.
            Assert.Equal("SELECT * FROM [People] ORDER BY [Age] ASC LIMIT 10 OFFSET 20", query("System.Data.SQLite").OrderBy(p => p.Age).GetRange(3, 10).SqlBuilder.Sql);
            // Top output keeps a trailing space, and SQLite puts LIMIT after it, hence the doubled
            // space.
            Assert.Equal("SELECT TOP 5 * FROM [People] ", query("System.Data.OleDb").Top(5).SqlBuilder.Sql);
            Assert.Equal("SELECT TOP 5 * FROM [People] ", query("System.Data.SqlClient").Top(5).SqlBuilder.Sql);
            Assert.Equal("SELECT * FROM [People]  LIMIT 5", query("System.Data.SQLite").Top(5).SqlBuilder.Sql);

            List<int> ids = new List<int> { 4, 5 };
            IBuilder<Person> where = query("System.Data.OleDb").Where(p => p.Age > 3 && ids.Contains(p.Id)).SqlBuilder;
            // Parameter names are the column name plus a counter that runs across the whole Where,
            // here 0 for Age and 1 and 2 for the two Ids.
            Assert.Equal("SELECT * FROM [People] WHERE [Age] > ?Age0 AND [Id] IN (?Id1,?Id2) ", where.Sql);
            Assert.Equal(new object[] { "?Age0", 3, "?Id1", 4, "?Id2", 5 }, where.DbParameters.SelectMany(p => new[] { p.ParameterName, p.Value }).ToArray());
            // Contains becomes LIKE with the SQLite @ prefix.
            Assert.Equal("SELECT * FROM [People] WHERE [Name] LIKE @Name0 ", query("System.Data.SQLite").Where(p => p.Name.Contains("a")).SqlBuilder.Sql);
            Assert.Equal("SELECT * FROM [People]", query("System.Data.SQLite").Where(p => 3 < p.Age).SqlBuilder.Sql.Trim());

            IBuilder<Person> insert = query("System.Data.OleDb").SqlBuilder;
            insert.Type = SqlType.Insert;
            // Id is left out as the key, while Score is listed although it is null.
            insert.BuildInsert(new Person { Name = "Ann", Age = 30 });
            Assert.Equal("INSERT INTO [People] ([Name],[Age],[Score]) VALUES (?Name,?Age,?Score)", insert.Sql);
            // Sql read a second time yields the same text.
            Assert.Equal("INSERT INTO [People] ([Name],[Age],[Score]) VALUES (?Name,?Age,?Score)", insert.Sql);
        }
    }
}
