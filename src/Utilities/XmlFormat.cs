/*
 * Chooses how values are written to XML: the normal layout or a compact one.
 */
namespace SQLTree.Utilities
{
	public enum XmlFormat
	{
		Normal,
		Compact
	}
}
