/*
 * Change-value code template; comment markers show where properties, extra parameters and code go.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SQLTree.Main.Actions.CVCAction
{
	public class ChangeValueCodeActionExecution : SQLTree.Main.Actions.ChangeValueCodeAction.ExecuteBase
	{
		/*%properties%*/

		public override object ChangeValue(object[] data)
		{
			int index = 2;
			// Passes data[0] and data[1].
			return ChangeValue(data[index - 2], data[index - 1]/*%params%*/);
		}

		/*%code%*/
	}
}
