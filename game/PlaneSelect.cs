/*
 * Plane-selection screen: a new touch on the left half of the screen picks Cessna and on the right
 * half Challenger. The choice is stored in PlayerPrefs under PLANE and the Instructions scene
 * loads. Touches in the first 1.5 seconds are ignored. PlaneInfo holds five strings and has no
 * behaviour here.
 */
using UnityEngine;
using System;
[Serializable]
public class PlaneSelect : MonoBehaviour
{
	public virtual void Update ()
	{
		if (Input.touchCount > 0 && Time.time > 1.5f) {
			int x;
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				x = (int)Input.GetTouch (0).position.x;
				if (x < Screen.width / 2) {
					print ("Selected Cessna");
					SetPrefs ("PLANE", "Cessna");
					Application.LoadLevel ("Instructions");
				} else {
					print ("Selected Challenger");
					SetPrefs ("PLANE", "Challenger");
					Application.LoadLevel ("Instructions");
				}
			}
		}
	}
	public virtual void SetPrefs (string Key, string data)
	{
		// The existing key is deleted before the new string is written.
		if (PlayerPrefs.HasKey (Key)) PlayerPrefs.DeleteKey (Key);
		PlayerPrefs.SetString (Key, data);
	}
}
[Serializable]
public class PlaneInfo
{
	public	string	name;
	public	string	weight;
	public	string	price;
	public	string	info;
	public	string	code;
}
