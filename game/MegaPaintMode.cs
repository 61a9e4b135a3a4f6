/*
 * Four paint operations, Add, Subtract, Set and Multiply, numbered 0 to 3.
 */
using UnityEngine;

public enum MegaPaintMode
{
	Add,
	Subtract,
	Set,
	Multiply,
}
