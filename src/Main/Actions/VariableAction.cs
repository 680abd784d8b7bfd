/*
 * Keeps a set of named variables and publishes them to an ExecutionEngine under the "Variables"
 * key. Compile creates or merges that shared collection, and Execute then needs every name to be
 * in it already, so Compile must run first. Edits to the list raise DataChanged. The collection is
 * saved as text in a "Code" XML element and read back from it. InjectVariableValues replaces
 * placeholders in a statement with variable values.
 */
using System;
using System.Xml;
using System.ComponentModel;
using SQLTree.Data;

using SQLTree.Main;
using SQLTree.Utilities;

namespace SQLTree.Main.Actions
{
	public class VariableAction : ActionBase
	{
		protected VariableInstanceCollection mVariableInstances = new VariableInstanceCollection();

		public VariableAction(VariableActionType actionType, string name) : base(actionType, name) 
		{
			// Forwards each list change to FireDataChanged, so adding, removing or editing a
			// variable marks the action as changed.
			mVariableInstances.ListChanged += new ListChangedEventHandler(mVariableInstances_ListChanged);
		}

		private void mVariableInstances_ListChanged(object sender, ListChangedEventArgs e)
		{
			FireDataChanged();
		}

		public VariableInstanceCollection VariableInstances
		{
			get 
			{
				return mVariableInstances;
			}
		}

		/// <summary>
		/// Returns false, so this action is never run inside a transaction.
		/// </summary>
		public override bool TransactionsValid { get { return false; } }

		public override void ReadValueFromXml(XmlReader reader, bool keepIDs)
		{
			// Only the "Code" element is handled here; any other element falls to the base class.
			if(reader.Name == "Code") {
				string code = (string)Xml.ReadValue(reader, typeof(string), XmlFormat.Normal);
				mVariableInstances.ReadFromString(code);
				return;
			}

			base.ReadValueFromXml(reader, keepIDs);
		}

		public override void SaveToXml(XmlWriter writer)
		{
			base.SaveToXml(writer);

			// write the code
			writer.WriteStartElement("Code");
			string code = mVariableInstances.WriteToString();
			writer.WriteString(code); // no need to escape the string...
			writer.WriteEndElement();
		}

		public override void Compile(ExecutionEngine engine)
		{
			// Several variable actions may share one engine, so the first one stores a copy of its
			// collection and each later one merges by name: a name not yet present is added as a
			// clone, and a name already present gets this action's instance.
			if (engine.Data.ContainsKey("Variables"))
			{
				// see if the variables already exist, and if so, replace their values.
				VariableInstanceCollection existing = (VariableInstanceCollection)engine.Data["Variables"];
				for (int i = 0; i < mVariableInstances.Count; i++)
				{
					VariableInstance newInstance = mVariableInstances[i];
					if (existing[newInstance.Name] == null)
					{
						existing.Add(mVariableInstances[i].Clone());
					}
					else
					{
						existing[newInstance.Name] = newInstance;
					}
				}
			}
			else
			{
				engine.Data.Add("Variables", mVariableInstances.Clone());
			}
		}

		public override void Execute(ExecutionEngine engine)
		{
			// Compile must have run first and created the "Variables" entry; otherwise this
			// throws.
			if (!engine.Data.ContainsKey("Variables"))
			{
				throw new Exception("Variables: The Engine completely lost it!");
			}

			VariableInstanceCollection existing = (VariableInstanceCollection)engine.Data["Variables"];
			for (int i = 0; i < mVariableInstances.Count; i++)
			{
				VariableInstance newInstance = mVariableInstances[i];
				VariableInstance oldInstance = existing[newInstance.Name];
				if (oldInstance == null)
				{
					// Names are added during Compile, so a missing name means Execute ran without
					// a matching Compile.
					throw new Exception("Variable not found - something is really funny here!");
				}

				// update the instance
				existing[newInstance.Name] = newInstance;
			}
		}

		public static string InjectVariableValues(VariableInstanceCollection vic, string statement)
		{
			return InjectVariableValues(vic, statement, "{", "}");
		}

		/// <summary>
		/// Each placeholder is pre + name + post, and every occurrence is replaced with the value's
		/// ToString(). For example, a variable Count with value 5 turns "SELECT {Count}" into
		/// "SELECT 5". A null collection returns the statement unchanged.
		/// </summary>
		public static string InjectVariableValues(VariableInstanceCollection vic, string statement, string pre, string post)
		{
			if (vic != null)
			{
				foreach (VariableInstance vi in vic)
				{
					string key = pre + vi.Name + post;
					string value = vi.Value.ToString();
					statement = statement.Replace(key, value);
				}
			}
			return statement;
		}
	}
}
