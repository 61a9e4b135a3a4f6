public class NearBounce : UnityEngine.MonoBehaviour
{
    bool crashed = false;
    public NearBounce() {
    }
    public void crash()
    {
        crashed = true;
    }
    public void OnGUI()
    {
        if (crashed == true)
        {
            UnityEngine.GUI.Label(new UnityEngine.Rect(((float)(((UnityEngine.Screen.width / 2) - 100))), ((float)(((UnityEngine.Screen.height / 2) - 10))), ((float)(320)), ((float)(20))), "You Crashed!! Tap the screen to restart.");
        }
    }
    public new void Update()
    {
        if (UnityEngine.Input.touchCount > 0 && crashed == true)
        {
            UnityEngine.Application.LoadLevel(3);
        }
    }
}
