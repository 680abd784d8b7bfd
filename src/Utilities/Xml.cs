using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Globalization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;

namespace SQLTree.Utilities
{
	public class Xml
	{
		#region [ Xml Helper Functions ]

		/// <summary>
		/// Fixed culture 1033, so numbers and dates read and write the same way whatever the user's
		/// regional settings are.
		/// </summary>
		private static IFormatProvider mNumberFormat   = new CultureInfo(1033).NumberFormat;
		private static IFormatProvider mDateTimeFormat = new CultureInfo(1033).DateTimeFormat;

		// Reads list node data as a two dimentional arry, only the columns that are listed in Columns will be read.
		public static object[][] ReadListData(XmlReader reader, string[] columns, Type[] types)
		{
			if (reader == null) return null;

			ArrayList rows = new ArrayList();
			object[] row = null;

			while(reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
				{
					row = new object[columns.Length];
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element)
						{
							int index = -1;
							if (columns != null)
								if ((index = Array.IndexOf(columns, reader.Name)) != -1)
									row[index] = ReadValue(reader, types[index], XmlFormat.Normal);
								else
									SkipValue(reader);
						}
						else if (reader.NodeType == XmlNodeType.EndElement)
						{
							rows.Add(row);
							break;
						}
					}
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					break;
				}
			}
			return (object[][])rows.ToArray(typeof(object[]));
		}

		/// <summary>
		/// An empty element gives Guid.Empty. Otherwise the reader is left on the element's closing
		/// node.
		/// </summary>
		public static Guid ReadGuid(XmlReader reader, XmlFormat format)
		{
			int pos = reader.Depth;
			if (reader.IsEmptyElement) return Guid.Empty;

			// read up to the VALUE
			while(reader.Read() && reader.NodeType == XmlNodeType.Whitespace);

			Guid value = (format == XmlFormat.Normal) ? Encoding.ParseGuidHyphen(reader.Value) : Encoding.ParseGuidBare(reader.Value);

			// read up to the closing node of the element if we had to take another
			// read from the VALUE
			while (pos < reader.Depth && reader.Read());

			return value;
		}

		// reads the element's value and converts it to the given type
		public static object ReadValue(XmlReader reader, Type type, XmlFormat format)
		{
			int pos = reader.Depth;
			if (reader.IsEmptyElement) return StringToValue(reader.Value, type, format);

			// read up to the VALUE
			while(reader.Read() && reader.NodeType == XmlNodeType.Whitespace);

			object value = StringToValue(reader.Value, type, format);

			// read up to the closing node of the element if we had to take another
			// read from the VALUE
			do
			{} while(pos < reader.Depth && reader.Read());

			return value;
		}

		// skip the VALUE
		public static void SkipValue(XmlReader reader)
		{
			int pos = reader.Depth;
			if (reader.IsEmptyElement) return;

			// read up to the VALUE
			while(reader.Read() && reader.NodeType == XmlNodeType.Whitespace);

			// read up to the closing node of the element if we had to take another
			// read from the VALUE
			do
			{} while(pos < reader.Depth && reader.Read());
		}


		/// <summary>
		/// Returns the depth of the first element named nodeName, or -1 if the document ends first.
		/// </summary>
		public static int XMLSkipPastStartNode(XmlReader reader, string nodeName)
		{
			while (reader.Read())
				if (reader.NodeType == XmlNodeType.Element && reader.Name == nodeName)
					return reader.Depth;
			return -1;
		}

		public static void XMLSkipPastEndNode(XmlReader reader, string nodeName, int depth)
		{
			XMLSkipPastEndNode(reader, nodeName, depth, false);
		}
		/// <summary>
		/// Stops on the closing node, or on a self-closing element, that has the given name and
		/// depth. If checkFirstRead is true, the current node is tested before any read.
		/// </summary>
		public static void XMLSkipPastEndNode(XmlReader reader, string nodeName, int depth, bool checkFirstRead)
		{
			if (!checkFirstRead) reader.Read();
			do
			{
				if (reader.NodeType == XmlNodeType.EndElement || (reader.NodeType == XmlNodeType.Element && reader.IsEmptyElement))
					if (reader.Name == nodeName && reader.Depth == depth)
						return;
			}while (reader.Read());
		}

		// convert a string to a given value type
		public static object StringToValue(string str, Type type, XmlFormat xmlFormat)
		{
			if (type == typeof(String))		return str;
			if (type == typeof(Guid))
			{
				if (str == null || str.Length == 0) return Guid.Empty;
				if (xmlFormat == XmlFormat.Normal) return Encoding.ParseGuidHyphen(str);
				else return Encoding.ParseGuidBare(str);
			}
			if(type == typeof(Int32))
			{
				if (str == null || str.Length == 0) return 0;
				return int.Parse(str);
			}
			if (type == typeof(double))
			{
				if (str == null || str.Length == 0) return 0.0;
				if (xmlFormat == XmlFormat.Normal) return double.Parse(str, mNumberFormat);
				else return Encoding.HexToDouble(str);
			}
			if (type == typeof(byte[]))
			{
				if (str == null || str.Length == 0) return new byte[]{};
				return Encoding.HexStringToByteArray(str);
			}
			if(type == typeof(double[]))
			{
				if (str == null || str.Length == 0) return new double[]{};
				// Items are split on ';' only. The space written after each separator by
				// ValueToString is accepted by double.Parse, so "1.5; 2" reads back as {1.5, 2}.
				string[] numStrs = str.Split(';');
				double[] nums = new double[numStrs.Length];
				for (int i=0; i<nums.Length; i++)
				{
					if (xmlFormat == XmlFormat.Normal)
					{
						// These spellings match what double.ToString produces for non-finite
						// values, so such values round-trip.
						switch (numStrs[i])
						{
							case "NaN":				nums[i]=double.NaN;				break;
							case "PositiveInfinity":	nums[i]=double.PositiveInfinity;	break;
							case "NegativeInfinity":	nums[i]=double.NegativeInfinity;	break;
							default:					nums[i]=double.Parse(numStrs[i], mNumberFormat);
														     break;
						}
					}
					else
						nums[i] = Encoding.HexToDouble(numStrs[i]);
				}
				return nums;
			}
			if(type == typeof(bool))
			{
				if (str == null || str.Length == 0) return false;
				return bool.Parse(str);
			}
			if(type == typeof(DateTime))
			{
				if (str == null || str.Length == 0) return DateTime.MinValue;
				return DateTime.Parse(str, mDateTimeFormat);
			}
			if(type == typeof(TimeSpan))
			{
				if (str == null || str.Length == 0) return new TimeSpan();
				return TimeSpan.Parse(str);
			}
			if(type == typeof(Icon))
			{
				if (str == null || str.Length == 0) return null;
				byte[] bytes = Encoding.HexStringToByteArray(str);
				MemoryStream ms = new MemoryStream(bytes);
				Icon icon = new Icon(ms);
				ms.Close();
				return icon;
			}
			if(type == typeof(Bitmap))
			{
				if (str == null || str.Length == 0) return null;
				byte[] bytes = Encoding.HexStringToByteArray(str);
				MemoryStream ms = new MemoryStream(bytes);
				// A bitmap read from a stream needs that stream for its lifetime, so a copy that
				// owns its pixels is returned and the stream is closed.
				Bitmap loaded = new Bitmap(ms);
				Bitmap bitmap = new Bitmap(loaded);
				loaded.Dispose();
				ms.Close();
				return bitmap;
			}
			// Enum text is parsed by name through EnumConverter.
			if(type.IsEnum)
			{
				EnumConverter converter = new EnumConverter(type);
				return converter.ConvertFrom(str);
			}

			return null;
		}

		// convert a value to a string, using the value's own type; a null value gives an empty string
		public static string ValueToString(object value, XmlFormat xmlFormat)
		{
			if (value == null) return "";
			return ValueToString(value, value.GetType(), xmlFormat);
		}

		// convert a value of the given type to a string
		public static string ValueToString(object value, Type type, XmlFormat xmlFormat)
		{
			if (type == typeof(String))
			{
				if (value == null) return "";
				return (string)value;
			}
			if(type == typeof(Int32))
			{
				return ((int)value).ToString();
			}
			if(type == typeof(double))
			{
				if (xmlFormat == XmlFormat.Normal) return ((double)value).ToString(mNumberFormat);
				else return Encoding.DoubleToHex((double)value);
			}
			if(type == typeof(byte[]))
			{
				return Encoding.ByteArrayToHexString((byte[])value);
			}
			if(type == typeof(double[]))
			{
				double[] nums = (double[])value;
				string[] numStrs = new string[nums.Length];
				for (int i=0; i<numStrs.Length; i++)
				{
					if (xmlFormat == XmlFormat.Normal)
						numStrs[i] = nums[i].ToString(mNumberFormat);
					else
						numStrs[i] = Encoding.DoubleToHex(nums[i]);
				}
				// Normal format gives "1.5; 2". Compact format joins hex values with a bare ";".
				return string.Join((xmlFormat == XmlFormat.Normal)? "; " : ";", numStrs);
			}
			if(type == typeof(bool))
			{
				return ((bool)value).ToString();
			}
			if(type == typeof(Guid))
			{
				Guid guid = (Guid)value;
				// An empty Guid is written as null, and StringToValue reads empty text back as
				// Guid.Empty.
				if (guid != Guid.Empty)
				{
					if (xmlFormat == XmlFormat.Normal)
						return guid.ToString("D");
					else
						return guid.ToString("N");
				}
				return null;
			}
			if(type == typeof(DateTime))
			{
				return ((DateTime)value).ToString(mDateTimeFormat);
			}
			if(type == typeof(TimeSpan))
			{
				return ((TimeSpan)value).ToString();
			}
			if(type == typeof(Icon))
			{
				if (value == null) return "";
				MemoryStream ms = new MemoryStream();
				((Icon)value).Save(ms);
				byte[] bytes = ms.ToArray();
				ms.Close();
				return Encoding.ByteArrayToHexString(bytes);
			}
			if(type == typeof(Bitmap))
			{
				if (value == null) return "";
				MemoryStream ms = new MemoryStream();
				((Bitmap)value).Save(ms, ImageFormat.Jpeg);
				byte[] bytes = ms.ToArray();
				ms.Close();
				return Encoding.ByteArrayToHexString(bytes);
			}
			if(type.IsEnum)
			{
				return value.ToString();
			}

			return null;
		}
		#endregion
	}
}
