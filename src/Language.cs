/*
 * Wraps a string-to-string dictionary tagged with an XML attribute name.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class Language
{
	[XmlAttribute("dictionary")]
	public Dictionary<string, string> dictionary;
}
