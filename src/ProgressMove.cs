using UnityEngine;
using System.Collections;

public class ProgressMove : MonoBehaviour {
	public tk2dUIProgressBar progressBar;
	
	private bool progressEnabled;
	public float progressStart=1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public	void StartProgressOnPowerUp(){
	
		// Each power-up refills the bar to full.
		progressStart=1.0f;
		// One tick at a time: a new power-up starts the ticks anew.
		StopAllCoroutines();
		UpdateValue();
		
	}
	
	// Sets the bar to the value sent, as the health bar does on each hit.
	public void ChangeProgressValue(float value){
		progressBar.Value=value;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void UpdateValue(){
		StartCoroutine(ChangeProgress());
		
	}
	
	IEnumerator ChangeProgress(){
		yield return new WaitForSeconds(1.0f);
		// The bar drops 0.1 every second, so it goes from 1.0 to 0 in about ten seconds.
		progressStart-=0.1f;
		progressBar.Value=progressStart;
		// Starting the coroutine again repeats the tick until the bar is empty.
		if(progressStart>0)
			UpdateValue();
	}
		
}
