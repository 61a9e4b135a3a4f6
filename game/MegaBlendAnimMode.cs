/*
 * Two blend modes, Replace and Additive, with implicit values 0 and 1.
 */
using UnityEngine;

public enum MegaBlendAnimMode
{
	Replace,
	Additive,
}
