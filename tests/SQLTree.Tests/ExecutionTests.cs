using System;
using System.Collections.Generic;
using SQLTree.Data;
using SQLTree.Main;
using SQLTree.Main.Actions;
using Xunit;

namespace SQLTree.Tests
{
	/// <summary>
	/// Each action type's run against the SQL Server stand-in, and the engine rules they rest on.
	/// </summary>
	[Collection("Database")]
	public class ExecutionTests
	{
		private StandInServer mServer;
		/// <summary>
		/// xUnit builds a new instance for each test, so the count starts at zero per test unless a
		/// test resets it.
		/// </summary>
		private int miQuestions;

		public ExecutionTests(StandInServer server)
		{
			mServer = server;
		}

		/// <summary>
		/// Opens and disposes its own accessor per call, so it sees only what the run left in the
		/// database.
		/// </summary>
		private object[][] Query(SetupAction setup, string sql)
		{
			using (IDataAccessor da = mServer.Connect(setup))
			{
				return da.GetDataRaw(sql);
			}
		}

		[Fact]
		public void ProjectOfEveryTypeChangesTheDatabaseAndPresentsTheRows()
		{
			SetupAction setup = mServer.MakeSetup();
			// Arguments come in name, type, value triples: Table is the string People, and Factor
			// is the Int32 10.
			VariableAction variables = ProjectBuilder.Variables("Table", "String", "People", "Factor", "Int32", "10");
			// {Table} is replaced by the variable's value. The two INSERTs account for the 2 rows
			// the script reports.
			SQLScriptAction script = ProjectBuilder.Script("CREATE TABLE {Table} (ID int NOT NULL PRIMARY KEY, Name nvarchar(50), Score int);\n"
				+ "INSERT INTO {Table} VALUES (1, 'ann', 1); INSERT INTO {Table} VALUES (2, 'bob', 2)");
			PlainCodeAction plain = ProjectBuilder.Create<PlainCodeAction>("Code - Plain", "Plain");
			// Variables are plain members in the code. Execute returns the affected count, and Get
			// returns rows. Scores 1 and 2 times Factor 10 become 10 and 20.
			plain.Code = "public void Run()\n{\n\tWriteLine(\"updated \" + Execute(\"UPDATE \" + Table + \" SET Score = Score * \" + Factor));\n"
				+ "\tWriteLine(\"rows \" + Get(\"SELECT COUNT(*) FROM People\")[0][0]);\n}";
			ChangeValueCodeAction modify = ProjectBuilder.Create<ChangeValueCodeAction>("Code - Modify Column", "Modify");
			// Split at '|', the fields read here as table, an empty TOP field, key ID, the changed
			// column Name, no extra columns and the WHERE condition.
			modify.SQL.ReadFromString("{Table}||ID|Name||ID > 0");
			// ChangeValue gets the key and the current value of the changed column, and its return
			// value is written back: "ann" becomes "ANN".
			modify.Code = "public object ChangeValue(object PrimaryKeyColumn, object Column1)\n{\n\treturn ((string)Column1).ToUpper();\n}";
			ResultAction result = ProjectBuilder.Create<ResultAction>("Present Results", "Result");
			result.Query = "SELECT Name, Score FROM {Table} ORDER BY ID";

			// Each message comes back prefixed with the producing action's name and ": ".
			List<string> messages = ProjectBuilder.Run(setup, variables, script, plain, modify, result);

			Assert.Contains("Script: 2 rows affected", messages);
			Assert.Contains("Plain: updated 2", messages);
			Assert.Contains("Plain: rows 2", messages);
			Assert.Contains("Modify: Processing Item 2/2", messages);
			int header = messages.IndexOf("Result: Name | Score");
			// The rows follow the header in ID order, and they show both the Plain multiplication
			// and the Modify upper-casing.
			Assert.Equal("Result: ANN | 10", messages[header + 1]);
			Assert.Equal("Result: BOB | 20", messages[header + 2]);
			Assert.Equal(2, Query(setup, "SELECT * FROM People WHERE Name = upper(Name)").Length);
		}
	
		/// <summary>
		/// Runs through the engine alone; each failure gets the next answer ("abort", "retry",
		/// "ignore"), and onError may mend the cause first. miQuestions counts the questions.
		/// </summary>
		private bool RunWithAnswers(IAction[] actions, Queue<string> answers, Action onError)
		{
			// With answers null, an error would make Dequeue throw, so callers pass null only
			// where no action should fail.
			ExecutionEngine engine = ProjectBuilder.Compile(actions);
			engine.ActionError += delegate(object sender, ActionErrorEventArgs args)
			{
				miQuestions++;
				if (onError != null) onError();
				string answer = answers.Dequeue();
				// "abort", or any other string, leaves both flags false.
				args.Retry = answer == "retry";
				args.Ignore = answer == "ignore";
			};
			return engine.Execute(actions);
		}

		[Fact]
		public void EncaseInTransactionRollsBackOnAbortOnly()
		{
			SetupAction setup = mServer.MakeSetup();
			// The first INSERT succeeds, and the second fails because Missing does not exist.
			SQLScriptAction failing = ProjectBuilder.Script("INSERT INTO T VALUES (1); INSERT INTO Missing VALUES (1)");
			failing.EncaseInTransaction = true;
			SQLScriptAction after = ProjectBuilder.Script("INSERT INTO T VALUES (9)");
			Assert.True(RunWithAnswers(new IAction[] { setup, ProjectBuilder.Script("CREATE TABLE T (ID int)") }, null, null));

			// Inside a transaction, abort also undoes the first INSERT. The empty table shows that
			// "after" never ran either.
			Assert.False(RunWithAnswers(new IAction[] { setup, failing, after }, new Queue<string>(new string[] { "abort" }), null));
			Assert.Empty(Query(setup, "SELECT * FROM T"));

			failing.EncaseInTransaction = false;
			// Without the transaction, the first INSERT stays. A second row would mean "after" had
			// run.
			Assert.False(RunWithAnswers(new IAction[] { setup, failing, after }, new Queue<string>(new string[] { "abort" }), null));
			Assert.Single(Query(setup, "SELECT * FROM T"));
		}

		[Fact]
		public void RetryRunsTheActionAgainAndIgnoreGoesOn()
		{
			SetupAction setup = mServer.MakeSetup();
			SQLScriptAction insert = ProjectBuilder.Script("INSERT INTO Late VALUES (1)");
			SQLScriptAction broken = ProjectBuilder.Script("NOT SQL");
			SQLScriptAction last = ProjectBuilder.Script("INSERT INTO Late VALUES (2)");
			bool mended = false;
			// The first error (Late missing) creates the table, and "retry" reruns the insert
			// successfully. "NOT SQL" fails next, is only ignored, and "last" still runs. The run
			// therefore returns true with two rows.
			Assert.True(RunWithAnswers(new IAction[] { setup, insert, broken, last }, new Queue<string>(new string[] { "retry", "ignore" }), delegate
			{
				if (!mended)
				{
					mended = true;
					using (IDataAccessor da = mServer.Connect(setup)) da.Execute("CREATE TABLE Late (ID int)");
				}
			}));
			Assert.Equal(2, Query(setup, "SELECT * FROM Late").Length);
		}

		[Fact]
		public void ModifyColumnAsksPerRowAndRollsBackOnAbort()
		{
			SetupAction setup = mServer.MakeSetup();
			// Extra is 0 in row 2, so 10 / (int)Extra divides by zero for that row only.
			SQLScriptAction create = ProjectBuilder.Script("CREATE TABLE N (ID int, V nvarchar(10), Extra int); INSERT INTO N VALUES (1, 'a', 5); INSERT INTO N VALUES (2, 'b', 0); INSERT INTO N VALUES (3, 'c', 7)");
			ChangeValueCodeAction modify = ProjectBuilder.Create<ChangeValueCodeAction>("Code - Modify Column", "Modify");
			modify.SQL.ReadFromString("N||ID|V|Extra|");
			// Row 1 gives "a" + 10/5 = "a2", and row 3 gives "c" + 10/7 = "c1", since integer
			// division truncates.
			modify.Code = "public object ChangeValue(object PrimaryKeyColumn, object Column1, object Extra)\n{\n\treturn (string)Column1 + (10 / (int)Extra);\n}";
			modify.EncaseInTransaction = true;

			// The single "ignore" answers the error of row 2, which keeps "b" while the other rows
			// change.
			Assert.True(RunWithAnswers(new IAction[] { setup, create, modify }, new Queue<string>(new string[] { "ignore" }), null));
			Assert.Equal(new object[] { "a2", "b", "c1" }, Array.ConvertAll(Query(setup, "SELECT V FROM N ORDER BY ID"), r => r[0]));

			miQuestions = 0;
			// The first "abort" ends the run, so one question is asked and the second answer stays
			// unused. The unchanged values show the transaction undid any row already written.
			Assert.False(RunWithAnswers(new IAction[] { setup, modify }, new Queue<string>(new string[] { "abort", "abort" }), null));
			Assert.Equal(1, miQuestions);
			Assert.Equal(new object[] { "a2", "b", "c1" }, Array.ConvertAll(Query(setup, "SELECT V FROM N ORDER BY ID"), r => r[0]));

			// A column whose name holds the letters "as" is not taken for an alias.
			SQLScriptAction people = ProjectBuilder.Script("CREATE TABLE P (ID int, LastName nvarchar(10)); INSERT INTO P VALUES (1, 'ann')");
			ChangeValueCodeAction upper = ProjectBuilder.Create<ChangeValueCodeAction>("Code - Modify Column", "Upper");
			upper.SQL.ReadFromString("P||ID|LastName||");
			upper.Code = "public object ChangeValue(object PrimaryKeyColumn, object LastName)\n{\n\treturn ((string)LastName).ToUpper();\n}";
			// No error is expected here, so the queued "abort" is never used.
			Assert.True(RunWithAnswers(new IAction[] { setup, people, upper }, new Queue<string>(new string[] { "abort" }), null));
			Assert.Equal("ANN", Query(setup, "SELECT LastName FROM P")[0][0]);
		}

		[Fact]
		public void MessagesWithAnIDAreReplacedAndStopEndsTheRun()
		{
			SetupAction setup = mServer.MakeSetup();
			PlainCodeAction plain = ProjectBuilder.Create<PlainCodeAction>("Code - Plain", "Plain");
			// Passing true with "step 2" makes it replace "step 1", while "first" stays.
			// StopOnNextAction ends the run before "never".
			plain.Code = "public void Run()\n{\n\tWriteLine(\"first\");\n\tWriteLine(\"step 1\");\n\tWriteLine(\"step 2\", true);\n\tStopOnNextAction();\n}";
			SQLScriptAction never = ProjectBuilder.Script("CREATE TABLE Never (ID int)");

			List<string> messages = ProjectBuilder.Run(setup, plain, never);

			Assert.Contains("Plain: first", messages);
			Assert.Contains("Plain: step 2", messages);
			Assert.DoesNotContain("Plain: step 1", messages);
			// An empty result means the script after the stop never created the table.
			Assert.Empty(Query(setup, "SELECT * FROM sqlite_master WHERE name = 'Never'"));
		}

		[Fact]
		public void CompileErrorIsReportedAndDebugInfoKeepsTheSource()
		{
			// Starts from the test binaries' folder, which is where srctemp is looked for below.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			PlainCodeAction plain = ProjectBuilder.Create<PlainCodeAction>("Code - Plain", "Plain");
			plain.Code = "public void Run()\n{\n\tundefinedCall();\n}";
			// A call to an unknown method must fail to compile, with the name in the error
			// message.
			Exception e = Assert.ThrowsAny<Exception>(() => plain.Compile(new ExecutionEngine()));
			Assert.Contains("undefinedCall", e.Message);

			// With the Debug Info option, the generated source stays in srctemp.
			string folder = System.IO.Path.Combine(Environment.CurrentDirectory, "srctemp");
			// Removes any srctemp left by earlier runs, so the check below sees only this
			// compile's files.
			if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
			((PlainCodeActionType)plain.ActionType).DebugInfo.Value = true;
			plain.Code = "public void Run()\n{\n}";
			plain.Compile(new ExecutionEngine());
			((PlainCodeActionType)plain.ActionType).DebugInfo.Value = false;
			Assert.NotEmpty(System.IO.Directory.GetFiles(folder, "*.cs"));

			// A warning alone compiles, and so does a start from another folder.
			plain.Code = "public void Run()\n{\n\tint unused = 1;\n}";
			plain.Compile(new ExecutionEngine());
			// CurrentDirectory is process-wide, so it is changed for this compile and then
			// restored for other tests.
			Environment.CurrentDirectory = System.IO.Path.GetTempPath();
			plain.Code = "public void Run()\n{\n}";
			plain.Compile(new ExecutionEngine());
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
