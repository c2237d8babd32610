/*
 * Exercises the DbAccess helpers NonQueryExecuter, ScalarExecuter, TransactionExecuter and
 * Selector on a LibsRow table. Values bind either by position to "?" placeholders or by name,
 * taken from an object's properties through PropertyColumnMap entries. Rows read back are mapped
 * into Row the same way.
 */
using System;
using System.Linq;
using DbAccess;
using Xunit;

namespace Tests.Libs
{
    /// <summary>
    /// DbAccess on the default database of tests/App.config, in a table of its own.
    /// </summary>
    public class DbAccessTests
    {
        /// <summary>
        /// Each entry pairs a Row property with a column. Id to RowId is the only pair whose names
        /// differ.
        /// </summary>
        private static readonly PropertyColumnMap[] Maps =
        {
            new PropertyColumnMap { Property = "Id", Column = "RowId" },
            new PropertyColumnMap { Property = "Name", Column = "Name" },
            new PropertyColumnMap { Property = "Amount", Column = "Amount" },
            new PropertyColumnMap { Property = "Time", Column = "Time" },
            new PropertyColumnMap { Property = "Level", Column = "Level" }
        };

        public DbAccessTests()
        {
            TestDatabase.Prepare();
            // The table is dropped and recreated before every test, so each test starts empty and
            // ids start again at 1. That is why the scalar test sees 0 and then 1.
            NonQueryExecuter.Execute("drop table if exists LibsRow");
            NonQueryExecuter.Execute("create table LibsRow (RowId INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Amount REAL, Time DATETIME, Level INTEGER)");
        }

        [Fact]
        public void RowsRoundTripThroughExecutersAndSelector()
        {
            var time = new DateTime(2024, 5, 3, 21, 4, 5);
            Assert.Equal(1, NonQueryExecuter.Execute("insert into LibsRow (Name, Amount) values (?, ?)", "first", 1.5));
            var row = new Row { Name = "second", Amount = 2.25, Time = time, Level = 7 };
            // In the named form, each "@"-prefixed placeholder takes the value of the property
            // mapped to that column, read from row.
            Assert.Equal(1, NonQueryExecuter.Execute("insert into LibsRow (Name, Amount, Time, Level) values (@Name, @Amount, @Time, @Level)", "@", row, Maps));

            Assert.Equal(2, ScalarExecuter.Execute<int>("select max(RowId) from LibsRow"));
            var rows = new Selector<Row>(Maps).Execute("select * from LibsRow order by RowId").ToList();

            Assert.Equal(new[] { "first", "second" }, rows.Select(r => r.Name));
            Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Id));
            Assert.Equal(1.5, rows[0].Amount);
            // The first row was inserted without a Level. The NULL column leaves the property at
            // its default, 0.
            Assert.Equal(0, rows[0].Level);
            Assert.Equal(time, rows[1].Time);
            // The INTEGER column value 7 is converted into the byte property.
            Assert.Equal((byte)7, rows[1].Level);
            // The int parameter 2 is compared with REAL amounts, so only 2.25 qualifies and 1.5
            // does not.
            Assert.Equal("second", new Selector<Row>(Maps).Execute("select * from LibsRow where Amount > ?", 2).Single().Name);
        }

        [Fact]
        public void FailedStatementGivesZero()
        {
            // A statement that fails returns 0, as this test expects, and does not throw.
            Assert.Equal(0, NonQueryExecuter.Execute("insert into MissingTable values (?)", 1));
        }

        [Fact]
        public void TransactionRollsBackOrCommitsItsStatements()
        {
            // The rolled-back "dropped" row must not appear, and the committed "kept" row must.
            // Only "kept" is expected at the end.
            TransactionExecuter.BeginTransaction();
            TransactionExecuter.Execute("insert into LibsRow (Name) values (?)", "dropped");
            TransactionExecuter.Rollback();
            TransactionExecuter.BeginTransaction();
            TransactionExecuter.Execute("insert into LibsRow (Name, Level) values (@Name, @Level)", "@", new Row { Name = "kept", Level = 3 }, Maps);
            TransactionExecuter.Commit();

            Assert.Equal(new[] { "kept" }, new Selector<Row>(Maps).Execute("select * from LibsRow").Select(r => r.Name));
        }

        [Fact]
        public void FactorySelectorFillsNullableProperty()
        {
            NonQueryExecuter.Execute("insert into LibsRow (Name, Level) values (?, ?)", "set", 7);
            NonQueryExecuter.Execute("insert into LibsRow (Name) values (?)", "unset");
            var maps = new[] { new PropertyColumnMap { Property = "Rank", Column = "Level" } };

            // In this overload the caller supplies the factory for new rows. The NULL Level of the
            // second row becomes null in the int? property instead of 0.
            var rows = Selector.Execute(maps, () => new Row(), "select Level from LibsRow order by RowId").ToList();

            Assert.Equal(new int?[] { 7, null }, rows.Select(r => r.Rank));
        }

        [Fact]
        public void ScalarOfNoRowsOrNullableTypeConverts()
        {
            // max over an empty table yields NULL, which converts to 0 for int. After one insert,
            // int? receives 1.
            Assert.Equal(0, ScalarExecuter.Execute<int>("select max(RowId) from LibsRow"));
            NonQueryExecuter.Execute("insert into LibsRow (Name) values (?)", "only");
            Assert.Equal(1, ScalarExecuter.Execute<int?>("select max(RowId) from LibsRow"));
        }

        /// <summary>
        /// The property types mix double, DateTime, byte and int? to cover the conversions Selector
        /// makes from the column values.
        /// </summary>
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public double Amount { get; set; }
            public DateTime Time { get; set; }
            public byte Level { get; set; }
            public int? Rank { get; set; }
        }
    }
}
