/*
 * Joins an exception's messages down its inner-exception chain into one string.
 */
using System;
using SQLTree.Main.Resources;

namespace SQLTree.Utilities
{
	public class TidBits {
		
		#region [ Exception ]
		public static string GetFullErrorString(Exception exception)
		{
			return GetFullErrorString(exception, false);
		}

		public static string GetFullErrorString(Exception exception, bool reverse)
		{
			string s = null;
			Exception cur = exception;
			while (cur != null)
			{
				string message = cur.Message;
				string trimmed = message.TrimEnd('\n', '\r', '\t', ' ');
				// With reverse, the innermost message comes first. Each message loses its trailing
				// whitespace and is followed by a blank line. A null exception yields null.
				if (reverse)
					s = trimmed + "\n\n" + s;
				else
					s = s + trimmed + "\n\n";
				cur = cur.InnerException;
			}
			return s;
		}
		#endregion

	}
}
