/*
 * Starts the object at zero x and y scale, then grows both by 0.2 every tenth of a second until x
 * reaches zoomMax.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ZoomController : MonoBehaviour {
	public float zoomMax = 9f;


	void Start ()  {
		Vector3 scale = gameObject.transform.localScale;
		scale.x=0;
		gameObject.transform.localScale = scale;
		scale = gameObject.transform.localScale;
		scale.y=0;
		gameObject.transform.localScale = scale;
	}

	void Update (){
		// Every frame starts another chain of ZoomIn calls, and each chain keeps calling itself
		// until the scale limit is reached.
		PerformZoom();
	}


	public void PerformZoom() {
		StartCoroutine(ZoomIn());
	}
	
	public IEnumerator ZoomIn() {
		 yield return new WaitForSeconds(0.1f);
		 if (gameObject.transform.localScale.x<zoomMax){
			Vector3 scale = gameObject.transform.localScale;
			scale.x+=0.2f;
			gameObject.transform.localScale = scale;
			scale = gameObject.transform.localScale;
			scale.y+=0.2f;
			gameObject.transform.localScale = scale;
			PerformZoom();
		 }
	}
}
