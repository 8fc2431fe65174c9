/*
 * Sets the department screen's title, back and select labels when the language index changes.
 * Because iPrevLanguage starts at 0, an index of 0 at startup leaves the scene's own text.
 */
using UnityEngine;
using UnityEngine.UI;

public class translator_departments : MonoBehaviour
{
	int iPrevLanguage = 0;

	public Text txtTopic;
	public Text txtBackButton;
	public Text txtSelectDepartment;

	void Start()
	{

	}

	void Update()
	{
		if(iPrevLanguage != globals.iSettingsLanguage)
		{
			iPrevLanguage = globals.iSettingsLanguage;

			txtTopic.text = parser.Txt("_SELECT_DEPARTMENT");

			txtBackButton.text = parser.Txt("_BACK");
			txtSelectDepartment.text = parser.Txt("_SELECT_DEPARTMENT");

		}
		else
		{
			return;
		}
	}
}
