using UnityEngine;

/// <summary>
/// Mega box 3 - the MegaFiers bounding box.
/// </summary>
public class MegaBox3
{
}
