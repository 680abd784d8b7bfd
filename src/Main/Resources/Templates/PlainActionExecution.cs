/*
 * Plain code template: DoRun calls Run, and comment markers show where properties and code go.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SQLTree.Main.Actions.PCAction
{
	public class PlainActionExecution : SQLTree.Main.Actions.PlainCodeAction.ExecuteBase
	{
		/*%properties%*/

		public override void DoRun()
		{
			Run();
		}

		/*%code%*/
	}
}
