/*
 * Moves a GUIText's pixel offset around a 5-pixel circle, based on the offset read half a second
 * after start.
 */
using UnityEngine;

public class bouncingText : MonoBehaviour
{
    private int baseX;
    private int baseY;
    private float sinScale;
    private GUIText thisGUIText;
    private bool getOffsets;
    public void Update()
    {
        // The base offset is captured after 0.5 seconds of game time; until then the text is not
        // moved.
        if (!getOffsets && Time.time > 0.5f)
        {
            GetOffsets();
        }
        if (thisGUIText == null || thisGUIText.enabled == false)
        {
            return;
        }
        if (sinScale < 360)
        {
            // Advances 10 radians per real second, independent of timeScale, and stops while the
            // game is paused.
            sinScale += Time.timeScale > 0 ? 10 * (Time.deltaTime / Time.timeScale) : 0;
        }
        else
        {
            sinScale = 0;
        }
        // Sine on x and cosine on y trace a circle of radius 5 around the base offset.
        float newX = baseX + Mathf.Sin(sinScale) * 5;
        Vector2 pixelOffset = thisGUIText.pixelOffset;
        pixelOffset.x = newX;
        thisGUIText.pixelOffset = pixelOffset;
        float newY = baseY + Mathf.Cos(sinScale) * 5;
        Vector2 offsetY = thisGUIText.pixelOffset;
        offsetY.y = newY;
        thisGUIText.pixelOffset = offsetY;
    }
    public void GetOffsets()
    {
        thisGUIText = (GUIText)GetComponent(typeof(GUIText));
        baseX = (int)thisGUIText.pixelOffset.x;
        baseY = (int)thisGUIText.pixelOffset.y;
        getOffsets = true;
    }
}
