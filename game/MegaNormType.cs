/*
 * Three normal sources, Normals, Vertices or Average, with Normals as default.
 */
using UnityEngine;

public enum MegaNormType
{
	Normals,
	Vertices,
	Average,
}
