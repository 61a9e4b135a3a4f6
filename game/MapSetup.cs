/*
 * Serializable plain data with no logic: four edge floats, x and y offsets and distances, and two
 * Vector2 blip values.
 */
using System;
using UnityEngine;

[Serializable]
public class MapSetup
{
    public float left;
    public float right;
    public float top;
    public float bottom;
    public float xOffset;
    public float yOffset;
    public float xDistance;
    public float yDistance;
    public Vector2 blipLocalPos;
    public Vector2 blip;

}
