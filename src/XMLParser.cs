using System.Xml;

/// <summary>
/// Reads XML text into XMLNode tables: each element's child elements under their tag name as an
/// XMLNodeList, its attributes under "@" plus their name as strings. The returned root holds the
/// document element in a list under its tag name, e.g. "TextureAtlas>0>@width".
/// </summary>
public class XMLParser
{
	public XMLNode Parse (string content)
	{
		XmlDocument doc = new XmlDocument ();
		doc.XmlResolver = null;
		doc.LoadXml (content);
		XMLNode root = new XMLNode ();
		Add (root, doc.DocumentElement);
		return root;
	}
	
	private void Add (XMLNode parent, XmlElement element)
	{
		XMLNode node = new XMLNode ();
		foreach (XmlAttribute attribute in element.Attributes)
			node ["@" + attribute.Name] = attribute.Value;
		foreach (XmlNode child in element.ChildNodes)
			if (child is XmlElement)
				Add (node, (XmlElement) child);
		
		XMLNodeList list = parent [element.Name] as XMLNodeList;
		if (list == null)
			parent [element.Name] = list = new XMLNodeList ();
		list.Push (node);
	}
}
