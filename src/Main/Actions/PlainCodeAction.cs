/*
 * Runs user-written C# code as an action. The code text is pasted into a template, together with
 * one typed property per engine variable, and compiled either in memory or to disk. The resulting
 * assembly is cached until the code or the debug option changes. Compile builds or reuses the
 * assembly and creates an instance of the template's class, which must be an ExecuteBase. Execute
 * gives that instance the engine, the action and the variables, runs it, and then clears them.
 * Compile has to run before Execute, because Execute uses the instance without checking it.
 */
using System;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.IO;
using System.Reflection;
using System.Xml;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
    public class PlainCodeAction : ActionBase
    {
        /// <summary>
        /// Base class of the compiled code; its protected helpers give that code access to message
        /// posting and to running SQL through the engine's data accessor.
        /// </summary>
        public abstract class ExecuteBase
        {
            private PlainCodeAction mAction;
            private ExecutionEngine mEngine;
            /// <summary>
            /// Set by Execute just before DoRun and cleared after it; the generated properties read
            /// and write through this collection.
            /// </summary>
            protected VariableInstanceCollection mVariables;

            private Guid mID = Guid.NewGuid();

            public abstract void DoRun();

            internal void SetVariables(VariableInstanceCollection vic)
            {
                mVariables = vic;
            }

            internal ExecutionEngine Engine
            {
                get { return mEngine; }
                set { mEngine = value; }
            }

            internal PlainCodeAction Action
            {
                get { return mAction; }
                set { mAction = value; }
            }

            protected void WriteLine(string message)
            {
                WriteLine(message, false);
            }

            /// <summary>
            /// Every call posts with a message ID. With replace false a new ID is made first; with
            /// replace true the message is posted under the previous line's ID.
            /// </summary>
            protected void WriteLine(string message, bool replace)
            {
                if (!replace)
                {
                    mID = Guid.NewGuid();
                }
                mEngine.PostMessage(mAction, ActionMessageType.Info, message, mID.ToString());
            }
            protected int Execute(string sql)
            {
                return GetDataAccessor().Execute(sql);
            }
            protected object[][] Get(string sql)
            {
                return GetDataAccessor().GetDataRaw(sql);
            }
            protected void Set(string table, string[] columns, object[] data)
            {
                Set(table, columns, data, null);
            }
            protected void Set(string table, string[] columns, object[] data, string clause)
            {
                GetDataAccessor().SetData(table, columns, data, clause);
            }
            protected void Add(string table, string[] columns, object[] data)
            {
                GetDataAccessor().AddData(table, columns, data);
            }

            protected void StopOnNextAction()
            {
                mEngine.StopOnNextAction();
            }

            /// <summary>
            /// The accessor is looked up on every call in the engine's shared Data under the key
            /// DataAccessor. If there is no entry, an exception asks for a setup action.
            /// </summary>
            private SQLTree.Data.IDataAccessor GetDataAccessor()
            {
                if (!mEngine.Data.ContainsKey("DataAccessor"))
                {
                    throw new Exception("Data Source has not been set.\nPlease make sure you have added a setup action");
                }
                return (SQLTree.Data.IDataAccessor)mEngine.Data["DataAccessor"];
            }
        }

        public PlainCodeAction(PlainCodeActionType actionType, string name)
            : base(actionType, name)
        {
            // Changing the debug option drops the cached assembly, so the next Compile rebuilds it
            // with the new setting.
            actionType.DebugInfo.ValueChanged += new EventHandler<GlobalOption.ValueChangedEventArgs>(DebugInfo_ValueChanged);
        }

        private void DebugInfo_ValueChanged(object sender, GlobalOption.ValueChangedEventArgs e)
        {
            mAssembly = null;
        }

        public const string DefaultCode = "public void Run()\n{\n\n}";

        protected string msCode = DefaultCode;

        public string Code
        {
            get { return msCode; }
            set
            {
                if (msCode == value)
                {
                    return;
                }
                msCode = value;
                // Clearing both the assembly and the instance forces the next Compile to rebuild
                // from the new code.
                mAssembly = null;
                mCompiledClass = null;
                FireDataChanged();
            }
        }

        public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
        {
            if (reader.Name == "Code")
            {
                // The code is read straight into the field, so loading raises no DataChanged;
                // every other element goes to the base class.
                msCode = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
                return;
            }
            base.ReadValueFromXml(reader, keepIDs);
        }

        public override void SaveToXml(XmlWriter writer)
        {
            base.SaveToXml(writer);
            writer.WriteStartElement("Code");
            writer.WriteString(msCode);
            writer.WriteEndElement();
        }

        protected Assembly mAssembly;
        protected ExecuteBase mCompiledClass;

        public override void Compile(ExecutionEngine engine)
        {
            VariableInstanceCollection vic = null;
            if (engine.Data.ContainsKey("Variables"))
            {
                vic = (VariableInstanceCollection)engine.Data["Variables"];
            }
            // The cached assembly is reused whenever it is set, but a new instance is created from
            // it on every Compile.
            if (mAssembly == null)
            {
                mAssembly = DoCompile(Main.Resources.ResoucreManager.GetTemplate("PlainActionExecution.cs"), msCode, vic, ((PlainCodeActionType)mActionType).DebugInfo.Value);
            }
            if (mAssembly != null)
            {
                mCompiledClass = GetClassFromAssembly(mAssembly);
            }
        }

        public override void Execute(ExecutionEngine engine)
        {
            VariableInstanceCollection vic = null;
            if (engine.Data.ContainsKey("Variables"))
            {
                vic = (VariableInstanceCollection)engine.Data["Variables"];
            }
            // The instance is bound to this run only, and its fields are reset to null after DoRun
            // returns. If DoRun throws, the reset lines are not reached.
            mCompiledClass.Engine = engine;
            mCompiledClass.Action = this;
            mCompiledClass.SetVariables(vic);
            mCompiledClass.DoRun();
            mCompiledClass.SetVariables(null);
            mCompiledClass.Action = null;
            mCompiledClass.Engine = null;
        }

        private ExecuteBase GetClassFromAssembly(Assembly assembly)
        {
            // The type name is fixed and must match the namespace and class that the template
            // declares. If no such type exists, GetType returns null and the next line throws.
            Type executionType = assembly.GetType("SQLTree.Main.Actions.PCAction.PlainActionExecution");
            return (ExecuteBase)assembly.CreateInstance(executionType.FullName);
        }

        public static Assembly DoCompile(string template, string code, VariableInstanceCollection vic, bool generateDebugInfo)
        {
            // References given to the compiler. This program's own file (SQLTree.exe), by its full
            // path, is included so the generated code can derive from ExecuteBase.
            string sAssemblyNames = "System.dll|System.Data.dll|System.Drawing.dll|System.Windows.Forms.dll|System.Xml.dll|" + typeof(PlainCodeAction).Assembly.Location;

            string toCompile = template;

            // Each newline becomes CRLF plus two tabs, so the pasted lines sit indented in the
            // template; for example, a\nb becomes a\r\n\t\tb.
            string codeLines = code.Replace("\n", "\r\n\t\t");

            toCompile = toCompile.Replace("/*%code%*/", codeLines);

            // Without variables the placeholder stays in the source; since it is a block comment,
            // it compiles to nothing.
            if (vic != null)
            {
                string[] properties = new string[vic.Count];
                for (int i = 0; i < properties.Length; i++)
                {
                    // For a variable Count of type System.Int32, this produces a property public
                    // System.Int32 Count. Its getter casts mVariables["Count"].Value to
                    // System.Int32, and its setter stores the value back there.
                    VariableInstance v = vic[i];
                    string name = v.Name;
                    string type = v.Type.FullName;
                    string ptr = "mVariables[\"" + name + "\"].Value";
                    string property = "public " + type + " " + name + "\n";
                    property += "{\n";
                    property += "\tget { return (" + type + ")" + ptr + "; }\n";
                    property += "\tset { " + ptr + " = value; }\n";
                    property += "}\n";
                    properties[i] = property;
                }
                codeLines = String.Join("\n", properties).Replace("\n", "\r\n\t\t");
                toCompile = toCompile.Replace("/*%properties%*/", codeLines);
            }

            CSharpCodeProvider compiler = new CSharpCodeProvider();
            CompilerParameters compilerParameters = new CompilerParameters(sAssemblyNames.Split('|'));
            compilerParameters.GenerateExecutable = false;
            // With debug info, the source and output are kept on disk in srctemp under the current
            // directory, and the assembly carries debug information for that source. Otherwise the
            // assembly is built in memory.
            if (generateDebugInfo)
            {
                if (!Directory.Exists("srctemp"))
                {
                    Directory.CreateDirectory("srctemp");
                }
                compilerParameters.TempFiles = new TempFileCollection("srctemp", true);
                compilerParameters.GenerateInMemory = false;
                compilerParameters.IncludeDebugInformation = true;
            }
            else
            {
                compilerParameters.GenerateInMemory = true;
                compilerParameters.IncludeDebugInformation = false;
            }

            CompilerResults results = compiler.CompileAssemblyFromSource(
                compilerParameters,
                toCompile
                );

            // Errors also holds warnings; only an entry that is an error makes this method throw,
            // and its message then lists the warnings too.
            if (results.Errors.HasErrors)
            {
                string errorMessages = "";
                foreach (CompilerError error in results.Errors)
                {
                    errorMessages += "\n" + error.ToString();
                }
                throw new Exception(errorMessages);
            }

            return results.CompiledAssembly;
        }
    }
}
