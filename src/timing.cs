/*
 * Handles the reminder screen's quit paths. A hook registered at load sets program state 11
 * whenever the application is asked to quit. Delay stores the next reminder time before quitting,
 * and Start clears the stored next-view time.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class timing : MonoBehaviour{

	public dbUser db;
	public notifications Notifications;
	public dialog myDialog;

	[DllImport ("plugintest")]
	static extern int Minimize();

	static bool bWantsToQuit = false;
	static bool bProgramsWantsToQuit = false;

    static bool WantsToQuit()
	{
		globals.iProgramState = 11;

		return true;

	}
	[RuntimeInitializeOnLoadMethod]
    static void RunOnStart()
    {
	    Application.wantsToQuit += WantsToQuit;
    }

	public void SkipNow()
	{
		Application.Quit();
	}

	/// <summary>
	/// The delay is in minutes; for example, 15 gives the current Unix time plus 900 seconds.
	/// </summary>
	public void Delay()
	{
		int iDelay = globals.iNotificationDelay;
		System.DateTime now = System.DateTime.Now;

		db.NextViewSet(globals.ToUnixTime(now) + (iDelay * 60));

		Application.Quit();
	}

	// Use this for initialization
	void Start () {
		db.NextViewSet(0);
	}

	// Update is called once per frame
	void Update ()
	{
		if(bWantsToQuit && !myDialog.Status())
		{
			globals.iProgramState = 11;
			bProgramsWantsToQuit = true;
		}

		if(!myDialog.Status())
		{
			bProgramsWantsToQuit = false;
		}

		bWantsToQuit = false;
	}
}
