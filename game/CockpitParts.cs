/*
 * Serializable holders for the cockpit's settings and gauge state: the panel material with two
 * Resources paths, the positions, zoom and speed of a transition, and the speed, altitude, compass
 * and horizon gauges with the transforms they turn or move. None of these classes has methods, so
 * they carry values only and keep no rules of their own.
 */
using UnityEngine;

[System.Serializable]
public class CockpitPanel
{
	public bool use550mph;
	public Material material;
	public string path550mph;
	public string path200mph;
}

[System.Serializable]
public class CockpitTransition
{
	public Vector3 iPhone5StartPosition;
	public Vector3 startPosition;
	public Vector3 endPosition;
	public float zoomAmount;
	public float speed;
}

[System.Serializable]
public class CockPitSpeed
{
	public float current;
	public float maxSpeed;
	public float maxClamp;
	public float maxRotation;
	public float destinationAngle;
	public Transform pointer;
}

[System.Serializable]
public class CockPitAltitude
{
	public float current;
	public float maxSpeed;
	public float maxRotation;
	public float hundredsHelper;
	public float destinationAngle;
	public float destinationAngleHundreds;
	public Transform pointer;
	public Transform smallPointer;
}

[System.Serializable]
public class CockPitCompass
{
	public float current;
	public Transform pointer;
}

[System.Serializable]
public class CockPitHorizon
{
	public float pitch;
	public float pitchMultiplier;
	public float maxPitch;
	public float lerpPitch;
	public float lerpSpeed;
	public float moveMaxY;
	public float pitchOffset;
	public float originalYpos;
	public float wingRot;
	public Transform pitchTrans;
	public Transform wingTrans;
}
