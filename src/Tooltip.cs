using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tooltip starts hidden and is hidden again whenever this object is disabled.
/// </summary>
public class Tooltip : MonoBehaviour
{
	public Text txtTooltip;

	public void TooltipShow()
	{
    	gameObject.SetActive(true);
    }

    public void TooltipHide()
	{
    	gameObject.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
		TooltipHide();
    }

    void OnDisable()
	{
		TooltipHide();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
