// Part of the SQL Server stand-in: splits a batch into statements and rewrites the SQL Server
// forms that the program emits and SQLite lacks.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	public class StatementTranslator
	{
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		/// <summary>
		/// Splits on ';' outside quotes, brackets and comments; empty statements are dropped.
		/// </summary>
		public static List<string> Split(string batch)
		{
			List<string> statements = new List<string>();
			StringBuilder current = new StringBuilder();
			char close = '\0';
			for (int i = 0; i < batch.Length; i++)
			{
				char c = batch[i];
				if (close != '\0')
				{
					current.Append(c);
					if (close == '\n' ? c == '\n' : close == '/' ? c == '/' && batch[i - 1] == '*' && current.Length > 3 : c == close) close = '\0';
					continue;
				}
				if (c == ';')
				{
					Add(statements, current);
					continue;
				}
				current.Append(c);
				if (c == '\'' || c == '"') close = c;
				else if (c == '[') close = ']';
				else if (c == '-' && i + 1 < batch.Length && batch[i + 1] == '-') close = '\n';
				else if (c == '/' && i + 1 < batch.Length && batch[i + 1] == '*') close = '/';
			}
			Add(statements, current);
			return statements;
		}

		/// <summary>
		/// SqlClient appends "SET FMTONLY OFF" to a statement without a ';' between them.
		/// </summary>
		private static void Add(List<string> statements, StringBuilder current)
		{
			string statement = current.ToString().Trim();
			current.Length = 0;
			Match option = Regex.Match(statement, @"^(.+?)\s+(SET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF))$", Options);
			if (option.Success)
			{
				statements.Add(option.Groups[1].Value);
				statement = option.Groups[2].Value;
			}
			if (statement.Length > 0) statements.Add(statement);
		}

		/// <summary>
		/// SELECT TOP n becomes LIMIT n, "(MAX)" sizes are dropped, the qualified columns of an
		/// UPDATE's SET lose their table, and sp_tables lists SQLite's tables and views.
		/// </summary>
		public static string Translate(string statement)
		{
			Match top = Regex.Match(statement, @"^SELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?\s+(.*)$", Options);
			if (top.Success)
			{
				statement = "SELECT " + top.Groups[1].Value + top.Groups[3].Value + " LIMIT " + top.Groups[2].Value;
			}
			statement = Regex.Replace(statement, @"\(\s*MAX\s*\)", "", Options);

			Match update = Regex.Match(statement, @"^UPDATE\s+(\[[^\]]+\]|[\w.]+)\s+SET\s", Options);
			if (update.Success)
			{
				statement = statement.Substring(0, update.Length) + StripSetQualifiers(statement.Substring(update.Length), update.Groups[1].Value);
			}

			if (Regex.IsMatch(statement, @"^(EXEC(UTE)?\s+)?sp_tables\b", Options))
			{
				statement = "SELECT NULL AS TABLE_QUALIFIER, 'dbo' AS TABLE_OWNER, name AS TABLE_NAME, upper(type) AS TABLE_TYPE, NULL AS REMARKS "
					+ "FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%' ORDER BY type, name";
			}
			return statement;
		}

		/// <summary>
		/// Drops the table from each column that the SET list assigns in the form "[T].[col] =",
		/// as SetData writes it: only at the start of an assignment, so quoted literals and
		/// expressions stay as they are.
		/// </summary>
		private static string StripSetQualifiers(string setList, string table)
		{
			Regex qualified = new Regex(@"\G(\s*)" + Regex.Escape(table) + @"\.(?=(\[[^\]]+\]|\w+)\s*=)", Options);
			StringBuilder result = new StringBuilder();
			char close = '\0';
			int depth = 0;
			bool assignment = true;
			int i = 0;
			while (i < setList.Length)
			{
				Match column = assignment ? qualified.Match(setList, i) : Match.Empty;
				assignment = false;
				if (column.Success)
				{
					result.Append(column.Groups[1].Value);
					i += column.Length;
					continue;
				}
				char c = setList[i++];
				result.Append(c);
				if (close != '\0')
				{
					if (c == close) close = '\0';
				}
				else if (c == '\'' || c == '"') close = c;
				else if (c == '[') close = ']';
				else if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0) assignment = true;
			}
			return result.ToString();
		}
	}
}
