/*
 * Each frame, colors the text black while this object's Toggle is on and white while it is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonTextChanger : MonoBehaviour
{
	public Text txt;

    // Update is called once per frame
    void Update()
    {
    	if(GetComponent<Toggle>().isOn)
        {
            txt.color = new Color32(0, 0, 0, 255);
    	}
    	else
    	{
            txt.color = new Color32(255, 255, 255, 255);
    	}
    }
}
