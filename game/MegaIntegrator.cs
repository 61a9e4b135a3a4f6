/*
 * Four integrator choices, with Euler as the zero default and MidPoint last.
 */
using UnityEngine;

public enum MegaIntegrator
{
	Euler,
	Verlet,
	VerletTimeCorrected,
	MidPoint,
}
