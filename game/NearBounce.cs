/*
 * Shows a crash message once crash is called, then loads scene index 3 when any touch is on the
 * screen.
 */
using UnityEngine;

public class NearBounce : MonoBehaviour
{
    bool crashed = false;
    public void crash()
    {
        crashed = true;
    }
    public void OnGUI()
    {
        if (crashed == true)
        {
            GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 10, 320, 20), "You Crashed!! Tap the screen to restart.");
        }
    }
    public void Update()
    {
        if (Input.touchCount > 0 && crashed == true)
        {
            Application.LoadLevel(3);
        }
    }
}
