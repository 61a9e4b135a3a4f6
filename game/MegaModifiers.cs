using UnityEngine;

/// <summary>
/// Mega modifiers - the MegaFiers component that holds an object's modifiers.
/// </summary>
public class MegaModifiers : MonoBehaviour
{
}
