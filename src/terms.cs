/*
 * Runs the license and registration screen. UI buttons start coroutines that send GET requests
 * with a five-second timeout, then write the results into shared globals and into iServerResponse
 * and sServerResponseMessage for other code to read. Confirming an email and then a PIN yields a
 * license code. AcceptTerms either moves on or starts a license refresh loop that retries every
 * ten seconds. A purchase callback registers a subscription. Start launches a background loop that
 * checks reporting data every four hours.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
public class terms : MonoBehaviour
{
	/// <summary>
	/// The raw server body or a status string from the last email, PIN or subscribe request that
	/// got a reply.
	/// </summary>
	public String sServerResponseMessage = "";
	public String sError = "";
	/// <summary>
	/// The request coroutines set this to 2 while a request is in flight, 1 when a reply arrives
	/// and 3 on a network or HTTP error.
	/// </summary>
	public int iServerResponse = 0;
	public int iServerResponsePrev = 0;
	public UnityEngine.UI.Toggle tglAccept;
	public UnityEngine.UI.InputField inputSettingsLic;
	public UnityEngine.UI.InputField inputEmail;
	public UnityEngine.UI.InputField inputPin;
	public UnityEngine.UI.InputField inputEmailP;
	public UnityEngine.UI.InputField inputPinP;

	private String sEmailPrev = "";
	private String sEmailPrevP = "";

	private String sPinPrev = "";
	private String sPinPrevP = "";
	private bool bStatus = false;

	private int iState = 1;


	public UnityEngine.UI.Text txtLicEndMessage;
	public GameObject goContentRegister;
	public GameObject goContentExpired;
	public GameObject goButtonBuy;
	public iap Iap;

	private int iStatePrev = 0;
	private int iLanguagePrev = 0;

	/// <summary>
	/// The transaction id from the last PurchaseSucceed call; only an empty value lets a new
	/// subscribe request start.
	/// </summary>
	String sTrxIdPrev = "";

	/// <summary>
	/// Awake runs before this component's Start, so the license mode in globals is set before the
	/// reporting loop is launched.
	/// </summary>
	private void Awake()
	{
		globals.SetLicMode();
	}

	/// <summary>
	/// The plain and P variants differ only in which input fields they read.
	/// </summary>
	public void ConfirmEmail()
	{
		StartCoroutine(ConfirmEmailTask(inputEmail.text));
	}
	public void ConfirmEmailP()
	{
		StartCoroutine(ConfirmEmailTask(inputEmailP.text));
	}
	/// <summary>
	/// Any reply body, including a server-side refusal, counts as success here; callers read its
	/// text from sServerResponseMessage.
	/// </summary>
	IEnumerator ConfirmEmailTask(string sEmail)
	{
		iServerResponse = 2;

		string sUrl ="https://admin.reminder-service.example/public/register_email.php?email=" + WWW.EscapeURL(sEmail) + "&language=" + globals.iSettingsLanguage.ToString() + "&version=3.2&v2=360";
		Debug.Log(sUrl);
		UnityWebRequest www = UnityWebRequest.Get(sUrl);
        www.timeout = 5;
        yield return www.Send();

		// Network and HTTP failures both land here, with the message kept in sError.
		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log(www.error);
			sError = www.error;
			iServerResponse = 3;
		}
		else
		{
			Debug.Log(www.downloadHandler.text);
			sServerResponseMessage = www.downloadHandler.text;
			iServerResponse = 1;

		}
	}

	public void ConfirmPin()
	{
		StartCoroutine(ConfirmPinTask(inputEmail.text, inputPin.text));
	}
	public void ConfirmPinP()
	{
		StartCoroutine(ConfirmPinTask(inputEmailP.text, inputPinP.text));
	}
	/// <summary>
	/// A reply of "lic:" followed by the code stores the next 30 characters as the license, flags a
	/// settings reload and reports "status:pinok"; any other reply is passed through raw.
	/// </summary>
	IEnumerator ConfirmPinTask(string sEmail, string sPin)
	{
		iServerResponse = 2;


		string sUrl ="https://admin.wellness-service.example/public/register_email.php?email=" + WWW.EscapeURL(sEmail) + "&pin=" + WWW.EscapeURL(sPin) + "&language=" + globals.iSettingsLanguage.ToString();
		// Only the part before '?' is logged, so the email and PIN in the query are not written to
		// the log.
		Debug.Log(sUrl.Split('?')[0]);
		UnityWebRequest www = UnityWebRequest.Get(sUrl);
        www.timeout = 5;
        yield return www.Send();

		if (www.isNetworkError || www.isHttpError)
		{
			Debug.Log(www.error);
			sError = www.error;
			iServerResponse = 3;

		}
		else
		{
			String sLicTmp = "";

			iServerResponse = 1;
			sLicTmp = www.downloadHandler.text;
			// For a body like "lic:" plus a 30-character code, Substring(4,30) takes characters 4
			// through 33.
			if("lic:" == sLicTmp.Substring(0,4))
			{
				sServerResponseMessage = "status:pinok";
				globals.sSettingsLicCode = sLicTmp.Substring(4,30);
				globals.bSettingsNeedLoad = true;
			}
			else
			{
				sServerResponseMessage = www.downloadHandler.text;
			}
		}
	}
	public void Back()
	{
		globals.iProgramState = 0;
	}
	/// <summary>
	/// Stores the accepted EULA revision and copies the license into the settings field. It then
	/// either jumps straight to program state 2 or starts the refresh loop when the license is not
	/// yet confirmed.
	/// </summary>
	public void AcceptTerms()
	{
		PlayerPrefs.SetInt("EulaRev", globals.iEulaRev);

		inputSettingsLic.text = globals.sSettingsLicCode;
		globals.bSettingsNeedSave = true;

		if(globals.bLicOk)
		{
			globals.iProgramState = 2;
		}
		else
		{
			UpdateLicense(globals.sSettingsLicCode);
		}
	}

	/// <summary>
	/// Tries the WOW6432Node path first, then the plain path. Registry.GetValue returns null for a
	/// missing key and the given "" for a missing value, and null is turned into "" so callers can
	/// read Length.
	/// </summary>
	private String GetRegKeyLM(String sValue)
	{
		String sRetValue = "";
		String sKey = "";
		sKey = "SOFTWARE\\WOW6432Node\\BREAK PRO\\BREAK PRO\\";

		sRetValue = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + sKey, sValue, "");

		if(sRetValue == null || "" == sRetValue)
		{
			sKey = "SOFTWARE\\BREAK PRO\\BREAK PRO\\";
			sRetValue = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + sKey, sValue, "");
			if(sRetValue == null)
			{
				sRetValue = "";
			}
		}
		return(sRetValue);
	}
	/// <summary>
	/// Same two-path lookup as GetRegKeyLM, but under the current user's hive.
	/// </summary>
	private String GetRegKeyCU(String sValue)
	{
		String sRetValue = "";
		String sKey = "";
		sKey = "SOFTWARE\\WOW6432Node\\BREAK PRO\\BREAK PRO\\";

		sRetValue = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\" + sKey, sValue, "");

		if(sRetValue == null || "" == sRetValue)
		{
			sKey = "SOFTWARE\\BREAK PRO\\BREAK PRO\\";
			sRetValue = (String)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\" + sKey, sValue, "");
			if(sRetValue == null)
			{
				sRetValue = "";
			}
		}

		return(sRetValue);
	}
	/// <summary>
	/// Returns "" at once for a "pkg_msi_user" package type. Otherwise it reads the current-user
	/// key, falls back to the local-machine key, and accepts only a value of exactly 30 characters.
	/// </summary>
	public String GetPkgLic()
	{
		String sLicTmp = "";

		String sPkgType = GetRegKeyCU("pkgtype");
		if("pkg_msi_user" == sPkgType)
		{
			return("");
		}

		sLicTmp = GetRegKeyCU("regkey");
		if(30 != sLicTmp.Length)
		{
			sLicTmp = GetRegKeyLM("regkey");
		}
		if(30 != sLicTmp.Length)
		{
			sLicTmp = "";
		}

		return(sLicTmp);
	}

	void Start()
	{
		StartCoroutine(UpdateReportingStatus());
	}

	void Update()
	{
		// A language change resets iState to 1.
		if(globals.iSettingsLanguage != iLanguagePrev)
		{
			iLanguagePrev = globals.iSettingsLanguage;
			iState = 1;
		}
	}

	public void UpdateLicense(String sLic)
	{
		StartCoroutine(UpdateLicenseTask(sLic));
	}

	/// <summary>
	/// Repeats the refresh request until an outcome ends the loop. An invalid license, a valid
	/// license or a non-license reply stops it, while network errors and expired licenses retry
	/// after ten seconds.
	/// </summary>
	IEnumerator UpdateLicenseTask(String sLic)
	{
		bool bLicCheckActive = true;

		while(bLicCheckActive)
		{

			iServerResponse = 2;
			string sUrl = "https://admin.reminder-service.example/public/register_lic.php?action=refresh&lic=" + WWW.EscapeURL(sLic) + "&apiversion=341";
			Debug.Log(sUrl.Split('?')[0]);
			txtLicEndMessage.text = "Otetaan yhteys palvelimeen";
			UnityWebRequest www = UnityWebRequest.Get(sUrl);
	        www.timeout = 5;
	        yield return www.Send();


			if (www.isNetworkError || www.isHttpError)
			{
				txtLicEndMessage.text = "Yhteyttä palvelimeen ei saatu tarkista verkkoyhteys ja yritä uudestaan (" + www.error + ")";
				Debug.Log(www.error);
			}
			else
			{
				String sLicTmp = "";

				sLicTmp = www.downloadHandler.text;

				// The expected layout is "lic:" (4 characters), the code at 4–33, one separator at
				// 34, then the license type starting at 35.
				if("lic:" == sLicTmp.Substring(0,4))
				{
					globals.sSettingsLicCode = sLicTmp.Substring(4,30);

					// Anything other than "type=company" in those 12 characters is stored as a
					// personal license.
					if("type=company" == sLicTmp.Substring(35,12))
					{
						PlayerPrefs.SetString("lictype","company");
						Debug.Log("lictype: company");
					}
					else
					{
						PlayerPrefs.SetString("lictype","personal");
						Debug.Log("lictype: personal");
					}


					DateTime licendDate = globals.LicenceValidate(globals.sSettingsLicCode);
					// LicenceValidate gives default(DateTime) for a code it rejects, which sends
					// the program to state 1 and ends the loop.
					if(default(DateTime) == licendDate)
					{
						globals.iProgramState = 1;
						Debug.Log("Invalid License");
						txtLicEndMessage.text = "Invalid License";
						bLicCheckActive = false;
					}
					else if(DateTime.Now > licendDate)
					{
						// An expired license sets state 9 but keeps the loop alive, so the code is
						// re-fetched every ten seconds until it validates.
						Debug.Log("license is expired");
						globals.iProgramState = 9;
					}
					else
					{
						Debug.Log("license is updated and valid");
						txtLicEndMessage.text = "Lisenssi uusittu";
						globals.bSettingsNeedSave = true;
						globals.bSettingsNeedLoad = true;
						globals.bLicOk = true;
						globals.iProgramState = 4;
						bLicCheckActive = false;
					}
				}
				else
				{
					// This shows the last message from an email or PIN request, not this reply's
					// body.
					globals.iProgramState = 1;
					txtLicEndMessage.text = sServerResponseMessage;
					bLicCheckActive = false;
				}
			}
			// Only network errors and expired licenses reach the delay with the loop still active.
			if(bLicCheckActive)
			{
				// delay between license checks
				Debug.Log("10 sec lic check delay");
			    yield return new WaitForSeconds(10);
			}

		}
	}
	/// <summary>
	/// Needs a license code of at least 20 characters and sends only its first 20. An empty reply
	/// is stored as "-", so "Departments" is not left empty after a successful request.
	/// </summary>
	IEnumerator UpdateReportingDepartments()
	{
		String sLic = "";
		if(globals.sSettingsLicCode.Length >= 20)
		{
			sLic = globals.sSettingsLicCode.Substring(0,20);
			var getUrlDpt = "https://admin.reminder-service.example/public/departments.php?input=" + sLic;
			UnityWebRequest wwwDpt = UnityWebRequest.Get(getUrlDpt);
	        wwwDpt.timeout = 5;
	        yield return wwwDpt.Send();

			if (wwwDpt.isNetworkError || wwwDpt.isHttpError)
			{
				Debug.Log(wwwDpt.error);
			}
			else
			{
				Debug.Log(wwwDpt.downloadHandler.text);
				globals.sDepartments = wwwDpt.downloadHandler.text;

				if("" == globals.sDepartments)
				{
					globals.sDepartments = "-";
				}

				PlayerPrefs.SetString("Departments", globals.sDepartments);
				PlayerPrefs.Save();
			}
		}
	}

	IEnumerator UpdateReportingStatus()
	{
		int iEpoch = 0;

		iServerResponse = 2;

	    // The first check waits 20 seconds after Start.
	    yield return new WaitForSeconds(20);

		while(false == globals.bStandalone)
		{
			if(globals.sSettingsLicCode.Length >= 20)
			{
				iEpoch = PlayerPrefs.GetInt("ReportingCheck");
				// ReportingCheck holds the epoch of the last successful update; with a stored 100,
				// a current epoch of 101 skips the request and 102 sends it.
				if((iEpoch + 1) < globals.GetEpoch())
				{

					string sUrl = "https://admin.reminder-service.example/public/register_lic.php?action=refresh&lic=" + WWW.EscapeURL(globals.sSettingsLicCode) + "&apiversion=341";
					Debug.Log(sUrl.Split('?')[0]);

					UnityWebRequest www = UnityWebRequest.Get(sUrl);
			        www.timeout = 5;
			        yield return www.Send();

					if (www.isNetworkError || www.isHttpError)
					{
						Debug.Log(www.error);
					}
					else
					{
						string sLicTmp = "";
						sLicTmp = www.downloadHandler.text;

						if("lic:" == sLicTmp.Substring(0,4))
						{
							// The reply must split on commas into exactly 3 parts. A third part
							// longer than 10 characters becomes the reporting value, stamps the
							// epoch and refreshes departments; a shorter one clears reporting.
							var split = sLicTmp.Split(new string[] { "," },StringSplitOptions.None);
							if(split.Length == 3)
							{
								Debug.Log(split[2]);
								String sRepTmp = split[2];
								if(sRepTmp.Length > 10)
								{
									Debug.Log(sRepTmp);
									PlayerPrefs.SetString("Reporting", sRepTmp);
									PlayerPrefs.SetInt("ReportingCheck",globals.GetEpoch());
									globals.sReporting = sRepTmp;
									PlayerPrefs.Save();

									StartCoroutine(UpdateReportingDepartments());
								}
								else
								{
									PlayerPrefs.SetString("Reporting", "");
									globals.sReporting = "";
									PlayerPrefs.Save();

								}
							}
						}
						else
						{
							// A non-license reply clears reporting without stamping the epoch, so
							// the check repeats on the next pass.
							PlayerPrefs.SetString("Reporting", "");
							globals.sReporting = "";
							PlayerPrefs.Save();

						}
					}

				}

			}
			// 14400 seconds is four hours between passes; bStandalone is re-read only after this
			// wait.
			yield return new WaitForSeconds(14400);
		}
		// Once standalone, only the department list is refreshed every four hours, and only while
		// reporting is non-empty.
		while(true)
		{
			if("" != globals.sReporting)
			{
				StartCoroutine(UpdateReportingDepartments());
			}
		    yield return new WaitForSeconds(14400);
		}
	}

	public void OrderClick()
	{
		OpenWebStore();
	}
	public void OpenWebStore()
	{
		UnityEngine.Application.OpenURL("https://" + parser.Txt("_URL_CONTINUE"));
		Application.Quit();
	}

	/// <summary>
	/// Clearing bBuyDelay returns the subscribe buttons from the wait text to the subscribe text.
	/// </summary>
	public void PurchaseFailed()
	{
		globals.bBuyDelay = false;
	}

	/// <summary>
	/// Only a call made while sTrxIdPrev is empty starts the request; after a non-empty id is
	/// stored, later calls just overwrite it.
	/// </summary>
	public void PurchaseSucceed(String sTrxId)
	{
		if(sTrxIdPrev == "")
		{
			StartCoroutine(PurchaseSucceedTask(sTrxId));
		}
		sTrxIdPrev = sTrxId;
	}

	IEnumerator PurchaseSucceedTask(string sTrxId)
	{

		string sUrl = "https://admin.reminder-service.example/public/register_lic.php?action=subscribe&trxid=" + WWW.EscapeURL(sTrxId) + "&lic=" + WWW.EscapeURL(globals.sSettingsLicCode);
		// Trial subscriptions omit "&paying=1".
		if(false == globals.bSubscriptionTrial)
		{
			sUrl = sUrl + "&paying=1";
		}


		Debug.Log(sUrl.Split('?')[0]);
		txtLicEndMessage.text = "Otetaan yhteys palvelimeen";
		UnityWebRequest www = UnityWebRequest.Get(sUrl);
        www.timeout = 5;
        yield return www.Send();


		if (www.isNetworkError || www.isHttpError)
		{
			txtLicEndMessage.text = "Yhteyttä palvelimeen ei saatu tarkista verkkoyhteys ja yritä uudestaan (" + www.error + ")";
			Debug.Log(www.error);
		}
		else
		{
			String sLicTmp = "";

			sLicTmp = www.downloadHandler.text;

			// A "lic:" reply stores the new 30-character code, flags a settings save and reload,
			// and moves to program state 4.
			if("lic:" == sLicTmp.Substring(0,4))
			{
				globals.sSettingsLicCode = sLicTmp.Substring(4,30);

				txtLicEndMessage.text = "Lisenssi uusittu";
				globals.bSettingsNeedSave = true;
				globals.bSettingsNeedLoad = true;
				globals.iProgramState = 4;


			}
			else
			{
				sServerResponseMessage = www.downloadHandler.text;
				txtLicEndMessage.text = "Tilaaminen epäonnistui. Yritä myöhemmin uudestaan(" + sServerResponseMessage + ")";
				// On a refused subscription the buy button is shown again so the user can retry.
				goButtonBuy.SetActive(true);
			}
		}
		// Reached after every outcome, including network errors, so the buttons never stay in the
		// wait state.
		globals.bBuyDelay = false;
	}

	public void OpenPrivacyLink()
	{
		UnityEngine.Application.OpenURL("https://" + parser.Txt("_URL_PRIVACY_POLICY"));
	}



}
