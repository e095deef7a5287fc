using System.Xml;

/// <summary>
/// Turns XML text into XMLNodes: each child element is kept under its tag name in an XMLNodeList,
/// attributes as "@name" and element text as "_text". The returned node holds the root element.
/// </summary>
public class XMLParser
{
	public static XMLNode Parse(string _content)
	{
		if (_content == null)
			return null;

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(_content);

		XMLNode root = new XMLNode();
		AddElement(root, doc.DocumentElement);
		return root;
	}

	static void AddElement(XMLNode _parent, XmlElement _element)
	{
		XMLNode node = new XMLNode();
		foreach (XmlAttribute attribute in _element.Attributes)
			node["@" + attribute.Name] = attribute.Value;

		string text = string.Empty;
		foreach (XmlNode child in _element.ChildNodes)
		{
			if (child is XmlElement)
				AddElement(node, (XmlElement)child);
			else if (child is XmlText || child is XmlCDataSection)
				text += child.Value;
		}
		if (text.Length > 0)
			node["_text"] = text;

		XMLNodeList list = _parent[_element.Name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			_parent[_element.Name] = list;
		}
		list.Push(node);
	}
}
