/*
 * Returns the text stored under a key in Resources/Localization/<system language>.xml, falling
 * back to English, and the key itself when no table holds it.
 */
using System.Xml;
using UnityEngine;

namespace Syladex
{
	public static class Localization
	{
		public static string GetString(string key)
		{
			TextAsset table = (TextAsset)Resources.Load("Localization/" + Application.systemLanguage);
			if (table == null)
				table = (TextAsset)Resources.Load("Localization/English");

			XmlDocument document = new XmlDocument();
			document.LoadXml(table.text);
			XmlElement entry = document.DocumentElement[key];
			return entry == null ? key : entry.InnerText;
		}
	}
}
