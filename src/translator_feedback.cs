/*
 * Localizes the feedback form when the language index changes. The labels come from parser.Txt,
 * the disclaimer is blanked, and both EasyFeedback dropdowns rebuild their values for the new
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class translator_feedback : MonoBehaviour
{
	int iPrevLanguage = 0;
	public Text txtFeedback;
	public Text txtSummary;
	public Text txtDetail;
	public Text txtCancel;
	public Text txtSubmit;
	public Text txtDisclaimer;
	public EasyFeedback.FeedbackBoard eFb;
	public EasyFeedback.PriorityDropdown PrioDropdown;
	public EasyFeedback.CategoryDropdown CatDropdown;

	void Start()
	{
	}

	void Update()
	{
		if(iPrevLanguage != globals.iSettingsLanguage)
		{
			iPrevLanguage = globals.iSettingsLanguage;

			txtFeedback.text = parser.Txt("_FEEDBACK");

			txtSummary.text = parser.Txt("_TOPIC");
			txtDetail.text = parser.Txt("_MESSAGE");
			txtCancel.text = parser.Txt("_CANCEL2");
			txtSubmit.text = parser.Txt("_SUBMIT");

			// The disclaimer is cleared rather than translated on each language change.
			txtDisclaimer.text = "";

			PrioDropdown.UpdateValues(globals.iSettingsLanguage);
    		CatDropdown.UpdateValues(globals.iSettingsLanguage);
		}

	}


}
