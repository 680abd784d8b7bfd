/*
 * Checks, with no database or window, the rules of five utilities: XML value text, unique variable
 * names, saved active states, the Config text form and merged global options. Each test builds its
 * objects, changes or writes them, reads them back and compares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SQLTree.Main;
using SQLTree.Main.Actions;
using SQLTree.Utilities;
using Xunit;

namespace SQLTree.Tests
{
	/// <summary>
	/// The rules that the project files, variables, configurations and options rest on.
	/// </summary>
	public class RulesTests
	{
		[Fact]
		public void XmlValueConversionsRoundTrip()
		{
			Guid guid = Guid.NewGuid();
			// One value of each kind; the byte and double arrays compare element by element, and
			// the enum value goes through the same text round trip.
			object[] values = { "text", 42, 2.5, true, guid, new DateTime(2024, 2, 29, 13, 45, 10), new byte[] { 0, 10, 255 }, new double[] { 1.5, double.NaN }, StartupProjectSource.LoadLast };
			foreach (object value in values)
			{
				string text = Xml.ValueToString(value, XmlFormat.Normal);
				Assert.Equal(value, Xml.StringToValue(text, value.GetType(), XmlFormat.Normal));
			}
			Assert.Equal(guid, Xml.StringToValue(Xml.ValueToString(guid, XmlFormat.Compact), typeof(Guid), XmlFormat.Compact));
			// Guid.Empty writes as null and reads back from ""; an empty int reads as 0, while "x"
			// throws.
			Assert.Null(Xml.ValueToString(Guid.Empty, XmlFormat.Normal));
			Assert.Equal(Guid.Empty, Xml.StringToValue("", typeof(Guid), XmlFormat.Normal));
			Assert.Equal(0, Xml.StringToValue("", typeof(int), XmlFormat.Normal));
			Assert.Throws<FormatException>(() => Xml.StringToValue("x", typeof(int), XmlFormat.Normal));

			// A child that is not among the columns is skipped whole.
			XmlTextReader list = new XmlTextReader(new StringReader("<List><Row><A>1</A><Other>x</Other><B>2</B></Row><Row><A>3</A><B>4</B></Row></List>"));
			// Read moves the reader onto List, where ReadListData starts.
			list.Read();
			object[][] rows = Xml.ReadListData(list, new string[] { "A", "B" }, new Type[] { typeof(int), typeof(int) });
			// The first row's Other child is skipped, so that row still gives A=1, B=2.
			Assert.Equal(new object[][] { new object[] { 1, 2 }, new object[] { 3, 4 } }, rows);
		}

		[Fact]
		public void VariableNamesStayUniqueThroughAddRenameAndReplace()
		{
			VariableInstanceCollection vic = new VariableInstanceCollection();
			VariableInstance a = new VariableInstance("A", "Int32", "1", "");
			vic.Add(a);
			vic.Add(new VariableInstance("B", "String", "b", ""));
			// A duplicate name on Add throws, and a failed rename keeps the old name.
			Assert.Throws<Exception>(() => vic.Add(new VariableInstance("A", "String", "", "")));
			Assert.Throws<Exception>(() => a.Name = "B");
			Assert.Equal("A", a.Name);

			a.Name = "C";
			// Renaming moves the name lookup: "C" now finds a and "A" finds nothing.
			Assert.Same(a, vic["C"]);
			Assert.Null(vic["A"]);
			// Setting by name replaces C in place, so D takes index 0.
			vic["C"] = new VariableInstance("D", "Double", "1.5", "");
			Assert.Equal(0, vic.IndexOf(vic["D"]));
			// Replacing by index is checked too: "B" is already used at index 1.
			Assert.Throws<Exception>(() => vic[0] = new VariableInstance("B", "String", "", ""));

			VariableInstanceCollection copy = vic.Clone();
			Assert.Throws<Exception>(() => copy["D"].Name = "E");
			// {B} becomes b, and in {{D}} only the inner {D} is replaced, giving {1.5}.
			Assert.Equal("{1.5} b", VariableAction.InjectVariableValues(vic, "{{D}} {B}"));

			VariableInstanceCollection read = new VariableInstanceCollection();
			// The appended line has only two tab-separated fields and is dropped, so the text
			// written back matches.
			read.ReadFromString(vic.WriteToString() + "\nshort\tline");
			Assert.Equal(vic.WriteToString(), read.WriteToString());

			// A replaced item leaves the collection and its replacement joins it.
			VariableInstance d = vic["D"];
			// a was replaced at index 0 and left the collection, so taking the used name B no
			// longer throws.
			a.Name = "B";
			d.Name = "E";
			Assert.Same(d, vic["E"]);
			// The list indexer and a bound grid's AddNew keep the names as Add does.
			System.ComponentModel.IBindingList bound = vic;
			// The items are now E at index 0 and B at index 1, so putting another E at index 1
			// throws.
			Assert.Throws<Exception>(() => bound[1] = new VariableInstance("E", "String", "", ""));
			VariableInstance added = (VariableInstance)bound.AddNew();
			added.Name = "F";
			Assert.Same(added, vic["F"]);
			// Items dropped by Clear or ReadFromString rename freely.
			vic.Clear();
			// Once Clear or ReadFromString("") has emptied a collection, its former items rename
			// without checks.
			d.Name = "G";
			VariableInstance readB = read["B"];
			read.ReadFromString("");
			readB.Name = "H";
		}

		[Fact]
		public void ActiveConfigWritesAndReadsItsStatesAndLearnsNewActions()
		{
			SQLScriptActionType type = new SQLScriptActionType();
			IAction on = type.CreateNewAction("on");
			IAction off = type.CreateNewAction("off");
			ActionActiveConfig config = new ActionActiveConfig("name");
			// Only "on" is saved here; AddAction then records "off" while it is still active.
			config.Save(new List<IAction> { on });
			config.AddAction(off);
			// This change comes after AddAction, and Apply later sets off back to active, so it is
			// not in the config.
			off.Active = false;

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			writer.WriteStartElement("Config");
			config.SaveToXml(writer);
			writer.WriteEndElement();
			writer.Close();

			ActionActiveConfig read = new ActionActiveConfig("name");
			XmlTextReader reader = new XmlTextReader(new StringReader(text.ToString()));
			reader.Read();
			read.ReadFromXml(reader);
			on.Active = false;
			off.Active = false;
			IAction unknown = type.CreateNewAction("unknown");
			unknown.Active = false;
			// Apply gives on and off the stored active states; unknown is in no saved state and
			// comes out inactive.
			read.Apply(new List<IAction> { on, off, unknown });
			Assert.True(on.Active);
			Assert.True(off.Active);
			Assert.False(unknown.Active);

			unknown.Active = true;
			// Applying again turns unknown off even after it was set active.
			read.Apply(new List<IAction> { unknown });
			Assert.False(unknown.Active);
		}

		[Fact]
		public void ConfigTextReadsBackNamesValuesAndNesting()
		{
			Config root = new Config();
			root.Add("plain").Value = "value";
			root.Add("empty").Value = "";
			root.Add("none");
			// The name uses =, braces and a backslash, and the value holds a newline and a tab;
			// both must survive the text form.
			Config folder = root.Add("a=b {c}\\d");
			folder.Value = "line1\nline2\ttab = {x}";
			folder.Add("child").Add("grandchild").Value = @"C:\path";

			Config read = new Config(root.ToString());
			Assert.Equal(root.ToString(), read.ToString());
			Assert.Equal("value", read["plain"].Value);
			Assert.Equal("", read["empty"].Value);
			// A child with no value reads back null, unlike "empty", which reads ""; a missing
			// name gives null.
			Assert.Null(read["none"].Value);
			Assert.Null(read["missing"]);
			Assert.Equal("line1\nline2\ttab = {x}", read["a=b {c}\\d"].Value);
			// Index 3 is the fourth child, the oddly named folder.
			Assert.Equal(@"C:\path", read[3]["child"]["grandchild"].Value);
			Assert.Equal("plain,empty,none,a=b {c}\\d", read.ItemsToString(","));
			Assert.Equal(2, read["none"].Index);
			read.Remove(read["none"].Index);
			Assert.Equal(3, read.Count);
		}

		[Fact]
		public void OptionsSharingCategoryAndNameAreSetTogether()
		{
			GlobalOption.Typed<bool> first = new GlobalOption.Typed<bool>("Cat", "Same", false);
			GlobalOption.Typed<bool> second = new GlobalOption.Typed<bool>("Cat", "Same", false);
			GlobalOption.Typed<int> other = new GlobalOption.Typed<int>("Cat", "Other", 3);
			ConfigSetting settings = new ConfigSetting(new Config());
			// first and second share category and name in two lists, so the merged list holds
			// first and other: a count of 2.
			GlobalOptionManager manager = new GlobalOptionManager(new List<GlobalOption>[] { new List<GlobalOption> { first, other }, new List<GlobalOption> { second } }, settings);

			List<GlobalOption> merged = manager.GetMergedGlobalOptions();
			Assert.Equal(2, merged.Count);
			Assert.Same(first, merged[0]);
			manager.SetGlobalOptionValue("Cat", "Same", true);
			Assert.True(first.Value);
			Assert.True(second.Value);
			// One set reaches both merged options and stores "True" under "Cat|Same".
			Assert.Equal("True", settings.GetSetting("Cat|Same"));
			Assert.Throws<KeyNotFoundException>(() => manager.SetGlobalOptionValue("Cat", "Missing", 1));
		}
	}
}
