/*
 * Four mesh shape kinds, Fill, Tube, Line and Lathe, with Fill as default.
 */
using UnityEngine;

public enum MeshShapeType
{
	Fill,
	Tube,
	Line,
	Lathe,
}
