/*
 * Fills the five main menu labels with translated strings from parser.Txt while
 * globals.iSettingsLanguage differs from iPrevLanguage. Frames where they match return early.
 */
using UnityEngine;
using UnityEngine.UI;

public class translatorMenu : MonoBehaviour
{
	int iPrevLanguage = 0;
	public Text txtPrograms;
	public Text txtTiming;
	public Text txtStatistics;	
	public Text txtSettings;
	public Text txtHelp;

    // Update is called once per frame
    void Update()
    {
    	if(iPrevLanguage != globals.iSettingsLanguage)
    	{
			txtHelp.text = parser.Txt("_HELP");
			txtPrograms.text = parser.Txt("_PROGRAMS");
			txtStatistics.text = parser.Txt("_STATISTICS");
			txtSettings.text = parser.Txt("_SETTINGS");
			txtTiming.text = parser.Txt("_TIME");

    	}
    	else
    	{
    		return;
    	}

    }
}
