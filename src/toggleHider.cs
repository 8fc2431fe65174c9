using UnityEngine;
using UnityEngine.UI;

public class toggleHider : MonoBehaviour
{
	public Toggle tgl;
	// Start is called before the first frame update
	void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    	// The Image's visibility mirrors the toggle each frame.
    	if(tgl.isOn)
		{
			gameObject.GetComponent<Image>().enabled = true;

		}
		else
		{
			gameObject.GetComponent<Image>().enabled = false;
		}

    }
}
