using UnityEngine;
using System.Collections;

[System.Serializable]
public class ShowValue : MonoBehaviour {
	// the force with which the objects are thrown. set it in inspector
	public int jumpSpeed=10;
	public bool destroyObject=true;
	// Use this for initialization
	public System.Collections.IEnumerator Start (){
		// Throws the object straight up at jumpSpeed and, unless destroyObject is off, removes it
		// after 2 seconds.
		GetComponent<Rigidbody>().velocity = new Vector3(0, jumpSpeed, 0);
		yield return new WaitForSeconds (2);
		if(destroyObject)Destroy(gameObject);
	}
	// Update is called once per frame
	void Update () {

	}
}
