/*
 * Global command that opens a query sandbox window on the data accessor made by a SetupAction; any
 * other action is neither offered the command nor acted on.
 */
using SQLTree.Data;

namespace SQLTree.Main.Actions
{
    public class ShowQuerySandboxGlobalCommand:IGlobalCommand
    {
        IGlobalCommandProvider mProvider;

        #region IGlobalCommand Members

        public string Name
        {
            get { return "Query Sandbox"; }
        }

        public string Description
        {
            get { return "A query editor you can build and test your sql statements in"; }
        }

        public IGlobalCommandProvider Provider
        {
            get { return mProvider; }
            set { mProvider = value; }
        }

        public bool IsValidForAction(IAction action)
        {
            return (action is SetupAction);
        }

        public void Execute(IAction action)
        {
            if (!(action is SetupAction))
                return;

            SetupAction setupAction = (SetupAction)action;

            // Each call builds a new accessor and a new window; Show opens the window without
            // blocking, so Execute returns at once.
            IDataAccessor da = setupAction.MakeDataAccessor(null);

            QuerySandboxWindow window = new QuerySandboxWindow(da);
            window.Show();
        }

        #endregion
    }
}
