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
		int num = 0;
		Vector3 localScale2 = gameObject.transform.localScale;
		float num2;
		// The object starts flat and gains height only through ZoomIn.
		localScale2.y = num2 = num;
		Vector3 vector;
		gameObject.transform.localScale = vector = localScale2;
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
			float num = gameObject.transform.localScale.y + 0.01f;
			Vector3 localScale2;
			Vector3 localScale = localScale2 = gameObject.transform.localScale;
			float num3;
			localScale.y = num3 = num;
			Vector3 vector;
			gameObject.transform.localScale = vector = localScale;
			PerformZoom();
		}
	}
	
	public void Main()
	{
		
	}
}
