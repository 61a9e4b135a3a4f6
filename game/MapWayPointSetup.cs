/*
 * Serializable data pairing a target Transform with a GUITexture, x and y offsets, and two Vector2
 * blip values.
 */
using System;
using UnityEngine;

[Serializable]
public class MapWayPointSetup
{
    public Transform target;
    public GUITexture blipTex;
    public float xOffset;
    public float yOffset;
    public Vector2 blipLocalPos;
    public Vector2 blip;

}
