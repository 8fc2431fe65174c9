/*
 * Keeps the app's shared state in static fields that scripts read and write directly, with licence
 * and time helpers beside them. SetLicMode sets personal licensing and standalone mode together:
 * both become false when the stored lictype preference is exactly company, and true otherwise. The
 * time helpers count whole seconds since 1970 in UTC.
 */
using System;
using System.Globalization;
using UnityEngine;

public class globals
{
	public static int iSettingsLanguage = 1;
	public static int iProgramState = 0;
	public static int iEulaRev = 1;
	public static int iNotificationDelay = 0;
	public static int iNotificationSound = 0;
	public static int iNotifyCount = 0;

	public static String sSettingsLicCode = "";
	public static String sReporting = "";
	public static String sDepartments = "";

	public static bool bLicOk = false;
	public static bool bSettingsNeedSave = false;
	public static bool bSettingsNeedLoad = false;
	public static bool bPersonalLicencing = true;
	public static bool bStandalone = true;
	public static bool bBuyDelay = false;
	public static bool bSubscriptionTrial = false;

	public static void SetLicMode()
	{
		bool bCompany = "company" == PlayerPrefs.GetString("lictype");

		bPersonalLicencing = !bCompany;
		bStandalone = !bCompany;
	}

	// the end date of a licence code: characters 20-27 as yyyyMMdd, default(DateTime) when there is none
	public static DateTime LicenceValidate(String sLic)
	{
		DateTime licendDate = default(DateTime);

		if(30 == sLic.Length)
		{
			DateTime.TryParseExact(sLic.Substring(20,8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out licendDate);
		}
		return(licendDate);
	}

	public static int ToUnixTime(DateTime date)
	{
		// Local times are converted to UTC before the subtraction, and the cast drops fractions,
		// e.g. 1.9 seconds after the epoch gives 1.
		return((int)(date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
	}

	public static int GetEpoch()
	{
		return(ToUnixTime(DateTime.Now));
	}
}
