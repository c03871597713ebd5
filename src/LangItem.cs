/*
 * Holds one id and value pair, both serialized as XML attributes.
 */
using System.Xml.Serialization;

public class LangItem
{
	[XmlAttribute]
	public string id;

	[XmlAttribute]
	public string value;
}
