using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The loaded language's strings. Load reads Resources/Languages/&lt;code&gt;, a list of LangItem
/// id/value pairs; Get answers the key itself when the language has no such string.
/// </summary>
public static class Locale
{
	static Language language;

	public static void Load(string code)
	{
		TextAsset file = Resources.Load<TextAsset>("Languages/" + code);
		if (file == null)
		{
			Debug.LogError("No strings for locale " + code);
			return;
		}
		XmlSerializer reader = new XmlSerializer(typeof(LangItem[]), new XmlRootAttribute("Language"));
		LangItem[] items = (LangItem[])reader.Deserialize(new StringReader(file.text));
		language = new Language();
		language.dictionary = new Dictionary<string, string>();
		foreach (LangItem item in items)
			language.dictionary[item.id] = item.value;
	}

	public static string Get(string key)
	{
		if (language == null)
			Load(Locales.en.ToString());
		string value;
		if (language != null && language.dictionary.TryGetValue(key, out value))
			return value;
		return key;
	}
}
