// Stand-in for the maker's BrinozaTools localisation library. It reads the plainest loca XML:
//   <loca><namespace name="Default"><string key="PLAY">Play</string></namespace></loca>
// into "Default.PLAY"; the indexer gives the string, or null for a key it does not hold.
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BrinozaTools
{
	public class ILocaManager
	{
		static ILocaManager instance;
		Dictionary<string, string> strings = new Dictionary<string, string>();

		public static ILocaManager Instance()
		{
			if (instance == null)
				instance = new ILocaManager();
			return instance;
		}

		/// <summary>Replaces the loaded strings with those of the given file.</summary>
		public void LoadFromText(byte[] data)
		{
			strings.Clear();
			XmlDocument doc = new XmlDocument();
			doc.Load(new MemoryStream(data));
			foreach (XmlElement ns in doc.DocumentElement.SelectNodes("namespace"))
				foreach (XmlElement s in ns.SelectNodes("string"))
					strings[ns.GetAttribute("name") + "." + s.GetAttribute("key")] = s.InnerText;
		}

		public string this[string key]
		{
			get { return strings.TryGetValue(key, out string value) ? value : null; }
		}
	}
}
