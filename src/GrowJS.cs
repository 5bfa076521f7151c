using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GrowJS : MonoBehaviour
{
	public int zoomMax = 9;
	
	public int waitTime;
	
	private float nextZoom;
	
	public void Start()
	{
		Vector3 localScale = gameObject.transform.localScale;
		// The object starts flat and gains height only through ZoomIn.
		localScale.y = 0;
		gameObject.transform.localScale = localScale;
	}
	
	public void Update()
	{
		PerformZoom();
	}
	
	public void PerformZoom()
	{
		// Update and each step both ask for the next step: one starts per 0.1 seconds.
		if (Time.time < nextZoom)
		{
			return;
		}
		nextZoom = Time.time + 0.1f;
		StartCoroutine_Auto(this.ZoomIn());
	}
	
	public System.Collections.IEnumerator ZoomIn()
	{
		yield return new WaitForSeconds(0.1f);
		// waitTime counts coroutine runs of 0.1 seconds, not whole seconds.
		if (waitTime > 0)
		{
			waitTime--;
			yield break;
		}
		// Only y grows, by 0.01 per step, until it reaches zoomMax.
		if (!(gameObject.transform.localScale.y >= zoomMax))
		{
			Vector3 localScale = gameObject.transform.localScale;
			localScale.y += 0.01f;
			gameObject.transform.localScale = localScale;
			PerformZoom();
		}
	}
	
	public void Main()
	{
		
	}
}
