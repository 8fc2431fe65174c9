/*
 * Rewrites the quit-confirmation dialog's message, cancel and stop labels from parser.Txt on every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class translator_dialog : MonoBehaviour
{
	public Text txtMessage;
	public Text txtBack;
	public Text txtForward;

	void Start()
	{

	}

	void Update()
	{
		txtMessage.text = parser.Txt("_YOU_ARE_DISCONTINUING_THE_USE_OF_THE_BREAK_PRO_PROGRAM_AND_THE_REMINDERS_OF_BREAK_EXERCISE");
		txtBack.text = parser.Txt("_CANCEL");
    	txtForward.text = parser.Txt("_STOP");

	}


}
