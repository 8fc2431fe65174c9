using System;
using System.Collections.Generic;
using UnityEngine;

public class parser
{
	static Dictionary<String, Dictionary<String, String>> texts = new Dictionary<String, Dictionary<String, String>>();

	// the key's text in the chosen language (1 Finnish, 3 Swedish, else English), the key itself where there is none
	public static String Txt(String sKey)
	{
		String sLanguage = 1 == globals.iSettingsLanguage ? "fi" : (3 == globals.iSettingsLanguage ? "se" : "en");
		String sText = "";

		if(!texts.ContainsKey(sLanguage))
		{
			texts[sLanguage] = new Dictionary<String, String>();
			TextAsset txtAsset = Resources.Load("lang/" + sLanguage) as TextAsset;
			foreach(String sLine in txtAsset.text.Split('\n'))
			{
				int iPos = sLine.IndexOf('=');
				if(iPos > 0)
				{
					texts[sLanguage][sLine.Substring(0, iPos)] = sLine.Substring(iPos + 1).TrimEnd('\r');
				}
			}
		}
		return(texts[sLanguage].TryGetValue(sKey, out sText) ? sText : sKey);
	}
}
