using UnityEngine;
using System.Collections;

[System.Serializable]
public class MoveInController : MonoBehaviour {
	public int direction = 1;
	public float time=1.7f;
	// Use this for initialization
	void Start () {
		StartCoroutine(MoveIn());
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Slides the object sideways at 5 units per second times direction for time seconds, so with
	/// the defaults it covers about 8.5 units.
	/// </summary>
	public IEnumerator MoveIn() {
		GetComponent<Rigidbody>().velocity = new Vector3(5*direction, 0, 0);
		yield return new WaitForSeconds(time);
		GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
	}
}
