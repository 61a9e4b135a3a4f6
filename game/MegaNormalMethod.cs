/*
 * Chooses between Unity and Mega normal methods, with Unity as default.
 */
using UnityEngine;

public enum MegaNormalMethod
{
	Unity,
	Mega
}
