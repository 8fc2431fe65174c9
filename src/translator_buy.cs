/*
 * Rewrites every subscription-screen label on each frame from parser.Txt, without a language
 * check. Changes in language or in bBuyDelay therefore show on the next frame. Each text has a P
 * and an L copy that receive the same string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class translator_buy : MonoBehaviour
{
	int iPrevLanguage = 0;

	public Text txtTitle;
	public Text txtBack;
	public Text txtBuyTermsP;
	public Text txtBuyTermsL;
	public Text txtButtonSubscribeP;
	public Text txtButtonSubscribeL;
	public Text txtButtonTermsP;
	public Text txtButtonTermsL;
	public Text txtButtonPrivacyP;
	public Text txtButtonPrivacyL;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    	String sBuyTerms = "";
    	String sButtonTerms = "";
		String sButtonPrivacy = "";

		txtTitle.text = parser.Txt("_SUBSCRIBE");
		txtBack.text = parser.Txt("_BACK");

		// With personal licensing off, the body text says the service has stopped; otherwise it
		// offers the standalone order.
		if(false == globals.bPersonalLicencing)
		{
			sBuyTerms = parser.Txt("_BREAK_PRO_SERVICE_STOPPED");
		}
		else
		{
			sBuyTerms = parser.Txt("_ORDER_THE_PROGRAM_STANDALONE");
		}

		sButtonTerms = parser.Txt("_TERMS_OF_USE");
		sButtonPrivacy = parser.Txt("_PRIVACY_POLICY");

		String sWait = parser.Txt("_WAIT");
		String sButtonSubscribeNow = parser.Txt("_SUBSCRIBE");

		txtButtonTermsP.text = sButtonTerms;
		txtButtonTermsL.text = sButtonTerms;

		txtBuyTermsP.text = sBuyTerms;
		txtBuyTermsL.text = sBuyTerms;

		// bBuyDelay is cleared by terms.PurchaseFailed and at the end of a subscribe request.
		// While it is true, both subscribe buttons show the wait text.
		if(true == globals.bBuyDelay)
		{
			txtButtonSubscribeP.text = sWait;
			txtButtonSubscribeL.text = sWait;
		}
		else
		{
			txtButtonSubscribeP.text = sButtonSubscribeNow;
			txtButtonSubscribeL.text = sButtonSubscribeNow;
		}

		txtButtonPrivacyP.text = sButtonPrivacy;
		txtButtonPrivacyL.text = sButtonPrivacy;
	}
}
