using System;
using UnityEngine;

[System.Serializable]
public class FPS : MonoBehaviour {

	public float updateInterval = 0.5f;
	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft = 0.0f; // Left time for current interval

	public void Start()
	{
		if( !GetComponent<GUIText>() )
		{
			print ("FramesPerSecond needs a GUIText component!");
			// Stops Update, which needs the GUIText.
			enabled = false;
			return;
		}
		timeleft = updateInterval;
	}
	
	public void Update()
	{
		timeleft -= Time.deltaTime;
		// Per-frame rate times timeScale; the text shows their mean, e.g. 60.00 at a steady 60
		// fps.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0f )
		{
			GetComponent<GUIText>().text = "" + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
