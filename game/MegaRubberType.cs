/*
 * Five rubber presets numbered 0 to 4, with Custom at value 0.
 */
using UnityEngine;

public enum MegaRubberType
{
	Custom,
	SoftRubber,
	HardRubber,
	Jelly,
	SoftLatex	
}
