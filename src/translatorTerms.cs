/*
 * Localizes the terms-of-use screen. When the language or the buy-delay flag changes, it rewrites
 * the labels through parser.Txt and loads both terms texts from Resources into the paired input
 * fields. The L headline and accept labels copy the P ones.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class translatorTerms : MonoBehaviour
{
	public Text txtTopic;
	public Text txtBackButton;

	public Text txtTermsHeadlineP;
	public Text txtTermsline1P;

	public Text txtAcceptP;

	public Text txtTermsHeadlineL;
	public Text txtAcceptL;

	public InputField txtTerms1;
	public InputField txtTerms2;
	public InputField txtTerms1P;
	public InputField txtTerms2P;
	
	int iPrevLanguage = 0;
	bool bPrevBuyDelay = false;

    void Update()
    {
    	// Both stored values are updated before any text is set, so the reload runs once per
    	// change rather than on every frame.
    	if(iPrevLanguage != globals.iSettingsLanguage || bPrevBuyDelay != globals.bBuyDelay)
    	{
    		iPrevLanguage = globals.iSettingsLanguage;
    		bPrevBuyDelay = globals.bBuyDelay;

			txtTopic.text = parser.Txt("_TERMS_OF_USE");
			txtTermsHeadlineP.text = parser.Txt("_TERMS_OF_USE");

			txtAcceptP.text = parser.Txt("_I_HAVE_READ_THE_TERMS_OF_USE_AND_ACCEPT_THEM");
			txtBackButton.text = parser.Txt("_BACK");

			if(true == globals.bBuyDelay)
			{
				parser.Txt("_WAIT");
			}
			else
			{
				parser.Txt("_SUBSCRIBE");
			}

			// Language 1 loads the _fi assets, language 3 loads the _se assets, and every other
			// index loads the _en assets.
			if(1 == globals.iSettingsLanguage)
			{
				TextAsset txtAsset = Resources.Load("terms/terms1_fi") as TextAsset;
				txtTerms1.text = txtAsset.text;
				txtTerms1P.text = txtAsset.text;
				TextAsset txtAsset2 = Resources.Load("terms/terms2_fi") as TextAsset;
				txtTerms2.text = txtAsset2.text;
				txtTerms2P.text = txtAsset2.text;
			}
			else if(3 == globals.iSettingsLanguage)
			{
				TextAsset txtAsset = Resources.Load("terms/terms1_se") as TextAsset;
				txtTerms1.text = txtAsset.text;
				txtTerms1P.text = txtAsset.text;
				TextAsset txtAsset2 = Resources.Load("terms/terms2_se") as TextAsset;
				txtTerms2.text = txtAsset2.text;
				txtTerms2P.text = txtAsset2.text;
			}
			else
			{
				TextAsset txtAsset = Resources.Load("terms/terms1_en") as TextAsset;
				txtTerms1.text = txtAsset.text;
				txtTerms1P.text = txtAsset.text;
				TextAsset txtAsset2 = Resources.Load("terms/terms2_en") as TextAsset;
				txtTerms2.text = txtAsset2.text;
				txtTerms2P.text = txtAsset2.text;
			}

			// This must follow the P assignments above, since it copies their freshly set text.
			txtTermsHeadlineL.text = txtTermsHeadlineP.text;
			txtAcceptL.text = txtAcceptP.text;
			
    	}
    	else
    	{
    		return;
    	}

    }
}
