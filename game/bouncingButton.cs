/*
 * Pulses a GUITexture's size around its original inset, keeping it centred, using a sine of a
 * phase that advances in unscaled time.
 */
using UnityEngine;

public class bouncingButton : MonoBehaviour
{
    private int baseX;
    private int baseY;
    private int baseWidth;
    private int baseHeight;
    private float sinScale;
    private GUITexture thisGUITexture;
    public void Update()
    {
        if (!thisGUITexture.enabled)
        {
            return;
        }
        // Dividing by timeScale keeps the pulse at 5 radians per real second when the game runs
        // slow or fast. At timeScale 0 the pulse stops.
        sinScale += Time.timeScale > 0 ? 5 * (Time.deltaTime / Time.timeScale) : 0;
        if (sinScale > 360)
        {
            sinScale = 1;
        }
        float bounce = Mathf.Sin(sinScale) * 10;
        // The rect grows by bounce (plus or minus 10) and shifts by half of it, so the centre
        // stays put.
        float newX = baseX - (bounce / 2);
        // pixelInset is a struct, so each change is made on a copy and assigned back.
        Rect pixelInset = thisGUITexture.pixelInset;
        pixelInset.x = newX;
        thisGUITexture.pixelInset = pixelInset;
        float newY = baseY - (bounce / 2);
        Rect insetY = thisGUITexture.pixelInset;
        insetY.y = newY;
        thisGUITexture.pixelInset = insetY;
        float newWidth = baseWidth + bounce;
        Rect insetWidth = thisGUITexture.pixelInset;
        insetWidth.width = newWidth;
        thisGUITexture.pixelInset = insetWidth;
        float newHeight = baseHeight + bounce;
        Rect insetHeight = thisGUITexture.pixelInset;
        insetHeight.height = newHeight;
        thisGUITexture.pixelInset = insetHeight;
    }
    public void Start()
    {
        // The base rect is read once here and truncated to whole pixels.
        thisGUITexture = (GUITexture)GetComponent(typeof(GUITexture));
        baseX = (int)thisGUITexture.pixelInset.x;
        baseY = (int)thisGUITexture.pixelInset.y;
        baseWidth = (int)thisGUITexture.pixelInset.width;
        baseHeight = (int)thisGUITexture.pixelInset.height;
    }
}
