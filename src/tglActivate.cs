using UnityEngine;
using UnityEngine.UI;

public class tglActivate : MonoBehaviour
{
	public Toggle tglToggle;

	public void SetSelected()
	{
		// Forces the toggle on; it is never turned off here.
		tglToggle.isOn = true;
	}

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
