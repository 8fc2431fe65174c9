/*
 * Launches an external launcher executable to show a notification. It fires once every 60 seconds
 * and decrements globals.iNotifyCount each time, until the count reaches zero.
 */
using System;
using UnityEngine;
using System.Diagnostics;


public class toast : MonoBehaviour
{
	float alerttime = 0;

	void Notify()
    {
		String sWav = "";
		// Sound index 1 and any value outside 0–4 pass an empty sound name.
		switch(globals.iNotificationSound)
		{
			  case 0:
		        sWav = "mute.wav";
		        break;
		    case 1:
		        sWav = "";
		        break;
		    case 2:
		        sWav = "waves.wav";
		        break;
		    case 3:
		        sWav = "birds.wav";
		        break;
		    case 4:
		        sWav = "whistle.wav";
		        break;
		}

		var exePath = Application.dataPath + "/../breaklauncher.exe";
		print(exePath);

		Process p = new Process();
		p.StartInfo.FileName = exePath;
		// For example, language 1 and sound 2 give "-notify 1 waves.wav".
		p.StartInfo.Arguments = "-notify " + globals.iSettingsLanguage.ToString() + " " + sWav;
		p.Start();
    }

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		if(0 == globals.iNotifyCount)
		{
			return;
		}

		if (Time.time > alerttime)
		{
			Notify();
			alerttime = Time.time + 60;
			globals.iNotifyCount--;
		}
	}

}
