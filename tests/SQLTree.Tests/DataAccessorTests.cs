using System;
using SQLTree.Data;
using SQLTree.Main.Actions;
using Xunit;

namespace SQLTree.Tests
{
	/// <summary>
	/// SQLServerDataAccessor, made by a setup action, against the SQL Server stand-in.
	/// </summary>
	[Collection("Database")]
	public class DataAccessorTests
	{
		/// <summary>
		/// xUnit supplies this as the Database collection's fixture, so the test classes in that
		/// collection share one server.
		/// </summary>
		private StandInServer mServer;

		public DataAccessorTests(StandInServer server)
		{
			mServer = server;
		}

		private IDataAccessor Connect()
		{
			IDataAccessor da = mServer.Connect(mServer.MakeSetup());
			// The first argument marks ID as the only primary key. Small and Big use unsigned
			// types to test how those are stored.
			da.CreateTable("Items", new DBOInfo.ColumnInfo[] {
				new DBOInfo.ColumnInfo(true, "ID", typeof(int), null),
				new DBOInfo.ColumnInfo(false, "Name", typeof(string), null),
				new DBOInfo.ColumnInfo(false, "Small", typeof(ushort), null),
				new DBOInfo.ColumnInfo(false, "Big", typeof(ulong), null),
				new DBOInfo.ColumnInfo(false, "Ratio", typeof(double), null),
				new DBOInfo.ColumnInfo(false, "Data", typeof(byte[]), null) });
			return da;
		}

		[Fact]
		public void CreateTableAddAndGetDataRoundTripValues()
		{
			using (IDataAccessor da = Connect())
			{
				// The name holds a single quote, and the unsigned values sit at their types'
				// maximums, so both must come back unchanged.
				da.AddData("Items", new string[] { "ID", "Name", "Small", "Big", "Ratio", "Data" },
					new object[] { 1, "O'Neil", (ushort)65535, ulong.MaxValue, 2.5, new byte[] { 1, 2, 3 } });
				object[][] unsigned = da.GetData("Items", new string[] { "Small", "Big" }, new Type[] { typeof(ushort), typeof(ulong) });
				Assert.Equal((ushort)65535, unsigned[0][0]);
				Assert.Equal(ulong.MaxValue, unsigned[0][1]);

				// Row 2 sets only ID and an explicit DBNull for Name. The read below expects
				// DBNull back for that Name.
				da.AddData("Items", new string[] { "ID", "Name" }, new object[] { 2, DBNull.Value });
				object[][] rows = da.GetData("Items", new string[] { "ID", "Name", "Small", "Big", "Ratio", "Data" },
					new Type[] { typeof(int), typeof(string), typeof(ushort), typeof(ulong), typeof(double), typeof(byte[]) }, "ORDER BY ID");
				Assert.Equal(2, rows.Length);
				Assert.Equal(1, rows[0][0]);
				Assert.Equal("O'Neil", rows[0][1]);
				// In this read Small comes back as short -1, which has the same 16 bits as 65535.
				// This matches the short type the schema listing reports for the column.
				Assert.Equal((short)-1, rows[0][2]);
				Assert.Equal(2.5, rows[0][4]);
				Assert.Equal(new byte[] { 1, 2, 3 }, rows[0][5]);
				Assert.Equal(DBNull.Value, rows[1][1]);
			}
		}

		[Fact]
		public void ExecuteReturnsRowCountAndSetDataUpdatesTheRow()
		{
			using (IDataAccessor da = Connect())
			{
				Assert.Equal(1, da.Execute("INSERT INTO Items (ID, Name) VALUES (1, 'a')"));
				Assert.Equal(1, da.Execute("INSERT INTO Items (ID, Name) VALUES (2, 'b')"));
				// Execute returns the affected row count. The UPDATE has no WHERE, so it touches
				// both rows and gives 2.
				Assert.Equal(2, da.Execute("UPDATE Items SET Ratio = 1.5"));

				da.SetData("Items", new string[] { "Name", "Ratio" }, new object[] { "changed", DBNull.Value }, "WHERE ID = 2");
				// TOP 1 with ID > 1 selects only row 2, which holds the values SetData wrote,
				// including the cleared Ratio.
				object[][] rows = da.GetDataRaw("SELECT TOP 1 Name, Ratio FROM Items WHERE ID > 1");
				Assert.Single(rows);
				Assert.Equal("changed", rows[0][0]);
				Assert.Equal(DBNull.Value, rows[0][1]);
			}
		}

		[Fact]
		public void RemoveDataDeletesByKeyAndThrowsWhenNoRowIsLeft()
		{
			using (IDataAccessor da = Connect())
			{
				da.Execute("INSERT INTO Items (ID, Name) VALUES (7, 'x')");
				// The key value is a decimal 7 although ID is an int column, and it still matches
				// the row inserted above.
				IPrimaryKey key = new DecimalPrimaryKey(7m, new DecimalPrimaryKeyDef("ID", 0));
				da.RemoveData(key, "Items");
				Assert.Empty(da.GetDataRaw("SELECT * FROM Items"));
				// With the row gone, a second removal is expected to throw rather than remove
				// nothing.
				Assert.Throws<DataAccessException>(() => da.RemoveData(key, "Items"));
			}
		}

		[Fact]
		public void SchemaCallsListTablesViewsColumnsAndKey()
		{
			using (IDataAccessor da = Connect())
			{
				da.Execute("CREATE VIEW ItemNames AS SELECT Name FROM Items");
				DBOInfo[] dbos = da.GetDBOInfos();
				Assert.Contains(dbos, d => d.Name == "Items" && d.Type == DBOInfo.DBOType.Table);
				Assert.Contains(dbos, d => d.Name == "ItemNames" && d.Type == DBOInfo.DBOType.View);

				DBOInfo.ColumnInfo[] columns = da.GetDBOColumnInfos(new DBOInfo("Items", DBOInfo.DBOType.Table));
				Assert.Equal(new string[] { "ID", "Name", "Small", "Big", "Ratio", "Data" }, Array.ConvertAll(columns, c => c.Name));
				// Unsigned columns are listed with the signed types short and long, so the listing
				// does not keep the types Connect used.
				Assert.Equal(new Type[] { typeof(int), typeof(string), typeof(short), typeof(long), typeof(double), typeof(byte[]) }, Array.ConvertAll(columns, c => c.Type));
				Assert.Equal(new bool[] { true, false, false, false, false, false }, Array.ConvertAll(columns, c => c.IsPrimaryKey));
			}
		}

		[Fact]
		public void TransactionsCommitAndRollBack()
		{
			using (IDataAccessor da = Connect())
			{
				da.BeginTransaction();
				da.Execute("INSERT INTO Items (ID) VALUES (1)");
				da.CommitTransaction();
				da.BeginTransaction();
				da.Execute("INSERT INTO Items (ID) VALUES (2)");
				// Only the second insert is undone, and the committed row with ID 1 stays.
				da.RollbackTransaction();
				object[][] rows = da.GetDataRaw("SELECT ID FROM Items");
				Assert.Single(rows);
				Assert.Equal(1, rows[0][0]);
			}
		}

		[Fact]
		public void FailingStatementsAndWrongServerThrow()
		{
			using (IDataAccessor da = Connect())
			{
				DataAccessException e = Assert.Throws<DataAccessException>(() => da.Execute("INSERT INTO Missing VALUES (1)"));
				// The server's error is kept as the inner exception, and its message names the
				// missing table.
				Assert.Contains("Missing", e.InnerException.Message);
			}
			SetupAction setup = mServer.MakeSetup();
			// Names under .invalid are reserved never to resolve, so the connection has to fail.
			setup.Server = "no-such-host.invalid";
			Exception failed = Assert.ThrowsAny<Exception>(() => setup.MakeDataAccessor(null));
			Assert.StartsWith("Connection to target failed", failed.Message);
		}
	}
}
