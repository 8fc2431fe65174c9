/*
 * Stores the given int under the NextView preference key and saves the preferences right away.
 */
using UnityEngine;

public class dbUser : MonoBehaviour
{
	public void NextViewSet(int iTime)
	{
		PlayerPrefs.SetInt("NextView", iTime);
		PlayerPrefs.Save();
	}
}
