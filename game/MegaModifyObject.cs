using UnityEngine;

/// <summary>
/// Mega modify object - the MegaFiers component that modifies its object's mesh.
/// </summary>
public class MegaModifyObject : MegaModifiers
{
}
