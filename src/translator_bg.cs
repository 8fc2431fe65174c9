using UnityEngine;
using UnityEngine.UI;

public class translator_bg : MonoBehaviour
{

	int iPrevLanguage = 0;
	public Text txtEndText;

	// Start is called before the first frame update
	void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    	// iPrevLanguage starts at 0, so language 0 never sets the end text.
    	if(iPrevLanguage != globals.iSettingsLanguage)
		{
			iPrevLanguage = globals.iSettingsLanguage;

			txtEndText.text = parser.Txt("_SEE_YOU_SOON");
		}
		else
		{
			return;
		}
    }
}
