/*
 * Defines the plain code action kind: it creates PlainCodeAction objects and their pages, names
 * itself, supplies an icon, and owns one boolean debug-info option that is off by default.
 */
using System.Collections.Generic;
using SQLTree.Main.Resources;


namespace SQLTree.Main.Actions
{
	public class PlainCodeActionType : ActionTypeBase
	{
		private GlobalOption.Typed<bool> mGOIncludeDebugInfo;
		private List<GlobalOption> mGlobalOptions;

		public PlainCodeActionType()
		{
			mGOIncludeDebugInfo = new GlobalOption.Typed<bool>(@"Actions\Code", "Debug Info", "Generate debug info during execution", false);
			mGlobalOptions = new List<GlobalOption>();
			mGlobalOptions.Add(mGOIncludeDebugInfo);
		}

		public override IAction CreateNewAction(string name)
		{
			return new PlainCodeAction(this, name);
		}

		public override ActionPageBase CreateNewActionPage(IAction action)
		{
			// The cast throws if the action is of another kind, so only actions this type created
			// should be passed in.
			PlainCodeActionPage page = new PlainCodeActionPage((PlainCodeAction)action);
			return page;
		}

		public override string Name
		{
			get { return "Code - Plain"; }
		}

		public override List<GlobalOption> GlobalOptions
		{
			get { return mGlobalOptions; }
		}

		public override System.Drawing.Icon Icon
		{
			get { return ResoucreManager.GetIcon("Code"); }
		}

		public GlobalOption.Typed<bool> DebugInfo
		{
			get { return mGOIncludeDebugInfo; }
		}


	}
}
