using UnityEngine;
using UnityEngine.UI;

public class subButtonChanger : MonoBehaviour
{
	bool bPrev = false;
	public Toggle toggle;
	public Image myButton;
	public Sprite firstImage;
	public Sprite secondImage;
	bool bInit = true;

	// Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    	// bInit forces one sprite assignment on the first frame, since bPrev starts false and
    	// would skip an initially off toggle.
    	if(bPrev != toggle.isOn || bInit)
    	{
    		if(toggle.isOn)
    		{
    			myButton.sprite = firstImage;
    		}
    		else
    		{
    			myButton.sprite = secondImage;
    		}


		}
		bPrev = toggle.isOn;

		if(bInit)
		{
			bInit = false;
		}
    }
}
