/*
 * Starts the object distance units further along z, eases it back to its original z at a rate set
 * by speed, then removes only this component once within 0.01 units.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CoolCameraPan : MonoBehaviour
{
	public float distance = 50;
	public float speed = 2;
	private float cache;
	
	public void Start () 
	{
		cache = transform.position.z;
		Vector3 position = transform.position;
		position.z = transform.position.z + distance;
		transform.position = position;
	}
	
	public void Update () 
	{
		Vector3 position = transform.position;
		position.z = Mathf.Lerp(transform.position.z, cache, speed * Time.deltaTime);
		transform.position = position;
		if(Mathf.Abs(transform.position.z - cache) < 0.01f) Destroy(this);
	}
}
