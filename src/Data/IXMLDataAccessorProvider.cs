/*
 * Declares an extra reader capability that returns table data, optionally limited to a parent row,
 * as an XmlReader instead of object arrays.
 */
using System;
using System.Xml;

namespace SQLTree.Data
{
	public interface IXMLDataAccessorProvider
	{
		XmlReader GetXML(string table, string[] columns, Type[] types);
		XmlReader GetXML(string table, string[] columns, Type[] types, string parentTable, object parentID);
	}
}
