/*
 * Awake loads the graphics tier and the clouds switch from PlayerPrefs into statics, defaulting to
 * standard and on (stored as 1).
 */
using UnityEngine;

[System.Serializable]
public class Platform : MonoBehaviour
{
	[System.NonSerialized]
	public static string tier = "standard";
	[System.NonSerialized]
	public static bool clouds = true;

	public virtual void Awake()
	{
		tier = PlayerPrefs.GetString("FULV.GRAPHICS", "standard");
		clouds = PlayerPrefs.GetInt("FULV.CLOUDS", 1) == 1;
	}
}
