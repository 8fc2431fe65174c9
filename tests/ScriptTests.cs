/*
 * xUnit tests that drive the scripts through a built scene and the engine's frames and waits, then
 * check screen texts, globals and PlayerPrefs. Tests run one at a time because they share static
 * globals, PlayerPrefs, the BREAKPRO_SERVER environment variable and the one local HTTP server.
 * The instance constructor runs before every test and resets globals before rebuilding the scene,
 * so each test sees the same starting values. Tests that reach the network call Server first,
 * which starts the listener once and then only switches the variable on or off.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// the scripts share globals, PlayerPrefs and the scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
	/// <summary>
	/// URL of the started listener; it stays null until the first Server call, so only one listener
	/// is started and later tests reuse it.
	/// </summary>
	static String sServer;

	// [RuntimeInitializeOnLoadMethod] methods run once, as the program loads
	static ScriptTests()
	{
		// A static constructor runs only once per test run, so the load is not repeated for each
		// test.
		Engine.Load(typeof(globals).Assembly);
	}

	// each test starts from a new scene, built as the start builds it, in Finnish with no licence
	public ScriptTests()
	{
		globals.iSettingsLanguage = 1;
		globals.iProgramState = 0;
		globals.bBuyDelay = false;
		globals.bLicOk = false;
		globals.sSettingsLicCode = "";
		globals.sReporting = "";
		// An empty licence type undoes the "company" or "personal" type that some tests store.
		PlayerPrefs.SetString("lictype", "");
		// The scene is built last, after the reset, so its scripts start from these values.
		Scene.Build();
	}

	// the server stand-in on a free port, and the setting that points the requests at it or at nothing
	static void Server(bool bOn)
	{
		if(null == sServer)
		{
			// Port 0 makes the system choose a free port, which is read back and released so the
			// HttpListener can bind it.
			TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			int iPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			tcp.Stop();
			server.Start(iPort);
			sServer = "http://127.0.0.1:" + iPort;
		}
		// A null value removes the variable, so UnityWebRequest.Send fails at once with
		// isNetworkError and "Cannot resolve destination host".
		Environment.SetEnvironmentVariable("BREAKPRO_SERVER", bOn ? sServer : null);
	}

	[Fact]
	public void ScreensShowTheChosenLanguageAndFollowAChange()
	{
		Engine.Frame(0.02f);
		Assert.Equal("Ohje", Scene.Get<translatorMenu>().txtHelp.text);
		Assert.Equal("Nähdään pian!", Scene.Get<translator_bg>().txtEndText.text);

		// No rebuild follows the language change; the test expects the Swedish texts after just
		// one more frame.
		globals.iSettingsLanguage = 3;
		Engine.Frame(0.02f);
		Assert.Equal("Hjälp", Scene.Get<translatorMenu>().txtHelp.text);
		Assert.Equal("Skjut upp påminnelsen", Scene.Get<translatorTiming>().txtDelay.text);
		Assert.Equal("Vi ses snart!", Scene.Get<translator_bg>().txtEndText.text);
		Assert.Equal("Välj avdelning", Scene.Get<translator_departments>().txtTopic.text);
		Assert.Equal("Avsluta", Scene.Get<translator_dialog>().txtForward.text);
	}

	[Fact]
	public void TermsPageLoadsTheTermsDocumentsOfEachLanguage()
	{
		translatorTerms page = Scene.Get<translatorTerms>();
		// Each tuple is the language number, the expected headline, and the expected starts of the
		// terms text and the privacy text.
		foreach(var lang in new[] { (1, "Käyttöehdot", "käyttöehdot", "tietosuojaseloste"), (2, "Terms of use", "terms of use", "privacy policy"), (3, "Användarvillkor", "användarvillkor", "dataskyddsbeskrivning") })
		{
			globals.iSettingsLanguage = lang.Item1;
			Engine.Frame(0.02f);
			Assert.Equal(lang.Item2, page.txtTermsHeadlineL.text);
			Assert.StartsWith("BREAK PRO – " + lang.Item3, page.txtTerms1.text);
			Assert.StartsWith("BREAK PRO – " + lang.Item3, page.txtTerms1P.text);
			Assert.StartsWith("BREAK PRO – " + lang.Item4, page.txtTerms2.text);
			Assert.StartsWith("BREAK PRO – " + lang.Item4, page.txtTerms2P.text);
		}
	}

	[Fact]
	public void BuyPageFollowsTheLicenceTypeAndTheWait()
	{
		PlayerPrefs.SetString("lictype", "company");
		Engine.Frame(0.02f);
		Assert.False(globals.bStandalone);
		Assert.Equal("BREAK PRO -palvelu on päättynyt. Ota yhteyttä yrityksesi yhteyshenkilöön.", Scene.Get<translator_buy>().txtBuyTermsP.text);
		Assert.Equal("Tilaa", Scene.Get<translator_buy>().txtButtonSubscribeL.text);

		PlayerPrefs.SetString("lictype", "personal");
		globals.bBuyDelay = true;
		// The scene is rebuilt so that the new licence type and bBuyDelay are in place when the
		// scripts start.
		Scene.Build();
		Engine.Frame(0.02f);
		Assert.True(globals.bStandalone);
		Assert.Equal("Tilaa BREAK PRO omaan käyttöösi", Scene.Get<translator_buy>().txtBuyTermsL.text);
		Assert.Equal("Odota", Scene.Get<translator_buy>().txtButtonSubscribeP.text);
	}

	[Fact]
	public void FeedbackFormRelabelsItsDropdowns()
	{
		globals.iSettingsLanguage = 3;
		Engine.Frame(0.02f);
		Assert.Equal("Respons", Scene.Get<translator_feedback>().txtFeedback.text);
		// For language 3, UpdateValues selects labels[2], the Swedish row, so option 0 is "Låg"
		// and "Fel".
		Assert.Equal("Låg", Scene.Get<EasyFeedback.PriorityDropdown>().options[0]);
		Assert.Equal("Fel", Scene.Get<EasyFeedback.CategoryDropdown>().options[0]);
	}

	[Fact]
	public void TooltipIsHiddenUntilShown()
	{
		Tooltip tip = Scene.Get<Tooltip>();
		Engine.Frame(0.02f);
		Assert.False(tip.gameObject.activeSelf);
		tip.TooltipShow();
		Assert.True(tip.gameObject.activeSelf);
		tip.TooltipHide();
		Assert.False(tip.gameObject.activeSelf);
	}

	[Fact]
	public void ToggleLooksFollowTheirToggles()
	{
		buttonTextChanger changer = Scene.Get<buttonTextChanger>();
		subButtonChanger sub = Scene.Get<subButtonChanger>();
		toggleHider hider = Scene.Get<toggleHider>();
		Scene.Get<tglActivate>().SetSelected();
		Assert.True(Scene.Get<tglActivate>().tglToggle.isOn);

		foreach(bool bOn in new[] { true, false })
		{
			changer.GetComponent<Toggle>().isOn = bOn;
			sub.toggle.isOn = bOn;
			hider.tgl.isOn = bOn;
			Engine.Frame(0.02f);
			// The expected red channel is 0 while the toggle is on and 255 while it is off.
			Assert.Equal(bOn ? 0 : 255, changer.txt.color.r);
			Assert.Same(bOn ? sub.firstImage : sub.secondImage, sub.myButton.sprite);
			Assert.Equal(bOn, hider.GetComponent<Image>().enabled);
		}
	}

	[Fact]
	public void ParserFallsBackToEnglishAndToTheKey()
	{
		// 7 is neither 1 nor 3, so Txt reads the "en" file; a key that is not in it is returned
		// unchanged.
		globals.iSettingsLanguage = 7;
		Assert.Equal("Help", parser.Txt("_HELP"));
		Assert.Equal("_NO_SUCH_KEY", parser.Txt("_NO_SUCH_KEY"));
	}

	[Fact]
	public void LicenceValidateGivesTheEndDateOrNone()
	{
		// Input that is too short, and 30 letters with no digits, both give default(DateTime); the
		// third case expects the end date from the eight digits that follow the first twenty
		// characters.
		Assert.Equal(default(DateTime), globals.LicenceValidate("too short"));
		Assert.Equal(default(DateTime), globals.LicenceValidate(new String('A', 30)));
		Assert.Equal(new DateTime(2010, 1, 1), globals.LicenceValidate(new String('A', 20) + "20100101AA"));
	}

	[Fact]
	public void AcceptTermsStoresTheRevisionAndAsksForTheLicence()
	{
		Server(true);
		terms page = Scene.Get<terms>();
		globals.sSettingsLicCode = "typed in settings";
		Engine.Frame(0.02f);
		page.AcceptTerms();
		Engine.Frame(0.02f);
		Assert.Equal(globals.iEulaRev, PlayerPrefs.GetInt("EulaRev"));
		Assert.Equal("typed in settings", page.inputSettingsLic.text);
		// With no valid licence, accepting the terms is expected to lead to state 1; with bLicOk
		// set, it leads to state 2.
		Assert.Equal(1, globals.iProgramState);

		globals.bLicOk = true;
		page.AcceptTerms();
		Assert.Equal(2, globals.iProgramState);
		page.Back();
		Assert.Equal(0, globals.iProgramState);
	}

	[Fact]
	public void LicenceRefreshTriesAgainEveryTenSecondsUntilAnswered()
	{
		// With no server, the first refresh fails as a network error and the state stays 0.
		Server(false);
		terms page = Scene.Get<terms>();
		Engine.Frame(0.02f);
		page.UpdateLicense("");
		Engine.Frame(0.02f);
		Assert.StartsWith("Yhteyttä palvelimeen ei saatu", page.txtLicEndMessage.text);
		Assert.Equal(0, globals.iProgramState);

		Server(true);
		// After 9 seconds there has been no retry; by 12 seconds the retry at ten seconds has got
		// an answer.
		Engine.Wait(9);
		Assert.Equal(0, globals.iProgramState);
		Engine.Wait(3);
		Assert.Equal(1, globals.iProgramState);
	}

	[Fact]
	public void EmailAndPinGoToTheServer()
	{
		Server(true);
		terms page = Scene.Get<terms>();
		// An address with "@" gets "status:pinsent" with status 200.
		page.inputEmail.text = "user@breakpro.example";
		page.ConfirmEmail();
		Engine.Frame(0.02f);
		Assert.Equal("status:pinsent", page.sServerResponseMessage);
		Assert.Equal(1, page.iServerResponse);

		// Without "@" the server answers 400, so the request reports an HTTP error and its error
		// text reads "HTTP/1.1 400 ...".
		page.inputEmailP.text = "no address";
		page.ConfirmEmailP();
		Engine.Frame(0.02f);
		Assert.Equal(3, page.iServerResponse);
		Assert.Contains("400", page.sError);

		// The server answers "status:refused" to any request it doesn't match, so neither pin
		// confirmation stores a licence code.
		foreach(Action confirm in new Action[] { page.ConfirmPin, page.ConfirmPinP })
		{
			page.sServerResponseMessage = "";
			confirm();
			Engine.Frame(0.02f);
			Assert.Equal("status:refused", page.sServerResponseMessage);
			Assert.Equal("", globals.sSettingsLicCode);
		}
	}

	[Fact]
	public void CompanyReportingIsRefreshedAndBringsTheDepartments()
	{
		Server(true);
		PlayerPrefs.SetString("lictype", "company");
		PlayerPrefs.SetString("Reporting", "from an earlier check");
		globals.sSettingsLicCode = "DEMO-COMPANY-0000001";
		Engine.Frame(0.02f);
		// The test expects the stored Reporting value to be cleared after 21 seconds.
		Engine.Wait(21);
		Assert.Equal("", PlayerPrefs.GetString("Reporting"));

		// The server returns the text after "=" on the first line of departments.txt that starts
		// with the licence id; the second id is expected to give "-".
		foreach(var company in new[] { ("DEMO-COMPANY-0000001", "Sales,Production,Office"), ("OTHER-COMPANY-000002", "-") })
		{
			PlayerPrefs.SetString("lictype", "");
			globals.sReporting = "reporting set";
			globals.sSettingsLicCode = company.Item1;
			Scene.Build();
			Engine.Frame(0.02f);
			Engine.Wait(21);
			Assert.Equal(company.Item2, globals.sDepartments);
			Assert.Equal(company.Item2, PlayerPrefs.GetString("Departments"));
		}
	}

	[Fact]
	public void SubscribeHandsTheStoresAnswerToTerms()
	{
		Server(true);
		terms page = Scene.Get<terms>();
		Engine.Frame(0.02f);
		// Without PayNext, Store.Purchase returns null, so no wait is set and no message is shown.
		Scene.Get<iap>().Subscribe();
		Engine.Frame(0.02f);
		Assert.False(globals.bBuyDelay);
		Assert.Equal("", page.txtLicEndMessage.text);

		page.goButtonBuy.SetActive(false);
		Store.PayNext();
		// PayNext makes this purchase return a transaction id; bBuyDelay is set at once, and it is
		// cleared once the server refuses.
		Scene.Get<iap>().Subscribe();
		Assert.True(globals.bBuyDelay);
		Engine.Frame(0.02f);
		Assert.Equal("Tilaaminen epäonnistui. Yritä myöhemmin uudestaan(status:refused)", page.txtLicEndMessage.text);
		Assert.True(page.goButtonBuy.activeSelf);
		Assert.False(globals.bBuyDelay);
	}

	[Fact]
	public void StoreAndPrivacyLinksOpenTheirAddresses()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Console output is captured so the OpenURL lines can be checked, then restored before the
		// asserts.
		Console.SetOut(output);
		Scene.Get<terms>().OrderClick();
		Scene.Get<terms>().OpenPrivacyLink();
		Console.SetOut(console);
		Assert.Contains("OpenURL https://breakpro.example/fi/tilaa", output.ToString());
		Assert.Contains("OpenURL https://breakpro.example/fi/tietosuoja", output.ToString());
		Assert.Equal(11, globals.iProgramState);
	}

	[Fact]
	public void TimingStoresTheNextViewAndQuits()
	{
		PlayerPrefs.SetInt("NextView", 5);
		Engine.Frame(0.02f);
		Assert.Equal(0, PlayerPrefs.GetInt("NextView"));

		// 15 minutes is 900 seconds; the range down to 898 leaves room for seconds that pass
		// between Delay and the check.
		globals.iNotificationDelay = 15;
		Scene.Get<timing>().Delay();
		Assert.InRange(PlayerPrefs.GetInt("NextView") - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), 898, 900);
		Assert.Equal(11, globals.iProgramState);

		// The state is reset so that the value checked next can only come from SkipNow.
		globals.iProgramState = 0;
		Scene.Get<timing>().SkipNow();
		Assert.Equal(11, globals.iProgramState);
	}

	[Fact]
	public void ToastStartsTheLauncherOnceAMinuteWhileCounting()
	{
		String sLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "breaklauncher.log");
		// The log is deleted so that only lines written during this test count.
		File.Delete(sLog);
		globals.iSettingsLanguage = 2;
		globals.iNotificationSound = 2;
		globals.iNotifyCount = 2;
		Engine.Frame(0.02f);
		// With two notifications to count, one is left after 59 seconds and none after 180
		// seconds.
		Engine.Wait(59);
		Assert.Equal(1, globals.iNotifyCount);
		Engine.Wait(121);
		Assert.Equal(0, globals.iNotifyCount);
		// The loop polls the log for up to 5 seconds, at 100 ms a step, until it holds two lines.
		for(int i = 0; i < 50 && (!File.Exists(sLog) || File.ReadAllLines(sLog).Length < 2); i++)
		{
			Thread.Sleep(100);
		}
		Thread.Sleep(200);
		Assert.Equal(new[] { "breaklauncher -notify 2 waves.wav", "breaklauncher -notify 2 waves.wav" }, File.ReadAllLines(sLog));
	}

	[Fact]
	public void PkgLicReadsTheInstallersKeyOfThirtyCharacters()
	{
		const String sUser = @"HKEY_CURRENT_USER\SOFTWARE\BREAK PRO\BREAK PRO\";
		const String sMachine = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\BREAK PRO\BREAK PRO\";
		terms page = Scene.Get<terms>();
		try
		{
			// Each text is exactly 30 characters long; the user key is read first and the machine
			// key is used only when the user value has another length.
			Registry.SetValue(sUser, "regkey", "thirty characters of user text");
			Registry.SetValue(sMachine, "regkey", "thirty characters machine text");
			Assert.Equal("thirty characters of user text", page.GetPkgLic());
			Registry.SetValue(sUser, "regkey", "shorter");
			Assert.Equal("thirty characters machine text", page.GetPkgLic());
			Registry.SetValue(sMachine, "regkey", "shorter too");
			Assert.Equal("", page.GetPkgLic());
			Registry.SetValue(sUser, "regkey", "thirty characters of user text");
			// With this pkgtype, the test expects an empty result even though the user key has 30
			// characters.
			Registry.SetValue(sUser, "pkgtype", "pkg_msi_user");
			Assert.Equal("", page.GetPkgLic());
		}
		finally
		{
			// Passing false means no exception is thrown when a tree is already missing.
			Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\BREAK PRO", false);
			Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node\BREAK PRO", false);
		}
	}
}
