public class bouncingText : UnityEngine.MonoBehaviour
{
    private int baseX;
    private int baseY;
    private float sinScale;
    private UnityEngine.GUIText thisGUIText;
    private bool getOffsets;
    public bouncingText() {
    }
    public new void Update()
    {
        if (!getOffsets && UnityEngine.Time.time > 0.5f)
        {
            GetOffsets();
        }
        if (thisGUIText == (null) || thisGUIText.enabled == false)
        {
            return;
        }
        if (sinScale < 360)
        {
            sinScale += UnityEngine.Time.timeScale > 0 ? 10 * (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale) : 0;
        }
        else
        {
            sinScale = 0;
        }
        float newX = ((float)((baseX + ((UnityEngine.Mathf.Sin(sinScale) * 5)))));
        UnityEngine.Vector2 pixelOffset = thisGUIText.pixelOffset;
        pixelOffset.x = newX;
        thisGUIText.pixelOffset = pixelOffset;
        float newY = ((float)((baseY + ((UnityEngine.Mathf.Cos(sinScale) * 5)))));
        UnityEngine.Vector2 offsetY = thisGUIText.pixelOffset;
        offsetY.y = newY;
        thisGUIText.pixelOffset = offsetY;
    }
    public void GetOffsets()
    {
        thisGUIText = ((UnityEngine.GUIText)(GetComponent(typeof(UnityEngine.GUIText))));
        baseX = ((int)(thisGUIText.pixelOffset.x));
        baseY = ((int)(thisGUIText.pixelOffset.y));
        getOffsets = true;
    }
}
