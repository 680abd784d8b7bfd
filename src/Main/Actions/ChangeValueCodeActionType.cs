/*
 * Registers the "Code - Modify Column" action type: it creates ChangeValueCodeAction instances and
 * their editor pages and supplies the icon. It also owns a global boolean option for debug info
 * that starts as false. The constructor adds that option to the list that GlobalOptions returns,
 * and DebugInfo exposes the same object with its boolean type.
 */
using System.Collections.Generic;
using SQLTree.Main;
using SQLTree.Main.Actions;
using SQLTree.Data;
using SQLTree.Utilities;

using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.CodeDom;

namespace SQLTree.Main.Actions
{
	public class ChangeValueCodeActionType : ActionTypeBase
	{
		public override IAction CreateNewAction(string name)
		{
			return new ChangeValueCodeAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			// The cast throws InvalidCastException if an action of another type is passed, so only
			// actions this type created belong here.
			ChangeValueCodeActionPage page = new ChangeValueCodeActionPage((ChangeValueCodeAction)action);
			return page;
		}

		public override string Name
		{
			get { return "Code - Modify Column"; }
		}

		/// <summary>
		/// Stored under the "Actions\Code" path with a default of false, so debug info is off until
		/// a user turns it on.
		/// </summary>
		private GlobalOption.Typed<bool> mGOIncludeDebugInfo = new GlobalOption.Typed<bool>("Actions\\Code", "Debug Info", "Generate debug info during execution", false);

		private List<GlobalOption> mGlobalOptions = new List<GlobalOption>();
		public override List<GlobalOption> GlobalOptions
		{
			get
			{
				return mGlobalOptions;
			}
		}

		public ChangeValueCodeActionType()
			: base()
		{
			// Without this step GlobalOptions would return an empty list, and the option would not
			// be listed even though DebugInfo still returns it.
			mGlobalOptions.Add(mGOIncludeDebugInfo);
		}

		public override System.Drawing.Icon Icon
		{
			get
			{
				return SQLTree.Main.Resources.ResoucreManager.GetIcon("CodeSQL");
			}
		}

		public GlobalOption.Typed<bool> DebugInfo
		{
			get
			{
				return mGOIncludeDebugInfo;
			}
		}
	}
}
