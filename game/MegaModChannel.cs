/*
 * Bit flags combined with |; All (0x7fff) sets bits 0 through 14.
 */
using UnityEngine;

public enum MegaModChannel
{
	None	= 0,
	Verts		= (1 << 0),
	UV			= (1 << 1),
	UV1			= (1 << 2),
	UV2			= (1 << 3),
	Normals		= (1 << 4),
	Tris		= (1 << 5),
	Col			= (1 << 6),

	Selection	= (1 << 7),

	All			= 0x7fff
}
