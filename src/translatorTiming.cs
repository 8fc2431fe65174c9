/*
 * Sets the timing screen's exercise-choice, play-many and move-reminder labels from parser.Txt
 * whenever the language index differs from iPrevLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class translatorTiming : MonoBehaviour
{
	int iPrevLanguage = 0;
	public Text txtStartNow;
	public Text txtSelect;
	public Text txtPlayMany;
	public Text txtDelay;

	void Update()
	{
		if(iPrevLanguage != globals.iSettingsLanguage)
		{
			txtSelect.text = parser.Txt("_CHOOSE_EXERCISE");
			txtPlayMany.text = parser.Txt("_PLAY_MANY");
			txtDelay.text = parser.Txt("_MOVE_REMINDER");
		}
		else
		{
			return;
		}
	}
}
