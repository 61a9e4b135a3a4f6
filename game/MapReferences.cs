/*
 * Serializable holder for four Transform references named left, right, top and bottom, with no
 * logic.
 */
using System;
using UnityEngine;

[Serializable]
public class MapReferences
{
    public Transform left;
    public Transform right;
    public Transform top;
    public Transform bottom;

}
