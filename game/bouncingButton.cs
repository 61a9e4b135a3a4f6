public class bouncingButton : UnityEngine.MonoBehaviour
{
    private int baseX;
    private int baseY;
    private int baseWidth;
    private int baseHeight;
    private float sinScale;
    private UnityEngine.GUITexture thisGUITexture;
    public bouncingButton() {
    }
    public new void Update()
    {
        if (!thisGUITexture.enabled)
        {
            return;
        }
        sinScale += UnityEngine.Time.timeScale > 0 ? 5 * (UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale) : 0;
        if (sinScale > 360)
        {
            sinScale = 1;
        }
        float bounce = UnityEngine.Mathf.Sin(sinScale) * 10;
        float newX = baseX - (bounce / 2);
        UnityEngine.Rect pixelInset = thisGUITexture.pixelInset;
        pixelInset.x = newX;
        thisGUITexture.pixelInset = pixelInset;
        float newY = baseY - (bounce / 2);
        UnityEngine.Rect insetY = thisGUITexture.pixelInset;
        insetY.y = newY;
        thisGUITexture.pixelInset = insetY;
        float newWidth = baseWidth + bounce;
        UnityEngine.Rect insetWidth = thisGUITexture.pixelInset;
        insetWidth.width = newWidth;
        thisGUITexture.pixelInset = insetWidth;
        float newHeight = baseHeight + bounce;
        UnityEngine.Rect insetHeight = thisGUITexture.pixelInset;
        insetHeight.height = newHeight;
        thisGUITexture.pixelInset = insetHeight;
    }
    public new void Start()
    {
        thisGUITexture = ((UnityEngine.GUITexture)(GetComponent(typeof(UnityEngine.GUITexture))));
        baseX = ((int)(thisGUITexture.pixelInset.x));
        baseY = ((int)(thisGUITexture.pixelInset.y));
        baseWidth = ((int)(thisGUITexture.pixelInset.width));
        baseHeight = ((int)(thisGUITexture.pixelInset.height));
    }
}
