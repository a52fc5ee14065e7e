// Stand-in for Mono.Xml.SecurityParser of Unity's Mono runtime: XML text to a System.Security.SecurityElement
// tree (tags, attributes, text), built on System.Xml.
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		SecurityElement root;

		public void LoadXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			root = Convert(doc.DocumentElement);
		}

		public SecurityElement ToXml()
		{
			return root;
		}

		static SecurityElement Convert(XmlElement e)
		{
			SecurityElement s = new SecurityElement(e.Name);
			foreach (XmlAttribute a in e.Attributes)
				s.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
			string text = "";
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n is XmlElement child) s.AddChild(Convert(child));
				else if (n is XmlText || n is XmlCDataSection) text += n.Value;
			}
			if (text.Length > 0) s.Text = SecurityElement.Escape(text);
			return s;
		}
	}
}
