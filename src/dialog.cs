/*
 * Reports whether this script's own GameObject is active, as a bool.
 */
using UnityEngine;

public class dialog : MonoBehaviour
{
	public bool Status()
	{
		return(gameObject.activeSelf);
	}
}
