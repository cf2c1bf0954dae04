using System;
using System.Collections;
using System.IO;
using System.Xml;
using uk.org.elrara.todolistppc;

namespace uk.org.elrara.common
{
	/// <summary>
	/// Name/value preferences, kept as PREFERENCE elements in Preferences.xml in the program's folder.
	/// </summary>
	public class PreferencesXml
	{
		private const string M_FILE_NAME = "Preferences.xml";
		private Hashtable m_htPreferences = new Hashtable();

		private string FileName
		{
			get { return Path.Combine(CommonFunctions.GetApplicationPath(), M_FILE_NAME); }
		}

		#region readFromFile
		/// <summary>
		/// Replaces the preferences held with those in the file. A missing file leaves none.
		/// </summary>
		public void readFromFile()
		{
			m_htPreferences.Clear();
			if (!File.Exists(FileName))
				return;

			XmlDocument _xmlDoc = new XmlDocument();
			_xmlDoc.XmlResolver = null;
			_xmlDoc.Load(FileName);
			foreach (XmlNode _xmlNode in _xmlDoc.GetElementsByTagName("PREFERENCE"))
			{
				m_htPreferences[_xmlNode.Attributes.GetNamedItem("NAME").InnerText] = _xmlNode.Attributes.GetNamedItem("VALUE").InnerText;
			}
		}
		#endregion
		#region writeToFile
		public void writeToFile()
		{
			XmlTextWriter _XmlWriter = new XmlTextWriter(FileName, System.Text.Encoding.UTF8);
			_XmlWriter.Formatting = Formatting.Indented;
			_XmlWriter.WriteStartDocument();
			_XmlWriter.WriteStartElement("PREFERENCES");
			foreach (DictionaryEntry _entry in m_htPreferences)
			{
				_XmlWriter.WriteStartElement("PREFERENCE");
				_XmlWriter.WriteAttributeString("NAME", (string)_entry.Key);
				_XmlWriter.WriteAttributeString("VALUE", (string)_entry.Value);
				_XmlWriter.WriteEndElement();
			}
			_XmlWriter.WriteEndElement();
			_XmlWriter.WriteEndDocument();
			_XmlWriter.Close();
		}
		#endregion
		#region setPreference
		public void setPreference(string psName, string psValue)
		{
			m_htPreferences[psName] = psValue;
		}
		#endregion
		#region getPreference
		/// <summary>
		/// Returns "" for a name that was never set.
		/// </summary>
		public string getPreference(string psName)
		{
			string _sValue = m_htPreferences[psName] as string;
			return (_sValue == null) ? "" : _sValue;
		}
		#endregion
	}
}
